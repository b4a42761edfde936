/*
 * Builds and runs the accessory list screen, which has an equip tab and a sale tab. Start caches
 * the UI groups, greys out the buttons when no accessories are owned, and fills the list through
 * panelSort. panelSort destroys the old rows and clones _panel once for each given user accessory
 * id, in the given order. Each row gets an equip or sale info component, chosen by nowTabType.
 * Sale selection is an ordered id list that the panels change through the select, remove and
 * renumber methods, and that the sale button reads as id strings and a price total. tabBridge
 * clears rows and selection, switches the visible group, then asks SortManager to sort again with
 * the stored SortType.
 */
using UnityEngine;
using System.Collections.Generic;

public class AccessoryCatalogControl : MonoBehaviour {

    // タブ名
	public const string TAB_EQUIP = "Equip";
    public const string TAB_SALE = "Sale";
    /// <summary>
    /// Row height used for the scroll content size in initScroll: with 5 rows, panelIndex ends at
    /// 6, so the content height is 6 * 170 = 1020.
    /// </summary>
    private const int SPACE_Y = 170;    // スクロール上の改行間隔
    private const int BAR_BASE_SIZE = 400;  // バーのデフォ高さ

    /// <summary>
    /// Template cloned once per accessory row in panelSort; it must be set before panelSort runs.
    /// </summary>
    [HideInInspector]
	public GameObject _panel;

	private GameObject _saleObjects;
	private GameObject _equipObjects;
    private GameObject _saleBtn;
    private GameObject _selectBtn;

    // 表示してる表のpanelId,Panel(GameObject)
    private Dictionary<int, GameObject> _accePanelManager = new Dictionary<int, GameObject>();

    // 売却用List
    private List<int> _saleAcceList = new List<int>();

    private enum TabType
	{
		None,
		Equip,
		Sale,
	};

	/// <summary>
	/// Decides which info component panelSort attaches to each row; None attaches neither.
	/// </summary>
	private TabType nowTabType{ get; set; }
	/// <summary>
	/// Sort key passed to SortManager.AccessorySort on every tab switch; the sort panel buttons
	/// change it.
	/// </summary>
	public int SortType{ get; set; }



	// Use this for initialization
	void Start () {
        // Must run first, because the code below uses the _equipObjects and _saleObjects it
        // caches.
        initCommonObject();
        // アクセサリがゼロならタブボタンを封じる
        if (0 == UserData.trnUserAccessory.Count)
        {
            UILabel NotHaveAcceLabel = new GameObject("NotHaveAccessory").AddComponent<UILabel>();
            NotHaveAcceLabel.text = "アクセサリを所持していません。";
            NotHaveAcceLabel.trueTypeFont = Resources.Load("Fonts/FOT-HummingStd-B") as Font;
            NotHaveAcceLabel.color = Color.black;
            NotHaveAcceLabel.fontSize = 24;
            NotHaveAcceLabel.GetComponent<UIWidget>().SetRect(0.0f, 0.0f, 440.0f, 100.0f);
            _equipObjects.transform.FindChild("RemoveAll").GetComponent<BoxCollider>().enabled = false;
            _equipObjects.transform.FindChild("RemoveAll").GetComponent<UIButton>().defaultColor = Color.gray;
            _saleObjects.transform.FindChild("SelectSaleBtn").GetComponent<BoxCollider>().enabled = false;
            _saleObjects.transform.FindChild("SelectSaleBtn").GetComponent<UIButton>().defaultColor = Color.gray;
            _saleObjects.transform.FindChild("SaleBtn").GetComponent<BoxCollider>().enabled = false;
            _saleObjects.transform.FindChild("SaleBtn").GetComponent<UIButton>().defaultColor = Color.gray;
        }
        // Set before panelSort so the first rows get AcceEquipInfo.
        nowTabType = TabType.Equip;
        SortType = 1;

        // The first list follows the dictionary's own key order, not SortType.
        var TrnUserAccMap = UserData.trnUserAccessory;
        var panelIndexList = new List<int>();
        foreach(KeyValuePair<int, TrnUserAccessory> item in TrnUserAccMap)
        {
            var panelIndex = item.Key;
            panelIndexList.Add(panelIndex);
        }
        panelSort(panelIndexList);
	}

