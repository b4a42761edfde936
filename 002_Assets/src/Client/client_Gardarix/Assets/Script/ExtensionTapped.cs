/*
 * Handles taps on the character and the accessory storage-extension buttons, telling them apart by
 * whether the GameObject name contains "Chara" or "Accessory". Press-down turns off the other
 * button's collider so only one can be used at a time. Release checks current storage against its
 * limit and shows a yes/no dialog with the before and after capacity. Yes checks the money balance
 * and posts ShopBoxExtension, and the success dialog's OK refreshes the header and the shop
 * counts. A frame counter decremented in Update and a drag-out flag gate OnPress.
 */
using System;

using UnityEngine;
using WWWKit;

public class ExtensionTapped : MonoBehaviour {
	/// <summary>
	/// Sent as the request's type field and used to pick the success branch.
	/// </summary>
	const int CHARACTER = 1;
	const int ACCESSORY = 2;

	/// <summary>
	/// Built when the confirm dialog opens and reused in the success dialog, so both show the same
	/// before and after values.
	/// </summary>
	string _charaExtensionStr = string.Empty;
	string _accessoryExtensionStr = string.Empty;

	bool _isDragOut;
	int _buttonSelectState;

	BoxCollider _acceBtn;
	BoxCollider _charaBtn;

	/** モーダル更新 */
	int _onPressCounter;

    #region 初期化処理
    // 通常の初期化処理
    void Start () {
		_isDragOut = false;
		// Both colliders are looked up once here from fixed paths under ExtensionRoot, and OnPress
		// relies on them.
		_acceBtn = GameObject.Find("ExtensionRoot").transform.FindChild ("ExtensionParent/AccessoryExtension/AccessoryExtensionBtn").GetComponent<BoxCollider>();
		_charaBtn = GameObject.Find("ExtensionRoot").transform.FindChild ("ExtensionParent/CharaExtension/CharaExtensionBtn").GetComponent<BoxCollider>();
	}
    #endregion

    #region 更新処理
    /// <summary>
    /// [Mobile Unity]毎フレーム実行.
    /// </summary>
    void Update() {
		if (0 < _onPressCounter) _onPressCounter--;
	}
    #endregion

