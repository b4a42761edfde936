/*
 * Returns to MenuScene when the button is released without a drag-out, after clearing the saved
 * dictionary tab and playing the cancel sound. OnPress sets a frame counter that Update counts
 * down, and presses arriving within GameSettings.TAP_COUNT frames are ignored.
 */
using UnityEngine;

public class MenuBackButton : MonoBehaviour
{
	private bool _isDragOut;
	private int _onPressCounter;

	private void Start()
	{
		this._isDragOut = false;
	}

	private void Update()
	{
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	private void OnPress(bool isDown)
	{
		// ボタンの誤タップ防止
		if (0 < _onPressCounter) { return; }
		// The guard runs before isDown is checked, so a release within TAP_COUNT frames of its own
		// press is dropped just like a repeated tap.
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			this._isDragOut = false;
		}
		else {
			if (this._isDragOut) { return; }
			this._isDragOut = true;

			// 下部タブの状態管理用
			if (PlayerPrefs.HasKey("DictionaryTabIndex"))
			{
				PlayerPrefs.DeleteKey("DictionaryTabIndex");
			}

			// 戻るボタン用SE再生
			SoundSwitchManager.playSE(SoundManager.SE.CANCEL);

			SceneTransitionManager.LoadLevel(
				"MenuScene",
				true,
				true,
				true
			);
		}
	}

	private void OnDragOut()
	{
		this._isDragOut = true;
	}
}