    private void initCommonObject()
    {
        // キャッシュ化
        GameObject uiRoot = GameObject.Find("UI Root");
        _equipObjects = uiRoot.transform.FindChild("EquipObjects").gameObject;
        _equipObjects.SetActive(true);
        _saleObjects = uiRoot.transform.FindChild("SaleObjects").gameObject;

        // The sale buttons are cached before SaleObjects is hidden, so the greying code can reach
        // them while that group is inactive.
        _saleBtn = _saleObjects.transform.FindChild("SaleBtn").gameObject;
        _selectBtn = _saleObjects.transform.FindChild("SelectSaleBtn").gameObject;
        _saleObjects.SetActive(false);

        UILabel maxNumLabel = GameObject.Find("UI Root/AccessoryNum/Max").GetComponent<UILabel>();
        // Max shows the storage capacity, and Num shows the current count.
        maxNumLabel.text = UserData.trnUserBasic.accessoryStorage.ToString();
        updateAccessoryNum();
    }

    // アイコン右部の所持数を更新
    private void updateAccessoryNum()
    {
        UILabel nowNumLabel = GameObject.Find("UI Root/AccessoryNum/Num").GetComponent<UILabel>();

        nowNumLabel.text = UserData.trnUserAccessory.Count.ToString();
    }

    // アクセサリ画面の表並び替え
    public void panelSort(List<int> idList)
    {
        // Destroys all old rows and clears the sale selection, so any re-sort drops what was
        // selected.
        resetComponent();

        // Starts at 1 and ends at the row count plus one. For 3 ids it becomes 4, which initScroll
        // turns into 4 * 170 = 680.
        var panelIndex = 1;
        var scrollGrid = GameObject.Find("ScrollPanel/ScrollView/Grid");
        var TrnUserAccMap = UserData.trnUserAccessory;
        for (int i = 0; i < idList.Count; i++)
        {
            var panelId = idList[i];
            var equipCharaId = TrnUserAccMap[panelId].equipCharacterId;  // 装備してるキャラIdを退避

            // パネル生成を生成する
            var panel = NGUITools.AddChild(scrollGrid, _panel);
            _accePanelManager[panelId] = panel;
            // Only a placeholder position; the Reposition call at the end lays out the rows.
            panel.transform.localPosition = new Vector2(0, panelIndex);

            // The check is on the total owned count, not idList.Count. With 2 or fewer
            // accessories, rows cannot drag the view and the scroll bar is hidden.
            if(2 < TrnUserAccMap.Count)
            {
                panel.AddComponent<UIDragScrollView>();
            }
            if (nowTabType == AccessoryCatalogControl.TabType.Equip)
            {
                AcceEquipInfo equipInfo = panel.AddComponent<AcceEquipInfo>();
                equipInfo.UserAcceId = panelId;
                equipInfo.EquipCharaId = equipCharaId;
            }
            else if (nowTabType == AccessoryCatalogControl.TabType.Sale)
            {
                AcceSaleInfo saleInfo = panel.AddComponent<AcceSaleInfo>();
                saleInfo.UserAcceId = panelId;
                saleInfo.EquipCharaId = equipCharaId;
            }
            panelIndex++;
        }
        if (2 < TrnUserAccMap.Count)
        {
            initScroll(panelIndex);
        }
        else if(GameObject.Find("ScrollPanel/ScrollBar"))
        {
            GameObject.Find("ScrollPanel/ScrollBar").SetActive(false);
        }

		scrollGrid.GetComponent<UIGrid>().Reposition();
	}

