/*
 * Debug-only action on the title screen. A press and release on this label open a confirmation
 * dialog whose OK clears the saved uuid and searchId prefs and this label's text, then reports
 * completion.
 */
using UnityEngine;
using System;

public class TitleDebugTapped : MonoBehaviour {
	private bool _onMouse;

	private int		_onPressCounter;
	
	void Update () {
		if (0 < _onPressCounter) _onPressCounter--;
	}

	private void OnPress (bool isDown) {
		if (0 < _onPressCounter) return;
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_onMouse = true;
		} else {
			// _onMouse is cleared only by a drag-out, not after the action.
			if (_onMouse) {
				// In builds without GameSettings.DEBUG_BUILD, the tap does nothing.
				if(GameSettings.DEBUG_BUILD) {
					string message = "[DEBUG] uuid initialization";
					
					Action successCallback = () => {
						PlayerPrefs.SetString("uuid", string.Empty);
						PlayerPrefs.SetString("searchId", string.Empty);
						
						GetComponent<UILabel>().text = string.Empty;

						CommonDialog.OpenFromText("completed.", CommonDialog.CommonButtonText.OK);
					};
					Action failCallback = () => {
					};
					CommonDialog.OpenFromText(message, CommonDialog.CommonButtonText.NG, CommonDialog.CommonButtonText.OK, failCallback, successCallback);
				}
			}
		}
	}
	
	private void OnDragOut () {
		_onMouse = false;
	}
}
