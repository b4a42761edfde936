/*
 * Builds the scrolling equip list for the accessory or costume tab. Each public Init overload
 * stores one setting, the tab or that tab's sort type, and rebuilds the list while keeping the
 * other settings. A rebuild resets the scroll view and destroys old panels, then updates the
 * held/storage counter and sorts the user data. It adds one EquipPanelManager panel per item, sets
 * up the scroll bar and turns the remove-all button on only when the list has items. Costumes are
 * limited to those whose size matches the selected character.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
//using WWWKitResourceManager;

/// <summary>
/// EquipSceneクラス
/// </summary>
public class EquipControl : MonoBehaviour {

    /// <summary>
    /// COSTUME takes the value 2 after ACCESSORY = 1.
    /// </summary>
    public enum TabState {
        ACCESSORY = 1,
        COSTUME,
    };

    /* ==== 定数 ==== */
    private const int SCROLL_BASE_SIZE = 400;  // スクロールのサイズ
    /// <summary>
    /// The space each item takes in the scroll length passed to the scroll bar.
    /// </summary>
    private const int SPACE_Y = 134;  // アイテムの間隔

    /* ==== フィールド ==== */

    /// <summary>
    /// 対象キャラクターID
    /// </summary>
    public static Int32 selectedCharacterId;

    /// <summary>
    /// ラベルを参照
    /// </summary>
    public GameObject _panelPrefab;

    /// <summary>
    /// アクセサリー、コスチュームリスト
    /// </summary>
    private List<GameObject> _listPanel = new List<GameObject>();

    /// <summary>
    /// タブの状態
    /// </summary>
    public TabState CurtTabState { get; private set; }

    /// <summary>
    /// Until an Init overload sets them, both sort types hold the enum's zero value.
    /// </summary>
    SortUtil.UserAccessorySort.SortType _curtAccessorySortType;
    SortUtil.UserCostumeSort.SortType _curtCostumeSortType;

    private GameObject _removeAllBtn;
    private GameObject _scrollBar;

    /* ==== メソッド ==== */

    /// <summary>
    /// 初期処理
    /// </summary>
    private void Awake() {
        // Set in Awake so the first build in Start shows the accessory tab.
        CurtTabState = TabState.ACCESSORY;
    }

    /// <summary>
    /// アクセサリ画面の開始処理
    /// </summary>
    private void Start() {
        // Must run before Init, because InitScrollBar and setRemoveButtonActive use the objects it
        // finds.
        initGameObject();
        Init(CurtTabState, _curtAccessorySortType, _curtCostumeSortType);
    }

    public void Init() {
        Init(CurtTabState, _curtAccessorySortType, _curtCostumeSortType);
    }

    public void Init(SortUtil.UserAccessorySort.SortType sortType) {
        _curtAccessorySortType = sortType;
        Init(CurtTabState, _curtAccessorySortType, _curtCostumeSortType);
    }

    public void Init(SortUtil.UserCostumeSort.SortType sortType)
    {
        _curtCostumeSortType = sortType;
        Init(CurtTabState, _curtAccessorySortType, _curtCostumeSortType);
    }

    /// <summary>
    /// リスト初期化処理
    /// </summary>
    /// <param name="tabState">表示するタブ</param>
    public void Init(TabState tabState) {
        CurtTabState = tabState;
        Init(CurtTabState, _curtAccessorySortType, _curtCostumeSortType);
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="tabState">表示するタブ</param>
    private void Init(TabState tabState, SortUtil.UserAccessorySort.SortType acceSortType, SortUtil.UserCostumeSort.SortType costumeSortType) {
        // The view is reset and old panels are removed before new ones are added, so each rebuild
        // starts from the top with an empty list.
        ResetScrollView();  // スクロールビューリセット
        ClearItems();  // アクセサリボタン全削除

        // Any other tab value builds nothing and leaves the sort label unchanged.
        switch (tabState) {
            case TabState.ACCESSORY:
                InitAccessory(acceSortType);
                setSortLabel(getSortName(TabState.ACCESSORY));
                break;
            case TabState.COSTUME:
                InitCostume(costumeSortType);
                setSortLabel(getSortName(TabState.COSTUME));
                break;
        }
    }

    /// <summary>
    /// アイテムクリア
    /// </summary>
    private void ClearItems() {
        foreach (GameObject _panel in _listPanel) {
            // Destroy takes effect at the end of the frame, but the list is emptied at once so new
            // panels are not mixed with old ones.
            Destroy(_panel);
        }
        _listPanel.Clear();
    }

    /// <summary>
    /// スクロールビューリセット
    /// </summary>
    private void ResetScrollView() {
        GameObject dScrollView = GameObject.Find("ScrollView");
        // Stops any running SpringPanel so a leftover spring motion cannot move the view after it
        // is reset.
        if (dScrollView.GetComponent<SpringPanel>()) {
            dScrollView.GetComponent<SpringPanel>().enabled = false;
        }

        // The view goes back to a fixed start point with no clip offset.
        dScrollView.transform.localPosition = new Vector3(0.0f, -50.0f, 0.0f);
        dScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0.0f, 0.0f);
    }

    /// <summary>
    /// タイトル変更
    /// </summary>
    /// <param name="title">タイトル</param>
    private void setSortLabel(String title) {
        UILabel dLabel = GameObject.Find("UI Root/SortBase/Label").GetComponent<UILabel>();
        dLabel.text = title;
    }

    /// <summary>
    /// タブに対応したソートオブジェクトを取得
    /// </summary>
    /// <param name="tabState">表示するタブ</param>
    private String getSortName(TabState tabState) {
        switch (tabState) {
            case TabState.ACCESSORY:
                return SortUtil.UserAccessorySort.getSortName(_curtAccessorySortType); ;
            case TabState.COSTUME:
                return SortUtil.UserCostumeSort.getSortName(_curtCostumeSortType);
            default:
                // Returned for a tab value that is not handled.
                return String.Empty;
        }
    }

    /// <summary>
    /// アクセサリタブ初期化処理
    /// </summary>
    private void InitAccessory(SortUtil.UserAccessorySort.SortType sortType) {

        // アクセサリ数の更新
        UI2DSprite dNumWindow = GameObject.Find("UI Root/NumWindow").GetComponent<UI2DSprite>();
        dNumWindow.sprite2D = Resources.Load<Sprite>("AccessoryCatalogScene/info_num_acce");
        UILabel dNowLbl = dNumWindow.transform.FindChild("NowNum").GetComponent<UILabel>();
        // Shows the held accessory count against the user's accessory storage size.
        dNowLbl.text = UserData.trnUserAccessory.Count.ToString();
        UILabel dMaxLbl = dNumWindow.transform.FindChild("MaxNum").GetComponent<UILabel>();
        dMaxLbl.text = UserData.trnUserBasic.accessoryStorage.ToString();

        //Accessory データの並び替え
        Dictionary<int, TrnUserAccessory> accessoryData = SortUtil.UserAccessorySort.sort(sortType, UserData.trnUserAccessory);

        // 取得キャラクター分ボタンを作成
        GameObject dScrollView = GameObject.Find("UI Root/EquipListRoot/ScrollView/Grid");
        dScrollView.GetComponent<UIGrid>().Reposition();
        Int32 dCount = 0;
        foreach (var accessory in accessoryData.Values) {
            GameObject _panel = NGUITools.AddChild(dScrollView, _panelPrefab);
            _panel.name = accessory.id.ToString();
            // The y value counts down from the item count, so 3 items get 3, 2 and 1. The layout
            // the user sees comes from the Reposition call after the loop.
            _panel.transform.localPosition = new Vector2(0, accessoryData.Count - dCount++);
            _listPanel.Add(_panel);

            EquipPanelManager dEquipPanel = _panel.GetComponent<EquipPanelManager>();
            // Each panel is named after the user accessory ID and filled from that record.
            dEquipPanel.Init(accessory);
        }

        // スクロールバーの初期化
        InitScrollBar(accessoryData.Count);

        dScrollView.GetComponent<UIGrid>().Reposition();

        // dCount equals the number of panels added, so an empty list disables remove-all.
        setRemoveButtonActive(dCount);
    }
    
    /// <summary>
    /// コスチュームタブ初期化処理
    /// </summary>
    private void InitCostume(SortUtil.UserCostumeSort.SortType sortType) {

        // コスチューム数の更新
        UI2DSprite dNumWindow = GameObject.Find("UI Root/NumWindow").GetComponent<UI2DSprite>();
        dNumWindow.sprite2D = Resources.Load<Sprite>("AccessoryCatalogScene/info_num_cos");
        UILabel dNowLbl = dNumWindow.transform.FindChild("NowNum").GetComponent<UILabel>();
        dNowLbl.text = UserData.trnUserCostume.Count.ToString();
        UILabel dMaxLbl = dNumWindow.transform.FindChild("MaxNum").GetComponent<UILabel>();
        dMaxLbl.text = UserData.trnUserBasic.costumeStorage.ToString();

        Dictionary<Int32, TrnUserCostume> costumeData = SortUtil.UserCostumeSort.sort(sortType, UserData.trnUserCostume);

        // サイズでリファイン
        MstCharacter dCharacter = MasterData.mstCharacter[UserData.trnUserCharacter[selectedCharacterId].mstId];
        // Keeps only costumes whose size equals the selected character's size, so the list and
        // scroll bar count only those. The held count above still shows all costumes.
        costumeData = RefineUserCostume(dCharacter.Size, costumeData);

        // 所持コスチューム分ボタンを作成
        GameObject dScrollView = GameObject.Find("UI Root/EquipListRoot/ScrollView/Grid");

        Int32 dCount = 0;
        foreach (TrnUserCostume dTrnUserCostume in costumeData.Values) {
            GameObject _panel = NGUITools.AddChild(dScrollView, _panelPrefab);
            // Same stacking as the accessory list. Reposition below sets the final layout.
            _panel.transform.localPosition = new Vector2(0, (costumeData.Count - dCount++));
            _panel.name = dTrnUserCostume.id.ToString();
            _listPanel.Add(_panel);

            EquipPanelManager dEquipManager = _panel.GetComponent<EquipPanelManager>();
            dEquipManager.Init(dTrnUserCostume);
        }

        // スクロールバーの初期化
        InitScrollBar(dCount);

        dScrollView.GetComponent<UIGrid>().Reposition();

        setRemoveButtonActive(dCount);
    }

    /// <summary>
    /// スクロールバーの設置
    /// </summary>
    /// <param name="i">アイテム数</param>
    private void InitScrollBar(int i) {
        // More than 2 items shows the scroll bar, with content length items × 134 against a view
        // of 400. For 5 items that is 670.
        if (2 < i) {
            _scrollBar.SetActive(true);
            _scrollBar.transform.FindChild("Bar").GetComponent<CommonScrollBar>().setScrollViewPath("UI Root/EquipListRoot/ScrollView");
            _scrollBar.transform.FindChild("Bar").GetComponent<CommonScrollBar>().settingScrollBar(i * SPACE_Y, SCROLL_BASE_SIZE);
        }
        else {
            // With 2 items or fewer the bar is hidden, and each panel's UIDragScrollView is
            // removed so the list cannot be dragged. This needs the panels to be added first.
            _scrollBar.SetActive(false);

            //スクロールビューを抜く
            foreach (GameObject _panel in _listPanel) {
                if (_panel.GetComponent<UIDragScrollView>()) {
                    Destroy(_panel.GetComponent<UIDragScrollView>());
                }
            }
        }
    }

    /// <summary>
    /// データ取得
    /// </summary>
    private void initGameObject() {
        // Both are found by scene path, and they are used by every later rebuild.
        _scrollBar = GameObject.Find("UI Root/EquipListRoot/ScrollBar");
        _removeAllBtn = GameObject.Find("UI Root/RemoveAllBtn");
    }

    /// <summary>
    /// ユーザーコスチュームのリファイン
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, TrnUserCostume> RefineUserCostume(int size, Dictionary<int, TrnUserCostume> userCostume) {
        Dictionary<int, TrnUserCostume> refinedCostume = new Dictionary<int, TrnUserCostume>();

        foreach (TrnUserCostume costume in userCostume.Values) {
            // Builds a new dictionary of matching costumes and leaves the passed-in one as it was.
            if (costume.size == size) {
                refinedCostume.Add(costume.id, costume);
            }
        }
        return refinedCostume;
    }

    private void setRemoveButtonActive(int count) {
        // With no items the button is grayed and its collider disabled, so it cannot be pressed.
        if (0 < count) {
            _removeAllBtn.GetComponent<UI2DSprite>().color = Color.white;
            _removeAllBtn.GetComponent<BoxCollider>().enabled = true;
        }
        else {
            _removeAllBtn.GetComponent<UI2DSprite>().color = Color.gray;
            _removeAllBtn.GetComponent<BoxCollider>().enabled = false;
        }
    }

    public int getListCount()
    {
        // The number of panels in the current build, which is 0 just after ClearItems.
        return _listPanel.Count;
    }

}
