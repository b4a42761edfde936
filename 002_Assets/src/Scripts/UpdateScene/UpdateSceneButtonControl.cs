/*
 * Handles the carousel arrow buttons. On release it plays a sound and asks DrawControl for the
 * previous page if this object is named slide_arrow2, or the next page for any other name, unless
 * the press was dragged out.
 */
using UnityEngine;

public class UpdateSceneButtonControl : MonoBehaviour {
	
	bool _isDragOut;
	int _onPressCounter;
	
	void Start() {
		_isDragOut = false;
		var boxCol = gameObject.GetComponent<BoxCollider>();
		boxCol.size = new Vector3(100, 100, 0);

	}
	
	void Update() {
		// _onPressCounter is set to TAP_COUNT on each accepted press event and counts down once
		// per frame; events while it is above zero are ignored.
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}
	
	void OnPress (bool isDown) {
		if (0 < _onPressCounter) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		if (isDown) {
			_isDragOut = false;
		} else {
			if (_isDragOut) return;
			_isDragOut = true;
			SoundSwitchManager.playSE (SoundManager.SE.DONE);
			DrawControl draw = GameObject.Find("UI Root/TransferWindow/Popup/DrawControl").GetComponent<DrawControl>();
			if (gameObject.name == "slide_arrow2") {
				draw.pageUpdate(false);
			}else {
				draw.pageUpdate(true);	
			}
		}
	}
	
	void OnDragOut () {
		_isDragOut = true;
	}
}
