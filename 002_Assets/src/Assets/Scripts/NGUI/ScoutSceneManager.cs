/*
 * Builds and runs the scout (gacha) selection screen: type tabs, a scrolling list of gacha panels
 * built from master data, their cost labels and confirm-dialog texts, a character count,
 * background music and a limit-break Spine effect. Start picks the gacha type to open, from the
 * static _lastScoutType, and changeSceneStatus later switches types by resetting the scroll view
 * and calling reload. reload destroys the old panels and posts a GachaList request; on success or
 * a normal error it calls initView. initView filters and sorts the master gachas for the static
 * _sceneStatus, lays out the tabs and hands the list to gachaPanelGenerate, which fills _panelList
 * in that same order. updateScoutDialogText relies on that order to rewrite EVENT panels in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WWWKit;
public class ScoutSceneManager : MonoBehaviour {


	/// <summary>
	/// Values are compared against MstGacha.Type and tabIdList, so each number must match the type
	/// ids used in master data.
	/// </summary>
	public enum ScoutSceneStatus {
		KIRAKIRA = 1,
		GOLD_SP = 2,
		GOLD = 3,	
		EVENT = 4,
		TICKET = 5,
		MAX = 6
	}
	/// <summary>
	/// Static, so it outlives this scene; whoever opens the screen can set it first, and Start uses
	/// it once and then resets it to KIRAKIRA.
	/// </summary>
	public static ScoutSceneStatus _lastScoutType = ScoutSceneStatus.KIRAKIRA;
	/// <summary>
	/// Static and read by the other methods as the type being shown; changeSceneStatus is the only
	/// method that sets it after Start.
	/// </summary>
	public static ScoutSceneStatus _sceneStatus { get; private set; }
	public AudioClip _audio { get; private set; }
	/// <summary>
	/// Holds the loaded limit-break effect once loadSpine completes; stays null until then.
	/// </summary>
	public GameObject _limitBreak { get; private set; }
	[SerializeField] private Transform _tabParent;
	public GameObject _gachaPanel;
	public GameObject _butonsPanel;

	/// <summary>
	/// Owns every panel instantiated under the scroll view. Index i matches index i of the sorted
	/// gacha list, and in KIRAKIRA mode the member-buttons panel is appended last, so the list must
	/// be empty before a rebuild.
	/// </summary>
	private System.Collections.Generic.List<GameObject> _panelList = new System.Collections.Generic.List<GameObject>();
	/// <summary>
	/// Negative so each next panel is placed 466 units lower: panel 0 at y 186, panel 1 at -280,
	/// panel 2 at -746.
	/// </summary>
	private const int SPACE = -466;			//ガチャボタン感覚
	private const int BUTTONS_PANEL_SIZE = 342;//ガチャボタンパネルサイズ
	private const int BAR_BASE_SIZE = 408; //スクロールバーのギリギリサイズ
	private const int VIEW_SIZE = 428; //スクロールバーの全体サイズ
	private const float PANEL_POS_Y = 186F;	//ガチャボタンY座標
	private const int TAB_SPACE = 140;	//タブの間隔
	/// <summary>
	/// Tab ids in their left-to-right order; each id is a ScoutSceneStatus value, and GOLD_SP (2)
	/// has no tab.
	/// </summary>
	private int[] tabIdList = new int[] {1, 3, 5, 4};



	private void Awake () 
	{
		// When the stored flag reads "1", the flag is set to "0" and the user's notice flag is
		// cleared, so the new-scout notice does not show again.
		var str = PlayerPrefs.GetString("newDrawScoutScene");
		if ("1" == str) {
			PlayerPrefs.SetString("newDrawScoutScene", "0");
			UserData.trnMypageNoticeInfo.newDrawScoutScene = false;	
		}
	}

	private CommonScrollBar _scrollBar;
	public static GachaExec gachaExec;
	// Use this for initialization
	void Start ()
	{
		// Must be set before any changeSceneStatus call below, because that method returns early
		// when the status is unchanged.
		_sceneStatus = ScoutSceneStatus.KIRAKIRA;

		_scrollBar = GameObject.Find("UI Root/View/ScrollBar/Bar").GetComponent<CommonScrollBar>();
		
		updateCharaNum();

		SoundSwitchManager.playBGM("bgm02", this, true);
		System.Action<AudioClip> completeAction = (AudioClip audio) => {
			_audio = audio;
		};
		
		// The clip arrives asynchronously through completeAction, so _audio is null until the load
		// finishes.
		ResourceManager.loadBgm(this, 20, completeAction);
		
		//タブ制御用
		var isUserTiceketViewFlg = false;
		// Falls back to KIRAKIRA when no master gacha has the remembered type, so a type with no
		// entries is never opened.
		foreach (var mstGachaInfo in MasterData.mstGacha) {
			var mstGacha = mstGachaInfo.Value;
			if ((int)_lastScoutType == mstGacha.Type) {
				isUserTiceketViewFlg = true;
				break;
			}
		}
		if (!isUserTiceketViewFlg) {
			_lastScoutType = ScoutSceneStatus.KIRAKIRA;
		}
		switch (_lastScoutType) {
		case ScoutSceneStatus.KIRAKIRA:
			// changeSceneStatus would return early here because _sceneStatus is already KIRAKIRA,
			// so the list is loaded directly.
			reload();
			break;
		case ScoutSceneStatus.GOLD:
			// Each case switches type and then turns Mask off only on the chosen type's tab and on
			// for the other three.
			changeSceneStatus(ScoutSceneStatus.GOLD); 
			GameObject.Find("UI Root/Tabs").transform.FindChild("tab_1/Mask").gameObject.SetActive(true);
			GameObject.Find("UI Root/Tabs").transform.FindChild("tab_3/Mask").gameObject.SetActive(false);
			GameObject.Find("UI Root/Tabs").transform.FindChild("tab_4/Mask").gameObject.SetActive(true);
			GameObject.Find("UI Root/Tabs").transform.FindChild("tab_5/Mask").gameObject.SetActive(true);
			break;
		case ScoutSceneStatus.EVENT:
			changeSceneStatus(ScoutSceneStatus.EVENT); 
			GameObject.Find("UI Root/Tabs").transform.FindChild("tab_1/Mask").gameObject.SetActive(true);
			GameObject.Find("UI Root/Tabs").transform.FindChild("tab_3/Mask").gameObject.SetActive(true);
			GameObject.Find("UI Root/Tabs").transform.FindChild("tab_4/Mask").gameObject.SetActive(false);
			GameObject.Find("UI Root/Tabs").transform.FindChild("tab_5/Mask").gameObject.SetActive(true);
			break;
		case ScoutSceneStatus.TICKET:
			changeSceneStatus(ScoutSceneStatus.TICKET); 
			GameObject.Find("UI Root/Tabs").transform.FindChild("tab_1/Mask").gameObject.SetActive(true);
			GameObject.Find("UI Root/Tabs").transform.FindChild("tab_3/Mask").gameObject.SetActive(true);
			GameObject.Find("UI Root/Tabs").transform.FindChild("tab_4/Mask").gameObject.SetActive(true);
			GameObject.Find("UI Root/Tabs").transform.FindChild("tab_5/Mask").gameObject.SetActive(false);
			break;
		// Any other value, such as GOLD_SP, opens the default KIRAKIRA list.
		default:
			reload();
			break;
		}
		// リセットする
		_lastScoutType = ScoutSceneStatus.KIRAKIRA;

		//引き抜き演出
		System.Action<GameObject> limitBreakComplete = (_break2) => {
			// The loaded effect is placed under the scout root on layer 5, scaled to 0.7 and left
			// inactive with its non-looping "break2" animation set, so it can be shown later.
			var parent = GameObject.Find("UI Root/scout");
			_break2.layer = 5;
			_break2.transform.parent = parent.transform;
			_break2.transform.localPosition = new Vector3(-208, 302, 97);
			_break2.transform.localScale = new Vector3(0.7F, 0.7F, 1);
			_break2.name = "break";
			SkeletonAnimation animation = _break2.GetComponent<SkeletonAnimation>();
			animation.Reset();
			animation.loop = false;
			animation.gameObject.SetActive(false);
			animation.AnimationName = "break2";
			_limitBreak = _break2;
		};

		ResourceManager.loadSpine(this, 
		                          ResourceManager.FileTypeSpine.LIMIT_BREAK, 
		                          1, 
		                          limitBreakComplete);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	//パネルリスト作り直し
	public void reload()
	{
		// Destroy only takes effect at the end of the frame; Clear drops the references now so the
		// new panels index from 0.
		for (int i = 0; i < _panelList.Count; i ++) {
			Destroy(_panelList[i]);
		}
		_panelList.Clear();
		// Only OnSuccess and OnNormalError rebuild the view. The OnError and OnFailure handlers do
		// nothing, so on those outcomes the list stays empty.
		WWWKit.WWWClient client = new WWWKit.WWWClient(this);
		client.OnSuccess += () => {
			initView();
		};
		
		client.OnNormalError += (NormalError normalError) => {
			initView(normalError.ErrorMessage);
		};
		
		client.OnError += (error) => {
		};
		
		client.OnFailure += (error) => {
		};
		
		client.postConnect(GameSettings.ApiType.GachaList, true);
	}


	//スカウト情報を取得
	public void initView(string errorMessage = null)
	{
		List<MstGacha> gachaList = new List<MstGacha>();
		System.Collections.Generic.SortedList<string, MstGacha>  mstGachaSortList = new System.Collections.Generic.SortedList<string, MstGacha>();
		foreach (var mstGachaInfo in MasterData.mstGacha) {
			var mstGacha = mstGachaInfo.Value;
			if ((int)_sceneStatus != mstGacha.Type) {
				continue;
			}
			// The key is Order and Id each padded to ten digits; for example Order 12 and Id 345
			// give "0000000012" + "0000000345". Sorting these strings therefore sorts by Order and
			// then by Id, and an entry with a repeated Order and Id overwrites the earlier one.
			mstGachaSortList[string.Format("{0:0000000000}{1:0000000000}", mstGacha.Order, mstGacha.Id)] = mstGacha;
		}
		foreach (var mstGacha in mstGachaSortList) {
			Debug.Log("Velue" + mstGacha.Key);
			gachaList.Add(mstGacha.Value);
		}

		//表示タブ制御
		var tabIndex = 0;
		// Visible tabs are packed from x 0 in steps of TAB_SPACE. With gachas only of types 1 and
		// 4, tab_1 sits at 0 and tab_4 at 140, while tab_3 and tab_5 are hidden.
		for (var i = 0; tabIdList.Length > i; i ++) {
			var tab = _tabParent.FindChild(string.Format("tab_{0:0}", tabIdList[i]));
			if (null != tab) {
				var isUserTiceketViewFlg = false;
				foreach (var mstGachaInfo in MasterData.mstGacha) {
					var mstGacha = mstGachaInfo.Value;
					if (tabIdList[i] == mstGacha.Type) {
						isUserTiceketViewFlg = true;
						break;
					}
				}
				
				if (isUserTiceketViewFlg) {
					tab.gameObject.SetActive(true);
					tab.localPosition = new Vector3(tabIndex, 0, 0);
					tabIndex += TAB_SPACE;
				} else {
					tab.gameObject.SetActive(false);
				}
			}
		}

		//スクロール可能領域の設定
		GameObject scroll = GameObject.Find("ScrollView").gameObject;
		// With zero gachas, one placeholder panel shows a message on a plain banner and hides both
		// buttons. The scroll bar is not configured, so after changeSceneStatus it stays hidden.
		if (0 < gachaList.Count) {
			//ガチャ選択肢パネルをスクロールパネルの子として配置
			gachaPanelGenerate(gachaList, scroll);
		} else {
			//0件の表示
			_panelList.Add (NGUITools.AddChild(scroll, _gachaPanel));
			_panelList[0].name = "unknown";
			_panelList[0].transform.FindChild("Banner/Label").GetComponent<UILabel>().text = "開催中のスカウトありません";
			_panelList[0].transform.FindChild("Banner").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Common/black60");	
			_panelList[0].transform.FindChild("Button1").gameObject.SetActive(false);	
			_panelList[0].transform.FindChild("Button10").gameObject.SetActive(false);

			Vector3 panelPos = new Vector3(0, PANEL_POS_Y, 0);
			_panelList[0].transform.localPosition = panelPos;				
		}
	}


	//ガチャパネル作成
	public void gachaPanelGenerate(List<MstGacha> gachaList, GameObject parent)
	{
		//出現ガチャボタン数
		int setCount = 0;

		for (int i = 0; i < gachaList.Count; i++) 
		{
			// Indexing _panelList[i] below assumes the list was empty on entry, which reload
			// guarantees.
			_panelList.Add (NGUITools.AddChild(parent, _gachaPanel));
			setCount ++;

			_panelList[i].name = "GachaPanel" + gachaList[i].Id;
			Transform button1 = _panelList[i].transform.FindChild("Button1");
			string msg = "ガチャを回す";
			string dialogMsg = "スカウトを行いますか？";
			// OncePointType picks the cost wording: 1 for the キラキラ currency, 2 for gold, 3 for
			// tickets or a ticket-like item, and 4 for an item priced in its own unit. Any other
			// value hides Button1.
			switch (gachaList [i].OncePointType) {
			case 1:
				msg = gachaList [i].OncePoint.ToString() + "個で1回スカウトする";
				dialogMsg = "キラキラを" + gachaList [i].OncePoint + "個消費して、\n" + gachaList[i].Name + "を行いますか？";
				break;
			case 2:
				msg = gachaList [i].OncePoint.ToString() + "Gで1回スカウトする";
				dialogMsg = "ゴールドを" + gachaList [i].OncePoint + "G消費して、\n" + gachaList[i].Name + "を行いますか？";
				break;
			case 3:
				msg = gachaList [i].OncePoint.ToString() + "枚で1回スカウトする";
				// An item id of 0 means the generic scout ticket wording; any other id takes the
				// item name from MasterData.mstItem.
				if (0 == gachaList [i].OncePointItemId) {
					dialogMsg = "スカウトチケットを" + gachaList [i].OncePoint + "枚消費して、\n" + gachaList [i].Name + "を行いますか？";
				} else {
					MstItem mstItemInfo = MasterData.mstItem[gachaList [i].OncePointItemId];			
					dialogMsg = mstItemInfo.Name +"を" + gachaList [i].OncePoint + "枚消費して、\n" + gachaList [i].Name + "を行いますか？";
				}
				break;
			case 4:
				MstItem mstItemInfo2 = MasterData.mstItem[gachaList [i].OncePointItemId];
				string currentPointStr = string.Empty;
				// When the user has no item row, the owned count is read from the basic user
				// fields chosen by casting the item id to ItemType. The free and paid キラキラ ids
				// both show their sum, and any other id shows 0.
				if (UserData.trnUserItem.ContainsKey(gachaList[i].OncePointItemId)) {
					currentPointStr = "[ffff00]" + UserData.trnUserItem[gachaList [i].OncePointItemId].count + "[-]" + mstItemInfo2.unit;
				} else {
					var num = 0;
					switch ((ItemCtalogManager.ItemType)gachaList[i].OncePointItemId) {
					case ItemCtalogManager.ItemType.Gold:
						num = UserData.trnUserBasic.gold;
						break;
					case ItemCtalogManager.ItemType.KiraKira_Free:
					case ItemCtalogManager.ItemType.KiraKira_Pay:
						num = UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney;
						break;
					case ItemCtalogManager.ItemType.StockEXP:
						num = UserData.trnUserBasic.stockExp;
						break;
					case ItemCtalogManager.ItemType.JapariCoin:
						num = UserData.trnUserBasic.parkCoin;
						break;
					case ItemCtalogManager.ItemType.Ticket:
						num = UserData.trnUserBasic.ticket;
						break;
					}
					currentPointStr = "[ffff00]" + num + "[-]" + mstItemInfo2.unit;
				}

				// EVENT-type gachas add the owned amount and a note that rewards go to the present
				// box to the dialog.
				if (4 == gachaList [i].Type) {
					msg = gachaList [i].OncePoint.ToString() + "個で1回スカウトする";
					dialogMsg = mstItemInfo2.Name +"を\n" + currentPointStr + "所持しています。\n" + mstItemInfo2.Name + "を" + gachaList[i].OncePoint + mstItemInfo2.unit + "消費して、\n" + gachaList[i].Name + "を行いますか？";
					dialogMsg += "\n  \n※スカウトで獲得したアイテム、フレンズは\nプレゼントボックスに送られます"; 
				} else {
					msg = gachaList [i].OncePoint.ToString() + mstItemInfo2.unit + "で1回スカウトする";
					dialogMsg = mstItemInfo2.Name +"を" + gachaList [i].OncePoint + mstItemInfo2.unit + "消費して、\n" + gachaList [i].Name + "を行いますか？";
				}
				break;
			default:
				button1.gameObject.SetActive(false);
				break;
			}
			_panelList[i].transform.FindChild("Button1/Label").GetComponent<UILabel>().text = msg;

			//ダイアログMsg反映
			string dialogId = System.Guid.NewGuid().ToString("N");
			// The second argument is "1" for the single-pull button and "2" for the series button.
			button1.GetComponent<ScoutButton>().setParam(gachaList[i].Id.ToString(), "1", dialogId, dialogMsg);


			// numLen counts the cost digits plus one; textLen is the full label length, which sets
			// the icon's x offset.
			setOnceButtonImage(_panelList[i].transform.FindChild("Button1/Item").gameObject, 
			                   (gachaList [i].OncePoint.ToString().Length + 1),
			                   msg.Length, gachaList [i].OncePointType, gachaList[i].OncePointItemId);
			// The series button is shown only when SeriesCount is above 1. Its switch has no
			// default case, so an unknown SeriesPointType keeps the generic text.
			if (1 < gachaList[i].SeriesCount) {
				msg = "ガチャを回す";
				dialogMsg = "スカウトを行いますか？";
				switch (gachaList [i].SeriesPointType) {
				case 1:
					msg = gachaList [i].SeriesPoint.ToString() + "個で" + gachaList[i].SeriesCount.ToString() + "回スカウトする";
					dialogMsg = "キラキラを" + gachaList [i].SeriesPoint + "個消費して、\n" + gachaList[i].Name + "を" + gachaList[i].SeriesCount + "回行いますか？";
					break;
				case 2:
					msg = gachaList [i].SeriesPoint.ToString() + "Gで" + gachaList[i].SeriesCount.ToString() + "回スカウトする";
					dialogMsg = "ゴールドを" + gachaList [i].SeriesPoint + "G消費して、\n" + gachaList[i].Name + "を" + gachaList[i].SeriesCount + "回行いますか？";
					break;
				case 3:
					msg = gachaList [i].SeriesPoint.ToString() + "枚で" + gachaList[i].SeriesCount.ToString() + "回スカウトする";
					if (0 == gachaList [i].SeriesPointItemId) {
						dialogMsg = "スカウトチケットを" + gachaList [i].SeriesPoint + "枚消費して、\n" + gachaList[i].Name + "を" + gachaList[i].SeriesCount + "回行いますか？";
					} else {
						MstItem mstItemInfo = MasterData.mstItem[gachaList [i].SeriesPointItemId];			
						dialogMsg = mstItemInfo.Name +"を" + gachaList [i].SeriesPoint + "枚消費して、\n" + gachaList [i].Name + "を" + gachaList[i].SeriesCount + "回行いますか？";
					}
					break;
				case 4:
					MstItem mstItemInfo2 = MasterData.mstItem[gachaList [i].SeriesPointItemId];
					string currentPointStr = string.Empty;
					if (UserData.trnUserItem.ContainsKey(gachaList[i].SeriesPointItemId)) {
						currentPointStr = "[ffff00]" + UserData.trnUserItem[gachaList [i].SeriesPointItemId].count + "[-]" + mstItemInfo2.unit;
					} else {
						var num = 0;
						switch ((ItemCtalogManager.ItemType)gachaList[i].SeriesPointItemId) {
						case ItemCtalogManager.ItemType.Gold:
							num = UserData.trnUserBasic.gold;
							break;
						case ItemCtalogManager.ItemType.KiraKira_Free:
						case ItemCtalogManager.ItemType.KiraKira_Pay:
							num = UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney;
							break;
						case ItemCtalogManager.ItemType.StockEXP:
							num = UserData.trnUserBasic.stockExp;
							break;
						case ItemCtalogManager.ItemType.JapariCoin:
							num = UserData.trnUserBasic.parkCoin;
							break;
						case ItemCtalogManager.ItemType.Ticket:
							num = UserData.trnUserBasic.ticket;
							break;
						}
						currentPointStr = "[ffff00]" + num + "[-]" + mstItemInfo2.unit;
					}					
					if (4 == gachaList [i].Type) {
						msg = gachaList [i].SeriesPoint.ToString() + "個で" + gachaList[i].SeriesCount.ToString() + "回スカウトする";
						dialogMsg = mstItemInfo2.Name +"を\n" + currentPointStr + "所持しています。\n" + mstItemInfo2.Name + "を" + gachaList [i].SeriesPoint + "個消費して、\n" + gachaList[i].Name + "を" + gachaList[i].SeriesCount + "回行いますか？";
						dialogMsg += "\n  \n※スカウトで獲得したアイテム、フレンズは\nプレゼントボックスに送られます";
					} else {				
						msg = gachaList [i].SeriesPoint.ToString() + mstItemInfo2.unit + "で" + gachaList[i].SeriesCount.ToString() + "回スカウトする";
						dialogMsg = mstItemInfo2.Name +"を" + gachaList [i].SeriesPoint + mstItemInfo2.unit + "消費して、\n" + gachaList [i].Name + "を" + gachaList[i].SeriesCount + "回行いますか？";
					}
					break;
				}				
				_panelList[i].transform.FindChild("Button10/Label").GetComponent<UILabel>().text = msg;

				//ダイアログMsg反映
				dialogId = System.Guid.NewGuid().ToString("N");
				_panelList[i].transform.FindChild("Button10").GetComponent<ScoutButton>().setParam(gachaList[i].Id.ToString(), "2", dialogId, dialogMsg);
				// numLen here is the digit count of SeriesPoint plus that of SeriesCount.
				setSeriesButtonImage(_panelList[i].transform.FindChild("Button10/Item").gameObject, 
				                     gachaList [i].SeriesPoint.ToString().Length + gachaList[i].SeriesCount.ToString().Length,
				                     msg.Length, 
				                     gachaList [i].SeriesPointType,
				                     gachaList [i].SeriesPointItemId);
			} else {
				_panelList[i].transform.FindChild("Button10").gameObject.SetActive(false);
			}

			// When this flag is 1 and there is no series pull, Button1 is given an empty dialog id
			// and a message saying every obtainable character is already owned. Button1 and all of
			// its child sprites and labels are then tinted gray.
			if (1 == gachaList[i].CharacterExclusionFlg && 0 == gachaList[i].SeriesCount) {
				_panelList [i].transform.FindChild ("Button1").GetComponent<ScoutButton> ().setParam (gachaList [i].Id.ToString (), 
				                                                                                      "1",
				                                                                                      string.Empty,
				                                                                                      "ハーモニースカウトから獲得可能な\nすべてのキャラクターを所持しています");
				button1.GetComponent<UI2DSprite>().color = Color.gray;
				var temp = button1.GetComponents<UIButton>();
				foreach (var info in temp) {
					info.defaultColor = Color.gray;
				}
				var tempSprite = button1.GetComponentsInChildren<UI2DSprite>();
				foreach (var info in tempSprite) {
					info.color = Color.gray;
				}	
				var tempLabel = button1.GetComponentsInChildren<UILabel>();
				foreach (var info in tempLabel) {
					info.color = Color.gray;
				}										
			}
			
			//バーナー画像を設定
			string spriteName = gachaList[i].Img.Substring(0, gachaList[i].Img.Length - 4);
			Sprite sprite2d = ResourceManager.loadSprite("scout/scout_banner/" + spriteName + ".png");
			// If the banner fails to load, a dark fallback sprite is used and a failure message is
			// written on the banner label.
			if (null == sprite2d) {
				sprite2d = Resources.Load<Sprite>("Common/black_60");			
				_panelList[i].transform.FindChild("Banner/Label").GetComponent<UILabel>().text = "画像の取得に失敗しました";
			} 
			_panelList[i].transform.FindChild("Banner").GetComponent<UI2DSprite>().sprite2D = sprite2d;
			if (string.Empty != gachaList[i].Url) {
				_panelList [i].transform.FindChild ("Banner").gameObject.GetComponent<ScoutBanner>().Url = gachaList[i].Url;
			}

			// EVENT panels show a badge with the cost item's icon and the user's owned count,
			// looked up the same way as in the dialog text.
			if (ScoutSceneManager.ScoutSceneStatus.EVENT == _sceneStatus) {
				_panelList [i].transform.FindChild ("Banner/ItemCount/Item").GetComponent<UI2DSprite>().sprite2D = getButtonItemSprite (gachaList [i].OncePointType, gachaList[i].OncePointItemId);
				string itemCount = "0";
				
				if (UserData.trnUserItem.ContainsKey(gachaList [i].OncePointItemId)) {
					itemCount = UserData.trnUserItem[gachaList [i].OncePointItemId].count.ToString();
				} else {
					switch ((ItemCtalogManager.ItemType)gachaList[i].OncePointItemId) {
					case ItemCtalogManager.ItemType.Gold:
						itemCount = UserData.trnUserBasic.gold.ToString();
						break;
					case ItemCtalogManager.ItemType.KiraKira_Free:
					case ItemCtalogManager.ItemType.KiraKira_Pay:
						itemCount = (UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney).ToString();
						break;
					case ItemCtalogManager.ItemType.StockEXP:
						itemCount = UserData.trnUserBasic.stockExp.ToString();
						break;
					case ItemCtalogManager.ItemType.JapariCoin:
						itemCount = UserData.trnUserBasic.parkCoin.ToString();
						break;
					case ItemCtalogManager.ItemType.Ticket:
						itemCount = UserData.trnUserBasic.ticket.ToString();
						break;
					}
				}
				// Inserts a comma every three digits from the right. For "1234567", a=3 gives
				// "1234,567" and a=7 gives "1,234,567"; a then becomes 11, which is not less than
				// the length 9, so the loop stops. Strings of three or fewer digits are unchanged.
				for (var a = 3; itemCount.Length > a; itemCount = itemCount.Substring(0, itemCount.Length - a) + "," + itemCount.Substring(itemCount.Length - a, a), a += 4);					
				_panelList [i].transform.FindChild ("Banner/ItemCount/Label").GetComponent<UILabel>().text = itemCount;
				_panelList [i].transform.FindChild ("Banner/ItemCount").gameObject.SetActive(true);
			}

			// パネルの座標とバーの設定
			Vector3 panelPos = new Vector3(0, PANEL_POS_Y + SPACE * i, 0);
			_panelList[i].transform.localPosition = panelPos;
				
			// From the second panel on, the divider line of the panel above is turned on, so the
			// last panel never shows one.
			if (0 < i) {
				//ラインを表示する
				GameObject line = _panelList[i -1].transform.FindChild("Line").gameObject;
				line.SetActive(true);
				line.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite("scout/scout/scout_line.png");
			}
			Debug.Log("gachaList[i].OncePointItemId);" + gachaList[i].OncePointItemId);
			Debug.Log("gachaList[i].SeriesPointItemId);" + gachaList[i].SeriesPointItemId);
		}
		
		//所属フレンズボタン
		if (ScoutSceneStatus.KIRAKIRA == _sceneStatus) {
			// setCount equals the gacha count here, so the buttons panel lands directly below the
			// last gacha panel.
			_panelList.Add (NGUITools.AddChild(parent, _butonsPanel));		
			Vector3 panelPos = new Vector3(0, PANEL_POS_Y + SPACE * setCount, 0);
			_panelList[setCount].transform.localPosition = panelPos;				
			_panelList[setCount].name = "ButtonsPanel";	
			setCount ++;
		} 
		
		//ドラッグ設定はここで行う
		if (2 <= _panelList.Count) {
			for (var j = 0; j < _panelList.Count; j++ ) {
				_panelList[j].AddComponent<UIDragScrollView>();
				// In KIRAKIRA the last panel is the buttons panel, which has Button1 to Button3
				// and no Banner or Button10.
				if (ScoutSceneStatus.KIRAKIRA == _sceneStatus && (_panelList.Count - 1) == j) {
					//所属フレンズ
					_panelList[j].transform.FindChild("Button1").gameObject.AddComponent<UIDragScrollView>();
					_panelList[j].transform.FindChild("Button2").gameObject.AddComponent<UIDragScrollView>();
					_panelList[j].transform.FindChild("Button3").gameObject.AddComponent<UIDragScrollView>();
				} else {
					//ガチャ
					_panelList[j].transform.FindChild("Banner").gameObject.AddComponent<UIDragScrollView>();				
					_panelList[j].transform.FindChild("Button1").gameObject.AddComponent<UIDragScrollView>();				
					_panelList[j].transform.FindChild("Button10").gameObject.AddComponent<UIDragScrollView>();	
				}
			}
			_scrollBar.transform.parent.gameObject.SetActive(true);
			//スクロールできるように、バーの長さを設定しておく
			if (ScoutSceneStatus.KIRAKIRA == _sceneStatus) {
				// The content length counts the gacha panels by SPACE plus the shorter buttons
				// panel. For example, two gachas give setCount 3 and 466*2+342 = 1274; outside
				// KIRAKIRA, two gachas give 466*2 = 932.
				_scrollBar.settingScrollBar( ((-SPACE * (setCount - 1)) + BUTTONS_PANEL_SIZE), VIEW_SIZE, BAR_BASE_SIZE);
			} else {
				_scrollBar.settingScrollBar( (-SPACE * setCount), VIEW_SIZE, BAR_BASE_SIZE);
			}
		} 
	}
	

	//シーン切り替え入口
	public void changeSceneStatus(ScoutSceneStatus sceneStatus) {
		if (_sceneStatus == sceneStatus) {
			return ;
		}
		SoundSwitchManager.playSE(SoundManager.SE.DONE);
		_sceneStatus = sceneStatus;
		GameObject scroll = GameObject.Find("ScrollView").gameObject;
		if (scroll.GetComponent<SpringPanel>()) {
			scroll.GetComponent<SpringPanel>().enabled = false;
		}
		scroll.transform.localPosition = new Vector3(0, 0, 0);
		UIPanel panel = scroll.GetComponent<UIPanel>();
		panel.clipOffset = new Vector2(0, 0);
		_scrollBar.transform.parent.gameObject.SetActive(false);
		reload();
	}

	//１回お試しボタンの画像切り替え
	private void setOnceButtonImage(GameObject button, int numLen, int textLen, int pointType, int eventItemId)
	{
		float x =-3 - (numLen * 8) - ((textLen - numLen) * 11);
		button.transform.localPosition = new Vector3(x, -33, 0);
		button.GetComponent<UI2DSprite>().sprite2D = getButtonItemSprite(pointType, eventItemId);								
		button.transform.parent.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.SCOUT_BUTTON, 2, true);
	}

	//１0回お試しボタンの画像切り替え
	private void setSeriesButtonImage(GameObject button, int numLen, int textLen, int pointType, int eventItemId) 
	{
		float x = -7 - (numLen * 8) - ((textLen - numLen) * 11);
		button.transform.localPosition = new Vector3(x, -33, 0);
		button.GetComponent<UI2DSprite>().sprite2D = getButtonItemSprite(pointType, eventItemId);								
		button.transform.parent.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.SCOUT_BUTTON, 3, true);
	}

	//ガチャボタンアイテム画像取得
	private Sprite getButtonItemSprite(int pointType, int eventItemId)
	{
		switch (pointType) {
		case 1:
			return ResourceManager.loadSprite (ResourceManager.FileType.ITEM_MINI, 2, true); 
		case 2:
			return ResourceManager.loadSprite (ResourceManager.FileType.ITEM_MINI, 1, true);
		case 3:
			//チケット
			if (0 == eventItemId) {
				return ResourceManager.loadSprite (ResourceManager.FileType.ITEM_MINI, 6, true);
			}
			//イベント
			return ResourceManager.loadSprite (ResourceManager.FileType.ITEM, eventItemId, true);				
		case 4:
			//イベント
			return ResourceManager.loadSprite (ResourceManager.FileType.ITEM, eventItemId, true);
		}
		return null;
	}

	//キャラクター数表示の更新
	public void updateCharaNum()
	{
		// Writes the owned character count and the storage limit into two labels that are found by
		// path each time it is called.
		var charaNumLabel = GameObject.Find("CharacterNum/Num").GetComponent<UILabel>();
		var charaMaxLabel = GameObject.Find("CharacterNum/Max").GetComponent<UILabel>();

		var currentNumString = UserData.trnUserCharacter.Count.ToString();
		var maxNumString     = UserData.trnUserBasic.characterStorage.ToString();
		
		charaNumLabel.text = currentNumString;
		charaMaxLabel.text = maxNumString;
	}

	public void updateScoutDialogText()
	{
		List<MstGacha> gachaList = new List<MstGacha>();
		System.Collections.Generic.SortedList<string, MstGacha>  mstGachaSortList = new System.Collections.Generic.SortedList<string, MstGacha>();
		foreach (var mstGachaInfo in MasterData.mstGacha) {
			var mstGacha = mstGachaInfo.Value;
			if ((int)_sceneStatus != mstGacha.Type) {
				continue;
			}
			mstGachaSortList[string.Format("{0:0000000000}{1:0000000000}", mstGacha.Order, mstGacha.Id)] = mstGacha;
		}
		foreach (var mstGacha in mstGachaSortList) {
			Debug.Log("Velue" + mstGacha.Key);
			gachaList.Add(mstGacha.Value);
		}


		for (int i = 0; i < gachaList.Count; i++) 
		{
			//Type4のみ対応
			if (4 != gachaList[i].Type) {
				continue;
			}

			string msg = "ガチャを回す";
			string dialogMsg = "スカウトを行いますか？";

			MstItem mstItemInfo = MasterData.mstItem[gachaList [i].OncePointItemId];		
			string currentPointStr = string.Empty;
			// Unlike gachaPanelGenerate, a missing item row shows 0 here instead of reading the
			// basic user fields.
			if (UserData.trnUserItem.ContainsKey(gachaList[i].OncePointItemId)) {
				currentPointStr = "[ffff00]" + UserData.trnUserItem[gachaList [i].OncePointItemId].count + "[-]" + mstItemInfo.unit;
			} else {
				currentPointStr = "[ffff00]0[-]個";
			}			
			
			msg = gachaList [i].OncePoint.ToString() + mstItemInfo.unit + "で1回スカウトする";
			dialogMsg = mstItemInfo.Name +"を\n" + currentPointStr + "所持しています。\n" + mstItemInfo.Name + "を" + gachaList[i].OncePoint + mstItemInfo.unit + "消費して、\n" + gachaList[i].Name + "を行いますか？";
			dialogMsg += "\n  \n※スカウトで獲得したアイテム、フレンズは\nプレゼントボックスに送られます"; 

			_panelList[i].transform.FindChild("Button1/Label").GetComponent<UILabel>().text = msg;

			//ダイアログMsg反映
			string dialogId = System.Guid.NewGuid().ToString("N");
			_panelList [i].transform.FindChild ("Button1").GetComponent<ScoutButton>().setParam(gachaList[i].Id.ToString(), "1", dialogId, dialogMsg);

			setOnceButtonImage(_panelList[i].transform.FindChild("Button1/Item").gameObject, 
			                   (gachaList [i].OncePoint.ToString().Length + 1),
			                   msg.Length, gachaList [i].OncePointType, gachaList[i].OncePointItemId);
			// Handles the series button of EVENT gachas the same way; panels with SeriesCount of 1
			// or less get Button10 hidden again.
			if (1 < gachaList[i].SeriesCount) {
				msg = "ガチャを回す";
				dialogMsg = "スカウトを行いますか？";
				
				mstItemInfo = MasterData.mstItem[gachaList [i].SeriesPointItemId];		
				currentPointStr = string.Empty;
				if (UserData.trnUserItem.ContainsKey(gachaList[i].OncePointItemId)) {
					currentPointStr = "[ffff00]" + UserData.trnUserItem[gachaList [i].OncePointItemId].count + "[-]" + mstItemInfo.unit;
				} else {
					currentPointStr = "[ffff00]0[-]" + mstItemInfo.unit;
				}			
				
				msg = gachaList [i].SeriesPoint.ToString() + mstItemInfo.unit + "で" + gachaList[i].SeriesCount.ToString() + "回スカウトする";
				dialogMsg = mstItemInfo.Name +"を\n" + currentPointStr + "所持しています。\n" + mstItemInfo.Name + "を" + gachaList [i].SeriesPoint + mstItemInfo.unit + "消費して、\n" + gachaList[i].Name + "を" + gachaList[i].SeriesCount + "回行いますか？";
				dialogMsg += "\n  \n※スカウトで獲得したアイテム、フレンズは\nプレゼントボックスに送られます";
				
				_panelList[i].transform.FindChild("Button10/Label").GetComponent<UILabel>().text = msg;
				
				//ダイアログMsg反映
				dialogId = System.Guid.NewGuid().ToString("N");
				_panelList[i].transform.FindChild("Button10").GetComponent<ScoutButton>().setParam(gachaList[i].Id.ToString(), "2", dialogId, dialogMsg);
				setSeriesButtonImage(_panelList[i].transform.FindChild("Button10/Item").gameObject, 
				                     gachaList [i].SeriesPoint.ToString().Length + gachaList[i].SeriesCount.ToString().Length,
				                     msg.Length, 
				                     gachaList [i].SeriesPointType,
				                     gachaList [i].SeriesPointItemId);
			} else {
				_panelList[i].transform.FindChild("Button10").gameObject.SetActive(false);
			}
		}				
	}
}
