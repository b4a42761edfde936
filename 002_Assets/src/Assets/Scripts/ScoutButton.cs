/*
 * Drives a scout button. setParam or setBeforeParam loads the gacha id, draw type, token, price
 * and payment kind, and a completed tap compares the price with the player's balance. A shortage
 * shows a purchase prompt or a notice; otherwise a confirmation dialog appears. Confirming calls
 * connectGacha, which posts the draw and, on success, records the parameters in static fields
 * shared by every instance. It then starts the gold, kira or event animation chosen by the payment
 * kind in master data. setBeforeParam later reads those static values back with a fresh token so a
 * button can repeat the last draw.
 */
using UnityEngine;
using System.Collections.Generic;
using WWWKit;

public class ScoutButton : MonoBehaviour {
	/// <summary>
	/// Draw type codes compared against _type; setParam reads the Once* master fields for ONCE and
	/// the Series* fields for SERIES.
	/// </summary>
	public const string ONCE = "1";
	public const string SERIES = "2";
     bool _onMouse;
     string _gachaId;
     string _type;
     string _message;
     string _appToken;
     int _price;
     int _itemID;
    /// <summary>
    /// Payment kind from master data: 1, 2 and 3 are checked against the kira total, gold and
    /// ticket balances, and 4 against an item count. The -1 start value matches no case in OnPress,
    /// so the tap takes the insufficient-balance branch until a value is assigned.
    /// </summary>
    int _pointType = -1;

    /// <summary>
    /// Static, so shared by all ScoutButton instances; written only in connectGacha's success
    /// handler and read back by setBeforeParam.
    /// </summary>
    static string _beforeGachaId;
    static string _beforeType;
    static string _beforeMessage;
    static int _beforeprice;
    static int _beforeitemID;

    static int _beforepointType = -1;

	WWWKit.WWWClient _connect;
	/// <summary>
	/// Frames left before another press or release is accepted; set in OnPress and counted down
	/// once per frame in Update.
	/// </summary>
	int _onPressCounter;

	void	Start()
	{
		_onMouse = false;
	}

	void	Update()
	{
		if( 0 < _onPressCounter ) {
			_onPressCounter--;
		}
	}	