    #region タップした時の処理
    /// <summary>
    /// [Mobile Unity]オブジェクトが押下された際に実行される.
    /// 押下の開始と終了に呼ばれる（押している間はずっと呼ばれ続ける）
    /// </summary>
    /// <param name="isDown">押下開始か</param>
    void OnPress(bool isDown) {
		//モーダルならリターン
		if (0 < _onPressCounter) return;
		// Calls within TAP_COUNT frames of the last accepted one are dropped, including a quick
		// release.
		_onPressCounter = GameSettings.TAP_COUNT;

		Debug.Log ("isDown:" + isDown);
		//押し開始
		if( isDown ) {
			_isDragOut = false;
			// "Chara" is tested first, so a name containing both words counts as character.
			if (this.name.Contains ("Chara")) {
				_buttonSelectState = CHARACTER;
				_acceBtn.enabled = false;
			} else if (this.name.Contains ("Accessory")) {
				_buttonSelectState = ACCESSORY;
				_charaBtn.enabled = false;
			}
			// Press-down only locks the other button; all other work happens on release.
			return;
		}

		//押し終わり
        // キャンセルした
        if ( _isDragOut ) {
			_acceBtn.enabled = true;
			_charaBtn.enabled = true;
			return;
		}

		// Marks this release as handled until the next press-down.
		_isDragOut=true;
		//タップSE
		SoundSwitchManager.playSE(SoundManager.SE.DONE);

		//最大所持数判定
		//キャラ
		int charaMstCount = MasterData.mstCharacter.Count;
		//アクセ
		int accessoryMaxNum = ConnectData.commonData.accessoryStorageCapacity;

		if (this.name.Contains ("Chara")) {
			Debug.Log ("[キャラ拡張タップ] mstCharacter.Count:" + charaMstCount);
			Debug.Log ("[キャラ拡張タップ] characterStorage:" + UserData.trnUserBasic.characterStorage);
            // The character limit is the number of character master entries; with 120 entries and
            // storage at 120, the request is refused.
            if (charaMstCount <= UserData.trnUserBasic.characterStorage) {
				CommonDialog.OpenFromText("これ以上拡張する事は出来ません。", "OK", null);
				_acceBtn.enabled = true;
				return;
			}
		} else if (this.name.Contains ("Accessory")) {
			Debug.Log ("[アクセサリ拡張タップ] accessoryStorageCapacity:" + accessoryMaxNum);
			Debug.Log ("[アクセサリ拡張タップ] accessoryStorage:" + UserData.trnUserBasic.accessoryStorage);
            // The accessory limit comes from the common data's storage capacity.
            if ( accessoryMaxNum <= UserData.trnUserBasic.accessoryStorage ) {
				CommonDialog.OpenFromText("これ以上拡張する事は出来ません。", "OK", null ); 
				_charaBtn.enabled = true;
				return;
			}
		}
			
		string confirmText = string.Empty;
		System.Action cancelAction = ()=>{
            Debug.Log("NO!!");
		};

		// When yes is pressed, the limit is checked again, then the money balance, before the
		// request is sent.
		System.Action okAction = ()=>{
			if (this.name.Contains ("Chara")) {
				int maxNum = MasterData.mstCharacter.Count;
				//拡張可能かどうか
				if(UserData.trnUserBasic.characterStorage <= maxNum ){
					//キラキラを所持してるかどうか
					if (isMoneyEnough ()) {
						extensionConnet (CHARACTER);
					}
				}else{
					CommonDialog.OpenFromText("これ以上拡張する事は出来ません。", "OK", null );
				}
			} else if (this.name.Contains ("Accessory")) {
				int maxNum = ConnectData.commonData.accessoryStorageCapacity;
				//拡張可能かどうか
				if(UserData.trnUserBasic.accessoryStorage <= maxNum ){
					//キラキラを所持してるかどうか
					if (isMoneyEnough ()) {
						extensionConnet (ACCESSORY);
					}
				}else{
					CommonDialog.OpenFromText("これ以上拡張する事は出来ません。", "OK", null ); 
				}
			}
		};


		if (this.name.Contains ("Chara")) {
			int ex = ConnectData.shopLineupList.saleCharacterExtension.amount;
			int cost = ConnectData.shopLineupList.saleCharacterExtension.money;
			string beforeStr = UserData.trnUserBasic.characterStorage.ToString();
			// For example, storage 50 with an extension amount of 10 shows 50 => 60.
			string afterStr = (UserData.trnUserBasic.characterStorage + ex).ToString ();
			_charaExtensionStr = "[fccc00]" + beforeStr + "人[-] => [fccc00]" + afterStr + "人[-]";
            confirmText = "キラキラを" + cost + "個使用し、キャラクター\nの最大所持数を拡張しますか？\n\n" + _charaExtensionStr;
            CommonDialog.OpenFromText(confirmText, "いいえ", "はい", cancelAction, okAction); 

		} else if (this.name.Contains ("Accessory")) {
			int ex = ConnectData.shopLineupList.saleAccessoryExtension.amount;
			int cost = ConnectData.shopLineupList.saleAccessoryExtension.money;
			string beforeStr = UserData.trnUserBasic.accessoryStorage.ToString();
			string afterStr = (UserData.trnUserBasic.accessoryStorage + ex).ToString ();
			_accessoryExtensionStr = "[fccc00]" + beforeStr + "個[-] => [fccc00]" + afterStr + "個[-]";

            // The accessory extension text also covers costumes, which matches the costume refresh
            // after success.
            confirmText = "キラキラを" + cost + "個使用し、アクセサリと\nコスチュームの最大所持数を拡張しますか？\n\n" + _accessoryExtensionStr;
            CommonDialog.OpenFromText(confirmText, "いいえ", "はい", cancelAction, okAction); 
		}
		// Both colliders are turned back on once the dialog is open.
		_charaBtn.enabled = true;
		_acceBtn.enabled = true;
	}

	/// <summary>
	/// [Mobile Unity]オブジェクトが押下中に領域から外れた際に実行される.
	/// マウスの場合は外れるとイベントが終了してしまう（外れても追える方法あり）
	/// </summary>
	void OnDragOut() {
		_isDragOut = true;
	}
    #endregion

    //	= 以下独自処理 ==============================================

    #region キラキラ所持数チェック処理
    /// <summary>
    /// [独自拡張]キラキラ所持数チェック処理.
    /// </summary>
    /// <returns>所持キラキラ数が足りてるならtrue、不足ならfalse</returns>
    bool isMoneyEnough()
    {
        //課金要素
        int haveMoneyCount = UserData.trnUserBasic.payMoney + UserData.trnUserBasic.freeMoney;
        // Passes whenever the combined balance is above zero; the extension cost is not compared
        // here.
        if (0 < haveMoneyCount )
            return true;
        // With nothing held, the purchase flow opens instead.
        GameSettings.OpenPurchase(openProduct);
        return false;
    }
    #endregion

