/*
 * Rebuilds the equip window's list of item panels each time the window becomes active. It lists
 * all of the user's accessories, or only the user's costumes whose size matches the selected
 * character, depending on EquipOpenButton.selectEquipType. Each panel is created from a prefab
 * under ScrollView, placed 172 units below the previous one starting at y 116, and filled through
 * EquipWindowPanel.setParam. A static focusList keeps the scroll position of each list between
 * openings; accessories use key -1 and costumes use the character size. A scroll bar and dragging
 * appear only when there are three or more panels, and ResetFocus discards the saved positions.
 */
using UnityEngine;
using System.Collections.Generic;
using WWWKit;
//using gardadexlib;

public class EquipWindowControl : MonoBehaviour
{
    // 定数定義
    private const int SPACE = -172;
    /// <summary>
    /// Subtracted from the content length passed to the scroll bar, so it is slightly shorter than
    /// the panels' total pitch.
    /// </summary>
    private const int PANEL_OUT_SPACE = 12;
    private const int PANEL_POS_Y = 116;
    private const int VIEW_SIZE = 480;
    private const int BAR_SIZE = 408;
    /// <summary>
    /// Key of the list shown before any list was built; the first save stores the scroll position
    /// under -2.
    /// </summary>
    private const int FOCUS_UNKNOWN = -2;
    /// <summary>
    /// Negative, so the accessory key cannot collide with the non-negative costume size keys.
    /// </summary>
    private const int FOCUS_ACCESSORY = -1;

    private CommonScrollBar _scrollBar;
    private GameObject _scrollBarObj;
    
    private List<GameObject> _panelList = new List<GameObject>();
    /// <summary>
    /// Static so that EquipOpenButton can set it before the window is activated and OnEnable reads
    /// it.
    /// </summary>
    private static int selectCharaId = 0;
    /// <summary>
    /// Key of the list currently shown; the next OnEnable first saves the current scroll y under
    /// it, then switches it to the new list's key.
    /// </summary>
    private static int beforeFocus = FOCUS_UNKNOWN; // wear list focus 0~5 == size
    static private Dictionary<int, float> focusList = new Dictionary<int, float>();

    /// <summary>
    /// 選択したキャラクターのIDを設定またはゲットする
    /// </summary>
    public static int SelectCharaId
    {
        get { return selectCharaId; }
        set { selectCharaId = value; }
    }

    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
        //前表示されていたものを削除
        for (int i = 0; i < _panelList.Count; i++)
        {
            // Destroy takes effect at the end of the frame, but clearing the list now means no old
            // panel is indexed by the new build.
            Destroy(_panelList[i]);
        }
        _panelList.Clear();

        // ヒエラルキーから バー情報/スクロールビュー オブジェクトを取得
        _scrollBarObj = transform.parent.FindChild("Base/ScrollBar").gameObject;
        _scrollBar = transform.parent.FindChild("Base/ScrollBar/Bar").GetComponent<CommonScrollBar>() as CommonScrollBar;
        GameObject _scrollView = transform.parent.FindChild("Base/ScrollView").gameObject;

        GameObject panelTpl = Resources.Load<GameObject>("CharacterStatusScene/Prefabs/EquipPanel");

        //装備PLを作成
        int count = 0;
        float scrollPos = 0f;