	/// <summary>
	/// Any press or release arriving while _onPressCounter is positive is dropped. A release acts
	/// only if the press started on this button with no OnDragOut in between, and then runs the
	/// balance check.
	/// </summary>
	void	OnPress( bool isDown )
	{
		if( 0 < _onPressCounter ) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		if( isDown == true ) {
            _onMouse = true;
        } else {
			if(_onMouse == true) {
				_onMouse = false;
				// With an empty token no request is made; _message is shown as a one-button notice
				// instead.
				if( string.Empty == _appToken ) {
                    SoundSwitchManager.playSE( SoundManager.SE.DONE );
					CommonDialog.OpenFromText( _message,"はい", null );
					return;
				}
				// Deferred so the request is sent only when the player picks the second button of
				// the confirmation dialog opened below.
				System.Action callBack = ()=>{
					connectGacha();
				};

				Debug.Log("使用するお金:"+_price);
				int ownMoney = UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney;
				int gold = UserData.trnUserBasic.gold;
				int ticket = UserData.trnUserBasic.ticket;
				int itemCont = 0;
				// Used later for gacha.Type in the event branch; int.Parse requires setParam or
				// setBeforeParam to have set _gachaId first.
				MstGacha gacha = MasterData.mstGacha[int.Parse(_gachaId)];

				// Item count for payment kind 4: a held item entry wins. Otherwise, IDs that match
				// a currency in ItemType read that balance, and any other ID stays 0. Stock EXP
				// and park coin are cast to int.
				if(0 < _itemID){
					if(UserData.trnUserItem.ContainsKey(_itemID)){
						itemCont = UserData.trnUserItem[_itemID].count;
					}else{
						switch((ItemCtalogManager.ItemType)_itemID){
						case ItemCtalogManager.ItemType.Gold:
							itemCont = gold;
							break;	
						case ItemCtalogManager.ItemType.KiraKira_Free:
						case ItemCtalogManager.ItemType.KiraKira_Pay:
							itemCont = ownMoney;
							break;	
						case ItemCtalogManager.ItemType.StockEXP:
							itemCont = (int)UserData.trnUserBasic.stockExp;
							break;	
						case ItemCtalogManager.ItemType.JapariCoin:
							itemCont = (int)UserData.trnUserBasic.parkCoin;
							break;	
						case ItemCtalogManager.ItemType.Ticket:
							itemCont = ticket;
							break;
						}
					}
				}

				bool IsBalance = false;
				bool isEvenItem = false;
				string str = string.Empty;
				// Each case sets IsBalance when _price fits the balance, and kind 4 also sets
				// isEvenItem. Example: price 300 with 250 gold under kind 2 fails and stores the
				// gold shortage text.
				switch(_pointType){
				case 1:
					if( _price <= ownMoney ) {
						IsBalance = true;
					} else { 
						IsBalance = false; 
						str = "キラキラが不足しています!!!";
					}
					break;
				case 2:
					if( _price <= gold ) {
						IsBalance = true;
					} else { 
						IsBalance = false; 
						str = "ゴールドが不足しています";
					}
					break;
				case 3:
					if( _price <= ticket ) {
						IsBalance = true;
					} else { 
						IsBalance = false; 
						str = "チケットが不足しています";
					}
					break;
				case 4:
					if( _price <= itemCont ) {
						IsBalance = true;
					} else { 
						IsBalance = false; 
						str = MasterData.mstItem[_itemID].Name+"が不足しています";
					}
					isEvenItem = true;
					break;
				default:
					break;
				}

				// Only kind 1 shortages open the purchase flow through openProduct; every other
				// failure, including unknown kinds, shows str in a one-button dialog.
				if( ! IsBalance ) {
                    SoundSwitchManager.playSE( SoundManager.SE.DONE );
					if(_pointType == 1){
						GameSettings.OpenPurchase( openProduct );
					}else{
						CommonDialog.OpenFromText( str, "はい", null );
					}
				} else {
					// Item-paid draws of event type 4 use the large dialog. All others use the
					// normal dialog and also load and play a guide voice through ResourceManager.
					if(isEvenItem && gacha.Type == 4){
						//イベントガチャの場合の処理
						CommonDialog.OpenFromTextLarge( _message, "いいえ", "はい", null, callBack );
						SoundSwitchManager.playSE( SoundManager.SE.DONE );
					}else{
						CommonDialog.OpenFromText( _message, "いいえ", "はい", null, callBack );
						var voice = new System.Action<AudioClip>((_voice) => {
							GameObject.Find("SoundManager").GetComponent<SoundManager>().playVoice( _voice );
						});
						ResourceManager.loadVoice( this, ResourceManager.FileTypeVoice.GUIDE_VOICE, 8000, 80, voice );
					}
				}
            }
        }
    }

	/// <summary>
	/// Cancels the pending tap so the following release does nothing.
	/// </summary>
	void	OnDragOut()
	{
		_onMouse = false;
	}
	
	/// <summary>
	/// Must run before the first tap. Price, payment kind and item come from the Once* or Series*
	/// columns of the gacha record; a type matching neither constant leaves the previous values in
	/// place.
	/// </summary>
	public void	setParam( string gachaId, string type, string appToken, string message )
	{
		_gachaId = gachaId;
		_type = type;
		_appToken = appToken;
		_message = message;

		MstGacha gacha = MasterData.mstGacha[int.Parse(_gachaId)];

		if(_type == ScoutButton.ONCE){
			_pointType = gacha.OncePointType;
			_price = gacha.OncePoint;
			_itemID = gacha.OncePointItemId;
		}else if(_type == ScoutButton.SERIES){
			_pointType = gacha.SeriesPointType;
			_price = gacha.SeriesPoint;
			_itemID = gacha.SeriesPointItemId;
		}
	}