    #region 通信処理
    void extensionConnet(int type){
		WWWClient client = new WWWClient(this);
		client.OnSuccess += ()=>{
			string text = string.Empty;
			switch(type){

			case CHARACTER://キャラ
				System.Action charaCompAction = ()=>{
					// Reads the header's parkCoin label text and writes it back; int.Parse throws
					// if that label is not numeric.
					int num = int.Parse (GameObject.Find ("UserStatusPanel/Base/parkCoin/Label").GetComponent<UILabel> ().text);
					GameObject.Find ("UserStatusPanel/Base").GetComponent<HeaderItems> ().setOtherItemNum (num);

					//交換可能数を再計算
					ShopControl.updateAccessoryNum();

					GameObject.Find("ShopControl").GetComponent<ShopControl>().updateExtensionNum();
				};
				text = "拡張を行いました。" + "\n\n" + _charaExtensionStr;
				CommonDialog.OpenFromText (text, "OK", charaCompAction);
				break;
			case ACCESSORY://アクセサリ
				System.Action accessoryCompAction = ()=>{
					int num = int.Parse (GameObject.Find ("UserStatusPanel/Base/parkCoin/Label").GetComponent<UILabel> ().text);
					GameObject.Find ("UserStatusPanel/Base").GetComponent<HeaderItems> ().setOtherItemNum (num);

					//交換可能数を再計算
					GameObject.Find("ShopControl").GetComponent<ShopControl>().updateExtensionNum();
					// The accessory branch also refreshes the costume count, which the character
					// branch does not.
					ShopControl.updateAccessoryNum();
					ShopControl.updateCostumeNum();
				};
				text = "拡張を行いました。" + "\n\n" + _accessoryExtensionStr;
				CommonDialog.OpenFromText (text, "OK", accessoryCompAction);
				break;
			}
		};
        
        /** 各エラー */
        client.OnNormalError += (NormalError normalError) => {
            // A server error message is shown as is; other failures show the generic error text.
            CommonDialog.OpenFromText( normalError.ErrorMessage, "OK", null ); 
        };
        client.OnError += (Error error) => {
			CommonDialog.OpenFromText(WWWClient.ERROR_TEMP_TEXT, "OK", null ); 
        };

		// The type code is the only request field.
		client.AddData("type", type.ToString());

		client.postConnect(GameSettings.ApiType.ShopBoxExtension, true);

	}
    #endregion

    /// <summary>
    /// アイテム不足時の課金ウインドウを開く
    /// </summary>
    private void openProduct(){
		// The review flag picks the window path, and an active window stops a second request.
		if (ConnectData.REVIEW == ConnectData.reviewFlg) {
			//開いているかどうか
			if( GameObject.Find("ChargingRoot/ChargingWindow") != null){
				return;
			}
		} else {
			//開いているかどうか
			if (GameObject.Find ("ChargingRoot/ChargingWindow_new") != null) {
				return;
			}
		}

		SoundSwitchManager.playSE (SoundManager.SE.DONE);
		connectProductList ();
	}

	private void connectProductList(){
		WWWClient client = new WWWClient(this);

		client.OnSuccess += ()=>{
			// A null product list shows the loaded script text; otherwise the charging window for
			// the current review mode is activated.
			if( ConnectData.shopProductList == null ){

				//スクロールテキスト
				string text = ResourceManager.loadSenarioScript("shop/shop_ui/product_end.txt");
				string buttonText = "OK"; 

				//ダイアログ
				CommonDialog.OpenFromTextLarge(text,
					buttonText,
					null);
			}else{

				if (ConnectData.REVIEW == ConnectData.reviewFlg) {
					//ダイアログ
					GameObject.Find ("ChargingRoot").transform.FindChild ("ChargingWindow").gameObject.SetActive (true);
				} else {
					//ダイアログ
					GameObject.Find("ChargingRoot").transform.FindChild("ChargingWindow_new").gameObject.SetActive(true);
				}
			}
		};

		
		/** 各エラー */
		client.OnNormalError += (NormalError normalError) => {
		};
		// Errors from the product-list request are ignored.
		client.OnError += (Error error) => {
		};


		client.postConnect(GameSettings.ApiType.ShopProductList, true);
	}
}
