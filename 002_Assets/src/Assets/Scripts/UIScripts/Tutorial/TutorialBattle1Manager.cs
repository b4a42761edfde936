/*
 * Wires the second tutorial battle into TutorialManager. init resets the scenario and line
 * numbers, registers an effect callback and the battleScenarioData2 scenario, and sets a
 * battle-end hook that reports progress for the buildup tutorial. For effect scenarios, the
 * callback does one of four things. It can open a panel instruction whose completion advances
 * TutorialData.SenarioNo and calls nextTutorial. It can resume time, move to the home scene, or
 * just advance the number.
 */
using UnityEngine;
using System;

/// <summary>
/// 2回目のチュートリアルバトル（リーダー変更後のバトル）のマネージャー
/// 進行はウェーブごとのチュートリアル（TutorialBattle1Wave1 など）がシナリオ番号を見て行うので、
/// ここではシナリオを設定し、演出の番号に来たら操作の指示（出撃・フレンド・けものアップ）を出すか、タップで次の番号へ進める
/// </summary>
public class TutorialBattle1Manager : MonoBehaviour {

	private TutorialManager _manager;
	private Action<int> _effectCallBack;
	private GameObject _panelEvents;										//バトルパーツイベント

	/// <summary>
	/// 初期化（AddComponent の直後に呼ぶ。この後バトル開始の通信を行う）
	/// </summary>
	public void init() {
		_manager = TutorialManager._tutorialPanel.GetComponent<TutorialManager>();
		TutorialData.SenarioNo = 0;
		TutorialData.SerifNo = 0;
		_effectCallBack = delegate(int senarioNo) {
			// Scenarios without the effect flag leave the number unchanged.
			if (!TutorialData.battleScenarioData2[senarioNo]._effect) {
				return;
			}
			switch (senarioNo) {
				//パネルをタップしてフレンズを出撃
				case 4:
				case 5:
				case 6:
					// Scenarios 4, 5 and 6 map to panel indexes 0, 1 and 2.
					panelEvent(senarioNo - 4, TutorialPanelEvents.EventType.RankUp);
					break;
				//フレンドボタン
				case 9:
					panelEvent(0, TutorialPanelEvents.EventType.Supporter);
					break;
				//けものアップボタン
				case 16:
					panelEvent(0, TutorialPanelEvents.EventType.KpUp);
					break;
				//出撃とフレンドの指示の後はバトルを再開
				case 7:
				case 10:
					Time.timeScale = 1f;
					// Advances the number without calling nextTutorial, unlike the panel
					// completion path.
					TutorialData.SenarioNo++;
					break;
				//リザルトの後はホームへ（強化チュートリアル）
				case 26:
					NGUITools.Destroy(GameObject.Find("UI Root"));
					NGUITools.Destroy(GameObject.Find("Icon Root"));
					NGUITools.Destroy(GameObject.Find("FrontSpine Root"));
					NGUITools.Destroy(GameObject.Find("TutorialWave"));
					SceneTransitionManager.LoadLevel("HomeScene", true, true, true);
					// Runs once HomeScene has loaded. It enables the tutorial collider, hands
					// control to TutorialBuildupManager on the same object and removes this
					// component.
					Action homeComplete = delegate() {
						gameObject.layer = 5;
						gameObject.transform.FindChild("TutorialCollider").gameObject.SetActive(true);
						gameObject.AddComponent<TutorialBuildupManager>();
						Destroy(this);
					};
					StartCoroutine(_manager.isLoadComplete("HomeScene", homeComplete));
					break;
				// 演出の番号はそのまま次の番号へ（ウェーブ側が待っている番号まで進める）
				default:
					TutorialData.SenarioNo++;
					break;
			}
		};
		_manager.setEffectCallBack(_effectCallBack);
		_manager.setSenarioData(TutorialData.battleScenarioData2);
		//クエスト結果の送信後に進捗を強化チュートリアルへ
		BattleManager.setTutorialEndCallBack(delegate() {
			_manager.progressConnect((int)TutorialData.TutorialProgress.BuildupTutorial, null);
		});
	}

	/// <summary>
	/// 指示したパネルの操作が終わったら次の番号へ
	/// </summary>
	private void panelEvent(int index, TutorialPanelEvents.EventType eventType) {
		// The events prefab is created on first use and reused after that, hidden between
		// instructions.
		if (null == _panelEvents) {
			_panelEvents = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("Tutorial/Battle_0/TutorialBattleEvents"));
			_panelEvents.name = "TutorialBattleEvents";
		}
		Action complete = delegate() {
			_panelEvents.SetActive(false);
			TutorialData.SenarioNo++;
			_manager.nextTutorial();
		};
		_panelEvents.SetActive(true);
		_panelEvents.GetComponent<TutorialPanelEvents>().setParam(index, eventType, complete);
	}
}