	/// <summary>
	/// Reads back the last successful draw from the static fields but issues a new token, so the
	/// next request carries a different app_token. connectGacha must have succeeded at least once
	/// first, since _type.Equals is called on the restored value.
	/// </summary>
	public void setBeforeParam(){
		_gachaId = _beforeGachaId;
		_type = _beforeType;
		_appToken = System.Guid.NewGuid().ToString("N");
		_pointType = _beforepointType;
		_price = _beforeprice;
		_itemID = _beforeitemID;

		// Series draws rebuild the confirmation text from master data so costs, counts and the
		// current item balance are up to date; single draws reuse the stored message.
		if(_type.Equals(ScoutButton.SERIES)){
			MstGacha gacha = MasterData.mstGacha[int.Parse(_gachaId)];
			string seriesMessage = "スカウトを行いますか？";
			
			switch(gacha.SeriesPointType){
			case 1:
				seriesMessage = "キラキラを"+gacha.SeriesPoint+"個消費して、もう一度\n"+gacha.Name+"を"+gacha.SeriesCount+"回行いますか？";
				break;
			case 2:
				seriesMessage = "ゴールドを"+gacha.SeriesPoint+"G消費して、もう一度\n"+gacha.Name+"を"+gacha.SeriesCount+"回行いますか？";
				break;
			case 3:
				// Kind 3 names scout tickets when no item ID is set and otherwise uses the item's
				// own name.
				if(gacha.SeriesPointItemId == 0){
					seriesMessage = "スカウトチケットを"+gacha.SeriesPoint+"枚消費して、もう一度\n"+gacha.Name+"を"+gacha.SeriesCount+"回行いますか？";
				}else{
					MstItem item = MasterData.mstItem[gacha.SeriesPointItemId];
					seriesMessage = item.Name+"を"+gacha.SeriesPoint+"枚消費して、もう一度\n"+gacha.Name+"を"+gacha.SeriesCount+"回行いますか？";
				}
				break;
			case 4:

				// The held amount is found the same way as in OnPress, then wrapped in the bracket
				// markup with the item's unit. Event gachas (Type 4) show that amount plus a
				// present-box note, while others show only the cost.
				MstItem tmpItem = MasterData.mstItem[gacha.SeriesPointItemId];
				string userItemCont = string.Empty;

				if(UserData.trnUserItem.ContainsKey(gacha.SeriesPointItemId)){
					userItemCont = "[ffff00]"+UserData.trnUserItem[gacha.SeriesPointItemId].count+"[-]"+tmpItem.unit;
				}else{
					int itemCont = 0;
					switch((ItemCtalogManager.ItemType)gacha.SeriesPointItemId){
					case ItemCtalogManager.ItemType.Gold:
						itemCont = UserData.trnUserBasic.gold;
						break;	
					case ItemCtalogManager.ItemType.KiraKira_Free:
					case ItemCtalogManager.ItemType.KiraKira_Pay:
						itemCont = UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney;
						break;	
					case ItemCtalogManager.ItemType.StockEXP:
						itemCont = (int)UserData.trnUserBasic.stockExp;
						break;	
					case ItemCtalogManager.ItemType.JapariCoin:
						itemCont = (int)UserData.trnUserBasic.parkCoin;
						break;	
					case ItemCtalogManager.ItemType.Ticket:
						itemCont = UserData.trnUserBasic.ticket;
						break;
					}
					userItemCont = "[ffff00]"+itemCont.ToString()+"[-]"+tmpItem.unit;
				}
				if(gacha.Type == 4){
					seriesMessage = tmpItem.Name+"を\n"+userItemCont+"所持しています。\n"+tmpItem.Name+"を"+gacha.SeriesPoint+"個消費して、もう一度\n"+gacha.Name+"を"+gacha.SeriesCount+"回行いますか？";
					seriesMessage += "\n"+"  "+"\n"+"※スカウトで獲得したアイテム、フレンズは\nプレゼントボックスに送られます";
				}else{
					seriesMessage = tmpItem.Name+"を"+gacha.SeriesPoint+tmpItem.unit+"消費して、もう一度\n"+gacha.Name+"を"+gacha.SeriesCount+"回行いますか？";
				}
				break;

			}

			Debug.Log("seriesMessage:"+seriesMessage);
			_message = seriesMessage;
		}else{
			_message = _beforeMessage;
		}
	}
	

