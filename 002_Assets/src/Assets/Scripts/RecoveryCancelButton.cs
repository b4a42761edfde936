/*
 * Cancel or close button inside the recovery window. A release not dragged off plays the close
 * sound when the object is named CloseButton and the cancel sound otherwise, then hides its
 * parent. Only buttons not named CloseButton get the large button sprite.
 */
using UnityEngine;

public class RecoveryCancelButton : MonoBehaviour {
	private bool	_isDragOut;

	private int		_onPressCounter;

	void Start () {
		_isDragOut = false;

		if ("CloseButton" != this.gameObject.name) {
			// ボタン画像
			Sprite btnImg = Resources.Load<Sprite>("Common/Button/btn_large_2");
			this.gameObject.GetComponent<UI2DSprite>().sprite2D = btnImg;
		}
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
			// Setting the flag stops a second release from repeating the action until a new press
			// clears it.
			_isDragOut = true;
			
			if ("CloseButton" == this.gameObject.name) {
				SoundSwitchManager.playSE(SoundManager.SE.CLOSE);
			} else {
				SoundSwitchManager.playSE(SoundManager.SE.CANCEL);
			}
			
			// Hiding the parent closes the whole window that holds this button.
			this.gameObject.transform.parent.gameObject.SetActive(false);
		}
	}

	private void OnDragOut () {
		_isDragOut = true;
	}
}
