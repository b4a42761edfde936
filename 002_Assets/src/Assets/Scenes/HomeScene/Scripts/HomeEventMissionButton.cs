/// <summary>
/// HomeシーンのMissionボタン制御用クラス
/// </summary>
using UnityEngine;

/// <summary>
/// Loads MissionScene on a release that follows a press on this button, unless OnDragOut cleared
/// _onMouse in between.
/// </summary>
public class HomeEventMissionButton : MonoBehaviour
{
	private bool _onMouse;
	int _onPressCounter = 0;

	void Start ()
	{
		if (ConnectData.REVIEW == ConnectData.reviewFlg) {
			gameObject.SetActive(false);

		}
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

		// A press only arms _onMouse; the scene change happens on release.
		if( isDown )
		{
			_onMouse = true;
		}else{
			if( _onMouse )
			{
				_onMouse = false;
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
				SceneTransitionManager.LoadLevel( "MissionScene", true, false );
			}
		}
	}

	void OnDragOut()
	{
		_onMouse = false;
	}
}
