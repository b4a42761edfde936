/*
 * Builds and scrolls the present box list. On start it loads the panel sprites, clears the view
 * and posts a PresentList request; on success or a normal error, initOrganization filters
 * UserData.trnPresentList by the selected tag into _generateList and creates panels for it.
 * charaPanelGenerate builds up to eleven panels at once, then Update adds one panel per frame
 * until every filtered present has one, while keeping only the panels near the scroll position
 * active. Every rebuild must call resetComponent before initOrganization, because initOrganization
 * appends to _generateList and charaPanelGenerate expects _presentList and _panelInitCount to
 * start at zero. PresentBoxTabControl switches tags through chaneTag, and PresentGetButton
 * rebuilds the list after a claim and reads the static overflow fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WWWKit;

public class PresentBoxManager : MonoBehaviour {

    private const int NORMAL_CHARA_POS_X = 0;
    /// <summary>
    /// Panel i sits at local y = CHARA_POS_Y + i * SPACE, so panel 0 is at 112 and panel 3 at 112 -
    /// 504 = -392. Update divides the clip offset by SPACE to turn a scroll distance into a panel
    /// index.
    /// </summary>
    private const int CHARA_POS_Y = 112;
    private const int SPACE = -168;

	public GameObject _presentPanel;
	
	private CommonScrollBar _scrollBar;
    private GameObject _ScrollView;
	
	
	/// <summary>
	/// Counts the entries of _generateList that already have a panel. It equals _presentList.Count
	/// between calls, and charaPanelGenerate relies on that when it indexes the panel it just
	/// added.
	/// </summary>
	private int _panelInitCount;
	/// <summary>
	/// These hold the first active index, the end of the active window and the panel count as seen
	/// by the previous Update. Update compares the new window with them so that it toggles only the
	/// panels that moved in or out.
	/// </summary>
	private int _startDispPanel;
	private int _endDispPanel;
	private int _lastDispPanel;
	
	/// <summary>
	/// Bit mask of PresentTagType. A present is kept when its own mask shares a bit with this one.
	/// </summary>
	private PresentTagType _tagType;
	
	
	private List<GameObject> _presentList = new List<GameObject>();
	/// <summary>
	/// Sprites handed to each panel's PresentPanelInit.setImage; their order must match the child
	/// order that setImage builds.
	/// </summary>
	private List<Sprite> _useImage;
	private Sprite[] _popup_obj_4;
	private Sprite[] _status_name_obj;
	/// <summary>
	/// Presents that passed the tag filter, in display order.
	/// </summary>
	private List<TrnPresent> _generateList = new List<TrnPresent>();
	
	/// <summary>
	/// Shared with PresentGetButton. A positive overflow opens the box-full dialog on the next
	/// build that has presents. PresentGetButton shows its result lines only when getIdList holds
	/// the claimed id, and it shows overflowMessage when that is not empty.
	/// </summary>
	public static int overflow = 0;
	public static List<int> getIdList = new List<int>();
	public static string overflowMessage = string.Empty;
	
	/// <summary>
	/// Reward type codes as read from RewardList.Type. TreasureBox has no case in the filter or in
	/// the panel builder, so it adds no tag and draws nothing.
	/// </summary>
	public enum PresentItemType
	{
		Character	= 1,
		Gold		= 2,
		Money		= 3,
		StokExp		= 4,
		Coin		= 5,
		Item		= 6,
		Accessory	= 7,
		TreasureBox	= 8,
		Costume		= 9,
	};
	
	/// <summary>
	/// The currency reward types are mapped to these ids when looking up the item master and the
	/// item sprite.
	/// </summary>
	public enum PresentItemId
	{
		Gold		= 1,
		Money		= 2,
		StokExp		= 4,
	};
	
	/// <summary>
	/// These are flags: All is Character | Item, so the All tab keeps any present with at least one
	/// tagged reward.
	/// </summary>
	public enum PresentTagType
	{
		None		= 0x00,
		Character	= 0x01,
		Item		= 0x02,
		All			= 0x03,
	};
	
	void Start () {
		_tagType = PresentTagType.All;
		_scrollBar = GameObject.Find("UI Root/ScrollBar/Bar").GetComponent<CommonScrollBar>();
		_ScrollView = GameObject.Find("ScrollView").gameObject;
		
		loadResources();
		// The view is reset before the request, so it starts empty with zeroed counters; Update
		// can run meanwhile with no panels.
		resetComponent();
		
		
		// Both callbacks rebuild the list from UserData.trnPresentList. The error path passes its
		// message so that it is shown when nothing is listed.
		WWWClient www = new WWWClient(this);
		www.OnSuccess += () => {
			initOrganization();
		};
        www.OnNormalError += (NormalError normalError) =>
        {
			initOrganization(normalError.ErrorMessage);
        };
        www.postConnect(GameSettings.ApiType.PresentList);
	}
	
    private void loadResources()
    {
    	Debug.Log("loadResources");
    	_popup_obj_4 = Resources.LoadAll<Sprite>("Common/popup_obj_4/popup_obj_4");
    	_status_name_obj = Resources.LoadAll<Sprite>("Common/status_name_obj/status_name_obj");
		
		Sprite btn_small_1 = Resources.Load<Sprite>("Common/Button/btn_small_1");
		Sprite btn1_txt13 = Resources.Load<Sprite>("Common/Button/Text/btn1_txt13");
		Sprite accessoryInfoBase = Resources.Load<Sprite>("AccessoryCatalogScene/info_base_list_1");
		
		
		_useImage = new List<Sprite>();
    	
    	
    	// These loops fill _useImage with 24 sprites in a fixed order: nine status_win_base1, nine
    	// white_win and three status_win_name_base, followed by the button, the button text and
    	// the accessory base. Array.Find leaves a null entry where no sprite has the name.
    	for(int i = 1 ; i <= 9 ; i++)
		{
			string fileNmae = "status_win_base1_" + i;
			
			_useImage.Add( Array.Find(_popup_obj_4,
								sprite =>  sprite.name.Equals(fileNmae)));
		}
		
    	for(int i = 1 ; i <= 9 ; i++)
		{
			string fileNmae = "white_win_" + i;
			
			_useImage.Add( Array.Find(_status_name_obj,
								sprite =>  sprite.name.Equals(fileNmae)));
		}
    	
    	for(int i = 1 ; i <= 3 ; i++)
		{
			string fileNmae = "status_win_name_base" + i;
			
			_useImage.Add( Array.Find(_status_name_obj,
								sprite =>  sprite.name.Equals(fileNmae)));
		}
		
    	_useImage.Add(btn_small_1);
    	_useImage.Add(btn1_txt13);
		_useImage.Add(accessoryInfoBase);
    }
    
    /// <summary>
    /// Filters the presents into _generateList and builds the first panels. It appends without
    /// clearing, so callers run resetComponent first. With nothing listed it shows 0 and the
    /// no-item state, plus the error message when one is given.
    /// </summary>
    public void initOrganization(string errorMessage = null)
    {
    	Debug.Log("initOrganization");
   		Dictionary<int, TrnPresent> list = UserData.trnPresentList;
    	
   		foreach(KeyValuePair<int, TrnPresent> item in list)
    	{
    		TrnPresent tmp = item.Value;
    		// Example: a present with a Character and a Gold reward gets Character | Item = 3.
    		// Under the Character tab (1), 1 & 3 = 1 keeps it, while a present with only
    		// TreasureBox rewards stays None and is skipped under every tag.
    		PresentTagType tag = PresentTagType.None;
    		
    		for(int i = 0 ; tmp.rewardList.Count > i ; i++)
    		{
    			int type = tmp.rewardList[i].Type;
    			
    			switch(type)
    			{
    				case (int)PresentItemType.Character:
    					tag |= PresentTagType.Character;
    					break;
    				case (int)PresentItemType.Gold:
    				case (int)PresentItemType.Money:
    				case (int)PresentItemType.StokExp:
    				case (int)PresentItemType.Coin:
    				case (int)PresentItemType.Item:
    				case (int)PresentItemType.Costume:
    				case (int)PresentItemType.Accessory:
    					tag |= PresentTagType.Item;
    					break;
    			}
    		}
    		
			if((_tagType & tag) == 0)
			{
				continue;
			}
    		_generateList.Add(tmp);
    	}
    	
    	if(0 < _generateList.Count)
		{
			// The box-full dialog is shown, and overflow cleared, only when at least one present
			// is listed.
			if(0 < overflow)
			{
	    		CommonDialog.OpenFromText(
	    				"プレゼントボックスがいっぱいです。\n" +
	    				"古いプレゼントを削除しました。",
	    				"OK");
			}
			overflow = 0;
			
			// first = true builds the opening batch now; Update creates the rest.
			charaPanelGenerate(_generateList, _ScrollView, true);
		
			UILabel num_label = GameObject.Find("UI Root/NumBase/Num").GetComponent<UILabel>();
			// The label shows the filtered count, so it changes with the tab.
			int item_num = _generateList.Count;
	        num_label.text = item_num.ToString();
	        
	        setNoItem(false);
    	}
    	else if(null != errorMessage)
    	{
    		GameObject.Find("UI Root/NumBase/Num").GetComponent<UILabel>().text = "0";
    		CommonDialog.OpenFromText(errorMessage, "OK");
			setNoItem(true);
    	}
    	else
    	{
    		GameObject.Find("UI Root/NumBase/Num").GetComponent<UILabel>().text = "0";
			setNoItem(true);
    	}
    }
    
    /// <summary>
    /// Choosing the current tag does nothing. Any other tag clears the view and rebuilds it from
    /// the data already in UserData, without a new request.
    /// </summary>
    public void chaneTag(PresentTagType tag)
    {
    	if(_tagType == tag)
    	{
    		return;
    	}
    	
    	_tagType = tag;
    	resetComponent();
    	initOrganization();
    }
    
    public PresentTagType getSelectTag()
    {
    	return _tagType;
    }
    
    /// <summary>
    /// Returns the view to an empty state: counters at zero, scroll bar hidden, filtered list
    /// cleared and every panel destroyed.
    /// </summary>
    public void resetComponent()
    {
    	Debug.Log("resetComponent");
    	_startDispPanel = 0;
		_endDispPanel = 0;
		_lastDispPanel = 0;
    	
    	_scrollBar.transform.parent.gameObject.SetActive(false);
    	
    	_generateList.Clear();
		_panelInitCount = 0;
		
		for(int i = 0 ; i < _presentList.Count ; i++)
		{
			Destroy(_presentList[i]);
		}
		_presentList.Clear();
        
        // Any running SpringPanel is stopped so it cannot move the view after the reset. Then the
        // view and its clip offset go back to zero, so Update computes index 0 on the next frame.
        GameObject go = GameObject.Find("ScrollView");
        if(null != go.GetComponent<SpringPanel>())
        {
        	go.GetComponent<SpringPanel>().enabled = false;
        }
		go.transform.position = Vector3.zero;
		go.GetComponent<UIPanel>().clipOffset = Vector2.zero;
    }
    
    /// <summary>
    /// Creates panels for presentList from index _panelInitCount onward. With first true it stops
    /// after the panel that lifts the count above 10, which is the eleventh after a reset;
    /// otherwise it stops after exactly one.
    /// </summary>
    private void charaPanelGenerate(List<TrnPresent> presentList, GameObject parent, bool first = false)
	{
		Debug.Log("charaPanelGenerate");
		
		// Index of the first panel built in this call, used below to give only the new panels drag
		// scrolling.
		int befor = _panelInitCount;
		
		for (int i = _panelInitCount; i < presentList.Count; ++i)
		{
			// Because _presentList.Count equals i here, the panel just added is _presentList[i].
			_presentList.Add(NGUITools.AddChild(parent, _presentPanel));

			_presentList[i].GetComponent<PresentPanelInit>().setImage(_useImage);

			// Only the first reward is drawn. A second reward appends the など suffix to the name
			// label and ends the loop. If the first reward is an Item missing from mstItem,
			// continue moves on and the suffix is appended to whatever the label already holds.
			for (int j = 0; j < presentList[i].rewardList.Count; ++j)
			{
				if (0 < j)
				{
					_presentList[i].transform.FindChild("ItemName/Label").GetComponent<UILabel>().text += "など";
					break;
				}
				int type = presentList[i].rewardList[j].Type;
				
				switch(type)
				{
					case (int)PresentItemType.Character:
						setCharacter( _presentList[i], presentList[i].rewardList[j].TypeValue, presentList[i].rewardList[j].Amount);
						break;
					case (int)PresentItemType.Costume:
						RewardList reward = presentList[i].rewardList[j];
						setCostume( _presentList[i], reward.TypeValue, reward.CostumeColor, reward.CostumeSize, reward.Amount);
						break;
					case (int)PresentItemType.Gold:
						setItem( _presentList[i], (int)PresentItemId.Gold, presentList[i].rewardList[j].Amount);
						break;
					case (int)PresentItemType.Money:
						setItem( _presentList[i], (int)PresentItemId.Money, presentList[i].rewardList[j].Amount);
						break;
					case (int)PresentItemType.StokExp:
						setItem( _presentList[i], (int)PresentItemId.StokExp, presentList[i].rewardList[j].Amount);
						break;
					case (int)PresentItemType.Coin:
						// Coins take their icon from the item sprite set and build the label from
						// a fixed name plus the amount.
						Sprite sprite = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, 5);
						_presentList[i].transform.FindChild("ItemImageBase/Icon").GetComponent<UI2DSprite>().sprite2D = sprite;
						_presentList[i].transform.FindChild("ItemName/Label").GetComponent<UILabel>().text = "ジャパリコイン" + presentList[i].rewardList[j].Amount.ToString() + "枚";
						break;
					case (int)PresentItemType.Item:
						
						int itemId = presentList[i].rewardList[j].TypeValue;
						
						// Unknown item ids are skipped so that setItem never reads mstItem for
						// them.
						if( !MasterData.mstItem.ContainsKey(itemId))
							continue;
						
						setItem( _presentList[i], presentList[i].rewardList[j].TypeValue, presentList[i].rewardList[j].Amount);
						break;
					case (int)PresentItemType.Accessory:
						setAccessory( _presentList[i], presentList[i].rewardList[j].TypeValue, presentList[i].rewardList[j].Amount);
						break;
				}
			}
			

			// PresentGetButton reads the present id back from this name by dropping its first four
			// characters, so the prefix must stay four characters long; Id 42 gives Item42.
			_presentList[i].name = "Item" + presentList[i].Id;
			
	        _presentList[i].transform.FindChild("Information/Information").GetComponent<UILabel>().text
	        	= presentList[i].Text;
			_presentList[i].transform.FindChild("LimitData").GetComponent<UILabel>().text
	        	= presentList[i].ReceiveLimitData;
			
			// Example: i = 2 gives y = 112 + 2 * -168 = -224.
			Vector3 pos = new Vector3(0, CHARA_POS_Y + i * SPACE, 0);
			_presentList[i].transform.localPosition = pos;
			
			_panelInitCount++;
			// After a reset, the first call builds panels 0 to 10 and breaks; each later call
			// builds one.
			if(first)
			{
				if(10 < _panelInitCount)
				{
					break;
				}
			}
			else
			{
				break;
			}
		}
		
		// With three or more panels, the panels built in this call get drag scrolling, and the
		// scroll bar is shown with a content length of 168 per panel. With fewer panels the bar
		// stays hidden, as resetComponent left it.
		if(3 <= _presentList.Count)
		{
			for(int i = befor ; i < _panelInitCount ; i++)
			{
				_presentList[i].AddComponent<UIDragScrollView>();
			}
	        _scrollBar.transform.parent.gameObject.SetActive(true);
			_scrollBar.settingScrollBar(_presentList.Count * 168, 424f, 408f);
		}
	}

	/// <summary>
	/// アクセサリをセットする.
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="id">accessoryID.</param>
	/// <param name="amount">Amount.</param>
	private void setAccessory(GameObject parent, int id, int amount)
	{
		// アクセサリが0のときは返す
		if( id == 0){
			parent.transform.FindChild("ItemImageBase/Icon").gameObject.SetActive(false);
			return;
		}

		// The icon is turned back on because the id-0 path hides it on the same panel object.
		parent.transform.FindChild("ItemImageBase/Icon").gameObject.SetActive(true);

		Sprite image = ResourceManager.loadSprite(ResourceManager.FileType.ITEM_ACCESSORY, id );
		parent.transform.FindChild("ItemImageBase/Icon").GetComponent<UI2DSprite>().sprite2D = image;
		parent.transform.FindChild("ItemName/Label").GetComponent<UILabel>().text = MasterData.mstAccessory[id].Name;
		
		// The count is added only for more than one, e.g. amount 3 appends 3個.
		if(1 < amount)
		{
			UILabel label = parent.transform.FindChild("ItemName/Label").GetComponent<UILabel>();
			label.text += amount.ToString() + "個";
		}
	}

	
	/// <summary>
	/// キャラクターをセットする.
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="id">キャラクターID.</param>
	/// <param name="amount">Amount.</param>
	private void setCharacter(GameObject parent, int id, int amount)
	{
		// キャラID が０の場合返す
		if( id == 0){
			parent.transform.FindChild("ItemImageBase/Icon").gameObject.SetActive(false);
			return;
		}

		parent.transform.FindChild("ItemImageBase/Icon").gameObject.SetActive(true);

		Sprite image = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON, id );
		parent.transform.FindChild("ItemImageBase/Icon").GetComponent<UI2DSprite>().sprite2D = image;
        // MakePixelPerfect sizes the icon to its sprite.
        parent.transform.FindChild("ItemImageBase/Icon").GetComponent<UI2DSprite>().MakePixelPerfect();
		parent.transform.FindChild("ItemName/Label").GetComponent<UILabel>().text = MasterData.mstCharacter[id].Name;
		
		
		// Three new children of the icon layer the circle base and the frame, both chosen by
		// attribute and rarity, and a rarity mark chosen by EventLimitBreakFlag and rarity. Depth
		// 2 keeps the base below the frame and mark at 4.
		GameObject parentIcon = parent.transform.FindChild("ItemImageBase/Icon").gameObject;
        GameObject Icon_Bg						= new GameObject("iconBg");
        GameObject Icon_Circle					= new GameObject("iconCircle");
        GameObject Icon_Rare					= new GameObject("iconRare");
		
		int attribute = MasterData.mstCharacter[id].Attribute;
		int rarity = MasterData.mstCharacter[id].Rarity;
		int kizuna = MasterData.mstCharacter[id].EventLimitBreakFlag;
		
		Icon_Bg.transform.parent				= parentIcon.transform;
		Icon_Circle.transform.parent			= parentIcon.transform;
		Icon_Rare.transform.parent				= parentIcon.transform;
		
		Icon_Bg.transform.localPosition     	= new Vector3(0, 0, 0);
		Icon_Circle.transform.localPosition 	= new Vector3(0, 0, 0);
		Icon_Rare.transform.localPosition   	= new Vector3(0, 0, 0);
		
		
		Icon_Bg.AddComponent<UI2DSprite>().sprite2D
    		= ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE,
					attribute, rarity);
		Icon_Circle.AddComponent<UI2DSprite>().sprite2D
    		= ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME,
					attribute, rarity);
		Icon_Rare.AddComponent<UI2DSprite>().sprite2D
    		= ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE,
					kizuna, rarity);

		Icon_Bg.GetComponent<UI2DSprite>().MakePixelPerfect();
		Icon_Circle.GetComponent<UI2DSprite>().MakePixelPerfect();
		Icon_Rare.GetComponent<UI2DSprite>().MakePixelPerfect();
		
		Icon_Bg.GetComponent<UI2DSprite>().depth	= 2;
		Icon_Circle.GetComponent<UI2DSprite>().depth= 4;
		Icon_Rare.GetComponent<UI2DSprite>().depth	= 4;
	}
	
	/// <summary>
	/// アイテムをセットする.
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="id">IDです 1:ゴールド 2:招待状 4:ストックEXP.</param>
	/// <param name="amount">Amount.</param>
	private void setItem(GameObject parent, int id, int amount)
	{
		if( id == 0 ){
			parent.transform.FindChild("ItemImageBase/Icon").gameObject.SetActive(false);
			return ;
		}

		parent.transform.FindChild("ItemImageBase/Icon").gameObject.SetActive(true);

		Sprite image = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, id);
		parent.transform.FindChild("ItemImageBase/Icon").GetComponent<UI2DSprite>().sprite2D = image;
		// The label joins the master name, the amount and the master unit with nothing between
		// them.
		parent.transform.FindChild("ItemName/Label").GetComponent<UILabel>().text = MasterData.mstItem[id].Name + amount.ToString() + MasterData.mstItem[id].unit;
	}
	
	/// <summary>
	/// Sets the costume.
	/// </summary>
	private void setCostume(GameObject parent, int id , int color, int size, int amount)
	{
		if( id == 0 ){
			parent.transform.FindChild("ItemImageBase/Icon").gameObject.SetActive(false);
			return ;
		}
        
		parent.transform.FindChild("ItemImageBase/Icon").gameObject.SetActive(true);
		
		MstCostume mstCostume = MasterData.mstCostume[id];
		// The costume sprite depends on the id and the color.
		Sprite image = ResourceManager.loadSprite(ResourceManager.FileType.ITEM_COSTUME, id, 1, color);
		parent.transform.FindChild("ItemImageBase/Icon").GetComponent<UI2DSprite>().sprite2D = image;
		parent.transform.FindChild("ItemName/Label").GetComponent<UILabel>().text = mstCostume.Name;
		
		
		// Sizes 0, 1 and 2 add S, M and L; any other size leaves the name as it is.
		if( size == 0){
			parent.transform.FindChild("ItemName/Label").GetComponent<UILabel>().text += "（S）";
		}else if (size == 1 ){	
			parent.transform.FindChild("ItemName/Label").GetComponent<UILabel>().text += "（M）";
		}else if(size == 2){
			parent.transform.FindChild("ItemName/Label").GetComponent<UILabel>().text += "（L）";
		}

	}
    
	/// <summary>
	/// on = true shows the no-present label and the mask on AllButton; false hides both.
	/// </summary>
	void setNoItem(bool on)
    {			
		GameObject.Find("UI Root/AllButton").transform.FindChild("mask").gameObject.SetActive(on);
		
    	GameObject.Find("UI Root").transform.FindChild("NoItem").gameObject.SetActive(on);
		GameObject.Find("UI Root").transform.FindChild("NoItem").GetComponent<UILabel>().text = "受け取れるプレゼントがありません。";
    }

	/// <summary>
	/// Keeps panels from ten above to fifteen below the top visible index active, toggling only the
	/// indices where the window edges moved since the last frame. It then adds one more panel if
	/// any present still lacks one.
	/// </summary>
	void Update () {
		// Example: clipOffset.y = -840 gives -840 / -168 = 5, so with 40 panels start = 0 and last
		// = 20. At -3360 (index 20), start = 10 and last = 35.
		int clipOffsetY = (int)( _ScrollView.GetComponent<UIPanel>().clipOffset.y / SPACE );
		
		int MaxPanelCount = _presentList.Count; //既に作られたパネルの数
		
		
        //表示させるものの切り替え
		int start = System.Math.Max(0, clipOffsetY - 10);
		int last = System.Math.Min(MaxPanelCount, clipOffsetY + 15);
		
		// After a reset _endDispPanel is 0. Taking last as the old end stops the next loop from
		// toggling the whole first window.
		if(_endDispPanel == 0)
		{
			_endDispPanel = last;
		}
		
		// If start grew, [old start, start) is hidden; if it shrank, [start, old start) is shown.
		for(int i = System.Math.Min(_startDispPanel, start) ; i < System.Math.Max(_startDispPanel, start) ; i++)
		{
			_presentList[i].SetActive(_startDispPanel > start);
		}
		// If last grew, [old end, last) is shown; if it shrank, [last, old end) is hidden.
		for(int i = System.Math.Min(_endDispPanel, last) ; i < System.Math.Max(_endDispPanel, last) ; i++)
		{
			_presentList[i].SetActive(_endDispPanel < last);
		}
		
		// Hides panels added since the previous frame that lie beyond both the old and the new
		// window end.
		for(int i = System.Math.Max(System.Math.Max(last, _endDispPanel), _lastDispPanel) ; i < MaxPanelCount ; i++)
		{
			_presentList[i].SetActive(false);
		}
		
		_startDispPanel = start;
		_endDispPanel = last;
		_lastDispPanel = MaxPanelCount;
		
		// Builds one panel per frame until every filtered present has one.
		if(_generateList.Count > _panelInitCount)
		{
			charaPanelGenerate(_generateList, _ScrollView, false);
		}
	}
}
