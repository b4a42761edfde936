/*
 * Opens Url in the scout web view when a tap completes, using a frame counter to drop repeat
 * events. While Url is empty, every press is ignored and the counter is not reset.
 */
using UnityEngine;

/// <summary>
/// スカウトのバナー
/// URLが設定されていれば、タップでそのページをWebViewで開く
/// </summary>
public class ScoutBanner : MonoBehaviour {

	public string Url;

	private bool _isDragOut;
	private int _onPressCounter;

	void Update() {
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	private void OnPress(bool isDown) {
		if (0 < _onPressCounter || string.IsNullOrEmpty(Url)) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_isDragOut = false;
		} else if (!_isDragOut) {
			_isDragOut = true;
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			ScoutWebViewButton.OpenFromWebView(Url, string.Empty, null, gameObject);
		}
	}

	private void OnDragOut() {
		_isDragOut = true;
	}
}
