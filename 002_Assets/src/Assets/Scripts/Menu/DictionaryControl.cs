/*
 * Drives a character dictionary screen: Start posts an album request, and its success handler
 * reads the saved tab index, then routes to initGoodField for field tabs and the 1000 tab, or to
 * initRare for tabs 100 and up. Both init methods rebuild _generateList in sorted order and put
 * owned ids into CharacterStatusSlideControl._slideList. They then call iconGenerate, whose
 * coroutine lays icons out in a six-column grid at one icon per frame. Each Update shows or hides
 * icons by comparing the current scroll window with the window from the previous frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WWWKit;
using System;

public class DictionaryControl : MonoBehaviour {
	private const int START_POS_X		= -372;
	private const int START_POS_Y		= 144;
	private const int SPACE_X			= 148;
	private const int SPACE_Y			= 134;
	private const int COLUMN			= 6;
	private const int SCROLL_BASE_SIZE	= 400;
	private const int WINDOW_SIZE		= 180;

	[SerializeField]	private UI2DSprite		_FieldCharacterNum;
	[SerializeField]	private GameObject		_Complete;
	[SerializeField]	private UILabel			_NowNum;
	[SerializeField]	private UILabel			_MaxNum;
	[SerializeField]	private UI2DSprite		_FieldName;
	/// <summary>
	/// Static, so its contents outlive this component; an id present here counts as owned, which
	/// decides gray versus active icons and the completion count.
	/// </summary>
	public				static List<int>		charaAlbumList = new List<int>();
	public				GameObject				_characterIcon;

	private	List<GameObject>		_iconList			= new List<GameObject>();
	private Sprite					_info_base_list_1;
	/// <summary>
	/// Icon index range shown last frame plus the icon count seen last frame; Update diffs against
	/// these, and each init resets them to zero.
	/// </summary>
	private int						_startDispPanel;
	private int						_endDispPanel;
	private int						_lastDispPanel;
	/// <summary>
	/// Handle to the running icon coroutine, kept so a tab switch can stop the previous run.
	/// </summary>
	private IEnumerator				_generateWork;
	private List<int>				_generateList		= new List<int>();
	private GameObject				UITabList;

	private void Awake () {
		UITabList = GameObject.Find("UITabList").gameObject;
	}
	

	/// <summary>
	/// 初期化処理
	/// </summary>
	private void Start () {
		WWWClient webAPI = new WWWClient(this);
		
		// API成功時
		webAPI.OnSuccess +=
		() => {
			// Must run before either init, because the icon coroutine assigns _info_base_list_1 to
			// every icon background.
			initResources();
			int selectField = 0;
			if(PlayerPrefs.HasKey("DictionaryTabIndex")) {
				selectField = PlayerPrefs.GetInt("DictionaryTabIndex");
			}
			UITabList.transform.FindChild("tab_" + selectField).transform.FindChild("mask").gameObject.SetActive(false);
			// Field tabs are 0 to 99 plus 1000, and everything else is treated as a rarity tab;
			// for example, a saved 102 goes to initRare and becomes rarity 3.
			if(selectField == 1000 || selectField < 100)
			{
				initGoodField(selectField);
			}
			else
			{
				initRare(selectField);
			}
			GameObject.Find("CharacterNum/NowNum").GetComponent<UILabel>().text = charaAlbumList.Count.ToString();
			// The max label here counts every master character, while the init methods later fill
			// _NowNum and _MaxNum with per-tab counts.
			GameObject.Find("CharacterNum/MaxNum").GetComponent<UILabel>().text = MasterData.mstCharacter.Count.ToString();
		};
		// 通信エラー時
		webAPI.OnNormalError += (NormalError normalError) => {
		};
		
		// アルバム情報から取得
		webAPI.postConnect(GameSettings.ApiType.CharacterAlbum, true);
	}

	/// <summary>
	/// リソースの設定
	/// </summary>
	private void initResources() {
		_info_base_list_1 = Resources.Load<Sprite>("AccessoryCatalogScene/info_base_list_1");
	}

	/// <summary>
	/// 属性によるキャラ情報作成
	/// </summary>
	public void initGoodField(int selectField) {
		Debug.Log("selectField:" + selectField);
		_startDispPanel = 0;
		_endDispPanel = 0;
		_lastDispPanel = 0;
		
		for(int i = 0; i < _iconList.Count; i ++) {
			Destroy(_iconList[i]);
		}
		_iconList.Clear();
		_generateList.Clear();
		
		for(int i = 0; i < GameSettings.getFieldNameCount(); i ++) {
			UITabList.transform.FindChild("tab_" + i).gameObject.SetActive(true);
			GameObject mask = UITabList.transform.FindChild("tab_" + i + "/mask").gameObject;
			
			mask.SetActive(true);
			if(selectField == i) {
				mask.SetActive(false);
			}
		}
		
		// Unless tab 1000 is the one selected, its mask is switched on; the tab loop above only
		// covers indexes below the field-name count.
		if(selectField != 1000) {
			int n = 1000;
			string str = "tab_" + n.ToString();
			if(UITabList.transform.FindChild(str))
				UITabList.transform.FindChild(str).FindChild("mask").gameObject.SetActive(true);
		}
		
		UITabList.transform.FindChild("tab_" + 1000).gameObject.SetActive(true);
		for(int i = 0; i < 5; i ++) {
			UITabList.transform.FindChild("tab_" + (i + 100)).gameObject.SetActive(false);
			GameObject mask = UITabList.transform.FindChild("tab_" + (i + 100) + "/mask").gameObject;
			mask.SetActive(true);
		}
		
		IDictionary dic = MasterData.mstCharacter; 
		// SortedList keeps the icon order stable; assigning by indexer instead of Add means an
		// identical key overwrites rather than throws.
		SortedList<string, int> slot = new SortedList<string, int>();
		CharacterStatusSlideControl._slideList.Clear();
		foreach(DictionaryEntry de in dic) {
			int id = (int)de.Key;
			// Tab 1000 keeps only characters whose tieUpFlg is nonzero, while the other tabs drop
			// tieUpFlg 1 and also require a matching GoodField.
			if(selectField == 1000) {
				if(MasterData.mstCharacter[id].tieUpFlg == 0) {
					continue;
				}
			} else {
				if(MasterData.mstCharacter[id].tieUpFlg == 1) {
					continue;
				}
				if(selectField != MasterData.mstCharacter[id].GoodField) {
					continue;
				}
			}
			
			if(selectField == 1000) {
				// Zero-padding makes string order equal numeric order, so id 42 becomes "00000042"
				// and sorts before id 100.
				string key = string.Format ("{0:00000000}", id);
				slot[key] = id;
			} else {
				// Sorts by name first, and the padded id after the tab keeps two characters with
				// the same name as separate keys.
				string key = string.Format("{0}\t{1:00000000}", MasterData.mstCharacter[id].Name, id);
				slot[key] = id;
			}
		}

		// _generateList and _slideList share the sorted order, but _slideList holds only owned
		// ids, as strings.
		foreach(KeyValuePair<string, int> pair in slot) {
			_generateList.Add(pair.Value);

			if(charaAlbumList.Contains(pair.Value)) {
				CharacterStatusSlideControl._slideList.Add(pair.Value.ToString());
			}
		}

		iconGenerate();
		
		// The completion badge shows when every listed character is owned, which includes a tab
		// with no characters at all (0 == 0).
		if(_generateList.Count == CharacterStatusSlideControl._slideList.Count) {
			_FieldCharacterNum.sprite2D = Resources.Load<Sprite>("CharacterDictionaryScene/info_num_base_2");
			_Complete.SetActive(true);
		} else {
			_FieldCharacterNum.sprite2D = Resources.Load<Sprite>("CharacterDictionaryScene/info_num_base_1");
			_Complete.SetActive(false);
		}

		_NowNum.text = CharacterStatusSlideControl._slideList.Count.ToString();
		
		_MaxNum.text = _generateList.Count.ToString();
		
		// "{0:0}" prints the integer as is, so tab 1000 loads info_num_list_1000.
		Sprite tabSprite = Resources.Load<Sprite>(string.Format("CharacterDictionaryScene/text/info_num_list_{0:0}", selectField));
		_FieldName.sprite2D = tabSprite;
	}
	/// <summary>
	/// レアリティによるキャラ情報作成
	/// </summary>
	public void initRare(int selectRare) {
		_startDispPanel = 0;
		_endDispPanel = 0;
		_lastDispPanel = 0;
		
		//１～５を取得
		int rare= selectRare - 100 + 1;
		Debug.Log("rare:" + rare);

		for(int i = 0; i < _iconList.Count; i ++) {
			Destroy(_iconList[i]);
		}
		_iconList.Clear();
		_generateList.Clear();
		for(int i = 0; i < 8; i ++) {
			UITabList.transform.FindChild("tab_" + i).gameObject.SetActive(false);
			GameObject mask = UITabList.transform.FindChild("tab_" + i + "/mask").gameObject;
			mask.SetActive(true);
		}
		UITabList.transform.FindChild("tab_" + 1000).gameObject.SetActive(false);
		for(int i = 0; i < 5; i ++) {
			//全属性の上にレア度のタブを常に表示させる
			UITabList.transform.FindChild("tab_" + (i + 100)).gameObject.SetActive(true);
			GameObject mask = UITabList.transform.FindChild("tab_" + (i + 100) + "/mask").gameObject;
			
			mask.SetActive(true);
			if(selectRare == 100+i) {
				mask.SetActive(false);
			}
		}
		
		IDictionary dic = MasterData.mstCharacter; 
		SortedList<string, int> slot = new SortedList<string, int>();
		CharacterStatusSlideControl._slideList.Clear();
		foreach(DictionaryEntry de in dic) {
			int id = (int)de.Key;
			if(MasterData.mstCharacter[id].Rarity != rare) {
				continue;
			}
			
			string key = string.Format("{0}\t{1:00000000}", MasterData.mstCharacter[id].Name, id);
			slot[key] = id;
		}
		
		foreach(KeyValuePair<string, int> pair in slot) {
			_generateList.Add(pair.Value);

			if(charaAlbumList.Contains(pair.Value)) {
				CharacterStatusSlideControl._slideList.Add(pair.Value.ToString());
			}
		}
		
		iconGenerate();
		
		if(_generateList.Count == CharacterStatusSlideControl._slideList.Count) {
			_FieldCharacterNum.sprite2D = Resources.Load<Sprite>("CharacterDictionaryScene/info_num_base_2");
			_Complete.SetActive(true);
		} else {
			_FieldCharacterNum.sprite2D = Resources.Load<Sprite>("CharacterDictionaryScene/info_num_base_1");
			_Complete.SetActive(false);
		}

		_NowNum.text = CharacterStatusSlideControl._slideList.Count.ToString();
		
		_MaxNum.text = _generateList.Count.ToString();
		
		Sprite tabSprite = Resources.Load<Sprite>(string.Format("CharacterDictionaryScene/text/info_num_list_{0:0}", selectRare));
		_FieldName.sprite2D = tabSprite;
	}
	/// <summary>
	/// アイコン作成処理の開始
	/// </summary>
	private void iconGenerate() {
		// Rounds the row count up: 13 icons give 12 / 6 + 1 = 3 rows, and an empty list still
		// gives 1 because -1 / 6 truncates to 0.
		initScroll((_generateList.Count - 1) / COLUMN + 1);
		// Without this stop, an earlier run would keep adding icons from a list that has just been
		// rebuilt.
		if(_generateWork != null) {
			StopCoroutine(_generateWork);
		}
		_generateWork = startIconGenerate();
		StartCoroutine(_generateWork);
	}

	/// <summary>
	/// アイコン作成処理
	/// </summary>
	/// <returns>The icon generate.</returns>
	IEnumerator startIconGenerate() {
		int spriteNum = (_generateList.Count - 1) / COLUMN + 1;
		int xIndex = 0;
		int yIndex = 0;
		GameObject parent = GameObject.Find("UI Root/ScrollView");
		// Disables the spring and zeroes the clip offset so the new list starts at the top without
		// the panel being animated back.
		if(parent.GetComponent<SpringPanel>()) {
			parent.GetComponent<SpringPanel>().enabled = false;
		}
		parent.transform.localPosition = new Vector3(0, -20, 0);
		parent.GetComponent<UIPanel>().clipOffset = Vector2.zero;

		// Per-run caches keyed by "attribute_rarity" (and by "flag_rarity" for the rare sprite),
		// so each combination is loaded only once.
		Dictionary<string, Sprite> CHARA_CIRCLE_FRAME = new Dictionary<string, Sprite>();
		Dictionary<string, Sprite> CHARA_CIRCLE_BASE = new Dictionary<string, Sprite>();
		Dictionary<string, Sprite> CHARA_CIRCLE_RARE = new Dictionary<string, Sprite>();
		
		for(int i = 0; i < _generateList.Count; i ++) {
			// Grid position: i = 7 gives xIndex 1 and yIndex 1, which is (-372 + 148, 144 - 134) =
			// (-224, 10).
			Vector3 pos = new Vector3(START_POS_X + SPACE_X * xIndex, START_POS_Y - SPACE_Y * yIndex, 0);

			GameObject icon = NGUITools.AddChild(parent, _characterIcon);
			icon.transform.localPosition = pos;


			// アイコン画像
			var iconSprite = icon.transform.FindChild("Icon").GetComponent<UI2DSprite>();
			iconSprite.sprite2D = ResourceManager.loadSprite
				(ResourceManager.FileType.CHARA_ICON, _generateList[i], true);

			int attribute					= MasterData.mstCharacter[_generateList[i]].Attribute;
			int rarity						= MasterData.mstCharacter[_generateList[i]].Rarity;
			int eventLimitBreakFlag			= MasterData.mstCharacter[_generateList[i]].EventLimitBreakFlag;
			string fileName	= string.Format("{0}_{1}", attribute, rarity);
			if (!CHARA_CIRCLE_FRAME.ContainsKey(fileName)) {
				CHARA_CIRCLE_FRAME[fileName] = ResourceManager.loadSprite
					(ResourceManager.FileType.CHARA_CIRCLE_FRAME, attribute, rarity, true);
			}
			
			if (!CHARA_CIRCLE_BASE.ContainsKey(fileName)) {
				CHARA_CIRCLE_BASE[fileName]	 = ResourceManager.loadSprite
					(ResourceManager.FileType.CHARA_CIRCLE_BASE, attribute, rarity, true);
			}

			// サークル画像
			var surcleSprite = icon.transform.FindChild("Surcle").GetComponent<UI2DSprite>();
			var attributeSprite = icon.transform.FindChild("Attribute").GetComponent<UI2DSprite>();
			var nameLabel = icon.transform.FindChild("Name").GetComponent<UILabel>();
			surcleSprite.sprite2D = CHARA_CIRCLE_FRAME[fileName];
			attributeSprite.sprite2D = CHARA_CIRCLE_BASE[fileName];
			// 名称表示
			nameLabel.text = MasterData.mstCharacter[_generateList[i]].Name;
			
			fileName	= string.Format("{0}_{1}", eventLimitBreakFlag, rarity);
			if (!CHARA_CIRCLE_RARE.ContainsKey(fileName)) {
				CHARA_CIRCLE_RARE[fileName]  = ResourceManager.loadSprite
					(ResourceManager.FileType.CHARA_CIRCLE_RARE, eventLimitBreakFlag, rarity, true);
			}
			var rareSprite = icon.transform.FindChild("Rare").GetComponent<UI2DSprite>();
			rareSprite.sprite2D = CHARA_CIRCLE_RARE[fileName];
			
			icon.name = _generateList[i].ToString();
			icon.GetComponent<UI2DSprite>().sprite2D = _info_base_list_1;
			if(charaAlbumList.Contains(_generateList[i])) {
				icon.AddComponent<DictionaryIcon>();
				// Drag scrolling is added only above three rows, the same threshold initScroll
				// uses to show the scroll bar.
				if(3 < spriteNum) {
					icon.AddComponent<UIDragScrollView>();
				}
			} else {
				icon.GetComponent<UI2DSprite>().color = Color.gray;
				iconSprite.color = Color.gray;
				surcleSprite.color = Color.gray;
				attributeSprite.color = Color.gray;
				rareSprite.color = Color.gray;
			}
			
			_iconList.Add(icon);
			
			xIndex ++;
			if(xIndex == COLUMN) {
				xIndex = 0;
				yIndex ++;
			}
			// Creating one icon per frame spreads the instantiation cost across frames; Update
			// meanwhile sees _iconList growing.
			yield return null;
		}
	}
	/// <summary>
	/// スクロール初期化
	/// </summary>
	/// <param name="spriteNum">_COLUMN本ずつ並べられたスプライトの行数</param>
	private void initScroll(int spriteNum) {
		//スクロールバーを表示させるかの判定処理
		if(3 < spriteNum) {
			// More than three rows cannot fit the window, so the scroll bar container is shown
			// only then.
			GameObject.Find("UI Root").transform.FindChild("Container").gameObject.SetActive(true);
		}
		else {
			GameObject.Find("UI Root").transform.FindChild("Container").gameObject.SetActive(false);
		}
		
		GameObject.Find("ScrollBar/Bar").GetComponent<CommonScrollBar>().setScrollViewPath("UI Root/ScrollView");
		// Content height is rows × 134 - 20; for example, 4 rows give 516 against the 400 base
		// size.
		GameObject.Find("ScrollBar/Bar").GetComponent<CommonScrollBar>().settingScrollBar(spriteNum * SPACE_Y - 20, SCROLL_BASE_SIZE);
	}
	
	private void OnApplicationQuit() {
		if(PlayerPrefs.HasKey("DictionaryTabIndex")) {
			// Removing the key makes the next launch open on tab 0.
			PlayerPrefs.DeleteKey("DictionaryTabIndex");
		}
	}
	
	/// <summary>
	/// Update()
	/// </summary>
	private void Update () {
		float clipPanelPosY = GameObject.Find("ScrollView").GetComponent<UIPanel>().clipOffset.y;
		// clipOffset.y goes negative as the list scrolls down; for example, y = -700 gives row 700
		// / 134 = 5.
		int clipPanelIdxY = (int)(-clipPanelPosY) / SPACE_Y;

		int iconCount = _iconList.Count;
		// Keeps three rows above and seven below active; at row 5 that is start index 12 and end
		// index min(count, 12) × 6.
		int startPanel = Math.Max(0, clipPanelIdxY - 3) * COLUMN;
		int endPanel = Math.Min(iconCount, clipPanelIdxY + 7) * COLUMN;

		// Right after a reset, the old end is seeded from the new one so the end loop below has
		// nothing to toggle on that first frame.
		if(_endDispPanel == 0) {
			_endDispPanel = endPanel;
		}

		// Icons between the old and new start index are activated when the start moved up and
		// deactivated when it moved down.
		for(int i = Math.Min(_startDispPanel, startPanel); i < Math.Max(_startDispPanel, startPanel); i ++) {
			if (_iconList.Count > i)
			_iconList[i].SetActive(_startDispPanel > startPanel);
		}

		// The same diff for the end index: a larger end activates the icons in between, and a
		// smaller end hides them.
		for(int i = Math.Min(_endDispPanel, endPanel); i < Math.Max(_endDispPanel, endPanel); i ++) {
			if (_iconList.Count > i)
			_iconList[i].SetActive(_endDispPanel < endPanel);
		}

		// Starting at last frame's count means only icons created since then beyond the window are
		// hidden as the coroutine adds them.
		for(int i = Math.Max(Math.Max(endPanel, _endDispPanel), _lastDispPanel); i < iconCount; i ++) {
			if (_iconList.Count > i)
			_iconList[i].SetActive(false);
		}

		_startDispPanel = startPanel;
		_endDispPanel = endPanel;
		_lastDispPanel = iconCount;
	}
}
