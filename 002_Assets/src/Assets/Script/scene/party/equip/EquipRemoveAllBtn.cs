/*
 * Unequips every character's accessories or costumes, whichever tab EquipControl is showing, after
 * the user confirms in a dialog. Presses are filtered by a frame counter and a drag-out flag. The
 * request sends character id 0 and item id 0. On success every character's local equip id for that
 * type is cleared and EquipControl is rebuilt.
 */
using UnityEngine;
using WWWKit;

public class EquipRemoveAllBtn : MonoBehaviour {
	bool _isDragOut;
	EquipControl _equipControl;
	/// <summary>
	/// Number of frames left during which press events are ignored. Update counts it down to zero.
	/// </summary>
	int _onPressCounter;

	// Use this for initialization
	void Start () {
		_isDragOut = false;
		_equipControl = GameObject.Find ("EquipControl").GetComponent<EquipControl>();
	}

	void Update () {
		if( 0 < _onPressCounter )
		{
			_onPressCounter--;
		}
	}

	/// <summary>
	/// Both the down and the up event reset the counter to GameSettings.TAP_COUNT. An up event that
	/// arrives within that many frames of the down event is therefore dropped. A release after
	/// OnDragOut, or a second release without a new press, is also ignored.
	/// </summary>
	void OnPress( bool isDown )
	{
		if( 0 < _onPressCounter )
		{
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;

		if( isDown )
		{
			_isDragOut = false;
			return;
		}
		
		if( _isDragOut )
		{
			return;
		}

		_isDragOut = true;

		// With an empty list no dialog opens and no sound plays. RemoveAllEquip is passed as the
		// last callback argument, next to null.
		if( 0 < _equipControl.getListCount() )
		{
			SoundSwitchManager.playSE( SoundManager.SE.DONE );
			CommonDialog.OpenFromText( "すべてのキャラクターの装備を外してもよろしいですか？" ,
			                          "いいえ" , "はい" , null, RemoveAllEquip );
		}
	}

	void RemoveAllEquip()
	{
		WWWClient client = new WWWClient( this );
		client.AddData( "character_id" , "0" );

		// If the tab is neither ACCESSORY nor COSTUME, the client is created but nothing is
		// posted.
		switch( _equipControl.CurtTabState )
		{
		case EquipControl.TabState.ACCESSORY:
			client.AddData( "accessory_id" , "0" );
			client.OnSuccess += delegate() {
				// Local data is cleared only after the server reports success, so a failed request
				// leaves every character's equip id as it was.
				foreach( int characterId in UserData.trnUserCharacter.Keys )
				{
					UserData.trnUserCharacter[characterId].equipAccessoryId = 0;
				}
				_equipControl.Init();
			};
			client.postConnect( GameSettings.ApiType.EquipAccessory , true );
			break;
		case EquipControl.TabState.COSTUME:
			client.AddData( "costume_id" , "0" );
			client.OnSuccess += delegate() {
				foreach( int characterId in UserData.trnUserCharacter.Keys )
				{
					UserData.trnUserCharacter[characterId].equipCostumeId = 0;
				}
				_equipControl.Init();
			};
			client.postConnect( GameSettings.ApiType.EquipCostume , true );
			break;
		}
	}
	
	void OnDragOut()
	{
		_isDragOut = true;
	}
}
