using UnityEngine;
using System;

/// <summary>
/// 2回目のチュートリアルバトル（リーダー変更後のバトル）のマネージャー
/// 進行はウェーブごとのチュートリアル（TutorialBattle1Wave1 など）がシナリオ番号を見て行うので、
/// ここではシナリオを設定し、演出の番号に来たらタップで次の番号へ進めるだけ
/// </summary>
public class TutorialBattle1Manager : MonoBehaviour {

	private TutorialManager _manager;
	private Action<int> _effectCallBack;

	/// <summary>
	/// 初期化（AddComponent の直後に呼ぶ。この後バトル開始の通信を行う）
	/// </summary>
	public void init() {
		_manager = TutorialManager._tutorialPanel.GetComponent<TutorialManager>();
		TutorialData.SenarioNo = 0;
		TutorialData.SerifNo = 0;
		_effectCallBack = delegate(int senarioNo) {
			// 演出の番号はそのまま次の番号へ（ウェーブ側が待っている番号まで進める）
			if (TutorialData.battleScenarioData2[senarioNo]._effect) {
				TutorialData.SenarioNo++;
			}
		};
		_manager.setEffectCallBack(_effectCallBack);
		_manager.setSenarioData(TutorialData.battleScenarioData2);
	}
}
