/*
 * Builds the group list screen after the GroupList request succeeds. Start posts the request, and
 * on success init creates one window per group in MasterData.mstGroup, fills its text and icon,
 * and gives its member button the group id. A normal error shows a dialog and no windows are
 * built.
 */
using UnityEngine;
using System.Collections.Generic;
using WWWKit;

/// <summary>
/// GroupSelectControlクラス.
/// GroupScene初期化を制御する.
/// </summary>
public class GroupSelectControl : MonoBehaviour
{
	private const int SPACE_Y		= 170;
	private const int BAR_BASE_SIZE	= 400;	//ScrollBarの基本サイズ


     void Start()
     {
		this.getGroupConnect();
     }

    /// <summary>
    /// GroupWindowの生成
    /// </summary>
    private void init()
    {
        // groupCount only gives each window a distinct, decreasing y before the grid's Reposition
        // call lays all of them out.
        int groupCount = 1;
        GameObject baseObj = GameObject.Find("UI Root/Scroll View/Grid").gameObject;

        Dictionary<int, MstGroup> mstGroup = MasterData.mstGroup;
        foreach (KeyValuePair<int, MstGroup> pair in mstGroup)
        {
            //* 各コレクション分のボタンを作成する *//
            GameObject GroupWindow = NGUITools.AddChild(baseObj, Resources.Load<GameObject>("GroupCtalogScene/Prefabs/GroupWindow"));

            //データを取ってくる
            GroupWindow.transform.FindChild("GroupName/Label").GetComponent<UILabel>().text = pair.Value.Name;
            GroupWindow.transform.FindChild("ChainName/Label").GetComponent<UILabel>().text = pair.Value.PrefixString +//捕食コレクション
                                                                     pair.Value.SuffixString;//リバイバルズ
            GroupWindow.transform.FindChild("Information").GetComponent<UILabel>().text = pair.Value.Information;

            //IconをMastar情報に応じて変更する
            int groupId = pair.Value.Id;
            GroupWindow.transform.FindChild("IconBase/GroupIcon").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.GROUP_ICON, groupId, true);

            //GroupPopupに受け渡すIdをセッティングする
            GroupWindow.transform.FindChild("MemberDetailBtn").GetComponent<GroupPopupViewButton>().SelectGroupId = pair.Value.Id;

            //スクロール入力機能
            if (2 < mstGroup.Count)
            {
                GroupWindow.AddComponent<UIDragScrollView>();
            }

            //配置順番調整
            GroupWindow.transform.localPosition = new Vector2(0, -groupCount);
            groupCount++;
        }
        //全部作ったらGridを適用する
        baseObj.GetComponent<UIGrid>().Reposition();

        if (2 < mstGroup.Count)
        {
            CommonScrollBar cb = GameObject.Find("UI Root/ScrollBar/Bar").GetComponent<CommonScrollBar>();
            cb.setScrollViewPath("UI Root/Scroll View");
            cb.settingScrollBar(mstGroup.Count * SPACE_Y, BAR_BASE_SIZE);
        }
        else
        {
            GameObject.Find("UI Root/ScrollBar").SetActive(false);
        }
    }

    /// <summary>
    /// 通信によるデータ取得
    /// </summary>
    private void getGroupConnect()
    {
        // init runs only from the success callback, after the GroupList request has completed.
        WWWKit.WWWClient www = new WWWKit.WWWClient(this);
        www.OnSuccess += delegate() { 
            init(); 
        };

        www.OnNormalError += delegate(NormalError error)
        {
            CommonDialog.OpenFromText(error.ErrorMessage, "はい", null);
        };

        www.postConnect(GameSettings.ApiType.GroupList, true);
    }
}
