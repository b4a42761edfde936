/*
 * Steps through ScoutSceneManager.gachaExec.rewardList one tap at a time, starting at the index
 * given to init. It loads the next scene once the index passes the last reward. Each step shows
 * the break animation, restarted as break2, only when that reward's limit-break stage is above
 * zero.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// スカウト演出後の獲得表示（ScoutGet）
/// 獲得したものを1つずつ、タップで送る。野生解放したキャラの時は引き抜き演出（break）を出す。
/// 最後まで見たら nextScene（スカウト結果）へ移動する
/// </summary>
public class GoldScoutCtrl : MonoBehaviour {

	private int _index;
	private List<int> _limitBreakList;
	private string _nextScene;
	private bool _isDragOut;
	private int _onPressCounter;

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="index">最初に見せる獲得物の番号</param>
	/// <param name="limitBreakList">獲得したキャラの野生解放段階（獲得順、新規は0）</param>
	/// <param name="nextScene">最後に移動するシーン</param>
	public void init(int index, List<int> limitBreakList, string nextScene) {
		_index = index;
		_limitBreakList = limitBreakList;
		_nextScene = nextScene;
		// Starting in the dragged-out state means a release with no press seen here does not
		// advance.
		_isDragOut = true;
		showReward();
	}

	void Update() {
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	void OnPress(bool isDown) {
		if (0 < _onPressCounter) {
			return;
		}
		// Any press or release within TAP_COUNT frames of the last accepted event is dropped, and
		// that includes the release after a very quick press.
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_isDragOut = false;
		} else if (!_isDragOut) {
			_isDragOut = true;
			_index++;
			showReward();
		}
	}

	void OnDragOut() {
		_isDragOut = true;
	}

	// 今の獲得物を見せる。全部見たら次のシーンへ
	private void showReward() {
		if (ScoutSceneManager.gachaExec.rewardList.Count <= _index) {
			SceneTransitionManager.LoadLevel(_nextScene, true, true, true);
			return;
		}
		Transform limitBreak = transform.FindChild("break");
		if (null != limitBreak) {
			// Example: the list [0, 2] shows break only at index 1, and indices past the list's
			// end show none.
			bool isBreak = _index < _limitBreakList.Count && 0 < _limitBreakList[_index];
			limitBreak.gameObject.SetActive(isBreak);
			if (isBreak) {
				SkeletonAnimation animation = limitBreak.GetComponent<SkeletonAnimation>();
				animation.Reset();
				animation.AnimationName = "break2";
			}
		}
	}
}
