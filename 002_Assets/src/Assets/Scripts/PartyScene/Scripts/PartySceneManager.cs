/*
 * Drives the character list screen in five modes chosen by PartyData.Scene: party organization,
 * party swap, power-up, farewell and limit break. Awake copies each deck's comma-separated id
 * string into _deckList, finds the scene objects and loads sprites, and Start calls the init
 * method for the current mode. Each init method clears the panels with resetComponent and rebuilds
 * _generateList, the ordered display list of character ids or BLANK_PANEL placeholders.
 * Organization builds its five slot panels in the startPanelGenerate coroutine; the list modes
 * rely on Update, which follows the scroll offset, switches panels on and off around the visible
 * range and calls setCharaImage to build and fill missing panels. Deck edits rewrite the strings
 * in _deckList, and setDeckData or getDeckData pass them back out, while farewell choices collect
 * in _farewellSelectList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// パーティ画面シーンマネージャー
/// </summary>
public class PartySceneManager : MonoBehaviour
{
	/// <summary>
	/// キャラクター横スクロール時のX初期位置
	/// </summary>
	private const float NORMAL_CHARA_POS_X = -374f;
	private const float SCROLL_CHARA_POS_X = -223f;
	/// <summary>
	/// キャラクターのY位置
	/// </summary>
	private const float CHARA_POS_Y = -19f;
	/// <summary>
	/// Horizontal step between panel centres. Panel k sits at NORMAL_CHARA_POS_X + k * SPACE, so
	/// panel 2 is at -374 + 302 = -72.
	/// </summary>
	private const float SPACE = 151f;
	
	/// <summary>
	/// Slot count of one deck. Organization and optimal selection always build exactly this many
	/// entries and pad empty slots with BLANK_PANEL.
	/// </summary>
	private const int PARTY_MAX = 5;

	/// <summary>
	/// Padding value that initOptimalSelect appends to the id list for slots that hold no
	/// character.
	/// </summary>
	private const int NOT_CHARACTER = -1;

	/// <summary>
	/// The mask sprite is drawn at depth 25. setMask and setDupth raise its label and the panel's
	/// texts and buttons to 26 so they draw above the mask.
	/// </summary>
	private const int MASK_DEPTH = 25;
	private const int LABEL_DEPTH = 26;

	/// <summary>
	/// Converts the scroll clip offset into a panel index. An offset of 755 gives 755 / 151 = 5.
	/// </summary>
	private const int SPRITE_SIZE = 151;

	/// <summary>
	/// setCharaImage stops filling panels once a panel's x, minus the saved scroll offset, lies
	/// beyond this right-hand limit.
	/// </summary>
	private const float LOAD_CHARA_POS_X = 380f;
	private const int NO_MST_ITEM = -1;
	/// <summary>
	/// Bit offsets into filterStateMain. Attribute a tests bit a + 2, attack type r tests bit r + 8
	/// and rarity n tests bit n + 20. Bit 0 admits party members, bit 1 admits favourites and bit
	/// 15 (0x8000) admits characters without a specific virtue.
	/// </summary>
	private const int FILTER_ATTRIBUTE_FIRST_SIFT = 2;
	private const int FILTER_RNG_FIRST_SIFT = 8;
	private const int FILTER_RNG_SPECIFIC_SIFT = 15;
	public const int FILTER_RNG_RARITY_SIFT = 20;
	/// <summary>
	/// Bit offsets into filterStateGround. Good field f tests bit f and bad field f tests bit f +
	/// 14. Bit 29 (0x20000000) admits characters that are not nocturnal and bit 30 (0x40000000)
	/// admits nocturnal ones.
	/// </summary>
	public const int FILTER_BADFIELD_FIRST_SIFT = 14;
	public const int FILTER_NO_NOCTURNAL_SIFT = 29;
	public const int FILTER_NOCTURNAL_SIFT = 30;

	/// <summary>
	/// 外すと表示される画像のパス(未編成のデッキに未選択のキャラクターを追加した際に表示される)
	/// </summary>
	public static string BLANK_PANEL = "BlankPanel";
	/// <summary>
	/// getCharacterId returns an empty id for any object named BLANK_PANEL or REMOVE_PANEL. The
	/// swap target's mask is renamed to REMOVE_PANEL in sceneSetting.
	/// </summary>
	private const string REMOVE_PANEL = "RemovePanel";
	private const string NOT_LIMITBREAK_PANEL = "NotLimitBreakPanel";

	/// <summary>
	/// キャラクターパネルのプレハブ
	/// </summary>
	public GameObject _characterPanel;
	/// <summary>
	/// BlankPanelのプレハブ
	/// </summary>
	public GameObject _blankPanel;
	/// <summary>
	/// RemovePanelのプレハブ
	/// </summary>
	public GameObject _removePanel;
	/// <summary>
	/// NotLimitBreakPanelのプレハブ
	/// </summary>
	public GameObject _notLimitBreakPanel;

	/// <summary>
	/// パーティー編成タブを参照する
	/// </summary>
	private GameObject _partyTab;
	/// <summary>
	/// 外すボタンを参照する
	/// </summary>
	private GameObject _releaseBtn;
	/// <summary>
	/// お別れボタンを参照する
	/// </summary>
	private GameObject _farewellBtn;
	/// <summary>
	/// ベストボタンを参照する
	/// </summary>
	private GameObject _optimalBtn;
	/// <summary>
	/// フィルターマネージャーを参照する
	/// </summary>
	private GameObject _filterManager;
	/// <summary>
	/// ソートマネージャーを参照する
	/// </summary>
	private GameObject _sortBase;
	/// <summary>
	/// パーティータイトルフレームを参照する
	/// </summary>
	private GameObject _frame;
	/// <summary>
	/// The L variants of the title frame and the owned-count label are shown in every mode except
	/// organization, which shows the plain variants.
	/// </summary>
	private GameObject _frameL;
	private GameObject _CharacterNum;
	private GameObject _CharacterNumL;
	/// <summary>
	/// タイトルテキストを参照する
	/// </summary>
	private GameObject _TitleInfoText;
	/// <summary>
	/// タイトルを参照する
	/// </summary>
	private GameObject _title;
	/// <summary>
	/// パーティータブ切り替えコントローラー
	/// </summary>
	private PartyTabChange _partyTabChange;
	/// <summary>
	/// スクロールバー
	/// </summary>
	private PartyScrollBar _scrollBar;
	/// <summary>
	/// NGUIのカメラを格納する
	/// </summary>
	public Camera _nguiCamera;

	/// <summary>
	/// 移動前のスクロールビューの位置
	/// </summary>
	private int _charaBeforePosX = 0;
	/// <summary>
	/// キャラクターを生成した数
	/// </summary>
	private int _gi = 0;

	/// <summary>
	/// スクロールビューのX位置
	/// </summary>
	public static float _scrollPosX = 0f;

	/// <summary>
	/// 現在のタブ職業
	/// </summary>
	private int _tabType;
	/// <summary>
	/// ソートの種類
	/// </summary>
	private int _sortType;
	/// <summary>
	/// リーダーのキャラクターIDを格納する
	/// </summary>
	private string _leaderCharaId;
	
	/// <summary>
	/// 表示開始パネル数
	/// </summary>
	private int _startDispPanel;
	/// <summary>
	/// 表示終了パネル数
	/// </summary>
	private int _endDispPanel;
	
	/// <summary>
	/// 表示終了パネル数
	/// </summary>
	private int _lastDispPanel;
	
	/// <summary>
	/// Parsed limit-break rule table. Start builds it only for the LimitBreak scene, and
	/// sceneSetting reads it while filling panels.
	/// </summary>
	private LimitBreakTextData _limitBreakTextData;
	
	/// <summary>
	/// 売却アイコン
	/// </summary>
	private GameObject _farewellIcon;
	
	/// <summary>
	/// 売却対象に選ばれているキャラクターIDのリスト
	/// </summary>
	public List<string> _farewellSelectList = new List<string>();
	
	/// <summary>
	/// 生成したキャラクタのContainer
	/// Key:キャラクターID 
	/// Value:ゲームオブジェクト
	/// </summary>
	private Dictionary<string, GameObject> _charaManager = new Dictionary<string, GameObject>();

	/// <summary>
	/// 再取得したパーティ情報を格納するコンテナ
	/// Key:デッキ番号 
	/// Value:キャラクターID
	/// </summary>
	public Dictionary<int, string> _deckList = new Dictionary<int, string>();

	/// <summary>
	/// パーティメンバーの基準ID
	/// </summary>
	private List<int> _deckCharaBaseIdList = new List<int>();

	/// <summary>
	/// キャラパネル生成リスト
	/// </summary>
	private List<string> _generateList = new List<string>();

	/// <summary>
	/// キャラ画像の描画を行ったか保持する参照
	/// Key:文字列
	/// Value:真偽値
	/// </summary>
	private Dictionary<string, bool> _loadedCharaImage = new Dictionary<string, bool>();
	
	/// <summary>
	/// Held limit-break item counts. The outer key is an item's itemTypeValue, which is matched
	/// against character rarity. The inner key is 0 for item type 7 and 1 for item type 13. The
	/// value is the number held, or 0 when the user holds none.
	/// </summary>
	private Dictionary<int, Dictionary<int, int>> _haveLimitBreakItem = new Dictionary<int, Dictionary<int, int>>();

	/// <summary>
	/// グループアイコンの参照
	/// key:グループID
	/// value:アイコン画像
	/// </summary>
	private Dictionary<int, Sprite> _groupIcon = new Dictionary<int, Sprite>();

	/// <summary>
	/// 特殊アイコンの参照
	/// key:グループID
	/// value:アイコン画像
	/// </summary>
	private Dictionary<int, Sprite> _specificIcon = new Dictionary<int, Sprite>();

	/// <summary>
	/// 特殊アイコンの参照
	/// key:フィールドID
	/// value:アイコン画像
	/// </summary>
	private Dictionary<int, Sprite> _fieldIcon = new Dictionary<int, Sprite>();
	
	/// <summary>
	/// レアリティの参照
	/// key:レアリティ
	/// value:アイコン
	/// </summary>
	private Dictionary<int, Sprite> _rarity = new Dictionary<int, Sprite>();
	
	/// <summary>
	/// フレンズのベース情報の参照
	/// key:レアリティ
	/// value:<フレンズの属性:画像>
	/// </summary>
	private Dictionary<int, Dictionary<int, Sprite>> _status_base = new Dictionary<int, Dictionary<int, Sprite>>();
	
	/// <summary>
	/// フレームの参照
	/// key:レアリティ
	/// value:画像
	/// </summary>
	private Dictionary<int, Sprite> _status_frame = new Dictionary<int, Sprite>();
	
	/// <summary>
	/// ステータスパネルの初期表示
	/// </summary>
	private List<Sprite> _StatusPanelImage = new List<Sprite>();
	
	/// <summary>
	/// フレンズ画像の参照
	/// key:キャラのマスタID
	/// value:画像データH
	/// </summary>
	private Dictionary<int, Sprite> _charaImage = new Dictionary<int, Sprite>();

	/// <summary>
	/// エレメントアイコン
	/// </summary>
	private Sprite[] _rangeIcons;
	/// <summary>
	/// マスク
	/// </summary>
	private Sprite _mask;
	/// <summary>
	/// ベースリソース
	/// </summary>
	private Sprite[] _baseSprites;
	/// <summary>
	/// フレームリソース
	/// </summary>
	private Sprite[] _frameSprites;
	/// <summary>
	/// その他リソース
	/// </summary>
	private Sprite[] _partyStatusSprites;
	/// <summary>
	/// リーダーアイコン
	/// </summary>
	private Sprite _icon_leader;
	/// <summary>
	/// パーティーアイコン
	/// </summary>
	private Sprite _icon_party;
	/// <summary>
	/// ブランクパネル背景
	/// </summary>
	private Sprite _blankPanelBg;
	
	/// <summary>
	/// キャラクターを選択中か
	/// </summary>
	public string SelectCharaName{ get; set; }
	
	/// <summary>
	/// 何番目のデッキを選択中かを保持する
	/// </summary>
	public static int DeckNo{ get; set; }

	/// <summary>
	/// BlankPanelのインデックスを保持する
	/// </summary>
	public static int BlankPanelIndex{ get; set; }

	/// <summary>
	/// 現在どちらのフィルターを使用中か
	/// </summary>
	public static int filterStateMain = 2147483647;
	/// <summary>
	/// These filter masks are static, so they keep their values across scene loads. Every mask
	/// starts at int.MaxValue, which sets every bit, so each filter passes everything until the
	/// user changes it. For the group mask a set bit excludes that group, and the all-ones value
	/// skips group filtering entirely.
	/// </summary>
	public static int filterStateGroup = 2147483647;
	public static int filterStateGround = 2147483647;

	/// <summary>
	/// パネルの種類
	/// </summary>
	public enum PanelType
	{
		BLANK = -1,
		REMOVE = -2,
	}
	/// <summary>
	/// フィルターの種類
	/// </summary>
	public enum PartyFilterStatus
	{
		/// <summary>
		/// ALL sets every bit, so the tests mask &amp; 1 and mask &amp; 2 are both non-zero and
		/// both party members and favourites pass.
		/// </summary>
		ALL = 2147483647,
		PARTY = 1,
		FAVORITES = 2
	}

	/// <summary>
	/// キャラクターのパーティ状況
	/// </summary>
	private enum PartyCharacterStatus
	{
		/// <summary>
		/// Result of isPartyChara: LEADER for the first field of a deck string, PARTY for any other
		/// field and NONE when the id is not in the deck.
		/// </summary>
		NONE = 0,
		PARTY = 1,
		LEADER = 2,
	}
	/// <summary>
	/// 初期化処理
	/// </summary>
	void Awake()
	{	
		// NGUIのカメラを格納
		_nguiCamera = GameObject.Find ("Camera").GetComponent<Camera> ();
		// パーティー情報を格納
		for (int deckNo = 1; deckNo <= UserData.trnUserDeck.Count; deckNo++) {
			// trnUserDeck is read with keys 1 through Count. Each characterIdList is a
			// comma-separated string of character ids in which an empty field marks an empty slot.
			_deckList [deckNo] = UserData.trnUserDeck [deckNo].characterIdList;
		}
		// ゲームオブジェクトの参照を格納
		initGameObject ();
		// Sprites must be loaded before any panel is built. updateCharaNum needs the count objects
		// that initGameObject has just found.
		loadResources ();
		updateCharaNum ();
	}

	/// <summary>
	/// 開始処理
	/// </summary>
	void Start ()
	{
		//塾生編成
		if (PartyData.Scene == "Organization") {
			initOrganization ();
			_title.GetComponent<UILabel> ().text = "パーティ編成";
		}
		//入替
		else if (PartyData.Scene == "Change") {
			initChange ();
			_title.GetComponent<UILabel> ().text = "パーティ入替";
		} else if (PartyData.Scene == "BuildUp") {
			initBuildUp ();
			_title.GetComponent<UILabel> ().text = "強化";
		} else if (PartyData.Scene == "Farewell") {
			initFarewell ();
			_title.GetComponent<UILabel> ().text = "お別れ";
		} else if (PartyData.Scene == "LimitBreak") {
			// The rule table and item counts are prepared before initLimitBreak because
			// sceneSetting reads both when panels are filled.
			_limitBreakTextData = new LimitBreakTextData (ResourceManager.loadSenarioScript ("limitbreak/ui/LimitBreakTextData.txt"));
			_haveLimitBreakItem.Clear ();
			Dictionary<int, MstItem> mstItem = MasterData.mstItem;
			foreach (KeyValuePair<int, MstItem> kv in mstItem) {
				int itemType = kv.Value.ItemType;
				int limitBreakType = 0;
				// Item type 7 counts toward limit-break type 0 and item type 13 toward type 1;
				// every other item is skipped. sceneSetting later matches this type against a
				// character's EventLimitBreakFlag.
				if (itemType == 7) {
					limitBreakType = 0;
				} else if (itemType == 13) {
					limitBreakType = 1;
				} else {
					continue;
				}
				
				int mstItemId = kv.Value.Id;
				// itemTypeValue is used as the rarity key, so each rarity keeps one count per
				// limit-break type. A later item with the same pair overwrites the earlier count.
				int itemRarity = mstItem [mstItemId].itemTypeValue;
				int haveNum = 0;
				if (UserData.trnUserItem.ContainsKey (mstItemId)) {
					haveNum = UserData.trnUserItem [mstItemId].count;
				}
				if (!_haveLimitBreakItem.ContainsKey (itemRarity)) {
					_haveLimitBreakItem [itemRarity] = new Dictionary<int, int> ();
				}
				_haveLimitBreakItem [itemRarity] [limitBreakType] = haveNum;
			}

			initLimitBreak ();
			_title.GetComponent<UILabel> ().text = "野生解放";
					
			string tutorialKey = "first_limit_break";
			int tutorialVer = 1;
			// The tutorial dialog appears while the stored version is below 1, and PlayerPrefs
			// returns 0 when the key is absent. Closing the dialog stores 1, so it is not shown
			// again.
			if (tutorialVer > PlayerPrefs.GetInt (tutorialKey, 0)) {
				Action onClose = () => {
					PlayerPrefs.SetInt (tutorialKey, tutorialVer);
				};
				CommonDialog.OpenFromTextLargeAlignment ("〜野生解放について〜\n\n[fccc00]野生解放アイテム[-]と[fccc00]ゴールド[-]を使用して、フレンズのレベル上限をあげ、より強化することができます。\n[fccc00]★[-]が多いフレンズほど、何度も野生解放ができます。\n[fccc00]野生解放アイテム[-]はショップで交換できます。\n", "OK", NGUIText.Alignment.Left, onClose);
			}
		}
		// Panels start in the status view. changePanelInfo reads PartyData.PanelInfo when panels
		// are filled later by the coroutine or by Update.
		PartyData.PanelInfo = PartyData.PanelInfoType.STATUS;
	}
	
	/// <summary>
	/// Builds sprite lookup tables by name from the party_status_obj sprite sheet. Array.Find
	/// returns null when no sprite has the name, and that null is stored in the table.
	/// </summary>
	private void loadResources ()
	{
		_partyStatusSprites = Resources.LoadAll<Sprite> ("PartyCommon/party_status_obj");
		_mask = Array.Find<Sprite> (_partyStatusSprites, delegate (Sprite sprite) {
			return sprite.name.Equals ("status_black_7");
		});
		_farewellIcon = Resources.Load ("PartyCommon/Prefabs/FarewellIcon") as GameObject;

		_rangeIcons = Resources.LoadAll<Sprite> ("Common/RangeIcon");
		_icon_leader = Array.Find<Sprite> (_partyStatusSprites, delegate (Sprite sprite) {
			return sprite.name.Equals ("icon_leader");
		});
		_icon_party = Array.Find<Sprite> (_partyStatusSprites, delegate (Sprite sprite) {
			return sprite.name.Equals ("icon_party");
		});
		// Base sprites are keyed [rarity][attribute] for rarities 1 to 5 and attributes 1, 4 and
		// 5. Frames differ by attribute only at rarity 1, so rarity 1 frames use key 1 + attribute
		// * 10 (11, 41 or 51), and rarities 2 to 5 use the rarity alone. setCharacterImage and
		// setCharaImage compute the same key.
		int[] attributeList = new int[]{1,4,5}; 
		for(int rarity = 1;rarity <= 5;rarity++){
			_status_base [rarity] = new Dictionary<int, Sprite> ();
			for (int attribute = 0; attribute < attributeList.Length; attribute++) {
				_status_base [rarity] [attributeList[attribute]] = Array.Find<Sprite> (_partyStatusSprites, delegate (Sprite sprite) {
					return sprite.name.Equals ("status_base_" + rarity.ToString () + "_" + attributeList[attribute].ToString ());
				});
				if(rarity == 1){	
					int attJ = rarity + attributeList[attribute] * 10;
					string frameStr = "status_frame_" + rarity.ToString () + "_" + attributeList[attribute].ToString ();
					_status_frame [attJ] = Array.Find<Sprite> (_partyStatusSprites, delegate (Sprite sprite) {
						return sprite.name.Equals (frameStr);
					});
				}
			}
			if (rarity != 1) {
				int attJ = rarity;
				string frameStr = "status_frame_" + rarity.ToString ();
				_status_frame [attJ] = Array.Find<Sprite> (_partyStatusSprites, delegate (Sprite sprite) {
					return sprite.name.Equals (frameStr);
				});
			}
		}
		// These four start images are passed, in this order, to StatusPanelInit.setStartImage for
		// every newly built character panel.
		_StatusPanelImage.Add (Resources.Load<Sprite> ("Tutorial/Img/BlankPanel"));
		_StatusPanelImage.Add (Array.Find<Sprite> (_partyStatusSprites, delegate (Sprite sprite) {
			return sprite.name.Equals ("status_black_8");
		}));
		_StatusPanelImage.Add (Resources.Load<Sprite> ("Common/Button/btn_small_1"));
		_StatusPanelImage.Add (Resources.Load<Sprite> ("Common/Button/Text/btn1_txt8"));

		_blankPanelBg = Array.Find<Sprite> (_partyStatusSprites, delegate (Sprite sprite) {
			return sprite.name.Equals ("status_black_9");
		});
		
	}

	/// <summary>
	/// ゲームオブジェクトの初期設定
	/// </summary>
	private void initGameObject ()
	{
		// GameObject.Find only returns active objects, so these lookups run in Awake before any
		// init method deactivates them. The mode methods then toggle the stored references.
		_partyTab = GameObject.Find ("PartyTabList");
		_releaseBtn = GameObject.Find ("ReleaseBtn");
		_farewellBtn = GameObject.Find ("FarewellBtn");
		_sortBase = GameObject.Find ("SortBase");
		_filterManager= GameObject.Find ("FilterManager");
		_optimalBtn = GameObject.Find ("OptimalBtn");
		_scrollBar = GameObject.Find ("UI Root/ScrollBar/Bar").GetComponent<PartyScrollBar> ();
		_title = GameObject.Find ("Title/titleText");
		_frame = GameObject.Find ("UIFrame");
		_frameL = GameObject.Find ("UIFrameL");
		_CharacterNum = GameObject.Find ("CharacterNum");
		_CharacterNumL = GameObject.Find ("CharacterNumL");
		_TitleInfoText = GameObject.Find ("TitleInfoText");
		_partyTabChange = _partyTab.transform.FindChild ("changeTab").GetComponent<PartyTabChange> ();
	}

	/// <summary>
	/// パーティ編成の初期化処理
	/// </summary>
	public void initOrganization ()
	{
		//シーン名を編成シーンにセットする
		PartyData.Scene = "Organization";
		
		_title.GetComponent<UILabel> ().text = "パーティ編成";
		
		//パーティタブ、外すボタンをアクティブにする
		_partyTab.SetActive (true);
		_releaseBtn.SetActive (true);
		_optimalBtn.SetActive (true);
		
		//お別れボタン、ソートベース、ファローマネージャーを非アクティブにする
		_sortBase.SetActive (false);
		_farewellBtn.SetActive (false);
		_filterManager.SetActive (false);
		
		// タイトルフレームを表示する
		_frame.SetActive (true);
		_frameL.SetActive (false);
		_CharacterNum.SetActive (true);
		_CharacterNumL.SetActive (false);
		
		// タイトルテキストを消す
		_TitleInfoText.GetComponent<UILabel> ().text = string.Empty;
		
		// スクロールバーを非表示
		_scrollBar.transform.parent.gameObject.SetActive (false);

        // Destroys every existing panel and clears _generateList before the five deck slots are
        // rebuilt.
        resetComponent ();
		
		// Slots come from the current deck string, and each empty field becomes a BLANK_PANEL
		// placeholder. The loop reads exactly PARTY_MAX entries, so the deck string needs at least
		// five fields. For example, "12,,7,," gives 12, BLANK_PANEL, 7, BLANK_PANEL, BLANK_PANEL.
		List<string> formatListFoCharacterId = formatCharacterId (_deckList[DeckNo]);
		for(int i = 0; i < PARTY_MAX; i++){
			if (formatListFoCharacterId [i] != string.Empty) {
				_generateList.Add (formatListFoCharacterId [i]);
			} else {
				_generateList.Add (BLANK_PANEL);
			}
		}

		// CharacterStatusSlideControl receives its own copy of the display order, so later edits
		// to _generateList do not reach it until it is copied again.
		CharacterStatusSlideControl._slideList = new List<string> (_generateList);

		_scrollBar.transform.parent.gameObject.SetActive (false);
		_scrollBar.settingScrollBar (_generateList.Count);
		
		// 生成処理
		_gi = 0;
		// _gi is the coroutine's cursor and must be reset to zero before the coroutine starts. The
		// coroutine then builds one panel per frame.
		StartCoroutine (startPanelGenerate ());
		_partyTabChange.showMask (DeckNo);
	}

	/// <summary>
	/// パーティ入替の初期化処理
	/// </summary>
	public void initChange ()
	{
		Debug.Log ("PartyData.ChangeSelectCharaId:" + PartyData.ChangeSelectCharaId);
		_title.GetComponent<UILabel> ().text = "パーティ入替";
		
		_partyTab.SetActive (false);
		_optimalBtn.SetActive (false);
		_releaseBtn.SetActive (false);
		
		_farewellBtn.SetActive (false);
		_filterManager.SetActive (true);
		_sortBase.SetActive (true);
		
		_frame.SetActive (false);
		_frameL.SetActive (true);
		_CharacterNum.SetActive (false);
		_CharacterNumL.SetActive (true);
		
		_TitleInfoText.GetComponent<UILabel> ().text = "入替するフレンズを選択してください";
		
		// The stored static masks are reapplied, so the list keeps the user's last filter choice
		// across mode changes.
		initFilterChange (filterStateMain, filterStateGroup, filterStateGround);
	}

	private void initBuildUp ()
	{
		// Clearing the swap id stops the swap-target special cases in Update, initFilterChange,
		// panel generation and setCharaImage from matching any character in this mode.
		PartyData.ChangeSelectCharaId = string.Empty;
		
		_partyTab.SetActive (false);
		_releaseBtn.SetActive (false);
		_farewellBtn.SetActive (false);
		_optimalBtn.SetActive (false);
		
		_filterManager.SetActive (true);
		_sortBase.SetActive (true);
		
		_frame.SetActive (false);
		_frameL.SetActive (true);
		_CharacterNum.SetActive (false);
		_CharacterNumL.SetActive (true);
		
		_TitleInfoText.GetComponent<UILabel> ().text = "強化するフレンズを選択してください";
		
		initFilterChange (filterStateMain, filterStateGroup, filterStateGround);
	}

	private void initFarewell ()
	{
		PartyData.ChangeSelectCharaId = string.Empty;
		
		_partyTab.SetActive (false);
		_farewellBtn.SetActive (true);
		_releaseBtn.SetActive (false);
		_optimalBtn.SetActive (false);
		_filterManager.SetActive (true);
		_sortBase.SetActive (true);
		
		_frame.SetActive (false);
		_frameL.SetActive (true);
		_CharacterNum.SetActive (false);
		_CharacterNumL.SetActive (true);
		
		_TitleInfoText.GetComponent<UILabel> ().text = "お別れするフレンズを選択してください";
		
		Debug.Log ("初期タブ = " + DeckNo);
		initFilterChange (filterStateMain, filterStateGroup, filterStateGround);
	}
	
	private void initLimitBreak ()
	{
		PartyData.ChangeSelectCharaId = string.Empty;
		
		_partyTab.SetActive (false);
		_farewellBtn.SetActive (false);
		_releaseBtn.SetActive (false);
		_optimalBtn.SetActive (false);
		_filterManager.SetActive (true);
		_sortBase.SetActive (true);
		
		_frame.SetActive (false);
		_frameL.SetActive (true);
		_CharacterNum.SetActive (false);
		_CharacterNumL.SetActive (true);
		
		_TitleInfoText.GetComponent<UILabel> ().text = "野生解放するフレンズを選択してください";
		
		initFilterChange (filterStateMain, filterStateGroup, filterStateGround);
	}

	/// <summary>
	/// 更新処理
	/// </summary>
		void Update ()
		{
			// Organization shows its five fixed panels without scrolling, so the visibility window
			// is maintained only in the list modes.
			if(PartyData.Scene != "Organization"){
				// clipOffset.x is the scroll distance. Dividing it by SPRITE_SIZE gives the first
				// visible index, and the window runs from five panels before it to ten after it,
				// clamped to the list. For example, 1510 gives index 10 and a window of 5 to
				// min(count, 20).
				float localX = GameObject.Find ("ScrollView").GetComponent<UIPanel> ().clipOffset.x;
				_scrollPosX = localX;
				int currentPos = (int)localX / SPRITE_SIZE;
				int loadMax = _generateList.Count;
				int startDispPanel = Math.Max (0, currentPos - 5);
				int endDispPanel = Math.Min (loadMax, currentPos + 10);
				// After resetComponent sets _endDispPanel to zero, the first frame takes the new
				// end directly, so the end-side loop below finds nothing to change.
				if(_endDispPanel == 0){
					_endDispPanel = endDispPanel;
				}
				// Panels between the old and new start indices are shown when the window moves
				// left and hidden when it moves right. For example, a start moving from 3 to 5
				// hides panels 3 and 4.
				for (int i = Math.Min (_startDispPanel, startDispPanel); i < Math.Max (_startDispPanel, startDispPanel); i++) {
					// The swap target is excluded from every visibility change, so it stays shown
					// however far the list scrolls.
					if(_generateList[i] == PartyData.ChangeSelectCharaId)
						continue;
					if (_charaManager.ContainsKey (_generateList [i])) {
						_charaManager [_generateList [i]].SetActive (_startDispPanel > startDispPanel);
					}
				}
				// The same rule applies at the end: panels between the old and new end are shown
				// when the end grows and hidden when it shrinks.
				for (int i = Math.Min (_endDispPanel, endDispPanel); i < Math.Max (_endDispPanel, endDispPanel); i++) {
					if(_generateList[i] == PartyData.ChangeSelectCharaId)
						continue;
					if (_charaManager.ContainsKey (_generateList [i])) {
						_charaManager [_generateList [i]].SetActive (_endDispPanel < endDispPanel);
					}
				}
				// On the first frame after a reset, _lastDispPanel is 0, so every panel past the
				// window is hidden. On later frames the loop starts at the previous list size, so
				// it only acts when the list has grown.
				for (int i = Math.Max (Math.Max (endDispPanel, _endDispPanel), _lastDispPanel); i < loadMax; i++) {
					if(_generateList[i] == PartyData.ChangeSelectCharaId)
						continue;
					if (_charaManager.ContainsKey (_generateList [i])) {
						_charaManager [_generateList [i]].SetActive (false);
					}
				}
				// The indices and list size are kept as the previous-frame values for the next
				// frame's comparisons.
				_startDispPanel = startDispPanel;
				_endDispPanel = endDispPanel;
				_lastDispPanel = loadMax;
				// Panels inside the window that have not been filled yet are built or filled here,
				// at most one new panel per frame.
				setCharaImage (startDispPanel, endDispPanel);
				_charaBeforePosX = (int)localX;
			}
		}

	/// <summary>
	/// フィルター初期化後処理
	/// </summary>
	public void initFilterChange (int filterMain, int filterGroup, int filterGround)
	{
		// Clears all panels, then rebuilds _generateList by testing every owned character against
		// the three masks before the sort manager orders the list.
		resetComponent ();
		
		List<string> formatedList = formatCharacterId (_deckList[DeckNo]);
		_deckCharaBaseIdList.Clear ();
		// Collects the base character ids of the current deck's members so that sceneSetting can
		// block a swap that would put a second character with the same base id into the party.
		for (int i = 0; i < formatedList.Count; i++) {
			if (formatedList [i] != string.Empty) {
				int trnId = int.Parse (formatedList [i]);
				int mstCharaId = UserData.trnUserCharacter [trnId].mstId;
				_deckCharaBaseIdList.Add (MasterData.mstCharacter [mstCharaId].BaseCharacterId);
			}
		}
		GameObject scrollView = GameObject.Find ("ScrollView");
		scrollView.GetComponentInChildren<UIScrollView>().ResetPosition();
		IDictionary characterList = UserData.trnUserCharacter;
		// With a swap target the clip area starts at x 0 and is 610 wide; otherwise it starts at
		// -94 and is 748 wide. The swap target itself is parented under UI Root instead of the
		// scroll view.
		if ("Change" == PartyData.Scene && PartyData.ChangeSelectCharaId != string.Empty) {
			GameObject.Find ("ScrollView").GetComponentInChildren<UIPanel> ().SetRect (0,-25,610,478);
		}
		else{
			GameObject.Find ("ScrollView").GetComponentInChildren<UIPanel> ().SetRect (-94,-25,748,478);
		}

		int changePos = 0;
		// Keeps bits 0 to 28, inverts them and shifts off the 14 good-field bits. The result is
		// non-zero when any bad-field bit from 14 to 28 is cleared, which means a bad-field filter
		// is active.
		bool badFieldFlg = ((filterGround & 0x1FFFFFFF) ^ 0x1FFFFFFF) >> (FILTER_BADFIELD_FIRST_SIFT) > 0;
		foreach (DictionaryEntry obj in characterList) {
			string charaId = obj.Key.ToString ();
			int mstId = UserData.trnUserCharacter [int.Parse (charaId)].mstId;
			bool specificFlg = false;
			// specificFlg marks characters that have any specific virtue of type 2. These
			// characters pass the good-field test whatever their field.
			for (int i = 0, size = MasterData.mstCharacter [mstId].specificVirtue.Count; i < size; i++) {
				SpecificVirtue specificVirtue = MasterData.mstCharacter [mstId].specificVirtue [i];
				if (MasterData.mstSpecificVirtue.ContainsKey (specificVirtue.MstSpecificVirtueId)) {
					MstSpecificVirtue mst = MasterData.mstSpecificVirtue [specificVirtue.MstSpecificVirtueId];
					if (mst.Type == 2) {
						specificFlg = true;
					}
				}
			}
			//入替シーンだった場合はソートしない
			if (PartyData.Scene == "Change" && charaId == PartyData.ChangeSelectCharaId) {
				_generateList.Insert (changePos, charaId);
			} else {
				//TOP削除でパーティは表示しない
				if ((filterMain & 1) == 0) {
					bool partyFlg = false;
					for (int deckNo = 1; deckNo <= _deckList.Count; deckNo++) {
						PartyCharacterStatus staut = isPartyChara (deckNo, charaId.ToString ());
						if (staut == PartyCharacterStatus.LEADER || staut == PartyCharacterStatus.PARTY) {
							partyFlg = true;
							break;
						}
					}
					if (partyFlg) {
						continue;
					}
				}
				//TOP削除でお気に入り削除しない
				if ((filterMain & 2) == 0) {
					if(UserData.trnUserCharacter [int.Parse (charaId)].protectFlg == 1){
						continue;
					}
				} 
				// In C# + binds tighter than <<, so this tests bit Attribute + 2. For example,
				// attribute 4 tests bit 6.
				if ((filterMain & (1 << MasterData.mstCharacter [mstId].Attribute + FILTER_ATTRIBUTE_FIRST_SIFT)) == 0) {
					continue;
				}
				// Attack type r tests bit r + 8, so attack type 1 tests bit 9.
				if ((filterMain & (1 << MasterData.mstCharacter [mstId].AttackType + FILTER_RNG_FIRST_SIFT)) == 0) {
					continue;
				}
				// When bit 15 is clear, only characters whose first specific virtue id appears in
				// the master table are kept. Characters without any specific virtue are dropped.
				if ((filterMain & 0x8000) == 0) {
					bool find = false;
					for (int i = 0; MasterData.mstCharacter [mstId].specificVirtue.Count > i && !find; i++) {
						foreach (var mst in MasterData.mstSpecificVirtue.Values) {
							if (mst.Id == MasterData.mstCharacter [mstId].specificVirtue [0].MstSpecificVirtueId) {
								find = true;
								break;
							}
						}
					}
					if (!find) {
						continue;
					}
				}
				// Rarity n tests bit n + 20, so rarity 5 tests bit 25.
				if ((filterMain & (1 << MasterData.mstCharacter [mstId].Rarity + FILTER_RNG_RARITY_SIFT)) == 0) {
					continue;
				}

				// A set group bit excludes that group. With the all-ones default this test is
				// skipped and no group is excluded.
				if (filterGroup != int.MaxValue) {
					//グループIDを除外
					if ((filterGroup & (1 << MasterData.mstCharacter [mstId].GroupId)) != 0) {
						continue;
					}
				}
				//フィールドを除外
				if (((filterGround & (1 << (MasterData.mstCharacter [mstId].GoodField))) == 0) && (!specificFlg)) {
					continue;
				}
				//苦手フィールドを除外
				if ((filterGround & (1 << (MasterData.mstCharacter [mstId].BadField + FILTER_BADFIELD_FIRST_SIFT))) == 0) {
					continue;
				}
				// While any bad-field filter is active, characters with a type-2 specific virtue
				// are also dropped.
				if(badFieldFlg && specificFlg){
					continue;
				}

				//夜行性を除外
				if (((filterGround & 0x20000000) == 0) && (MasterData.mstCharacter [mstId].Nocturnal == 0)) {
					continue;
				}
				if (((filterGround & 0x40000000) == 0) && (MasterData.mstCharacter [mstId].Nocturnal == 1)) {
					continue;
				}

				// In BuildUp a member of the current deck is also inserted at changePos. changePos
				// advances after each member, so members gather at the front in the order they
				// were found.
				_generateList.Add(charaId);
				//パーティ編成，強化の場合はパーティフレンズを一番最初に表示
				if (PartyData.Scene == "BuildUp") {
					// パーティキャラクターだった場合は上に置く
					PartyCharacterStatus status = isPartyChara (DeckNo, charaId);
					if (status == PartyCharacterStatus.LEADER || status == PartyCharacterStatus.PARTY) {
						_generateList.Insert (changePos, charaId);
						changePos++;
					}
				}
			}
		}
		// Until the tutorial is finished, the list is sorted with fixed arguments (type 3, not
		// reversed). After that, the user's saved sort type and direction are used.
		if (TutorialData.TutorialEnd != UserData.trnUserBasic.tutorialProgress) {
			GameObject.Find ("SortManager").GetComponent<SortManager> ().partyCharaSort (3, false);
		} else {
			GameObject.Find ("SortManager").GetComponent<SortManager> ().partyCharaSort ((int)PartyData.SelectSortType, PartyData.SelectSortReversed);
		}
	}

	/// <summary>
	/// ソート初期化後処理
	/// </summary>
	public void initSortChange (List<int> idList)
	{
		Debug.Log ("idlist:" + idList.Count);
		// Rebuilds the display list from an id list that is already sorted. In Change the swap
		// target moves to index 0; in BuildUp members of the current deck move to the front and
		// keep their sorted order.
		resetComponent ();
		
		if ("Change" == PartyData.Scene && PartyData.ChangeSelectCharaId != string.Empty) {
			GameObject.Find ("ScrollView").GetComponentInChildren<UIPanel> ().SetRect (0,-25,610,478);
		}
		else{
			GameObject.Find ("ScrollView").GetComponentInChildren<UIPanel> ().SetRect (-94,-25,748,478);
		}
		// loadCount counts every listed character except the swap target and is used to size the
		// scroll bar.
		int loadCount = 0;
		int changePos = 0;
		for (int i = 0; i < idList.Count; i++) {
			string charaId = idList [i].ToString ();
			if (PartyData.Scene == "Change") {
				// パーティ入れ替え対象のIDは先頭に置く
				if (idList [i].ToString () == PartyData.ChangeSelectCharaId) {
					_generateList.Insert(0, charaId);
					// 画像描画処理に入るのでスルー
					continue;
				}
			} else if (PartyData.Scene == "BuildUp") {
				// パーティキャラクターだった場合は上に置く
				if (isPartyChara (DeckNo, charaId) == PartyCharacterStatus.LEADER || isPartyChara (DeckNo, charaId) == PartyCharacterStatus.PARTY) {
					_generateList.Insert (changePos, charaId);
					changePos++;
					loadCount++;
					continue;
				}
			}
			_generateList.Add (charaId);
			loadCount++;
		}
		CharacterStatusSlideControl._slideList = new List<string> (_generateList);

		// The scroll bar is shown only when more than four panels are listed; with four or fewer
		// it stays hidden.
		if (4 < _generateList.Count) {
			//スクロールビューの表示
			_scrollBar.transform.parent.gameObject.SetActive (true);
			//スクロールバー初期化
			_scrollBar.settingScrollBar (loadCount);

		} else {
			//スクロールビューの表示
			_scrollBar.transform.parent.gameObject.SetActive (false);
		}
		
		// No panels are built here. In the list modes, Update's calls to setCharaImage create
		// panels as they come into view.
		_gi = 0;
	}

	/// <summary>
	/// Replaces the current deck with the given ids. The caller's list is padded in place with
	/// NOT_CHARACTER up to PARTY_MAX, and only the first five entries are used. For example, [8, 3]
	/// gives panels 8, 3, blank, blank, blank and the deck string "8,3,,,".
	/// </summary>
	public void initOptimalSelect(List<int> idList){
		resetComponent ();
		string newDeckList = string.Empty;
		for (int i = idList.Count; i < PARTY_MAX; i++) {
			idList.Add (NOT_CHARACTER);
		}
		for (int i = 0; i < PARTY_MAX; i++) {
			string charaId = idList [i].ToString ();
			if (idList [i] != NOT_CHARACTER) {
				_generateList.Add (charaId);
				newDeckList += idList [i].ToString ();
			} else {
				_generateList.Add (BLANK_PANEL);
			}
			// A comma follows every slot except index 4, so the string always has exactly five
			// fields.
			if (i != 4) {
				newDeckList += ",";
			}
		}
		
		CharacterStatusSlideControl._slideList = new List<string> (_generateList);

		_deckList [DeckNo] = newDeckList;
		_gi = 0;
		StartCoroutine (startPanelGenerate ());
	}

	/// <summary>
	/// シーン毎の仕様(パーティー編成、編成入替、編成)
	/// </summary>
	/// <param name="charaId">キャラクターID</param>
	/// <param name="mstId">マスターID</param>
	private void sceneSetting(string charaId,int mstId){
		//パーティ編成シーンだった時
		if (PartyData.Scene == "Organization") {
			// Organization panels get the slot button and show only the leader icon, because
			// setPartyStatus is called with changeflg false.
			_charaManager [charaId].AddComponent<CharacterPanelBtn> ();
			setPartyStatus (_charaManager [charaId], charaId.ToString (),false);
		//パーティ入替シーンだった時
		} else if (PartyData.Scene == "Change") {
			// In Change every panel except the swap target gets a CharacterChangeBtn, unless the
			// duplicate check below masks it first.
			setPartyStatus (_charaManager [charaId], charaId.ToString ());
			bool flg = true;
			int baseMstId = MasterData.mstCharacter [mstId].BaseCharacterId;
			//入替中フレンズのパネルだったとき
			if (charaId.ToString () == PartyData.ChangeSelectCharaId) {
				flg = false;
				setMask (_charaManager [charaId], string.Empty);
				//マスクボタンをコンポーネント付きでアクティブ化
				GameObject mask = _charaManager [charaId].transform.FindChild ("Mask").gameObject;
				mask.AddComponent<UIButton> ();
				mask.AddComponent<BoxCollider> ();
				mask.GetComponent<BoxCollider> ().size = new Vector3 (154.0f, 408.0f, 0.0f);
				mask.AddComponent<CharacterChangeBtn> ();
				mask.name = REMOVE_PANEL;
				
				//現在のリストの数を確認
				int listCount = 0;
				// Counts the filled slots of the current deck. A remove icon is offered unless
				// this is deck 1 with one member or fewer, so the last member of deck 1 cannot be
				// removed here.
				string[] idList = _deckList [DeckNo].Split (new Char[] {','});
				for (int i = 0; i < idList.Length; i++) {
					if (idList [i] != string.Empty) {
						listCount++;
					}
				}
				
				if (!(DeckNo == 1 && listCount <= 1)) {
					//外すアイコンをアクティブ化
					Debug.Log ("RemoveIcon");
					GameObject removeIconObj = Resources.Load<GameObject> ("PartyCommon/Prefabs/RemoveIcon");
					GameObject removeIcon = NGUITools.AddChild (mask, removeIconObj);
					removeIcon.GetComponent<UIWidget> ().depth = LABEL_DEPTH;
					removeIcon.transform.localPosition = new Vector3 (0.0f, 42.0f, 0.0f);
					removeIcon.transform.FindChild ("Label").GetComponent<UIWidget> ().depth = LABEL_DEPTH;
				}
			} else {
				// A character outside the deck whose base id matches a deck member's base id is
				// masked with a message and gets no change button.
				for (int i = 0; i < _deckCharaBaseIdList.Count; i++) {
					PartyCharacterStatus state = isPartyChara (DeckNo, charaId.ToString ());
					if (baseMstId == _deckCharaBaseIdList [i] && state == PartyCharacterStatus.NONE) {
						flg = false;
						setMask (_charaManager [charaId], "パーティに同じ\nキャラクターを\nセットすることは\nできません");
					}
				}
			}
			if (flg) {
				// キャラクター入替スクリプトをアクティブにする
				if (!_charaManager [charaId].GetComponent<CharacterChangeBtn> ()) {
					_charaManager [charaId].AddComponent<CharacterChangeBtn> ();
				}
			}
		//パーティ強化シーンだった時
		} else if (PartyData.Scene == "BuildUp") {
			setPartyStatus (_charaManager [charaId], charaId.ToString ());
			// The level cap is the limit-break cap at list index count - 1, or the base MaxLevel
			// when the character has never been broken. For example, a count of 2 reads
			// limitBreakStatus[1]. A character at or above the cap is masked; otherwise it gets a
			// BuildUpBtn.
			int charaIntId = int.Parse (charaId);
			int level = UserData.trnUserCharacter [charaIntId].lv;
			int maxlv = 0;
			int limitBreakCount = UserData.trnUserCharacter [charaIntId].limitBreakCount;
			if(0 < limitBreakCount) {
				maxlv = MasterData.mstCharacter [mstId].limitBreakStatus [limitBreakCount - 1].LimitBreakMaxLevel;
			} else {
				maxlv = MasterData.mstCharacter [mstId].MaxLevel;
			}
			if (maxlv <= level) {
				if (!_charaManager[charaId].transform.FindChild("Mask(Clone)")) {
					setMask (_charaManager [charaId], "最大レベルに到達\nしました。\nこれ以上強化\n出来ません");
				}
			} else {
				if (_charaManager [charaId].GetComponent<BuildUpBtn> () == null) {
					_charaManager [charaId].AddComponent<BuildUpBtn> ();
				}
			}
		//パーティ売却シーンだった時
		} else if (PartyData.Scene == "Farewell") {
			setPartyStatus (_charaManager [charaId], charaId.ToString ());
			bool flg = true;
			// Characters already chosen for farewell get the farewell icon added as a child when
			// their panel is filled.
			if (_farewellSelectList.Contains (charaId.ToString ())) {
				NGUITools.AddChild (_charaManager [charaId], _farewellIcon);
			}
			// Members of any deck and favourites are masked and get no FarewellPanel, so they
			// cannot be chosen.
			for (int deckNo = 1; deckNo <= _deckList.Count; deckNo++) {
				if (isPartyChara (deckNo, charaId.ToString ()) == PartyCharacterStatus.LEADER || 
				    isPartyChara (deckNo, charaId.ToString ()) == PartyCharacterStatus.PARTY) {
					if (!_charaManager [charaId].transform.FindChild ("Mask(Clone)")) {
						flg = false;
						setMask (_charaManager [charaId], "パーティに所属\nしています");
					}
				}	
			}
			if (UserData.trnUserCharacter [int.Parse (charaId)].protectFlg == 1) {
				if (!_charaManager [charaId].transform.FindChild ("Mask(Clone)")) {
					flg = false;
					setMask (_charaManager [charaId], "お気に入り登録\nされています");
				};
			}
			if (flg) {
				if(_charaManager [charaId].GetComponent<FarewellPanel>() == null)
				{
					_charaManager [charaId].AddComponent<FarewellPanel> ();
				}
			}
		}
		else if (PartyData.Scene == "LimitBreak") {
			setPartyStatus (_charaManager [charaId], charaId.ToString ());
			// The held count stays -1 when no item exists in the master for this rarity and
			// limit-break type. Otherwise it is the number held, which may be 0.
			int rarity = MasterData.mstCharacter[mstId].Rarity;
			int limitBreakCount = UserData.trnUserCharacter[int.Parse (charaId)].limitBreakCount;
			int maxRarity = MasterData.mstCharacterRarity[rarity].MaxlimitBreakCount;
			int itemLimitBreakType = MasterData.mstCharacter[mstId].EventLimitBreakFlag;
			int limitBreakItemHaveNum = -1;
			if (_haveLimitBreakItem.ContainsKey(rarity) && _haveLimitBreakItem[rarity].ContainsKey(itemLimitBreakType)) {
				limitBreakItemHaveNum = _haveLimitBreakItem[rarity][itemLimitBreakType];
			}
			// Rules are tried in file order, and only rules whose item type equals the character's
			// EventLimitBreakFlag are considered. The first match masks the panel with its text,
			// styles the mask label and attaches a LimitBreakPanel with the popup unless the popup
			// text is NoAction, then returns.
			for (int i = 0; _limitBreakTextData._limitBreakData.Count > i; i++) {
				if (_limitBreakTextData._limitBreakData[i]._limitBreakItemType != MasterData.mstCharacter[mstId].EventLimitBreakFlag) {
					continue;
				}
				LogHelper.Log("_actonLabel:"+_limitBreakTextData._limitBreakData[i]._actonLabel);
				bool hit = false;
				switch(_limitBreakTextData._limitBreakData[i]._actonLabel){
				case "MAX":
					// MAX matches once limitBreakCount reaches the MaxlimitBreakCount of the
					// character's rarity.
					if (maxRarity <= limitBreakCount) {
						hit = true;
					}
					break;
				case "NO_HAVE_ITEM":
					// NO_HAVE_ITEM matches both a missing master item (-1) and zero held. The rule
					// order in the file therefore decides whether it or NO_MST_ITEM supplies the
					// message.
					if(limitBreakItemHaveNum <=0){
						hit = true;
					}
					break;
				case "NO_MST_ITEM":
					if(limitBreakItemHaveNum == -1){
						hit = true;
					}
					break;
				case "NO_LIMITBREAK":
					if(limitBreakItemHaveNum == -1){
						hit = true;
					}
					break;
				case "NO_HAVE_EVENT_ITEM":
					if(limitBreakItemHaveNum == 0){
						hit = true;
					}
					break;
				}
				LogHelper.Log("hit:"+hit);
				if(hit){
					LogHelper.Log("_panelText:"+_limitBreakTextData._limitBreakData[i]._panelText);
					if(string.Empty != _limitBreakTextData._limitBreakData[i]._panelText){
						setMask (_charaManager [charaId], _limitBreakTextData._limitBreakData[i]._panelText);
					}
					// The label style from the file's first line is applied even when the matched
					// rule has no panel text.
					LayoutUtil.setupLabel(_charaManager [charaId].transform.FindChild ("Mask/Label").GetComponent<UILabel>(), _limitBreakTextData._panelTextParams);
					if("NoAction" != _limitBreakTextData._limitBreakData[i]._panelPopupText){
						LimitBreakPanel CL = _charaManager [charaId].GetComponent<LimitBreakPanel>();
						if(!CL){
							CL = _charaManager [charaId].AddComponent<LimitBreakPanel> ();
						}
						CL.setDialogText(_limitBreakTextData._limitBreakData[i]._panelPopupText);
					}
					return;
				}
			}
			// When no rule matches, the panel gets a plain LimitBreakPanel with no dialog text.
			if (_charaManager [charaId].GetComponent<LimitBreakPanel> () == null) {
				_charaManager [charaId].AddComponent<LimitBreakPanel> ();
			}
		}
	}
	/// <summary>
	/// パネルの上にマスクを表示する。パネル生成後しか表示しないため、Update処理から呼び出される。
	/// </summary>
	/// <param name="parent">キャラクター</param>
	/// <param name="text">表示させるテキスト</param>
	private void setMask (GameObject parent, string text)
	{
		// Runs only while the panel's UIButton is enabled and disables it at the end. A panel is
		// therefore masked once, its first text stays and later calls do nothing.
		if (parent.transform.FindChild ("Mask") != null && parent.GetComponent<UIButton>().enabled == true) {
			Debug.Log ("setMask");
			GameObject mask = parent.transform.FindChild ("Mask").gameObject;
			UI2DSprite sprite = mask.GetComponent<UI2DSprite> ();
			sprite.sprite2D = _mask;
			UILabel label = mask.transform.FindChild ("Label").GetComponent<UILabel> ();
			label.text = text;
			
			mask.GetComponent<UI2DSprite> ().depth = MASK_DEPTH;
			label.depth = LABEL_DEPTH;
			
			setDupth (parent);
			
			GameObject detailBtn = parent.transform.FindChild ("StatusBtn").gameObject;
			detailBtn.GetComponent<UI2DSprite> ().depth = LABEL_DEPTH;
			detailBtn.transform.FindChild ("Label").gameObject.GetComponent<UI2DSprite> ().depth = LABEL_DEPTH;
			GameObject nameLabel = parent.transform.FindChild ("NameLabel").gameObject;
			nameLabel.GetComponent<UILabel> ().depth = LABEL_DEPTH;
			parent.GetComponent<UIButton> ().enabled = false;
		}
	}
	/// <summary>
	/// Raises every label under StatusLabel (children and grandchildren), EquipLabel and SkillLabel
	/// to LABEL_DEPTH so they draw above the mask. Each of these children must carry a UILabel.
	/// </summary>
	private void setDupth (GameObject parent)
	{
		if (parent.transform.FindChild ("StatusLabel")) {
			GameObject detailLabel = parent.transform.FindChild ("StatusLabel").gameObject;
			foreach (UnityEngine.Transform child in detailLabel.transform) {
				child.gameObject.GetComponent<UILabel> ().depth = LABEL_DEPTH;
				foreach (UnityEngine.Transform grandchild in child) {
					grandchild.gameObject.GetComponent<UILabel> ().depth = LABEL_DEPTH;	
				}
			}
		}
		if (parent.transform.FindChild ("EquipLabel")) {
			GameObject equipLabel = parent.transform.FindChild ("EquipLabel").gameObject;
			foreach (UnityEngine.Transform child in equipLabel.transform) {
				child.gameObject.GetComponent<UILabel> ().depth = LABEL_DEPTH;
			}
		}
		if (parent.transform.FindChild ("SkillLabel")) {
			GameObject skillLabel = parent.transform.FindChild ("SkillLabel").gameObject;
			foreach (UnityEngine.Transform child in skillLabel.transform) {
				child.gameObject.GetComponent<UILabel> ().depth = LABEL_DEPTH;
			}
		}
	}

	/// <summary>
	/// マスターIdを引数としてマスターデータから、キャラクター画像を探してセットする。
	/// </summary>
	/// <param name="parent">貼り付けるゲームオブジェクト</param>
	/// <param name="mstId">キャラクターマスターID</param>
	private void setCharacterImage (GameObject parent, int mstId)
	{
		// Fills the base, frame, character image, stars and element icon of one panel;
		// setCharaImage performs the same steps inline.
		UI2DSprite panel = parent.GetComponent<UI2DSprite> ();
		UI2DSprite frame = parent.transform.FindChild ("Frame").GetComponent<UI2DSprite> ();
		UI2DSprite character = parent.transform.FindChild ("Character").GetComponent<UI2DSprite> ();
		
		int rarity = MasterData.mstCharacter [mstId].Rarity;
		int attackType = MasterData.mstCharacter [mstId].AttackType; 
		int attribute = MasterData.mstCharacter [mstId].Attribute;
		panel.sprite2D = _status_base [rarity] [attribute];
		if(!_charaImage.ContainsKey(mstId)){
			_charaImage[mstId] = ResourceManager.loadSprite (ResourceManager.FileType.CHARA_STATUS, mstId);
		}
		character.sprite2D = _charaImage[mstId];
		parent.GetComponent<UIButton> ().normalSprite2D = panel.sprite2D;
		// Rarity 1 frames depend on attribute as well. For example, rarity 1 with attribute 4
		// reads frame key 41, and rarity 3 reads key 3.
		int rarityState = rarity;
		if (rarity == 1) {
			rarityState += attribute * 10;
		}
		frame.sprite2D = _status_frame [rarityState];
		//星の数
		for (int j = 0; j < rarity; j++) {
			GameObject rarityObj = parent.transform.FindChild ("Rarity/rarity_" + j).gameObject;
			rarityObj.gameObject.SetActive (true);
			int itemLimitBreak = MasterData.mstCharacter[mstId].EventLimitBreakFlag;
			if(!_rarity.ContainsKey(itemLimitBreak)){
				_rarity[itemLimitBreak] = ResourceManager.loadSprite (ResourceManager.FileType.RARITY_32, itemLimitBreak);
			}
			rarityObj.GetComponent<UI2DSprite>().sprite2D = _rarity[itemLimitBreak];
		}

		UI2DSprite elementIcon = parent.transform.FindChild ("ElementIcon").GetComponent<UI2DSprite> ();
		elementIcon.sprite2D = Array.Find<Sprite> (_rangeIcons, delegate (Sprite sprite) {
			return sprite.name.Equals ("common_rng_" + attackType);
		});
		changePanelInfo (PartyData.PanelInfo);
	}

	/// <summary>
	/// Sets the status icon from the current deck. With changeflg false only the leader icon is
	/// shown; otherwise the leader or party icon is shown and the icon is hidden for non-members.
	/// An empty id leaves the icon unchanged.
	/// </summary>
	public void setPartyStatus(GameObject parent,string userId,bool changeflg = true){
		if (userId == string.Empty)
			return;
		GameObject icon = parent.transform.FindChild ("StatusIcon").gameObject;
		UI2DSprite iconSprite = icon.GetComponent<UI2DSprite> ();
		if (!changeflg) {
			if (isPartyChara (DeckNo, userId.ToString ()) == PartyCharacterStatus.LEADER) {
				icon.SetActive (true);
				iconSprite.sprite2D = _icon_leader;
			} else {
				icon.SetActive(false);
			}
		} else {
			switch (isPartyChara (DeckNo, userId.ToString ())) {
			case PartyCharacterStatus.LEADER:
				icon.SetActive (true);
				iconSprite.sprite2D = _icon_leader;
				break;
			case PartyCharacterStatus.PARTY:
				icon.SetActive (true);
				iconSprite.sprite2D = _icon_party;
				break;
			case PartyCharacterStatus.NONE:
				icon.SetActive (false);
				break;
			}
		}
	}


	/// <summary>
	/// リセット処理
	/// </summary>
	private void resetComponent ()
	{
		// Zeroing the window indices makes Update treat its next frame as a fresh list.
		_startDispPanel = 0;
		_endDispPanel = 0;
		_lastDispPanel = 0;
		IDictionary charaIdList = _charaManager;
		// Each panel is deactivated and destroyed. Unity's Destroy takes effect at the end of the
		// frame, so deactivating hides the panel at once.
		foreach (DictionaryEntry obj in charaIdList) {
			string i = obj.Key.ToString ();
			//生成したキャラクターを全て削除し非アクティブにする
			_charaManager [i].SetActive (false);
			Destroy(_charaManager[i]);
	
		}
		
		//コンテナを空に
		_charaManager.Clear ();
		//リストを空に
		_generateList.Clear ();
		
		// Clearing the load flags makes setCharaImage rebuild them on its next call.
		_loadedCharaImage.Clear ();
		// スクロールビューの位置を移動前の位置にスライドさせながら除去する
		_charaBeforePosX = (int)_scrollPosX;
		GameObject scrollView = GameObject.Find ("ScrollView");
		if (scrollView.GetComponent<SpringPanel> ()) {
			scrollView.GetComponent<SpringPanel> ().enabled = false;
		}
		scrollView.transform.localPosition = new Vector3 (-_charaBeforePosX, 0.0f, 0.0f);
		scrollView.GetComponent<UIPanel> ().clipOffset = new Vector2 (_charaBeforePosX, 0.0f);
		
	}
	/// <summary>
	/// フレンズがパーティメンバーかどうか確認
	/// </summary>
	/// <returns>PartyCharacterStatus</returns>
	/// <param name="deck">確認したいデッキ</param>
	/// <param name="id">キャラクターID</param>
	private PartyCharacterStatus isPartyChara (int deckNo, string id)
	{
		// An empty id is never a member; without this check it would match the empty fields of a
		// deck string.
		if (id == string.Empty) {
			return PartyCharacterStatus.NONE;
		}
		string[] deckList = _deckList [deckNo].Split (new Char[] {','});
		// リーダー判定
		string leader = deckList [0];
		if (leader == id) {
			return PartyCharacterStatus.LEADER;
		}
		// パーティ判定
		for (int i = 0; i < deckList.Length; i++) {
			if (deckList [i] == id) {
				return PartyCharacterStatus.PARTY;
			}
		}
		return PartyCharacterStatus.NONE;
	}
	/// <summary>
	/// Looks up the id of a panel object and reports whether that character leads the current deck.
	/// Blank, remove or unknown objects give an empty id and return false.
	/// </summary>
	public bool isPartyLeader (GameObject obj)
	{
		string charaId = getCharacterId (obj);
		if (isPartyChara (DeckNo, charaId) == PartyCharacterStatus.LEADER) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// デッキリストをString型にフォーマットして返す
	/// </summary>
	/// <returns>The ormatted list in board.</returns>
	private List<string> formatCharacterId (string deckList)
	{
		// Splits a deck string into its fields and keeps empty fields as empty strings, so list
		// positions match deck slots. For example, "5,,9" gives 5, empty, 9.
		List<string> formatedList = new List<string> ();
		string[] idList = deckList.Split (new Char[] {','});
		for (int i = 0; i < idList.Length; i++) {
			if (idList [i] != string.Empty) {
				formatedList.Add (idList [i]);
			} else {
				formatedList.Add (string.Empty);
			}
			Debug.Log ("index:" + i + "idList:" + idList [i]);
		}
		return formatedList;
	}

	/// <summary>
	/// パーティのキャラクター順を入れ替える
	/// </summary>
	/// <param name="beforeId">キャラクターA</param>
	/// <param name="afterId">キャラクターB</param>
	public void changePartyCharacterOrder (string beforeId, string afterId)
	{
		// Rebuilds the current deck string field by field and swaps two slots. An empty beforeId
		// means the source is a blank slot: the slot at BlankPanelIndex takes afterId and
		// afterId's old slot becomes empty. For example, "4,7," with index 2 and afterId 7 gives
		// "4,,7". An empty afterId works the same way in reverse.
		string newDeckList = string.Empty;
		string[] idList = _deckList [DeckNo].Split (new Char[] {','});
	
		for (int i = 0; i < idList.Length; i++) {
			if (beforeId == string.Empty)	{
				Debug.Log ("入替元がBlankPanelです");
				if (i == BlankPanelIndex) {
					newDeckList += afterId;
				}
				else if (idList [i] == afterId) {
					newDeckList += beforeId;
				}
				else {
					newDeckList += idList [i];
				}
				if (i != idList.Length - 1) {
					newDeckList += ",";
				}
			}
			else if(afterId == string.Empty)	{
				Debug.Log ("入替先がBlankPanelです");
				if (i == BlankPanelIndex) {
					newDeckList += beforeId;
				}
				else if (idList [i] == beforeId) {
					newDeckList += afterId;
				}
				else {
					newDeckList += idList [i];
				}
				if (i != idList.Length - 1) {
					newDeckList += ",";
				}				
			}
			else {
				Debug.Log ("BlankPanelはありません。");
				if (idList [i] == beforeId) {
					newDeckList += afterId;
				} else if (idList [i] == afterId) {
					newDeckList += beforeId;
				} else {
					newDeckList += idList [i];
				}
				if (i != idList.Length - 1) {
					newDeckList += ",";
				}
			}
		}

		// checkLeaderIsExist moves the first filled slot into the first field if the swap left it
		// empty. _generateList then copies the new fields one to one.
		_deckList [DeckNo] = checkLeaderIsExist (newDeckList);
		//コンテナを空に
		_generateList.Clear ();
		idList = _deckList [DeckNo].Split (new Char[] {','});
		for (int i = 0; i < idList.Length; i++) {
			_generateList.Add (idList [i]);
		}
		CharacterStatusSlideControl._slideList = new List<string> (_generateList);
		Debug.Log ("パーティ入替：" + _deckList [DeckNo]);
	}

	/// <summary>
	/// パーティのキャラクスを入れ替える
	/// </summary>
	/// <param name="deckNo">デッキ</param>
	/// <param name="changeCharacterId">キャラクターID</param>
	public void changePartyCharacter (int deckNo, string changeCharacterId)
	{
		Debug.Log ("---- change ----");

		// 入れ替えるフレンズが既にパーティの場合は、フレンズの順番を入れ替える
		if (isPartyChara (deckNo, changeCharacterId) != PartyCharacterStatus.NONE) {
			changePartyCharacterOrder (PartyData.ChangeSelectCharaId, changeCharacterId);
		} else {
			string newDeckList = string.Empty;
			string[] idList = _deckList [deckNo].Split (new Char[] {','});
			// リーダーを外すかどうか
			bool rmLeader = true;
			Debug.Log ("Check" + isPartyChara (deckNo, PartyData.ChangeSelectCharaId) + "LEADERの値" + PartyCharacterStatus.LEADER);
			// Removing deck 1's leader with an empty replacement is allowed only when another slot
			// is filled. Otherwise rmLeader stays true and the deck is left unchanged, so deck 1
			// is never emptied.
			if (isPartyChara (deckNo, PartyData.ChangeSelectCharaId) == PartyCharacterStatus.LEADER
				&& changeCharacterId == string.Empty
				&& deckNo == 1) {
				Debug.Log ("リーダーを選択中");
				for (int i = 1; i < idList.Length; i++) {
					Debug.Log ("idList:" + idList [i]);
					if (idList [i] != string.Empty) {
						rmLeader = false;
					}
				}
			} else {
				Debug.Log ("リーダー以外を選択中");
				rmLeader = false;
			}
			if (!rmLeader) {
				for (int i = 0; i < idList.Length; i++) {
					// With no selected character, the new id fills the blank slot at
					// BlankPanelIndex; otherwise it replaces the selected id in whichever slot
					// holds it.
					if (PartyData.ChangeSelectCharaId == string.Empty) {
						Debug.Log ("追加の場合:" + PartyData.ChangeSelectCharaId);
						if (i == BlankPanelIndex) {
							newDeckList += changeCharacterId;
						} else {
							newDeckList += idList [i];
						}
						if (i != idList.Length - 1) {
							newDeckList += ",";
						}
					} else {
						Debug.Log ("入れ替えの場合:" + PartyData.ChangeSelectCharaId);
						if (idList [i] == PartyData.ChangeSelectCharaId) {
							newDeckList += changeCharacterId;
						} else {
							newDeckList += idList [i];
						}
						if (i != idList.Length - 1) {
							newDeckList += ",";
						}
					}

				}
				_deckList [deckNo] = checkLeaderIsExist (newDeckList);
				Debug.Log ("詰め替え後IDLIST:" + _deckList [deckNo]);
			}
		}
	}

	/// <summary>
	/// When the first field is empty, the first filled field moves there and its old place is
	/// emptied. For example, ",,6,2," becomes "6,,,2,". A deck with no filled field is rejoined
	/// unchanged.
	/// </summary>
	private string checkLeaderIsExist(string newDeckList){
		string[] idList = newDeckList.Split (new Char[] {','});
		bool isCompleted = false;
		if (idList [0] == string.Empty) {
			Debug.Log ("リーダー外された");
			newDeckList = string.Empty;
			for (int i = 0; i < idList.Length; i++) {
				if (idList [i] != string.Empty && isCompleted == false) {
					isCompleted = true;
					idList [0] = idList [i];
					idList [i] = string.Empty;
					break;
				}
			}
			for (int i = 0; i < idList.Length; i++) {
				newDeckList += idList [i];
				if (i != idList.Length - 1) {
					newDeckList += ",";
				}
			}
		}
		return newDeckList;
	}

	/// <summary>
	/// フレンズを外す処理
	/// </summary>
	public void partyRelease ()
	{
		//外さなあかんならをそれぞれ数え
		List<string> list = formatCharacterId (_deckList [DeckNo]);
		//現在のタブ以外のとき0,現在のタブが１のとき１
		int stopCount = 0;
		// Removal in deck 1 starts at slot 1, so its leader stays. Any other deck is emptied
		// completely, and if it was the active deck, deck 1 becomes active.
		if (DeckNo == 1) {
			stopCount = 1;
		}
		else if(DeckNo == UserData.trnUserBasic.activeDeckNo) {
			UserData.trnUserBasic.activeDeckNo = 1;
		}
		// Each filled slot is removed through changePartyCharacter with an empty replacement,
		// which also moves a new leader forward. initOrganization then redraws the five slots.
		for (int i = stopCount; i < list.Count; i++) {
			if (list [i] != string.Empty) {
				PartyData.ChangeSelectCharaId = list [i];
				Debug.Log ("ChangeStart");
				changePartyCharacter (DeckNo, string.Empty);
			}
		}
		initOrganization ();
	}

	/// <summary>
	/// デッキ情報を取得
	/// </summary>
	/// <returns>0,1,2</returns>
	public string getDeckData ()
	{
		// Joins decks 1 to Count with '|', for example "3,4,,,|,,,,", and records deck 1's first
		// field as the leader as a side effect. getLeaderCharacterId only reflects the most recent
		// call.
		string newDeckData = string.Empty;
		for (int i = 1; i <= _deckList.Count; i++) {
			if(i == 1){
				setLeaderCharacterId (_deckList [i]);
			}
			newDeckData += _deckList [i];
			if (i != _deckList.Count) {
				newDeckData += "|";
			}
		}
		Debug.Log ("newDeckData" + newDeckData);
		return newDeckData;
	}

	/// <summary>
	/// Writes the edited deck strings back into UserData.trnUserDeck; Awake copied them in the
	/// other direction.
	/// </summary>
	public void setDeckData(){
		Debug.Log ("デッキ情報保存");
		for (int i = 1; i <= UserData.trnUserDeck.Count; i++) {
			UserData.trnUserDeck [i].characterIdList = _deckList [i];
		}
	}

	/// <summary>
	/// リーダーIDを取得する
	/// </summary>
	/// <returns>リーダーID</returns>
	public string getLeaderCharacterId ()
	{
		return _leaderCharaId;
	}
	private void setLeaderCharacterId (string deckStr)
	{
		string[] intDecks = deckStr.Split (new Char[] {','});
		_leaderCharaId = intDecks [0];
	}

	/// <summary>
	/// キャラクターIDを取得する
	/// </summary>
	/// <returns>渡したオブジェクトに貼り付いているキャラクターのID</returns>
	/// <param name="obj">キャラクター画像</param>
	public string getCharacterId (GameObject obj)
	{
		// Reverse lookup of a panel object in _charaManager. Blank and remove objects give an
		// empty id, as does an object that is not in the map.
		foreach (KeyValuePair<string, GameObject> kv in _charaManager) {
			if (kv.Value == obj) {
				string id = kv.Key.ToString ();
				// マスターデータ上に存在しないオブジェクトが返ってきていた時は以下の分岐に入る
				if (obj.name == BLANK_PANEL || obj.name == REMOVE_PANEL) {
					return string.Empty;
				}
				return id;
			}
		}
		return string.Empty;
	}
	/// <summary>
	/// お別れリストを空にする
	/// </summary>
	public void clearFarewellList ()
	{
		// Removes every chosen character from the local trnUserCharacter table, skipping ids that
		// are not in it, and then empties the selection.
		for(int i = 0;i<_farewellSelectList.Count;i++)
		{
			int farewellId = int.Parse (_farewellSelectList [i]);
			if(UserData.trnUserCharacter.ContainsKey(farewellId))
			{
				UserData.trnUserCharacter.Remove(farewellId);
			}
		}
		_farewellSelectList.Clear ();
	}

	/// <summary>
	/// お別れリストからキャラクターを削除する
	/// </summary>
	public void removeFarewellList (string charaId)
	{
		_farewellSelectList.Remove (charaId);
	}

	/// <summary>
	/// お別れリストにキャラクターを追加する
	/// </summary>
	public void addFarewellList (string charaId)
	{
		_farewellSelectList.Add (charaId);
	}

	/// <summary>
	/// お別れリストを渡す
	/// </summary>
	public List<string> getFarewellList ()
	{
		return _farewellSelectList;
	}

	/// <summary>
	/// お別れのデータを渡す
	/// </summary>
	public string getFarewellData ()
	{
		// Comma-joined selection, for example "12,40". The result is empty when nothing is chosen.
		string data = string.Empty;
		for (int i = 0; i < _farewellSelectList.Count; i++) {
			data += _farewellSelectList [i];
			if (i != _farewellSelectList.Count - 1) {
				data += ',';
			}
		}
		Debug.Log ("売却データ：" + data);
		return data;
	}

	/// <summary>
	/// お別れで獲得出来る経験値を算出する
	/// </summary>
	public int getFarewellStockEXP ()
	{
		// Adds up the master SalePrice for each chosen character's rarity. Two rarity-3 characters
		// give twice the SalePrice of rarity 3.
		int point = 0;
		for (int i = 0; i < _farewellSelectList.Count; i++) {
			int charaId = int.Parse (_farewellSelectList [i]);
			int mstId = UserData.trnUserCharacter [charaId].mstId;
			int rarity = MasterData.mstCharacter [mstId].Rarity;
			point += MasterData.mstCharacterRarity [rarity].SalePrice;
		}
		return point;
	}
	
	/// <summary>
	/// パネルタイプを変更する
	/// </summary>
	/// <param name="panelType"></param>
	public void changePanelInfo (PartyData.PanelInfoType panelType)
	{
		// Updates the info block of each built panel for the chosen view, walking the panels in
		// display order.
		if (_generateList.Count == 0) {
			return;
		}
		GameObject obj;
		int index = 0;
		// The loop bound grows by one for each listed id that has no panel yet, so the walk can
		// continue past unbuilt entries up to the end of the list.
		for (int i = 0; _charaManager.Count + index > i && _generateList.Count > i; i++) {
			if (_generateList [i] != BLANK_PANEL) {
				string charaId = _generateList [i];
				if (!_charaManager.ContainsKey (charaId)) {
					index++;
					continue;
				}
				int mstId = UserData.trnUserCharacter [int.Parse (charaId.ToString ())].mstId;
				int currentLevel = UserData.trnUserCharacter [int.Parse (charaId.ToString ())].lv;
				int maxLevel = 0;
				string levelText = string.Empty;
				int limitBreakCount = UserData.trnUserCharacter [int.Parse (charaId)].limitBreakCount;
				UILabel limitBreakLabel = _charaManager [charaId].transform.FindChild ("LimitBreakNum").GetComponent<UILabel> ();
				// The level text shows current level over the cap, with the cap in green markup
				// and a +N label after any limit break. For example, level 40 after one break to a
				// cap of 60 gives "40/[00ff00]60" and "+1".
				if (0 < limitBreakCount) {
					maxLevel = MasterData.mstCharacter [mstId].limitBreakStatus [limitBreakCount - 1].LimitBreakMaxLevel;
					levelText = currentLevel + "/[00ff00]" + maxLevel;
					limitBreakLabel.text = "+" + limitBreakCount.ToString ();
				} else {
					maxLevel = MasterData.mstCharacter [mstId].MaxLevel;
					levelText = currentLevel + "/" + maxLevel; 
					limitBreakLabel.text = string.Empty;
				}
				//StatusLabelのアクティブ
				switch (panelType) {
				case PartyData.PanelInfoType.STATUS:
					int equipAccessoryId = UserData.trnUserCharacter [int.Parse (charaId)].equipAccessoryId;
					CharacterStatus status = new CharacterStatus (int.Parse (charaId), equipAccessoryId);
					obj = _charaManager [charaId].transform.FindChild ("StatusLabel").gameObject;
					obj.SetActive (true);
					UILabel levelLabel = obj.transform.FindChild ("Level").transform.FindChild ("LevelText").GetComponent<UILabel> ();
					UILabel hpLabel = obj.transform.FindChild ("Hp").transform.FindChild ("HpText").GetComponent<UILabel> ();
					UILabel attackLabel = obj.transform.FindChild ("Atk").transform.FindChild ("AtkText").GetComponent<UILabel> ();
					int hp = status.hp;
					int attack = status.attack;
					// In Change with a swap target, HP and attack are coloured against the
					// target's stored values: yellow when this panel's value is higher, cyan when
					// lower and white when equal.
					if (PartyData.ChangeSelectCharaId != string.Empty && PartyData.Scene == "Change") {
						int changeCharaId = int.Parse (PartyData.ChangeSelectCharaId);
						int changeCharaHp = 0;
						int changeCharaAttack = 0;
						changeCharaHp = UserData.trnUserCharacter [changeCharaId].hp;
						changeCharaAttack = UserData.trnUserCharacter [changeCharaId].attack;
						if (changeCharaHp != hp) {
							if (changeCharaHp < hp) {
								hpLabel.color = Color.yellow;
							}
							else {
								hpLabel.color = Color.cyan;
							}
						} else {
							hpLabel.color = Color.white;
						}
						if (changeCharaAttack != attack) {
							if (changeCharaAttack < attack) {
								attackLabel.color = Color.yellow;
							}
							else {
								attackLabel.color = Color.cyan;
							}
						} else {
							attackLabel.color = Color.white;
						}

					}
					levelLabel.text = levelText;
					hpLabel.text = hp.ToString ();
					attackLabel.text = attack.ToString ();
					_charaManager [charaId].transform.FindChild ("SkillLabel").gameObject.SetActive (false);
					_charaManager [charaId].transform.FindChild ("EquipLabel").gameObject.SetActive (false);
					break;
				//SkillLabelのアクティブ
				case PartyData.PanelInfoType.SKILL:
					obj = _charaManager [charaId].transform.FindChild ("SkillLabel").gameObject;
					obj.SetActive (true);
					int mstSkillId = MasterData.mstCharacter [mstId].MstSkillId;
					UILabel skillNameLabel = obj.transform.FindChild ("SkillName").transform.GetComponent<UILabel> ();
					UILabel skillEffectLabel = obj.transform.FindChild ("SkillEffect").GetComponent<UILabel> ();
					// A skill id of 0 shows the placeholder text instead of a master lookup; the
					// equipment view handles an accessory id of 0 the same way.
					if (mstSkillId == 0) {
						skillNameLabel.text = "なし";
						skillEffectLabel.text = "なし";
					}
					else {
						string skillName = MasterData.mstSkill [mstSkillId].Name;
						skillNameLabel.text = skillName;
						string skillInfo = MasterData.mstSkill [mstSkillId].Info;
						skillEffectLabel.text = skillInfo;
					}
					_charaManager [charaId].transform.FindChild ("StatusLabel").gameObject.SetActive (false);
					_charaManager [charaId].transform.FindChild ("EquipLabel").gameObject.SetActive (false);
					break;
				//EquipLabelのアクティブ
				case PartyData.PanelInfoType.EQUIP:
					obj = _charaManager [charaId].transform.FindChild ("EquipLabel").gameObject;
					obj.SetActive (true);
					int trnAccessoryId = UserData.trnUserCharacter [int.Parse (charaId)].equipAccessoryId;
					UILabel accessoryNameLabel = obj.transform.FindChild ("AccessoryName").transform.GetComponent<UILabel> ();
					UILabel accessoryEffectLabel = obj.transform.FindChild ("AccessoryEffect").GetComponent<UILabel> ();
					if (trnAccessoryId == 0) {
						accessoryNameLabel.text = "なし";
						accessoryEffectLabel.text = "なし";
					}
					else {
						int accessoryMstId = UserData.trnUserAccessory [trnAccessoryId].mstId;
						string accessoryName = MasterData.mstAccessory [accessoryMstId].Name;
						accessoryNameLabel.text = accessoryName;
						string accessoryInfo = MasterData.mstAccessory [accessoryMstId].Info;
						accessoryEffectLabel.text = accessoryInfo;
					}
					_charaManager [charaId].transform.FindChild ("StatusLabel").gameObject.SetActive (false);
					_charaManager [charaId].transform.FindChild ("SkillLabel").gameObject.SetActive (false);
					break;
				default:
					break;
				}
			}
		}	
		// After the info blocks are updated, the corner icon of every built panel is switched to
		// match the same view.
		changeElementIcon (panelType);
	}

	/// <summary>
	/// エレメントアイコンを変更
	/// </summary>
	/// <param name="type">expansion value</param>
	private void changeElementIcon (PartyData.PanelInfoType type)
	{
		// STATUS shows the attack range icon. EQUIP shows the good-field terrain icon, loaded with
		// GoodField + 1 and cached under GoodField. SKILL shows the range icon or the group icon,
		// depending on GameSettings.UPDATES_FUNCTIAON.
		foreach (KeyValuePair<string, GameObject> kv in _charaManager) {
			GameObject obj = kv.Value;
			if (obj.transform.FindChild ("ElementIcon")) {
				UI2DSprite comp = obj.transform.FindChild ("ElementIcon").GetComponent<UI2DSprite> ();
				int mstId = UserData.trnUserCharacter [int.Parse (kv.Key)].mstId;
				switch (type) {
				case PartyData.PanelInfoType.STATUS:
					comp.sprite2D = Array.Find<Sprite> (_rangeIcons, delegate (Sprite sprite) {
						return sprite.name.Equals ("common_rng_" + MasterData.mstCharacter [mstId].AttackType);
					});
				break;
				case PartyData.PanelInfoType.EQUIP:
					if (!_fieldIcon.ContainsKey (MasterData.mstCharacter [mstId].GoodField)) {
						_fieldIcon [MasterData.mstCharacter [mstId].GoodField] = ResourceManager.loadSprite (ResourceManager.FileType.MAP_TERRAIN_ICON, MasterData.mstCharacter [mstId].GoodField + 1);
					}
					comp.sprite2D = _fieldIcon [MasterData.mstCharacter [mstId].GoodField];
					break;
				case PartyData.PanelInfoType.SKILL:
					if (GameSettings.UPDATES_FUNCTIAON) {
						comp.sprite2D = Array.Find<Sprite> (_rangeIcons, delegate (Sprite sprite) {
							return sprite.name.Equals ("common_rng_" + MasterData.mstCharacter [mstId].AttackType);
						});
					} else {
						if (!_groupIcon.ContainsKey (MasterData.mstCharacter [mstId].GroupId)) {
							_groupIcon [MasterData.mstCharacter [mstId].GroupId] = ResourceManager.loadSprite (ResourceManager.FileType.GROUP_ICON, MasterData.mstCharacter [mstId].GroupId);
						}
						comp.sprite2D = _groupIcon [MasterData.mstCharacter [mstId].GroupId];
					}
					break;
				}

			}
		}
	}
	/// <summary>
	/// 指定したキャラクターが生成リストに存在するか確認する
	/// </summary>
	/// <param name="charaId">Chara identifier.</param>
	public bool checkExistChara (int charaId)
	{
		// Linear search of the display list, comparing the id as a string.
		for (int i = 0; i < _generateList.Count; i++) {
			if (_generateList [i] == charaId.ToString ()) {
				return true;
			}			
		}
		return false;
	}

	public void saveNewCharaId ()
	{
		// Stores the last key in trnUserCharacter's enumeration order under "oldCharaId". At least
		// one owned character is needed for the index to be valid.
		List<int> idList = new List<int>(UserData.trnUserCharacter.Keys);
		int count = idList.Count;
		Debug.Log ("最後のID:" + idList [count - 1]);
		string key = "oldCharaId";
		PlayerPrefs.SetInt (key, idList [count - 1]);
	}
	/// <summary>
	/// 所持フレンズ数を取得し、更新する。
	/// </summary>
	public void updateCharaNum ()
	{
		UILabel numLabel = _CharacterNum.transform.FindChild ("Num").GetComponent<UILabel> ();
		UILabel numLabelL = _CharacterNumL.transform.FindChild ("Num").GetComponent<UILabel> ();
		UILabel maxLabel = _CharacterNum.transform.FindChild ("Max").GetComponent<UILabel> ();
		UILabel maxLabelL = _CharacterNumL.transform.FindChild ("Max").GetComponent<UILabel> ();
		// Both count layouts receive the owned count and the storage limit, so switching between
		// them needs no refresh.
		string allCharaNum = UserData.trnUserCharacter.Count.ToString ();
		string maxCharaNum = UserData.trnUserBasic.characterStorage.ToString ();
		numLabel.text = allCharaNum;
		numLabelL.text = allCharaNum;
		maxLabel.text = maxCharaNum;
		maxLabelL.text = maxCharaNum;
	}

	/// <summary>
	/// プレハブ生成処理（初回）
	/// </summary>
	private IEnumerator startPanelGenerate ()
	{
		GameObject UIRoot = GameObject.Find ("UI Root");
		GameObject ScrollView = GameObject.Find ("ScrollView/Character");
		// 初回はスクロールビューの除去リストを加味して表示用オブジェクトを生成する。
		int pos = _charaBeforePosX/SPRITE_SIZE;
		while (_gi < _generateList.Count) {
			// キャラクターIDを取得
			string charaId = _generateList [_gi];

			//パーティ編成以外は開始数より後ろのキャラクター数+8、より前の開始数-4のパネルは生成しない
			if(PartyData.Scene != "Organization" && charaId.ToString() != PartyData.ChangeSelectCharaId) {
				if (pos+8 < _gi) {
					break;
				}
				if (pos-4 > _gi) {
					_gi++;
					continue;
				}
			}
				// BlankPanelをパーティにセットした場合は例外処理
			if (charaId == BLANK_PANEL) {
				// 生成処理
				string blankId = BLANK_PANEL + _gi.ToString();
				_charaManager [blankId] = NGUITools.AddChild (UIRoot, _blankPanel);
				_charaManager [blankId].name = BLANK_PANEL;
				_charaManager [blankId].tag = "PanelIndex" + _gi;
				_charaManager [blankId].GetComponent<UI2DSprite> ().sprite2D = _blankPanelBg;
				charaId = blankId;
			} else {
				int mstId = UserData.trnUserCharacter [int.Parse (charaId)].mstId;
				// キャラクター生成処理
				if(PartyData.Scene == "Organization"){
					// Organization panels sit directly under UI Root. In the other modes the swap
					// target also goes under UI Root so it stays fixed, the rest go under the
					// scroll view, and they drag it only when more than four panels are listed.
					_charaManager [charaId] = NGUITools.AddChild (UIRoot, _characterPanel);
					_charaManager [charaId].tag = "PanelIndex" + _gi;
				}else{
					//キャラクター生成処理
					if ("Organization" == PartyData.Scene || charaId.ToString () == PartyData.ChangeSelectCharaId) {
						_charaManager [charaId] = NGUITools.AddChild (UIRoot, _characterPanel);
					}
					else{
						_charaManager [charaId] = NGUITools.AddChild (ScrollView, _characterPanel);
					}
					if (4 < _generateList.Count) {
						_charaManager [charaId].AddComponent<UIDragScrollView> ();
					}
				}
				_charaManager [charaId].GetComponent<StatusPanelInit> ().setStartImage (_StatusPanelImage);
				_charaManager [charaId].name = "CharaPanel" + charaId;
			}
				
				//シーンによって生成した空間を変化させる。
				//ドラッグ可能にするものをスクロールビュー下に格納すればよい。
				
			Vector3 position = new Vector3 (NORMAL_CHARA_POS_X + (_gi * SPACE), CHARA_POS_Y, 0);
			_charaManager [charaId].transform.localPosition = position;

			_gi++;
			// Yielding after each panel spreads instantiation over frames instead of building the
			// whole list in one frame.
			yield return null;
		}

		// Once generation stops, images are filled across the whole list range.
		setCharaImage (0, _generateList.Count);

	}

	/// <summary>
	/// 表示中のキャラクター画像をセットする
	/// </summary>
	private void setCharaImage (int startDispPanel, int endDispPanel)
	{
		GameObject UIRoot = GameObject.Find ("UI Root");
		GameObject ScrollView = GameObject.Find ("ScrollView/Character");
		// 初回はスクロールビューの除去リストを加味して表示用オブジェクトを生成する。
		if (_loadedCharaImage.Count == 0) {
			for (int i = 0; i < _generateList.Count; i++) {
				string charaId = _generateList [i];
				if (charaId == BLANK_PANEL) {
					charaId += i;
				}
				_loadedCharaImage [charaId] = false;
			}
		}
		bool posFlg = false;
		bool generateFlg = false;
		for (int k = 0; k < _generateList.Count; k++) {
			// キャラクターIDを取得
			string charaId = _generateList [k];
			// Entries outside the given index range are skipped, except the swap target.
			if (charaId.ToString () != PartyData.ChangeSelectCharaId && (k < startDispPanel || endDispPanel < k)) {
				continue;
			}
			if (charaId == BLANK_PANEL) {
				charaId += k;
			}

			// 既にリストにあるか
			if (!_loadedCharaImage.ContainsKey (charaId)) {
				_loadedCharaImage [charaId] = false;
			} else if(_loadedCharaImage[charaId]){
				continue;
			}
			// 生成したオブジェクトリストにキャラクターがいない場合は生成
			if (!_charaManager.ContainsKey (charaId) && !generateFlg) {
					
					//もし一番最初に開くオブジェクトだったら作成
					if (charaId == BLANK_PANEL) {
						// 生成処理
						string blankId = BLANK_PANEL + k.ToString ();
						_charaManager [blankId] = NGUITools.AddChild (UIRoot, _blankPanel);
						_charaManager [blankId].name = BLANK_PANEL;
						_charaManager [blankId].tag = "PanelIndex" + k;
						_charaManager [blankId].GetComponent<UI2DSprite> ().sprite2D = _blankPanelBg;
						charaId = blankId;
					} else {
					// キャラクター生成処理
					if (PartyData.Scene == "Organization") {
						_charaManager [charaId] = NGUITools.AddChild (UIRoot, _characterPanel);
						_charaManager [charaId].tag = "PanelIndex" + k;
					}else {
						//キャラクター生成処理
						if ("Organization" == PartyData.Scene || charaId.ToString () == PartyData.ChangeSelectCharaId) {
							_charaManager [charaId] = NGUITools.AddChild (UIRoot, _characterPanel);
						}
						else{
							_charaManager [charaId] = NGUITools.AddChild (ScrollView, _characterPanel);
						}
						if (4 < _generateList.Count) {
							_charaManager [charaId].AddComponent<UIDragScrollView> ();
						}
					}
					_charaManager [charaId].GetComponent<StatusPanelInit> ().setStartImage (_StatusPanelImage);
					_charaManager [charaId].name = "CharaPanel" + charaId;
					}		
				//シーンによって生成した空間を変化させる。
				//ドラッグ可能にするものをスクロールビュー下に格納すればよい。
				Vector3 position = new Vector3 (NORMAL_CHARA_POS_X + (k * SPACE), CHARA_POS_Y, 0);
				_charaManager [charaId].transform.localPosition = position;
				_gi++;
				generateFlg = true;
			}
			if (!_charaManager.ContainsKey (charaId)) {
				continue;
			}
			GameObject charaObj = _charaManager [charaId];
			// Outside organization, panels lying left of -760 after subtracting the scroll offset
			// are skipped. Once a panel lies beyond LOAD_CHARA_POS_X, posFlg stops filling for the
			// rest of the call; with an offset of 0, index 5 sits at 381, which is past 380.
			if (PartyData.Scene != "Organization") {
				if (0 < k) {
					float fixPosX = -760f;
					Vector3 position = charaObj.transform.localPosition;
					if (fixPosX > position.x - _charaBeforePosX) {
						continue;
					}
				}
				float fixPosX2 = LOAD_CHARA_POS_X;
				Vector3 position2 = charaObj.transform.localPosition;
				if (fixPosX2 < position2.x - _charaBeforePosX) {
					posFlg = true;
				}
			}
			// When a panel has been created in this call and the right edge has been passed, the
			// loop ends.
			if (generateFlg && posFlg) {
				break;
			}
			// A panel that lacks its Mask, StatusBtn or StatusLabel child keeps its false load
			// flag and is retried on a later call.
			if (_generateList [k] != BLANK_PANEL && !posFlg) {
				int mstId = UserData.trnUserCharacter [int.Parse (charaId)].mstId;
				if (!charaObj.transform.FindChild ("Mask")) {
					continue;
				}
				if (!charaObj.transform.FindChild ("StatusBtn")) {
					continue;
				}
				if (!charaObj.transform.FindChild ("StatusLabel")) {
					continue;
				}
				//マスク
				charaObj.transform.FindChild ("Mask").gameObject.SetActive (true);
				//ステータス情報画面
				charaObj.transform.FindChild ("StatusBtn").gameObject.SetActive (true);
				charaObj.transform.FindChild ("StatusLabel").gameObject.SetActive (true);

				// Mode-specific icons, masks and buttons are applied first; the name and images
				// follow.
				sceneSetting (charaId.ToString (), mstId);
				//名前を格納
				string mstName = MasterData.mstCharacter [mstId].Name;
				charaObj.transform.FindChild ("NameLabel").GetComponent<UILabel> ().text = mstName;

				//土台db
				UI2DSprite panel = charaObj.GetComponent<UI2DSprite> ();
				UI2DSprite frame = charaObj.transform.FindChild ("Frame").GetComponent<UI2DSprite> ();
				UI2DSprite character = charaObj.transform.FindChild ("Character").GetComponent<UI2DSprite> ();
				int rarity = MasterData.mstCharacter [mstId].Rarity;
				int attackType = MasterData.mstCharacter [mstId].AttackType;
				int attribute = MasterData.mstCharacter [mstId].Attribute;
				//フレンズの性格と属性を入手し、基本情報に読み込ませる
				panel.sprite2D = _status_base [rarity] [attribute];
				//マスターの値からスプライトを取得し、画像を反映させる。
				if(!_charaImage.ContainsKey(mstId)){
					_charaImage[mstId] = ResourceManager.loadSprite (ResourceManager.FileType.CHARA_STATUS, mstId);
				}
				character.sprite2D = _charaImage[mstId];
				//基本情報を画像に反映させる。
				charaObj.GetComponent<UIButton> ().normalSprite2D = panel.sprite2D;
				//枠にもいれる
				int rarityState = rarity;
				if (rarity == 1) {
					rarityState += attribute * 10;
				}
				frame.sprite2D = _status_frame [rarityState];
				//星の数
				for (int j = 0; j < rarity; j++) {
					GameObject rarityObj = charaObj.transform.FindChild ("Rarity/rarity_" + j).gameObject;
					rarityObj.gameObject.SetActive (true);
					int itemLimitBreak = MasterData.mstCharacter[mstId].EventLimitBreakFlag;
					if(!_rarity.ContainsKey(itemLimitBreak)){
						_rarity[itemLimitBreak] = ResourceManager.loadSprite (ResourceManager.FileType.RARITY_32, itemLimitBreak);
					}
					rarityObj.GetComponent<UI2DSprite>().sprite2D = _rarity[itemLimitBreak];
				}
				//エレメントアイコン
				UI2DSprite elementIcon = charaObj.transform.FindChild ("ElementIcon").GetComponent<UI2DSprite> ();
				elementIcon.sprite2D = Array.Find<Sprite> (_rangeIcons, delegate (Sprite sprite) {
					return sprite.name.Equals ("common_rng_" + attackType);
				});
				// 特殊アイコンの付与
				int specificCount = MasterData.mstCharacter [mstId].specificVirtue.Count;
				// Only the first specific virtue gives the icon. It is found by id in the master
				// table and its sprite is cached under ResourceId.
				if (specificCount > 0) {
					foreach (var mst in MasterData.mstSpecificVirtue.Values) {
						if (mst.Id == MasterData.mstCharacter [mstId].specificVirtue [0].MstSpecificVirtueId) {
							UI2DSprite specIcon = charaObj.transform.FindChild ("Specific").GetComponent<UI2DSprite> ();
							if (!_specificIcon.ContainsKey (mst.ResourceId)) {
								_specificIcon [mst.ResourceId] = ResourceManager.loadSprite (ResourceManager.FileType.SPECIFIC_ICON, mst.ResourceId);
							}
							specIcon.sprite2D = _specificIcon [mst.ResourceId];
							specIcon.MakePixelPerfect ();
						}
					}
				}

				//情報パネルを変更する
				changePanelInfo (PartyData.PanelInfo);
				// Marking the entry as loaded stops later calls from filling it again until the
				// next reset.
				_loadedCharaImage [charaId] = true;
            }
		}
	}

	/// <summary>
	/// Parses the limit-break text file. The first line is the style string applied to mask labels,
	/// and each later line is one rule.
	/// </summary>
	public class LimitBreakTextData {
		public string _panelTextParams;
		public List<LimitBreakData> _limitBreakData = new List<LimitBreakData>();
		
		public LimitBreakTextData(string itemNumParamsText){
			LogHelper.Log("itemNumParamsText:"+itemNumParamsText);
			_limitBreakData.Clear();
			string[] itemNumLine = itemNumParamsText.Split ('\n');
			_panelTextParams = itemNumLine[0];
			for(int i = 1;itemNumLine.Length > i;i++){
				_limitBreakData.Add(new LimitBreakData(itemNumLine[i]));
			}
		}
		
		public class LimitBreakData {
			public string _actonLabel;
			public int _limitBreakItemType;
			public string _panelText;
			public string _panelPopupText;
			public Color _buttonColor;
			public string _buttonPopupText;
			
			/// <summary>
			/// Each rule line holds six comma-separated fields: action label, item type, panel
			/// text, popup text, button colour and button popup. Literal \n sequences become line
			/// breaks, and texts cannot contain commas. Fewer than six fields throws
			/// IndexOutOfRangeException, and a non-numeric second field throws FormatException.
			/// </summary>
			public LimitBreakData(string limitBreakParamsText){
				string[] splitText = limitBreakParamsText.Split (',');
				_actonLabel = splitText [0];
				_limitBreakItemType = int.Parse(splitText [1]);
				_panelText = splitText [2].Replace("\\n", "\n");
				_panelPopupText = splitText [3].Replace("\\n", "\n");
				_buttonColor = TextUtil.getColorFromText(splitText [4]);
				_buttonPopupText = splitText [5].Replace("\\n", "\n");
			}
		}		
	}
}
