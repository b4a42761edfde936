/// <summary>
/// HomeシーンのMissionボタン制御用クラス
/// </summary>
using UnityEngine;

/// <summary>
/// Plays the DONE sound and loads LevelMissionScene when a press on the button is released without
/// dragging off. Press edges are ignored for GameSettings.TAP_COUNT frames after each accepted one.
/// </summary>
public class HomeMissionButton : MonoBehaviour
{
	private bool _onMouse;
	int _onPressCounter = 0;
	
	void Start ()
	{
		_onMouse = false;
	}

	void Update()
	{

		if ( 0 < _onPressCounter )
			_onPressCounter--;

	}
		
	void OnPress( bool isDown )
	{
		if ( 0 < _onPressCounter )
			return;
			
		_onPressCounter = GameSettings.TAP_COUNT;

		if( isDown )
		{
			_onMouse = true;
		}else{
			if( _onMouse )
			{
				_onMouse = false;
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
				SceneTransitionManager.LoadLevel( "LevelMissionScene", true, true );
			}
		}
	}

	void OnDragOut()
	{
		_onMouse = false;
	}
}