    // スクロール部の初期化
    private void resetComponent()
    {
        // Stops any running SpringPanel so it cannot move the view after the reset. The view then
        // goes back to (0, -50) with zero clip offset, which is the top of the list.
        var scrollView = GameObject.Find("ScrollView");
        var springPanel = scrollView.GetComponent<SpringPanel>();
        if (springPanel)
        {
            springPanel.enabled = false;
        }
        scrollView.transform.localPosition = new Vector3(0.0f, -50.0f, 0.0f);
        scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;

        // ここのアクセサリ一覧のパネルを削除
        foreach (KeyValuePair<int, GameObject> entry in _accePanelManager)
        {
            // Destroy takes effect at the end of the frame; the dictionary is cleared right away,
            // so stale rows are never looked up again.
            Destroy(_accePanelManager[entry.Key]);
        }
        _accePanelManager.Clear();

        // 売却リストも初期化
        _saleAcceList.Clear();
    }

    // タブ切り替え時に内容を更新
	public void tabBridge(string tabName)
	{
        // A tabName that matches neither constant still clears the rows and re-sorts, but keeps
        // the current tab and visibility.
        resetComponent();
        updateAccessoryNum();
		if(tabName == TAB_EQUIP){
			_equipObjects.SetActive(true);
			_saleObjects.SetActive(false);
			nowTabType = TabType.Equip;
			Debug.Log("tab_equip");
		}else if(tabName == TAB_SALE){
			_saleObjects.SetActive(true);
			_equipObjects.SetActive(false);

			// A new sale tab starts with nothing selected, so both sale buttons start disabled.
			saleBtnEnabled(false);
			nowTabType = TabType.Sale;
			Debug.Log("tab_sale");
		}
        var accessoryCatalogControl = GameObject.Find("SortPanel").GetComponent<SortManager>();
        accessoryCatalogControl.AccessorySort(SortType);
	}

    public void setSelectSalePanelId(int saleId)
    {
        // Enables both buttons on every add; the id is appended, so it takes the next count
        // number.
        saleBtnEnabled(true);
        _saleAcceList.Add(saleId);
    }

    public void removeSelectSalePanelId(int saleId)
    {
        // Removes only the first occurrence and leaves the buttons alone; resetCountNum disables
        // them when the list empties.
        _saleAcceList.Remove(saleId);
    }

    // 選択してるパネル数
    public int getSelectPanelNum()
    {
        return _saleAcceList.Count;
    }

    // 外されたパネルよりもカウントが大きいものを-1する
    public void resetCountNum(int selectCountNum)
    {
        for(int i=0;i < _saleAcceList.Count;i++)
        {
            var saleAcceId = _saleAcceList[i];

            var countObj = _accePanelManager[saleAcceId].transform.FindChild("Sale/Count").gameObject;
            if(countObj.activeSelf)
            {
                // The label text must parse as an int, or int.Parse throws.
                int selectNum = int.Parse(countObj.transform.FindChild("Label").GetComponent<UILabel>().text);
                if(selectNum < selectCountNum)
                {
                    continue;
                }
                selectNum--;
                countObj.transform.FindChild("Label").GetComponent<UILabel>().text = selectNum.ToString();
            }
        }
        if(0 == _saleAcceList.Count)
        {
            // selectPanelがない場合、売却ボタンは黒くなる
            saleBtnEnabled(false);
        }
    }

    /// <summary>
    /// Hides the mask and count on every selected row, then empties the selection and greys out the
    /// buttons.
    /// </summary>
    public void selectPanelRemove()
    {
        for(int i = 0; i < _saleAcceList.Count; i++)
        {
            var panelId = _saleAcceList[i];
            GameObject targetPanel = _accePanelManager[panelId];
            var selectMask = targetPanel.transform.FindChild("Sale/Mask").gameObject;
            var selectCount = targetPanel.transform.FindChild("Sale/Count").gameObject;
            if (selectMask.activeSelf || selectCount.activeSelf)
            {
                selectMask.SetActive(false);
                selectCount.SetActive(false);
            }
        }
        _saleAcceList.Clear();
        saleBtnEnabled(false);
    }

