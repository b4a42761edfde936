/*
 * Builds the shop scene's product lists from the server lineup held in ConnectData.shopLineupList
 * and rebuilds them whenever the player switches tabs. Awake finds and hides the five tab parents,
 * and Start loads the sprite sheets and optional tab-layout text, then fetches the lineup. Only
 * the success callback of that fetch calls init, which builds the exchange tab first. tabBridge
 * destroys every row in _listManager, clears it, and calls one initX method to refill it, and
 * reload repeats the fetch before rebuilding the current tab. The static _possessionWindowDraw
 * flag, set in Start, selects between the two label layouts across these methods.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using WWWKit;
using System.Linq;
using System.Text;
using System.Globalization;

/*
 * ショップのコントロールクラス
 * 編集2016.02.07
 * */
public class ShopControl : MonoBehaviour
{

    //インスペクタで指定
    public GameObject _accessoryPanel;
    /// <summary>
    /// Row prefab cloned once per exchange entry, and also reused by initChara for the character
    /// rows.
    /// </summary>
    public GameObject _exchangePanel;
    public GameObject _chargingPanel;
    public GameObject _costumePanel;

    //生成するもの
    GameObject _accessoryParent;
    /// <summary>
    /// Each parent is found in Awake and hidden there, and tabBridge hides all of them before
    /// activating the one for the chosen tab.
    /// </summary>
    GameObject _extensionParent; /* EXTENSION */
    GameObject _exchangeParent;
    GameObject _costumeParent;
    GameObject _charaParent;

    /// <summary>
    /// Rows currently on screen, keyed by an int. initExchange and initChara use the lineup index,
    /// so skipped entries leave gaps in the keys. initAccessory uses the index and initCostume a
    /// running row count, and tabBridge empties the dictionary before each rebuild.
    /// </summary>
    Dictionary<int, GameObject> _listManager = new Dictionary<int, GameObject>();
    /// <summary>
    /// Sprite cache used only by initCostume, keyed by a short name. tabBridge never clears it, so
    /// a sprite loaded once is reused across later tab switches and reloads.
    /// </summary>
    Dictionary<string, Sprite> _imageManager = new Dictionary<string, Sprite>();
    /// <summary>
    /// Last tab built; reloadInit passes it back to tabBridge so a reload redraws the same tab.
    /// </summary>
    ShopData.TabState _type;

    /// <summary>
    /// Vertical step between rows: row n is placed at y = -180 * n, so the third row (n = 2) sits
    /// at y = -360.
    /// </summary>
    private const int SPACE_Y = 180;   //アイテムのy幅
    /// <summary>
    /// Passed unchanged to CommonScrollBar.settingScrollBar together with the total list height.
    /// </summary>
    private const int BAR_BASE_SIZE = 400; //バーの基準サイズ
    /// <summary>
    /// Lists with fewer rows than this get no scrollbar, and each row loses its UIDragScrollView so
    /// it can't be dragged.
    /// </summary>
    private const int SCROLL_NUM = 3;  //1つのスクロール

	/// <summary>
	/// The new-shop notice is cleared on entry only when the stored flag string is "1", by writing
	/// "0" and clearing the mypage notice field. Any other stored value leaves both untouched.
	/// </summary>
	void Awake(){
			
		//新着ショップお知らせの状態を更新			     	
	 	string noticeString = PlayerPrefs.GetString(GameSettings.StatusString.newDrawShopScene.ToString()); 
		if("1" == noticeString){
			PlayerPrefs.SetString(GameSettings.StatusString.newDrawShopScene.ToString(),"0");
			UserData.trnMypageNoticeInfo.newDrawShopScene = false;
		}
	
        // GameObject.Find only returns active objects, so each root must be active in the scene
        // while its child parent is fetched by name and then deactivated.
        this._accessoryParent = GameObject.Find("AccessoryRoot").transform.FindChild("AccessoryParent").gameObject;
        this._accessoryParent.SetActive(false);
        this._extensionParent = GameObject.Find("ExtensionRoot").transform.FindChild("ExtensionParent").gameObject;/* EXTENSION */
        this._extensionParent.SetActive(false);
        this._exchangeParent = GameObject.Find("ExchangeRoot").transform.FindChild("ExchangeParent").gameObject;
        this._exchangeParent.SetActive(false);
        this._costumeParent = GameObject.Find("CostumeRoot").transform.FindChild("CostumeParent").gameObject;
        this._costumeParent.SetActive(false);
        this._charaParent = GameObject.Find("CharacterRoot").transform.FindChild("CharacterParent").gameObject;
        this._charaParent.SetActive(false);

    }

//CostumeShopと同様の画像表示に向け読み込みsprite名を一時保存
	Sprite[] _shop_obj;
	/// <summary>
	/// Sheets loaded in Start and searched by sprite name with Array.Find in initExchange and
	/// initCostume, so Start must run before any tab is built.
	/// </summary>
	Sprite[] _status_name_obj;

    /*
     * 初期化＋サーバから交換リストの取得
     * */
	void Start()
    {
		// The cast is redundant, since LoadAll<Sprite> already returns Sprite[]. An empty array
		// makes the later Array.Find calls return null.
		_shop_obj = (Sprite[])Resources.LoadAll<Sprite>("ShopScene/shop_obj");
		_status_name_obj = (Sprite[])Resources.LoadAll<Sprite>("Common/status_name_obj/status_name_obj");
		//数表示
		_possessionWindowDraw = true;
		// Optional per-line tab layout. Each line is "childName,x,y,spriteName". When the text is
		// empty, the tabs keep their scene positions and _possessionWindowDraw stays true.
		string strData = ResourceManager.loadSenarioScript("shop/shop_ui/shop_tab.txt");
		
		// A non-empty layout file switches the screen to the tabbed layout. The possession windows
		// are then hidden and _possessionWindowDraw is set to false.
		if(0 < strData.Length)
		{
		
			GameObject UITabList = GameObject.Find("UI Root/UITabList").gameObject;
			// Each line needs at least four comma fields, or indexing param[3] throws. For
			// example, "TabA,120,-40,img" moves TabA to (120, -40) and sets its label sprite from
			// shop/shop_ui/img.
			string[] strLine = strData.Split('\n');
			for(int i=0; i <strLine.Length; i++)
			{
				string[] param = strLine[i].Split(',');
				Transform tabTransform = UITabList.transform.FindChild(param[0]);
				// Lines naming a child that UITabList lacks are skipped, so the file may list tabs
				// that this scene does not have.
				if(null == tabTransform)
				{
					continue;
				}
				GameObject tabObj = tabTransform.gameObject;
				
				tabObj.SetActive(true);
				//位置調整
				Vector3 pos = tabObj.transform.localPosition;
				// The x and y fields are parsed with the invariant culture so a decimal point
				// parses the same on every device locale, and the tab's own z is kept.
				tabObj.transform.localPosition = new Vector3(float.Parse(param[1], CultureInfo.InvariantCulture), float.Parse(param[2], CultureInfo.InvariantCulture), pos.z);
				
				//画像変更
				if(string.Empty != param[3])
				{
					// An empty fourth field keeps the prefab's label sprite; any other value
					// replaces it.
					GameObject label = tabObj.transform.FindChild("Label").gameObject;
					Sprite imgData = ResourceManager.loadSprite("shop/shop_ui/"+param[3]);
					label.GetComponent<UI2DSprite>().sprite2D = imgData;
				}
			}
			
			// These must be looked up while still active, because the next lines hide them and
			// GameObject.Find can't reach them afterwards.
			GameObject nowNum = GameObject.Find("UI Root/AcceNumWindow").gameObject;
			GameObject maxNum = GameObject.Find("UI Root/CostumeWindow").gameObject;
			
			nowNum.SetActive(false);
			maxNum.SetActive(false);
			
			
			// From here on, updateAccessoryNum and updateCostumeNum return early, because the
			// windows they would look up by name are inactive.
			_possessionWindowDraw = false;
		}
        // The lineup request is sent before the header and BGM are set up, but the lists are only
        // built when its success callback runs.
        connectShopList();

        /*ヘッダーパーク通貨のテキスト更新*/
        // ヘッダーを参照できるようにする
        int parkCoin = UserData.trnUserBasic.parkCoin;
        // The park-coin count from the user data is pushed into the header, whose HeaderItems
        // component must be present at that path.
        GameObject.Find("UI Root/UserStatusPanel/Base").GetComponent<HeaderItems>().setOtherItemNum(parkCoin);


		//BGMだけ変更
		SoundSwitchManager.playBGM("bgm02", this, true);

    }