    /// <summary>
    /// Posts gacha_id, type and app_token to the Gacha API. Handlers are attached before
    /// postConnect. On success, the current parameters are copied to the statics first, and then an
    /// animation is chosen.
    /// </summary>
    void connectGacha()
    {
		_connect = new WWWKit.WWWClient( this );
        _connect.OnSuccess += () =>
        {
            _beforeGachaId = _gachaId;
            _beforeType = _type;
            _beforeMessage = _message;
            _beforepointType = _pointType;
            _beforeprice = _price;
            _beforeitemID = _itemID;

            //ガチャの種類を確認
            MstGacha gacha = MasterData.mstGacha[int.Parse(_gachaId)];
            // The payment kind is re-read from master data rather than taken from _pointType.
            // Kinds 1 and 3 and non-event kind 4 share the kira animation, and kind 2 uses the
            // gold one.
            int PointType = -1;
            if (_type == ScoutButton.ONCE)
            {
                PointType = gacha.OncePointType;
            }
            else if (_type == ScoutButton.SERIES)
            {
                PointType = gacha.SeriesPointType;
            }

            switch (PointType)
            {

                case 1:
                    startKiraGacha();
                    break;
                case 2:
                    startGoldGacha();
                    break;
                case 3:
                    startKiraGacha();
                    break;
                case 4:
                    if (gacha.Type == 4)//イベントガチャ
                    {
                        int itemID = 0;
                        if (_type == ScoutButton.ONCE)
                        {
                            itemID = gacha.OncePointItemId;
                        }
                        else if (_type == ScoutButton.SERIES)
                        {
                            itemID = gacha.SeriesPointItemId;
                        }

                        // Event draws refresh the banner's item count; an ID with no entry and no
                        // matching currency shows 0.
                        string itemCont = "0";

                        if (UserData.trnUserItem.ContainsKey(itemID))
                        {
                            itemCont = UserData.trnUserItem[itemID].count.ToString();
                        }
                        else
                        {
                            switch ((ItemCtalogManager.ItemType)itemID)
                            {
                                case ItemCtalogManager.ItemType.Gold:
                                    itemCont = UserData.trnUserBasic.gold.ToString();
                                    break;
                                case ItemCtalogManager.ItemType.KiraKira_Free:
                                case ItemCtalogManager.ItemType.KiraKira_Pay:
                                    itemCont = (UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney).ToString();
                                    break;
                                case ItemCtalogManager.ItemType.StockEXP:
                                    itemCont = UserData.trnUserBasic.stockExp.ToString();
                                    break;
                                case ItemCtalogManager.ItemType.JapariCoin:
                                    itemCont = UserData.trnUserBasic.parkCoin.ToString();
                                    break;
                                case ItemCtalogManager.ItemType.Ticket:
                                    itemCont = UserData.trnUserBasic.ticket.ToString();
                                    break;
                            }
                        }
                        // Inserts thousands separators from the right; keta grows by 4 because
                        // each comma lengthens the string. Example: 1234567 becomes 1234,567 at
                        // keta 3, then 1,234,567 at keta 7, and the loop stops at keta 11.
                        for (int keta = 3; itemCont.Length > keta; keta += 4)
                        {
                            itemCont = itemCont.Substring(0, itemCont.Length - keta) + "," +
                                            itemCont.Substring(itemCont.Length - keta, keta);

                        }

                        // Looked up relative to the parent, so this button must sit beside a
                        // Banner object with this child path.
                        transform.parent.FindChild("Banner/ItemCount/Label").GetComponent<UILabel>().text
                        = itemCont;
                        startEvenGacha();
                    }
                    else
                    {
                        startKiraGacha();
                    }
                    break;
                default:
                    break;
            }
        };

        _connect.OnNormalError += (NormalError normalError) =>
        {
            CommonDialog.OpenFromText(normalError.ErrorMessage, "BACK", null);
        };


		_connect.AddData( "gacha_id", _gachaId );

		_connect.AddData( "type", _type );

        _connect.AddData("app_token", _appToken);

        _connect.postConnect(GameSettings.ApiType.Gacha, false); 
    }
    /// <summary>
    /// Removes the loading mask and hands the event scout a callback. That callback issues a fresh
    /// token and, if a ScoutManager exists, refreshes its dialog text.
    /// </summary>
    void startEvenGacha()
    {
		_connect.destroyLoadingMask();

		System.Action callBack = ()=>{
			_appToken = System.Guid.NewGuid().ToString("N");

            if(null != GameObject.Find ("ScoutManager")){
                 GameObject.Find("ScoutManager").GetComponent<ScoutSceneManager>().updateScoutDialogText();
            }
		};
		GameObject scout3 = GameObject.Find("UI Root/scout3");
		scout3.GetComponent<SetEventScout>().init(callBack);
    }