    /// <summary>
    /// Joins the ids in selection order. Ids 12 and 7 build ",12,7", and Substring(1) drops the
    /// leading comma to give "12,7". The early return keeps Substring off an empty string.
    /// </summary>
    public string saleAccessoryIds()
    {
        if (0 == _saleAcceList.Count)
        {
            return string.Empty;
        }
        var idText = string.Empty;
        for (int i = 0; i < _saleAcceList.Count; i++)
        {
            idText += ",";
            idText += _saleAcceList[i];
        }
        var text = idText.Substring(1);
        Debug.Log("AccessoryIds:" + text);
        return text;
    }

    /// <summary>
    /// Lines up field by field with saleAccessoryIds. An unequipped accessory (id 0) gives an empty
    /// field, so 12 held by character 3 plus an unequipped 7 gives "3,".
    /// </summary>
    public string saleEquipCharacterIds()
    {
        if (0 == _saleAcceList.Count)
        {
            return string.Empty;
        }
        var idText = string.Empty;
        for (int i = 0; i < _saleAcceList.Count; i++)
        {
            var acceId = _saleAcceList[i];
            var equipCharaId = UserData.trnUserAccessory[acceId].equipCharacterId;
            idText += ",";
            if (0 == equipCharaId)
            {
                idText += string.Empty;
            }
            else
            {
                idText += equipCharaId;
            }
        }
        var text = idText.Substring(1);
        Debug.Log("CharacterIds:" + text);
        return text;
    }

    /// <summary>
    /// The sale and select buttons always share one enabled state and color: white when enabled,
    /// gray when disabled.
    /// </summary>
    private void saleBtnEnabled(bool enabled)
    {
        if(_saleBtn.GetComponent<BoxCollider>().enabled != enabled)
        {
            _saleBtn.GetComponent<BoxCollider>().enabled = enabled;
        }
        if(_selectBtn.GetComponent<BoxCollider>().enabled != enabled)
        {
            _selectBtn.GetComponent<BoxCollider>().enabled = enabled;
        }
        if(enabled)
        {
            setBtnColor(Color.white);
        }
        else
        {
            setBtnColor(Color.gray);
        }
    }

    // 選択してるアクセサリの合計取得金額
    public int getSalePrice()
    {
        // Each user accessory is mapped to its master id through mstId, and that master record's
        // SalePrice is added. The result is 0 when nothing is selected.
        int salePriceTotal = 0;
        for(int i = 0;i < _saleAcceList.Count;i++)
        {
            var userAcceId = _saleAcceList[i];
            var mstAcceId = UserData.trnUserAccessory[userAcceId].mstId;
            salePriceTotal += MasterData.mstAccessory[mstAcceId].SalePrice;
        }

        return salePriceTotal;
    }

    private void setBtnColor(Color color)
    {
        // Hover, sprite and default colors are all set so the button looks the same in every NGUI
        // state.
        _saleBtn.GetComponent<UIButton>().hover = color;
        _selectBtn.GetComponent<UIButton>().hover = color;

        _saleBtn.GetComponent<UI2DSprite>().color = color;
        _selectBtn.GetComponent<UI2DSprite>().color = color;

        _saleBtn.GetComponent<UIButton>().defaultColor = color;
        _selectBtn.GetComponent<UIButton>().defaultColor = color;
    }

    // スクロールの開始処理
    void initScroll(int spriteNum)
    {
        Debug.Log("spritenum:" + spriteNum);
        var targetScrollBar = GameObject.Find("ScrollPanel/ScrollBar/Bar").GetComponent<CommonScrollBar>();
        targetScrollBar.setScrollViewPath("ScrollPanel/ScrollView");
        // Content height is rows plus one times SPACE_Y, and BAR_BASE_SIZE is the default bar
        // height.
        targetScrollBar.settingScrollBar(spriteNum * SPACE_Y, BAR_BASE_SIZE);
    }
}