    /*
     * ショップ一覧内容をサーバから取得
     * */
    private void connectShopList()
    {
        // init is registered as the success handler, so no tab is built until the lineup has
        // arrived. Both error handlers do nothing, which leaves the lists unbuilt on failure.
        WWWClient con = new WWWClient(this);
        con.OnSuccess += () =>
        {
            this.init();
        };
        con.OnNormalError += (NormalError normalError) =>
        {
        };
        //ERROR
        con.OnError += (Error error) =>
        {
        };
        con.postConnect(GameSettings.ApiType.ShopLineupList, true);
    }

    /*
     * 初期化
     * */
    private void init()
    {
        // The first build goes straight to initExchange rather than through tabBridge, because
        // nothing has been created yet and there is nothing to destroy.
        this.initExchange();
        // This must match the tab built just above, so that reload redraws the exchange tab until
        // the player switches.
        _type = ShopData.TabState.Exchange;//チュートリアル用現在表示中のタブの状態判別

		//数表示に対してチュートリアル起動前に下記メソッドを実行させると動作がおかしくなる点に対応
		if(_possessionWindowDraw){
	        // These run only in the untabbed layout. In the tabbed layout they would look up
	        // windows that Start has already hidden.
	        ShopControl.updateAccessoryNum();
	        ShopControl.updateCostumeNum();
		}
		//初回のみショップの説明がします
		string key = GameSettings.StatusString.first_shop.ToString();
		int version = 1;
		// The dialog shows while the stored int is below version. With nothing stored, the default
		// 0 is below 1, so it shows once. Raising version would show it again to every player
		// whose stored value is lower.
		if (PlayerPrefs.GetInt(key, 0) < version)
		{
			Action action = delegate
			{
				// The key is written only inside the action handed to the dialog, not when it
				// opens. The dialog therefore keeps appearing on entry until that action has run.
				PlayerPrefs.SetInt(key, version);
			};

			CommonDialog.OpenFromTextLargeAlignment("〜ショップについて〜\n\n[fccc00]ゴールド[-]や[fccc00]ジャパリコイン[-]を使用して、[fccc00]アクセサリ[-]を購入したり[fccc00]野生解放アイテム[-]や[fccc00]スカウトチケット[-]と交換したりすることができます。\n[fccc00]※ジャパリコイン[-]とは、敵が落としたり、キラキラスカウトのおまけなどで獲得できる[fccc00]交換用アイテム[-]です。", "OK", NGUIText.Alignment.Left, action);
        }

    }

