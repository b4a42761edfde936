/*
 * Builds and drives an accessory list window from a newline-separated layout script, where each
 * line at a fixed PARAM_TYPE index sets one part: frame, scroll area, scroll bar, tabs, icon
 * markers, dialog texts, and, from CLASS_PARAM_OFFSET on, the class groups of each tab. Start
 * fills labels, runs initGameObject and then init, which rebuilds the scroll view for the selected
 * tab by filing each master accessory into a class group and ordering it by a sortable key string.
 * updateStatus compares owned accessory ids with the last-checked id per tab kept in PlayerPrefs
 * to show per-tab new counts, then saves the new checkpoint. Tab clicks reach changeTab, and both
 * remove handlers post an equip request and call updateStatus on success.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EquipAccessoryControl : MonoBehaviour
{
	/// <summary>
	/// Dialog texts read from the layout script by initGameObject; static with private setters, so
	/// other code can read them, and null until a window has initialized.
	/// </summary>
	public static string _equipedDialogText { get; private set; }
	public static string _equipedDialogButtonText { get; private set; }
	public static string _nocturnalDialogText { get; private set; }
	public static string _nocturnalDialogButtonText { get; private set; }
	public static string _fieldDialogText { get; private set; }
	public static string _fieldDialogButtonText { get; private set; }
	
	/// <summary>
	/// Selected tab key, the number parsed from a tab object's name; setTab sets it to the first
	/// tab and changeTab replaces it.
	/// </summary>
	private int _selectTab = 0;
	/// <summary>
	/// Frame margins set by setFrame; setScrollMargin and setScrollBar add onto them, so setFrame
	/// has to run first.
	/// </summary>
	private int _frameMarginLeft;
	private int _frameMarginTop;
	private int _frameMarginRight;
	private int _frameMarginBottom;
	/// <summary>
	/// Scroll view size and centre offset computed by setScrollMargin; setScrollBar, init and
	/// ResetScrollView all read them.
	/// </summary>
	private int _scrollViewWidth;
	private int _scrollViewHeight;
	private int _scrollViewX;
	private int _scrollViewY;
	[SerializeField]
	private GameObject _accessoryIcon;
	private Vector3 _equipIconPos;
	[SerializeField]
	private Transform[] _Frames;
	[SerializeField]
	private BoxCollider _scrollContainer;
	[SerializeField]
	private GameObject _scrollBarBase;
	[SerializeField]
	private CommonScrollBar _scrollBar;
	[SerializeField]
	private GameObject _scrollView;
	/// <summary>
	/// Filled in parallel by setTab: each tab object and its key string share an index, and the key
	/// is also the object's name.
	/// </summary>
	private List<GameObject> _tabList = new List<GameObject>();
	private List<string> _tabTypeList = new List<string>();
	/// <summary>
	/// Header sprites and item icons made by init; both lists are destroyed and cleared at the
	/// start of the next init.
	/// </summary>
	private List<GameObject> _classList = new List<GameObject>();
	private List<GameObject> _itemList = new List<GameObject>();
	/// <summary>
	/// Objects in this list are destroyed by ClearItems on every init.
	/// </summary>
	private List<GameObject> _listPanel = new List<GameObject>();
	
	/// <summary>
	/// Grid layout for items of headerless groups: origin, spacing per step and number of columns.
	/// </summary>
	private int _itemPosX;
	private int _itemPosY;
	private int _itemSpaceX;
	private int _itemSpaceY;
	private int _itemHorizontalNum;
	
	private Vector3 _itemNewIconPos;
	private Sprite _itemNewIconSprite;
	
	private ItemNumParams _itemNumParam;
	private ItemPlusParams _itemPlusParam;
	
	/// <summary>
	/// Tap cooldown shared by all instances because it is static; the remove handlers set it to
	/// GameSettings.TAP_COUNT and ignore taps while it is positive, and Update lowers it by one per
	/// frame.
	/// </summary>
	public static int _onPressCounter = 0;
	
	[SerializeField]
	private Transform _tabParent;
	[SerializeField]
	private GameObject _dialogParent;
	[SerializeField]
	private UI2DSprite _equipAllRemoveButton;
	[SerializeField]
	private UILabel _currentLabel;
	[SerializeField]
	private UILabel _maxLabel;
	[SerializeField]
	private BoxCollider _removeCollider;
	
	/// <summary>
	/// Each value is the line index of that setting in the layout script, so this order must match
	/// the file; CLASS_PARAM_OFFSET is the first of any number of class lines.
	/// </summary>
	private enum PARAM_TYPE
	{
		FRAME_MARGIN, SCROLL_MARGIN, SCROLL_BAR_PARAMS,
		TAB_PARAMS, TAB_LABEL_PARAMS, TAB_NEW_PARAMS,
		ALLREMOVE_BUTTON_PARAMS, ICON_NEW_PARAMS, NUM_PARAMS, PLUS_PARAMS,
		EQUIP_ICON_PARAMS, ITEM_PARAMS, EQUIPED_DIALOG_PARAMS,
		NOCTURNAL_DIALOG_PARAMS, FIELD_DIALOG_PARAMS, CLASS_PARAM_OFFSET
	}
	
	/// <summary>
	/// Class groups per tab key in file order; the key DUMMY_ACCESSORY (0) also serves as the
	/// catch-all tab for effect types that have no class line of their own.
	/// </summary>
	private Dictionary<int, List<ClassParams>> _classParams = new Dictionary<int, List<ClassParams>>();
	private const int DUMMY_ACCESSORY = 0;
	
	/// <summary>
	/// Size of one frame corner piece; setFrame subtracts it twice per axis to get the stretched
	/// edge lengths.
	/// </summary>
	private const int FRAME_SIZE = 32;
	private const int SOFTNESS_SIZE = 4;
	
	private void Update()
	{
		if(0 < _onPressCounter){
			_onPressCounter--;
		}
	}
	
	private void initGameObject()
	{
		// Each indexed read below throws if the script has fewer lines than the PARAM_TYPE index
		// it asks for.
		string[] allparamsText = ResourceManager.loadSenarioScript("party/equip/AccessoryListWindowData.txt").Split('\n');
		
		// --- フレームのはみ出し部分のマージンを指定
		setFrame(allparamsText[(int)PARAM_TYPE.FRAME_MARGIN]);
		// --- ドラッグ可能領域のマージンを指定
		setScrollMargin(allparamsText[(int)PARAM_TYPE.SCROLL_MARGIN]);
		// --- スクロールバーを指定
		setScrollBar(allparamsText[(int)PARAM_TYPE.SCROLL_BAR_PARAMS]);
		// ---　タブを設定
		setTab(allparamsText[(int)PARAM_TYPE.TAB_PARAMS],allparamsText[(int)PARAM_TYPE.TAB_LABEL_PARAMS]);
		// --- 新着表示を設定
		setTabNew(allparamsText[(int)PARAM_TYPE.TAB_NEW_PARAMS]);
		
		// --- 装備アイコンの新着マーク設定
		string[] newIconParams = allparamsText[(int)PARAM_TYPE.ICON_NEW_PARAMS].Split(' ');
		// Line format "x,y sprite": marker position, then sprite path.
		string[] newIconPos = newIconParams[0].Split(',');
		_itemNewIconPos = new Vector3(int.Parse(newIconPos[0]),int.Parse(newIconPos[1]),0);
		_itemNewIconSprite = ResourceManager.loadSprite(newIconParams[1]);
		
		// --- 解除ボタンを設定
		LayoutUtil.setupButton(_equipAllRemoveButton, null, allparamsText[(int)PARAM_TYPE.ALLREMOVE_BUTTON_PARAMS]);
		
		// --- アクセサリ個数の設定
		_itemNumParam = new ItemNumParams(allparamsText[(int)PARAM_TYPE.NUM_PARAMS]);
		
		// --- アクセサリの値+増減
		_itemPlusParam = new ItemPlusParams(allparamsText[(int)PARAM_TYPE.PLUS_PARAMS]);
		
		// --- 現在装備マーク位置
		string[] equipIconPos = allparamsText[(int)PARAM_TYPE.EQUIP_ICON_PARAMS].Split(',');
		_equipIconPos = new Vector3(int.Parse(equipIconPos[0]),int.Parse(equipIconPos[1]),0);
		
		// --- アイテムの配置
		string[] itemParams = allparamsText[(int)PARAM_TYPE.ITEM_PARAMS].Split(' ');
		// Line format "x,y dx,dy columns"; with "10,-20 100,-120 4" the fifth item (count 4) lands
		// at column 4%4=0, row 4/4=1, so at (10, -140).
		string[] itemPos = itemParams[0].Split(',');
		string[] itemSapce = itemParams[1].Split(',');
		_itemPosX = int.Parse(itemPos[0]);
		_itemPosY = int.Parse(itemPos[1]);
		_itemSpaceX = int.Parse(itemSapce[0]);
		_itemSpaceY = int.Parse(itemSapce[1]);
		_itemHorizontalNum = int.Parse(itemParams[2]);
		
		// --- 装備中のダイアログ
		string[] equipedDialogParams = allparamsText[(int)PARAM_TYPE.EQUIPED_DIALOG_PARAMS].Split(' ');
		// Fields are split on spaces, so the dialog text and its button text must each be one
		// token without spaces.
		_equipedDialogText = equipedDialogParams[0];
		_equipedDialogButtonText = equipedDialogParams[1];

		// --- 深夜値引きのダイアログ
		string[] nocturnalDialogParams = allparamsText[(int)PARAM_TYPE.NOCTURNAL_DIALOG_PARAMS].Split(' ');
		_nocturnalDialogText = nocturnalDialogParams[0];
		_nocturnalDialogButtonText = nocturnalDialogParams[1];
		
		// --- フィールドボーナス中のダイアログ
		string[] fitresultDialogParams = allparamsText[(int)PARAM_TYPE.FIELD_DIALOG_PARAMS].Split(' ');
		_fieldDialogText = fitresultDialogParams[0];
		_fieldDialogButtonText = fitresultDialogParams[1];
		
		// --- クラス対象効果のパラメータを設定
		_classParams.Clear();
		// Every remaining line is a class line; setClassParam skips a tab key it already has, so
		// the first line for a tab wins.
		for(int paramNo = (int)PARAM_TYPE.CLASS_PARAM_OFFSET; allparamsText.Length > paramNo; paramNo++){
			setClassParam(allparamsText[paramNo]);
		}
		
		GameObject topGo = new GameObject("top");
		topGo.transform.SetParent(_scrollView.transform);
		UI2DSprite topUISprite = topGo.AddComponent<UI2DSprite>();
		topUISprite.SetRect(0,0,2 ,2);
		// Places a 2x2 sprite near the top edge of the scroll view; for a height of 400 it sits at
		// (400-2)/2-4 = 195.
		topGo.transform.localPosition = new Vector3(0, (_scrollViewHeight -2)/2 - 4);
	}
	
	private void Start()
	{
		//↓装備アクセサリ数   ←  これはリスト数ではなく、UserData.trnUserAccessoryの数にすること！
		_currentLabel.text = UserData.trnUserAccessory.Count.ToString();
		_maxLabel.text = UserData.trnUserBasic.accessoryStorage.ToString();
		// initGameObject must come before init, which reads the tabs, class groups and layout
		// values it fills.
		initGameObject();
		
		init();
	}
	
	public void changeTab(GameObject obj)
	{
		// Tab objects are named with their numeric key, so the name is parsed back; choosing the
		// tab already selected does nothing and plays no sound.
		string tab = obj.name;
		int nextTab = int.Parse(tab);
		if(_selectTab != nextTab){
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			_selectTab = nextTab;
			init();
		}
	}
	
	private void init()
	{
		ResetScrollView();
		ClearItems();
		
		// Only the selected tab's mask is hidden; the mask carries the tab's collider and button,
		// so the selected tab takes no clicks.
		for(int tabNo = 0; _tabList.Count > tabNo; tabNo++){
			string text = _tabList[tabNo].name;
			if(int.Parse(text)==_selectTab){
				_tabList[tabNo].transform.FindChild("mask").gameObject.SetActive(false);
			}else{
				_tabList[tabNo].transform.FindChild("mask").gameObject.SetActive(true);
			}
		}
		
		for(int no = 0; _classList.Count > no; no++){
			GameObject.Destroy(_classList[no]);
		}
		
		for(int no = 0; _itemList.Count > no; no++){
			GameObject.Destroy(_itemList[no]);
		}
		
		_classList.Clear();
		_itemList.Clear();
		
		//クラス
		if(_classParams.ContainsKey(_selectTab)){
			for(int classNo = 0; _classParams[_selectTab].Count > classNo; classNo++){
				ClassParams classParam = _classParams[_selectTab][classNo];
				
				// Headerless groups get no header sprite; their items go into the shared grid
				// instead.
				if(false == classParam._isHeader){ continue; }
				
				// Rarity numbers count down over all groups, headerless ones included: with 3
				// groups, group 0 gets 3 and group 2 gets 1. For tab 5 it tries
				// "equip_rarity_5_3.png" first and falls back to "equip_rarity_3.png".
				int rarityNum = _classParams[_selectTab].Count - classNo;
				Sprite raritySprite = ResourceManager.loadSprite(string.Format("party/equip/equip_rarity_{0:0}_{1:0}.png", _selectTab, rarityNum));
				if(null == raritySprite){
					raritySprite = ResourceManager.loadSprite(string.Format("party/equip/equip_rarity_{0:0}.png", rarityNum));
				}
				GameObject classGo = new GameObject(string.Format("class_{0:0}", rarityNum));	
				classGo.transform.SetParent(_scrollView.transform);
				UI2DSprite classSprite = classGo.AddComponent<UI2DSprite>();
				classSprite.sprite2D = raritySprite;
				classSprite.MakePixelPerfect();
				classGo.transform.localPosition = new Vector3(classParam._headerPosX, classParam._headerPosY);
				
				_classList.Add(classGo);
			}
		}
		
		//ソートリスト
		Dictionary<int, SortedList<string, int>> sortedList = new Dictionary<int, SortedList<string, int>>();
		// --- マスターデータよりアイテムを配置する
		foreach(KeyValuePair<int, MstAccessory> row in MasterData.mstAccessory){
			// Effect type 0 is skipped; a type with no class line is moved to tab 0 when tab 0 has
			// class lines, and dropped otherwise.
			int type = row.Value.EffectType;
			if(type == DUMMY_ACCESSORY){ //ダミー装備 0を除外
				continue;
			}
			
			if(false == _classParams.ContainsKey(type)){
				if(false == _classParams.ContainsKey(DUMMY_ACCESSORY)){
					continue;
				}else{
					type = DUMMY_ACCESSORY;
				}
			}
			
			if(_selectTab != type){ continue; }
			
			int value = row.Value.EffectValue;
			// returnClassNo is the matching group, selectGroup the value group inside it,
			// selectValues the sort value within it; allClassNo remembers a "*" group used only
			// when nothing else matched.
			int returnClassNo = -1;
			int selectGroup = -1;
			int selectValues = -1;
			int allClassNo = -1;
			
			// A break leaves only the inner loop, so every group is checked and the last matching
			// group is the one kept.
			for(int classNo = 0; _classParams[_selectTab].Count > classNo; classNo++){
				ClassParams classParam = _classParams[_selectTab][classNo];
				
				for(int selectNo = 0; classParam._selectValues.Count > selectNo; selectNo++){
					// A one-element value group is either an exact effect value or SELECT_ALL
					// (-1).
					if(1 == classParam._selectValues[selectNo].Count){
						if(value == classParam._selectValues[selectNo][0]){
							returnClassNo = classNo;
							selectGroup = selectNo;
							
							selectValues = 0;
							break;
						}else if(-1 == classParam._selectValues[selectNo][0]){
							allClassNo = classNo;
						}
					}else if(2 == classParam._selectValues[selectNo].Count){
						// A "T-n" group stored as (-2, n) matches on the accessory's own effect
						// type, not the remapped one, so the catch-all tab 0 can split items by
						// type.
						if(-2 == classParam._selectValues[selectNo][0]){
							if(row.Value.EffectType == classParam._selectValues[selectNo][1]){
								returnClassNo = classNo;
								selectGroup = selectNo;
								
								selectValues = 0;
								break;
							}
						}else if(classParam._selectValues[selectNo][0] > classParam._selectValues[selectNo][1]){
							if(classParam._selectValues[selectNo][0] >= value && value >= classParam._selectValues[selectNo][1]){
								returnClassNo = classNo;
								selectGroup = selectNo;
								
								selectValues = classParam._selectValues[selectNo][0] - value;
								break;
							}
						}else{
							// An ascending range sorts by the value itself; ranges cannot hold
							// negative bounds because '-' is the separator.
							if(classParam._selectValues[selectNo][0] <= value && value <= classParam._selectValues[selectNo][1]){
								returnClassNo = classNo;
								selectGroup = selectNo;
								
								selectValues = value;
								break;
							}
						}
					}
				}
			}
			
			if(-1 == returnClassNo && -1 != allClassNo){
				returnClassNo = allClassNo;
				selectGroup = 0;
				selectValues = 0;
			}
			
			if(-1 == returnClassNo){
				continue;
			}
			if(false == sortedList.ContainsKey(returnClassNo)){
				sortedList[returnClassNo] = new SortedList<string, int>();
			}
			// Zero-padded key: two digits of group, ten of sort value, ten of id, so string order
			// equals numeric order; group 1, value 3, id 42 gives "01" + "0000000003" +
			// "0000000042".
			sortedList[returnClassNo][string.Format("{0:00}{1:0000000000}{2:0000000000}", selectGroup, selectValues, row.Value.Id)] = row.Value.Id;
		}
		
		//表示領域を超えているか
		float positionTop = 0;
		float positionBottom = 0;
		positionTop = _scrollViewHeight/2-4;
		
		int horizontalCount = 0;
		// horizontalCount runs across all headerless groups so they share one grid; verticalCount
		// restarts per group to stack a header group's items in one column.
		foreach(KeyValuePair<int, SortedList<string, int>> row in sortedList){
			int class1no = row.Key;
			int verticalCount = 0;
			ClassParams classParam = _classParams[_selectTab][class1no];
			
			foreach(KeyValuePair<string, int> firstRow in row.Value){
				int accessoryId = firstRow.Value;
				
				//配置
				GameObject itemGo = NGUITools.AddChild(_scrollView, _accessoryIcon);
				itemGo.name = accessoryId.ToString();
				
				// True when this item's effect value is listed among the group's plus values.
				bool pulsFlag = classParam._pulsValues.Contains(MasterData.mstAccessory[accessoryId].EffectValue);
				EquipAccessoryIcon itemIcon = itemGo.GetComponent<EquipAccessoryIcon>();
				// init returns the icon's extents, which the bounds check below adds to the icon's
				// y.
				RectOffset itemRect = itemIcon.init(accessoryId, _equipIconPos, _itemNewIconPos, _itemNewIconSprite, _itemNumParam, pulsFlag, _itemPlusParam, _dialogParent);
				
				int itemPositionX = 0;
				int itemPositionY = 0;
				if(false == classParam._isHeader){
					itemPositionX = _itemPosX + _itemSpaceX*(horizontalCount%_itemHorizontalNum);
					itemPositionY = _itemPosY + _itemSpaceY*(horizontalCount/_itemHorizontalNum);
					itemGo.transform.localPosition = new Vector3(itemPositionX, itemPositionY);
					horizontalCount++;
				}else{
					itemPositionX = classParam._headerPosX + classParam._itemPosX;
					itemPositionY = classParam._headerPosY + classParam._itemPosY + _itemSpaceY * verticalCount;
					itemGo.transform.localPosition = new Vector3(itemPositionX, itemPositionY);
				}
				_itemList.Add(itemGo);
				
				//位置チェック
				positionTop = System.Math.Max(positionTop, (itemPositionY + itemRect.top));
				positionBottom = System.Math.Min(positionBottom, (itemPositionY + itemRect.bottom));
				
				verticalCount++;
			}
		}
		
		//タッチパネル
		if(_itemList.Count > _itemHorizontalNum && _scrollViewHeight < positionTop - positionBottom){
			_scrollContainer.enabled = true;
			foreach(GameObject newItem in _itemList){
				newItem.AddComponent<UIDragScrollView>();
			}
			_scrollBarBase.SetActive(true);
			
			// The scroll bar locates its view by this hierarchy path, so the path must match the
			// scene.
			_scrollBar.setScrollViewPath("EquipListRoot/ScrollView");
			_scrollBar.settingScrollBar((int)(positionTop - positionBottom), (float)_scrollViewHeight);
		}else{
			_scrollContainer.enabled = false;
			_scrollBarBase.SetActive(false);
		}
		
		updateStatus();
	}
	
	public void updateStatus()
	{
		//タブ0はアクセサリーと共有できないので、aとbで別で集計している
		//データ数が多い恐れがあるので、装備箇所では全体数はカウントしない
		Dictionary<string, int> allEquipedAccessoryId = new Dictionary<string, int>();
		Dictionary<string, int> checkEquipedAccessoryId = new Dictionary<string, int>();
		// Saved format "tab:id|tab:id", such as "0:12|3:40", meaning tab 0 was last checked up to
		// id 12; a malformed entry makes int.Parse throw.
		string checkedEquipIdText = PlayerPrefs.GetString("EquipAccessoryLastCheck", string.Empty);
		// Starts at the selected tab's saved id and is raised to the highest owned id of that tab,
		// then stored, so viewing a tab marks all its items as seen.
		int savedEquipId = 0;
		if(0 < checkedEquipIdText.Length){
			string[] tabCheckRow = checkedEquipIdText.Split('|');
			for(int tabCheckRowNo = 0; tabCheckRow.Length > tabCheckRowNo; tabCheckRowNo++){
				string[] tabCheck = tabCheckRow[tabCheckRowNo].Split(':');
				string tab = tabCheck[0];
				int id = int.Parse(tabCheck[1]);
				allEquipedAccessoryId[tab] = id;
				if(_selectTab.ToString() == tab){
					savedEquipId = id;
				}
			}
		}
		
		foreach(KeyValuePair<int, TrnUserAccessory> row in UserData.trnUserAccessory){
			int mstId = row.Value.mstId;
			int type = MasterData.mstAccessory[mstId].EffectType;
			
			int effectType = MasterData.mstAccessory[mstId].EffectType;
			string tab = effectType.ToString();
			
			// Tab keys are the names from setTab; types with no tab are counted under "0" if that
			// tab exists, and skipped otherwise.
			if(false == _tabTypeList.Contains(tab)){
				if(false == _tabTypeList.Contains(DUMMY_ACCESSORY.ToString())){
					continue;
				}else{
					type = DUMMY_ACCESSORY;
					tab = DUMMY_ACCESSORY.ToString();
				}
			}
			
			// Only accessories with an id above the tab's saved id count as new.
			if(allEquipedAccessoryId.ContainsKey(tab) && allEquipedAccessoryId[tab] >= row.Value.id){ continue; }
			
			if(checkEquipedAccessoryId.ContainsKey(tab)){
				checkEquipedAccessoryId[tab]++;
			}else{
				checkEquipedAccessoryId[tab] = 1;
			}
			
			if(_selectTab == type && savedEquipId < row.Value.id){
				savedEquipId = row.Value.id;
			}
		}
		
		// Badges are computed before the checkpoint moves, so the selected tab still shows its
		// count on this call.
		for(int tabNo = 0; _tabList.Count > tabNo; tabNo++){
			string tab = _tabList[tabNo].name;
			if (checkEquipedAccessoryId.ContainsKey(tab) && 0 < checkEquipedAccessoryId[tab]){
				//新着数
				_tabList[tabNo].transform.FindChild("new").gameObject.SetActive(true);
				UILabel newLabel = _tabList[tabNo].transform.FindChild("new/num").GetComponent<UILabel>();
				newLabel.text = checkEquipedAccessoryId[tab] + "";
			}else{
				//タブの新着マークをOFF
				_tabList[tabNo].transform.FindChild("new").gameObject.SetActive(false);
			}
		}
		
		// A tab that was never checked starts from 0, so every owned item in it counts as new.
		if(false == allEquipedAccessoryId.ContainsKey(_selectTab.ToString())){
			allEquipedAccessoryId[_selectTab.ToString()] = 0;
		}
		for(int no = 0; _itemList.Count > no; no++){
			// Icons get the id saved before this call, since the entry is replaced right after.
			_itemList[no].GetComponent<EquipAccessoryIcon>().updateEquipSatus(allEquipedAccessoryId[_selectTab.ToString()]);
		}

		//最終確認時点を更新
		allEquipedAccessoryId[_selectTab.ToString()] = savedEquipId;
		
		// Rebuilds the "tab:id|tab:id" string from every known tab, not just the selected one.
		string checkRowText = string.Empty;
		foreach(KeyValuePair<string, int> row in allEquipedAccessoryId){
			string savedTab = row.Key;
			string savedTabId = row.Value.ToString();
			
			if (0 < checkRowText.Length){
				checkRowText += "|";
			}
			checkRowText += savedTab + ":" + savedTabId;
		}
		PlayerPrefs.SetString("EquipAccessoryLastCheck", checkRowText);
		// The remove button is on only when the selected character's equipped accessory id is an
		// owned accessory; the indexer throws if that character is missing.
		int equipId = UserData.trnUserCharacter[EquipControl.selectedCharacterId].equipAccessoryId;
		if(UserData.trnUserAccessory.ContainsKey(equipId)){
			changeRemoveButtonEnabled(true);
		} else {
			changeRemoveButtonEnabled(false);
		}
	}

	private void ClearItems()
	{
		//他のアクセサリーへ移動した時に消す
		foreach(GameObject go in _listPanel){
			GameObject.Destroy(go);
		}
		_listPanel.Clear();
	}

	private void ResetScrollView() {
		// Stops any running spring motion, then puts the view back at its start position and clip
		// offset so a new tab starts at the top.
		if (_scrollView.GetComponent<SpringPanel>()) {
			_scrollView.GetComponent<SpringPanel>().enabled=false;
		}
		_scrollView.transform.localPosition=new Vector3((float)_scrollViewX, (float)_scrollViewY, 0f);
		_scrollView.GetComponent<UIPanel>().clipOffset=Vector2.zero;
	}
	
	private void setFrame(string frameMarginText)
	{
		// Margins "left,top,right,bottom"; _Frames holds nine pieces in row order: three top,
		// three middle, three bottom, corners at the ends.
		string[] margin = frameMarginText.Split(',');
		_frameMarginLeft = int.Parse(margin[0]);
		_frameMarginTop = int.Parse(margin[1]);
		_frameMarginRight = int.Parse(margin[2]);
		_frameMarginBottom = int.Parse(margin[3]);
		
		// With a standard width of 640 and margins left 20, right 10, the edges stretch to
		// 640-20-10-64 = 546.
		int parentWidth = LayoutUtil.StandardWidth - _frameMarginLeft - _frameMarginRight - FRAME_SIZE - FRAME_SIZE;
		int parentHight = LayoutUtil.StandardHeight - _frameMarginTop - _frameMarginBottom - FRAME_SIZE - FRAME_SIZE;
		
		// Centre pieces shift by half the margin difference; with left 20 and right 10 the x is 5.
		// Y uses bottom minus top because y grows upward.
		int horizonWidth = (_frameMarginLeft - _frameMarginRight) / 2;
		int verticalHeight = (_frameMarginBottom - _frameMarginTop) / 2;
		
		// With width 640 and left margin 20, the left column centres at -320+16+20 = -284.
		int frameWidthLeft = - (LayoutUtil.StandardWidth / 2) + FRAME_SIZE / 2 + _frameMarginLeft;
		int frameHeightTop = (LayoutUtil.StandardHeight / 2) - FRAME_SIZE / 2 - _frameMarginTop;
		int frameWidthRight = (LayoutUtil.StandardWidth / 2) - FRAME_SIZE / 2 - _frameMarginRight;
		int frameHeightBottom = - (LayoutUtil.StandardHeight / 2) + FRAME_SIZE / 2 + _frameMarginBottom;
		
		_Frames[0].localPosition = new Vector3(frameWidthLeft, frameHeightTop);
		_Frames[1].localPosition = new Vector3(horizonWidth, frameHeightTop);
		_Frames[2].localPosition = new Vector3(frameWidthRight, frameHeightTop);
		_Frames[3].localPosition = new Vector3(frameWidthLeft, verticalHeight);
		_Frames[4].localPosition = new Vector3(horizonWidth, verticalHeight);
		_Frames[5].localPosition = new Vector3(frameWidthRight, verticalHeight);
		_Frames[6].localPosition = new Vector3(frameWidthLeft, frameHeightBottom);
		_Frames[7].localPosition = new Vector3(horizonWidth, frameHeightBottom);
		_Frames[8].localPosition = new Vector3(frameWidthRight, frameHeightBottom);
		
		_Frames[1].GetComponent<UIWidget>().width = parentWidth;
		_Frames[3].GetComponent<UIWidget>().height = parentHight;
		_Frames[4].GetComponent<UIWidget>().width = parentWidth;
		_Frames[4].GetComponent<UIWidget>().height = parentHight;
		_Frames[5].GetComponent<UIWidget>().height = parentHight;
		_Frames[7].GetComponent<UIWidget>().width = parentWidth;
	}
	
	private void setScrollMargin(string scrollViewMarginText)
	{
		// These margins are measured inside the frame margins, which are added here.
		string[] margin = scrollViewMarginText.Split(',');
		int left = int.Parse(margin[0]) + _frameMarginLeft;
		int top = int.Parse(margin[1]) + _frameMarginTop;
		int right = int.Parse(margin[2]) + _frameMarginRight;
		int bottom = int.Parse(margin[3]) + _frameMarginBottom;
		
		// With width 640, inner left 30 and right 10, the view is 600 wide and centred at x =
		// (30-10)/2 = 10.
		_scrollViewWidth = LayoutUtil.StandardWidth - left - right;
		_scrollViewHeight = LayoutUtil.StandardHeight - top - bottom;
		
		_scrollViewX = (left - right) / 2;
		_scrollViewY = (bottom - top) / 2;
		
		_scrollView.GetComponent<UIPanel> ().baseClipRegion=new Vector4 (0f, 0f, _scrollViewWidth, _scrollViewHeight);
		_scrollView.transform.localPosition=new Vector3((float)_scrollViewX, (float)_scrollViewY, 0f);
	}
	
	private void setScrollBar(string scrollBarParamText)
	{
		// Format "side,offsetX,offsetY"; side "L" or "R" sets the bar beside that frame edge,
		// anything else hides it; init later sets it active or not again by content height.
		string[] scrollBarParam = scrollBarParamText.Split(',');
		
		int offsetX = int.Parse(scrollBarParam[1]);
		int offsetY = int.Parse(scrollBarParam[2]);
		
		switch(scrollBarParam[0])
		{
			case "L":
				_scrollBarBase.SetActive(true);
				_scrollBarBase.transform.localPosition = new Vector3(-(LayoutUtil.StandardWidth / 2) + _frameMarginLeft + offsetX, _scrollViewY + offsetY);
				break;
			case "R":
				_scrollBarBase.SetActive(true);
				_scrollBarBase.transform.localPosition = new Vector3((LayoutUtil.StandardWidth / 2) - _frameMarginRight + offsetX, _scrollViewY + offsetY);
				break;
			default:
				_scrollBarBase.SetActive(false);
				break;
		}
		// 高さの初期値を設定
		_scrollBarBase.transform.FindChild("Base/Top").localPosition = new Vector3(0, _scrollViewHeight/2 - 4);
		_scrollBarBase.transform.FindChild("Base/Center").localPosition = new Vector3(0, 0);
		_scrollBarBase.transform.FindChild("Base/Bottom").localPosition = new Vector3(0, -_scrollViewHeight/2 + 4);
		_scrollBarBase.transform.FindChild("Base/Center").GetComponent<UI2DSprite>().height= _scrollViewHeight - 4;
	}
	
	private void setTab(string tabParamsText, string tabLabelParamsText)
	{
		// Drops any tabs from an earlier call so the lists only hold the tabs of this line.
		if(0 < _tabList.Count){
			for(int tabNo = 0; _tabList.Count > tabNo; tabNo++){
				GameObject.Destroy(_tabList[tabNo]);
			}
			_tabList.Clear();
		}
		_tabTypeList.Clear();
		
		// Format "x,y key:name,key:name,..."; a name cannot contain a space, comma or colon, and
		// each key must be a number because it is parsed back later.
		string[] allTabParams = tabParamsText.Split(' ');
		
		string[] tabPos = allTabParams[0].Split(',');
		int posX = int.Parse(tabPos[0]);	//開始位置
		int posY = int.Parse(tabPos[1]);
		
		string[] tabData = allTabParams[1].Split(',');
		
		Sprite tabSprite = ResourceManager.loadSprite("party/equip/equip_tab_win_acs2.png");
		Sprite tabMaskSprite = ResourceManager.loadSprite("party/equip/accessory_tab_mask.png");
		
		for(int tabDataNo = 0; tabData.Length > tabDataNo; tabDataNo ++){
			string[] tabText = tabData[tabDataNo].Split(':');
			string tabIndex = tabText[0];
			string tabName = tabText[1];
			
			GameObject tabGo = new GameObject(tabIndex);
			GameObject tabMaskGo = new GameObject("mask");
			
			UI2DSprite tabUi2DSprite = tabGo.AddComponent<UI2DSprite>();
			tabUi2DSprite.depth = 1;
			tabUi2DSprite.sprite2D = tabSprite;
			
			UILabel tabUiLabel = tabGo.AddComponent<UILabel>();
			tabUiLabel.text = tabName;
			LayoutUtil.setupLabel(tabUiLabel, tabLabelParamsText);
			tabUiLabel.depth = tabUi2DSprite.depth + 1;
			
			UI2DSprite tabMaskUi2DSprite = tabMaskGo.AddComponent<UI2DSprite>();
			tabMaskUi2DSprite.depth = tabUi2DSprite.depth + 2;
			tabMaskUi2DSprite.sprite2D = tabMaskSprite;
			
			tabGo.transform.SetParent(_tabParent);
			tabGo.transform.localScale = new Vector3(1, 1, 1);
			
			tabMaskGo.AddComponent<BoxCollider>();
			tabMaskUi2DSprite.autoResizeBoxCollider = true;
			tabUi2DSprite.MakePixelPerfect();
			tabMaskUi2DSprite.MakePixelPerfect();
			
			tabMaskGo.transform.SetParent(tabGo.transform);
			tabMaskGo.transform.localScale = new Vector3(1, 1, 1);
			tabMaskGo.transform.localPosition = new Vector3(0, (tabUi2DSprite.height - tabMaskUi2DSprite.height) /2);
			
			//横位置
			if(0 < _tabList.Count){
				// Moves x by half the previous tab's width plus half this one, so tabs sit edge to
				// edge; tabDataNo-1 is the last tab added because the list grows once per loop.
				posX += (_tabList[tabDataNo - 1].GetComponent<UI2DSprite>().width + tabUi2DSprite.width) / 2;
			}
			tabGo.transform.localPosition = new Vector3(posX, posY);
			
			//ボタン
			UIButton btn = tabMaskGo.AddComponent<UIButton>();
			btn.defaultColor=Color.white;
			btn.disabledColor=Color.white;
			btn.hover=Color.white;
			btn.pressed=Color.white;
			// Binds changeTab by name and passes the tab object as its first parameter, which is
			// why changeTab reads the object's name.
			EventDelegate eventDelegate = new EventDelegate(this, "changeTab");
			EventDelegate.Parameter param = eventDelegate.parameters[0];
			param.obj=tabGo;
			(btn).GetComponent<UIButton>().onClick.Add(eventDelegate);

			_tabList.Add(tabGo);
			_tabTypeList.Add(tabIndex);
			
			// The first tab listed becomes the selected one, with its mask hidden.
			if(0 == tabDataNo){
				_selectTab = int.Parse(tabIndex);
				tabMaskGo.SetActive(false);
			}
		}
	}
	
	private void setTabNew(string tabNewParamsText)
	{
		//タブの新着マークを配置
		string[] tabNewParams = tabNewParamsText.Split(' ');
		string[] tabNewPos = tabNewParams[0].Split(',');
		int tabNewPosX = int.Parse(tabNewPos[0]);
		int tabNewPosY = int.Parse(tabNewPos[1]);

		string tabNewSpriteName = tabNewParams[1];
		
		string[] tabNewNumParams = tabNewParams[2].Split(',');
		int tabNewNumPosX = int.Parse(tabNewNumParams[0]);
		int tabNewNumPosY = int.Parse(tabNewNumParams[1]);
		int tabNewNumFontSize = int.Parse(tabNewParams[3]);
		Color tabNewNumColor = TextUtil.getColorFromText(tabNewParams[4]);
		string tabNewFontName = tabNewParams[5];
		GameObject tabNewNumObj = Resources.Load<GameObject>("Fonts/BMFonts/" + tabNewFontName);
		
		Sprite tabNewSprite = ResourceManager.loadSprite(tabNewSpriteName);
		
		for(int tabNo = 0; _tabList.Count > tabNo; tabNo++){
			// Named "new" and "num" because updateStatus finds them by the paths "new" and
			// "new/num"; hidden until updateStatus shows them.
			GameObject tabNewGo = new GameObject("new");
			tabNewGo.SetActive(false);
			GameObject tabNewNumGo = new GameObject("num");
			
			UI2DSprite tabNewUi2DSprite = tabNewGo.AddComponent<UI2DSprite>();
			tabNewUi2DSprite.depth = 102;
			tabNewUi2DSprite.sprite2D = tabNewSprite;
			tabNewUi2DSprite.MakePixelPerfect();
			
			UILabel tabNewUiLabel = tabNewNumGo.AddComponent<UILabel>();
			tabNewUiLabel.depth = 103;
			tabNewUiLabel.bitmapFont = tabNewNumObj.GetComponent<UIFont>();
			tabNewUiLabel.color = tabNewNumColor;
			tabNewUiLabel.fontSize = tabNewNumFontSize;
			tabNewUiLabel.width = tabNewNumFontSize;
			tabNewUiLabel.height = tabNewNumFontSize;
			
			tabNewGo.transform.SetParent(_tabList[tabNo].transform);
			tabNewGo.transform.localScale = new Vector3(1, 1, 1);
			tabNewGo.transform.localPosition = new Vector3(tabNewPosX, tabNewPosY, 0);
			
			tabNewNumGo.transform.SetParent(tabNewGo.transform);
			tabNewNumGo.transform.localScale = new Vector3(1, 1, 1);
			tabNewNumGo.transform.localPosition = new Vector3(tabNewNumPosX, tabNewNumPosY, 0);
		}
		
	}
	
	/// <summary>
	/// クラス対象効果のパラメータをセットする 
	/// </summary>
	private void setClassParam(string classParamText)
	{
		// Format "tab group group ...": a tab key followed by one token per class group, so no
		// group token may contain a space.
		string[] classData = classParamText.Split(' ');
		int tabIndex = int.Parse(classData[0]);
		if(_classParams.ContainsKey(tabIndex)){ return; }
		
		_classParams[tabIndex] = new List<ClassParams>();
		
		for(int classDataNo = 1; classData.Length > classDataNo; classDataNo ++){
			_classParams[tabIndex].Add(new ClassParams(classData[classDataNo]));
		}
	}
	
	public class ItemNumParams
	{
		public Vector3 _itemNumPos;
		public Sprite _itemNumSprite;
		public int _itemNumFontSize;
		public Color _itemNumFontColor;
		public GameObject _itemNumFontObject;
		
		public ItemNumParams(string itemNumParamsText)
		{
			// Format "x,y sprite size color font"; the font prefab is loaded from Resources under
			// Fonts/BMFonts.
			string[] allNumParam = itemNumParamsText.Split(' ');
			
			string[] itemNumPos = allNumParam[0].Split(',');
			_itemNumPos = new Vector3(int.Parse(itemNumPos[0]), int.Parse(itemNumPos[1]), 0);
			_itemNumSprite = ResourceManager.loadSprite(allNumParam[1]);
			_itemNumFontSize = int.Parse(allNumParam[2]);
			_itemNumFontColor = TextUtil.getColorFromText(allNumParam[3]);
			
			string itemNumFontName = allNumParam[4];
			_itemNumFontObject = Resources.Load<GameObject>("Fonts/BMFonts/" + itemNumFontName);
		}
	}
	
	public class ItemPlusParams
	{
		public Vector3 _itemPlusPos;
		public Sprite _itemPlusSprite;
		public int _itemPlusFontSize;
		public Color _itemPlusFontColor;
		public GameObject _itemPlusFontObject;
		
		public ItemPlusParams(string itemPlusParamsText)
		{
			// Same format as ItemNumParams: "x,y sprite size color font".
			string[] allNumParam = itemPlusParamsText.Split(' ');
			
			string[] itemPlusPos = allNumParam[0].Split(',');
			_itemPlusPos = new Vector3(int.Parse(itemPlusPos[0]), int.Parse(itemPlusPos[1]), 0);
			_itemPlusSprite = ResourceManager.loadSprite(allNumParam[1]);
			_itemPlusFontSize = int.Parse(allNumParam[2]);
			_itemPlusFontColor = TextUtil.getColorFromText(allNumParam[3]);
			
			string itemPlusFontName = allNumParam[4];
			_itemPlusFontObject = Resources.Load<GameObject>("Fonts/BMFonts/" + itemPlusFontName);
		}
	}

	public class ClassParams
	{
		public const int SELECT_ALL	= -1;
		public const int SELECT_TYPE = -2;
		public bool _isHeader = false;
		public int _headerPosX = 0;
		public int _headerPosY = 0;
		public int _itemPosX = 0;
		public int _itemPosY = 0;
		public List<List<int>> _selectValues = new List<List<int>>();
		public List<int> _pulsValues = new List<int>();
		
		public ClassParams(string classParam)
		{
			//装備表示位置
			string[] headerParams = classParam.Split(',');
			if("*" == headerParams[0] || "*" == headerParams[1]){
				_headerPosX = 0;
				_headerPosY = 0;
				_isHeader = false;
			}else{
				_headerPosX = int.Parse(headerParams[0]);
				_headerPosY = int.Parse(headerParams[1]);
				_isHeader = true;
			}
			
			//Group:抽出する値
			string[] selectValues = headerParams[2].Split('|');
			for(int selectNo = 0; selectValues.Length > selectNo; selectNo++){
				_selectValues.Add(new List<int>());
				if("*" == selectValues[selectNo]){
					_selectValues[selectNo].Add(SELECT_ALL);
					// A "*" group stops parsing, so any later groups in the same token are
					// ignored.
					break;
				}
				
				// "T" is stored as SELECT_TYPE, so "T-3" becomes (-2, 3); a group with three or
				// more parts matches nothing in init, which checks only one or two.
				string[] ranges = selectValues[selectNo].Split('-');
				for(int rangeNo = 0; ranges.Length > rangeNo; rangeNo++){
					if("T" == ranges[rangeNo]){
						_selectValues[selectNo].Add(SELECT_TYPE);
					}else{
						_selectValues[selectNo].Add(int.Parse(ranges[rangeNo]));
					}
				}
			}
			
			//プラス or マイナスなら
			string[] plusMinValues = headerParams[3].Split('|');
			for(int plusMinNo = 0; plusMinValues.Length > plusMinNo; plusMinNo++){
				_pulsValues.Add(int.Parse(plusMinValues[plusMinNo]));
			}

			//アクセサリーアイコン配置
			_itemPosX = int.Parse(headerParams[4]);
			_itemPosY = int.Parse(headerParams[5]);
		}
	}
	
	/// <summary>
	/// Ignored while the tap cooldown runs; sends accessory id 0 for the selected character and
	/// refreshes the status on success.
	/// </summary>
	public void  removeOnClick(GameObject obj){
		if (0 < _onPressCounter) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		SoundSwitchManager.playSE (SoundManager.SE.DONE);
		WWWKit.WWWClient client = new WWWKit.WWWClient(this);
		client.OnSuccess += delegate() {
			updateStatus();
		};
		client.AddData("character_id", EquipControl.selectedCharacterId.ToString());
		client.AddData("accessory_id", "0");
		client.postConnect(GameSettings.ApiType.EquipAccessory, true);
	}
	
	/// <summary>
	/// Sets the cooldown and asks for confirmation first; RemoveAllEquip is handed to the dialog as
	/// a callback, and the cooldown stays set even if the dialog is declined.
	/// </summary>
	public void  removeAllOnClick(GameObject obj){
		if (0 < _onPressCounter) {
			return;
		}
	    _onPressCounter = GameSettings.TAP_COUNT;
	    
	    SoundSwitchManager.playSE (SoundManager.SE.DONE);
	    
		CommonDialog.OpenFromText("すべてのキャラクターの装備を\n外してもよろしいですか？", "いいえ", "はい", null, RemoveAllEquip);
	}
	
	private void RemoveAllEquip() {
		// Character id 0 and accessory id 0 ask the server to unequip everyone; on success the
		// local copies are cleared for every character, so updateStatus then sees no equipped
		// accessory.
		WWWKit.WWWClient client = new WWWKit.WWWClient(this);
		client.AddData("character_id", "0");
		client.AddData("accessory_id", "0");
		client.OnSuccess += delegate() {
			//キャラクター情報のアクセサリー情報を外す
			foreach(int characterKey in UserData.trnUserCharacter.Keys) {
				UserData.trnUserCharacter[characterKey].equipAccessoryId = 0;
			}
			updateStatus();
		};
		client.postConnect(GameSettings.ApiType.EquipAccessory, true);
	}
	
	
	/// <summary>
	/// Turning the object off and on again after the change makes its components receive OnDisable
	/// and OnEnable once more.
	/// </summary>
	private void changeRemoveButtonEnabled(bool active) {
		_removeCollider.enabled = active;
		_removeCollider.gameObject.SetActive(false);
		_removeCollider.gameObject.SetActive(true);
	}
	
}
