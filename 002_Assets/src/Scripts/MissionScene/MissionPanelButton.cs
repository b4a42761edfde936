/*
 * On tap, reads the ChildMissionData held by the MissionPanel on the parent object. If its
 * progressText is empty and its status is 0, it asks the TransitionManager's
 * MissionTransitionControl to go to goSceneNo, passed as a string. If the text is not empty, it
 * shows that text in a dialog instead. The same TAP_COUNT guard and drag-out flag filter presses.
 */
using UnityEngine;

public class MissionPanelButton : MonoBehaviour {
	private bool _onMouse;
	private int _onPressCounter;

	/// <summary>
	/// 開始.
	/// </summary>
	private void Start() {
		_onMouse = false;
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update() {
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	/// <summary>
	/// 当たり判定.
	/// </summary>
	/// <param name="isDown">押下中かどうか.</param>
	private void OnPress(bool isDown) {
		// ボタンの誤タップ防止
		if (0 < _onPressCounter) { return; }
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_onMouse = true;
		}
		else if (_onMouse) {
			_onMouse = false;

			// タスクを取得
			MissionPanel thisPanel = transform.parent.GetComponent<MissionPanel>();
			MissionData.ChildMissionData data = thisPanel._childData;

			// With empty progressText and a non-zero status, the tap does nothing.
			if (string.Empty == data.progressText) {
				if (data.status == 0) {
					string goSceneNo = data.goSceneNo.ToString();
					GameObject transitionManager = GameObject.Find("TransitionManager");
					MissionTransitionControl transitionScene = transitionManager.GetComponent<MissionTransitionControl>();
					transitionScene.transitionScene( goSceneNo );
				}
			}
			else {
				// The OK callback does nothing further here.
				CommonDialog.OpenFromText(data.progressText,"OK", () => {
				});
			}
		}
	}

	/// <summary>
	/// OnDragOut.
	/// </summary>
	private void OnDragOut() {
		_onMouse = false;
	}

}
