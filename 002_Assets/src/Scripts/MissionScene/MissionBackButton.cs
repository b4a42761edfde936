/*
 * Returns from the mission screen to HomeScene after a press followed by a release on the button.
 * It plays the cancel sound, posts a Home API request through WWWClient, and loads the scene only
 * from the OnSuccess callback. _onMouse records the press and OnDragOut clears it, so dragging off
 * the button cancels.
 */
using UnityEngine;
using WWWKit;
using LitJson;

public class MissionBackButton : MonoBehaviour
{
	private bool _onMouse;
	private int _onPressCounter;

	private void Start()
	{
		_onMouse = false;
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
		_onPressCounter = GameSettings.TAP_COUNT;

		if(isDown) {
			_onMouse = true;
		} else if (_onMouse) {
			_onMouse = false;

			// 戻るボタン用SE再生
			SoundSwitchManager.playSE(SoundManager.SE.CANCEL);

			WWWClient wwwClient = new WWWClient( this );

			// The handler is attached before postConnect so the success callback is registered
			// before the request starts. Only success is handled here, so a failed request causes
			// no transition from this code.
			wwwClient.OnSuccess += () => {
				SceneTransitionManager.LoadLevel(
				    "HomeScene",
				    true,
				    true,
				    true
				);
			}; // OnSuccess

			wwwClient.postConnect( GameSettings.ApiType.Home, true );
		}
	}
	
	private void OnDragOut()
	{
		_onMouse = false;
	}

}
