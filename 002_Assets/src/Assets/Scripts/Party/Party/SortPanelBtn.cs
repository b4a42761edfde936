/*
 * One button per sort type inside the popup, with its GameObject name holding the numeric sort
 * type. A release after a press without drag-out resets the party scroll position, sorts with the
 * current reversed flag, closes the popup and saves the type to PlayerPrefs. Presses within
 * GameSettings.TAP_COUNT frames of the last one are ignored.
 */
using UnityEngine;

public class SortPanelBtn : MonoBehaviour
{

	private bool _onMouse;
	private SortManager _sortManager;
	private int _onPressCounter;

	// Use this for initialization
	void Start()
	{
		_onMouse = false;
		_sortManager = GameObject.Find( "SortManager" ).GetComponent<SortManager>();
	}

	// Update is called once per frame
	void Update()
	{
		if(0 < _onPressCounter) _onPressCounter--;
	}

	void OnPress( bool isDown )
	{
		if(0 < _onPressCounter) return;
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if( isDown )
			_onMouse = true;
		else if(_onMouse)
		{
			_onMouse = false;
			SoundSwitchManager.playSE( SoundManager.SE.DONE );
			Debug.Log( "オブジェクト名:" + gameObject.name.ToString() );
			PartySceneManager._scrollPosX = 0;
			_sortManager.partyCharaSort( int.Parse( gameObject.name.ToString() ), PartyData.SelectSortReversed );
			
			if( GameObject.Find( "SortPopUp" ) )
			{
				Destroy( GameObject.Find( "SortPopUp") );
			}

			// 手動セーブセット
			// オブジェクト名 ※数値が入っている前提
			PlayerPrefs.SetInt("SelectSortType", int.Parse(gameObject.name));
		}
	}

	void OnDragOut()
	{
		_onMouse = false;
	}

}
