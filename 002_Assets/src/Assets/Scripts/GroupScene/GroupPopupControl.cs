/*
 * Fills the group detail popup each time it is enabled. It clears the scroll view's earlier
 * generated children and lays out one icon per member of the selected group. It then shows the
 * group name and the owned-versus-total member count, restores the toggle button's icon-mode look
 * and scrolls back to the start. The group comes from the static SelectGroupId, which the list
 * buttons set before activating the popup. bridge swaps between the icon grid and a text detail
 * view, renaming the toggle between IconButton and DetailButton so the toggle can tell which mode
 * is showing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// GroupPopupControlクラス.
/// GroupPopupを制御する.
/// </summary>
public class GroupPopupControl : MonoBehaviour
{
    public enum ViewType
    {
        Icon = 0,
        Detail,
    }

    /// <summary>
    /// Five icons per row; columns sit 100 apart from x = -200 and rows 100 apart downward from y =
    /// 104.
    /// </summary>
    private const int LineMaxIconNum = 5; //一行辺りのアイコン数

    //　初期Icon配置位置
    private const int DefaultPosX = -200;
    private const int DefaultPosY = 104;

    //　Iconとの間隔
    private const int AdjPosY = 100;
    private const int AdjPosX = 100;
    /// <summary>
    /// Edge icons move the whole icon outward by 3 and move its inner art back inward by 3, so the
    /// art stays in its column while the frame widens at row ends.
    /// </summary>
    private const int AdjSideX = 3; //見た目位置調整

    private const int VIEW_AREA = 346;  //ScrollViewの可視領域
    private const int BAR_BASE_SIZE = 346;  //ScrollBarの基本サイズ

    /// <summary>
    /// Static so a list button can set it before the popup activates; OnEnable and both views read
    /// it, so it must be a key of MasterData.mstGroup by then.
    /// </summary>
    public static int SelectGroupId;	//選択されたGroupId

    void OnEnable()
    {

        //*自動生成したものは削除する
        Transform[] myChilds = transform.FindChild("Scroll View").GetComponentsInChildren<Transform>();
        foreach (Transform child in myChilds)
        {
            if (child.gameObject.name != "Scroll View")
            {
                Destroy(child.gameObject);
            }
        }

        showCatalog();

        GameObject.Find("GroupNameSpace/Label").GetComponent<UILabel>().text = MasterData.mstGroup[SelectGroupId].Name;

        if (UserData.haveMembers.ContainsKey(SelectGroupId))
        {
            // Owned members are stored as one comma-separated string per group, and the count
            // shown is the number of split entries; a group absent from haveMembers shows 0.
            string[] split = UserData.haveMembers[SelectGroupId].Split(',');
            GameObject.Find("GroupCharaNum/Num").GetComponent<UILabel>().text = split.Length.ToString();
        }
        else
        {
            GameObject.Find("GroupCharaNum/Num").GetComponent<UILabel>().text = "0";
        }
        GameObject.Find("GroupCharaNum/Max").GetComponent<UILabel>().text = MasterData.mstGroup[SelectGroupId].Members.Count.ToString();

        //ボタン画像・名前リセット
        if (GameObject.Find("DetailButton"))
        {
            GameObject.Find("DetailButton").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("GroupCtalogScene/btn_info_2");
            GameObject.Find("DetailButton").GetComponent<UIButton>().normalSprite2D = Resources.Load<Sprite>("GroupCtalogScene/btn_info_2");
            GameObject.Find("DetailButton").name = "IconButton";
        }

        // The scroll view is reset after the new icons are built, so the first row starts in view.
        resetScrollViewPosition(GameObject.Find("GroupPopup/Scroll View"));
    }

    /// <summary>
    /// カタログの描画
    /// </summary>
    private void showCatalog()
    {
        // Master member order decides icon order. The owned ids parsed from the same comma string
        // only choose full or gray tint, and a non-integer entry makes int.Parse throw.
        List<int> groupList = MasterData.mstGroup[SelectGroupId].Members;
        List<int> haveList = new List<int>();

        haveList.Clear();
        if (UserData.haveMembers.ContainsKey(SelectGroupId))
        {
            string[] split = UserData.haveMembers[SelectGroupId].Split(',');
            for (int i = 0; i < split.Length; i++)
            {
                haveList.Add(int.Parse(split[i]));
            }
        }
        GameObject myGroup = gameObject.transform.FindChild("GroupIcon").gameObject;
        int groupId = SelectGroupId;
        myGroup.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.GROUP_ICON, groupId, true);

        // 生成元データを取得
        Sprite[] charaFrameSprites = Resources.LoadAll<Sprite>("FriendScene/friend_obj");
        // Frame pieces are picked by name from the sheet: base1 for a row's left end, base2 for
        // the middle, base3 for the right end. This size is used for the extra piece that closes
        // short rows.
        var addCircleScale = new Vector2(104, 112);


        // Icon作成
        GameObject Container = transform.FindChild("Scroll View").gameObject;
        for (int i = 0; i < groupList.Count; i++)
        {
            // Each icon is built from the Icon prefab under the scroll view and named with the
            // character id.
            GameObject Icon = NGUITools.AddChild(Container, Resources.Load<GameObject>("GroupCtalogScene/Prefabs/Icon"));

            // キャラアイコンを設定する
            var attribute = Icon.transform.FindChild("Attribute").gameObject;
            var character = attribute.transform.FindChild("Character").gameObject;
            var circle = attribute.transform.FindChild("Circle").gameObject;
            var rare = attribute.transform.FindChild("Rare").gameObject;
            Icon.name = groupList[i].ToString();
            // The rarity badge uses the character's EventLimitBreakFlag with its rarity, while the
            // base and frame use attribute with rarity.
            int evolutionFlag = MasterData.mstCharacter[groupList[i]].EventLimitBreakFlag;
            attribute.GetComponent<UI2DSprite>().sprite2D =
                ResourceManager.loadSprite(
                    ResourceManager.FileType.CHARA_CIRCLE_BASE,
                    MasterData.mstCharacter[groupList[i]].Attribute,
                    MasterData.mstCharacter[groupList[i]].Rarity,
                    true);
            circle.GetComponent<UI2DSprite>().sprite2D =
                ResourceManager.loadSprite(
                    ResourceManager.FileType.CHARA_CIRCLE_FRAME,
                    MasterData.mstCharacter[groupList[i]].Attribute,
                    MasterData.mstCharacter[groupList[i]].Rarity,
                    true);
            rare.GetComponent<UI2DSprite>().sprite2D =
                ResourceManager.loadSprite(
                    ResourceManager.FileType.CHARA_CIRCLE_RARE,
                    evolutionFlag,
                    MasterData.mstCharacter[groupList[i]].Rarity,
                    true);
            character.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON, groupList[i], true);


            // 現在の行数・左右判定用
            int pageIndex = i / LineMaxIconNum;
            int lineIndex = i % LineMaxIconNum;
            bool isLastSet = (2 >= groupList.Count - (pageIndex * LineMaxIconNum));

            // Column 0 takes the left-end frame, and in a short row it also gets a right-end piece
            // 8 to the right so the row looks closed.
            if (0 == lineIndex)
            {          //*左はじ
                attribute.transform.localPosition = new Vector2(AdjSideX, 0);
                Icon.transform.localPosition = new Vector2(DefaultPosX + (AdjPosX * lineIndex) - AdjSideX, DefaultPosY - (AdjPosY * pageIndex));
                Icon.GetComponent<UI2DSprite>().sprite2D = System.Array.Find<Sprite>(charaFrameSprites, delegate (Sprite sprite) { return sprite.name.Equals("fs_cha_base1"); });
                if (isLastSet)
                {//次のアイテムがないので釣り合いを取る
                    var addCircle = new GameObject("addCircle");
                    addCircle.transform.parent = Icon.transform;
                    UI2DSprite LastSprite = addCircle.AddComponent<UI2DSprite>();
                    LastSprite.sprite2D = System.Array.Find<Sprite>(charaFrameSprites, delegate (Sprite sprite) { return sprite.name.Equals("fs_cha_base3"); });
                    LastSprite.GetComponent<UIWidget>().SetDimensions((int)addCircleScale.x, (int)addCircleScale.y);
                    LastSprite.transform.localPosition = new Vector3(8, 0, 0);
                    LastSprite.transform.localScale = new Vector3(1, 1, 1);
                }
            }
            else if (4 == lineIndex || (groupList.Count - 1) == i)
            {//*右はじ

                // Column 4, or the last member when the row is shorter, takes the right-end frame.
                // A single-icon row never reaches here because column 0 is tested first.
                attribute.transform.localPosition = new Vector2(-AdjSideX, 0);
                Icon.transform.localPosition = new Vector2(DefaultPosX + (AdjPosX * lineIndex) + AdjSideX, DefaultPosY - (AdjPosY * pageIndex));
                Icon.GetComponent<UI2DSprite>().sprite2D = System.Array.Find<Sprite>(charaFrameSprites, delegate (Sprite sprite) { return sprite.name.Equals("fs_cha_base3"); });
                if (isLastSet)
                {//次のアイテムがないので釣り合いを取る
                    var addCircle = new GameObject("addCircle");
                    addCircle.transform.parent = Icon.transform;
                    UI2DSprite LastSprite = addCircle.AddComponent<UI2DSprite>();
                    LastSprite.sprite2D = System.Array.Find<Sprite>(charaFrameSprites, delegate (Sprite sprite) { return sprite.name.Equals("fs_cha_base1"); });
                    LastSprite.GetComponent<UIWidget>().SetDimensions((int)addCircleScale.x, (int)addCircleScale.y);
                    LastSprite.transform.localPosition = new Vector3(-8, 0, 0);
                    LastSprite.transform.localScale = new Vector3(1, 1, 1);
                }
            }
            else
            {//*それ以外
                // Middle columns get the middle frame and no side adjustment.
                attribute.transform.localPosition = new Vector2(0, 0);
                Icon.transform.localPosition = new Vector2(DefaultPosX + (AdjPosX * lineIndex), DefaultPosY - (AdjPosY * pageIndex));
                Icon.GetComponent<UI2DSprite>().sprite2D = System.Array.Find<Sprite>(charaFrameSprites, delegate (Sprite sprite) { return sprite.name.Equals("fs_cha_base2"); });
            }


            // グレーアウトさせるか判定
            if (haveList.Contains(groupList[i]))
            {
                // Owned members keep a white tint on all four layers; members not owned are grayed
                // on the same four layers below.
                Debug.Log("所持済:" + groupList[i]);
                character.GetComponent<UI2DSprite>().color = Color.white;
                attribute.GetComponent<UI2DSprite>().color = Color.white;
                circle.GetComponent<UI2DSprite>().color = Color.white;
                rare.GetComponent<UI2DSprite>().color = Color.white;
            }
            else
            {
                Debug.Log("未取得:" + groupList[i]);
                character.GetComponent<UI2DSprite>().color = Color.gray;
                attribute.GetComponent<UI2DSprite>().color = Color.gray;
                circle.GetComponent<UI2DSprite>().color = Color.gray;
                rare.GetComponent<UI2DSprite>().color = Color.gray;
            }
        }

        //ScrollBarの表示OnOFF調整
        int targetY = groupList.Count / LineMaxIconNum;
        if (0 < groupList.Count % LineMaxIconNum)
        {
            targetY++;
        }

        // More than 15 members, which is beyond three full rows, turns on the scroll bar and its
        // touch area, sized from rows times 100 against the 346 view; otherwise both are hidden.
        if (15 < groupList.Count)
        {
            GameObject.Find("GroupPopup").transform.FindChild("TouchArea").gameObject.SetActive(true);
            GameObject.Find("GroupPopup").transform.FindChild("ScrollBar").gameObject.SetActive(true);
            var cb = GameObject.Find("GroupPopup/ScrollBar/Bar").GetComponent<CommonScrollBar>();
            cb.setScrollViewPath("GroupPopup/Scroll View");
            cb.settingScrollBar(targetY * AdjPosY, VIEW_AREA, BAR_BASE_SIZE);
        }
        else
        {
            GameObject.Find("GroupPopup").transform.FindChild("TouchArea").gameObject.SetActive(false);
            GameObject.Find("GroupPopup").transform.FindChild("ScrollBar").gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// 詳細ボタンの描画.
    /// </summary>
    private void showDetail()
    {

        // Adds one detail prefab under the scroll view at (-100, 44) and fills the chain name,
        // description and effect text from the group master. The scroll bar and touch area are
        // turned off in this view.
        GameObject Container = transform.FindChild("Scroll View").gameObject;
        GameObject Detail = NGUITools.AddChild(Container, Resources.Load<GameObject>("GroupCtalogScene/Prefabs/DeteilObjects"));
        Detail.transform.localPosition = new Vector2(DefaultPosX + 100, DefaultPosY - 60);

        GameObject name = Detail.transform.FindChild("GroupChainName/Label").gameObject;
        GameObject infomation = Detail.transform.FindChild("GroupInfo").gameObject;
        GameObject effect = Detail.transform.FindChild("ChainInfo").gameObject;

        name.GetComponent<UILabel>().text = MasterData.mstGroup[SelectGroupId].PrefixString +
                                            MasterData.mstGroup[SelectGroupId].SuffixString;
        infomation.GetComponent<UILabel>().text = MasterData.mstGroup[SelectGroupId].Information;
        effect.GetComponent<UILabel>().text = MasterData.mstGroup[SelectGroupId].EffectInformation;


        GameObject.Find("GroupPopup").transform.FindChild("TouchArea").gameObject.SetActive(false);
        GameObject.Find("GroupPopup").transform.FindChild("ScrollBar").gameObject.SetActive(false);
    }

    /// <summary>
    /// ViewButtonからの指定を受け、画面を描画する.
    /// </summary>
    public void bridge(ViewType type)
    {
        //*自動生成したものは削除する
        Transform[] myChilds = transform.FindChild("Scroll View").GetComponentsInChildren<Transform>();
        // Clears generated children as OnEnable does. Because Destroy is deferred, old and new
        // objects coexist until the frame ends.
        foreach (Transform child in myChilds)
        {
            if (child.gameObject.name != "Scroll View")
            {
                Destroy(child.gameObject);
            }
        }
        //ポジションリセット
        resetScrollViewPosition(GameObject.Find("GroupPopup/Scroll View"));

        // Each case finds the toggle by its current name, so the request must match the mode: Icon
        // expects DetailButton and Detail expects IconButton. GroupViewChangeButton keeps that
        // pairing by choosing the type from its own name.
        switch (type)
        {
            case ViewType.Icon:
                showCatalog();

                //ボタン画像・名前変更
                GameObject.Find("DetailButton").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("GroupCtalogScene/btn_info_2");
                GameObject.Find("DetailButton").GetComponent<UIButton>().normalSprite2D = Resources.Load<Sprite>("GroupCtalogScene/btn_info_2");
                GameObject.Find("DetailButton").name = "IconButton";
                break;

            case ViewType.Detail:

                showDetail();

                GameObject.Find("IconButton").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("GroupCtalogScene/btn_info_3");
                GameObject.Find("IconButton").GetComponent<UIButton>().normalSprite2D = Resources.Load<Sprite>("GroupCtalogScene/btn_info_3");
                GameObject.Find("IconButton").name = "DetailButton";
                break;

            default:
                break;
        }
    }


    /// <summary>
    /// ScrollViewの座標を初期位置に設定する.
    /// </summary>
    private void resetScrollViewPosition(GameObject scrollView)
    {
        // Any active SpringPanel is stopped first so it cannot move the view away from the reset
        // position. The view is then put at its fixed start with zero clip offset.
        if (scrollView.GetComponent<SpringPanel>())
        {
            scrollView.GetComponent<SpringPanel>().enabled = false;
        }
        scrollView.transform.localPosition = new Vector3(99.6f, -44.0f, 0);
        scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
    }

}
