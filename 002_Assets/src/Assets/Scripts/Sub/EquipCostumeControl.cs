/*
 * Builds and runs the costume list screen of the equipment menu. Start reads a newline-separated
 * parameter text whose lines are indexed by PARAM_TYPE, and the set* helpers lay out the frame,
 * scroll view, scroll bar and tabs from those lines. The screen then either requests the shop
 * lineup from the server or goes straight to init. init fills the scroll view with one
 * EquipCostumePanel per costume colour variation of the selected tab. updateStatus refreshes the
 * "new" badges and the panel states from a last-checked costume id per tab kept in PlayerPrefs.
 * Tab presses, the remove-all button and server callbacks all end in init or updateStatus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using WWWKit;
//using DialogUtil;

//============================================================
/// <summary>
/// 装備 衣装一覧画面制御
/// </summary>
//============================================================
public class EquipCostumeControl : MonoBehaviour
{
	/// <summary>追加パラメタ種別</summary>
	private enum PARAM_TYPE
	{
		/// <summary>
		/// Each member is the zero-based line index of one entry in the parameter text split by
		/// newline, so the member order must match the line order of that text.
		/// </summary>
		FRAME_MARGIN = 0,
		SCROLL_MARGIN,
		SCROLL_BAR_PARAMS,
		TAB_PARAMS,
		TAB_LABEL_PARAMS,
		TAB_NEW_PARAMS,
		PANEL_PARAMS,
		COSUTUME_ICON_PARAM,
		SIZE_PARAMS,
		BUTTON_PARAMS,
		ALLREMOVE_BUTTON_PARAMS,
		REMOVE_BUTTON_PARAMS,
		SET_BUTTON_PARAMS,
		NONE_BUTTON_PARAMS,
		NAME_PARAMS,
		NO_HAVE_TEXTS,
		NO_HAVE_PARAMS,
		EXCHANGE_BUTTON_PARAMS,
		EXCHANGE_NG_BUTTON_PARAMS,
		EXCHANGE_NG_SIZE_BUTTON_PARAMS,
		EXCHANGE_NONE_BUTTON_PARAMS,
		EXCHANGE_NG_DIALOG_TEXT,
		EXCHANGE_NG_SIZE_DIALOG_TEXT,
		EXCHANGE_NONE_DIALOG_TEXT,
		SIZE_BASE_PARAMS,
		SIZE_ICON_S_PARAMS,
		SIZE_ICON_M_PARAMS,
		SIZE_ICON_L_PARAMS,
		/// <summary>
		/// Marks where the optional panel overlay lines begin: every line from this index to the
		/// end of the text is copied to _panelAddParamList.
		/// </summary>
		PANEL_ADD_OFFSET
	}
	
	/// <summary>
	/// Side length of one frame corner piece. setFrame uses it to inset the pieces and to shrink
	/// the stretched edges by two corners.
	/// </summary>
	private const int FRAME_SIZE = 32;
	
	private int _selectTab;
	/// <summary>
	/// Panels of the current tab, destroyed and rebuilt by ClearItems and init on every tab change.
	/// </summary>
	private List<GameObject> _panelList = new List<GameObject>();
	/// <summary>
	/// Divider icons placed between columns by init, kept here so ClearItems can destroy them
	/// together with the panels.
	/// </summary>
	private List<GameObject> _iconList = new List<GameObject>();
	/// <summary>
	/// Vertical clip offset last seen per tab id. changeTab saves it when leaving a tab, and
	/// ResetScrollView restores it when the tab is shown again.
	/// </summary>
	private Dictionary<int, float> _scrollPositionList = new Dictionary<int, float>();
	/// <summary>
	/// Message shown when a tab has no panels, keyed by tab id and filled from "tabId:text" pairs
	/// separated by commas.
	/// </summary>
	private Dictionary<int, string> _noHaveTextList = new Dictionary<int, string>();
	private int _frameMarginLeft;
	private int _frameMarginTop;
	private int _frameMarginRight;
	private int _frameMarginBottom;
	private int _scrollViewWidth;
	private int _scrollViewHeight;
	private int _scrollViewX;
	private int _scrollViewY;
	private int _panelPosX;
	private int _panelPosY;
	private int _panelSpaceX;
	private int _panelSpaceY;
	private int _panelHorizontalNum;
	private Sprite _equipIconSprite;
	private string _baseSizeParam;
	/// <summary>
	/// Raw parameter lines for extra sprites added to every panel. init treats each pair of
	/// consecutive lines as one size slot.
	/// </summary>
	private List<string> _panelAddParamList = new List<string>();
	private string _nameParam;
	/// <summary>
	/// Tab GameObjects are named by their tab type. changeTab and updateStatus parse that name back
	/// to an int, so it must stay numeric.
	/// </summary>
	private List<GameObject> _tabList = new List<GameObject>();
	/// <summary>
	/// Tab types as strings, in display order. A costume whose display group is not listed falls
	/// back to tab "0" when that tab exists and is otherwise hidden.
	/// </summary>
	private List<string> _tabTypeList = new List<string>();
	
	[SerializeField]
	private GameObject _costumePanel;
	
	/// <summary>
	/// Nine frame pieces in row-major order, top-left to bottom-right; setFrame positions all of
	/// them and stretches the edge and centre pieces.
	/// </summary>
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
	
	[SerializeField]
	private UI2DSprite _equipAllRemoveButton;

	[SerializeField]
	private Transform _tabParent;

	[SerializeField]
	private GameObject _dialogParent;

	[SerializeField]
	private UILabel _currentLabel;

	[SerializeField]
	private UILabel _maxLabel;

	[SerializeField]
	private UILabel _noHaveLabel;

	[SerializeField]
	private UI2DSprite _sizeBase;

	[SerializeField]
	private UI2DSprite _sizeIcon;

	[SerializeField]
	private CostumeInfoBalloon _balloon;

	private ButtonParams _equipRemoveButton;
	private ButtonParams _equipSetButton;
	private ButtonParams _equipNoneButton;

	/// <summary>ボタン種類列挙</summary>
	public enum BUTTON_TYPE
	{
		REMOVE = 0,
		SET,
		NONE
	}

	private string _exchangeButton;
	private string _exchangeNgButton;
	private string _exchangeNgSizeButton;
	private string _exchangeNoneButton;
	private string _exchangeNgDialogText;
	private string _exchangeNgSizeDialogText;
	private string _exchangeNoneDialogText;

	/// <summary>交換ボタン種類列挙</summary>
	public enum EXCHANGE_BUTTON_TYPE
	{
		OK = 0,
		NG,
		NG_SIZE,
		NONE
	}
	
	private CostumePanelParams _panelParam;

	/// <summary>
	/// Sprites and colour for an equip button, parsed from "type path labelType labelPath color".
	/// Type "IN" loads from Resources, "DL" goes through ResourceManager, and any other type leaves
	/// that sprite null.
	/// </summary>
	public class ButtonParams
	{
		public Sprite _buttonSprite;
		public Sprite _buttonLabelSprite;
		public Color _buttonColor;
		
		//------------------------------------------------------------
		/// <summary>
		/// ボタンのパラメタをtext解析 
		/// </summary>
		/// <param name="buttonParamsText">parameter text</param>
		//------------------------------------------------------------
		public ButtonParams(string buttonParamsText)
		{
			// Fields are separated by single spaces, so the text needs at least five fields or the
			// index reads throw.
			string[] paramsArray = buttonParamsText.Split(' ');
			
			string spriteType = paramsArray[0];
			string spritePath = paramsArray[1];
			switch (spriteType)
			{
			case "IN":
				_buttonSprite = Resources.Load<Sprite>(spritePath);
				break;
			case "DL":
				_buttonSprite = ResourceManager.loadSprite(spritePath);
				break;
			}
			
			string spriteLType = paramsArray[2];
			string spriteLPath = paramsArray[3];
			switch (spriteLType)
			{
			case "IN":
				_buttonLabelSprite = Resources.Load<Sprite>(spriteLPath);
				break;
			case "DL":
				_buttonLabelSprite = ResourceManager.loadSprite(spriteLPath);
				break;
			}
			
			_buttonColor = TextUtil.getColorFromText(paramsArray[4]);
		}
	}
	
	/// <summary>
	/// Shared layout for every costume panel, parsed once in initGameObject and passed to each
	/// EquipCostumePanel.init.
	/// </summary>
	public class CostumePanelParams
	{
		public Vector3 _itemIconPos;
		public Vector3 _newIconPos;
		public Vector3 _equipIconPos;
		
		public Vector3 _sNumPos;
		public Vector3 _mNumPos;
		public Vector3 _lNumPos;
		public GameObject _sizeFontObject;
		public Color _sizeFontColor;
		public int _sizeFontSize;
		
		public Vector3 _buttonPos;

		public Sprite _newIconSprite;
		
		public CostumePanelParams(string iconParamsText, string sizeParamsText, string buttonParamsText)
		{
			// Icon text is "x,y x,y x,y spritePath", giving the item icon, equip icon and new icon
			// positions followed by the new icon sprite.
			string[] iconParamsArray = iconParamsText.Split(' ');
			
			string[] itemIconParams = iconParamsArray[0].Split(',');
			_itemIconPos = new Vector3(int.Parse(itemIconParams[0]), int.Parse(itemIconParams[1]), 0.0f);
			string[] equipIconParams = iconParamsArray[1].Split(',');
			_equipIconPos = new Vector3(int.Parse(equipIconParams[0]), int.Parse(equipIconParams[1]), 0.0f);
			string[] newIconParams = iconParamsArray[2].Split(',');
			_newIconPos = new Vector3(int.Parse(newIconParams[0]), int.Parse(newIconParams[1]), 0.0f);

			_newIconSprite = ResourceManager.loadSprite(iconParamsArray[3]);

			// Size text is "x,y x,y x,y fontSize color fontName", giving the S, M and L number
			// positions and the bitmap font used to draw them.
			string[] sizeParamsArray = sizeParamsText.Split(' ');
			string[] sNumParams = sizeParamsArray[0].Split(',');
			_sNumPos = new Vector3(int.Parse(sNumParams[0]), int.Parse(sNumParams[1]), 0.0f);
			string[] mNumParams = sizeParamsArray[1].Split(',');
			_mNumPos = new Vector3(int.Parse(mNumParams[0]), int.Parse(mNumParams[1]), 0.0f);
			string[] lNumParams = sizeParamsArray[2].Split(',');
			_lNumPos = new Vector3(int.Parse(lNumParams[0]), int.Parse(lNumParams[1]), 0.0f);
			_sizeFontSize = int.Parse(sizeParamsArray[3]);
			_sizeFontColor = TextUtil.getColorFromText(sizeParamsArray[4]);
			string fontName = sizeParamsArray[5];
			_sizeFontObject = Resources.Load<GameObject>("Fonts/BMFonts/" + fontName);

			// Button text is a single "x,y" pair, split on commas rather than spaces.
			string[] buttonParamsArray = buttonParamsText.Split(',');
			_buttonPos = new Vector3(int.Parse(buttonParamsArray[0]), int.Parse(buttonParamsArray[1]), 0.0f);
		}
	}

	/// <summary>
	/// Shared tap cooldown across all instances. A handled press sets it to GameSettings.TAP_COUNT,
	/// and Update lowers it by one per frame, so further presses are ignored until it reaches zero.
	/// </summary>
	public static int _onPressCounter = 0;
	
	//------------------------------------------------------------
	/// <summary>
	/// アップデート
	/// </summary>
	//------------------------------------------------------------
	private void Update()
	{
		// ボタン押下
		if (0 < _onPressCounter)
		{
			_onPressCounter--;
		}
	}

	//------------------------------------------------------------
	/// <summary>
	/// ゲームオブジェクト初期化
	/// </summary>
	//------------------------------------------------------------
	private void initGameObject()
	{
		#region パラメタのテキスト読み込み

		// Every later line lookup uses a PARAM_TYPE index into this split, so a text with fewer
		// lines than those indexes throws here.
		string csvFilePath = "party/equip/CostumeListWindowData.txt";				//CSVファイルパス
		string structText = ResourceManager.loadSenarioScript(csvFilePath);			//csv読み込み
		string[] structArray = structText.Split('\n');								//行で分割

		#endregion

		// setFrame must run before setScrollMargin and setScrollBar because both add the frame
		// margins it stores. setTab must run before setTabNew, which attaches badges to the tabs
		// it creates.
		setFrame(structArray[(int)PARAM_TYPE.FRAME_MARGIN]);
		setScrollMargin(structArray[(int)PARAM_TYPE.SCROLL_MARGIN]);
		setScrollBar(structArray[(int)PARAM_TYPE.SCROLL_BAR_PARAMS]);
		setTab(structArray[(int)PARAM_TYPE.TAB_PARAMS], structArray[(int)PARAM_TYPE.TAB_LABEL_PARAMS]);
		setTabNew(structArray[(int)PARAM_TYPE.TAB_NEW_PARAMS]);

		// Panel line is "x,y spaceX,spaceY columns sizeParam": the grid origin, the step between
		// cells, the column count, and a comma-separated size string that init reads for panel
		// height and bottom.
		string[] panelArray = structArray[(int)PARAM_TYPE.PANEL_PARAMS].Split(' ');
		string[] panelPosParams =  panelArray[0].Split(',');
		_panelPosX = int.Parse(panelPosParams[0]);
		_panelPosY = int.Parse(panelPosParams[1]);
		string[] panelSpaceParams = panelArray[1].Split(',');
		_panelSpaceX = int.Parse(panelSpaceParams[0]);
		_panelSpaceY = int.Parse(panelSpaceParams[1]);
		_panelHorizontalNum = int.Parse(panelArray[2]);
		_baseSizeParam = panelArray[3];

		_panelParam = new CostumePanelParams(structArray[(int)PARAM_TYPE.COSUTUME_ICON_PARAM],
		                                     structArray[(int)PARAM_TYPE.SIZE_PARAMS],
		                                     structArray[(int)PARAM_TYPE.BUTTON_PARAMS]);

		_equipRemoveButton = new ButtonParams(structArray[(int)PARAM_TYPE.REMOVE_BUTTON_PARAMS]);
		_equipSetButton = new ButtonParams(structArray[(int)PARAM_TYPE.SET_BUTTON_PARAMS]);
		_equipNoneButton = new ButtonParams(structArray[(int)PARAM_TYPE.NONE_BUTTON_PARAMS]);
		_nameParam = structArray[(int)PARAM_TYPE.NAME_PARAMS];

		// Each entry is "tabId:text". A later entry with the same tab id overwrites an earlier
		// one.
		string[] notHaveMessages = structArray[(int)PARAM_TYPE.NO_HAVE_TEXTS].Split(',');
		for (int i = 0; i < notHaveMessages.Length; i++)
		{
			string[] message = notHaveMessages[i].Split(':');
			int tabId = int.Parse(message[0]);
			string text = message[1];
			_noHaveTextList[tabId] = text;
		}
		LayoutUtil.setupLabel(_noHaveLabel, structArray[(int)PARAM_TYPE.NO_HAVE_PARAMS], 1.0f, 1.0f);

		_exchangeButton = structArray[(int)PARAM_TYPE.EXCHANGE_BUTTON_PARAMS];
		_exchangeNgButton = structArray[(int)PARAM_TYPE.EXCHANGE_NG_BUTTON_PARAMS];
		_exchangeNgSizeButton = structArray[(int)PARAM_TYPE.EXCHANGE_NG_SIZE_BUTTON_PARAMS];
		_exchangeNoneButton = structArray[(int)PARAM_TYPE.EXCHANGE_NONE_BUTTON_PARAMS];
		_exchangeNgDialogText = structArray[(int)PARAM_TYPE.EXCHANGE_NG_DIALOG_TEXT];
		_exchangeNgSizeDialogText = structArray[(int)PARAM_TYPE.EXCHANGE_NG_SIZE_DIALOG_TEXT];
		_exchangeNoneDialogText = structArray[(int)PARAM_TYPE.EXCHANGE_NONE_DIALOG_TEXT];

		// Collects all remaining lines, so a trailing empty line from a final newline is added
		// too.
		for(int i = (int)PARAM_TYPE.PANEL_ADD_OFFSET; structArray.Length > i; i++)
		{
			_panelAddParamList.Add(structArray[i]);
		}

		LayoutUtil.setupButton(_equipAllRemoveButton, null, structArray[(int)PARAM_TYPE.ALLREMOVE_BUTTON_PARAMS]);

		LayoutUtil.setupSprite(_sizeBase, structArray[(int)PARAM_TYPE.SIZE_BASE_PARAMS]);
		// The size icon reflects the character chosen on the equip screen. A size value other than
		// small, medium or large leaves _sizeIcon unconfigured.
		int mstId = UserData.trnUserCharacter[EquipControl.selectedCharacterId].mstId;
		int size = MasterData.mstCharacter[mstId].Size;
		switch (size)
		{
		case (int)MstCharacter.CharacterSize.SMALL:LayoutUtil.setupSprite(_sizeIcon, structArray[(int)PARAM_TYPE.SIZE_ICON_S_PARAMS]);break;
		case (int)MstCharacter.CharacterSize.MEDIUM:LayoutUtil.setupSprite(_sizeIcon, structArray[(int)PARAM_TYPE.SIZE_ICON_M_PARAMS]);break;
		case (int)MstCharacter.CharacterSize.LARGE:LayoutUtil.setupSprite(_sizeIcon, structArray[(int)PARAM_TYPE.SIZE_ICON_L_PARAMS]);break;
		}
		_equipIconSprite = ResourceManager.loadSprite("party/equip/equip_now.png");
	}
	
	//------------------------------------------------------------
	/// <summary>
	/// 開始
	/// </summary>
	//------------------------------------------------------------
	private void Start()
	{
		// Shows the owned costume count against the storage limit.
		_currentLabel.text = UserData.trnUserCostume.Count.ToString();
		_maxLabel.text = UserData.trnUserBasic.costumeStorage.ToString();
		// initGameObject builds the tabs and sets _selectTab, so it must run before init is
		// reached by either branch below.
		initGameObject();
		//装備画面で何を選んだかをここで代入
		PartyData.SelectEquip = EquipButton.equipType.Costume;
		
		//ここでサーバーから情報を取得しにいく
		if (PartyData.equipPreScene != "ShopScene")
		{
			// Coming from any scene but the shop, the lineup is fetched first and init runs in its
			// success callback, because init reads ConnectData.shopLineupList for exchange prices.
			connectShopList();
		}
		else
		{
			// Returning from the shop reuses the lineup already held, and the previous-scene
			// marker is reset so the next entry fetches again.
			PartyData.equipPreScene = "EquipListScene";
			init();
		}
		
	}
	
	//装備解除ボタンのアクティブ設定
	private void setRemoveButtonActive(bool isActive)
	{
		// Greys out the remove-all button and disables its collider so it cannot be pressed while
		// inactive.
		if (isActive)
		{
			_equipAllRemoveButton.color = Color.white;
			_equipAllRemoveButton.GetComponent<BoxCollider>().enabled = true;
		}
		else
		{
			_equipAllRemoveButton.color = Color.gray;
			_equipAllRemoveButton.GetComponent<BoxCollider>().enabled = false;
		}
	}
	
	//============================================================
	/// <summary>
	/// タブ変更
	/// </summary>
	//============================================================
	public void changeTab(GameObject obj)
	{
		// Ignores the press while the shared cooldown is running.
		if (0 < _onPressCounter)
			return;
		_onPressCounter = GameSettings.TAP_COUNT;
		string objName = obj.name;
		// Tab objects are named by their numeric type in setTab, so the name parses to the tab id.
		int index = int.Parse(objName);
		if (_selectTab != index)
		{
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			// Saves the outgoing tab's scroll offset before _selectTab changes, so ResetScrollView
			// can restore it on return.
			_scrollPositionList[_selectTab] = _scrollView.GetComponent<UIPanel>().clipOffset.y;
			_selectTab = index;
			init();
		}
		// The balloon is stopped even when the same tab is pressed again.
		_balloon.stopBalloon();
	}

	//============================================================
	/// <summary>
	/// 初期化
	/// </summary>
	//============================================================
	private void init()
	{
		// Scroll position is restored before the panels are rebuilt, then the old panels and
		// dividers are destroyed.
		ResetScrollView();
		ClearItems();
		for (int i = 0; i < _tabList.Count; i++)
		{
			string tabName = _tabList[i].name;
			// The mask sprite covers unselected tabs and carries the click collider, so hiding it
			// marks the selected tab and stops it from being pressed again.
			if (int.Parse(tabName) == _selectTab) {
				_tabList[i].transform.FindChild("mask").gameObject.SetActive(false);
			} else {
				_tabList[i].transform.FindChild("mask").gameObject.SetActive(true);
			}
		}

		SortedList<string, int> sortedCostumeList = new SortedList<string, int>();
		foreach (KeyValuePair<int, MstCostume> pair in MasterData.mstCostume)
		{
			int displayGroup = pair.Value.DisplayGroup;;
			// Costumes from display groups that have no tab are moved to tab 0 when it exists, and
			// are skipped otherwise.
			if (!_tabTypeList.Contains(displayGroup.ToString()))
			{
				if (_tabTypeList.Contains("0")) {
					displayGroup = 0;
				} else {
					continue;
				}
			}
			if (_selectTab != displayGroup)
			{
				continue;
			}
			
			// Ids are zero-padded to ten digits so that string order equals numeric order; for
			// example 12 becomes "0000000012" and sorts after "0000000003".
			sortedCostumeList[string.Format("{0:0000000000}", pair.Value.Id)] = pair.Value.Id;
		}
		
		// Divider sprite placed between columns. It is distinct from _equipIconSprite, which is
		// passed to each panel.
		Sprite equipIconSprite = ResourceManager.loadSprite("party/equip/equip_icon_ctm.png");
		
		float maxPosY = 0.0f;
		float minPosY = 0.0f;
		int panelCount = 0;
		// Starts at the first row's y, so no divider is drawn until the second row begins.
		int beforePosY = _panelPosY;
		
		foreach(KeyValuePair<string, int> sortedPair in sortedCostumeList)
		{
			int mstCostumeId = sortedPair.Value;
			int payType = -1;
			int payId = -1;
			int price = 0;
			// Takes the first costume entry in the exchange shop with a matching id. Without a
			// match, pay type and pay id stay -1 and price stays 0.
			for (int i = 0; i < ConnectData.shopLineupList.exchangeShopList.Count; i++)
			{
				ExchangeShopList ecItem = ConnectData.shopLineupList.exchangeShopList[i];
				if (ecItem.itemType == (int)ShopData.ItemType.Costume && ecItem.id == mstCostumeId) 
				{
					payType = ecItem.payType;
					payId = ecItem.payId;
					price = ecItem.price;
					break ;
				}
			}

			// One panel is made per comma-separated variation, and only the number before ":" in
			// each entry is used.
			string[] dispCostumeList = MasterData.mstCostume[mstCostumeId].ColorVariation.Split(',');
			foreach (string dispStr in dispCostumeList) {
				string[] disp = dispStr.Split(':');
				int colorVariation = int.Parse(disp [0]);

				GameObject costumePanelObject = NGUITools.AddChild(_scrollView, _costumePanel);
				// The name joins the costume id and colour variation with an underscore.
				costumePanelObject.name = string.Format ("{0:00000}_{1:0}", mstCostumeId.ToString (), colorVariation.ToString ()) ;
				
				costumePanelObject.GetComponent<EquipCostumePanel> ().init (mstCostumeId, colorVariation, _panelParam, _equipIconSprite, _baseSizeParam, _dialogParent, this, _nameParam, _balloon, payType, payId, price);
				
				// Cells fill row by row. With 3 columns, panel 4 goes to column 4 % 3 = 1 and row
				// 4 / 3 = 1.
				int posx = _panelPosX + _panelSpaceX * (panelCount % _panelHorizontalNum);
				int posy = _panelPosY + _panelSpaceY * (panelCount / _panelHorizontalNum);
				costumePanelObject.transform.localPosition = new Vector3(posx, posy, 0.0f);
				
				for (int i = 0; i < _panelAddParamList.Count; i++) {

					GameObject addGameObject = new GameObject ("add");
					addGameObject.transform.SetParent (costumePanelObject.transform);
					
					UI2DSprite addSprite = addGameObject.AddComponent<UI2DSprite> ();
					LayoutUtil.setupSprite (addSprite, _panelAddParamList [i]);
					checkSizeGraySprite(costumePanelObject.GetComponent<EquipCostumePanel>(), addSprite, _panelAddParamList [i]);
					addSprite.gameObject.SetActive (costumePanelObject.GetComponent<EquipCostumePanel>().checkSizeDips (i / 2));
				}
				
				panelCount++;
				_panelList.Add(costumePanelObject);
				
				// Field 1 of the base size text is the panel height and field 3 its bottom. They
				// widen the content extent that the scroll decision below compares against the
				// view height.
				string[] panelParamArray = _baseSizeParam.Split(',');
				int panelHeight = int.Parse(panelParamArray[1]);
				int panelBottom = int.Parse(panelParamArray[3]);
				maxPosY = Math.Max(maxPosY, posy + panelHeight);
				minPosY = Math.Min(minPosY, posy + panelHeight - panelBottom);
				
				// A new row has started. Dividers are placed halfway between adjacent columns, at
				// x = origin + spaceX * (j + 0.5), and at the y midway between the previous and
				// current rows.
				if (beforePosY != posy)
				{
					for (int j = 0; j < _panelHorizontalNum - 1; j++)
					{
						GameObject iconObject = new GameObject ("icon");
						iconObject.transform.SetParent (_scrollView.transform);
						UI2DSprite iconSprite = iconObject.AddComponent<UI2DSprite> ();
						iconSprite.sprite2D = equipIconSprite;
						iconSprite.MakePixelPerfect ();
						iconSprite.depth = 1;
						iconObject.transform.localPosition = new Vector3 (_panelPosX + _panelSpaceX * (0.5f + j), (beforePosY + posy) / 2, 0.0f);

						_iconList.Add(iconObject);
					}

					beforePosY = posy;
				}
			}
		}		
		
		// Scrolling is enabled only when there is more than one row and the content extent is
		// taller than the view. Only then do panels get drag handlers and the scroll bar is shown.
		if (_panelList.Count > _panelHorizontalNum && _scrollViewHeight < maxPosY - minPosY)
		{
			_scrollContainer.enabled = true;
			
			foreach (GameObject item in _panelList)
			{
				item.GetComponent<EquipCostumePanel>().addUIDragScrollView();
			}
			
			_scrollBarBase.SetActive(true);
			_scrollBar.setScrollViewPath("EquipListRoot/ScrollView");
			_scrollBar.settingScrollBar((int)(maxPosY - minPosY), _scrollViewHeight);
		}
		else
		{
			_scrollContainer.enabled = false;
			_scrollBarBase.SetActive(false);
		}
		
		// Runs after the panels exist, because updateStatus sets their equip and new states.
		updateStatus();
	}

	//============================================================
	/// <summary>
	/// Sizeサイズのみで表示するグレースケールImageを設定する
	/// </summary>
	//============================================================
	private void checkSizeGraySprite(EquipCostumePanel parentPanel, UI2DSprite target, string paramText)
	{
		// Reads the sprite path from the second comma field of the first space-separated token and
		// registers the sprite as the grey image for size 0, 1 or 2 when that path contains the
		// matching name.
		string[] paramArray = paramText.Split(' ');
		string[] imageParams = paramArray [0].Split (',');
		string buttonSprite = imageParams [1];

		if (buttonSprite.IndexOf ("equip_size_0") != -1) {
			parentPanel.setSizeGraySprite (target, 0);
		}
		if (buttonSprite.IndexOf ("equip_size_1") != -1) {
			parentPanel.setSizeGraySprite (target, 1);
		}
		if (buttonSprite.IndexOf ("equip_size_2") != -1) {
			parentPanel.setSizeGraySprite (target, 2);
		}
	}

	//============================================================
	/// <summary>
	/// ステータス更新
	/// </summary>
	//============================================================
	public void updateStatus()
	{
		var saveLastCheckCostumeIdDic = new Dictionary<string, int>();
		var newCostumeNumList = new Dictionary<string, int>();
		// Saved text has the form "tab:id|tab:id", holding the highest costume id already seen in
		// each tab. An empty string means nothing has been seen yet.
		string saveLastCheckCostumeIdText = PlayerPrefs.GetString("EquipCostumeLastCheck", string.Empty);
		int selectTabLastCheckCostumeId = 0;
		if (0 < saveLastCheckCostumeIdText.Length) {
			string[] splitSaveLastCheckCostumeIds = saveLastCheckCostumeIdText.Split('|');
			for (int i = 0; i < splitSaveLastCheckCostumeIds.Length; i++) {
				string[] splitLastCheckCostumeId = splitSaveLastCheckCostumeIds[i].Split(':');
				string tabName = splitLastCheckCostumeId[0];
				int lastCheckCostumeId = int.Parse(splitLastCheckCostumeId[1]);
				saveLastCheckCostumeIdDic[tabName] = lastCheckCostumeId;
				if (_selectTab.ToString() == tabName) {
					selectTabLastCheckCostumeId = lastCheckCostumeId;
				}
			}
		}
		// Counts owned costumes whose id is above their tab's saved id as new, and tracks the
		// highest id in the selected tab. For example, with saved "1:5" and owned ids 3, 7 and 9
		// in tab 1, the badge shows 2 and the tab's stored id becomes 9.
		foreach(KeyValuePair<int, TrnUserCostume> pair in UserData.trnUserCostume)
		{
			int mstId = pair.Value.mstId;
			int displayGroup = MasterData.mstCostume[mstId].DisplayGroup;
			
			// tabName keeps the original group for the tab lookup, while displayGroup is set to 0
			// when the costume falls back to tab 0, so it can be compared with _selectTab below.
			int displayGroupForCheck = MasterData.mstCostume[mstId].DisplayGroup;
			string tabName = displayGroupForCheck.ToString();
			if (!_tabTypeList.Contains(tabName))
			{
				if (_tabTypeList.Contains("0")) {
					displayGroup = 0;
					tabName = "0";
				} else {
					continue;
				}
			}
			if (saveLastCheckCostumeIdDic.ContainsKey(tabName) && saveLastCheckCostumeIdDic[tabName] >= pair.Value.id)
			{
				continue;
			}
			if (newCostumeNumList.ContainsKey(tabName))
			{
				newCostumeNumList[tabName] += 1;
			}
			else
			{
				newCostumeNumList[tabName] = 1;
			}
			if (_selectTab == displayGroup &&  selectTabLastCheckCostumeId < pair.Value.id)
			{
				selectTabLastCheckCostumeId = pair.Value.id;
			}
		}

		// new更新
		for (int i = 0; _tabList.Count > i; i++)
		{
			// Badge counts are keyed by tab name, which equals the tab type string set in setTab.
			string tabName = _tabList [i].name;
			if (newCostumeNumList.ContainsKey(tabName) && 0 < newCostumeNumList[tabName])
			{
				_tabList[i].transform.FindChild("new").gameObject.SetActive(true);
				_tabList[i].transform.FindChild("new/num").GetComponent<UILabel>().text = newCostumeNumList[tabName].ToString();
			}
			else
			{
				_tabList[i].transform.FindChild("new").gameObject.SetActive(false);
			}
		}

		// 装備状態更新
		if (!saveLastCheckCostumeIdDic.ContainsKey(_selectTab.ToString()))
		{
			saveLastCheckCostumeIdDic[_selectTab.ToString()] = 0;
		}
		for (int i = 0; i < _panelList.Count; i++)
		{
			_panelList [i].GetComponent<EquipCostumePanel> ().updateEquipSatus (saveLastCheckCostumeIdDic[_selectTab.ToString()]);
		}
		if (_panelList.Count == 0 && _noHaveTextList.ContainsKey(_selectTab))
		{
			_noHaveLabel.gameObject.SetActive(true);
			_noHaveLabel.text = _noHaveTextList[_selectTab];
		} else {
			_noHaveLabel.gameObject.SetActive(false);
		}
		// The selected tab is now marked as seen up to its highest owned id. Its badge clears on
		// the next call to updateStatus, not on this one.
		saveLastCheckCostumeIdDic[_selectTab.ToString()] = selectTabLastCheckCostumeId;

		// 保存
		var newSaveText = string.Empty;
		// Rewrites every tab's entry, including tabs read from the saved text that are not shown
		// on this screen.
		foreach(KeyValuePair<string, int> pair in saveLastCheckCostumeIdDic)
		{
			var key = pair.Key;
			var value = pair.Value.ToString();
			if (0 < newSaveText.Length) {
				newSaveText += "|";
			}
			newSaveText += key + ":" + value;
		}
		PlayerPrefs.SetString("EquipCostumeLastCheck", newSaveText);
	}
	
	//============================================================
	/// <summary>
	/// Item削除（ページ遷移）
	/// </summary>
	//============================================================
	private void ClearItems()
	{
		// Destroying the objects without clearing the lists would leave destroyed references that
		// init and updateStatus would iterate.
		foreach (GameObject item in _panelList)
		{
			Destroy(item);
		}
		_panelList.Clear();
		
		foreach (GameObject item in _iconList)
		{
			Destroy(item);
		}
		_iconList.Clear();
	}
	
	//============================================================
	/// <summary>
	/// ScrollView初期化
	/// </summary>
	//============================================================
	private void ResetScrollView()
	{
		// Stops any running spring motion so it does not move the view away from the position set
		// below.
		if (_scrollView.GetComponent<SpringPanel>()) {
			_scrollView.GetComponent<SpringPanel>().enabled = false;
		}
		
		if (_scrollPositionList.ContainsKey(_selectTab))
		{
			// The panel's transform and its clip offset move in opposite directions by the same
			// amount, so the content stays aligned inside the clip while showing the saved scroll
			// position.
			_scrollView.transform.localPosition = new Vector3(_scrollViewX,  _scrollViewY - _scrollPositionList[_selectTab], 0.0f);
			_scrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, _scrollPositionList[_selectTab]);
		}
		else
		{
			_scrollView.transform.localPosition = new Vector3(_scrollViewX,  _scrollViewY, 0.0f);
			_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
		}
	}
	
	private void setFrame(string frameMarginText)
	{
		// Margins are "left,top,right,bottom" measured inward from a 960x640 screen. For example,
		// all zeros give a centre width of 960 - 64 = 896 and a left corner x of -480 + 16 = -464.
		string[] marginsText = frameMarginText.Split (',');
		_frameMarginLeft = int.Parse (marginsText [0]);
		_frameMarginTop = int.Parse (marginsText [1]);
		_frameMarginRight = int.Parse (marginsText [2]);
		_frameMarginBottom = int.Parse (marginsText [3]);

		int width = 960 - _frameMarginLeft - _frameMarginRight - FRAME_SIZE * 2;
		int height = 640 - _frameMarginTop - _frameMarginBottom - FRAME_SIZE * 2;
		// Centre offsets shift the middle pieces toward the side with the larger margin. Left 40
		// and right 0 give middleX 20.
		int middleX = (_frameMarginLeft - _frameMarginRight) / 2;
		int middleY = (_frameMarginBottom - _frameMarginTop) / 2;
		int left = -960 / 2 + FRAME_SIZE / 2 + _frameMarginLeft;
		int top = 640 / 2 - FRAME_SIZE / 2 - _frameMarginTop;
		int right = 960 / 2 - FRAME_SIZE / 2 - _frameMarginRight;
		int bottom = -640 / 2 + FRAME_SIZE / 2 + _frameMarginBottom;
		_Frames[0].localPosition = new Vector3(left, top, 0.0f);
		_Frames[1].localPosition = new Vector3(middleX, top, 0.0f);
		_Frames[2].localPosition = new Vector3(right, top, 0.0f);
		_Frames[3].localPosition = new Vector3(left, middleY, 0.0f);
		_Frames[4].localPosition = new Vector3(middleX, middleY, 0.0f);
		_Frames[5].localPosition = new Vector3(right, middleY, 0.0f);
		_Frames[6].localPosition = new Vector3(left, bottom, 0.0f);
		_Frames[7].localPosition = new Vector3(middleX, bottom, 0.0f);
		_Frames[8].localPosition = new Vector3(right, bottom, 0.0f);
		// Only the edges and the centre are resized; the four corners keep their own size.
		_Frames[1].GetComponent<UIWidget>().width = width;
		_Frames[3].GetComponent<UIWidget>().height = height;
		_Frames[4].GetComponent<UIWidget>().width = width;
		_Frames[4].GetComponent<UIWidget>().height = height;
		_Frames[5].GetComponent<UIWidget>().height = height;
		_Frames[7].GetComponent<UIWidget>().width = width;
	}

	private void setScrollMargin(string scrollViewMarginText)
	{
		string[] scrollViewMarginTextArray = scrollViewMarginText.Split (',');

		// Scroll view margins are added to the frame margins. For example, frame left 10 plus
		// scroll left 20 gives a clip inset of 30 from the screen edge.
		int clipMarginLeft = int.Parse (scrollViewMarginTextArray [0]) + _frameMarginLeft;
		int clipMarginTop = int.Parse (scrollViewMarginTextArray [1]) + _frameMarginTop;
		int clipMarginRight = int.Parse (scrollViewMarginTextArray [2]) + _frameMarginRight;
		int clipMarginBottom = int.Parse (scrollViewMarginTextArray [3]) + _frameMarginBottom;

		_scrollViewWidth = 960 - clipMarginLeft - clipMarginRight;
		_scrollViewHeight = 640 - clipMarginTop - clipMarginBottom;

		_scrollViewX = (clipMarginLeft - clipMarginRight)/2;
		_scrollViewY = (clipMarginBottom - clipMarginTop)/2;
		
		// Clip region, panel position and drag collider all share the same size and centre, so the
		// scrollable area matches the visible clip.
		_scrollView.GetComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, _scrollViewWidth, _scrollViewHeight);
		_scrollView.transform.localPosition = new Vector3(_scrollViewX, _scrollViewY, 0.0f);
		_scrollContainer.size = new Vector3(_scrollViewWidth, _scrollViewHeight, 1);
		//サイズによって移動
		_scrollContainer.transform.localPosition = new Vector3(_scrollViewX, _scrollViewY,_scrollContainer.transform.localPosition.z);
	}

	private void setScrollBar(string scrollBarParamText)
	{
		// Format is "side,marginSide,marginTop" with side "L" or "R". Any other side hides the
		// bar, though init shows or hides it again after building the panels.
		string[] paramsArray = scrollBarParamText.Split(',');
		int marginSide = int.Parse(paramsArray[1]);
		int marginTop = int.Parse(paramsArray[2]);

		switch(paramsArray[0])
		{
		case "L":
			_scrollBarBase.SetActive (true);
			_scrollBarBase.transform.localPosition = new Vector3 (-960/2 + _frameMarginLeft + marginSide, _scrollViewY + marginTop, 0.0f);
			break;
		case "R":
			_scrollBarBase.SetActive (true);
			_scrollBarBase.transform.localPosition = new Vector3 (960/2 - _frameMarginRight + marginSide, _scrollViewY + marginTop, 0.0f);
			break;
		default:
			_scrollBarBase.SetActive (false);
			break;
		}
		// The top and bottom caps sit 4 units inside the view height, and the centre bar is 14
		// units shorter than the view.
		_scrollBarBase.transform.FindChild ("Base/Top").localPosition = new Vector3 (0, _scrollViewHeight / 2 - 4, 0.0f);
		_scrollBarBase.transform.FindChild ("Base/Center").localPosition = new Vector3 (0, 0, 0.0f);
		_scrollBarBase.transform.FindChild ("Base/Bottom").localPosition = new Vector3 (0, -_scrollViewHeight / 2 + 4, 0.0f);
		_scrollBarBase.transform.FindChild ("Base/Center").GetComponent<UI2DSprite> ().height = _scrollViewHeight - 14;
	}
	
	
	private void setTab(string tabParamsText, string tabLabelParamsText)
	{
		// Clearing existing tabs lets setTab be called again without duplicating tabs.
		for (int i = 0; i < _tabList.Count; i++) {
			Destroy(_tabList[i]);
		}
		_tabList.Clear();
		_tabTypeList.Clear();

		// Format is "x,y type:name,type:name,...", giving the first tab's centre position and each
		// tab's numeric type and label.
		string[] tabParamArray = tabParamsText.Split(' ');
		string[] tabPosParams =  tabParamArray[0].Split(',');
		int currentX = int.Parse(tabPosParams[0]);
		int currentY = int.Parse(tabPosParams[1]);
		
		string[] tabTypeParams = tabParamArray[1].Split(',');
		
		Sprite tabSprite = ResourceManager.loadSprite("party/equip/equip_tab_win_ctm.png");
		Sprite tabSprite2 = ResourceManager.loadSprite ("party/equip/equip_tab_win_ctm2.png");
		
		for(int i = 0; i < tabTypeParams.Length; i++)
		{
			string[] tabTypeParam = tabTypeParams[i].Split(':');
			
			string tabType = tabTypeParam[0];
			string tabName = tabTypeParam[1];

			GameObject tabObject = new GameObject(tabType);
			GameObject maskObject = new GameObject("mask");

			UI2DSprite tabNameSprite = tabObject.AddComponent<UI2DSprite>();
			tabNameSprite.depth = 0;
			tabNameSprite.sprite2D = tabSprite;
			
			UILabel tabNameLabel = tabObject.AddComponent<UILabel>();
			tabNameLabel.text = tabName;
			LayoutUtil.setupLabel(tabNameLabel, tabLabelParamsText, 1.0f, 1.0f);//UIのみLayoutUtil
			tabNameLabel.depth = tabNameSprite.depth + 1;
			
			UI2DSprite maskSprite = maskObject.AddComponent<UI2DSprite>();
			maskSprite.depth = 1;
			maskSprite.sprite2D = tabSprite2;
			tabObject.transform.SetParent(_tabParent);
			tabObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			maskObject.AddComponent<BoxCollider>();
			maskSprite.autoResizeBoxCollider = true;
			
			tabNameSprite.MakePixelPerfect();
			maskSprite.MakePixelPerfect();
			
			maskObject.transform.SetParent(tabObject.transform);
			maskObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			// Aligns the top of the mask with the top of the tab sprite.
			maskObject.transform.localPosition = new Vector3(0.0f, (tabNameSprite.height - maskSprite.height) / 2, 0.0f);
			
			if (0 < _tabList.Count)
			{
				// Each tab centre is placed half the previous width plus half its own width
				// further right, so tabs sit edge to edge. _tabList[i - 1] is valid because the
				// list was cleared and holds exactly i tabs at this point.
				currentX += (_tabList[i - 1].GetComponent<UI2DSprite>().width + tabNameSprite.width) / 2;
			}
			
			tabObject.transform.localPosition = new Vector3(currentX, currentY, 0.0f);
			
			UIButton button = maskObject.AddComponent<UIButton>();
			button.defaultColor = Color.white; 
			button.disabledColor =  Color.white;
			button.hover = Color.white;
			button.pressed = Color.white;
			
			// The click runs changeTab with the tab object as its argument, and changeTab reads
			// the tab id from the object's name.
			EventDelegate onClick = new EventDelegate(this, "changeTab");
			EventDelegate.Parameter param = onClick.parameters[0];
			param.obj = tabObject;
			
			button.GetComponent<UIButton>().onClick.Add(onClick);
			
			_tabList.Add(tabObject);
			_tabTypeList.Add(tabType);
			
			// The first listed tab starts selected, with its mask hidden.
			if (0 == i)
			{
				_selectTab = int.Parse(tabType);
				maskObject.SetActive(false);
			}
		}
	}

	private void setTabNew(string tabNewParamsText)
	{
		// Format is "x,y spritePath numX,numY fontSize color fontName", giving the badge position
		// on the tab, the badge sprite, the count label position and the label font.
		string[] tabNewParamArray = tabNewParamsText.Split(' ');
		string[] tabNewPosParams =  tabNewParamArray[0].Split(',');
		int currentX = int.Parse(tabNewPosParams[0]);
		int currentY = int.Parse(tabNewPosParams[1]);
		string tabNewSprite = tabNewParamArray[1];
		
		string[] tabNewNumParams =  tabNewParamArray[2].Split(',');
		int newX = int.Parse(tabNewNumParams[0]);
		int newY = int.Parse(tabNewNumParams[1]);
		int fontSize = int.Parse(tabNewParamArray[3]);
		Color fontColor = TextUtil.getColorFromText(tabNewParamArray[4]);
		string fontName = tabNewParamArray[5];

		GameObject fontObject = Resources.Load<GameObject>("Fonts/BMFonts/" + fontName);
		
		Sprite newSprite = ResourceManager.loadSprite(tabNewSprite);
		
		for(int i = 0; _tabList.Count > i; i ++)
		{
			// Badges start hidden. updateStatus finds them by the child paths "new" and "new/num",
			// so these names must not change.
			GameObject newObject = new GameObject("new");
			newObject.SetActive(false);
			
			GameObject newNumObject = new GameObject("num");
			
			UI2DSprite newNameSprite = newObject.AddComponent<UI2DSprite>();
			newNameSprite.depth = 102;
			newNameSprite.sprite2D = newSprite;
			newNameSprite.MakePixelPerfect();
			
			UILabel newNumLabel = newNumObject.AddComponent<UILabel>();
			newNumLabel.depth = 103;
			newNumLabel.bitmapFont = fontObject.GetComponent<UIFont>();
			newNumLabel.color = fontColor;			
			newNumLabel.fontSize = fontSize;
			newNumLabel.width = fontSize;
			newNumLabel.height = fontSize;
			
			newObject.transform.SetParent(_tabList[i].transform);
			newObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			newObject.transform.localPosition = new Vector3(currentX, currentY, 0.0f);
			
			newNumLabel.transform.SetParent(newObject.transform);
			newNumLabel.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			newNumLabel.transform.localPosition = new Vector3(newX, newY, 0.0f);
		}
	}
	
	/// <summary>
	/// Lets panels fetch the shared button styles parsed in initGameObject. An unlisted type
	/// returns null.
	/// </summary>
	public ButtonParams getButtonParams(BUTTON_TYPE type)
	{
		switch (type) {
		case BUTTON_TYPE.REMOVE:
			return _equipRemoveButton;
		case BUTTON_TYPE.SET:
			return _equipSetButton;			
		case BUTTON_TYPE.NONE:
			return _equipNoneButton;
		}

		return null;
	}

	/// <summary>
	/// Returns the raw parameter line for the exchange button state, or an empty string for an
	/// unlisted type.
	/// </summary>
	public string getExchangeButtonParams(EXCHANGE_BUTTON_TYPE type)
	{
		switch (type) {
		case EXCHANGE_BUTTON_TYPE.OK:
			return _exchangeButton;
		case EXCHANGE_BUTTON_TYPE.NG:
			return _exchangeNgButton;			
		case EXCHANGE_BUTTON_TYPE.NG_SIZE:
			return _exchangeNgSizeButton;			
		case EXCHANGE_BUTTON_TYPE.NONE:
			return _exchangeNoneButton;
		}
		return string.Empty;
	}

	/// <summary>
	/// OK has no dialog, so it returns an empty string like an unlisted type.
	/// </summary>
	public string getExchangeDialogText(EXCHANGE_BUTTON_TYPE type)
	{
		switch (type) {
		case EXCHANGE_BUTTON_TYPE.OK:
			return string.Empty;
		case EXCHANGE_BUTTON_TYPE.NG:
			return _exchangeNgDialogText;			
		case EXCHANGE_BUTTON_TYPE.NG_SIZE:
			return _exchangeNgSizeDialogText;			
		case EXCHANGE_BUTTON_TYPE.NONE:
			return _exchangeNoneDialogText;
		}
		return string.Empty;
	}

	//============================================================
	/// <summary>
	/// すべての装備外す時ボタン
	/// </summary>
	//============================================================
	public void removeAllOnClick(GameObject obj)
	{
		// ボタン押下
		if (0 < _onPressCounter)
		{
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		
		SoundSwitchManager.playSE(SoundManager.SE.DONE);
	
		// RemoveAllEquip runs only when the second option of the confirmation dialog is chosen.
		CommonDialog.OpenFromText("すべてのキャラクターの装備を" + "\n" +"外してもよろしいですか？" , "いいえ" , "はい" , null, RemoveAllEquip);
	}
	
	private void RemoveAllEquip()
	{
		//衣装すべて外す
		WWWClient clientRemoveAll = new WWWClient (this);
		// Zero is sent for both the character and the costume id.
		clientRemoveAll.AddData("character_id", "0");
		clientRemoveAll.AddData("costume_id", "0");
		clientRemoveAll.OnSuccess += () =>
		{
			// 成功
			foreach (int key in UserData.trnUserCharacter.Keys)
			{
				// On success the local data is updated to match, then updateStatus refreshes the
				// panels' equip states without rebuilding them.
				UserData.trnUserCharacter[key].equipCostumeId = 0;
			}
			
			updateStatus();

		};
		
		clientRemoveAll.postConnect (GameSettings.ApiType.EquipCostume, true);
	}
	
	//============================================================
	/// <summary>
	/// サーバー通信
	/// </summary>
	//============================================================
	private int _retryCount = 0;
	private void connectShopList()
	{
		WWWKit.WWWClient shopListClient = new WWWKit.WWWClient(this);
		shopListClient.OnSuccess += () =>
		{
			// 商品リスト
			init();
		};

		// Only normal errors open this dialog; no other error handler is registered here.
		shopListClient.OnNormalError += (NormalError normalError) =>
		{
			OpenErrorDialog();
		};

		shopListClient.postConnect(GameSettings.ApiType.ShopLineupList, true);
	}

	private void OpenErrorDialog()
	{
		_retryCount++;
		// The first five failures offer a retry that repeats the request. The sixth and later
		// failures only offer a return to the title scene.
		if (5 >= _retryCount)
		{
			CommonDialog.OpenFromText(WWWClient.ERROR_TEMP_TEXT, "リトライ", () => {connectShopList();} );
		}
		else
		{
			CommonDialog.OpenFromText(WWWClient.ERROR_BACK_TITLE_TEXT, "OK", () => {backTitle();} );
		}
	}

	private void backTitle()
	{
		SceneTransitionManager.LoadLevel("TitleScene", true, true, true);
	}
}