    void startKiraGacha()
    {
		string param = ResourceManager.loadSenarioScript( "scout/scout/kira_scout_param.txt" );

		string nextAnimation = string.Empty;
		List<string> mouthAnimations = new List<string> ();

		List<List<ScoutParam>> ScoutParamList = new List<List<ScoutParam>>();

		if ( 0 < param.Length ) {
			string[] lines = param.Split (new char[]{ '\n' } );

			nextAnimation = lines [0];
			if ( 1 < lines.Length && 0 < lines [1].Length ) {
				string[] mouths = lines [1].Split (new char[] { ',' } );
				for (int loop = 0; mouths.Length > loop; loop++) {
					mouthAnimations.Add (mouths [loop]);
				}
			}
			for (int loop = 0; lines.Length - 2 > loop; loop++) {
				ScoutParamList.Add (new List<ScoutParam> ());
				// An empty stage line still adds an empty list, so stage indices stay aligned with
				// file lines.
				if (string.Empty == lines [loop + 2])
					continue;
				string[] scoutParams = lines [loop + 2].Split (new char[]{ ' ' });
				for (int loop2 = 0; scoutParams.Length > loop2; loop2++) {
					string[] scoutParamsData = scoutParams [loop2].Split (new char[]{ ',' });

					ScoutParam tmp;
					tmp = new ScoutParam ();
					tmp.animationName = scoutParamsData [0];
					// Each pair must be a name and an integer joined by a comma, or parsing
					// throws.
					tmp.weight = int.Parse (scoutParamsData [1]);
					ScoutParamList [loop].Add (tmp);
				}
			}
		}

        // When invoked, this moves the limit-break object from whichever scout manager exists
        // under ScoutGet. It then shows ScoutGet, starts KiraKiraScoutCtrl with the parsed stages
        // and closes the confirmation dialog.
        System.Action callBack = () => {
			_connect.destroyLoadingMask();

			GameObject scoutGet = GameObject.Find("UI Root/scout").transform.FindChild("ScoutGet").gameObject;

			GameObject tmpLimitBreak =null;
            
            GameObject tmpObj = GameObject.Find("ScoutManager");
            if(null != tmpObj){
				tmpLimitBreak = tmpObj.GetComponent<ScoutSceneManager>()._limitBreak;
            }else{
                tmpObj = GameObject.Find("ScoutResultManager");
                if(null != tmpObj){
					tmpLimitBreak = tmpObj.GetComponent<ScoutResultManager>()._limitBreak;
                }
            }
			if(null != tmpLimitBreak){
				tmpLimitBreak.transform.parent = scoutGet.transform;
			}

			scoutGet.SetActive(true);
			scoutGet.GetComponent<KiraKiraScoutCtrl>().init(0,ScoutSceneManager.gachaExec.limitBreakList,"ScoutResultScene",ScoutParamList);
			closeDialog();
		};

		GameObject obj = GameObject.Find("UI Root/scout");


		SetKiraScout spine = obj.GetComponent<SetKiraScout>();
		// The callback is registered before setSpine starts the animation.
		spine.setCompleteCallBack (callBack);
		spine.setSpine (nextAnimation, mouthAnimations);

    }