    /*交換タブの初期化*/
    private void initExchange()
    {
        // Builds one row per exchange entry, except costume entries, which are always skipped.
        // Character entries are also skipped when the tabbed layout is active, because initChara
        // shows them on their own tab.
        this._exchangeParent.SetActive(true);
        GameObject list = this._exchangeParent.transform.FindChild("ScrollView/Grid").gameObject;
        int count = 0;
        // Rows are keyed by lineup index i, but positioned by count, the number of rows actually
        // placed, so skipped entries leave no visual gap.
        List<ExchangeShopList> elist = ConnectData.shopLineupList.exchangeShopList;

        for (int i = 0; i < elist.Count; i++)
        {
            int itemType = elist[i].itemType;
            // In the untabbed layout character entries stay in this list and take the Character
            // branch of the switch below.
            if (false == _possessionWindowDraw)
            {
                if (itemType == (int)ShopData.ItemType.Character)
                {
                    continue;
                }
            }
            if (itemType == (int)ShopData.ItemType.Costume) continue;
            int mstId = elist[i].id;
            // Each row is a fresh clone of _exchangePanel parented under the Grid. It is named
            // with the master id so other code can read the id back from the object.
            this._listManager[i] = NGUITools.AddChild(list, this._exchangePanel);
            this._listManager[i].name = mstId.ToString();
			
            // Uses count, not i. For example, if entry 0 is skipped, entry 1 becomes the first row
            // at y = 0.
            this._listManager[i].transform.localPosition = new Vector3(0, count * -SPACE_Y, 0);
            count++;

            Debug.Log("アイテムのタイプは：：：：" + itemType);
            Debug.Log("アイテムの名前は：：：：" + elist[i].name);
            Debug.Log("アイテムのIDは：：：：" + mstId);
            Debug.Log("アイテムのPay typeは：：：：" + elist[i].payType);
            Debug.Log("アイテムのPay IDは：：：：" + elist[i].payId);
            // Selects the frame and item picture by item type; each branch writes only the sprites
            // it needs and leaves the rest as in the prefab.
            switch ((ShopData.ItemType)itemType)
            {
                // アイテム⇒ゴールドアイテムの画像
                case ShopData.ItemType.Item:
                    //背景
                    this._listManager[i].GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("ShopScene/frm_1");

                    /*野生解放アイテムの大きさを調整済み*/
                    this._listManager[i].transform.FindChild("ItemImageBase/2D Sprite").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, mstId);
                    break;
                // 解放水晶
                case ShopData.ItemType.Accessory:
                    this._listManager[i].transform.FindChild("ItemImageBase/2D Sprite").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM_ACCESSORY, mstId);
                    break;
                case ShopData.ItemType.JapariBus:
                    // The bus frame comes from the preloaded shop_obj sheet by name and becomes
                    // null if that name is absent.
                    this._listManager[i].GetComponent<UI2DSprite>().sprite2D = System.Array.Find(_shop_obj, sprite => sprite.name.Equals("shop_frm_3"));
                    this._listManager[i].transform.FindChild("ItemImageBase/2D Sprite").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.BUS, mstId);
                    // If no bus sprite exists for this master id, the bus sprite for id 2 is
                    // loaded in its place.
                    if (this._listManager[i].transform.FindChild("ItemImageBase/2D Sprite").GetComponent<UI2DSprite>().sprite2D == null)
                    {
                        this._listManager[i].transform.FindChild("ItemImageBase/2D Sprite").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.BUS, 2);
                    }
                    // Bus pictures are forced to 102×74 regardless of the source sprite's size.
                    this._listManager[i].transform.FindChild("ItemImageBase/2D Sprite").GetComponent<UI2DSprite>().SetDimensions(102, 74);
                    break;
                // None and any unlisted type both show accessory sprite 6 as a placeholder
                // picture.
                case ShopData.ItemType.None:
                    this._listManager[i].transform.FindChild("ItemImageBase/2D Sprite").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM_ACCESSORY, 6);
                    break;
				
				// Because default sits before the Other and Character cases, it still only catches
				// values that no case label matches.
				default:
					this._listManager[i].transform.FindChild("ItemImageBase/2D Sprite").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM_ACCESSORY, 6);
					break;
				
				// 報酬交換所報酬アイテム
				case ShopData.ItemType.Other:
					// Reward-exchange entries use the ordinary item picture for their master id.
					this._listManager[i].transform.FindChild("ItemImageBase/2D Sprite").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, mstId);
					break;

                // キャラ
                case ShopData.ItemType.Character:

                    // キャラクターの属性とレアリティ
                    int attributeId = MasterData.mstCharacter[mstId].Attribute;
                    // All three values come from the character master, and indexing it with an id
                    // missing from that master fails.
                    int rarityId = MasterData.mstCharacter[mstId].Rarity;
                    int limitBreakFlg = MasterData.mstCharacter[mstId].EventLimitBreakFlag;

                    Debug.Log("characterMstId:::" + mstId);

                    //背景
                    this._listManager[i].GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("ShopScene/shop_frm_" + attributeId);

                    // キャラクターのスプライト
                    this._listManager[i].transform.FindChild("ItemImageBase/2D Sprite").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON, mstId);
                    this._listManager[i].transform.FindChild("ItemImageBase/2D Sprite").GetComponent<UI2DSprite>().MakePixelPerfect();

                    // キャラクターアイコンの各パーツ
                    GameObject baseObj = this._listManager[i].transform.FindChild("ItemImageBase/Base").gameObject;
                    GameObject circleObj = this._listManager[i].transform.FindChild("ItemImageBase/Circle").gameObject;
                    GameObject rareObj = this._listManager[i].transform.FindChild("ItemImageBase/Rare").gameObject;
                    baseObj.SetActive(true);
                    circleObj.SetActive(true);
                    rareObj.SetActive(true);

                    // スプライト
                    baseObj.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE, attributeId, rarityId);
                    // Makes the bus ticket, item, and character-ticket rows work from the server's
                    // payType and payId.
                    circleObj.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME, attributeId, rarityId);
                    rareObj.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE, limitBreakFlg, rarityId);
                    break;
            }

            //お釣りコインの流れ_start			      
			
			int payType = elist[i].payType;
			// payId matters only for the Item and CharacterTicket cases, where it names the item
			// sprite to show.
			int payId = elist[i].payId;
			
			Debug.Log((ShopData.payType)payType);
			// Sets the currency icon on the Amount node; for Gold, Money, and Coin, the icon is a
			// fixed item id.
			switch((ShopData.payType)payType)
            {

                case ShopData.payType.Gold:
                    _listManager[i].transform.FindChild("Amount").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, (int)ShopData.ItemId.GOLD);
                    break;
                case ShopData.payType.Money:
                    _listManager[i].transform.FindChild("Amount").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, (int)ShopData.ItemId.JEWEL);
                    break;
                case ShopData.payType.Coin:
                    _listManager[i].transform.FindChild("Amount").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, (int)ShopData.ItemId.JAPARICOIN);
                    break;
				//乗車券で支払う場合の表示
                case ShopData.payType.Ticket:
                    // Ticket payment leaves the prefab's currency icon untouched, and bus rows
                    // replace it further down.
                    break;
				case ShopData.payType.Item :
                    	_listManager[i].transform.FindChild("Amount").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, payId);
						
						// Only Item payment tells the row's ExchangeTapped which item id is spent;
						// the other pay types never call setItemPayId.
						this._listManager[i].transform.FindChild("BuyButton").GetComponent<ExchangeTapped>().setItemPayId(payId);
						
					break;
				case ShopData.payType.CharacterTicket :
						_listManager[i].transform.FindChild("Amount").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, payId);
					
					break;

            }

			//お釣りコインの流れ_end			
			
			this._listManager[i].transform.FindChild("ItemName/Label").GetComponent<UILabel>().text = elist[i].name;
			
            // Non-bus rows show a price and a held count; bus rows show ticket ownership instead.
            if (itemType != (int)ShopData.ItemType.JapariBus)
            {
				string price = elist[i].price.ToString();
				
                _listManager[i].transform.FindChild("Amount/Label").GetComponent<UILabel>().text = price;
				int num_formula = 0;
				// The held count has three sources: counted user accessories, the matching
				// character's limit-break count plus one, or the haveCount sent by the server.
				if(itemType == (int)ShopData.ItemType.Accessory)
				{
					num_formula = this.getAcceNum(mstId);
				}else if(itemType == (int)ShopData.ItemType.Character){
					
					// Scans every owned character for this master id, and the last match wins. If
					// the player owns one with limitBreakCount 2, the label reads 3. With no
					// match, it stays 0.
					IDictionary uChara = UserData.trnUserCharacter;
					foreach (DictionaryEntry one_chara in uChara)
					{
						int keyName = int.Parse(one_chara.Key.ToString());
						if(mstId == UserData.trnUserCharacter[keyName].mstId){
							num_formula=UserData.trnUserCharacter[keyName].limitBreakCount+1;	
						}
					}
				}
				else
				{
					num_formula = elist[i].haveCount;
				}
				string num_hold ="（所持数　"+num_formula+"）";
				_listManager[i].transform.FindChild("NeedNum").GetComponent<UILabel>().text = num_hold;
            }
            else
            {

                /* 乗車券の処理*/
                _listManager[i].transform.FindChild("Amount").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("ShopScene/shop_mini_busticket");
                // Bus rows hide the price text and shift the currency icon 10 units right, keeping
                // its y.
                _listManager[i].transform.FindChild("Amount/Label").gameObject.SetActive(false);
                _listManager[i].transform.FindChild("Amount").localPosition = new Vector2(_listManager[i].transform.FindChild("Amount").localPosition.x + 10, _listManager[i].transform.FindChild("Amount").localPosition.y);

				string ticketFlg = "チケット未所持"; 
				IDictionary uItem = UserData.trnUserItem;
				// Looks for a user item whose key equals the bus master's ticket ItemId with a
				// count above zero. Any such entry turns the text into the owned wording.
				foreach(DictionaryEntry one_item in uItem)
				{
					string keyName = one_item.Key.ToString();
					int key = int.Parse(keyName);
					// MasterData.mstBus is indexed with the row's master id, so bus rows need a
					// matching bus master entry.
					if(key == MasterData.mstBus[mstId].ItemId
					   && UserData.trnUserItem[MasterData.mstBus[mstId].ItemId].count >0)
					{
						ticketFlg = "チケット所持";
					}
				}
				// The entry name and the ownership wording are joined without a separator inside
				// the parentheses.
				_listManager[i].transform.FindChild("NeedNum").GetComponent<UILabel>().text = "(      "+elist[i].name+ticketFlg+")";

				// Bus rows enlarge and move the NeedNum label to 24 pt, 300×24, at (215, 50),
				// since it carries a longer sentence than the held count.
				_listManager[i].transform.FindChild("NeedNum").GetComponent<UILabel>().fontSize = 24;
				_listManager[i].transform.FindChild("NeedNum").GetComponent<UILabel>().SetDimensions(300, 24);
                _listManager[i].transform.FindChild("NeedNum").localPosition = new Vector2(215, 50);
            }

			string information = elist[i].information;
			_listManager[i].transform.FindChild("Information").GetComponent<UILabel>().text = information;
			
				// On this tab every nonzero newFlg shows icon_shop_1. The accessory and costume
				// tabs instead append newFlg to the icon name.
				if(elist[i].newFlg != 0)
				{
					string imageName = "ShopScene/icon_shop_1";
					this._listManager[i].transform.FindChild("Emphasis").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>(imageName);
				}
				// An entry whose end and start strings both differ from the two sentinel strings
				// gets icon_shop_3. Because it is assigned after the new icon, the sale-period
				// icon wins when both apply.
				if(elist[i].shoppingEndDatetime != "2999-12-31 23:59:59" && elist[i].saleStartDatetime != "0000-00-00 00:00:00"){
					string imageName = "ShopScene/icon_shop_3";
					this._listManager[i].transform.FindChild("Emphasis").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>(imageName);
				}
        }
		
		
		//scrollbar
		if(this._listManager.Count < SCROLL_NUM)
		{
		        // Here the row count is _listManager.Count, the number of rows placed, not the
		        // lineup length.
		        if (GameObject.Find("ExchangeRoot/ExchangeParent/ScrollBar")) GameObject.Find("ExchangeRoot/ExchangeParent/ScrollBar").SetActive(false);
		        // Removing UIDragScrollView stops drags on a row from moving the scroll view,
		        // which otherwise could still scroll a short list.
		        foreach (var one in this._listManager)
		        {
		            if (one.Value.GetComponent<UIDragScrollView>())
		        	{
		            	Destroy(one.Value.GetComponent<UIDragScrollView>());
		        	}
		        }
		}
		else
		{
			var cs = GameObject.Find("ExchangeRoot/ExchangeParent/ScrollBar/Bar").GetComponent<CommonScrollBar>();
			cs.setScrollViewPath("ExchangeRoot/ExchangeParent/ScrollView");
			// The list height passed is rows × 180; for 5 rows the bar is set up with 900 against
			// the base size 400.
			cs.settingScrollBar(this._listManager.Count*SPACE_Y, BAR_BASE_SIZE);
		}
    }
	


    /*アクセサリータブの初期化*/
    private void initAccessory()
    {
        // Every accessory entry gets a row keyed and positioned by its index, with no filtering,
        // and prices are always shown in gold.
        this._accessoryParent.SetActive(true);
        GameObject list = this._accessoryParent.transform.FindChild("ScrollView/Grid").gameObject;
        List<AccessoryShopList> alist = ConnectData.shopLineupList.accessoryShopList;
        for (int i = 0; i < alist.Count; i++)
        {
            int mstId = alist[i].id;
            // The accessory rows are cloned from _accessoryPanel, not the exchange prefab.
            this._listManager[i] = NGUITools.AddChild(list, _accessoryPanel);
            this._listManager[i].name = mstId.ToString();
			
            this._listManager[i].transform.localPosition = new Vector3(0, i * -SPACE_Y, 0);
            this._listManager[i].transform.FindChild("ItemImageBase/2D Sprite").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM_ACCESSORY, mstId);
            this._listManager[i].transform.FindChild("ItemName/Label").GetComponent<UILabel>().text = alist[i].name;
            this._listManager[i].transform.FindChild("Amount").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, (int)ShopData.ItemId.GOLD);

            int price = alist[i].price;
            this._listManager[i].transform.FindChild("Amount/Label").GetComponent<UILabel>().text = price.ToString();
            // The held count is the number of owned accessories with this master id, so each owned
            // copy counts separately.
            int num_formula = this.getAcceNum(mstId);
            string num_hold ="（所持数　"+num_formula+"）";
            this._listManager[i].transform.FindChild("NeedNum").GetComponent<UILabel>().text = num_hold;
            string information = alist[i].information;
            this._listManager[i].transform.FindChild("Information").GetComponent<UILabel>().text = information;
					
			int newFlagValue =alist[i].newFlg;
				// The new icon name is built from the flag's value. With newFlg 2, for example,
				// the row shows ShopScene/icon_shop_2.
				if(newFlagValue != 0)
				{
					string imageName = "ShopScene/icon_shop_"+newFlagValue;
					this._listManager[i].transform.FindChild("Emphasis").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>(imageName);
				}
				// Placed after the new icon, so a row that is both new and time-limited ends up
				// showing icon_shop_3.
				if(alist[i].shoppingEndDatetime != "2999-12-31 23:59:59" && alist[i].saleStartDatetime != "0000-00-00 00:00:00"){
					
					string imageName = "ShopScene/icon_shop_3";
					this._listManager[i].transform.FindChild("Emphasis").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>(imageName);
				}
        }
        // UIGrid.Reposition lays the children out by the grid's own settings and can replace the y
        // values set in the loop.
        list.GetComponent<UIGrid>().Reposition();
		
		//scrollbar
		if(alist.Count < SCROLL_NUM)
		{
		        // The threshold uses the lineup length, which on this tab equals the number of
		        // rows created.
		        if (GameObject.Find("AccessoryRoot/AccessoryParent/ScrollBar")) GameObject.Find("AccessoryRoot/AccessoryParent/ScrollBar").SetActive(false);
		        foreach (var one in this._listManager)
		        {
		            if (one.Value.GetComponent<UIDragScrollView>())
		        {
		            Destroy(one.Value.GetComponent<UIDragScrollView>());
		        }
		        }
		}
		else
		{
			var cs = GameObject.Find("AccessoryRoot/AccessoryParent/ScrollBar/Bar").GetComponent<CommonScrollBar>();
			cs.setScrollViewPath("AccessoryRoot/AccessoryParent/ScrollView");
			// The scrollbar gets alist.Count × 180 as the list height.
			cs.settingScrollBar(alist.Count*SPACE_Y, BAR_BASE_SIZE);
		}
    }


    /*コスチュームタブの初期化*/
    private void initCostume()
    {
        // Each costume expands into one row per colour listed in its master ColorVariation string.
        // Rows are keyed and positioned by a running count across all costumes.
        this._costumeParent.SetActive(true);
        GameObject list = this._costumeParent.transform.FindChild("ScrollView/Grid").gameObject;
        List<CostumeShopList> clist = ConnectData.shopLineupList.costumeShopList;
        // count keeps increasing across costumes, so it is both the dictionary key and the row
        // slot. It ends as the total number of colour rows.
        int count = 0;
        for (int i = 0; i < clist.Count; i++)
        {
            int costumeId = clist[i].id;

            //カラーの数だけ表示
            var color_lists = MasterData.mstCostume[costumeId].ColorVariation.Split(',');
            // ColorVariation is split on ','. Each part is split on ':', and only the part before
            // the colon is used as the colour number.
            foreach (var list_once_color in color_lists)//list_once_color(1:ピンクとかの数字)
            {
                // For example, "1:a,3:b" yields two rows, whose colour numbers are 1 and 3.
                var list_once = list_once_color.Split(':');

                // Keys run 0, 1, 2 … without gaps here, unlike the exchange tab.
                this._listManager[count] = NGUITools.AddChild(list, _costumePanel);
                // The name encodes the costume index and colour; getObjectFromKey returns the
                // numeric key, not this name.
                this._listManager[count].name = "panel_" + i + "_" + list_once[0];
                // Positioned by count, so the first colour of the second costume follows directly
                // after the last colour of the first.
                this._listManager[count].transform.localPosition = new Vector3(0, count * -SPACE_Y, 0);
                string imageName = "frm_2";
                // Each shared sprite is loaded on first use and then read from _imageManager, so
                // repeated rows don't reload it.
                if (!this._imageManager.ContainsKey(imageName))
                {
                    this._imageManager[imageName] = Resources.Load<Sprite>("ShopScene/frm_2");
                }
                this._listManager[count].GetComponent<UI2DSprite>().sprite2D = this._imageManager[imageName];
                imageName = "info_base_list_1";
                if (!this._imageManager.ContainsKey(imageName))
                {
                    this._imageManager[imageName] = Resources.Load<Sprite>("AccessoryCatalogScene/" + imageName);
                }
                this._listManager[count].transform.FindChild("ItemImageBase").GetComponent<UI2DSprite>().sprite2D = this._imageManager[imageName];

                // The costume picture takes the master id, a fixed value of 1, and the colour
                // number parsed from the variation.
                this._listManager[count].transform.FindChild("ItemImageBase/2D Sprite").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM_COSTUME, costumeId, 1, int.Parse(list_once[0]));
                this._listManager[count].transform.FindChild("ItemName/Label").GetComponent<UILabel>().text = clist[i].name;

                int price = clist[i].price;
				
				
                this._listManager[count].transform.FindChild("Amount/Label").GetComponent<UILabel>().text = price.ToString();

                // Only Gold, Money, and Item get a currency icon here; any other pay type keeps
                // the prefab's icon.
                switch(clist[i].payType){
	                case (int)ShopData.payType.Gold:
                        imageName = "ITEM_" + (int)ShopData.ItemId.GOLD;
                        if (!this._imageManager.ContainsKey(imageName))
                        {
                            this._imageManager[imageName] = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, (int)ShopData.ItemId.GOLD);
                        }
                        this._listManager[count].transform.FindChild("Amount").GetComponent<UI2DSprite>().sprite2D = this._imageManager[imageName];
			   			break;
			
	                case (int)ShopData.payType.Money:
                        
                        imageName = "ITEM_" + (int)ShopData.ItemId.JEWEL;
                        if (!this._imageManager.ContainsKey(imageName))
                        {
                            this._imageManager[imageName] = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, (int)ShopData.ItemId.JEWEL);
                        }
                        this._listManager[count].transform.FindChild("Amount").GetComponent<UI2DSprite>().sprite2D = this._imageManager[imageName];
			   			break;
						
					case (int)ShopData.payType.Item :
						
                        imageName = "ITEM_" + clist[i].payId;
                        if (!this._imageManager.ContainsKey(imageName))
                        {
                            this._imageManager[imageName] = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, clist[i].payId);
                        }
						this._listManager[count].transform.FindChild("Amount").GetComponent<UI2DSprite>().sprite2D = this._imageManager[imageName];
												
						break;
			   			
	            }
	
				
				
                // The held count is for this exact costume and colour, so each colour row shows
                // its own number.
                int hold_num = ShopControl.getCostumeNum(costumeId, list_once[0]);
                string num_hold = "（所持数　" + hold_num + "）";
                this._listManager[count].transform.FindChild("NeedNum").GetComponent<UILabel>().text = num_hold;
                string information = clist[i].information;
                this._listManager[count].transform.FindChild("Information").GetComponent<UILabel>().text = information;

                int newFlagValue = clist[i].newFlg;
                if (newFlagValue != 0)
                {
                    // imageName2 is the resource path, while imageName is the shorter cache key
                    // for the same sprite.
                    string imageName2 = "ShopScene/icon_shop_" + newFlagValue;
                    imageName = "icon_shop_" + newFlagValue;
                    if (!this._imageManager.ContainsKey(imageName))
                    {
                        this._imageManager[imageName] = Resources.Load<Sprite>(imageName2);
                    }
                    this._listManager[count].transform.FindChild("Emphasis").GetComponent<UI2DSprite>().sprite2D = this._imageManager[imageName];
                }
                // As on the other tabs, the sale-period icon is written last and replaces the new
                // icon when both apply.
                if (clist[i].shoppingEndDatetime != "2999-12-31 23:59:59" && clist[i].saleStartDatetime != "0000-00-00 00:00:00")
                {
                    string imageName2 = "ShopScene/icon_shop_3";
                    imageName = "icon_shop_3";
                    if (!this._imageManager.ContainsKey(imageName))
                    {
                        this._imageManager[imageName] = Resources.Load<Sprite>(imageName2);
                    }
                    this._listManager[count].transform.FindChild("Emphasis").GetComponent<UI2DSprite>().sprite2D = this._imageManager[imageName];
                }
                //Spriteで買ったり着たりボタン画像入れてる
				
                //買う？
                imageName = "btn_shop_6";
                // The Array.Find lambda captures the imageName variable and runs at once, so it
                // searches for the name current at this point.
                if (!this._imageManager.ContainsKey(imageName))
                {
                   this._imageManager[imageName] = System.Array.Find(_shop_obj, sprite => sprite.name.Equals(imageName));
                }

                // The buy and fit handlers are added as new components on each fresh row, each
                // initialised with the costume id and that row's colour.
                this._listManager[count].transform.FindChild("BuyButton").GetComponent<UI2DSprite>().sprite2D = this._imageManager[imageName];
                //下記.FindChild = ShopScene/Root/[]/BuyButtonのC#にアタッチしている
                this._listManager[count].transform.FindChild("BuyButton").gameObject.AddComponent<CostumeBuyTapped>().initParam(costumeId, list_once[0]);
                //着る？
                imageName = "btn_shop_5";
                if (!this._imageManager.ContainsKey(imageName))
                {
                    this._imageManager[imageName] = System.Array.Find(_shop_obj, sprite => sprite.name.Equals(imageName));
                }

                this._listManager[count].transform.FindChild("FitButton").GetComponent<UI2DSprite>().sprite2D = this._imageManager[imageName];
                // The fit handler takes the colour as an int, while the buy handler gets the raw
                // string part.
                this._listManager[count].transform.FindChild("FitButton").gameObject.AddComponent<CostumeFitTapped>().initParam(costumeId, int.Parse(list_once[0]));
				
				//かつては読み込んでたコスチュームの名前の画像もRootから持ってきて変更！
                imageName = "status_win_name_base";
                // Only the key with suffix 1 is checked, because all three suffixes are cached
                // together. Once suffix 1 is cached, suffixes 2 and 3 are too.
                if (!this._imageManager.ContainsKey(imageName+1))
                {
                    // Concatenating an int gives keys such as status_win_name_base1, and the
                    // sprite names looked up in the sheet carry the same suffix.
                    this._imageManager[imageName + 1] = System.Array.Find(_status_name_obj, sprite => sprite.name.Equals(imageName + 1));
                    this._imageManager[imageName + 2] = System.Array.Find(_status_name_obj, sprite => sprite.name.Equals(imageName + 2));
                    this._imageManager[imageName + 3] = System.Array.Find(_status_name_obj, sprite => sprite.name.Equals(imageName + 3));
                }
                this._listManager[count].transform.FindChild("ItemName").GetComponent<UI2DSprite>().sprite2D = this._imageManager[imageName+1];
                this._listManager[count].transform.FindChild("ItemName/center").GetComponent<UI2DSprite>().sprite2D = this._imageManager[imageName + 2];
                this._listManager[count].transform.FindChild("ItemName/right").GetComponent<UI2DSprite>().sprite2D = this._imageManager[imageName + 3];
                // count advances once per colour row, after the row is complete.
                count++;
            }
        }
        // As on the accessory tab, the grid relays the rows after they are all added.
        list.GetComponent<UIGrid>().Reposition();
		
		//scrollbar
		if(count < SCROLL_NUM)
		{
		        // Uses count, the number of colour rows, so three colours of one costume are
		        // enough to show the scrollbar.
		        if (GameObject.Find("CostumeRoot/CostumeParent/ScrollBar")) GameObject.Find("CostumeRoot/CostumeParent/ScrollBar").SetActive(false);
		        foreach (var one in this._listManager)
		        {
		            if (one.Value.GetComponent<UIDragScrollView>())
		        {
		            Destroy(one.Value.GetComponent<UIDragScrollView>());
		        }
		        }
		}
		else
		{
	    	var cs = GameObject.Find("CostumeRoot/CostumeParent/ScrollBar/Bar").GetComponent<CommonScrollBar>();
	    	cs.setScrollViewPath("CostumeRoot/CostumeParent/ScrollView");
	    	// The scrollbar height is the number of colour rows × 180.
	    	cs.settingScrollBar(count * SPACE_Y, BAR_BASE_SIZE);
		}
    }


    /* ChatacterTab initial */
    private void initChara()
    {
        // Builds a tab of only the character entries from the exchange lineup, using the exchange
        // row prefab. Rows are keyed by lineup index and stacked by count.
        this._charaParent.SetActive(true);
        GameObject list = this._charaParent.transform.FindChild("ScrollView/Grid").gameObject;
        int count = 0;
        // Reads the same exchangeShopList as initExchange; entries whose itemType isn't Character
        // are skipped.
        List<ExchangeShopList> elist = ConnectData.shopLineupList.exchangeShopList;
        for (int i = 0; i < elist.Count; i++)
        {
            int itemType = elist[i].itemType;
            if (itemType != (int)ShopData.ItemType.Character) continue;
            int mstId = elist[i].id;
            // Keys are lineup indices, so they can be sparse. A character at index 4, for example,
            // is stored under key 4 even if it is the first row.
            this._listManager[i] = NGUITools.AddChild(list, this._exchangePanel);
            this._listManager[i].name = mstId.ToString();

            // The first kept character sits at y = 0, the next at -180, regardless of skipped
            // entries.
            this._listManager[i].transform.localPosition = new Vector3(0, count * -SPACE_Y, 0);
            count++;


            Debug.Log("アイテムのタイプは：：：：" + itemType);
            Debug.Log("アイテムの名前は：：：：" + elist[i].name);
            Debug.Log("アイテムのIDは：：：：" + mstId);
            Debug.Log("アイテムのPay typeは：：：：" + elist[i].payType);
            Debug.Log("アイテムのPay IDは：：：：" + elist[i].payId);
            // キャラクターの属性とレアリティ
            int attributeId = MasterData.mstCharacter[mstId].Attribute;
            // As on the exchange tab, the frame is picked by attribute, and the icon parts by
            // attribute, rarity, and limit-break flag.
            int rarityId = MasterData.mstCharacter[mstId].Rarity;
            int limitBreakFlg = MasterData.mstCharacter[mstId].EventLimitBreakFlag;

            Debug.Log("characterMstId:::" + mstId);

            //背景
            this._listManager[i].GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("ShopScene/shop_frm_" + attributeId);

            // キャラクターのスプライト
            this._listManager[i].transform.FindChild("ItemImageBase/2D Sprite").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON, mstId);
            this._listManager[i].transform.FindChild("ItemImageBase/2D Sprite").GetComponent<UI2DSprite>().MakePixelPerfect();

            // キャラクターアイコンの各パーツ
            GameObject baseObj = this._listManager[i].transform.FindChild("ItemImageBase/Base").gameObject;
            GameObject circleObj = this._listManager[i].transform.FindChild("ItemImageBase/Circle").gameObject;
            GameObject rareObj = this._listManager[i].transform.FindChild("ItemImageBase/Rare").gameObject;
            baseObj.SetActive(true);
            circleObj.SetActive(true);
            rareObj.SetActive(true);

            // スプライト
            baseObj.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE, attributeId, rarityId);
            circleObj.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME, attributeId, rarityId);
            rareObj.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE, limitBreakFlg, rarityId);

            //お釣りコインの流れ_start			      

            int payType = elist[i].payType;
            int payId = elist[i].payId;

            Debug.Log((ShopData.payType)payType);
            // Same currency-icon mapping as initExchange, including the payId handoff to
            // ExchangeTapped for Item payment.
            switch ((ShopData.payType)payType)
            {

                case ShopData.payType.Gold:
                    _listManager[i].transform.FindChild("Amount").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, (int)ShopData.ItemId.GOLD);
                    break;
                case ShopData.payType.Money:
                    _listManager[i].transform.FindChild("Amount").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, (int)ShopData.ItemId.JEWEL);
                    break;

                case ShopData.payType.Coin:
                    _listManager[i].transform.FindChild("Amount").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, (int)ShopData.ItemId.JAPARICOIN);
                    break;

                //乗車券で支払う場合の表示
                case ShopData.payType.Ticket:
                    break;

                //パーク内アイテム交換
                case ShopData.payType.Item:
                    _listManager[i].transform.FindChild("Amount").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, payId);

                    // This is the only row setup here that passes data into the button's handler.
                    this._listManager[i].transform.FindChild("BuyButton").GetComponent<ExchangeTapped>().setItemPayId(payId);

                    break;
                case ShopData.payType.CharacterTicket:
                    _listManager[i].transform.FindChild("Amount").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, payId);

                    break;

            }

            this._listManager[i].transform.FindChild("ItemName/Label").GetComponent<UILabel>().text = elist[i].name;


            string price = elist[i].price.ToString();

            _listManager[i].transform.FindChild("Amount/Label").GetComponent<UILabel>().text = price;
            int num_formula = 0;
            // Only the Character branch can run here because of the filter above. It shows the
            // owned character's limit-break count plus one, or 0 when none is owned.
            if (itemType == (int)ShopData.ItemType.Accessory)
            {
                num_formula = this.getAcceNum(mstId);
            }
            else if (itemType == (int)ShopData.ItemType.Character)
            {

                // The last owned character with this master id decides the number.
                IDictionary uChara = UserData.trnUserCharacter;
                foreach (DictionaryEntry one_chara in uChara)
                {
                    int keyName = int.Parse(one_chara.Key.ToString());
                    if (mstId == UserData.trnUserCharacter[keyName].mstId)
                    {
                        num_formula = UserData.trnUserCharacter[keyName].limitBreakCount + 1;
                    }
                }
            }
            else
            {
                num_formula = elist[i].haveCount;
            }
            string num_hold = "（所持数　" + num_formula + "）";
            _listManager[i].transform.FindChild("NeedNum").GetComponent<UILabel>().text = num_hold;


            string information = elist[i].information;
            _listManager[i].transform.FindChild("Information").GetComponent<UILabel>().text = information;

            // Every nonzero flag shows icon_shop_1, as on the exchange tab.
            if (elist[i].newFlg != 0)
            {
                string imageName = "ShopScene/icon_shop_1";
                this._listManager[i].transform.FindChild("Emphasis").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>(imageName);
            }
            // The sale-period icon is written after the new icon and takes precedence.
            if (elist[i].shoppingEndDatetime != "2999-12-31 23:59:59" && elist[i].saleStartDatetime != "0000-00-00 00:00:00")
            {
                string imageName = "ShopScene/icon_shop_3";

                this._listManager[i].transform.FindChild("Emphasis").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>(imageName);

            }

        }

        //Scroll
        if (this._listManager.Count < 3)
        {
            // Unlike the other tabs, this branch hides only the Bar child, found under
            // _charaParent, not the whole ScrollBar node.
            GameObject bar = this._charaParent.transform.FindChild("ScrollBar/Bar").gameObject;
            // The check guards a null result before calling SetActive on the bar.
            if (bar) bar.SetActive(false);
            // Short lists also lose UIDragScrollView on each row, so they can't be dragged.
            foreach (var one in this._listManager)
            {
                if (one.Value.GetComponent<UIDragScrollView>())
                {
                    Destroy(one.Value.GetComponent<UIDragScrollView>());
                }
            }
        }
        else
        {
            // The bar is found relative to _charaParent, but the scroll view is given as a full
            // scene path.
            var cs = this._charaParent.transform.FindChild("ScrollBar/Bar").GetComponent<CommonScrollBar>();
            cs.setScrollViewPath("CharacterRoot/CharacterParent/ScrollView");
            // Rows created × 180 is passed as the list height.
            cs.settingScrollBar(this._listManager.Count * SPACE_Y, BAR_BASE_SIZE);
        }
    }

    //===================================================================
    /*
     * タブ切り替え
     * 編集 2016.02.09
     * */
    public void tabBridge(ShopData.TabState type)
    {
        //切り替え前の後片付け
        this._type = type;
        // _type is stored first and all five parents are hidden before any rebuild, so only the
        // tab built below ends up visible.
        this._accessoryParent.SetActive(false);
        this._extensionParent.SetActive(false);/* EXTENSION */
        this._exchangeParent.SetActive(false);
        this._costumeParent.SetActive(false);
        this._charaParent.SetActive(false);

        //リストを一旦空にして再構成する
        foreach (var one in this._listManager)
        {
            // Destroy is called while iterating, but the dictionary itself is only emptied after
            // the loop. Removing entries during the foreach would throw.
            Destroy(this._listManager[one.Key]);
        }
        // Clearing is required because the init methods write keys from 0 up. Stale entries would
        // otherwise stay and inflate Count checks.
        this._listManager.Clear();
        // Unknown tab values leave everything hidden and the list empty.
        switch (type)
        {
            case ShopData.TabState.Exchange:
                this.initExchange();
                break;
            case ShopData.TabState.Accessory:
                this.initAccessory();
                break;
            case ShopData.TabState.Extension:/* EXTENSION */
                this.initExtension();
                break;
			case ShopData.TabState.Costume:
				this.initCostume();
				break;
            case ShopData.TabState.Chara:
				this.initChara();
				break;
            default:
                break;

        }
    }

    /*
	  *objectからそのキーを探し出す
	  *編集　2016.2.29
	 **/
    public int getObjectFromKey(GameObject obj)
    {
        // A linear search over the rows. It returns the dictionary key, which is the lineup index
        // on the exchange, accessory, and character tabs and the colour-row count on the costume
        // tab.
        foreach (var one in _listManager)
        {
            if (one.Value == obj)
            {
                Debug.Log("オブジェクトが一致：key：" + one.Key);
                int key = one.Key;
                // Turning the key into a string and parsing it again yields the same int.
                return int.Parse(key.ToString());
            }
        }
        // -1 means the object isn't one of the current rows, for example after tabBridge has
        // rebuilt the list.
        return -1;
    }
    /**
     * 解放水晶の現在の所持数を数える
     */
    private int getAcceNum(int acceMstId)

    {

        // Counts every owned accessory record whose mstId matches, so duplicates each add one; an
        // empty collection gives 0.
        int count = 0;

        Dictionary<int, TrnUserAccessory> userAcceList = UserData.trnUserAccessory;

        foreach (var one_acce in userAcceList)
        {
            if (acceMstId == one_acce.Value.mstId)
            {
                count++;
            }
        }

        return count;
    }


    /**
     * 現在のコスチュームの所持数を数える
     */
    public static int getCostumeNum(int costumeMstId, string color)
    {

        // Static so other components can call it without an instance; it reads only UserData.
        int costumeCount = 0;

        Debug.Log("コスチュームID" + costumeMstId);
        Debug.Log("コスチュームカラー" + color);
        //users_costumes
        foreach (TrnUserCostume userCos in UserData.trnUserCostume.Values)
        {
            // color must be a decimal integer string, or int.Parse throws. For costume 10 and
            // color "3", only user costumes with mstId 10 and colour 3 are counted.
            if (userCos.mstId == costumeMstId && int.Parse(color) == userCos.color)
            {
                costumeCount++;
            }
        }
        Debug.Log("所持数:" + costumeCount);
        Debug.Log(UserData.trnUserCostume.Count);

        return costumeCount;
    }

    /**
     * 画面に表示している持てるアクセサリ数を更新
     * */
    public static void updateAccessoryNum()
    {
		//OPEN直前と思われるタイミングにnullrefのためその時だけdrawしない措置
		if(false == _possessionWindowDraw){
	        // In the tabbed layout Start has deactivated AcceNumWindow, so GameObject.Find would
	        // return null. The early return avoids that lookup.
	        return;
		}
        // The window shows the number of owned accessories against the accessoryStorage limit.
        string maxNum = UserData.trnUserBasic.accessoryStorage.ToString();
        string fittingNum = UserData.trnUserAccessory.Count.ToString();
        // Each call looks the window up by name again, so the window must be active when this
        // runs.
        GameObject.Find("AcceNumWindow").transform.FindChild("NowNum").GetComponent<UILabel>().text = fittingNum.ToString();
        GameObject.Find("AcceNumWindow").transform.FindChild("MaxNum").GetComponent<UILabel>().text = maxNum;
    }
    /**
    * 画面に表示しているコスチュームの所持数を更新
    * */
    public static void updateCostumeNum()
    {
		// Returns early for the same reason as updateAccessoryNum: Start hides CostumeWindow in
		// the tabbed layout.
		if(false == _possessionWindowDraw){
	        return;
		}
        // Shows the number of owned costume records against costumeStorage.
        string maxNum = UserData.trnUserBasic.costumeStorage.ToString();
        string fittingNum = UserData.trnUserCostume.Count.ToString();
        GameObject.Find("CostumeWindow").transform.FindChild("NowNum").GetComponent<UILabel>().text = fittingNum.ToString();
        GameObject.Find("CostumeWindow").transform.FindChild("MaxNum").GetComponent<UILabel>().text = maxNum;
    }
    /**
    * 時刻を日付に変換
    * */
    private DateTime dateTimeFormat(string time)
    {
        // The one sentinel string it checks becomes default(DateTime) rather than being parsed.
        if (time.Equals("0000-00-00 00:00:00"))
        {
            DateTime date = new DateTime();
            return date;

        }
        else
        {
            // Splitting on '-', ' ' and ':' yields six numeric parts in year, month, day, hour,
            // minute, second order.
            string[] strData = time.Split('-', ' ', ':');
            // Any other layout, or values out of DateTime's range, makes int.Parse or the DateTime
            // constructor throw.
            DateTime date = new DateTime(int.Parse(strData[0]), int.Parse(strData[1]), int.Parse(strData[2]), int.Parse(strData[3]), int.Parse(strData[4]), int.Parse(strData[5]));
            return date;
        }
    }

    /**
    * ショップの一覧を更新
    * */
    public void reload()
    {
        // Fetches the lineup again with the same API as at start-up. Only on success is the
        // current tab rebuilt and the counters refreshed; both error handlers do nothing.
        WWWClient con = new WWWClient(this);
        con.OnSuccess += () =>
        {
            // The rebuild reads ConnectData.shopLineupList, so it must wait for this callback.
            this.reloadInit();
        };
        con.OnNormalError += (NormalError normalError) =>
        {
        };
        //ERROR
        con.OnError += (Error error) =>
        {
        };
        // Called again after a purchase or exchange, so the next render uses server data.
        con.postConnect(GameSettings.ApiType.ShopLineupList, true);
    }
    /**
     * reload後の描画
     */
    private void reloadInit()
    {
        // Rebuilds whichever tab was last built, using the tab stored in _type, through the same
        // teardown path as a tab switch.
        this.tabBridge(this._type);
        // These two return early in the tabbed layout, so there they only refresh in the untabbed
        // one.
        ShopControl.updateAccessoryNum();
        ShopControl.updateCostumeNum();
    }

    /**
     * 拡張タブの上限数表示を更新
     */
    public void updateExtensionNum()
    {
		// The untabbed layout writes counts with a unit suffix into the Num labels. The tabbed
		// layout writes bare limits into the Max labels.
		if(_possessionWindowDraw)
		{
	        string charaNum = UserData.trnUserBasic.characterStorage.ToString();
	        this._extensionParent.transform.FindChild("CharaExtension/CurrentCharaNum").GetComponent<UILabel>().text = charaNum + "人";
	        string accessoryNum = UserData.trnUserBasic.accessoryStorage.ToString();
	        this._extensionParent.transform.FindChild("AccessoryExtension/CurrentAccessoryNum").GetComponent<UILabel>().text = accessoryNum + "個";
		}else{
	        // In the tabbed layout only the limit labels change. The owned-count labels keep what
	        // initExtension last wrote.
	        string charaNum = UserData.trnUserBasic.characterStorage.ToString();
	        this._extensionParent.transform.FindChild("CharaExtension/CurrentCharaMax").GetComponent<UILabel>().text = charaNum;
	        string accessoryNum = UserData.trnUserBasic.accessoryStorage.ToString();
	        this._extensionParent.transform.FindChild("AccessoryExtension/CurrentAccessoryMax").GetComponent<UILabel>().text = accessoryNum;
	        this._extensionParent.transform.FindChild("AccessoryExtension/CurrentCostumeMax").GetComponent<UILabel>().text = accessoryNum;
		}
    }


	//どちらの文字を表示していいかわからないフラグ
	//完全にトグルしてますがmypage側と統一するならクラス外出しかな!
	private static bool _possessionWindowDraw = true;

    /* EXTENSION */
    // キャラクター上限アップとアクセサリ上限アップを追加
    private void initExtension()
    {	
        // Fills the capacity-upgrade tab with the current character and accessory limits, their
        // banners, and the crystal icon. If possession_draw.txt is not empty, its lines then
        // restyle the count labels.
        this._extensionParent.SetActive(true);

        // 現在のキャラクターの上限数を表示
        string charaNum = UserData.trnUserBasic.characterStorage.ToString();
        // The unit suffixes are appended here. The file-driven block below overwrites the same
        // labels with bare numbers.
        this._extensionParent.transform.FindChild("CharaExtension/CurrentCharaNum").GetComponent<UILabel>().text = charaNum + "人";
		// Banner sprites are selected by the SHOP_EXTENSION values cast to int.
		Sprite spriteChara = ResourceManager.loadSprite(ResourceManager.FileType.SHOP_BANNER, (int)GameSettings.SHOP_EXTENSION.CHARA);

        this._extensionParent.transform.FindChild("CharaExtension").GetComponent<UI2DSprite>().sprite2D = spriteChara;

        // 現在のアクセサリの上限数を表示
        string accessoryNum = UserData.trnUserBasic.accessoryStorage.ToString();
		this._extensionParent.transform.FindChild("AccessoryExtension/CurrentAccessoryNum").GetComponent<UILabel>().text = accessoryNum + "個";
		Sprite spriteAccNum = ResourceManager.loadSprite(ResourceManager.FileType.SHOP_BANNER, (int)GameSettings.SHOP_EXTENSION.ACCESSORY);

        this._extensionParent.transform.FindChild("AccessoryExtension").GetComponent<UI2DSprite>().sprite2D = spriteAccNum;

        //クリスタル
        Sprite tez1 = ResourceManager.loadSprite(ResourceManager.FileType.ITEM_MINI, (int)ShopData.ItemId.RELEASE_CRYSTAL);
        // One sprite, tez1, is shared by both upgrade buttons, and MakePixelPerfect sizes each
        // widget to it.
        this._extensionParent.transform.FindChild("AccessoryExtension/AccessoryExtensionBtn/KiraIcon").GetComponent<UI2DSprite>().sprite2D = tez1;
        this._extensionParent.transform.FindChild("AccessoryExtension/AccessoryExtensionBtn/KiraIcon").GetComponent<UI2DSprite>().MakePixelPerfect();
        this._extensionParent.transform.FindChild("CharaExtension/CharaExtensionBtn/KiraIcon").GetComponent<UI2DSprite>().sprite2D = tez1;
        this._extensionParent.transform.FindChild("CharaExtension/CharaExtensionBtn/KiraIcon").GetComponent<UI2DSprite>().MakePixelPerfect();

		// Each line of this file styles one pair of labels: owned count and limit.
		string strData = ResourceManager.loadSenarioScript("shop/shop_ui/possession_draw.txt");
		
		// An empty file leaves the labels as set above.
		if(0 < strData.Length)
		{
		
			//1つのtextで使いまわせるエリア
			List<GameObject> _drawResult = new List<GameObject>();
			List<GameObject> _drawCap = new List<GameObject>();
			//数値
			List<int> drawValue = new List<int>();
			List<int> capValue = new List<int>();
			
			// The three lists line up by index: 0 is accessories, 1 costumes, 2 characters. Line i
			// of the file therefore styles row i.
			_drawResult.Add((GameObject)this._extensionParent.transform.FindChild("AccessoryExtension/CurrentAccessoryNum").gameObject);
			_drawCap.Add((GameObject)this._extensionParent.transform.FindChild("AccessoryExtension/CurrentAccessoryMax").gameObject);
			_drawResult.Add((GameObject)this._extensionParent.transform.FindChild("AccessoryExtension/CurrentCostumeNum").gameObject);
			_drawCap.Add((GameObject)this._extensionParent.transform.FindChild("AccessoryExtension/CurrentCostumeMax").gameObject);
			_drawResult.Add((GameObject)this._extensionParent.transform.FindChild("CharaExtension/CurrentCharaNum").gameObject);
			_drawCap.Add((GameObject)this._extensionParent.transform.FindChild("CharaExtension/CurrentCharaMax").gameObject);
			
			// Owned counts come from the sizes of the user collections.
			drawValue.Add(UserData.trnUserAccessory.Count);
			drawValue.Add(UserData.trnUserCostume.Count);
			drawValue.Add(UserData.trnUserCharacter.Count);
			// Limits are paired with the owned counts in the same order as the label lists.
			capValue.Add(UserData.trnUserBasic.accessoryStorage);
			capValue.Add(UserData.trnUserBasic.accessoryStorage);
			capValue.Add(UserData.trnUserBasic.characterStorage);
			string[] strLine = strData.Split('\n');
			// The label lists hold three entries, so a fourth line in the file would index past
			// their end.
			for(int i=0; i < strLine.Length; i++)
			{
				string[] param = strLine[i].Split(',');
				// Both labels are activated first, then hidden if their pivot field is "0".
				GameObject have = _drawResult[i];
				GameObject last = _drawCap[i];
				have.SetActive(true);
				last.SetActive(true);
				// Field 2 is the owned-count label's pivot code and field 6 the limit label's. "0"
				// hides the label, and "1", "2", "3" pick Left, Center, Right.
				if("0" == param[2])
				{
					have.SetActive(false);
				}
				if("0" == param[6]){
					last.SetActive(false);					
				}
				
				// A value outside 1–3 leaves the label's current pivot unchanged.
				switch(param[2])
				{
					//pivot
					case "1" :
						have.GetComponent<UILabel>().pivot = UIWidget.Pivot.Left;
						break;
					case "2" :
						have.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
						break;
					case "3" :
						have.GetComponent<UILabel>().pivot = UIWidget.Pivot.Right;
						break;

					}
				// The limit label uses field 6 with the same code table.
				switch(param[6])
				{
					case "1" :
						last.GetComponent<UILabel>().pivot = UIWidget.Pivot.Left;
						break;
					case "2" :
						last.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
						break;
					case "3" :
						last.GetComponent<UILabel>().pivot = UIWidget.Pivot.Right;
						break;
					}
							
				//位置調整
				Vector3 pos = have.transform.localPosition;
				// Fields 0 and 1 set the owned-count label's x and y, parsed with the invariant
				// culture. The label's z is kept.
				have.transform.localPosition = new Vector3(float.Parse(param[0], CultureInfo.InvariantCulture), float.Parse(param[1], CultureInfo.InvariantCulture), pos.z);

				pos =last.transform.localPosition;
				// Fields 4 and 5 place the limit label the same way, so each line needs at least
				// eight fields.
				last.transform.localPosition = new Vector3(float.Parse(param[4], CultureInfo.InvariantCulture), float.Parse(param[5], CultureInfo.InvariantCulture), pos.z);
				
				
				// Fields 3 and 7 are integer font sizes for the two labels.
				have.GetComponent<UILabel>().fontSize = int.Parse(param[3]);
				last.GetComponent<UILabel>().fontSize = int.Parse(param[7]);
				
				// Both values are written as bare numbers, replacing any suffixed text set earlier
				// in this method.
				have.GetComponent<UILabel>().text = drawValue[i].ToString();
				last.GetComponent<UILabel>().text = capValue[i].ToString();
			}
		}
	}
}
