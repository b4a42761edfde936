/*
 * A back button for the equipment sale screen. On a release that was not dragged out, it plays the
 * cancel sound and loads PartyScene through SceneTransitionManager. It uses the same frame-counter
 * debounce and drag-out guard as the other buttons.
 */
using UnityEngine;

public class EquipSaleBackBtn : MonoBehaviour
{
	private bool _isDragOut = false;
	private int _onPressCounter = 0;

	void Start ()
	{
		_isDragOut = false;
	}

	void Update ()
	{
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	void OnPress (bool isDown)
	{
        if (0 < _onPressCounter)
        {
            return;
        }
        _onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_isDragOut = false;
		} else {
			if (_isDragOut) {
				return;
			}
			_isDragOut = true;
            SoundSwitchManager.playSE(SoundManager.SE.CANCEL);

            SceneTransitionManager.LoadLevel("PartyScene", true, true, true);
		}
	}

	void OnDragOut ()
	{
		_isDragOut = true;
	}
}