    void startGoldGacha()
    {
        // Same steps as the kira callback, but under scout2 with GoldScoutCtrl and no parsed stage
        // data.
        System.Action callBack = () => {
			_connect.destroyLoadingMask();

			GameObject scoutGet = GameObject.Find("UI Root/scout2").transform.FindChild("ScoutGet").gameObject;

			GameObject tmpLimitBreak =null;
            
            GameObject tmpObj = GameObject.Find("ScoutManager");
            if(null != tmpObj){
                tmpLimitBreak = tmpObj.GetComponent<ScoutSceneManager>()._limitBreak;
            }else{
                tmpObj = GameObject.Find("ScoutResultManager");
                if(null != tmpObj){
                    tmpLimitBreak = tmpObj.GetComponent<ScoutResultManager>()._limitBreak;
                }
            }
            if(null != tmpLimitBreak){
				tmpLimitBreak.transform.parent = scoutGet.transform;
            }
			scoutGet.SetActive(true);
			scoutGet.GetComponent<GoldScoutCtrl>().init(0,ScoutSceneManager.gachaExec.limitBreakList,"ScoutResultScene");
			closeDialog();
		}; 

        GameObject obj = GameObject.Find("UI Root/scout2");

        SetGoldScout spine = obj.GetComponent<SetGoldScout>();
        spine.setCompleteCallBack(callBack);
        spine.setSpine();


    }



    //スカウトダイアログを閉じる
    void closeDialog()
    {
        // GameObject.Find returns at most one active object, so a single dialog clone is destroyed
        // per call.
        GameObject obj = GameObject.Find("CommonDialog(Clone)");
        if (obj)
        {
            Object.Destroy(obj);
        }
    }

	/// <summary>
	/// Opens the shop only if the charging window for the current flag state is not already active,
	/// since GameObject.Find sees only active objects.
	/// </summary>
	void openProduct()
	{
        if (ConnectData.REVIEW == ConnectData.reviewFlg)//審査前
        {
            if (UnityEngine.GameObject.Find("ChargingRoot/ChargingWindow") != null)
            {
                return;
            }
        }
        else  //審査後
        {
            if (UnityEngine.GameObject.Find("ChargingRoot/ChargingWindow_new") != null)
            {
                return;
            }
        }	
		SoundSwitchManager.playSE( SoundManager.SE.DONE );

		connectProductList();
	}

    // 商品リスト取得
    void connectProductList()
    {
		
		// Success with a null product list shows the text loaded from product_end.txt. Otherwise,
		// the matching window is found through FindChild under ChargingRoot and activated.
		WWWKit.WWWClient connect = new WWWKit.WWWClient( this );

		connect.OnSuccess += ()=>{
			// 商品リストが空ならメッセージを表示
			if( ConnectData.shopProductList == null ) {
				string errorMessage = ResourceManager.loadSenarioScript( "shop/shop_ui/product_end.txt" );
                CommonDialog.OpenFromTextLarge(errorMessage, "OK", null);
            }
            else {

				if (ConnectData.REVIEW == ConnectData.reviewFlg)//審査前
				{
					GameObject obj = GameObject.Find("ChargingRoot").transform.FindChild("ChargingWindow").gameObject;
					obj.SetActive( true );
				}else{  //審査後
					GameObject obj = GameObject.Find("ChargingRoot").transform.FindChild("ChargingWindow_new").gameObject;
					obj.SetActive( true );
				}


                
            }
        };
		
		
		connect.OnNormalError += (NormalError normalError) => {
			     
        };
		
		
		connect.OnError += ( Error error ) => {
			     
        };
		
		connect.postConnect( GameSettings.ApiType.ShopProductList, true );
		                     
    }

}
