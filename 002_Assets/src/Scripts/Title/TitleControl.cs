/*
 * Turns a title-screen tap into a chain of server calls. A completed press plays a sound and posts
 * the maintenance check. Only when that succeeds is the resource check posted, and only its
 * success loads UpdateScene.
 */
using UnityEngine;

public class TitleControl : MonoBehaviour {
	private bool _onMouse;

	private int _onPressCounter;

	void Update () {
		if (0 < _onPressCounter) _onPressCounter--;
	}

	private void OnPress (bool isDown) {
		// While the counter runs down in Update, presses and releases are both ignored; every
		// accepted event restarts it.
		if (0 < _onPressCounter) return;
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_onMouse = true;
		} else if (_onMouse) {
			_onMouse = false;
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			inspectionCheck();
		}
	}

	private void OnDragOut () {
		_onMouse = false;
	}

	// メンテナンスチェック(接続先を受け取る)
	private void inspectionCheck () {
		WWWKit.WWWClient connect = new WWWKit.WWWClient(this);
		connect.OnSuccess += resourceCheck;
		connect.postConnect(GameSettings.ApiType.InspectionCheck, false);
	}

	// リソースチェック(UpdateSceneでダウンロードするリソース一覧を受け取る)
	private void resourceCheck () {
		WWWKit.WWWClient connect = new WWWKit.WWWClient(this);
		connect.OnSuccess += () => {
			SceneTransitionManager.LoadLevel("UpdateScene", true, true, true);
		};
		connect.postConnect(GameSettings.ApiType.ResourceCheck, false);
	}
}
