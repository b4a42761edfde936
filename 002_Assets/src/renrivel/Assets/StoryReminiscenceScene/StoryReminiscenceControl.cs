/*
 * Builds a replay menu of story scenes in four tabs (main story, character, group and event), plus
 * a detail list of the episodes inside one entry. Awake hides every list and requests
 * StoryProgress from the server. When the request succeeds, it builds either the main-story list
 * or, if the static detailId is not -1, the detail list for that id. Each tab builder takes a
 * dictionary from its get...List method, which walks UserData.storyShowProgress and keeps only
 * quests that were entered (start scene) or cleared (end scene). It then clones one prefab row per
 * entry under an NGUI grid and records the row in _listManager or _detailListManager. tabBridge
 * destroys every recorded row and rebuilds the chosen tab; initDetailChapter uses the static
 * activeTab to pick its data source and scenario types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoryReminiscenceControl : MonoBehaviour
{
    /// <summary>
    /// The values start at 1, so STORY=1, CHARACTER=2, GROUP=3 and EVENT=4. Code compares them with
    /// the plain int activeTab and with the int passed to tabBridge, so callers pass these numbers,
    /// not the enum.
    /// </summary>
    private enum tabType { STORY = 1, CHARACTER, GROUP, EVENT }

    /// <summary>
    /// Chapter key that replaces the stored area key for every tutorial-type quest.
    /// initDetailChapter also checks it to choose the prologue scenario type and the tutorial
    /// title.
    /// </summary>
    const int TUTORIAL_AREA = -2;
    /// <summary>
    /// Chapter key that replaces the area key for study-type quests. Any key other than this and
    /// TUTORIAL_AREA is titled "第N章".
    /// </summary>
    const int STUDY_AREA = 0;

    /// <summary>
    /// Together with STORY_TYPE and STUDY_TYPE, these are the only quest Type values the main-story
    /// list and its detail accept. Group quests are picked out by the literal Type 7 elsewhere.
    /// </summary>
    const int TUTORIAL_TYPE = 1;
    const int STORY_TYPE = 2;
    const int STUDY_TYPE = 9;

    /// <summary>
    /// Static, so the value outlives this component. Only tabBridge assigns it, and
    /// initDetailChapter and getQuestDetailList read it to decide which progress data and scenario
    /// types to use.
    /// </summary>
    public static int activeTab = 1;
    /// <summary>
    /// -1 means no detail list. initDetailChapter stores its chapter here, and Awake reads it after
    /// the server reply to reopen that detail list in a new instance.
    /// </summary>
    public static int detailId = -1;

    /// <summary>
    /// True while the detail list is on screen. initDetailChapter sets it; tabBridge and
    /// onPushBackKey clear it.
    /// </summary>
    public bool _detailFlg = false;

    /// <summary>
    /// Vertical spacing per row: a row for id N is placed at y = -N*140, so chapter 3 sits at -420.
    /// The list builders also use count*140 as the content height given to the scroll bar.
    /// </summary>
    const int SPACE_Y = 140;
    const int BAR_BASE_SIZE = 400;

    List<string> _saveList;
    List<string> _saveDetailList;

    /// <summary>
    /// Prefab cloned for every row of all four tab lists, so it must contain Label, Information,
    /// CharaIconBaseLeft/Right (with 2D Sprite, Base, Frame and Rare) and GroupIcon children.
    /// </summary>
    public GameObject _storyChapterPanel;
    /// <summary>
    /// Prefab cloned for each episode row in the detail list; it needs Label and Information
    /// children.
    /// </summary>
    public GameObject _detailChapterPanel;

    /// <summary>
    /// The five parents are cached in Awake and toggled with SetActive. Later lookups go through
    /// the always-active roots, because GameObject.Find does not return inactive objects.
    /// </summary>
    GameObject _storyChapterParent;
    GameObject _charaChapterParent;
    GameObject _groupChapterParent;
    GameObject _eventChapterParent;
    GameObject _detailChapterParent;
    /// <summary>
    /// Title for the event detail list, taken from the EventName of the last matching quest seen by
    /// the group/event branch of getQuestDetailList.
    /// </summary>
    string _eventName;
    /// <summary>
    /// Lowest quest key seen by the group/event branch of getQuestDetailList. That branch resets it
    /// to 99999999 on each call.
    /// </summary>
    int _eventFirstId;

    /// <summary>
    /// Rows of the current tab list keyed by the entry id (chapter key, character id, group id or
    /// event id), kept so tabBridge and initListManager can destroy them. Writing an existing key
    /// replaces only the stored reference.
    /// </summary>
    Dictionary<int, GameObject> _listManager = new Dictionary<int, GameObject>();
    /// <summary>
    /// Detail rows keyed by twice the episode id for the start row and twice plus one for the end
    /// row, matching the row ids built in initDetailChapter.
    /// </summary>
    Dictionary<int, GameObject> _detailListManager = new Dictionary<int, GameObject>();

    // シナリオファイルのパス情報
    private const string SUB_START_NAME = "/sub_start_battle_";
    private const string MAIN_END_NAME = "/main_end_battle_";
    private const string SUB_END_NAME = "/sub_end_battle_";
    private const string EVENT_END_NAME = "/event_end_battle_";
    private const string MAIN_PACK_NAME = "adv/main_battle_";
    /// <summary>
    /// getCharacterQuestDetailList joins these pieces: for character 12, episode 3 it checks
    /// "adv/sub_battle_12/sub_start_battle_12_3.txt" and the matching sub_end_battle_ path.
    /// </summary>
    private const string SUB_PACK_NAME = "adv/sub_battle_";
    private const string EVENT_PACK_NAME = "adv/event_battle_";

    /// <summary>
    /// Every root must exist and be active in the scene. GameObject.Find returns null otherwise,
    /// and the chained .transform call then throws before anything else runs.
    /// </summary>
    private void Awake()
    {
        _storyChapterParent = GameObject.Find("StoryChapterRoot").transform.FindChild("StoryChapterParent").gameObject;
        // Each parent is hidden at once, so no list shows until the progress data has arrived and
        // one of them is built.
        _storyChapterParent.SetActive(false);

        _charaChapterParent = GameObject.Find("CharaChapterRoot").transform.FindChild("CharaChapterParent").gameObject;
        _charaChapterParent.SetActive(false);

        _groupChapterParent = GameObject.Find("GroupChapterRoot").transform.FindChild("GroupChapterParent").gameObject;
        _groupChapterParent.SetActive(false);

        _eventChapterParent = GameObject.Find("EventChapterRoot").transform.FindChild("EventChapterParent").gameObject;
        _eventChapterParent.SetActive(false);

        _detailChapterParent = GameObject.Find("DetailChapterRoot").transform.FindChild("DetailChapterParent").gameObject;
        _detailChapterParent.SetActive(false);

        SoundSwitchManager.playBGM("bgm02", this, true);

        // The list builders read UserData.storyShowProgress, so they run only in this request's
        // success callback. If the request does not succeed, this method builds nothing.
        WWWKit.WWWClient client = new WWWKit.WWWClient(this);
        client.OnSuccess += () => 
        {
            // A detailId left over from an earlier instance reopens that detail list instead of
            // the chapter list. activeTab, which is also static, then decides which kind of detail
            // is built.
            if (detailId == -1)
            {
                initStoryChapter();
            }
            else
            {
                initDetailChapter(detailId);
            }
        };
        client.postConnect(GameSettings.ApiType.StoryProgress, true);
    }


    // ストーリー回想 第◯章」リストの初期化
    private void initStoryChapter()
    {
        // The parent is shown before its rows are rebuilt. The detail parent is not hidden here,
        // so callers such as tabBridge hide it first.
        _storyChapterParent.SetActive(true);

        GameObject grid = _storyChapterParent.transform.FindChild("ScrollView/Grid").gameObject;

        // Becomes false when the list is empty or has fewer than four rows; only then is the
        // scroll bar hidden.
        bool bar = true;

        //「第〇章」クリア状況（ユーザ進度データ）(サーバから取得)
        Dictionary<int, StoryPanelParam> chapterParamList = getQuestList();

        // 子要素をすべて削除する
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            // Clears rows left in the grid by an earlier build before new ones are added.
            NGUITools.Destroy(grid.transform.GetChild(i));
        }

        // An empty dictionary shows the "Empty" child and hides the scroll bar; the loop below
        // then adds nothing.
        if (chapterParamList.Count == 0)
        {
            _storyChapterParent.transform.FindChild("Empty").gameObject.SetActive(true);
            bar = false;
        }
        else
        {
            _storyChapterParent.transform.FindChild("Empty").gameObject.SetActive(false);
        }

        foreach (KeyValuePair<int, StoryPanelParam> panel in chapterParamList)
        {
            int id = panel.Value.id;
            // Each row is named with its chapter key as text, for example "-2" for the tutorial
            // row.
            _listManager[id] = NGUITools.AddChild(grid, _storyChapterPanel);
            _listManager[id].name = id.ToString();

            // With one to three chapters, every row loses its UIDragScrollView, so the short list
            // cannot be dragged. For example, three chapters means all three rows lose it and the
            // bar stays hidden.
            if (chapterParamList.Count < 4)
            {
                UnityEngine.Object.Destroy(_listManager[id].GetComponent<UIDragScrollView>());
                bar = false;
            }

            // Keys map straight to height: tutorial -2 gives y = +280, study 0 gives y = 0 and
            // chapter 1 gives y = -140. UIGrid.Reposition below may then re-lay them out.
            _listManager[id].transform.localPosition = new Vector3(0, id * SPACE_Y * -1, 0);

            _listManager[id].transform.FindChild("Label").GetComponent<UILabel>().text = panel.Value.name;
            _listManager[id].transform.FindChild("Information").GetComponent<UILabel>().text = string.Empty;


            // charaIds comes from StartAdvCharaId. At most two icons are filled, left then right,
            // and slots without an id keep the prefab's images.
            if (panel.Value.charaIds.Count != 0)
            {
                string[] baseName = { "CharaIconBaseLeft", "CharaIconBaseRight" };

                // The loop stops at whichever is shorter, the two slots or the id list. Three ids
                // fill only the first two slots.
                for (int i = 0; baseName.Length > i && panel.Value.charaIds.Count > i; i++)
                {
                    int charaId = panel.Value.charaIds[i];

                    // Id 0 leaves the slot untouched. Id -1 loads the navigator icon from
                    // Resources instead of character data.
                    if (charaId == 0)
                    {
                        continue;
                    }
                    else if (charaId == -1)
                    {
                        // ナビ
                        _listManager[id].transform.FindChild(baseName[i] + "/2D Sprite").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Tutorial/Img/navi_icon");
                    }
                    else
                    {
                        // Any other id must exist in MasterData.mstCharacter; its attribute,
                        // rarity and limit-break flag choose the base, frame and rarity sprites.
                        int attribute = MasterData.mstCharacter[charaId].Attribute;
                        int rarity = MasterData.mstCharacter[charaId].Rarity;
                        int eventLimitBreakFlag = MasterData.mstCharacter[charaId].EventLimitBreakFlag;

                        _listManager[id].transform.FindChild(baseName[i] + "/2D Sprite").GetComponent<UI2DSprite>().sprite2D
                            = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON, charaId, true);
                        _listManager[id].transform.FindChild(baseName[i] + "/Base").GetComponent<UI2DSprite>().sprite2D
                            = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE, attribute, rarity, true);
                        _listManager[id].transform.FindChild(baseName[i] + "/Frame").GetComponent<UI2DSprite>().sprite2D
                            = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME, attribute, rarity, true);
                        _listManager[id].transform.FindChild(baseName[i] + "/Rare").GetComponent<UI2DSprite>().sprite2D
                            = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE, eventLimitBreakFlag, rarity, true);
                    }
                }
            }
            else
            {
                // Only logs; the row stays with its label and no icons.
                Debug.Log("主要キャラ未設定!!");
            }
        }

        // Lets the NGUI grid lay out the rows just added.
        grid.GetComponent<UIGrid>().Reposition();

        if (bar)
        {
            GameObject.Find("StoryChapterRoot").transform.FindChild("StoryChapterParent/ScrollBar/Bar").gameObject.SetActive(true);
            GameObject.Find("StoryChapterRoot").transform.FindChild("StoryChapterParent/ScrollBar/Base").gameObject.SetActive(true);

            CommonScrollBar script = GameObject.Find("StoryChapterRoot").transform.FindChild("StoryChapterParent/ScrollBar/Bar").GetComponent<CommonScrollBar>();
            script.setScrollViewPath("StoryChapterRoot/StoryChapterParent/ScrollView");
            // Content height is the row count times 140, so five chapters give 700. 430 and 408
            // are passed as fixed sizes for this list.
            script.settingScrollBar(chapterParamList.Count * SPACE_Y, 430.0f, 408.0f);
        }
        else
        {
            // Both the bar and its base are hidden when the list is empty or short.
            GameObject.Find("StoryChapterRoot").transform.FindChild("StoryChapterParent/ScrollBar/Bar").gameObject.SetActive(false);
            GameObject.Find("StoryChapterRoot").transform.FindChild("StoryChapterParent/ScrollBar/Base").gameObject.SetActive(false);
        }
    }

    //キャラ回想 キャラリストの初期化（ユーザがプレイしていないキャラは表示しない）
    private void initCharacterChapter()
    {
        // Same build steps as initStoryChapter, but each entry is a single character whose id is
        // also the row key.
        _charaChapterParent.SetActive(true);
        GameObject grid = _charaChapterParent.transform.FindChild("ScrollView/Grid").gameObject;

        bool bar = true;
        // Contains only characters with at least one entered episode, keyed by character id.
        Dictionary<int, StoryPanelParam> charaParamList = getCharacterQuestList();

        // 子要素をすべて削除する
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            NGUITools.Destroy(grid.transform.GetChild(i));
        }

        if (charaParamList.Count == 0)
        {
            _charaChapterParent.transform.FindChild("Empty").gameObject.SetActive(true);
            bar = false;
        }
        else
        {
            _charaChapterParent.transform.FindChild("Empty").gameObject.SetActive(false);
        }

        foreach (KeyValuePair<int, StoryPanelParam> panel in charaParamList)
        {
            int id = panel.Value.id;
            _listManager[id] = NGUITools.AddChild(grid, _storyChapterPanel);
            _listManager[id].name = id.ToString();
            
            // Fewer than four characters removes dragging from every row and hides the bar, as in
            // the story list.
            if (charaParamList.Count < 4)
            {
                UnityEngine.Object.Destroy(_listManager[id].GetComponent<UIDragScrollView>());
                bar = false;
            }

            // The row height comes from the character id, so character 20 is placed at y = -2800
            // until the grid repositions it.
            _listManager[id].transform.localPosition = new Vector3(0, id * SPACE_Y * -1, 0);

            // The label is read again from master data instead of the param's name; the two hold
            // the same value here.
            _listManager[id].transform.FindChild("Label").GetComponent<UILabel>().text = MasterData.mstCharacter[id].Name;
            _listManager[id].transform.FindChild("Information").GetComponent<UILabel>().text = string.Empty;

            // Only the left icon slot is used, showing the character itself.
            _listManager[id].transform.FindChild("CharaIconBaseLeft/2D Sprite").GetComponent<UI2DSprite>().sprite2D
                = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON, id, true);

            int attribute = MasterData.mstCharacter[id].Attribute;
            int rarity = MasterData.mstCharacter[id].Rarity;
            int eventLimitBreakFlag = MasterData.mstCharacter[id].EventLimitBreakFlag;

            _listManager[id].transform.FindChild("CharaIconBaseLeft/Base").GetComponent<UI2DSprite>().sprite2D
                = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE, attribute, rarity, true);
            _listManager[id].transform.FindChild("CharaIconBaseLeft/Frame").GetComponent<UI2DSprite>().sprite2D
                = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME, attribute, rarity, true);
            _listManager[id].transform.FindChild("CharaIconBaseLeft/Rare").GetComponent<UI2DSprite>().sprite2D
                = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE, eventLimitBreakFlag, rarity, true);
        }

        grid.GetComponent<UIGrid>().Reposition();

        if (bar)
        {
            GameObject.Find("CharaChapterRoot").transform.FindChild("CharaChapterParent/ScrollBar/Bar").gameObject.SetActive(true);
            GameObject.Find("CharaChapterRoot").transform.FindChild("CharaChapterParent/ScrollBar/Base").gameObject.SetActive(true);

            CommonScrollBar script = GameObject.Find("CharaChapterRoot").transform.FindChild("CharaChapterParent/ScrollBar/Bar").GetComponent<CommonScrollBar>();
            script.setScrollViewPath("CharaChapterRoot/CharaChapterParent/ScrollView");
            // Same scroll settings as the story list, with a content height of 140 per character.
            script.settingScrollBar(charaParamList.Count * SPACE_Y, 430.0f, 408.0f);
        }
        else
        {
            GameObject.Find("CharaChapterRoot").transform.FindChild("CharaChapterParent/ScrollBar/Bar").gameObject.SetActive(false);
            GameObject.Find("CharaChapterRoot").transform.FindChild("CharaChapterParent/ScrollBar/Base").gameObject.SetActive(false);
        }
    }

    // ユーザが見れるグループストーリ（共通ストーリ通過済 + グループ章 進捗有）
    private void initGroupChapter()
    {
        // Builds one row per group that has group-type quests the player has entered or cleared.
        _groupChapterParent.SetActive(true);
        GameObject grid = _groupChapterParent.transform.FindChild("ScrollView/Grid").gameObject;
        bool bar = true;

        // 子要素をすべて削除する
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            NGUITools.Destroy(grid.transform.GetChild(i));
        }


        // Keyed by group id, which is taken from the first character of each quest's
        // StartAdvCharaId.
        Dictionary<int, StoryPanelParam> groupParamList = getGroupQuestList();



        if (groupParamList.Count == 0)
        {
            _groupChapterParent.transform.FindChild("Empty").gameObject.SetActive(true);
            bar = false;
        }
        else
        {
            _groupChapterParent.transform.FindChild("Empty").gameObject.SetActive(false);
        }
        foreach (KeyValuePair<int, StoryPanelParam> panel in groupParamList)
        {
            int id = panel.Value.id;
            _listManager[id] = NGUITools.AddChild(grid, _storyChapterPanel);
            _listManager[id].name = id.ToString();
            
            // Fewer than four groups disables dragging on every row and hides the bar.
            if (groupParamList.Count < 4)
            {
                UnityEngine.Object.Destroy(_listManager[id].GetComponent<UIDragScrollView>());
                bar = false;
            }

            _listManager[id].transform.localPosition = new Vector3(0, id * SPACE_Y * -1, 0);

            // This first sets the label to the quest's EventName; if the row has characters, it is
            // then replaced by the group name below.
            _listManager[id].transform.FindChild("Label").GetComponent<UILabel>().text = panel.Value.name;
            _listManager[id].transform.FindChild("Information").GetComponent<UILabel>().text = string.Empty;
            if (panel.Value.charaIds.Count != 0)
            {
                string[] baseName = { "CharaIconBaseLeft", "CharaIconBaseRight" };

                // Unlike the story list, ids of 0 or -1 are not special-cased here. Every id read
                // must be a key in MasterData.mstCharacter.
                for (int i = 0; baseName.Length > i && panel.Value.charaIds.Count > i; i++)
                {
                    int charaId = panel.Value.charaIds[i];

                    int attribute = MasterData.mstCharacter[charaId].Attribute;
                    int rarity = MasterData.mstCharacter[charaId].Rarity;
                    int eventLimitBreakFlag = MasterData.mstCharacter[charaId].EventLimitBreakFlag;


                    _listManager[id].transform.FindChild(baseName[i] + "/2D Sprite").GetComponent<UI2DSprite>().sprite2D
                        = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON, charaId, true);
                    _listManager[id].transform.FindChild(baseName[i] + "/Base").GetComponent<UI2DSprite>().sprite2D
                        = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE, attribute, rarity, true);
                    _listManager[id].transform.FindChild(baseName[i] + "/Frame").GetComponent<UI2DSprite>().sprite2D
                        = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME, attribute, rarity, true);
                    _listManager[id].transform.FindChild(baseName[i] + "/Rare").GetComponent<UI2DSprite>().sprite2D
                        = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE, eventLimitBreakFlag, rarity, true);
                }

                // グループアイコンを関連づけるキャラの番号は0とする（同じグループ所属と仮定）
                UI2DSprite groupIcon = _listManager[id].transform.FindChild("GroupIcon").GetComponent<UI2DSprite>();

                // The group is taken from the first character only. getGroupQuestList keyed the
                // entry by the same character's GroupId, so grpid equals the row id.
                int grpid = MasterData.mstCharacter[panel.Value.charaIds[0]].GroupId;
                groupIcon.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.GROUP_ICON, grpid, true);

                // グループ名
                _listManager[id].transform.FindChild("Label").GetComponent<UILabel>().text = MasterData.mstGroup[grpid].Name;
            }
        }

        // Reposition runs after all rows, including their group icons, are set.
        grid.GetComponent<UIGrid>().Reposition();

        if (bar)
        {
            GameObject.Find("GroupChapterRoot").transform.FindChild("GroupChapterParent/ScrollBar/Bar").gameObject.SetActive(true);
            GameObject.Find("GroupChapterRoot").transform.FindChild("GroupChapterParent/ScrollBar/Base").gameObject.SetActive(true);

            CommonScrollBar script = GameObject.Find("GroupChapterRoot").transform.FindChild("GroupChapterParent/ScrollBar/Bar").GetComponent<CommonScrollBar>();
            script.setScrollViewPath("GroupChapterRoot/GroupChapterParent/ScrollView");
            script.settingScrollBar(groupParamList.Count * SPACE_Y, 430.0f, 408.0f);
        }
        else
        {
            GameObject.Find("GroupChapterRoot").transform.FindChild("GroupChapterParent/ScrollBar/Bar").gameObject.SetActive(false);
            GameObject.Find("GroupChapterRoot").transform.FindChild("GroupChapterParent/ScrollBar/Base").gameObject.SetActive(false);
        }
    }

    // ユーザが参加している（達成した）イベントを表示する
    private void initEventChapter()
    {
        // Builds one row per event the player has entered or cleared, keyed by EventId.
        _eventChapterParent.SetActive(true);

        GameObject grid = _eventChapterParent.transform.FindChild("ScrollView/Grid").gameObject;
        bool bar = true;

        // 子要素をすべて削除する
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            NGUITools.Destroy(grid.transform.GetChild(i));
        }

        // Group quests (Type 7) are already excluded by getEventQuestList.
        Dictionary<int, StoryPanelParam> eventParamList = getEventQuestList();

        if (eventParamList.Count == 0)
        {
            _eventChapterParent.transform.FindChild("Empty").gameObject.SetActive(true);
            bar = false;
        }
        else
        {
            _eventChapterParent.transform.FindChild("Empty").gameObject.SetActive(false);
        }

        foreach (KeyValuePair<int, StoryPanelParam> panel in eventParamList)
        {
            int id = panel.Value.id;
            _listManager[id] = NGUITools.AddChild(grid, _storyChapterPanel);
            _listManager[id].name = id.ToString();
            
            // Same rule as the other lists: fewer than four rows hides the bar and disables
            // dragging on each row.
            if (eventParamList.Count < 4)
            {
                bar = false;
                UnityEngine.Object.Destroy(_listManager[id].GetComponent<UIDragScrollView>());
            }

            // The row height comes from the EventId, so large ids place rows far down until the
            // grid repositions them.
            _listManager[id].transform.localPosition = new Vector3(0, id * SPACE_Y * -1, 0);

            _listManager[id].transform.FindChild("Label").GetComponent<UILabel>().text = panel.Value.name;
            _listManager[id].transform.FindChild("Information").GetComponent<UILabel>().text = string.Empty;

            if (panel.Value.charaIds.Count != 0)
            {
                string[] baseName = { "CharaIconBaseLeft", "CharaIconBaseRight" };

                // Icons come from the first one or two character ids of the event's first
                // qualifying quest.
                for (int i = 0; baseName.Length > i && panel.Value.charaIds.Count > i; i++)
                {
                    int charaId = panel.Value.charaIds[i];
                    int attribute = MasterData.mstCharacter[charaId].Attribute;
                    int rarity = MasterData.mstCharacter[charaId].Rarity;
                    int eventLimitBreakFlag = MasterData.mstCharacter[charaId].EventLimitBreakFlag;

                    _listManager[id].transform.FindChild(baseName[i] + "/2D Sprite").GetComponent<UI2DSprite>().sprite2D
                        = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON, charaId, true);
                    _listManager[id].transform.FindChild(baseName[i] + "/Base").GetComponent<UI2DSprite>().sprite2D
                        = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE, attribute, rarity, true);
                    _listManager[id].transform.FindChild(baseName[i] + "/Frame").GetComponent<UI2DSprite>().sprite2D
                        = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME, attribute, rarity, true);
                    _listManager[id].transform.FindChild(baseName[i] + "/Rare").GetComponent<UI2DSprite>().sprite2D
                        = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE, eventLimitBreakFlag, rarity, true);
                }
            }
        }

        grid.GetComponent<UIGrid>().Reposition();

        if (bar)
        {
            GameObject.Find("EventChapterRoot").transform.FindChild("EventChapterParent/ScrollBar/Bar").gameObject.SetActive(true);
            GameObject.Find("EventChapterRoot").transform.FindChild("EventChapterParent/ScrollBar/Base").gameObject.SetActive(true);

            // This lookup uses a full path from the root instead of FindChild, but reaches the
            // same Bar object.
            CommonScrollBar script = GameObject.Find("EventChapterRoot/EventChapterParent/ScrollBar/Bar").GetComponent<CommonScrollBar>();
            script.setScrollViewPath("EventChapterRoot/EventChapterParent/ScrollView");
            script.settingScrollBar(eventParamList.Count * SPACE_Y, 430.0f, 408.0f);
        }
        else
        {
            GameObject.Find("EventChapterRoot").transform.FindChild("EventChapterParent/ScrollBar/Bar").gameObject.SetActive(false);
            GameObject.Find("EventChapterRoot").transform.FindChild("EventChapterParent/ScrollBar/Base").gameObject.SetActive(false);
        }
    }


    // １ユーザ向け章間データ
    private class StoryPanelParam
    {
        /// <summary>
        /// Meaning depends on the builder: chapter key, character id, group id or event id for list
        /// rows, or an episode number or quest id for detail rows. It also sets the row's height.
        /// </summary>
        public int id;
        /// <summary>
        /// Chapter title or event name for list rows, or quest name for detail rows; the character
        /// detail list leaves it empty.
        /// </summary>
        public string name;
        /// <summary>
        /// Character ids parsed from StartAdvCharaId with empty parts dropped, or the single
        /// character for character entries.
        /// </summary>
        public List<int> charaIds;
        /// <summary>
        /// Scenario id of the start scene, or 0 when it is not available; initDetailChapter adds a
        /// start row only when it is above 0.
        /// </summary>
        public int startAdvId;
        /// <summary>
        /// Scenario id of the end scene, or 0 when it is not available; an end row is added only
        /// when it is above 0.
        /// </summary>
        public int endAdvId;
        /// <summary>
        /// Middle part of each detail row's name key: the area key for story, the character id for
        /// character, and the EventId for group and event.
        /// </summary>
        public int areaId;

        /// <summary>
        /// Comma-separated labels: part 0 labels the start row and part 1 the end row in
        /// initDetailChapter.
        /// </summary>
        public string chapterSubtitle;
        /// <summary>
        /// Comma-separated descriptions, split the same way as chapterSubtitle.
        /// </summary>
        public string episodeSubtitle;
    }

    // 指定章での詳細画面を初期化する
    public void initDetailChapter(int chapter)
    {
        // Saved in the static field so a new instance of this scene can reopen this detail list
        // from Awake.
        detailId = chapter;
        _detailFlg = true;
        // The key format depends on the tab: a running episode count for story, the episode id for
        // character, and the quest id for group and event.
        Dictionary<string, StoryPanelParam> questParamList = new Dictionary<string, StoryPanelParam>();

        // どのタブが開いているか判断する
        Debug.Log("chapter:" + chapter);

        // activeTab must already hold the tab that produced the chapter id. GROUP and EVENT both
        // call getQuestDetailList, which branches on activeTab itself.
        switch (activeTab)
        {
            case (int)tabType.STORY:
                _storyChapterParent.SetActive(false);
                questParamList = getQuestDetailList(chapter);
                break;

            case (int)tabType.CHARACTER:
                _charaChapterParent.SetActive(false);
                questParamList = getCharacterQuestDetailList(chapter);
                break;

            case (int)tabType.GROUP:
                _groupChapterParent.SetActive(false);
                questParamList = getQuestDetailList(chapter);
                break;

            case (int)tabType.EVENT:
                _eventChapterParent.SetActive(false);
                questParamList = getQuestDetailList(chapter);
                break;
        }

        _detailChapterParent.SetActive(true);

        GameObject grid = _detailChapterParent.transform.FindChild("ScrollView/Grid").gameObject;
        bool bar = true;

        // 子要素をすべて削除する
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            NGUITools.Destroy(grid.transform.GetChild(i));
        }

        // These defaults are overwritten below for each of the four tab values.
        SceneStart.advType startBattl = SceneStart.advType.MAIN_BATTLE_START;   //	本編クエストスタート系
        SceneStart.advType endBattl = SceneStart.advType.MAIN_BATTLE_END;		//	本編クエストエンド系


        // Picks the scenario types whose int values form the first part of each row's name key.
        switch (activeTab)
        {
            case (int)tabType.STORY:
                startBattl = SceneStart.advType.MAIN_BATTLE_START;
                endBattl = SceneStart.advType.MAIN_BATTLE_END;
                // The tutorial uses the prologue type for both its start and end rows.
                if (chapter == TUTORIAL_AREA)
                {
                    startBattl = SceneStart.advType.SAMPLE_PROLOGUE;
                    endBattl = SceneStart.advType.SAMPLE_PROLOGUE;
                }
                else if (chapter == STUDY_AREA)
                {
                    startBattl = SceneStart.advType.EVENT_BATTLE_START;
                    endBattl = SceneStart.advType.EVENT_BATTLE_END;
                }
                break;

            case (int)tabType.CHARACTER:

                startBattl = SceneStart.advType.SUB_BATTLE_START;
                endBattl = SceneStart.advType.SUB_BATTLE_END;
                break;

            case (int)tabType.GROUP:
                startBattl = SceneStart.advType.EVENT_BATTLE_START;
                endBattl = SceneStart.advType.EVENT_BATTLE_END;
                break;

            case (int)tabType.EVENT:
                startBattl = SceneStart.advType.EVENT_BATTLE_START_2;
                endBattl = SceneStart.advType.EVENT_BATTLE_END_2;
                break;
        }

        // 各サブメニュー情報を描画します
        if (activeTab == (int)tabType.STORY)
        {
            _detailChapterParent.transform.FindChild("TitlePanel").gameObject.SetActive(true);
            if (chapter == TUTORIAL_AREA)
            {
                _detailChapterParent.transform.FindChild("TitlePanel/Label").GetComponent<UILabel>().text = "チュートリアル";
            }
            else if (chapter == STUDY_AREA)
            {
                _detailChapterParent.transform.FindChild("TitlePanel/Label").GetComponent<UILabel>().text = "学習クエスト";
            }
            else
            {
                _detailChapterParent.transform.FindChild("TitlePanel/Label").GetComponent<UILabel>().text = "第" + chapter.ToString() + "章";
            }
            _detailChapterParent.transform.FindChild("GroupTitlePanel").gameObject.SetActive(false);
        }
        else if (activeTab == (int)tabType.CHARACTER)
        {
            _detailChapterParent.transform.FindChild("TitlePanel").gameObject.SetActive(true);
            _detailChapterParent.transform.FindChild("TitlePanel/Label").GetComponent<UILabel>().text
                = MasterData.mstCharacter[chapter].Name;
            _detailChapterParent.transform.FindChild("GroupTitlePanel").gameObject.SetActive(false);
        }
        else if (activeTab == (int)tabType.GROUP)
        {
            _detailChapterParent.transform.FindChild("TitlePanel").gameObject.SetActive(false);
            // Only the first entry is read, then the loop breaks. Its charaIds is never empty,
            // because the group branch of getQuestDetailList skips quests whose first character id
            // is missing or not positive.
            foreach (KeyValuePair<string, StoryPanelParam> panel in questParamList)
            {
                // 先頭のキャラからグループを反映
                int grpid = MasterData.mstCharacter[panel.Value.charaIds[0]].GroupId;
                _detailChapterParent.transform.FindChild("GroupTitlePanel").gameObject.SetActive(true);
                UILabel groupName = _detailChapterParent.transform.FindChild("GroupTitlePanel/Label").GetComponent<UILabel>();
                UI2DSprite groupIcon = _detailChapterParent.transform.FindChild("GroupTitlePanel/GroupIcon").GetComponent<UI2DSprite>();
                groupName.text = MasterData.mstGroup[grpid].Name;
                groupIcon.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.GROUP_ICON, grpid, true);
                break;
            }
        }
        else
        {
            _detailChapterParent.transform.FindChild("TitlePanel").gameObject.SetActive(true);
            // _eventName was filled by getQuestDetailList in the switch above, so it matches this
            // chapter.
            _detailChapterParent.transform.FindChild("TitlePanel/Label").GetComponent<UILabel>().text = _eventName;
            _detailChapterParent.transform.FindChild("GroupTitlePanel").gameObject.SetActive(false);
        }

        List<string> listArea = new List<string>();
        // Episode number for the default "第X話" label. On the story tab it is overwritten with each
        // entry's key.
        int i_tep = 1;	//「第X話」ラベル用の変数

        foreach (KeyValuePair<string, StoryPanelParam> panel in questParamList)
        {
            // Start rows use even ids and end rows odd ids, so the two scenes of an episode sit
            // next to each other. For example, episode id 3 gives a start row 6 at y = -840 and an
            // end row 7 at y = -980.
            int id = panel.Value.id * 2;
            var areaId = panel.Value.areaId;

            if (activeTab == (int)tabType.STORY)
            {
                // On the story tab the key is the episode's position in its chapter, so the label
                // shows that number. On other tabs the number counts only start rows actually
                // added, starting from 1.
                i_tep = int.Parse(panel.Key);
            }

            // Built as "startType-area-advId", for example "T-5-101" where T is the int value of
            // startBattl. It names the row and prevents duplicate rows.
            var key_index = string.Empty;		//クエストキー（種別-エリア-シナリオID）
            var label = string.Empty;
            var information = string.Empty;


            Debug.Log("panel.Key" + panel.Key);
            Debug.Log("panel.Value.chapterSubtitle:" + panel.Value.chapterSubtitle);
            Debug.Log("panel.Value.episodeSubtitle:" + panel.Value.episodeSubtitle);

            // Split always returns at least one element, so index 0 exists. "Intro,Finale" gives
            // the start label "Intro" and the end label "Finale".
            string[] sz_chapSub = panel.Value.chapterSubtitle.Split(',');
            string[] sz_epiSub = panel.Value.episodeSubtitle.Split(',');



            if ( panel.Value.startAdvId > 0)
            {
                key_index = ((int)startBattl).ToString() + "-" + areaId + "-" + panel.Value.startAdvId;
                label = "第" + i_tep + "話";
                information = panel.Value.name;

                // An empty part 0 keeps the default "第X話" label and the quest name.
                if (0 < sz_chapSub.Length && 0 < sz_chapSub[0].Length) { label = sz_chapSub[0]; }
                if (0 < sz_epiSub.Length && 0 < sz_epiSub[0].Length) { information = sz_epiSub[0]; }


                // A row whose key was already added is skipped, and then i_tep does not advance.
                if (!listArea.Contains(key_index))
                {
                    _detailListManager[id] = NGUITools.AddChild(grid, _detailChapterPanel);
                    _detailListManager[id].name = key_index;
                    _detailListManager[id].transform.localPosition = new Vector3(0, id * SPACE_Y * -1, 0);
                    _detailListManager[id].transform.FindChild("Label").GetComponent<UILabel>().text = label;
                    _detailListManager[id].transform.FindChild("Information").GetComponent<UILabel>().text = information;
                    listArea.Add(key_index);
                    i_tep++;
                }
            }

            if ( panel.Value.endAdvId > 0)
            {
                // The end row takes the odd id just after its start row, even when the start row
                // was skipped.
                ++id;
                key_index = ((int)endBattl).ToString() + "-" + areaId + "-" + panel.Value.endAdvId;

                label = "エピローグ";
                information = panel.Value.name;

                // Here only the length is checked: "Intro," gives an empty end label, while
                // "Intro" keeps "エピローグ".
                if (1 < sz_chapSub.Length) { label = sz_chapSub[1]; }
                if (1 < sz_epiSub.Length) { information = sz_epiSub[1]; }


                if (!listArea.Contains(key_index))
                {
                    _detailListManager[id] = NGUITools.AddChild(grid, _detailChapterPanel);
                    _detailListManager[id].name = key_index;
                    _detailListManager[id].transform.localPosition = new Vector3(0, id * SPACE_Y * -1, 0);
                    _detailListManager[id].transform.FindChild("Label").GetComponent<UILabel>().text = label;
                    _detailListManager[id].transform.FindChild("Information").GetComponent<UILabel>().text = information;
                    listArea.Add(key_index);
                }
            }
        }

        // This counts rows over both start and end rows. With fewer than four, dragging is removed
        // from each row and the bar is hidden.
        if (grid.transform.childCount < 4)
        {
            bar = false;
            for (int i = 0; i < grid.transform.childCount; i++)
            {
                NGUITools.Destroy(grid.transform.GetChild(i).GetComponent<UIDragScrollView>());
            }
        }

        grid.GetComponent<UIGrid>().Reposition();
        if (bar)
        {
            GameObject.Find("DetailChapterRoot").transform.FindChild("DetailChapterParent/ScrollBar/Bar").gameObject.SetActive(true);
            GameObject.Find("DetailChapterRoot").transform.FindChild("DetailChapterParent/ScrollBar/Base").gameObject.SetActive(true);

            CommonScrollBar script = GameObject.Find("DetailChapterRoot").transform.FindChild("DetailChapterParent/ScrollBar/Bar").GetComponent<CommonScrollBar>();
            script.setScrollViewPath("DetailChapterRoot/DetailChapterParent/ScrollView");
            // Detail rows use 110 per row and a size of 350, not the 140 and 430 of the tab lists.
            // For example, six rows give a content height of 660.
            script.settingScrollBar(grid.transform.childCount * 110, 350.0f, 408.0f);
        }
        else
        {
            GameObject.Find("DetailChapterRoot").transform.FindChild("DetailChapterParent/ScrollBar/Bar").gameObject.SetActive(false);
            GameObject.Find("DetailChapterRoot").transform.FindChild("DetailChapterParent/ScrollBar/Base").gameObject.SetActive(false);
        }

        // Moves the detail view back to its starting offset each time it is built.
        resetDetailScrollViewPosition(GameObject.Find("DetailChapterRoot/DetailChapterParent/ScrollView"));
    }

    // 章ごとのクエストのデータを読み込みます
    private Dictionary<int, StoryPanelParam> getQuestList()
    {
        var retListParam = new Dictionary<int, StoryPanelParam>();

        // 「第◯章」クリア状態の取得
        // クエスト（ストーリー用）の情報
        var data = UserData.storyShowProgress.questProgress as IDictionary;

        // キー情報
        foreach (DictionaryEntry progress1 in data)
        {
            foreach (DictionaryEntry progress2 in (IDictionary)progress1.Value)
            {
                var chapter = progress2.Key.ToString();	//エリア情報（章ごと）
                foreach (DictionaryEntry progress3 in (IDictionary)progress2.Value)
                {
                    // Keys must be numeric text, or int.Parse throws.
                    int key = int.Parse(chapter);
                    var obj = (StoryShowProgress.QuestProgress)progress3.Value;
                    int start = 0, goal = 0;

                    // All tutorial quests share the key -2. Ids 10000 and 10001 get fixed start
                    // and end ids (1 and 2, or 3 and 4), so they appear even with no entries.
                    if (obj.Type == TUTORIAL_TYPE)	//チュートリアルなら
                    {
                        key = TUTORIAL_AREA;
                        if (obj.Id == 10000){ start = 1; goal = 2; }
                        if (obj.Id == 10001) { start = 3; goal = 4; }
                    }
                    if (obj.Type == STUDY_TYPE)	//学習用クエスト
                    {
                        key = STUDY_AREA;
                    }


                    // Only the first quest that qualifies for a chapter creates its entry. A
                    // chapter whose earlier quests were never entered is still filled by a later
                    // quest.
                    if (!retListParam.ContainsKey(key))
                    {
                        if (obj.Type != TUTORIAL_TYPE && obj.Type != STORY_TYPE && obj.Type != STUDY_TYPE)
                        {
                            continue;
                        }

                        //本編クエスト
                        // [IF]トータル進行度でStart/Endのどちらを表示するか決める
                        int allEntryCount = obj.EasyEntryCount + obj.NormalEntryCount + obj.HardEntryCount + obj.VeryhardEntryCount + obj.NightmareEntryCount;
                        // For tutorial quests this replaces the preset start id only when
                        // StartAdvId is above 0 and there is at least one entry.
                        if (obj.StartAdvId > 0 && allEntryCount > 0)
                        {

                            start = obj.StartAdvId;
                        }
                        int allClearCount = obj.EasyClearCount + obj.NormalClearCount + obj.HardClearCount + obj.VeryhardClearCount + obj.NightmareClearCount;
                        if (obj.EndAdvId > 0 && allClearCount > 0)
                        {
                            goal = obj.EndAdvId;
                        }
                        // [IF]開始か終了の話があるならクエストパネルパラメータをつくる
                        if(start > 0 || goal > 0)
                        {
                            var questParam = new StoryPanelParam();
                            questParam.id = key;
                            Debug.Log("areaKey:" + key);

                            if (key == TUTORIAL_AREA)
                            {
                                questParam.name = "チュートリアル";
                            }
                            else if (key == STUDY_AREA)
                            {
                                questParam.name = "学習クエスト";
                            }
                            else
                            {
                                questParam.name = "第" + key.ToString() + "章";
                            }


                            questParam.charaIds = new List<int>();
                            // Empty parts are skipped, so "12,,34" gives [12, 34]. Any other part
                            // that is not numeric makes int.Parse throw.
                            string[] chara = obj.StartAdvCharaId.Split(',');
                            for (int i = 0; chara.Length > i; i++)
                            {
                                if (string.Empty == chara[i])
                                {
                                    continue;
                                }
                                questParam.charaIds.Add(int.Parse(chara[i]));
                            }

                            questParam.chapterSubtitle = obj.chapterSubtitle;
                            questParam.episodeSubtitle = obj.episodeSubtitle;

                            // The key is the chapter key, so initStoryChapter places the row by
                            // chapter number.
                            retListParam[key] = questParam;
                        }
                    }
                }
            }
        }

        return retListParam;
    }


    // ユーザごとに回想が見れるキャラ（キャラ章クリア済）を全て登録する Key=>mstCharacterId
    private Dictionary<int, StoryPanelParam> getCharacterQuestList()
    {
        Dictionary<int, StoryPanelParam> retList = new Dictionary<int, StoryPanelParam>();

        // Maps character id to a dictionary of CharacterQuestProgress entries.
        var data = UserData.storyShowProgress.characterQuestProgress as IDictionary;

        foreach (DictionaryEntry progress1 in data)
        {
            foreach (DictionaryEntry progress2 in (IDictionary)progress1.Value)
            {
                // The outer key is unboxed to int, so it must be stored as a boxed int or the cast
                // throws.
                int key = (int)progress1.Key;
                if (!retList.ContainsKey(key))
                {
                    StoryShowProgress.CharacterQuestProgress progress = (StoryShowProgress.CharacterQuestProgress)progress2.Value;
                    // The first episode with EntryCount above 0 creates the character's entry.
                    // Once the entry exists, later episodes are skipped by the ContainsKey check.
                    if (progress.EntryCount == 0)
                    {
                        continue;
                    }

                    StoryPanelParam charaParam = new StoryPanelParam();
                    charaParam.id = key;
                    // The character id must exist in MasterData.mstCharacter.
                    charaParam.name = MasterData.mstCharacter[key].Name;
                    charaParam.charaIds = new List<int>();
                    charaParam.charaIds.Add(key);
                    charaParam.chapterSubtitle = progress.chapterSubtitle;
                    charaParam.episodeSubtitle = progress.episodeSubtitle;

                    retList[key] = charaParam;
                }
            }
        }
        return retList;
    }

    // ユーザごとにグループ関係のクエストを集める.
    // キーは、グループIDを使う.グループに所属するキャラIDやグループ名等はstartAdvCharaIdから検索する
    private Dictionary<int, StoryPanelParam> getGroupQuestList()
    {
        Dictionary<int, StoryPanelParam> retList = new Dictionary<int, StoryPanelParam>();

        // Reads the same quest progress tree as getQuestList, but keeps only Type 7 quests.
        var data = UserData.storyShowProgress.questProgress as IDictionary;

        // キー情報
        foreach (DictionaryEntry progress1 in data)
        {
            foreach (DictionaryEntry progress2 in (IDictionary)progress1.Value)
            {
                foreach (DictionaryEntry progress3 in (IDictionary)progress2.Value)
                {
                    StoryShowProgress.QuestProgress obj = (StoryShowProgress.QuestProgress)progress3.Value;

                    if (obj.Type != 7)	//グループ向けのタイプでなければ無視
                    {
                        continue;
                    }

                    // 最初に入っているユニットが、リストに入っていうグループ所属のユニットかどうか、をチェックする
                    string[] chara = obj.StartAdvCharaId.Split(',');
                    // Split never returns an empty array; this check skips quests whose first
                    // character id is empty.
                    if (chara.Length == 0 || string.Empty == chara[0])	//意味のある文字列でなければだめ
                    {
                        continue;
                    }
                    // The first character's GroupId is the key. It is dropped when the group is
                    // missing from MasterData.mstGroup.
                    var grpKey = MasterData.mstCharacter[int.Parse(chara[0])].GroupId;
                    if (!MasterData.mstGroup.ContainsKey(grpKey))
                    {
                        continue;
                    }

                    // Only the first qualifying quest per group is kept, and it supplies the row's
                    // name, icons and subtitles.
                    if (retList.ContainsKey(grpKey)){
                        continue;
                    }



                    int start = 0;
                    int goal = 0;

                    int allEntryCount = obj.EasyEntryCount + obj.NormalEntryCount + obj.HardEntryCount + obj.VeryhardEntryCount + obj.NightmareEntryCount;
                    if (obj.StartAdvId > 0 && allEntryCount > 0)
                    {
                        start = obj.StartAdvId;
                    }
                    int allClearCount = obj.EasyClearCount + obj.NormalClearCount + obj.HardClearCount + obj.VeryhardClearCount + obj.NightmareClearCount;
                    if (obj.EndAdvId > 0 && allClearCount > 0)
                    {
                        goal = obj.EndAdvId;
                    }

                    // Entered or cleared in any difficulty, as in getQuestList.
                    if (start > 0 || goal > 0)
                    {
                        StoryPanelParam charaParam = new StoryPanelParam();
                        charaParam.id = grpKey;
                        // initGroupChapter later replaces this name with the group's name.
                        charaParam.name = obj.EventName;
                        charaParam.charaIds = new List<int>();
                        for (int i = 0; chara.Length > i; i++)
                        {
                            if (string.Empty == chara[i])
                            {
                                continue;
                            }

                            charaParam.charaIds.Add(int.Parse(chara[i]));
                        }

                        charaParam.chapterSubtitle = obj.chapterSubtitle;
                        charaParam.episodeSubtitle = obj.episodeSubtitle;

                        retList[grpKey] = charaParam;
                    }
                }
            }
        }

        return retList;
    }

    // プレイ済みのイベントクエスト（startAdvId、endAdvId。エピソードとして）のみを突合せ確認する
    private Dictionary<int, StoryPanelParam> getEventQuestList()
    {
        var retParamList = new Dictionary<int, StoryPanelParam>();

        // Walks the same quest tree, keeping quests with a positive EventId that are not group
        // quests.
        var questClearData = UserData.storyShowProgress.questProgress as IDictionary;
       
        foreach (DictionaryEntry progress1 in questClearData)
        {
            foreach (DictionaryEntry progress2 in (IDictionary)progress1.Value)
            {
                foreach (DictionaryEntry progress3 in (IDictionary)progress2.Value)
                {
                    var checkData = (StoryShowProgress.QuestProgress)progress3.Value;

                    // イベントでないなら
                    if (checkData.EventId <= 0 || checkData.Type == 7)
                    {
                        continue;
                    }

                    // The first quest per event that reaches this point fills the entry. Later
                    // quests of that event are skipped even if they have more progress.
                    if (retParamList.ContainsKey(checkData.EventId))
                    {
                        continue;
                    }

                    int start = 0;
                    int goal = 0;

                    int allEntryCount = checkData.EasyEntryCount + checkData.NormalEntryCount + checkData.HardEntryCount + checkData.VeryhardEntryCount + checkData.NightmareEntryCount;
                    if (checkData.StartAdvId > 0 && allEntryCount > 0)
                    {
                        start = checkData.StartAdvId;
                    }
                    int allClearCount = checkData.EasyClearCount + checkData.NormalClearCount + checkData.HardClearCount + checkData.VeryhardClearCount + checkData.NightmareClearCount;
                    if (checkData.EndAdvId > 0 && allClearCount > 0)
                    {
                        goal = checkData.EndAdvId;
                    }

                    if (start > 0 || goal > 0)
                    {
                        var questParam = new StoryPanelParam();
                        questParam.id = checkData.EventId;// イベントのid
                        questParam.name = checkData.EventName;
                        questParam.charaIds = new List<int>();
                        // areaId is set to the EventId so detail keys for this event share it.
                        questParam.areaId = checkData.EventId;

                        string[] chara = checkData.StartAdvCharaId.Split(',');
                        for (int i = 0; chara.Length > i; i++)
                        {
                            if (string.Empty == chara[i])
                            {
                                continue;
                            }
                            questParam.charaIds.Add(int.Parse(chara[i]));
                        }

                        questParam.chapterSubtitle = checkData.chapterSubtitle;
                        questParam.episodeSubtitle = checkData.episodeSubtitle;

                        // Keyed by EventId, which initEventChapter also uses as the row id.
                        retParamList[checkData.EventId] = questParam;
                    }
                }
            }
        }



        return retParamList;
    }


    // ストーリークエストデータを使い、クエスト登録データを返す
    // キャラ章は別の関数で取得する
    private Dictionary<string, StoryPanelParam> getQuestDetailList(int chapter)	//本編詳細取得
    {
        // STORY reads chapters; every other tab falls through to the group/event branch, including
        // CHARACTER, which initDetailChapter never routes here.
        if (activeTab == (int)tabType.STORY)
        {
            var retList = new Dictionary<string, StoryPanelParam>();

            var data = UserData.storyShowProgress.questProgress as IDictionary;//クエ情報


            // Counts the qualifying quests of the chapter in walk order, including ones not yet
            // unlocked, so episode numbers keep gaps. For example, with A entered, B locked and C
            // entered, A is "1" and C is "3".
            int curTuto = 0;
            // エリアID
            foreach (DictionaryEntry progress1 in data)
            {
                foreach (DictionaryEntry progress2 in (IDictionary)progress1.Value)
                {
                    var chapter_ = progress2.Key.ToString();	//エリア

                    // クリア状態
                    foreach (DictionaryEntry progress3 in (IDictionary)progress2.Value)
                    {
                        var tepArea_ = progress3.Key.ToString();
                        var data_ = (StoryShowProgress.QuestProgress)progress3.Value;

                        // Uses the same key rules as getQuestList: tutorial becomes -2 and study
                        // becomes 0.
                        var key = int.Parse(chapter_);
                        int start = 0;
                        int goal = 0;
                        if (data_.Type == TUTORIAL_TYPE)
                        {
                            key = TUTORIAL_AREA;
                            if (data_.Id == 10000)
                            {
                                start = 1;
                                goal = 2;
                            }
                            if (data_.Id == 10001)
                            {
                                start = 3;
                                goal = 4;
                            }
                        }

                        if (data_.Type == STUDY_TYPE)	//学習用
                        {
                            key = STUDY_AREA;
                        }


                        // Only quests of the requested chapter go on; all others are skipped
                        // before counting.
                        if (key != chapter)
                        {
                            continue;
                        }

                        if (data_.Type != TUTORIAL_TYPE && data_.Type != STORY_TYPE && data_.Type != STUDY_TYPE)
                        {
                            continue;
                        }


                        // Each quest of the chapter that has a start or end scene id, and every
                        // tutorial quest, advances the episode number, whether unlocked or not.
                        if (0 < data_.StartAdvId || 0 < data_.EndAdvId || data_.Type == TUTORIAL_TYPE)
                        {
                            ++curTuto;
                        }

                        // クリア回数
                        int allEntryCount = data_.EasyEntryCount + data_.NormalEntryCount + data_.HardEntryCount + data_.VeryhardEntryCount + data_.NightmareEntryCount;
                        if (0 < data_.StartAdvId && 0 < allEntryCount)
                        {
                            start = data_.StartAdvId;
                        }
                        int allClearCount = data_.EasyClearCount + data_.NormalClearCount + data_.HardClearCount + data_.VeryhardClearCount + data_.NightmareClearCount;
                        if (0 < data_.EndAdvId && 0 < allClearCount)
                        {
                            goal = data_.EndAdvId;
                        }

                        // An unlocked quest is stored under its episode number as text, and its id
                        // is that number.
                        if (0 < start || 0 < goal)
                        {
                            var questParam = new StoryPanelParam();
                            questParam.id = curTuto;
                            questParam.name = data_.Name;
                            questParam.startAdvId = start;
                            questParam.endAdvId = goal;
                            // The area key is unboxed directly here, so level-2 keys must be boxed
                            // ints as well as numeric text.
                            questParam.areaId = (int)progress2.Key;

                            questParam.chapterSubtitle = data_.chapterSubtitle;
                            questParam.episodeSubtitle = data_.episodeSubtitle;

                            retList[curTuto.ToString()] = questParam;
                        }
                    }
                }
            }
            return retList;
        }
        else// グループ・イベント
        {
            // Both reset on each call, before any matching quest is read.
            _eventName = string.Empty;
            _eventFirstId = 99999999;

            var retList = new Dictionary<string, StoryPanelParam>();
            var data = UserData.storyShowProgress.questProgress as IDictionary;

            foreach (DictionaryEntry progress1 in data)
            {
                foreach (DictionaryEntry progress2 in (IDictionary)progress1.Value)
                {
                    foreach (DictionaryEntry progress3 in (IDictionary)progress2.Value)
                    {
                        var key = progress3.Key.ToString();
                        var data_ = (StoryShowProgress.QuestProgress)progress3.Value;

                        // On the event tab, only quests of the requested EventId go on.
                        if ( activeTab == (int)tabType.EVENT && data_.EventId != chapter )
                        {
                            continue;
                        }

                        // On the group tab, only Type 7 quests whose first character belongs to
                        // the requested group go on. Quests with an empty or non-positive first id
                        // are skipped before the master lookup.
                        if (activeTab == (int)tabType.GROUP)
                        {
                            // 章に含まれているメンバから所属を特定
                            string[] charaIDs = data_.StartAdvCharaId.Split(',');
                            if (charaIDs.Length == 0 || string.Empty == charaIDs[0])
                            {
                                continue;
                            }
                            int charaChpID = int.Parse(charaIDs[0]);
                            if (0 >= charaChpID)
                            {
                                continue;
                            }

                            int charaGroupID = MasterData.mstCharacter[charaChpID].GroupId;
                            if( data_.Type != 7 || charaGroupID != chapter )
                            {
                                continue;
                            }
                        }

                        int start = 0;
                        int goal = 0;
                        // 回数確認
                        int allEntryCount = data_.EasyEntryCount + data_.NormalEntryCount + data_.HardEntryCount + data_.VeryhardEntryCount + data_.NightmareEntryCount;
                        if (0 < data_.StartAdvId && 0 < allEntryCount)
                        {
                            start = data_.StartAdvId;
                        }
                        int allClearCount = data_.EasyClearCount + data_.NormalClearCount + data_.HardClearCount + data_.VeryhardClearCount + data_.NightmareClearCount;
                        if (0 < data_.EndAdvId && 0 < allClearCount )
                        {
                            goal = data_.EndAdvId;
                        }

                        // Unlocked when entered or cleared in any difficulty, as in the list
                        // builders.
                        if (0 < start || 0 < goal)
                        {
                            var questParam = new StoryPanelParam();
                            // The level-3 key must be numeric text. It becomes the episode id that
                            // sets the row height.
                            questParam.id = int.Parse(key);
                            questParam.name = data_.Name;//クエスト名
                            questParam.startAdvId = start;
                            questParam.endAdvId = goal;
                            questParam.charaIds = new List<int>();


                            questParam.areaId = data_.EventId;

                            string[] chara = data_.StartAdvCharaId.Split(',');
                            for (int i = 0; chara.Length > i; i++)
                            {
                                if (string.Empty == chara[i])
                                {
                                    continue;
                                }
                                questParam.charaIds.Add(int.Parse(chara[i]));
                            }

                            questParam.chapterSubtitle = data_.chapterSubtitle;
                            questParam.episodeSubtitle = data_.episodeSubtitle;

                            // Keyed by the quest's own Id as text. Quests with the same Id replace
                            // the earlier one.
                            retList[data_.Id.ToString()] = questParam;
                        }

                        // This runs for every quest that passes the filters, unlocked or not, so
                        // the last one read sets the title.
                        _eventName = data_.EventName; //イベント名
                        _eventFirstId = Math.Min(_eventFirstId, int.Parse(key));
                    }
                }
            }

            return retList;
        }
    }

    // キャラの章に含まれる話分だけパネルのデータを作る
    private Dictionary<string, StoryPanelParam> getCharacterQuestDetailList(int mstCharaId)
    {

        var retList = new Dictionary<string, StoryPanelParam>();

        // Maps character id to that character's episode progress.
        var data = UserData.storyShowProgress.characterQuestProgress as IDictionary;
        foreach (DictionaryEntry progress1 in data)
        {
            int charaid = (int)progress1.Key;
            // Only the requested character's episodes are read.
            if (charaid != mstCharaId)	//クエスト確定
            {
                continue;
            }

            foreach (DictionaryEntry progress2 in (IDictionary)progress1.Value)
            {
                StoryShowProgress.CharacterQuestProgress progress = (StoryShowProgress.CharacterQuestProgress)progress2.Value;
                if (progress.EntryCount == 0)
                {
                    continue;
                }

                int start = 0;
                int goal = 0;

                // A scene is offered only when its progress allows it and the scenario file
                // exists. For example, an entered but uncleared episode 3 yields start = 3 and
                // goal = 0.
                if (0 < progress.EntryCount &&
                    ResourceManager.foundSenarioScript(SUB_PACK_NAME + charaid + SUB_START_NAME + charaid + "_" + progress.Id + ".txt"))
                {
                    start = progress.Id;
                }
                if (0 < progress.ClearCount &&
                    ResourceManager.foundSenarioScript(SUB_PACK_NAME + charaid + SUB_END_NAME + charaid + "_" + progress.Id + ".txt"))
                {
                    goal = progress.Id;
                }

                // [If]シナリオファイルが見つかる、という条件を満たせば・・・
                if (0 < start || 0 < goal)
                {
                    var paramList = new StoryPanelParam();
                    paramList.id = progress.Id;
                    paramList.name = string.Empty;
                    paramList.startAdvId = start;
                    paramList.endAdvId = goal;
                    paramList.charaIds = new List<int>();
                    paramList.charaIds.Add(charaid);
                    paramList.areaId = charaid;
                    paramList.chapterSubtitle = progress.chapterSubtitle;
                    paramList.episodeSubtitle = progress.episodeSubtitle;

                    // サブタイトルが空ならマスタから補う
                    if (string.Empty == paramList.chapterSubtitle)
                    {
                        // Subtitles missing from the progress data are taken from master data.
                        // This needs a master entry for this character and episode.
                        paramList.chapterSubtitle = MasterData.mstCharacterStoryQuest[charaid][progress.Id].chapterSubtitle;
                    }
                    if (string.Empty == paramList.episodeSubtitle)
                    {
                        paramList.episodeSubtitle = MasterData.mstCharacterStoryQuest[charaid][progress.Id].episodeSubtitle;
                    }

                    // Keyed by episode id, which initDetailChapter also uses for the row height.
                    retList[progress.Id.ToString()] = paramList;
                }
            }
        }

        return retList;

    }

    // スクロールビューの位置を初期値に戻す
    private void resetScrollViewPosition(GameObject scrollView)
    {
        // A running SpringPanel would keep moving the view, so it is stopped before the position
        // is set.
        if (scrollView.GetComponent<SpringPanel>())
        {
            scrollView.GetComponent<SpringPanel>().enabled = false;
        }
        // Tab lists start 20 units down, with the clip offset cleared so the top row is visible.
        scrollView.transform.localPosition = new Vector3(0, -20, 0);
        scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
    }

    /// <summary>
    /// Same as resetScrollViewPosition, but with the detail list's starting offset of -60.
    /// </summary>
    private void resetDetailScrollViewPosition(GameObject scrollView)
    {
        if (scrollView.GetComponent<SpringPanel>())
        {
            scrollView.GetComponent<SpringPanel>().enabled = false;
        }
        scrollView.transform.localPosition = new Vector3(0, -60, 0);
        scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
    }

    // 「ブリッジ タブ」各リストの初期化を行う
    public void tabBridge(int type)
    {
        // All five parents are hidden first, so only the rebuilt tab shows afterwards, whether
        // this is called from a list or from a detail view.
        _detailFlg = false;
        activeTab = type;
        _storyChapterParent.SetActive(false);
        _charaChapterParent.SetActive(false);
        _groupChapterParent.SetActive(false);
        _eventChapterParent.SetActive(false);
        _detailChapterParent.SetActive(false);

        // 「ブリッジ」ボタンで各種リストの位置の初期化を行う
        foreach (KeyValuePair<int, GameObject> panel in _listManager)
        {
            // Destroys every recorded row of both lists; the dictionaries are cleared afterwards,
            // not while they are being enumerated.
            UnityEngine.Object.Destroy(_listManager[panel.Key]);
        }
        _listManager.Clear();

        foreach (KeyValuePair<int, GameObject> panel in _detailListManager)
        {
            UnityEngine.Object.Destroy(_detailListManager[panel.Key]);
        }
        _detailListManager.Clear();

        // A type outside 1 to 4 leaves every list hidden and empty.
        switch (type)
        {
            case (int)tabType.STORY:
                initStoryChapter();
                // The position is reset after the build, so the new list opens at its top.
                resetScrollViewPosition(GameObject.Find("StoryChapterRoot/StoryChapterParent/ScrollView"));
                break;
            case (int)tabType.CHARACTER:
                initCharacterChapter();
                resetScrollViewPosition(GameObject.Find("CharaChapterRoot/CharaChapterParent/ScrollView"));
                break;
            case (int)tabType.GROUP:
                initGroupChapter();
                resetScrollViewPosition(GameObject.Find("GroupChapterRoot/GroupChapterParent/ScrollView"));
                break;
            case (int)tabType.EVENT:
                initEventChapter();
                resetScrollViewPosition(GameObject.Find("EventChapterRoot/EventChapterParent/ScrollView"));
                break;
        }
    }

    // 「回想 リストへ戻る」各リスト(大枠)の初期化を行う
    public void onPushBackKey()
    {
        _detailFlg = false;
        // Rebuilds the list of the tab that opened the detail view.
        tabBridge(activeTab);
    }


    // リスト初期化をするための関数（他のゲームシーンからここに戻ってくると、以前の表示が残っているため）
    public void initListManager()
    {
        // Destroys and forgets every recorded row of both lists without rebuilding any list or
        // changing which parent is shown.
        foreach (KeyValuePair<int, GameObject> panel in _listManager)
        {
            UnityEngine.Object.Destroy(_listManager[panel.Key]);
        }
        _listManager.Clear();

        foreach (KeyValuePair<int, GameObject> panel in _detailListManager)
        {
            UnityEngine.Object.Destroy(_detailListManager[panel.Key]);
        }
        _detailListManager.Clear();
    }


    // 表示を出力する簡易イベント情報だけをつくる
    public class EventQuest
    {
        public int Id { get; private set; }
        public string AdvIds { get; private set; }
        public string Title { get; private set; }

        public EventQuest( int id, string advIds, string title )
        {
            Id = id;
            AdvIds = advIds;
            Title = title;
        }
    }

    // イベントシナリオのタイトル情報をエリアIDで纏める
    public class EventQuestTitle
    {
        /// <summary>
        /// Rows grouped by MapId, then AreaId, each holding a list in input order.
        /// </summary>
        Dictionary<int, Dictionary<int, List<EventData>>> Params;

        public EventQuestTitle(string data)
        {
            // One row per line. A blank or malformed line still becomes a row, with zeros, under
            // map 0 and area 0.
            string []array = data.Split('\n');
            Params = new Dictionary<int, Dictionary<int, List<EventData>>>();

            for (int i = 0; array.Length > i; i++)
            {
                var row = new EventData(array[i]);
                if (!Params.ContainsKey(row.MapId))
                {
                    Params[row.MapId] = new Dictionary<int, List<EventData>>();
                }
                if (!Params[row.MapId].ContainsKey(row.AreaId))
                {
                    Params[row.MapId][row.AreaId] = new List<EventData>();
                }
                Params[row.MapId][row.AreaId].Add(row);
            }
        }

        /// <summary>
        /// Type 11 matches the start scene id and type 12 the end scene id; any other type returns
        /// an empty string. The first matching row in input order wins, and an unknown map or area
        /// returns an empty string.
        /// </summary>
        public string getTitle(int mapId, int areaId, int advId, int type)
        {
            if (!Params.ContainsKey(mapId))
            {
                return string.Empty;
            }
            if (!Params[mapId].ContainsKey(areaId))
            {
                return string.Empty;
            }

            for (int i = 0; Params[mapId][areaId].Count > i; i++)
            {
                switch (type)
                {
                    case 11:
                        if (Params[mapId][areaId][i].StartAdvId == advId)
                        {
                            return Params[mapId][areaId][i].Title;
                        }
                        break;
                    case 12:
                        if (Params[mapId][areaId][i].EndAdvId == advId)
                        {
                            return Params[mapId][areaId][i].Title;
                        }
                        break;
                }
            }

            return string.Empty;
        }

        public class EventData
        {
            public int MapId { get; private set; }
            public int AreaId { get; private set; }
            public int StartAdvId { get; private set; }
            public int EndAdvId { get; private set; }
            public string Title { get; private set; }

            /// <summary>
            /// Expects "map area start end title" separated by single spaces. The title is only the
            /// fifth field, so later words are not kept.
            /// </summary>
            public EventData( string data )
            {
                var param = data.Split(' ');
                // A line with fewer than five fields or a non-numeric id throws here. An empty
                // line, for example, fails int.Parse on its first field.
                try{
                    MapId = int.Parse(param[0]);
                    AreaId = int.Parse(param[1]);
                    StartAdvId = int.Parse(param[2]);
                    EndAdvId = int.Parse(param[3]);
                    Title = param[4];
                }
                catch ( Exception e )
                {
                    // On any failure, all fields fall back to zero or empty and only the message
                    // is logged, so construction never throws.
                    MapId = 0;
                    AreaId = 0;
                    StartAdvId = 0;
                    EndAdvId = 0;
                    Title = string.Empty;
                    Debug.Log(e.Message);
                }
            }
        }
    }
}
