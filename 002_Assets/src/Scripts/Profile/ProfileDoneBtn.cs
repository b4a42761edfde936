/*
 * A done button that runs on a release that was not dragged out and falls outside the
 * GameSettings.TAP_COUNT-frame cooldown, which Update counts down. On such a release it plays a
 * sound and calls setProfile on the scene's ProfileControl.
 */
using UnityEngine;

public class ProfileDoneBtn : MonoBehaviour {
	private bool _isDragOut;
	private int _onPressCounter;
	void Start()
	{
		_isDragOut = false;
	}
	void Update()
	{
		if(0 < _onPressCounter) {
			_onPressCounter--;
		}
	}
	void OnPress(bool isDown)
	{
		if(0 < _onPressCounter) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown){
			_isDragOut = false;
		}else{
			if (_isDragOut)
			{
				return;
			}
			_isDragOut = true;
			
			//ここで通信処理
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			GameObject.Find("ProfileControl").GetComponent<ProfileControl>().setProfile();
		}
	}
	
	private void OnDragOut()
	{
		_isDragOut = true;
	}
}
