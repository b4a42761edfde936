/*
 * Opens the sort popup: a release after a press without drag-out plays a sound and instantiates
 * the SortPopUp prefab at the origin. It names the new object "SortPopUp" so the popup buttons can
 * find and destroy it by name.
 */
using UnityEngine;

public class SortBtn : MonoBehaviour
{

	private bool _isDragOut;
	private int  _onPressCounter;

	void Start()
	{
		_isDragOut = false;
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
			_isDragOut = false;
		else if( !_isDragOut )
		{
			_isDragOut   = true;

			SoundSwitchManager.playSE( SoundManager.SE.DONE );

			GameObject sortPopUp = Object.Instantiate( Resources.Load( "PartyCommon/Prefabs/SortPopUp" ), Vector3.zero, transform.localRotation ) as GameObject;
			sortPopUp.name = "SortPopUp";
		}
	}

	void OnDragOut()
	{
		_isDragOut = true;
	}

}
