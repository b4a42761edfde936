/*
 * Closes the sort popup: a release that follows a press without dragging off plays the close sound
 * and destroys the object named "SortPopUp". Presses within GameSettings.TAP_COUNT frames of the
 * last one are ignored.
 */
using UnityEngine;

public class SortBackBtn : MonoBehaviour
{

	private bool _isDragOut;
	private int  _onPressCounter;

	void Start()
	{
		_isDragOut   = false;
	}

	void Update()
	{
		if(0 < _onPressCounter) _onPressCounter--;
	}
	
	void OnPress(bool isDown)
	{
		if(0 < _onPressCounter) return;
		_onPressCounter = GameSettings.TAP_COUNT;

		if( isDown )
			_isDragOut   = false;
		else if( !_isDragOut )
		{
			_isDragOut   = true;
			SoundSwitchManager.playSE( SoundManager.SE.CLOSE );
			
			if( GameObject.Find( "SortPopUp" ) )
			{
				Destroy( GameObject.Find( "SortPopUp") );
			}
		}
	}

	void OnDragOut()
	{
		_isDragOut = true;
	}

}
