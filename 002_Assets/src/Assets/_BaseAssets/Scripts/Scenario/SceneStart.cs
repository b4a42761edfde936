/*
 * The static setAdvData stores the next scenario's ids, its destination scene and its type before
 * the story scene starts. startAdv then builds the file path from these, loads the file through
 * AdvFileReader into the player, and registers a move to the stored scene when playback ends. The
 * values are static, so each setAdvData call replaces the previous one.
 */
using UnityEngine;

/*
 * StorySceneの開始処理
 * setAdvDataで再生するシナリオと再生後のシーンを決め、AdvPlayerに渡す
 */
public class SceneStart : MonoBehaviour
{
	/// <summary>
	/// Each value indexes FILE_FORMAT by position, so adding or reordering values needs the same
	/// change there.
	/// </summary>
	public enum advType
	{
		MAIN_BATTLE_START,		// 本編クエスト開始
		MAIN_BATTLE_END,		// 本編クエスト終了
		SUB_BATTLE_START,		// キャラクエスト開始
		SUB_BATTLE_END,			// キャラクエスト終了
		EVENT_BATTLE_START,		// イベントクエスト開始（エリア）
		EVENT_BATTLE_END,		// イベントクエスト終了（エリア）
		EVENT_BATTLE_START_2,	// イベントクエスト開始（イベントID）
		EVENT_BATTLE_END_2,		// イベントクエスト終了（イベントID）
		PROLOGUE,				// プロローグ
		SAMPLE,					// サンプル
		SAMPLE_PROLOGUE,		// チュートリアル中のプロローグ
	}

	// シナリオファイルのパス（advTypeの順、{0}:ADV ID、{1}:シナリオID）
	private static readonly string[] FILE_FORMAT = {
		"adv/main_battle_{1}/main_start_battle_{1}_{0}.txt",
		"adv/main_battle_{1}/main_end_battle_{1}_{0}.txt",
		"adv/sub_battle_{1}/sub_start_battle_{1}_{0}.txt",
		"adv/sub_battle_{1}/sub_end_battle_{1}_{0}.txt",
		"adv/event_battle_{1}/event_start_battle_{1}_{0}.txt",
		"adv/event_battle_{1}/event_end_battle_{1}_{0}.txt",
		"adv/event_battle_{1}/event_start_battle_{1}_{0}.txt",
		"adv/event_battle_{1}/event_end_battle_{1}_{0}.txt",
		"adv/prologue/prologue_{0}.txt",
		"adv/sample/sample_{0}.txt",
		"adv/prologue/prologue_{0}.txt",
	};

	private static int _advId;
	private static int _scenarioId;
	private static string _nextScene;
	private static advType _type;

	/**
	 * 次に再生するシナリオを設定する
	 * @param advId ADV ID
	 * @param scenarioId シナリオID（エリア、キャラ、イベント）
	 * @param nextScene 再生後に移動するシーン
	 * @param type シナリオの種類
	 */
	public static void setAdvData(int advId, int scenarioId, string nextScene, advType type)
	{
		_advId = advId;
		_scenarioId = scenarioId;
		_nextScene = nextScene;
		_type = type;
	}

	/**
	 * AdvPlayerにシナリオを渡して再生を始める（AdvPlayer.Startから呼ばれる）
	 */
	public void startAdv(AdvPlayer player)
	{
		// SUB_BATTLE_END with advId 2 and scenarioId 15 reads
		// "adv/sub_battle_15/sub_end_battle_15_2.txt"; the prologue and sample formats ignore
		// scenarioId.
		string fileName = string.Format(FILE_FORMAT[(int)_type], _advId, _scenarioId);
		Debug.Log("startAdv:" + fileName);
		player.advData = new AdvFileReader(fileName).getAdvData();
		player.addEnded(delegate() {
			SceneTransitionManager.LoadLevel(_nextScene, true, true, true);
		});
	}
}
