/*
 * Opens the RecoveryWindow under UI Root, with the done sound, when a press that began on this
 * object ends without dragging off.
 */
using UnityEngine;

public class RecoveryTapped : MonoBehaviour {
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
			if (!isDown && _onMouse) {
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
				_onMouse = false;
				// GameObject.Find returns only active objects, so the window is reached from UI
				// Root with FindChild.
				GameObject.Find("UI Root").transform.FindChild("RecoveryWindow").gameObject.SetActive(true);
			}
		}
	}
	
	private void OnDragOut () {
		_onMouse = false;
	}
}
