/*
 * Builds and animates a quest-selection UI made of several scroll panels. Awake reads
 * AreaSelect.txt into per-panel button parameters and comma-separated area id groups.
 * showAreaSelect fills those panels with area entries, and calling it again while the back button
 * is active moves the selection to the next visible panel, which Update cross-fades over
 * SCROLL_PARENT_SET_MOVE_TIME. showQuest, or defaultOpen for the stored selection, clears
 * everything and fills panel 0 with raid, quest, training-chain and character-story entries for
 * one symbol. Every spawned object goes into _questList so destroyQuest can remove it, and an
 * active _backButton marks that a list is showing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class QuestPanelControl : MonoBehaviour
{
	/// <summary>
	/// Selects which character-story quests getCharacterQuest returns: OPEN for a character with an
	/// uncleared recorded quest, CLEAR when every recorded quest is cleared, CLOSE when the user
	/// has no record for that character at all.
	/// </summary>
	public enum CHARA_QUEST_OPENTYPE{
		OPEN,
		CLEAR,
		CLOSE,
	}
	
    /// <summary>
    /// Positions of the map, area and quest ids in a 'map-area-quest' NextIds item, used when
    /// getTraningQuestParam splits it on '-'.
    /// </summary>
    private const int MAP_INDEX = 0;
    private const int AREA_INDEX = 1;
    private const int QUEST_INDEX = 2;
		
	[SerializeField]
	private UIPanel[] _scrollParent;
	[SerializeField]
	private UIPanel _backPanel;
	[SerializeField]
	private GameObject _backButton;
	[SerializeField]
	private GameObject _raidRewardButton;
	
	/// <summary>
	/// Sprite sheets loaded on the first showQuest call and reused afterwards; both are loaded in
	/// the same step, so checking _story_quest_obj alone covers both.
	/// </summary>
	private Sprite[] _story_quest_obj;
	private Sprite[] _map_que_icon_obj;
	
	[SerializeField]
	private UI2DSprite _selectButton;
	[SerializeField]
	private Transform _selectButtonBeforeParent;
    /// <summary>
    /// _selectAreaPanelIndex is the panel currently shown and _backAreaIndex the one fading out;
    /// both index _scrollParent and the three parameter lists.
    /// </summary>
    private int _selectAreaPanelIndex;
    private int _backAreaIndex;
	/// <summary>
	/// Every object spawned by showQuest or showAreaSelect, kept so destroyQuest can destroy them
	/// and so the entry count can decide whether drag scrolling is added.
	/// </summary>
	private System.Collections.Generic.List<GameObject> _questList = new System.Collections.Generic.List<GameObject>();
    /// <summary>
    /// Seconds left in the panel cross-fade; showAreaSelect sets it to SCROLL_PARENT_SET_MOVE_TIME
    /// and Update counts it down. The two values below can be overridden by lines in
    /// AreaSelect.txt.
    /// </summary>
    private float _scrollParentMoveTime;
	private float SCROLL_PARENT_SET_MOVE_TIME = 1.0f;
	private float SCROLL_PARENT_MOVE_SIZE = 50.0f;
	/// <summary>
	/// Depths just below and above _backPanel, set in Awake; the initial 4 is replaced there.
	/// </summary>
	private int _downDepth;
	private int _upDepth = 4;
	
	/// <summary>
	/// Parallel per-panel lists filled from AreaSelect.txt in file order: the button parameters for
	/// the current panel, for the next-panel button, and the comma-separated area ids belonging to
	/// each panel. Index i in each refers to _scrollParent[i].
	/// </summary>
	private System.Collections.Generic.List<string> _buttonParamList = new System.Collections.Generic.List<string>();
	private System.Collections.Generic.List<string> _buttonParamNextList = new System.Collections.Generic.List<string>();
	private System.Collections.Generic.List<string> _buttonInIdList = new System.Collections.Generic.List<string>();

    void Awake()
    {
        _selectAreaPanelIndex = 0;
        _backAreaIndex = 0;

        // TOP keeps panel 0 selected; a DEFAULT_INDEX line of SELECTED picks the panel holding
        // UserData.areaId instead.
        string defaultIndex = "TOP";
        string dataText = ResourceManager.loadSenarioScript("quest/ui/AreaSelect.txt");
        if (string.Empty != dataText)
        {
            // Each line is tested against every prefix, keeping the text after the prefix and its
            // space; lines matching none are ignored. Repeated AREA_BUTTON, AREA_BUTTON_NEXT and
            // AREA_IN_IDS lines each append one panel entry, while repeated scalar keys let the
            // last one win.
            string[] lines = dataText.Split('\n');
            for (int i = 0; lines.Length > i; i++)
            {
                string startText = "AREA_BUTTON ";
                if (lines[i].StartsWith(startText))
                {
                    string button = lines[i].Substring(startText.Length);
                    _buttonParamList.Add(button);
                }
                startText = "AREA_BUTTON_NEXT ";
                if (lines[i].StartsWith(startText))
                {
                    string button = lines[i].Substring(startText.Length);
                    _buttonParamNextList.Add(button);
                }
                startText = "AREA_IN_IDS ";
                if (lines[i].StartsWith(startText))
                {
                    string inIds = lines[i].Substring(startText.Length);
                    _buttonInIdList.Add(inIds);
                }
                startText = "DEFAULT_INDEX ";
                if (lines[i].StartsWith(startText))
                {
                    defaultIndex = lines[i].Substring(startText.Length);
                }
                startText = "SCROLL_PARENT_SET_MOVE_TIME ";
                if (lines[i].StartsWith(startText))
                {
                    // Parsed with the invariant culture so a value such as 0.5 reads the same
                    // whatever the device locale.
                    SCROLL_PARENT_SET_MOVE_TIME = float.Parse(lines[i].Substring(startText.Length), CultureInfo.InvariantCulture);
                }
                startText = "SCROLL_PARENT_MOVE_SIZE ";
                if (lines[i].StartsWith(startText))
                {
                    SCROLL_PARENT_MOVE_SIZE = float.Parse(lines[i].Substring(startText.Length), CultureInfo.InvariantCulture);
                }
            }
        }
        if ("SELECTED" == defaultIndex)
        {
            int areaId = UserData.areaId;
            // Both the id and the list are wrapped in commas so only whole ids match: area 12
            // gives ',12,', which is found in ',10,12,15,' but not in ',120,'. The first panel
            // whose list holds the id wins.
            string compText = string.Format(",{0:0},", areaId);
            for (int i = 0; _buttonInIdList.Count > i; i++)
            {
                string compList = "," + _buttonInIdList[i] + ",";
                if (0 <= compList.IndexOf(compText))
                {
                    _selectAreaPanelIndex = i;
                    break;
                }
            }
        }
        // With a non-empty file, _buttonParamList must have an entry at _selectAreaPanelIndex,
        // otherwise the indexer throws here.
        if (string.Empty != dataText)
        {
            LayoutUtil.setupButton(_selectButton, null, _buttonParamList[_selectAreaPanelIndex]);
        }
        // Panels swap between these two depths so the visible one draws above _backPanel and the
        // hidden ones below it.
        _upDepth = _backPanel.depth + 1;
        _downDepth = _backPanel.depth - 1;
    }

	// Update is called once per frame
	void Update () {
        // Outside area-select mode only panel 0 is forced visible and on top, with its x reset to
        // 0. Setting localPosition.y to -clipOffset.y and writing clipOffset.y back unchanged
        // keeps the current vertical scroll while the horizontal offset is cleared.
        if (_selectButton.transform.parent == _selectButtonBeforeParent)
        {
			float posY = -_scrollParent[0].clipOffset.y;
			_scrollParent[0].alpha = 1.0f;
			_scrollParent[0].depth = _upDepth;
			_scrollParent[0].transform.localPosition = new Vector3(0, posY, 0);
            _scrollParent[0].clipOffset = new Vector2(0, -posY);
		}else{
	        // During the cross-fade t = _scrollParentMoveTime / SCROLL_PARENT_SET_MOVE_TIME runs
	        // from 1 down to 0. With the defaults 1.0 and 50 and 0.25 s left, the incoming panel
	        // sits at x = 12.5 with alpha 0.75 and the outgoing one at x = 37.5 with alpha 0.25;
	        // both stay at _downDepth until the end. Inactive panels are left untouched.
	        if (0 < _scrollParentMoveTime)
	        {
	            _scrollParentMoveTime -= Time.deltaTime;
                for (int i = 0; _scrollParent.Length > i; i++)
                {
                    if (!_scrollParent[i].gameObject.activeSelf)
                    {
                        continue;
                    }
					float posY = -_scrollParent[i].clipOffset.y;
                    if (_selectAreaPanelIndex == i)
                    {
                        if (0 < _scrollParentMoveTime)
                        {
                            _scrollParent[i].transform.localPosition = new Vector3(SCROLL_PARENT_MOVE_SIZE * (_scrollParentMoveTime / SCROLL_PARENT_SET_MOVE_TIME), posY, 0);
                            _scrollParent[i].alpha = 1.0f - _scrollParentMoveTime / SCROLL_PARENT_SET_MOVE_TIME;
                            _scrollParent[i].depth = _downDepth;
                        }
                        else
                        {
                            _scrollParent[i].transform.localPosition = new Vector3(0, posY, 0);
                            _scrollParent[i].alpha = 1.0f;
                            _scrollParent[i].depth = _upDepth;
                        }
                    }
                    else if (_backAreaIndex == i)
                    {
                        if (0 < _scrollParentMoveTime)
                        {
                            _scrollParent[i].transform.localPosition = new Vector3(SCROLL_PARENT_MOVE_SIZE * (1.0f - _scrollParentMoveTime / SCROLL_PARENT_SET_MOVE_TIME), posY, 0);
                            _scrollParent[i].alpha = _scrollParentMoveTime / SCROLL_PARENT_SET_MOVE_TIME;
                            _scrollParent[i].depth = _downDepth;
                        }
                        else
                        {
                            _scrollParent[i].alpha = 0.0f;
                            _scrollParent[i].depth = _downDepth;
                        }
                    }
                    else
                    {
                        _scrollParent[i].alpha = 0.0f;
                        _scrollParent[i].depth = _downDepth;
                    }
                    // Writing clipOffset back with x = 0 keeps each panel's clip area aligned with
                    // its unchanged vertical scroll.
                    _scrollParent[i].clipOffset = new Vector2(0, -posY);
                }
            }
            else
            {
                // Idle state: only the selected panel is shown and on top; the others stay
                // transparent behind _backPanel without their positions being reset.
                for (int i = 0; _scrollParent.Length > i; i++)
                {
                    if (!_scrollParent[i].gameObject.activeSelf)
                    {
                        continue;
                    }
					float posY = -_scrollParent[i].clipOffset.y;
                    if (_selectAreaPanelIndex == i)
                    {
                        _scrollParent[i].alpha = 1.0f;
                        _scrollParent[i].depth = _upDepth;
						_scrollParent[i].transform.localPosition = new Vector3(0, posY, 0);
                    }
                    else
                    {
                        _scrollParent[i].alpha = 0.0f;
                        _scrollParent[i].depth = _downDepth;
                    }
                    _scrollParent[i].clipOffset = new Vector2(0, -posY);
                }
            }
        }
	}
	
	/// <summary>
	/// Reopens the list for the quest last chosen: a non-zero selectCharaId means a character-story
	/// quest looked up by character and quest id, otherwise the regular quest under the selected
	/// map and area supplies the symbol. Passing defaultOpenFlag true gives every entry a timing
	/// argument of 0 instead of the staggered one.
	/// </summary>
	public void defaultOpen(){
		int mapId = QuestSelectControl.selectMapId;
		int areaId = QuestSelectControl.selectAreaId;
		int questId = AreaMapPopupControl.selectQuestId;
		int charaQuestId = AreaMapPopupControl.selectCharaId;
		int symbolId = 0;
		
		if(charaQuestId != 0)symbolId = MasterData.mstCharacterStoryQuest[charaQuestId][questId].LinkSymbolId;
		else symbolId = MasterData.mstQuest[mapId][areaId][questId].LinkSymbolId;
		
		showQuest(symbolId, false, true);
	}

    /// <summary>
    /// Rebuilds panel 0 for one symbol. In raid mode questCount holds raid ids from trnRaidList and
    /// the training, character and end-content collections stay empty; otherwise it holds released
    /// quest ids of the selected map and area and the helpers fill the rest. Entries are stacked in
    /// a fixed order: end-content raids, quests, training chains, then open, locked and cleared
    /// character stories.
    /// </summary>
    public void showQuest(int symbolId, bool raidFlag = false, bool defaultOpenFlag = false)
    {
        Debug.Log("showQuest");
        Debug.Log("symbolId:" + symbolId);
        // Clearing first also disables spring motion, resets scroll positions, hides the back and
        // raid reward buttons and reselects the area button, so every call starts from an empty
        // panel 0.
        destroyQuest();
        List<int> questCount = new List<int>();
        Dictionary<int, int> charaQuestCount = new Dictionary<int, int>();
        Dictionary<int, int> charaQuestCountEnd = new Dictionary<int, int>();
        Dictionary<int, int> charaQuestCountClear = new Dictionary<int, int>();
        Dictionary<int, TrainingQuestParam> traningQuestCount = new Dictionary<int, TrainingQuestParam>();
        List<int> endContentQuestCount = new List<int>();
        List<Sprite> prefabSpriteList = new List<Sprite>();
        
        GameObject questPanelPrefab = (GameObject)Resources.Load("QuestSelectScene/Prefabs/QuestPanel");
        GameObject raidQuestPanelPrefab = (GameObject)Resources.Load("QuestSelectScene/Raid/Prefabs/RaidQuestListObject");
                        
		if(_story_quest_obj == null) {
			string url = "QuestSelectScene/Popup/story_quest_obj";
			_story_quest_obj = Resources.LoadAll<Sprite>(url);
			
			url = "QuestSelectScene/image/map_que_icon_obj";
			_map_que_icon_obj = Resources.LoadAll<Sprite>(url);
		}
		
        // Each sprite's index in prefabSpriteList is fixed by the order of these Add calls, as the
        // numbered notes show; the whole list is handed to RaidQuestListObject.init, so inserting
        // or reordering a call shifts the index of every later sprite.
        if (raidFlag)
        {
		    string url = string.Empty;
		    url = "HomeScene/home_obj";
		    Sprite[] homeObj = Resources.LoadAll<Sprite>(url);

		    url = "QuestSelectScene/Raid/Object/raid_panel_base01";
		    prefabSpriteList.Add(Resources.Load<Sprite>(url));	//0
		    
		    url = "QuestSelectScene/Raid/Object/raid_panel_base02";
		    prefabSpriteList.Add(Resources.Load<Sprite>(url));	//1
		   
		    url = "QuestSelectScene/Raid/Object/raid_panel_base03";
		    prefabSpriteList.Add(Resources.Load<Sprite>(url));	//2
		    
		    url = "QuestSelectScene/Raid/Object/raid_icon1";
		    prefabSpriteList.Add(Resources.Load<Sprite>(url));	//3
		    
		    url = "QuestSelectScene/Raid/Object/raid_icon_join";
		    prefabSpriteList.Add(Resources.Load<Sprite>(url));	//4
		    
		    // The home_new sprite is picked out of the HomeScene sheet by name; if no sprite has
		    // that name, Array.Find yields null and null is stored at index 5.
		    prefabSpriteList.Add(System.Array.Find(homeObj, delegate (Sprite sprite) {
				    return sprite.name.Equals("home_new");
				}));	//5 new

		    url = "QuestSelectScene/Raid/Object/raid_hp_gauge_1";
		    prefabSpriteList.Add(Resources.Load<Sprite>(url));	//6
		    
		    url = "QuestSelectScene/Raid/Object/raid_hp_gauge_2";
		    prefabSpriteList.Add(Resources.Load<Sprite>(url));	//7
		    
		    url = "QuestSelectScene/Raid/Object/raid_hp_gauge_3";
		    prefabSpriteList.Add(Resources.Load<Sprite>(url));	//8
		    
		    url = "QuestSelectScene/Popup/clear_stamp";
		    prefabSpriteList.Add(Resources.Load<Sprite>(url));	//9
		    
		    url = "QuestSelectScene/Raid/Object/failed_stamp";
		    prefabSpriteList.Add(Resources.Load<Sprite>(url));	//10
		    
		    url = "QuestSelectScene/Raid/Object/raid_Rew_icon";
		    prefabSpriteList.Add(Resources.Load<Sprite>(url));	//11

		    // Only raids whose quest has RaidDetailType 0 are listed here; non-zero types are what
		    // getOpenEndcontentRaidQuestIdList collects, and that method is not called in raid
		    // mode.
		    for (int i = 0; i < UserData.trnRaidList.Count; i++)
		    {
		        int mapId = UserData.trnRaidList[i].mstMapId;
		        int areaId = UserData.trnRaidList[i].mstAreaId;
		        int questId = UserData.trnRaidList[i].mstQuestId;
		        if (0 == MasterData.mstQuest[mapId][areaId][questId].RaidDetailType)
		        {
					questCount.Add(UserData.trnRaidList[i].raidId);
			    }
		    }

            // The raid reward button is shown only in raid mode; destroyQuest hides it again on
            // the next rebuild.
            _raidRewardButton.SetActive(true);
            _raidRewardButton.GetComponent<RaidQuestListRaidIcon>().checkIcon(0);
		}else{
        // Week used to hide type 4 quests whose WeekType is set and differs from today.
        int nowWeek = GameSettings.getNowWeek();
        // Only the selected map's progress record is used; the break at the end of the body stops
        // after it. Within it only the selected area with a non-empty release list is examined.
        foreach (TrnUserQuest trnUserQuest in UserData.trnUserQuest.Values)
        {
            if (!MasterData.mstQuest.ContainsKey(trnUserQuest.id))
            {
                continue;
            }

            //マップ判定
            if (QuestSelectControl.selectMapId != trnUserQuest.id)
            {
                continue;
            }

            foreach (AreaInfo areaInfo in trnUserQuest.areaInfo.Values)
            {
                if (!MasterData.mstQuest[trnUserQuest.id].ContainsKey(areaInfo.id))
                {
                    continue;
                }

                //エリア判定
                if (QuestSelectControl.selectAreaId != areaInfo.id)
                {
                    continue;
                }

                if (string.Empty == areaInfo.releaseIds)
                {
                    continue;
                }

                // After the tutorial ends, ids 10000 and 10001 are removed from map 1 area 1's
                // release list and the result is written back through
                // UserData.trnUserQuest[1].areaInfo[1], so it stays in UserData. For example
                // '10000,10001,10002' becomes '10002'.
                if (UserData.trnUserBasic.tutorialProgress == TutorialData.TutorialEnd && trnUserQuest.id == 1 && areaInfo.id == 1)
                {
                    string[] releaseIdList = UserData.trnUserQuest[1].areaInfo[1].releaseIds.Split(',');
                    string getIds = string.Empty;
                    for (int i = 0; releaseIdList.Length > i; i++)
                    {
                        if ("10000" != releaseIdList[i] && "10001" != releaseIdList[i])
                        {
                            if (string.Empty != getIds)
                            {
                                getIds += ",";
                            }
                            getIds += releaseIdList[i];
                        }
                    }
                    UserData.trnUserQuest[1].areaInfo[1].releaseIds = getIds;
                }

                // Checked again because the tutorial filtering above may have emptied the list.
                if (string.Empty == areaInfo.releaseIds)
                {
                    continue;
                }

                // Each released id must exist in master data for this map and area; types 6, 8 and
                // 9 are left out (type 8 and 9 chains come from getTraningQuestParam), and a type
                // 4 quest with a non-zero WeekType appears only when it equals nowWeek. What
                // remains is kept only if its LinkSymbolId equals symbolId.
                string[] releaseIds = areaInfo.releaseIds.Split(',');
                for (int i = 0; releaseIds.Length > i; i++)
                {
                    int questIdWork = int.Parse(releaseIds[i]);
                    if (!MasterData.mstQuest[trnUserQuest.id][areaInfo.id].ContainsKey(questIdWork))
                    {
                        continue;
                    }

					int symbol = 0;
					
					// These equal trnUserQuest.id and areaInfo.id here because of the map and area
					// filters above, so both index forms reach the same quest.
					int selectMapId = QuestSelectControl.selectMapId;
					int selectAreaId = QuestSelectControl.selectAreaId;
		
					if (MasterData.mstQuest[selectMapId][selectAreaId][questIdWork].Type == 6 || MasterData.mstQuest[trnUserQuest.id][areaInfo.id][questIdWork].Type == 8 || MasterData.mstQuest[trnUserQuest.id][areaInfo.id][questIdWork].Type == 9) continue;// 特訓クエストは登録しない
					if (MasterData.mstQuest[selectMapId][selectAreaId][questIdWork].Type == 3 || MasterData.mstQuest[selectMapId][selectAreaId][questIdWork].Type == 4 || MasterData.mstQuest[selectMapId][selectAreaId][questIdWork].Type == 5 || MasterData.mstQuest[trnUserQuest.id][areaInfo.id][questIdWork].Type == 7) {// 3:異常特異点、4:周回、5:エクストラ、7:sp
						Debug.Log("Type = "+MasterData.mstQuest[selectMapId][selectAreaId][questIdWork].Type+" / Week = "+MasterData.mstQuest[selectMapId][selectAreaId][questIdWork].WeekType+" / nowWeek = "+nowWeek);
	                	// 4:周回は専用の曜日以外を登録しない
	                	if(MasterData.mstQuest[selectMapId][selectAreaId][questIdWork].Type == 4 && MasterData.mstQuest[selectMapId][selectAreaId][questIdWork].WeekType != 0 && nowWeek != MasterData.mstQuest[selectMapId][selectAreaId][questIdWork].WeekType)continue;
					    symbol = MasterData.mstQuest[selectMapId][selectAreaId][questIdWork].LinkSymbolId;
	                } else {
						symbol = MasterData.mstQuest[selectMapId][selectAreaId][questIdWork].LinkSymbolId;
					}
					
					if (symbolId != symbol)
                    {
                        continue;
                    }
                    questCount.Add(int.Parse(releaseIds[i]));
                }
            }
            break;
        }
		
		// Training chains, character stories and open end-content raids are gathered only on this
		// non-raid path; character stories are skipped on SP maps.
		traningQuestCount = getTraningQuestParam(symbolId);
		
        if(QuestSelectControl.isSpMap == false){
			charaQuestCount = getCharacterQuest(symbolId, CHARA_QUEST_OPENTYPE.OPEN);
			charaQuestCountEnd = getCharacterQuest(symbolId, CHARA_QUEST_OPENTYPE.CLOSE);
			charaQuestCountClear = getCharacterQuest(symbolId, CHARA_QUEST_OPENTYPE.CLEAR);
        }
		
		endContentQuestCount = getOpenEndcontentRaidQuestIdList(QuestSelectControl.selectMapId, QuestSelectControl.selectAreaId, symbolId);
		
        // If nothing at all matches, the method returns with panel 0 empty and the back button
        // still hidden by destroyQuest.
        if(questCount == null || questCount.Count == 0) {
		if(charaQuestCount == null || charaQuestCount.Count == 0) {
		if(traningQuestCount == null || traningQuestCount.Count == 0) {
		if(endContentQuestCount == null || endContentQuestCount.Count == 0) {
		        return;
		}}}}
		}
        if (!raidFlag)
        {
			// Regular quests are listed by descending id, for example 103, 102, 101; raid entries
			// keep trnRaidList order.
			questCount.Sort();
			questCount.Reverse();
        }
        // questListCount runs across all entry kinds, so each entry sits 134 units below the
        // previous and gets 0.3 + 0.06 × n as its timing argument: the third entry (n = 2) is
        // placed at y = -268 with 0.42.
        int questListCount = 0;
        for (int i = 0; endContentQuestCount.Count > i; i++)
        {
            // getOpenEndcontentRaidQuestIdList returns indices into trnRaidList, so the value
            // indexes the list directly and the object is named after that entry's raidId.
            int raidId = endContentQuestCount[i];
            GameObject obj = NGUITools.AddChild(_scrollParent[0].gameObject, raidQuestPanelPrefab);
            obj.GetComponent<RaidQuestListObject>().initEndContent(raidId, _map_que_icon_obj);
            obj.GetComponent<RaidQuestListObject>().setPostion(new Vector2(0.0f, questListCount * -134), 0.3f + 0.06f * questListCount);
            obj.name = UserData.trnRaidList[raidId].raidId.ToString();
            _questList.Add(obj);
            questListCount++;
        }
        for (int i = 0; questCount.Count > i; i++)
        {
            int id = questCount[i];
            GameObject obj;
            if (raidFlag)
            {
                // Finds the trnRaidList index of this raid id by linear search; an id no longer in
                // the list is skipped without taking a row.
                int raidIndex = 0;
                for (raidIndex = 0; raidIndex < UserData.trnRaidList.Count; raidIndex++)
                {
                    if (UserData.trnRaidList[raidIndex].raidId == id)
                    {
                        break;
                    }
                }
                if (UserData.trnRaidList.Count <= raidIndex)
                {
                    continue;
                }
                obj = NGUITools.AddChild(_scrollParent[0].gameObject, raidQuestPanelPrefab);
                obj.GetComponent<RaidQuestListObject>().init(raidIndex, prefabSpriteList);
				obj.GetComponent<RaidQuestListObject>().setPostion(new Vector2(0.0f, questListCount * -134), 0.3f + 0.06f * questListCount);
            }else{
                obj = (GameObject)NGUITools.AddChild(_scrollParent[0].gameObject, questPanelPrefab);
		        if(defaultOpenFlag){
				    obj.GetComponent<QuestSelectButton>().init(id, 0, new Vector2(0.0f, questListCount * -134), _story_quest_obj, _map_que_icon_obj, 0.0f);
				}else{
				    obj.GetComponent<QuestSelectButton>().init(id, 0, new Vector2(0.0f, questListCount * -134), _story_quest_obj, _map_que_icon_obj, 0.3f + 0.06f * questListCount);
				}
			}
			obj.name = id.ToString();
			_questList.Add(obj);
			questListCount++;
		}
		// Each training chain shows one entry: the furthest released step whose next step is not
		// released, or the chain head when nothing is released. For A→B→C with A and B released, A
		// is skipped because B is released, B is shown, and C is skipped because it has a back
		// link and is not released.
		foreach(int id_wk in traningQuestCount.Keys)
		{
			bool release = traningQuestCount[id_wk].release;
			if(traningQuestCount.ContainsKey(traningQuestCount[id_wk].backId) || release){
				if((traningQuestCount.ContainsKey(traningQuestCount[id_wk].nextId) && traningQuestCount[traningQuestCount[id_wk].nextId].release) || !release)continue;
			}
		    GameObject obj = (GameObject)NGUITools.AddChild(_scrollParent[0].gameObject, questPanelPrefab);
			obj.name = "traning"+id_wk.ToString();		
			
			// cnt first counts the steps before this entry, giving start as its zero-based
			// position, then adds this entry and everything after it, giving the chain length. For
			// B in A→B→C, start = 1 and cnt = 3.
			int cnt = 0;
			int start = 0;
		    int back = traningQuestCount[id_wk].backId;
		    while (traningQuestCount.ContainsKey(back))
            {
                back = traningQuestCount[back].backId;
				cnt++;
            }

			start = cnt;
			int next = id_wk;
		    while (traningQuestCount.ContainsKey(next))
            {
                next = traningQuestCount[next].nextId;
				cnt++;
            }
	        int lvl = MasterData.mstQuest[QuestSelectControl.selectMapId][QuestSelectControl.selectAreaId][id_wk].LevelUpDifficulty;
	        if(defaultOpenFlag){
            	obj.GetComponent<QuestSelectButton>().initTraningQuest(id_wk, new Vector2(0.0f, questListCount * -134), cnt, start, lvl, release, _map_que_icon_obj, 0.0f);
            }else{
            	obj.GetComponent<QuestSelectButton>().initTraningQuest(id_wk, new Vector2(0.0f, questListCount * -134), cnt, start, lvl, release, _map_que_icon_obj, 0.3f + 0.06f * questListCount);
            }
		    _questList.Add(obj);
            questListCount++;
		}
        // Open character stories pass the uncleared story quest id chosen by getCharacterQuest
        // together with the character id.
        foreach (int id in charaQuestCount.Keys)
        {
            GameObject obj = (GameObject)NGUITools.AddChild(_scrollParent[0].gameObject, questPanelPrefab);
			obj.name = "chara"+id.ToString();
            int nextId = charaQuestCount[id];
		if(defaultOpenFlag){
            obj.GetComponent<QuestSelectButton>().init(nextId, id, new Vector2(0.0f, questListCount * -134), _story_quest_obj, _map_que_icon_obj, 0.0f);
        }else{
            obj.GetComponent<QuestSelectButton>().init(nextId, id, new Vector2(0.0f, questListCount * -134), _story_quest_obj, _map_que_icon_obj, 0.3f + 0.06f * questListCount);
        }
		    _questList.Add(obj);
            questListCount++;
		}
        // Locked character stories pass 0 as the quest id and get their Icon child dimmed to half
        // grey.
        foreach (int id in charaQuestCountEnd.Keys)
        {
            GameObject obj = NGUITools.AddChild(_scrollParent[0].gameObject, questPanelPrefab);
			obj.name = "chara"+id.ToString();

		if(defaultOpenFlag){
            obj.GetComponent<QuestSelectButton>().init(0, id, new Vector2(0.0f, questListCount * -134), _story_quest_obj, _map_que_icon_obj, 0.0f);
        }else{
            obj.GetComponent<QuestSelectButton>().init(0, id, new Vector2(0.0f, questListCount * -134), _story_quest_obj, _map_que_icon_obj, 0.3f + 0.06f * questListCount);
        }
            GameObject iconObj = obj.transform.FindChild("Icon").gameObject;
            iconObj.GetComponent<UI2DSprite>().color = new Color(0.5f, 0.5f, 0.5f);
		    _questList.Add(obj);
            questListCount++;
        }
        // Cleared character stories pass one past the highest recorded story quest id.
        foreach (int charaId in charaQuestCountClear.Keys)
        {
            GameObject obj = NGUITools.AddChild(_scrollParent[0].gameObject, questPanelPrefab);
			obj.name = "chara"+charaId.ToString();

            int nextId = charaQuestCountClear[charaId];
		if(defaultOpenFlag){                        
            obj.GetComponent<QuestSelectButton>().init(nextId, charaId, new Vector2(0.0f, questListCount * -134), _story_quest_obj, _map_que_icon_obj, 0.0f);
        }else{                        
            obj.GetComponent<QuestSelectButton>().init(nextId, charaId, new Vector2(0.0f, questListCount * -134), _story_quest_obj, _map_que_icon_obj, 0.3f + 0.06f * questListCount);
        }
		    _questList.Add(obj);
            questListCount++;
		}

        // UIDragScrollView is added only when there are four or more entries, so dragging an entry
        // scrolls the panel only for longer lists.
        if (4 <= _questList.Count)
        {
            for (int i = 0; i < _questList.Count; i++)
            {
                _questList[i].AddComponent<UIDragScrollView>();
            }
        }
        Debug.Log("クエストの総数は：" + _questList.Count);
        _backButton.SetActive(true);
        
        // Reselecting the area button moves it back under _selectButtonBeforeParent, which keeps
        // Update in the branch that shows panel 0.
        initAreaSelectButton();
    }
	
	/// <summary>
	/// Tears down whatever showQuest or showAreaSelect built. Hiding _backButton returns
	/// showAreaSelect to its build path on the next call. Any SpringPanel is disabled before
	/// zeroing position and clipOffset so its motion does not override the reset.
	/// </summary>
	public void destroyQuest(){
		for (int i = 0; i < _questList.Count; i++)
        {
            Destroy(_questList[i]);
        }
        _questList.Clear();
        _backButton.SetActive(false);
        _raidRewardButton.SetActive(false);
        for (int j = 0; _scrollParent.Length > j; j++)
        {
		    if(_scrollParent[j].GetComponent<SpringPanel>())_scrollParent[j].GetComponent<SpringPanel>().enabled = false;
		    _scrollParent[j].transform.localPosition = Vector3.zero;
		    _scrollParent[j].GetComponent<UIPanel>().clipOffset = Vector2.zero;
        }
        
        initAreaSelectButton();
	}
	
    /// <summary>
    /// Selects the panel whose AREA_IN_IDS list holds the selected area, or panel 0 if none does,
    /// using the same comma-wrapped match as Awake. When that panel has an AREA_BUTTON entry the
    /// button is moved back under _selectButtonBeforeParent, reconfigured, and toggled off and on
    /// so its components go through disable and enable again.
    /// </summary>
    private void initAreaSelectButton()
    {
        _selectAreaPanelIndex = 0;
        string compText = string.Format(",{0:0},", QuestSelectControl.selectAreaId);
        for (int i = 0; _buttonInIdList.Count > i; i++)
        {
            string compList = "," + _buttonInIdList[i] + ",";
            if (0 <= compList.IndexOf(compText))
            {
                _selectAreaPanelIndex = i;
                break;
            }
        }
        if (_selectAreaPanelIndex < _buttonParamList.Count)
        {
            _selectButton.transform.SetParent(_selectButtonBeforeParent);
            LayoutUtil.setupButton(_selectButton, null, _buttonParamList[_selectAreaPanelIndex]);
            _selectButton.gameObject.SetActive(false);
            _selectButton.gameObject.SetActive(true);
        }
    }
	
	/// <summary>
	/// With a list showing, this steps to the next panel instead of rebuilding. The scan wraps from
	/// the panel after the current one: the first active panel becomes selected, the current one
	/// becomes the fading-out back panel, and the second active panel found supplies the
	/// next-button parameters and starts the cross-fade.
	/// </summary>
	public void showAreaSelect(){
        int scrollParentCount = 0;
		if (_backButton.activeSelf){
			int basePage = _selectAreaPanelIndex;
			// With panels 0, 1 and 2 active and 0 selected, panel 1 becomes selected and panel 2's
			// AREA_BUTTON_NEXT entry is shown. If only the current panel is active, the scan comes
			// back to it and no fade starts.
			for (int i = 1; _scrollParent.Length + 1 > i; i++)
            {
                int scrollParentIndex = (i + basePage) % _scrollParent.Length;
                if (!_scrollParent[scrollParentIndex].gameObject.activeSelf)
                {
                    continue;
                }
                if (_selectAreaPanelIndex == basePage)
                {
                    _backAreaIndex = _selectAreaPanelIndex;
                    _selectAreaPanelIndex = scrollParentIndex;
                }
                else
                {
                    _scrollParentMoveTime = SCROLL_PARENT_SET_MOVE_TIME;
                    // The button is configured under its original parent and then moved under
                    // _backPanel, which switches Update into the cross-fade branch.
                    _selectButton.transform.SetParent(_selectButtonBeforeParent);
                    LayoutUtil.setupButton(_selectButton, null, _buttonParamNextList[scrollParentIndex]);
                    _selectButton.transform.SetParent(_backPanel.transform);
                    _selectButton.gameObject.SetActive(false);
                    _selectButton.gameObject.SetActive(true);
                    break;
                }
            }
			return;
		}
		
        Debug.Log("showAreaSelect");
        //--------------------
		// 念のため最初に呼ぶ
        bool heavyFlag = false;
        // Starts from a clean state; destroyQuest also resets _selectAreaPanelIndex through
        // initAreaSelectButton.
        destroyQuest();
        //--------------------
		
		List<int> mapIdList = new List<int>();
        List<int> areaIdList = new List<int>();
		List<int> symbolIdList = new List<int>();
		List<bool> zeroClearFlagList = new List<bool>();
		List<int> countList = new List<int>();
		List<int> campaignNoticeIdList = new List<int>();
		
		GameObject areaSelectPanelPrefab = (GameObject)Resources.Load("QuestSelectScene/Prefabs/AreaSelectPanel");

		// showFlg holds comma-separated 'map-area-quest-flag' records; a record with flag 0 for an
		// uncleared quest stops it from counting as a miss. For example '1-2-3-0' suppresses quest
		// 3 of map 1 area 2, and empty items are skipped.
		string s = PlayerPrefs.GetString ("showFlg");
		string[] arr = s.Split(',');
		Debug.Log(s);
		
		// 週
		int nowWeek = GameSettings.getNowWeek();
		
        foreach(TrnUserQuest trnUserQuest in UserData.trnUserQuest.Values){
        	//----
			List<KeyValuePair<int, AreaInfo>> sortList = new List<KeyValuePair<int, AreaInfo>>(trnUserQuest.areaInfo);
			sortList.Sort(CompareKeyValuePair);
			//----
        	foreach(KeyValuePair<int, AreaInfo> keyAreaInfo in sortList){
        		AreaInfo areaInfo = keyAreaInfo.Value;
				// heavyFlag turns true once any map has an area with id 2, whether or not it has
				// released quests; it decides the locked text for areas 1000 to 1999 below.
				if(areaInfo.id == 2)
				{
            		heavyFlag = true;
				}
                if (string.Empty == areaInfo.releaseIds)
                {
                    continue;
                }

                if (UserData.trnUserBasic.tutorialProgress == TutorialData.TutorialEnd && trnUserQuest.id == 1 && areaInfo.id == 1)
                {
                    string[] tutorialIdList = UserData.trnUserQuest[1].areaInfo[1].releaseIds.Split(',');
                    string getIds = string.Empty;
                    for (int i = 0; tutorialIdList.Length > i; i++)
                    {
                        if ("10000" != tutorialIdList[i] && "10001" != tutorialIdList[i])
                        {
                            if (string.Empty != getIds)
                            {
                                getIds += ",";
                            }
                            getIds += tutorialIdList[i];
                        }
                    }
                    UserData.trnUserQuest[1].areaInfo[1].releaseIds = getIds;
                }
                
                if (string.Empty == areaInfo.releaseIds)
                {
                    continue;
                }

                int miss = 0;
                
                // キャラストーリー
                Dictionary<int, int> dic = new Dictionary<int, int>();
                
                // dic keeps, per character, one cleared-record story quest linked to this map and
                // area; if several match, the last one enumerated overwrites the earlier ones.
                foreach(int charaId in UserData.trnUserClearCharacterStoryQuest.Keys) {
		            foreach (int charaquestId in UserData.trnUserClearCharacterStoryQuest[charaId].Keys){
                		if(trnUserQuest.id == MasterData.mstCharacterStoryQuest[charaId][charaquestId].LinkMapId && 
                		areaInfo.id == MasterData.mstCharacterStoryQuest[charaId][charaquestId].LinkAreaId
                		){
                			Debug.Log("charaquestId:" + charaquestId);
                			dic[charaId] = charaquestId;
		                }
                    }
                }

                string[] releaseIdList = areaInfo.releaseIds.Split(',');
                
                bool dispFlg = false;
                
                int questIdWork = 0;
                
                int campaignNoticeId = 0;
                
                // A quest counts as a miss when it has no clear-difficulty record and showFlg has
                // no flag-0 record for it. questIdWork ends as the last parsed release id, skipped
                // ones included, and that is what symbolIdList receives; campaignNoticeId keeps
                // the last non-zero notice among quests not skipped.
                for (int i = 0; releaseIdList.Length > i; i++)
                {
                	questIdWork = int.Parse(releaseIdList[i]);
                    if (MasterData.mstQuest[trnUserQuest.id][areaInfo.id].ContainsKey(questIdWork))
                    {
						if (MasterData.mstQuest[trnUserQuest.id][areaInfo.id][questIdWork].Type == 6)continue;// 特訓クエストは登録しない

		                if (MasterData.mstQuest[trnUserQuest.id][areaInfo.id][questIdWork].Type == 4 && MasterData.mstQuest[trnUserQuest.id][areaInfo.id][questIdWork].Type == 4 && MasterData.mstQuest[trnUserQuest.id][areaInfo.id][questIdWork].WeekType != 0 && nowWeek != MasterData.mstQuest[trnUserQuest.id][areaInfo.id][questIdWork].WeekType)continue;// 4:周回は専用の曜日以外を登録しない
		                if (MasterData.mstQuest[trnUserQuest.id][areaInfo.id][questIdWork].CampaignNoticeId != 0) {
		                	campaignNoticeId = MasterData.mstQuest[trnUserQuest.id][areaInfo.id][questIdWork].CampaignNoticeId;
		                }
                        
	                    if(UserData.trnUserClearQuestDifficulty.ContainsKey(trnUserQuest.id) && UserData.trnUserClearQuestDifficulty[trnUserQuest.id].ContainsKey(areaInfo.id) && UserData.trnUserClearQuestDifficulty[trnUserQuest.id][areaInfo.id].ContainsKey(questIdWork)){}else{
	                    	// 突破できるレベルに足りていない時の判定
	                    	bool alreadyShown = false;
		                    for (int i2 = 0; arr.Length > i2; i2++) {
		                    	if(arr[i2] == string.Empty)continue;
									
								string[] a2 = arr[i2].Split('-');
								if(int.Parse(a2[0]) == trnUserQuest.id && int.Parse(a2[1]) == areaInfo.id && int.Parse(a2[2]) == questIdWork && int.Parse(a2[3]) == 0){
									alreadyShown = true;
									break;
								}
	                       	}
	                       	if(!alreadyShown){
	                       		miss++;
	                       		dispFlg = true;
                    		}
                    	}
	                }
                }
                
                // For each character in dic, the first released quest sharing that story quest's
                // LinkSymbolId decides: a ClearCount of 0 adds one more miss.
                foreach(int id_wk in dic.Keys){
					int nextId = dic[id_wk];
					for (int i = 0; releaseIdList.Length > i; i++){
                		int charaQuestIdWork = int.Parse(releaseIdList[i]);
                		if (!MasterData.mstQuest[trnUserQuest.id][areaInfo.id].ContainsKey(charaQuestIdWork)) continue;
        				if(MasterData.mstQuest[trnUserQuest.id][areaInfo.id][charaQuestIdWork].LinkSymbolId == MasterData.mstCharacterStoryQuest[id_wk][nextId].LinkSymbolId){
		            		if(UserData.trnUserClearCharacterStoryQuest[id_wk][nextId].ClearCount == 0){
		                    	miss++;
		                    	dispFlg = true;
		                    }
			            break;
			            }
					}
                }

                mapIdList.Add(trnUserQuest.id);
                areaIdList.Add(areaInfo.id);
				symbolIdList.Add(questIdWork);
				zeroClearFlagList.Add(dispFlg);
				countList.Add(miss);
				campaignNoticeIdList.Add(campaignNoticeId);
            }
        }
		
		// buttonCountList holds how many area panels each scroll panel got; it decides below which
		// panels stay active and which one is selected.
		List<int> buttonCountList = new List<int>();
		for (int j = 0; _scrollParent.Length > j; j++)
        {
            buttonCountList.Add(0);
        }
        // With AREA_IN_IDS groups, panel i receives the areas listed on line i in that line's
        // order, so _scrollParent needs at least as many panels as there are groups. IndexOf takes
        // the first area with that id, and ids absent from areaIdList are skipped.
        if (0 < _buttonInIdList.Count)
        {
            int panelPosition = 0;
            for (int i = 0; _buttonInIdList.Count > i; i++)
            {
                int listCount = 0;
                string[] inIdArr = _buttonInIdList[i].Split(',');
                for (int j = 0; inIdArr.Length > j; j++)
                {
                    int index = areaIdList.IndexOf(int.Parse(inIdArr[j]));
                    if (-1 == index)
                    {
                        continue;
                    }

                    GameObject obj = NGUITools.AddChild(_scrollParent[panelPosition].gameObject, areaSelectPanelPrefab);
                    obj.name = areaIdList[index].ToString();
                    //------
					
					string wk_titlename = MasterData.mstArea[1].mstQuestArea[areaIdList[index]].Name;
					/*
						進行度が足りていないと非表示に代わるという苦肉の策.
					*/
					string areaopenText = null;
					// Areas 1000 to 1999 get this lock text while heavyFlag is false; otherwise
					// null is passed.
					if (areaIdList[index] >= 1000 && areaIdList[index] < 2000 && !heavyFlag) {
						areaopenText = "キョウシュウチホーをクリア後、挑戦可能になります";
					}
					
                    obj.GetComponent<AreaSelectPanel>().init(mapIdList[index],
                                    areaIdList[index],
                                    symbolIdList[index],
                                    wk_titlename,
                                    zeroClearFlagList[index],
                                    countList[index],
                                    campaignNoticeIdList[index],
                                    areaopenText);
                                    
                    obj.GetComponent<AreaSelectPanel>().setPostion(new Vector2(0.0f, listCount * -134), 0.3f + 0.06f * listCount);
			    _questList.Add(obj);
                    // scrollParentCount counts panels that received at least one area, incremented
                    // on each panel's first entry.
                    if (0 == listCount)
                    {
                        scrollParentCount++;
                    }
                    listCount++;
                }
                buttonCountList[panelPosition] = listCount;
                panelPosition++;
            }
        }
        else
        {
            // Without AREA_IN_IDS groups the inner search never matches, so every area goes to
            // panel 0, walked from the last one collected to the first; gpx is that panel's
            // running count, so the last area collected ends up at the top.
            for (int i = areaIdList.Count - 1; 0 <= i; i--)
            {
                int panelPosition = 0;
                string compText = string.Format(",{0:0},", areaIdList[i]);
                for (int j = 0; _buttonInIdList.Count > j; j++)
                {
                    string compList = "," + _buttonInIdList[j] + ",";
                    if (0 <= compList.IndexOf(compText))
                    {
                        panelPosition = j;
                        break;
                    }
                }
                GameObject obj = NGUITools.AddChild(_scrollParent[panelPosition].gameObject, areaSelectPanelPrefab);
                obj.name = areaIdList[i].ToString();
                //------
				string wk_titlename = MasterData.mstArea[1].mstQuestArea[areaIdList[i]].Name;
				/*
					進行度が足りていないと非表示に代わるという苦肉の策.
				*/
				string areaopenText = null;
				if (areaIdList[i] >= 1000 && areaIdList[i] < 2000 && !heavyFlag) {
					areaopenText = "キョウシュウチホーをクリア後、挑戦可能になります";
				}
				
                obj.GetComponent<AreaSelectPanel>().init(mapIdList[i],
                                areaIdList[i],
                                symbolIdList[i],
                                wk_titlename,
                                zeroClearFlagList[i],
                                countList[i],
                                campaignNoticeIdList[i],
                                areaopenText);
                                
                int gpx = buttonCountList[panelPosition];
                obj.GetComponent<AreaSelectPanel>().setPostion(new Vector2(0.0f, gpx * -134), 0.3f + 0.06f * gpx);
                
                if (0 == gpx)
                {
                    scrollParentCount++;
                }
			    buttonCountList[panelPosition] = gpx+1;
			    _questList.Add(obj);

            }
        }


        if (4 <= _questList.Count)
        {
            for (int i = 0; i < _questList.Count; i++)
            {
                _questList[i].AddComponent<UIDragScrollView>();
            }
        }
		
		_backButton.SetActive(true);
		
		// If the remembered panel ended up empty, the first non-empty panel is selected instead.
		if(0 == buttonCountList[_selectAreaPanelIndex]){
		    for (int i = 0; buttonCountList.Count > i; i++)
            {
                if (0 < buttonCountList[i])
                {
                    _selectAreaPanelIndex = i;
                    break;
                }
            }
        }
        // With two or more filled panels the button takes the next-button parameters of the
        // following non-empty panel, wrapping around, and moves under _backPanel so Update runs
        // the cross-fade branch. For counts [2, 0, 3] with panel 0 selected, panel 2 supplies
        // them. With one filled panel the button keeps the parent initAreaSelectButton gave it.
        if (1 < scrollParentCount)
        {
            for (int i = _selectAreaPanelIndex + 1; buttonCountList.Count + _selectAreaPanelIndex > i; i++)
            {
                int basePage = i % buttonCountList.Count;
                if (0 < buttonCountList[basePage])
                {
                    LayoutUtil.setupButton(_selectButton, null, _buttonParamNextList[basePage]);
                    break;
                }
            }
            _selectButton.transform.SetParent(_backPanel.transform);
            _selectButton.gameObject.SetActive(false);
            _selectButton.gameObject.SetActive(true);
        }
        // Empty panels are deactivated, which makes Update and the next-panel scan skip them;
        // filled ones are made visible only if selected.
        for (int i = 0; buttonCountList.Count > i; i++)
        {
            if (0 == buttonCountList[i])
            {
                _scrollParent[i].gameObject.SetActive(false);
            }
            else
            {
                _scrollParent[i].gameObject.SetActive(true);
                //--------------------------
                if (i == _selectAreaPanelIndex){
                    _scrollParent[i].alpha = 1.0f;
					_scrollParent[i].depth = _upDepth;
                }else{
                    _scrollParent[i].alpha = 0.0f;
                    _scrollParent[i].depth = _downDepth;
                }
                //--------------------------
            }
        }
	}
	
	/// <summary>
	/// Returns the comma-split DifficultyList for a quest the user has a clear record for, or an
	/// empty array when the map, area or quest record is missing.
	/// </summary>
	string[] getClearDifficultyList(int mapId, int areaId, int questId)
    {
        if (UserData.trnUserClearQuestDifficulty.ContainsKey(mapId) &&
            UserData.trnUserClearQuestDifficulty[mapId].ContainsKey(areaId) &&
            UserData.trnUserClearQuestDifficulty[mapId][areaId].ContainsKey(questId)
        )
        {
            return UserData.trnUserClearQuestDifficulty[mapId][areaId][questId].DifficultyList.Split(',');
        }
        return new string[0];
    }
    
    /// <summary>
    /// Ascending order by key, used to sort areas in showAreaSelect.
    /// </summary>
    private static int CompareKeyValuePair(KeyValuePair<int, AreaInfo> x, KeyValuePair<int, AreaInfo> y)
	{
	    if (x.Key == y.Key) return 0;
	    else if (x.Key > y.Key) return 1;
	    else return -1;
	}
	
	/// <summary>
	/// Picks one story quest per character, in enumeration order of its master quests: with no user
	/// record for the character, the first quest; otherwise the first recorded quest with
	/// ClearCount 0, or, if every recorded one is cleared, the highest of the first master id and
	/// the recorded ids. Quests with no record are passed over. Only characters whose chosen quest
	/// links to the selected map, area and symbolId are returned, filtered by type.
	/// </summary>
	Dictionary<int, int> getCharacterQuest(int symbolId, CHARA_QUEST_OPENTYPE type)
	{
		Dictionary<int, int> charaQuestCount = new Dictionary<int, int>();
	    foreach (int charaId in MasterData.mstCharacterStoryQuest.Keys)
	    {
			bool findFlag = false;
			bool clearAll = true;
			
            int mstCharaQuestId = 0;
	        foreach (int charaQuestId in MasterData.mstCharacterStoryQuest[charaId].Keys)
	        {
                if (0 == mstCharaQuestId)
                {
                    mstCharaQuestId = charaQuestId;
                }
	            if (UserData.trnUserClearCharacterStoryQuest.ContainsKey(charaId))
	            {
	               findFlag = true;
	               if (UserData.trnUserClearCharacterStoryQuest[charaId].ContainsKey(charaQuestId))
	               {
                        // Example: master quests 1, 2, 3 with records 1 (cleared) and 2
                        // (ClearCount 0) give quest 2 and an OPEN result; records 1 and 2 both
                        // cleared give 2 with clearAll still true, returned under CLEAR as 3.
                        mstCharaQuestId = System.Math.Max(mstCharaQuestId,charaQuestId);
	                    if (UserData.trnUserClearCharacterStoryQuest[charaId][charaQuestId].ClearCount == 0)
	                    {
	                        mstCharaQuestId = charaQuestId;
	                        clearAll = false;
	                        break;
	                    }
	               }
	            }
	            else
	            {
	                clearAll = false;
	                break;
	            }
	        }
            // A character with no master quests leaves mstCharaQuestId at 0, and this check skips
            // it when 0 is not a key.
            if (! MasterData.mstCharacterStoryQuest[charaId].ContainsKey(mstCharaQuestId))
            {
                continue;
            }

            if (QuestSelectControl.selectMapId == MasterData.mstCharacterStoryQuest[charaId][mstCharaQuestId].LinkMapId &&
                QuestSelectControl.selectAreaId == MasterData.mstCharacterStoryQuest[charaId][mstCharaQuestId].LinkAreaId &&
                symbolId == MasterData.mstCharacterStoryQuest[charaId][mstCharaQuestId].LinkSymbolId
            ){
                if (false == findFlag)
                {
                    if (CHARA_QUEST_OPENTYPE.CLOSE == type)
                    {
                        charaQuestCount[charaId] = mstCharaQuestId;
                    }
                }
                else if (clearAll && CHARA_QUEST_OPENTYPE.CLEAR == type)
                {
                    charaQuestCount[charaId] = mstCharaQuestId + 1;
                }
                else if (!clearAll && (CHARA_QUEST_OPENTYPE.OPEN == type))
                {
                    charaQuestCount[charaId] = mstCharaQuestId;
                }
            }
        }
		return charaQuestCount;
	}
	
	/// <summary>
	/// One node of a training-quest chain keyed by quest id: nextId and backId link to neighbouring
	/// quests in the same map, area and symbol, with 0 for none, and release marks an id present in
	/// the area's release list.
	/// </summary>
	public class TrainingQuestParam
	{
        public int nextId; // 次への解放状況
        public int backId; // 前への解放状況
        public bool release; // 登録可能な状態か
        public TrainingQuestParam()
        {
			nextId = 0;
            backId = 0;
            release = false;
        }
	}
	
    /// <summary>
    /// Builds the training chains (types 8 and 9) of the selected map and area for one symbol. Each
    /// quest gets a node, and its first NextIds item links it forward and its target back when the
    /// target is in the same map and area and shares the symbol. A forward link may create the
    /// target's node before the loop reaches it; the ContainsKey check keeps that node and its
    /// backId when the loop arrives.
    /// </summary>
    Dictionary<int, TrainingQuestParam> getTraningQuestParam(int symbolId)
    {
		Dictionary<int, TrainingQuestParam> traningQuestCount = new Dictionary<int, TrainingQuestParam>();
        if (!MasterData.mstQuest.ContainsKey(QuestSelectControl.selectMapId) ||
            !MasterData.mstQuest[QuestSelectControl.selectMapId].ContainsKey(QuestSelectControl.selectAreaId)
        )
        {
            return traningQuestCount;
        }

        if (!UserData.trnUserQuest.ContainsKey(QuestSelectControl.selectMapId) ||
            !UserData.trnUserQuest[QuestSelectControl.selectMapId].areaInfo.ContainsKey(QuestSelectControl.selectAreaId)
        )
        {
            return traningQuestCount;
        }
        string[] releaseIdList = UserData.trnUserQuest[QuestSelectControl.selectMapId].areaInfo[QuestSelectControl.selectAreaId].releaseIds.Split(',');

		foreach (KeyValuePair<int, MstQuest> kvp in MasterData.mstQuest[QuestSelectControl.selectMapId][QuestSelectControl.selectAreaId])
		{
			var mstQuest = kvp.Value;
			if ((mstQuest.Type != 8 && mstQuest.Type != 9) || symbolId != mstQuest.LinkSymbolId) continue;

			if (!traningQuestCount.ContainsKey(mstQuest.Id)) {
				traningQuestCount[mstQuest.Id] = new TrainingQuestParam();
			}

			int nextId = 0;
			// Only the first comma-separated item is used: '1-5-302,1-5-303' links to quest 302.
			// An empty NextIds splits into one empty item, which fails the three-part check, so
			// the quest keeps a node with nextId 0.
			string[] nextArray = mstQuest.NextIds.Split(',');
			if (0 < nextArray.Length)
			{
				string[] nextQuestIndex = nextArray[0].Split('-');
				if (nextQuestIndex.Length != 3) continue;
				int nextMapId = int.Parse(nextQuestIndex[MAP_INDEX]);
				int nextAreaId = int.Parse(nextQuestIndex[AREA_INDEX]);
				int nextQuestId = int.Parse(nextQuestIndex[QUEST_INDEX]);
				if (nextMapId != QuestSelectControl.selectMapId || nextAreaId != QuestSelectControl.selectAreaId)
				{
					continue; // 次の(X.nextMapId, X.nextAreaId,X.nextQuestId)のX.nextQuestIdとView上でクリア済みMap.AreaのQuestIdが同じ場合に上書きするバグ回避
				}
				if (MasterData.mstQuest[nextMapId][nextAreaId].ContainsKey(nextQuestId) &&
					symbolId == MasterData.mstQuest[nextMapId][nextAreaId][nextQuestId].LinkSymbolId
					)
				{
					nextId = nextQuestId;
				}
			}
			
			if (0 != nextId)
			{
				traningQuestCount[mstQuest.Id].nextId = nextId;
				if (!traningQuestCount.ContainsKey(nextId))
				{
					traningQuestCount[nextId] = new TrainingQuestParam();
				}
				traningQuestCount[nextId].backId = mstQuest.Id;
			}
		}

		// Release flags are set afterwards, only for released ids that have a node; released ids
		// outside any chain are ignored.
		for (int i = 0; releaseIdList.Length > i; i++)
        {
            int id = int.Parse(releaseIdList[i]);
            if (traningQuestCount.ContainsKey(id))
            {
				traningQuestCount[id].release = true;
            }
        }
		
    	return traningQuestCount;
	}

    /// <summary>
    /// Collects indices into trnRaidList, not raid ids, for raids on the given map and area whose
    /// quest has a non-zero RaidDetailType, time left before timeLimit and finishedFlg not 1. A
    /// selectSymbolId of -1 accepts every symbol. With timeLimit 1000, a now of 990 keeps the raid,
    /// while 1000 or later drops it.
    /// </summary>
    public static List<int> getOpenEndcontentRaidQuestIdList(int selectMapId, int selectAreaId, int selectSymbolId = -1)
    {
        long time = UtilData.getNowTimeStmp();
        List<int> endContentQuestCount = new List<int>();
        for (int i = 0; i < UserData.trnRaidList.Count; i++)
        {
            int mapId = UserData.trnRaidList[i].mstMapId;
            int areaId = UserData.trnRaidList[i].mstAreaId;
            if (selectMapId != mapId || selectAreaId != areaId)
            {
                continue;
            }
            int questId = UserData.trnRaidList[i].mstQuestId;
            int symbolId = MasterData.mstQuest[mapId][areaId][questId].LinkSymbolId;
            if (-1 != selectSymbolId && selectSymbolId != symbolId)
            {
                continue;
            }

            int raidDetailType = MasterData.mstQuest[mapId][areaId][questId].RaidDetailType;
            if (raidDetailType == 0)
            {
                continue;
            }
            long subTime = UserData.trnRaidList[i].timeLimit - time;
            if (0 >= subTime || 1 == UserData.trnRaidList[i].finishedFlg)
            {
                continue;
            }
            endContentQuestCount.Add(i);
        }
        return endContentQuestCount;
    }
}
