/*
 * Sort choice button for the equipment scenes: its GameObject name is parsed as the sort type, and
 * a release after a press passes that type to whichever control the loaded scene holds.
 * EquipListScene sorts characters, while EquipSaleScene and EquipScene sort accessories or
 * costumes according to their current tab; other tabs or scenes sort nothing. The object named
 * "SortPopUp" is destroyed afterwards in every case.
 */
using UnityEngine;

public class SortPopUpItemBtn : MonoBehaviour
{

	private bool _isDrag;
	private SortManager _sortManager;
	private int _onPressCounter;

	// Use this for initialization
	void Start()
	{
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

		// With no drag-out handler, _isDrag is set only after a release fires, and each press-down
		// re-arms it.
		if( isDown )
			_isDrag = false;
		else if( !_isDrag )
		{
			_isDrag = true;
			SoundSwitchManager.playSE( SoundManager.SE.DONE );
			// A name that is not an integer makes int.Parse throw before any sort runs or the
			// popup closes.
			int key = int.Parse( gameObject.name.ToString() );
			if( Application.loadedLevelName == "EquipListScene" )
			{
				Debug.Log( "key = " + key );
				EquipListControl equipListControl = FindObjectOfType<EquipListControl>();
                equipListControl.Init((SortUtil.UserCharacterSort.SortType)key);
			}
            else if (Application.loadedLevelName == "EquipSaleScene")
            {
                EquipSaleControl equipSaleControl = GameObject.Find("EquipSaleControl").GetComponent<EquipSaleControl>();
                switch (equipSaleControl._curtTabState)
                {
                    case EquipSaleControl.TabState.ACCESSORY:
                        Debug.Log("KEY = " + key);
                        equipSaleControl.Init((SortUtil.UserAccessorySort.SortType)key);
                        break;

                    case EquipSaleControl.TabState.COSTUME:
                        Debug.Log("KEY = " + key);
                        equipSaleControl.Init((SortUtil.UserCostumeSort.SortType)key);
                        break;
                }
            }
			else if ( Application.loadedLevelName == "EquipScene" )
			{
				EquipControl _equipControl = GameObject.Find ("EquipControl").GetComponent<EquipControl> ();
				switch (_equipControl.CurtTabState) {
				case EquipControl.TabState.ACCESSORY:
					_equipControl.Init ((SortUtil.UserAccessorySort.SortType)key);
					break;
				case EquipControl.TabState.COSTUME:
					_equipControl.Init((SortUtil.UserCostumeSort.SortType)key);
					break;
                }
            }

			if( GameObject.Find( "SortPopUp" ) )
			{
				Destroy( GameObject.Find( "SortPopUp") );
			}
		}
	}
}
