/*
 * Runs a button press released without dragging out: it plays a sound, destroys the parent object,
 * then runs the optional callback. A frame counter set from GameSettings.TAP_COUNT drops presses
 * and releases that come too soon.
 */
using System;
using UnityEngine;

/// <summary>
/// 押したら親（ダイアログ）を閉じてコールバックを呼ぶボタン
/// </summary>
public class NGUIParentDestroy : MonoBehaviour {

	private bool _isDragOut;
	private Action _callBack;
	private int _onPressCounter;

	void Update () {
		// タップ連打防止カウンタを構成
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	void OnPress(bool isDown) {
		// 連打防止中は何もしない
		if (0 < _onPressCounter) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_isDragOut = false;
		} else if (!_isDragOut) {
			_isDragOut = true;
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			NGUITools.Destroy(transform.parent.gameObject);
			if (null != _callBack) {
				_callBack();
			}
		}
	}

	void OnDragOut() {
		_isDragOut = true;
	}

	public void setCallBack(Action callBack) {
		_callBack = callBack;
	}
}