        // Accessoryの場合
        if (EquipOpenButton.selectEquipType == EquipOpenButton.EquipType.Accessory)
        {
            // 現在のスクロールポジションを記憶する
            focusList[beforeFocus] = _scrollView.transform.localPosition.y;

            // No filtering: every user accessory gets a panel, in the dictionary's enumeration
            // order.
            foreach (KeyValuePair<int, TrnUserAccessory> acc in UserData.trnUserAccessory)
            {
                // パネルを追加
                _panelList.Add(NGUITools.AddChild(_scrollView, panelTpl));
                _panelList[count].name = "EquipPanel";
                // Example: panels 0, 1 and 2 are placed at y 116, -56 and -228.
                Vector3 pos = new Vector3(0, PANEL_POS_Y + count * SPACE, 0);
                _panelList[count].transform.localPosition = pos;

                // Passes the ID of the user character currently wearing the item (0 when no one
                // wears it) and the user accessory key.
                _panelList[count].GetComponent<EquipWindowPanel>().setParam(acc.Value.equipCharacterId, acc.Key, EquipOpenButton.selectEquipType);
                count++;
            }
            beforeFocus = FOCUS_ACCESSORY;
            if (focusList.ContainsKey(beforeFocus))
            {
                scrollPos = focusList[beforeFocus];
            }
        }
        else if(EquipOpenButton.selectEquipType == EquipOpenButton.EquipType.Costume)
        {
            // 現在のスクロールポジションを記憶する
            focusList[beforeFocus] = _scrollView.transform.localPosition.y;

            // The character's master size is found through the user character's mstId and used to
            // filter costumes and as the focus key.
            MstCharacter mstCharacter = MasterData.mstCharacter[UserData.trnUserCharacter[selectCharaId].mstId];
            Dictionary<int, TrnUserCostume> dic = RefineUserCostume(mstCharacter.Size, UserData.trnUserCostume);

            foreach (KeyValuePair<int, TrnUserCostume> cos in dic)
            {
                // パネルを追加
                _panelList.Add(NGUITools.AddChild(_scrollView, panelTpl));
                _panelList[count].name = "EquipPanel";
                Vector3 pos = new Vector3(0, PANEL_POS_Y + count * SPACE, 0);
                _panelList[count].transform.localPosition = pos;

                _panelList[count].GetComponent<EquipWindowPanel>().setParam(cos.Value.equipCharacterId, cos.Key, EquipOpenButton.selectEquipType);
                count++;
            }
            // Characters of different sizes see different costume lists, so each size keeps its
            // own saved scroll position.
            beforeFocus = mstCharacter.Size;
            if (focusList.ContainsKey(beforeFocus))
            {
                scrollPos = focusList[beforeFocus];
            }
        }
        // スクロール中であれば停止しておく
        if (_scrollView.GetComponent<SpringPanel>())
        {
            // A running SpringPanel would keep moving the view after the position is set below, so
            // it is stopped first.
            _scrollView.GetComponent<SpringPanel>().enabled = false;
        }
        // 初期位置を元のままにとっておく
        _scrollView.transform.localPosition = new Vector3(0, scrollPos, 0f);
        // パネルの切られ方も元のままに保っておく
        UIPanel panel = _scrollView.GetComponent<UIPanel>();
        // The clip offset mirrors the restored position, e.g. scrollPos 0 gives y -24 and
        // scrollPos 100 gives -124, so the visible area lines up with the moved panel.
        panel.clipOffset = new Vector2(0, -1 * 24f - scrollPos);

        //スクロールバーの伸び率制御
        // 追加するパネルが3枚以上の場合はスクロールバーを表示
        if (3 <= count)
        {
            _scrollBarObj.SetActive(false);
            for (int i = 0; i < _panelList.Count; i++)
            {
                // Only long lists get UIDragScrollView, so short lists cannot be dragged.
                _panelList[i].AddComponent<UIDragScrollView>();
            }
            // スクロールバー情報の伸び率制御
            // スクロールバーの親オブジェクトを有効にする
            _scrollBar.transform.parent.gameObject.SetActive(true);
            // Content length is 172 per panel minus 12, e.g. 3 panels give 504 against the 480
            // view.
            _scrollBar.settingScrollBar(-SPACE * count - PANEL_OUT_SPACE, VIEW_SIZE, BAR_SIZE);
            _scrollBarObj.SetActive(true);
        }
        // パネルが３枚未満の場合はスクロールバーを表示しない
        else
        {
            // With fewer than three panels the content size equals the view size, so the hidden
            // bar is set as a full-length bar.
            _scrollBarObj.SetActive(false);
            // スクロールバー情報の伸び率制御
            _scrollBar.settingScrollBar(VIEW_SIZE, VIEW_SIZE, BAR_SIZE);
        }
    }

    /// <summary>
    /// 指定されたサイズの衣装だけを返す
    /// </summary>
    /// <param name="size">指定するサイズ</param>
    /// <param name="userCostume">精査前リスト</param>
    /// <returns>精査後リスト</returns>
    private Dictionary<int, TrnUserCostume> RefineUserCostume(int size, Dictionary<int, TrnUserCostume> userCostume)
    {
        // The result is keyed by each costume's own id, and Dictionary.Add throws if two costumes
        // share one.
        Dictionary<int, TrnUserCostume> list = new Dictionary<int, TrnUserCostume>();

        foreach (TrnUserCostume cos in userCostume.Values)
        {
            if (cos.size == size)
            {
                list.Add(cos.id, cos);
            }
        }

        return list;
    }

    /// <summary>
    /// 前回のフォーカスを破棄する（他のキャラクターや他のRefineタイプを表示した際に情報が残っていると誤動作を起こすので）
    /// </summary>
    public static void ResetFocus()
    {
        // Called when another character or another list type is shown, so that an old scroll
        // position is not restored for the wrong list.
        focusList.Clear();
        beforeFocus = FOCUS_UNKNOWN;
    }
}
