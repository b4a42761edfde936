/*
 * Drives the battle guide's spoken lines and speech balloon. setSerif asks ResourceManager for the
 * guide clip with a callback that plays it, and can also fill the balloon with the master text for
 * that line. The balloon hides on its own only if the owner calls updateParkGuideVoice every
 * frame; clearSerif stops the voice and hides the balloon at once. checkMoveSerif plays the move
 * line only when movement switches on.
 */
using UnityEngine;

/// <summary>
/// バトル中のけもガイド（パークガイド）のセリフ
/// ガイド音声（8000_セリフID）を鳴らし、吹き出し（Skill Root/ParkGuide）にセリフを表示する
/// </summary>
public class BattleGuideVoice
{
	private const int GUIDE_VOICE_ID = 8000;		// ガイド音声のID
	private const int MOVE_SERIF_ID = 51;			// 進軍開始のセリフ
	private const float BALLOON_TIME = 3.0f;		// 吹き出しの表示時間（秒）

	private BattleManager _battleManager;
	private GameObject _parkGuide;
	private float _balloonTime;
	/// <summary>
	/// Holds the movement state from the previous checkMoveSerif call, so the line plays only on a
	/// false-to-true change.
	/// </summary>
	private bool _isMove;

	public BattleGuideVoice(BattleManager battleManager)
	{
		_battleManager = battleManager;
		_parkGuide = GameObject.Find("Skill Root").transform.FindChild("ParkGuide").gameObject;
		_balloonTime = 0f;
		_isMove = false;
	}

	/// <summary>
	/// セリフを鳴らす（再生中のガイド音声があれば SoundManager 側で鳴らさない）
	/// </summary>
	/// <param name="serifId">セリフID</param>
	/// <param name="isBalloon">吹き出しを出すか</param>
	public void setSerif(int serifId, bool isBalloon = true)
	{
		System.Action<AudioClip> callback = (AudioClip voice) => {
			SoundSwitchManager.getSoundManager().playVoiceSingle(voice);
		};
		ResourceManager.loadVoice(_battleManager, ResourceManager.FileTypeVoice.GUIDE_VOICE, GUIDE_VOICE_ID, serifId, callback);
		// The balloon is set right away, without waiting for the voice callback.
		if (isBalloon) {
			ParkGuideTextBaloon(true, serifId);
		}
	}

	/// <summary>
	/// セリフを止める（ウェーブクリア時）
	/// </summary>
	public void clearSerif()
	{
		SoundSwitchManager.stopVoiceSingle();
		ParkGuideTextBaloon(false);
	}

	/// <summary>
	/// フィールドが動き出した時にセリフを鳴らす
	/// </summary>
	public void checkMoveSerif(bool isMove)
	{
		// Example: the inputs false, true, true play the move line once, on the second call, with
		// no balloon.
		if (isMove && !_isMove) {
			setSerif(MOVE_SERIF_ID, false);
		}
		_isMove = isMove;
	}

	/// <summary>
	/// 吹き出しの表示切替
	/// </summary>
	public void ParkGuideTextBaloon(bool isShow, int serifId = 0)
	{
		// For an ID with no master text, the balloon still shows but keeps its previous text.
		if (isShow && MasterData.mstSerif.ContainsKey(serifId)) {
			_parkGuide.transform.FindChild("Balloon/Label").GetComponent<UILabel>().text = MasterData.mstSerif[serifId].Serif;
		}
		// Hiding also sets the timer to zero, so updateParkGuideVoice does not hide the balloon a
		// second time.
		_balloonTime = isShow ? BALLOON_TIME : 0f;
		NGUITools.SetActive(_parkGuide, isShow);
	}

	/// <summary>
	/// 毎フレームの更新（吹き出しの表示時間）
	/// </summary>
	public void updateParkGuideVoice()
	{
		if (0f < _balloonTime) {
			_balloonTime -= Time.deltaTime;
			// Example: with 3 seconds set, the balloon hides on the first frame the countdown
			// reaches zero or below.
			if (0f >= _balloonTime) {
				ParkGuideTextBaloon(false);
			}
		}
	}
}
