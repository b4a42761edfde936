/*
 * Back button of the takeover screen. A clean release plays the cancel sound, clears the scene
 * title label and hides its parent panel. It then shows the settings button list, the tab list and
 * the frame under UI Root again.
 */
using UnityEngine;

public class TakeoverBackBtn : MonoBehaviour {
	private bool	_isDragOut;

	private int		_onPressCounter;

	void Start () {
		_isDragOut = false;
	}
	
	void Update () {
		if (0 < _onPressCounter) _onPressCounter--;
	}

	private void OnPress (bool isDown) {
		if (0 < _onPressCounter) return;
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_isDragOut = false;
		} else {
			if (_isDragOut) return;
			// Setting the flag keeps one press from running the steps twice.
			_isDragOut = true;

			SoundSwitchManager.playSE(SoundManager.SE.CANCEL);

			UILabel label = GameObject.Find ("TakeOverRoot/TakeOver/SceneTitle/Label").GetComponent<UILabel>();
			label.text = string.Empty;

			this.gameObject.transform.parent.gameObject.SetActive(false);

			// FindChild from UI Root reaches these children even when they are inactive, which
			// GameObject.Find by name would not.
			GameObject.Find ("UI Root").transform.FindChild("Setting_Button_List").gameObject.SetActive(true);
			GameObject.Find ("UI Root").transform.FindChild("UITabList").gameObject.SetActive(true);
			GameObject.Find ("UI Root").transform.FindChild("UIFrame").gameObject.SetActive(true);
		}
	}

	private void OnDragOut () {
		_isDragOut = true;
	}
}
