/*
 * Builds and runs the scrollable sale list for the accessory or costume tab. Each public Init
 * overload stores one setting and then funnels into the private Init. That method clears the
 * selection, destroys the old panels, resets the scroll view, fills the header, sorts the tab's
 * data and creates a first batch of panels. After that, Update adds one panel per frame until
 * every item has one, and keeps only the panels near the scroll position active. Each panel calls
 * back into onPanelClicked, which keeps the numbered selection list and starts a sale when the
 * limit is reached. initGameObject has to run before any Init, because panel creation uses the
 * cached Grid and scroll bar.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipSaleControl : MonoBehaviour
{
    public enum TabState { ACCESSORY = 1, COSTUME };
    /// <summary>
    /// The current tab. Update and panelGenerate read it to choose which sorted dictionary to walk.
    /// </summary>
    public TabState _curtTabState { private set;  get; }

    /// <summary>
    /// This is passed to settingScrollBar as the visible size, next to the full content height.
    /// </summary>
    private const int SCROLL_BASE_SIZE = 400;
    /// <summary>
    /// The vertical distance between panel rows. Update also divides the scroll offset by it to
    /// turn pixels into a panel index.
    /// </summary>
    private const int SPACE_Y = 170;
    // 売却装備の同時選択最大数
    private const int SELECT_MAX_NUM = 10;

    public GameObject _panelPrefab;

    /// <summary>
    /// Panels in list order. The panel at index i sits at local y = -i * SPACE_Y. Update culls by
    /// these indices.
    /// </summary>
    private List<GameObject> _panelList = new List<GameObject>();
    /// <summary>
    /// Selected item ids in the order they were picked. Position + 1 is the number shown on each
    /// panel. The list itself is handed to DoSale.
    /// </summary>
    public List<int> _selectedItemId = new List<int>();

    /// <summary>
    /// Both sort types start at the enum's default value until an Init overload sets them. Each
    /// keeps its value when the other tab or sort is changed.
    /// </summary>
    SortUtil.UserAccessorySort.SortType _curtAccessorySortType;
    SortUtil.UserCostumeSort.SortType _curtCostumeSortType;

    /// <summary>
    /// How many panels exist so far. panelGenerate skips this many entries, and Update keeps
    /// generating while it is below the item count.
    /// </summary>
    private int _panelInitCount = 0;
    /// <summary>
    /// The active window [_startDispPanel, _endDispPanel) and the panel count from the previous
    /// frame. Update uses them to toggle only the panels whose state changes. Init resets all three
    /// to zero.
    /// </summary>
    private int _startDispPanel = 0;
    private int _endDispPanel = 0;
    private int _lastDispPanel = 0;

    /// <summary>
    /// Sorted results. Panels are created in the order these dictionaries' Values enumerate.
    /// </summary>
    private Dictionary<int, TrnUserAccessory> _userAccessoryList;
    private Dictionary<int, TrnUserCostume> _userCostumeList;

    private GameObject _ScrollView;
    private CommonScrollBar _scrollBar;
    private GameObject _parent;

	/// <summary>
	/// initGameObject must come before Init, because InitAccessory passes the cached _parent to
	/// panelGenerate.
	/// </summary>
	void Start ()
	{
        _curtTabState = TabState.ACCESSORY;
		initGameObject();
        Init(_curtTabState, _curtAccessorySortType, _curtCostumeSortType);
	}

    /// <summary>
    /// Rebuilds the list with the current tab and sort types. Any selection is dropped.
    /// </summary>
    public void Init()
    {
        Init(_curtTabState, _curtAccessorySortType, _curtCostumeSortType); 
    }

    /// <summary>
    /// Switching tabs keeps both stored sort types. Only the tab changes before the rebuild.
    /// </summary>
    public void Init(TabState tabState)
    {
        _curtTabState = tabState;
        Init(_curtTabState, _curtAccessorySortType, _curtCostumeSortType); 
    }

    public void Init(SortUtil.UserAccessorySort.SortType sortType)
    {
        _curtAccessorySortType = sortType;
        Init(_curtTabState, _curtAccessorySortType, _curtCostumeSortType); 
    }

    public void Init(SortUtil.UserCostumeSort.SortType sortType)
    {
        _curtCostumeSortType = sortType;
        Init(_curtTabState, _curtAccessorySortType, _curtCostumeSortType); 
    }

    /// <summary>
    /// Every rebuild goes through here. Because of that, changing the tab or the sort always clears
    /// the selection and recreates all panels from index 0.
    /// </summary>
    private void Init(TabState tabState, SortUtil.UserAccessorySort.SortType acceSortType, SortUtil.UserCostumeSort.SortType costumeSortType)
    {
        // With _endDispPanel at zero, the next Update starts the culling window fresh instead of
        // toggling against the old list.
        _startDispPanel = 0;
        _endDispPanel = 0;
        _lastDispPanel = 0;

        _panelInitCount = 0;
        // An empty selection means the sale button's collider is off and it gets the btn_small_5
        // sprite. onPanelClicked and UnselectAllPanel restore the same state when the selection
        // empties.
        _selectedItemId.Clear();
        GameObject.Find("SaleBtn").GetComponent<BoxCollider>().enabled = false;
        UIButton[] uiBtns = GameObject.Find("SaleBtn").GetComponents<UIButton>();
        foreach (UIButton btn in uiBtns)
        {
            // Only buttons whose tween target is named "SaleBtn" get the sprite change. Any other
            // UIButton on the object is left alone.
            switch (btn.tweenTarget.name)
            {
                case "SaleBtn":
                    btn.normalSprite2D = Resources.Load<Sprite>("Common/Button/btn_small_5");
                    break;
            }
        }
        // The old panels are destroyed and the list is cleared, so the new panels are indexed from
        // 0 again.
        foreach (GameObject panel in _panelList)
        {
            Destroy(panel);
        }
        _panelList.Clear();

        // Disabling any SpringPanel stops an ongoing spring motion, which would otherwise move the
        // view away from the reset position. Position and clipOffset are then set back to the top,
        // so Update's offset starts at 0.
        GameObject scrollView = GameObject.Find("ScrollView");
        if (scrollView.GetComponent<SpringPanel>())
        {
            scrollView.GetComponent<SpringPanel>().enabled = false;
        }
        scrollView.transform.localPosition = new Vector3(0, -50, 0);
        scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;


        // For a tab value outside the two cases, the sort label is left empty and no panels are
        // built.
        string sortName = string.Empty;
        switch (tabState)
        {
            case TabState.ACCESSORY:
                sortName = SortUtil.UserAccessorySort.getSortName(acceSortType);
                InitAccessory(acceSortType);
                break;
            case TabState.COSTUME:
                sortName = SortUtil.UserCostumeSort.getSortName(costumeSortType);
                InitCostume(costumeSortType);
                break;
            default:
                break;
        }

        UILabel LblSort = (UILabel)GameObject.Find("UI Root/SortWindow/SortLabel").GetComponent<UILabel>();
        LblSort.text = sortName;

    }

    /// <summary>
    /// Sets the accessory header sprites and the owned / capacity counts from UserData. It then
    /// sorts, enables the unselect button only when there is at least one accessory, and builds the
    /// first batch.
    /// </summary>
    private void InitAccessory(SortUtil.UserAccessorySort.SortType sortType)
    {
        UI2DSprite spSubject = GameObject.Find("UI Root/SaleObjects/Subject").GetComponent<UI2DSprite>();
        spSubject.sprite2D = Resources.Load<Sprite>("AccessoryCatalogScene/info_check_text");

        UI2DSprite spNumWindow = GameObject.Find("UI Root/NumWindow").GetComponent<UI2DSprite>();
        spNumWindow.sprite2D = Resources.Load<Sprite>("AccessoryCatalogScene/info_num_acce");
        UILabel LblNum = ((UILabel)spNumWindow.transform.FindChild("Num").GetComponent<UILabel>());
        LblNum.text = UserData.trnUserAccessory.Count.ToString();
        UILabel LblMax = ((UILabel)spNumWindow.transform.FindChild("Max").GetComponent<UILabel>());
        LblMax.text = UserData.trnUserBasic.accessoryStorage.ToString();

        // ソート
        _userAccessoryList = SortUtil.UserAccessorySort.sort(sortType, UserData.trnUserAccessory);

        // 選択解除ボタンの状態
        if (_userAccessoryList.Count == 0)
        {
            GameObject.Find("UnselectBtn").GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            GameObject.Find("UnselectBtn").GetComponent<BoxCollider>().enabled = true;
        }
        // Only the default color is set here: gray for an empty list, white otherwise. The
        // collider set above decides whether taps register.
        UIButton[] uiBtns1 = GameObject.Find("UnselectBtn").GetComponents<UIButton>();
        foreach (UIButton btn in uiBtns1)
        {
            if (_userAccessoryList.Count == 0)
            {
                btn.defaultColor = Color.gray;
            }
            else
            {
                btn.defaultColor = Color.white;
            }
        }
        // first = true creates panels until more than SELECT_MAX_NUM exist (or the list runs out).
        // Update adds the rest one per frame.
        panelGenerate(_parent, true);
    }

    /// <summary>
    /// The costume version of InitAccessory. It uses the costume sprites, costume count, costume
    /// storage and the costume sort.
    /// </summary>
    private void InitCostume(SortUtil.UserCostumeSort.SortType sortType)
    {
        UI2DSprite spSubject = GameObject.Find("UI Root/SaleObjects/Subject").GetComponent<UI2DSprite>();
        spSubject.sprite2D = Resources.Load<Sprite>("AccessoryCatalogScene/info_check_text2");

        UI2DSprite spNumWindow = GameObject.Find("UI Root/NumWindow").GetComponent<UI2DSprite>();
        spNumWindow.sprite2D = Resources.Load<Sprite>("AccessoryCatalogScene/info_num_cos");
        UILabel LblNum = ((UILabel)spNumWindow.transform.FindChild("Num").GetComponent<UILabel>());
        LblNum.text = UserData.trnUserCostume.Count.ToString();
        UILabel LblMax = ((UILabel)spNumWindow.transform.FindChild("Max").GetComponent<UILabel>());
        LblMax.text = UserData.trnUserBasic.costumeStorage.ToString();

        // ソート
        _userCostumeList = SortUtil.UserCostumeSort.sort(sortType, UserData.trnUserCostume);

        // 選択解除ボタンの状態
        if (_userCostumeList.Count == 0)
        {
            GameObject.Find("UnselectBtn").GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            GameObject.Find("UnselectBtn").GetComponent<BoxCollider>().enabled = true;
        }
        UIButton[] uiBtns1 = GameObject.Find("UnselectBtn").GetComponents<UIButton>();
        foreach (UIButton btn in uiBtns1)
        {
            if (_userCostumeList.Count == 0)
            {
                btn.defaultColor = Color.gray;
            }
            else
            {
                btn.defaultColor = Color.white;
            }
        }
        panelGenerate(_parent, true);
    }


    /// <summary>
    /// Caches the scroll view, scroll bar and Grid parent. Start calls it before anything reads
    /// these fields.
    /// </summary>
    private void initGameObject()
    {
        _ScrollView = GameObject.Find("ScrollView").gameObject;
        _scrollBar = GameObject.Find("ScrollPanel/ScrollBar/Bar").GetComponent<CommonScrollBar>();
        _parent = GameObject.Find("ScrollPanel/ScrollView/Grid");
    }

    /// <summary>
    /// Returns the number to show on the clicked panel, or 0 if the panel should appear unselected.
    /// For example, with selection [5, 8, 9], clicking 8 removes it, renumbers 5 to 1 and 9 to 2,
    /// and returns 0. When SELECT_MAX_NUM ids are already selected, a new id is refused with 0.
    /// </summary>
    int onPanelClicked(int itemId)
    {
        if (_selectedItemId.Contains(itemId))
        {
            _selectedItemId.Remove(itemId);
            GameObject parent = GameObject.Find("ScrollPanel/ScrollView/Grid");

            for(int i=0; i<_selectedItemId.Count; i++)
            {
                int id = _selectedItemId[i];
                // Panels are found by name. panelGenerate names each panel after its user record
                // id, which is also the id the panel passes in.
                EquipSalePanel salePanel = parent.transform.FindChild(id.ToString()).GetComponent<EquipSalePanel>();
                salePanel.selected(i+1);
            }

            if (_selectedItemId.Count == 0)
            {
                GameObject.Find("SaleBtn").GetComponent<BoxCollider>().enabled = false;
                UIButton[] uiBtns = GameObject.Find("SaleBtn").GetComponents<UIButton>();
                foreach (UIButton btn in uiBtns)
                {
                    switch (btn.tweenTarget.name)
                    {
                        case "SaleBtn":
                            btn.normalSprite2D = Resources.Load<Sprite>("Common/Button/btn_small_5");
                            break;
                    }
                }
            }
            return 0;
        }
        else if (!_selectedItemId.Contains(itemId))
        {
            if (_selectedItemId.Count >= SELECT_MAX_NUM)
            {
                return 0;
            }
            _selectedItemId.Add(itemId);

            // Picking the tenth item starts the sale right away with the current tab and the live
            // selection list. Afterwards this method still enables the sale button and returns 10.
            if (_selectedItemId.Count == SELECT_MAX_NUM)
            {
                EquipSaleSaleBtn saleBtn = FindObjectOfType<EquipSaleSaleBtn>();
                saleBtn.DoSale(_curtTabState, _selectedItemId);
            }

            GameObject.Find("SaleBtn").GetComponent<BoxCollider>().enabled = true;
            UIButton[] uiBtns = GameObject.Find("SaleBtn").GetComponents<UIButton>();
            foreach (UIButton btn in uiBtns)
            {
                switch (btn.tweenTarget.name)
                {
                    case "SaleBtn":
                        btn.normalSprite2D = Resources.Load<Sprite>("Common/Button/btn_small_2");
                        break;
                }
            }

            return _selectedItemId.Count;
        }

        return 0;
    }

    /// <summary>
    /// Clears the marks on every selected panel, found by name under Grid, then empties the list
    /// and disables the sale button.
    /// </summary>
    public void UnselectAllPanel()
    {
        GameObject parent = GameObject.Find("ScrollPanel/ScrollView/Grid");

        foreach (int id in _selectedItemId)
        {
            EquipSalePanel salePanel = parent.transform.FindChild(id.ToString()).GetComponent<EquipSalePanel>();
            salePanel.unselected();
        }
        _selectedItemId.Clear();

        GameObject.Find("SaleBtn").GetComponent<BoxCollider>().enabled = false;
        UIButton[] uiBtns = GameObject.Find("SaleBtn").GetComponents<UIButton>();
        foreach (UIButton btn in uiBtns)
        {
            switch (btn.tweenTarget.name)
            {
                case "SaleBtn":
                    btn.normalSprite2D = Resources.Load<Sprite>("Common/Button/btn_small_5");
                    break;
            }
        }
    }

    void Update()
    {

        // The cast applies before the division, so the result is a truncated panel index. For
        // example, clipOffset.y -850 gives 850 / 170 = 5.
        int offset = (int)(-_ScrollView.GetComponent<UIPanel>().clipOffset.y) / SPACE_Y;

        //表示しているアイテムのデータ
        int totalPanelNum = _panelList.Count;
        // The active window runs from SELECT_MAX_NUM rows above the offset to 15 rows below it,
        // capped by the panel count. At offset 30 with 50 panels, that is [20, 45). At offset 5,
        // it is [0, 20).
        int startDispPanel = System.Math.Max(0, offset - SELECT_MAX_NUM);
        int endDispPanel = System.Math.Min(totalPanelNum, offset + 15);

        // On the first frame after Init, this skips the end-edge loop. Only the tail loop below
        // then deactivates panels past the window.
        if (_endDispPanel == 0)
        {
            _endDispPanel = endDispPanel;
        }

        // Panels between the old and new start change state. If the window moved down, they are
        // deactivated. If it moved up, they are reactivated. For example, a start moving from 15
        // to 20 deactivates panels 15..19.
        for (int i = System.Math.Min(_startDispPanel, startDispPanel); i < System.Math.Max(_startDispPanel, startDispPanel); i++)
        {
            _panelList[i].SetActive(_startDispPanel > startDispPanel);
        }

        // Panels between the old and new end are activated if the end grew and deactivated if it
        // shrank.
        for (int j = System.Math.Min(_endDispPanel, endDispPanel); j < System.Math.Max(_endDispPanel, endDispPanel); j++)
        {
            _panelList[j].SetActive(_endDispPanel < endDispPanel);
        }

        // Deactivates panels past both windows and past last frame's count. In practice, these are
        // panels created since the previous frame that fall outside the window.
        for (int k = System.Math.Max(System.Math.Max(endDispPanel, _endDispPanel), _lastDispPanel); k < totalPanelNum; k++)
        {
            _panelList[k].SetActive(false);
        }

        _startDispPanel = startDispPanel;
        _endDispPanel = endDispPanel;
        _lastDispPanel = totalPanelNum;

        // After culling, one more panel is created this frame if some items still have none.
        int num = 0;
        switch (_curtTabState)
        {
            case TabState.ACCESSORY:
                num = _userAccessoryList.Count;
                break;
            case TabState.COSTUME:
                num = _userCostumeList.Count;
                break;
        }
        if (num > _panelInitCount)
        {
            panelGenerate(_parent);
        }

    }

	/// <summary>
	/// Builds panels for the entries that do not have one yet, skipping the first _panelInitCount
	/// entries by counting. Each panel is named after the user record id, placed at y = -index *
	/// SPACE_Y (index 3 gives -510), filled from master data and wired to onPanelClicked. With
	/// first = false, exactly one panel is added per call.
	/// </summary>
	private void panelGenerate(GameObject parent, bool first = false)
	{
        Debug.Log("charaPanelGenerate");

        // The start of this batch. Only panels from here to _panelInitCount get the drag component
        // added or removed.
        int startPanelIndex = _panelInitCount;

        int panelIndex = 0;
        switch (_curtTabState)
        {
            case TabState.ACCESSORY:
                foreach (TrnUserAccessory data in _userAccessoryList.Values)
                {
                    if (panelIndex < _panelInitCount)
                    {
                        panelIndex++;
                        continue;
                    }
                    
                    MstAccessory mst = MasterData.mstAccessory[data.mstId];
                    string name = mst.Name;
                    string info = mst.Info;
                    string sale = "売却価格   " + mst.SalePrice.ToString() + "G";
                    // The master id becomes the panel's image id. The panel's name, and so the
                    // click id, uses the user record id instead.
                    string itemId = mst.Id.ToString();

                    SalePanelData.Builder dataBuilder = new SalePanelData.Builder(name, info, sale, itemId);
                    // A positive equipCharacterId marks the item as equipped. The character's
                    // master id is stored so the panel shows that character's portrait.
                    if (data.equipCharacterId > 0)
                    {
                        int equipCharacterId = UserData.trnUserCharacter[data.equipCharacterId].mstId;
                        dataBuilder.setCharacterImgPath(equipCharacterId);
                    }

                    SalePanelData panelData = dataBuilder.build();

                    GameObject obj = NGUITools.AddChild(parent, _panelPrefab);
                    obj.name = data.id.ToString();
                    obj.transform.localPosition = new Vector2(0, -panelIndex * SPACE_Y);
                    panelIndex++;
                    _panelList.Add(obj);

                    EquipSalePanel equipSalePanel = obj.GetComponent<EquipSalePanel>();
                    equipSalePanel.Init(panelData, SalePanelData.SALE_TYPE.ACCESSORY);
                    equipSalePanel.setPanelClickCallback(onPanelClicked);

                    _panelInitCount++;

                    if (first)
                    {
                        if (SELECT_MAX_NUM < _panelInitCount)
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                break;
            case TabState.COSTUME:
                foreach (TrnUserCostume data in _userCostumeList.Values)
                {
                    if (panelIndex < _panelInitCount)
                    {
                        panelIndex++;
                        continue;
                    }
                    
                    MstCostume mst = MasterData.mstCostume[data.mstId];
                    string name = mst.Name;
                    string info = mst.Info;
                    string sale = "売却価格   " + mst.SalePrice.ToString() + "G";
                    string itemId = mst.Id.ToString();

                    // The user costume record is passed along so the panel can pick a size and
                    // color icon and add a size suffix to the name.
                    SalePanelData.Builder dataBuilder = new SalePanelData.Builder(name, info, sale, itemId, data);
                    if (data.equipCharacterId > 0)
                    {
                        int equipCharacterId = UserData.trnUserCharacter[data.equipCharacterId].mstId;
                        dataBuilder.setCharacterImgPath(equipCharacterId);
                    }

                    SalePanelData panelData = dataBuilder.build();

                    GameObject obj = NGUITools.AddChild(parent, _panelPrefab);
                    obj.name = data.id.ToString();
                    obj.transform.localPosition = new Vector2(0, panelIndex * -SPACE_Y);
                    panelIndex++;
                    _panelList.Add(obj);

                    EquipSalePanel equipSalePanel = obj.GetComponent<EquipSalePanel>();
                    equipSalePanel.Init(panelData, SalePanelData.SALE_TYPE.COSTUME);
                    equipSalePanel.setPanelClickCallback(onPanelClicked);

                    _panelInitCount++;

                    if (first)
                    {
                        if (SELECT_MAX_NUM < _panelInitCount)
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                break;
        }
        

        // AddComponentするとその前後にある要素のUIGridへの参照が取られなくなる
        if (3 <= _panelList.Count)
        {
           // Once the list holds 3 or more panels, this batch's panels get UIDragScrollView. The
           // bar is then sized to the full content height: 12 panels give 12 * 170 = 2040 against
           // 400.
           for (int i = startPanelIndex; i < _panelInitCount; i++)
            {
                _panelList[i].AddComponent<UIDragScrollView>();
            }

           _scrollBar.transform.parent.gameObject.SetActive(true);
           _scrollBar.settingScrollBar(_panelList.Count * SPACE_Y, SCROLL_BASE_SIZE);
        }
        else
        {
            // With fewer than 3 panels, this batch loses its drag component and the scroll bar is
            // hidden.
            for (int i = startPanelIndex; i < _panelInitCount; i++)
            {
                Destroy(_panelList[i].GetComponent<UIDragScrollView>());
            }

            _scrollBar.transform.parent.gameObject.SetActive(false);
        }
	}
}
