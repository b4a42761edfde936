/*
 * On a completed tap, plays the confirm sound, hands SceneStart the prologue story data with
 * NameInputScene as an argument, and loads StoryScene.
 */
using UnityEngine;

public class AgreementButton : MonoBehaviour
{
	private bool _onMouse;

    private int _onPressCounter = 0;

    void Start ()
	{
		_onMouse = false;
		Sprite sprite = Resources.Load <Sprite>("Common/Button/btn_large_1");
        gameObject.GetComponent<UI2DSprite>().sprite2D = sprite;
    }
	
	void OnDragOut()
	{
		_onMouse = false;
	}
	
	void Update ()
	{
        if (0 < _onPressCounter) { _onPressCounter--; }
    }

    void OnPress(bool isDown)
    {
        if (0 < _onPressCounter) { return; }
        _onPressCounter = GameSettings.TAP_COUNT;

        if (isDown)
		{
			// _onMouse marks a live press; OnDragOut clears it, so a release after dragging off
			// does nothing.
			_onMouse = true;
		}
		else if (_onMouse)
		{
			_onMouse = false;

			SoundSwitchManager.playSE (SoundManager.SE.DONE);
			SceneStart.setAdvData(0, 0, "NameInputScene", SceneStart.advType.PROLOGUE);
			SceneTransitionManager.LoadLevel("StoryScene", true, true, true);
		}
    }
}
