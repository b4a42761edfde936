using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Asks for confirmation, then unequips every character's accessory in one request with both ids
/// set to "0".
/// </summary>
public class AcceEquipAllRemoveBtn : MonoBehaviour {
	// Use this for initialization
	void Start () {
		_manager = GameObject.Find("AccessoryCatalogControl").GetComponent<AccessoryCatalogControl>();
		
		_isDragOut = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(_onPressCounter > 0){
			_onPressCounter--;
		}
	}

	/// <summary>
	/// Raises the press event.
	/// </summary>
	/// <param name="isDown">If set to <c>true</c> is down.</param>
	void OnPress(bool isDown){
		// 連打対策
		if(_onPressCounter > 0){
			return;
		}
		// The counter is set on both press and release. Any event within TAP_COUNT frames of the
		// last one is ignored, and Update counts down once per frame.
		_onPressCounter = GameSettings.TAP_COUNT;
		
		// キー押し時に判定を取る
		if(isDown){
			// ドラッグアウトフラグを下げる
			_isDragOut = false;
		}
		// キー離し時に判定を取る
		else{
			// Releasing after dragging off the button opens no dialog.
			if (_isDragOut){
				return;
			}
			System.Action stayCall = delegate(){};
			System.Action leaveCall = delegate (){
				// 装備はずしの通信
				equipRemoveConnect();
			};		
			CommonDialog.OpenFromText("すべてのキャラクターのアクセサリ装備を外してもよろしいですか？", "いいえ", "はい", stayCall, leaveCall);	
		}
	}
	
	/// <summary>
	/// Raises the drag out event.
	/// </summary>
	void OnDragOut(){
		// ドラッグアウトフラグを立てる
		_isDragOut = true;
	}
	
	// 装備はずしの通信
	void equipRemoveConnect(){
		WWWKit.WWWClient client = new WWWKit.WWWClient (this);
		client.AddData("character_id",	"0");
		client.AddData("accessory_id",	"0");
		client.OnSuccess += delegate () {
			// Local caches are cleared only on success, so they follow the server state. The tab
			// is then rebuilt.
			foreach(KeyValuePair<int, TrnUserCharacter>  charaInfo in UserData.trnUserCharacter){
				charaInfo.Value.equipAccessoryId = 0;
			}
			foreach(KeyValuePair<int, TrnUserAccessory> accessoryInfo in UserData.trnUserAccessory){
				accessoryInfo.Value.equipCharacterId = 0;
			}
			_manager.tabBridge("Equip");
		};
		client.postConnect (GameSettings.ApiType.EquipAccessory,true);
	}

	//--------------------------------------------------
	// Private: member variables
	//--------------------------------------------------
	bool _isDragOut;	// ドラッグ判定
	
	int _onPressCounter;
	AccessoryCatalogControl _manager;
}
