/*
 * Handles a tap on one exchange-shop row. On release it reads that row's entry from the shop
 * lineup, checks that the player holds enough of the pay currency, and opens a yes/no dialog; the
 * yes branch posts a ShopBuyItem request. Update counts _onPressCounter down each frame, and
 * OnPress ignores calls until it reaches zero. OnDragOut marks a release as cancelled. OnPress
 * stores the item fields that connectExchange and isMoneyEnough read later, so it must run before
 * either of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using WWWKit;

public class ExchangeTapped : MonoBehaviour {
	/// <summary>
	/// Compared with _itemMstId on completion; both ids are also the names of the row GameObjects
	/// whose owned-count labels get updated.
	/// </summary>
	private const int TICKET_MST_ID = 6;	//バスチケットマスタID
	private const int TICKET_BUNCH_MST_ID = 13;

	/// <summary>
	/// Set by OnDragOut, and also after a release has been handled, so a second release without a
	/// new press-down is ignored; cleared on press-down.
	/// </summary>
	bool _isDragOut;
	/// <summary>
	/// Master id of the selected lineup entry, stored in OnPress and read by the request and the
	/// completion dialog.
	/// </summary>
	int _itemMstId;
	/// <summary>
	/// True only when the entry is paid with an item (PayType Item); it picks the confirm text and
	/// adds pay_item_id to the request.
	/// </summary>
	bool _isEvent;

	/** モーダル更新 */
	int _onPressCounter;
    #region プロパティ
    /// <summary> アイテム名 </summary>
    string ItemName { get; set; }
    /// <summary> アイテムタイプ </summary>
    int ItemType { get; set; }
    /// <summary> アイテム価格 </summary>
    int ItemPrice { get; set; }
    /// <summary> 使用通貨 </summary>
    int PayType { get; set; }
    /// <summary>比較用キラキラ数</summary>
    int CompareMoney { get; set; }

    /// <summary> アイテム使用時の支払いアイテムID </summary>
    public int ItemPayId { get; set; }
    #endregion

    #region 初期化処理
    // 通常の初期化処理
    void Start () {
		_isDragOut = false;
	}
    #endregion

    #region 更新処理
    /// <summary>
    /// [Mobile Unity]毎フレーム実行.
    /// </summary>
    void Update() {
		// With TAP_COUNT at N, a call to OnPress within N frames of the last accepted one returns
		// early.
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
		// Set on both press-down and release, so a release that arrives within TAP_COUNT frames of
		// its press-down is also dropped.
		_onPressCounter = GameSettings.TAP_COUNT;

		//押し開始
		if( isDown ) {
			_isDragOut = false;
				
		//押し終わり
		} else {
            // キャンセルした
            if ( _isDragOut )
                return;
			// Reset before the pay-type switch so a flag left by an earlier item-paid row cannot
			// carry over.
			_isEvent = false;
			//タップSE
			_isDragOut=true;
			SoundSwitchManager.playSE(SoundManager.SE.DONE);

			GameObject obj = GameObject.Find("ShopControl");
			// Index of this row's parent inside the lineup; it is used directly as a list index
			// below.
			int id = obj.GetComponent<ShopControl>().getObjectFromKey(this.transform.parent.gameObject);
			List<ExchangeShopList> list = ConnectData.shopLineupList.exchangeShopList;
			System.Action cancelAction = ()=>{
                // NO
			};

            System.Action okAction = ()=> {
                // YES
				connectExchange();
			};
			// These fields are copied now because the dialog callback and isMoneyEnough run after
			// this method returns.
			_itemMstId = list[id].id;
			ItemName = list [id].name;
			ItemType = list [id].itemType;
			ItemPrice = list [id].price;
			PayType = list [id].payType;
			string payItemNum = string.Empty;
			string itemPrice  = string.Empty;
            string itemNum = ItemPrice + "個";
            // Builds the currency name and the held-amount text; only the item-paid confirm text
            // shows the held amount.
            switch (PayType) {
			case (int)ShopData.payType.Gold:
				payItemNum = "ゴールド";
				itemPrice = "[ffff00]" + UserData.trnUserBasic.gold.ToString() + "[-]個";
				break;

			case (int)ShopData.payType.Coin:
				payItemNum = "ジャパリコイン";
				itemPrice = "[ffff00]" + UserData.trnUserBasic.parkCoin.ToString() + "[-]個";
				break;

			case (int)ShopData.payType.Money:
				payItemNum = "キラキラ";
				// The total is the free plus the paid balance, for example 30 free and 20 paid
				// shows 50.
				itemPrice = (UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney).ToString() + "[-]個";
				break;
			case (int)ShopData.payType.Ticket:
				payItemNum = "バスチケット";
				// A pay item the user has never owned has no key, so 0 is shown instead of
				// indexing.
				if( UserData.trnUserItem.ContainsKey( list[id].payId ) ) {
					itemPrice = "[ffff00]" + UserData.trnUserItem[list[id].payId].count.ToString() + "[-]個";
				}else{
					itemPrice = "[ffff00]" + "0" + "[-]個";
				}
				break;
			case (int)ShopData.payType.Item:
				payItemNum = MasterData.mstItem[list[id].payId].Name;
				string unit = MasterData.mstItem[list[id].payId].unit;
				_isEvent = true;
				if( UserData.trnUserItem.ContainsKey( list[id].payId ) ) {
					itemPrice = "[ffff00]" + UserData.trnUserItem[list[id].payId].count.ToString() + "[-]" + unit;
				}else{
					itemPrice = "[ffff00]" + "0" + "[-]" + unit;
				}
				break;
			}

            string confirmText = string.Empty;
			if (_isEvent) {
				confirmText = confirmStringItem (payItemNum, itemPrice, itemNum, ItemName);
			} else {
				confirmText = confirmString (payItemNum, ItemName);
			}

            // When the balance is short, isMoneyEnough shows its own shortage dialog or purchase
            // flow, so nothing else is needed here.
            if (isMoneyEnough()) {
                CommonDialog.OpenFromText(confirmText, "いいえ", "はい", cancelAction, okAction);
            }			
		}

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


    #region 通信処理
    void connectExchange() {
		WWWClient client = new WWWClient(this);
		// The completion dialog's OK action recomputes the owned count for this item type and
		// writes it into the row label.
		client.OnSuccess += ()=>{
            System.Action completeAction = ()=>{
				int haveCount = 0;
				switch((ShopData.ItemType)ItemType){
				case ShopData.ItemType.Item:
					// Indexes the user item table directly, so the purchased id must be present in
					// it after the purchase.
					haveCount = UserData.trnUserItem[_itemMstId].count;
					Debug.Log("haveCount"+haveCount);
					Debug.Log("_itemMstId"+_itemMstId);
					break;

				case ShopData.ItemType.Accessory:
					// Accessories are separate instances, so the count is the number of owned
					// entries with this master id.
					haveCount = getAcceNum(_itemMstId);
					break;

				// Costumes leave the count at 0.
				case ShopData.ItemType.Costume:
                    break;

				case ShopData.ItemType.Other:
						switch (_itemMstId) {
						// Both ticket entries show the same shared ticket count, so both rows'
						// labels are updated whenever either is bought.
						case TICKET_MST_ID:
						case TICKET_BUNCH_MST_ID:
							haveCount = UserData.trnUserBasic.ticket;
							if (GameObject.Find ("" + TICKET_BUNCH_MST_ID)) {
								GameObject.Find ("" + TICKET_BUNCH_MST_ID).transform.FindChild ("NeedNum").GetComponent<UILabel> ().text = "（所持数\u3000" + haveCount + "）";
							}
							if (GameObject.Find ("" + TICKET_MST_ID)) {
								GameObject.Find ("" + TICKET_MST_ID).transform.FindChild ("NeedNum").GetComponent<UILabel> ().text = "（所持数\u3000" + haveCount + "）";
							}
							break;
						}
					break;

                case ShopData.ItemType.Character:   // キャラチケット
                    haveCount = 0;                   
                    IDictionary dic = UserData.trnUserCharacter;
                    // Scans the owned characters; a match shows limitBreakCount + 1 (2 shows as
                    // 3), the last match wins, and no match shows 0.
                    foreach (DictionaryEntry key in dic) {
                        int k = System.Int32.Parse(key.Key.ToString());
                        if (_itemMstId == UserData.trnUserCharacter[k].mstId) {
                            haveCount = UserData.trnUserCharacter[k].limitBreakCount + 1;
                        }
                    }                    
                    break;                    
                default:
					break;
				}
				string haveCountText = "（所持数\u3000" + haveCount + "）";
				// Updates the NeedNum label that sits beside this button under the same parent.
				transform.parent.transform.FindChild("NeedNum").GetComponent<UILabel>().text = haveCountText;

				//交換可能数を再計算
				ShopControl.updateAccessoryNum();

                int num = UserData.trnUserBasic.parkCoin;
                // The header is given parkCoin, and the shop list is then reloaded to reflect the
                // new balances.
                GameObject.Find("UI Root/UserStatusPanel/Base").GetComponent<HeaderItems>().setOtherItemNum(num);
                GameObject.Find("ShopControl").GetComponent<ShopControl>().reload();
                Debug.Log("購入完了!!");
            };
            string exchangeText = ItemName + "を交換しました！";
            // Ticket-type items get an extra line about the present box.
            if ( ItemType == (int)ShopData.ItemType.Ticket )
                exchangeText += "\n※プレゼントボックスに送られます。";
            CommonDialog.OpenFromText (exchangeText, "OK", completeAction);
		};

		/** 各エラー */
		client.OnNormalError += (NormalError normalError) => {
			// Errors with a server message show that message; other failures show the generic
			// error text.
			CommonDialog.OpenFromText( normalError.ErrorMessage, "OK", null );
		};
		client.OnError += (Error error) => {
			CommonDialog.OpenFromText(WWWClient.ERROR_TEMP_TEXT, "OK", null );
		};

		// Request fields come from the properties stored in OnPress.
		client.AddData("item_type", ItemType.ToString());
		client.AddData("item_id", _itemMstId.ToString());
		client.AddData("pay_type", PayType.ToString());
		// pay_item_id comes from ItemPayId, which setItemPayId sets, not from the lineup's payId.
		if (_isEvent) {
			client.AddData ("pay_item_id", ItemPayId.ToString ());
		}
        client.postConnect(GameSettings.ApiType.ShopBuyItem, true);

    }
    #endregion

    #region キラキラ所持数チェック処理
    /// <summary>
    /// [独自拡張]キラキラ所持数チェック処理.
    /// </summary>
    /// <returns>所持キラキラ数が足りてるならtrue、不足ならfalse</returns>
    bool isMoneyEnough()
    {
        // Returns true as soon as a case finds enough; otherwise the code falls through to the
        // shortage handling below.
        string payItemNum = string.Empty;
        string itemPrice = string.Empty;
        switch ((ShopData.payType)PayType)
        {
            case ShopData.payType.Gold:
                payItemNum = "ゴールド";
                // The comparison is inclusive: a price of 100 with exactly 100 gold passes.
                if (ItemPrice <= UserData.trnUserBasic.gold)
                    return true;
                break;
            case ShopData.payType.Coin:
                payItemNum = "ジャパリコイン";
                if ( ItemPrice <= UserData.trnUserBasic.parkCoin )
                    return true;
                break;
            case ShopData.payType.Money:
                payItemNum = "キラキラ";
                int haveMoneyCount = UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney;
                if ( ItemPrice <= haveMoneyCount )
                    return true;
                break;
            case ShopData.payType.Ticket:
                payItemNum = "バスチケット";
                IDictionary dic = UserData.trnUserItem;
                // A ticket passes when the user holds a positive count of the item that mstBus
                // maps to _itemMstId; the price is not compared.
                foreach (DictionaryEntry key in dic) {
                    string num = key.Key.ToString();
                    int k = System.Int32.Parse(num);

                    //チケット所持判定
                    if ( k == MasterData.mstBus[_itemMstId].ItemId && 0 < UserData.trnUserItem[MasterData.mstBus[_itemMstId].ItemId].count) {
                        Debug.Log("交換チケット所持");
                        return true;
                    }
                }
                break;
            case ShopData.payType.Item:
                int haveEvItemCount = 0;
                // Compares the price with the count of ItemPayId; on a shortage the held count is
                // appended, for example a price of 5 with 3 held shows 3, and a missing key shows
                // 0.
                if( UserData.trnUserItem.ContainsKey( ItemPayId ) ) {
					if (ItemPrice <= UserData.trnUserItem [ItemPayId].count)
						return true;
					haveEvItemCount = UserData.trnUserItem [ItemPayId].count;
				}

                payItemNum = MasterData.mstItem[ItemPayId].Name;
                itemPrice = "\n";
                itemPrice = itemPrice + payItemNum + "を\n";
                itemPrice = itemPrice + "[ffff00]" + haveEvItemCount.ToString() + "[-]" + MasterData.mstItem[ItemPayId].unit;
                itemPrice += "所持しています";
                break;
			// CharacterTicket never returns true here.
			case ShopData.payType.CharacterTicket:
				payItemNum = "キャラクタ引換券";
				break;
		}
		
		//所持金不足
        string diaText = notEnoughString( payItemNum );
        Debug.Log("所持金不足ダイアログ:::::");
        // A shortage of paid money opens the purchase flow; other currencies get a text dialog,
        // and itemPrice is empty for every case except Item.
        if ( PayType == (int)ShopData.payType.Money ) {
			GameSettings.OpenPurchase (openProduct);
		} else {
            diaText += itemPrice;
            CommonDialog.OpenFromText( diaText, "OK", null );
        }
        return false;
    }

    string confirmString( string moneyName, string itemName) {
		return moneyName + "を使用し、\n" + itemName + "と\n交換しますか？";
	}
	/// <summary>
	/// Produces the item-paid confirmation, which shows the currency name, the held amount and the
	/// item name.
	/// </summary>
	string confirmStringItem( string moneyName, string moneyNum, string moneyPrice, string itemName) {
		return moneyName + "を\n" + moneyNum + "所持しています。\n" + itemName + "と\n交換しますか？";
	}
    
    /// <summary>
    /// 所持金が不足してる時に返すテキスト
    /// </summary>
    string notEnoughString( string moneyName ) {
        return "必要な" + moneyName + "が足りません！";
    }
    #endregion

    /// <summary>
    /// Counts owned accessory entries with the given master id; it returns 0 when none match.
    /// </summary>
    private int getAcceNum(int acceMstId){
		int num = 0;
		Dictionary<int, TrnUserAccessory> userAcce = UserData.trnUserAccessory;
		foreach (KeyValuePair<int, TrnUserAccessory> pair in userAcce) {
			if (acceMstId == pair.Value.mstId ) {
				num++;
			}
		}

		return num;
	}

	/// <summary>
	/// アイテム使用時の支払いアイテムID設定
	/// </summary>
	/// <param name="payId"></param>
	public void setItemPayId(int payId){
		// Must be called before an item-paid exchange, because both isMoneyEnough and the request
		// read ItemPayId.
		ItemPayId = payId;
	}

	/// <summary>
	/// 課金ウインドウを開く
	/// </summary>
	private void openProduct(){
		// The review flag chooses which charging window is used; GameObject.Find only finds active
		// objects, so an open window stops a second request.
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
		// Requests the product list; the window is opened only in that request's success handler.
		connectProductList ();
	}

	private void connectProductList(){
		WWWClient client = new WWWClient(this);

		client.OnSuccess += ()=>{
			// A null product list shows the text loaded from the scenario script in a large dialog
			// instead of the charging window.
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
		// Both error handlers are empty, so a failed product-list request shows nothing.
		client.OnError += (Error error) => {
		};


		client.postConnect(GameSettings.ApiType.ShopProductList, true);
	}
}
