/*
 * Drives the quest selection map. Awake reads three text tables: completion display settings,
 * end-content effect parameters and extra symbol links. Start checks the map, area and quest
 * stored in UserData and, if they cannot be shown, falls back to the highest released ordinary
 * quest. It then sets the static selection and calls init, which draws the background, symbols,
 * roads and the leader character. The static selectMapId, selectAreaId and selectSymbolId are read
 * by init, ConnectSymbol, getUnclearObj and questPanelDetail, so they must be set before init
 * runs. init ends by setting raid flags and indexes, which Update consumes one per frame once no
 * loading mask or friend window blocks them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// --------------------------------------------------
/// クエスト選択系のデータを保持するクラス
/// --------------------------------------------------
public class QuestSelectControl : MonoBehaviour
{
	/// --------------------------------------------------
	/// 定数
	/// --------------------------------------------------
	private enum COMPLETE_PARAM_TYPE : int
	{
		AREA_PANEL_DRAW_ID = 0,		// エリアパネルの完了表示を出すエリアID
		AREA_PANEL_CLEAR,			// エリアパネルが完了状態になるオブジェクト
		AREA_PANEL_COMPLETE,		// エリアパネルが完了状態になったときに出すもの
		SYMBLE_DRAW_ID,				// シンボルの完了表示を出すエリアID
		SYMBLE_COMPLETE				// シンボルの完了表示
	}

	/// --------------------------------------------------
	/// クエストの種類
	/// --------------------------------------------------
	public enum QUEST_TYPE
	{
		/// <summary>
		/// Numbered from 1 and compared with MstQuest.Type; init's icon switch and ConnectSymbol
		/// also compare NORMAL (1) and EVENT (3) with MstQuestSymbol.Type, where they share values
		/// with SYMBOL_TYPE.START and SYMBOL_TYPE.MONSTER.
		/// </summary>
		NORMAL = 1,
		STORY,
		EVENT,
		YOUBI,
		SP,
		RAID,
		GROUP,
		TRAINING,
		LEARNING
	}

	/// --------------------------------------------------
	/// シンボルの種類
	/// --------------------------------------------------
	public enum SYMBOL_TYPE
	{
		/// <summary>
		/// Matched against MstQuestSymbol.Type in init: SYMBOL and SHIZIN load a MAP_ICON sprite by
		/// IconId, MONSTER looks up a sprite named map_que_icon plus IconId, and type 1 is handled
		/// through QUEST_TYPE.NORMAL.
		/// </summary>
		START = 1,
		SYMBOL,
		MONSTER,
		SHIZIN,
	}

	/// <summary>
	/// Result of getCompleteStatus: None while some released quest on the symbol still has clears
	/// left, Clear when those are used up but a linked character story quest is not cleared,
	/// Complete otherwise.
	/// </summary>
	public enum SymbleCompleteStatus
	{
		None = 0,
		Clear,
		Complete
	}

	private const int MAP_INDEX = 0;
	private const int AREA_INDEX = 1;
	private const int QUEST_INDEX = 2;
	/// <summary>
	/// Passing SymbleAll as symbolId makes getCompleteStatus skip its symbol match, so every
	/// released quest and every character story quest of the map and area is checked.
	/// </summary>
	public const int SymbleAll = -1;

	/// <summary>
	/// Set by init when selectAreaId is at least SP_AREA_ID; it decides which quest types init
	/// places and where the character warps, and getUnclearObj reads it to leave out story quests.
	/// </summary>
	public static bool			isSpMap;							// SPフラグ

	/// --------------------------------------------------
	/// SerializeField
	/// --------------------------------------------------
	[SerializeField] private	FormidableEnemyInEffect 	_formidableEnemyInEffectObject;
	/// <summary>
	/// Awake sends GIMMICK_PARAM lines to this button, GIMMICK_PARAM_PARTY lines to the party
	/// button and plain GIMMICK lines to both; Awake calls these components directly, so each must
	/// be assigned in the scene whenever its kind of line appears in the file.
	/// </summary>
	[SerializeField] private	FieldGimmickButton 			_fieldGimmickButtonObject;
	[SerializeField] private	FieldGimmickButton 			_fieldGimmickButtonPartyObject;
	[SerializeField] private	QuestPopupBossSerif 		_serifObject;		// 漢字見出し演出制御

	[SerializeField] private	AreaMapPopupControl 		_areaMapPopupControlObject;	// AreaMapPopUp

	/// --------------------------------------------------
	/// プロパティ
	/// --------------------------------------------------
	public static int			selectMapId = 1;					// 選択されているマップのID
	/// <summary>
	/// With selectMapId these address MasterData.mstQuest[map][area]; Start writes both before
	/// calling init, and selectSymbolId is the symbol the player character is warped to once the
	/// map is built.
	/// </summary>
	public static int			selectAreaId = 1;					// 選択されているエリアのID
	public static int			selectSymbolId = 1;					// シンボルに移動するシンボルID
	/// <summary>
	/// Area ids from this value (1000 by default) upward are treated by init as the event map;
	/// lower ids are ordinary areas.
	/// </summary>
	public static int			SP_AREA_ID = 1000;

	public string				_areaClearParams { get; private set;}
	public string				_areaCompleteParams { get; private set; }
	public string				_symbleCompleteParams { get; private set;}

	/// --------------------------------------------------
	/// private変数
	/// --------------------------------------------------
	private List<GameObject>	_mapObjectList = new List<GameObject>();		// 生成したオブジェクトのリスト
	/// <summary>
	/// These two lists hold the objects that init and Update create: _mapObjectList holds symbols
	/// and roads, and this one the raid friend panel, icon and relief. resetObject destroys and
	/// empties both.
	/// </summary>
	private List<GameObject>	_raidObjectList = new List<GameObject>();	// 生成したレイドのオブジェクトのリスト
	/// <summary>
	/// Undirected adjacency of the symbols drawn by the current init: a key exists for each drawn
	/// symbol, and ConnectSymbol and ConnectSymbolTriger add every link in both directions;
	/// rootCheck walks it.
	/// </summary>
	private Dictionary<int, List<int>>	_connectIdSymbol = new Dictionary<int, List<int>>();	// 接続されたシンボルと向かいのシンボルIDのリスト
	/// <summary>
	/// The key has the form map-area-quest, such as 1-3-12. The value holds extra NextIds entries
	/// that ConnectSymbol appends; both come from ConnectSymbol.txt.
	/// </summary>
	private Dictionary<string, string>	_connectSymbolAddData = new Dictionary<string, string>();	// 追加で接続するシンボル情報リスト

	/// <summary>
	/// Rewritten for every symbol drawn, so after both drawing loops it reflects only the last
	/// drawn symbol and decides whether that symbol shows its Next marker.
	/// </summary>
	private bool				isNext;					// 先に次のクエストが存在するかどうか
	/// <summary>
	/// These flags and indexes are filled by checkRaidQuest and checkFormidableEnemy and consumed
	/// by Update, which handles at most one per frame and clears the flag it handled; the indexes
	/// point into UserData.trnRaidList.
	/// </summary>
	private bool				_raidInEffect;			// レイドの演出を鳴らすかどうか
	private int					_drawRaidIndex;			// レイドインエフェクト用のレイドのインデックス
	private bool				_raidClearDraw;			// レイドクリア演出を鳴らすかどうか
	private int					_drawRaidClearIndex;	// レイドクリア演出用のレイドのインデックス
	private RaidFriendSuper.DRAW_TYPE	_raidFriend;			// フレンドスーパーを表示する表示方式
	/// <summary>
	/// Sprite sheets loaded in Start; init finds MONSTER symbol icons in _map_que_icon_obj by
	/// sprite name.
	/// </summary>
	private Sprite[]			_story_quest_obj = null;

	private Sprite[]			_map_que_icon_obj = null;
	/// <summary>
	/// Found lazily under UI Root/Panels/RaidUpdate by checkRaidQuest the first time it is null.
	/// </summary>
	public  GameObject			_RaidUpdate;

	/// <summary>
	/// Found under UI Root/Panels in Start. init shows the reward button and sets up the reset
	/// button only when a TRAINING quest is released on an event map; otherwise it hides both.
	/// </summary>
	private GameObject			_TrainingRewardButton;
	private GameObject			_TrainingResetButton;

	/// <summary>
	/// Area ids kept as strings; isCompleteDrawAreaPanel and isCompleteDrawSymble skip empty
	/// entries and parse the rest with int.Parse.
	/// </summary>
	private string[]			_areaPanelCompleteDrawIds;

	private string[]			_symbleCompleteDrawIds;

	/// <summary>
	/// Runs before Start, so the completion tables, the end-content components and
	/// _connectSymbolAddData are ready before Start calls init.
	/// </summary>
	private void Awake()
	{
		SoundSwitchManager.playBGM("Audio/BGM/bgm03", this);

		// Otherwise the file needs at least five lines. For the id lines only the second
		// space-separated token is used, so a line whose second token is 3000,3005 gives
		// {"3000","3005"}.
		string dataText = ResourceManager.loadSenarioScript("quest/ui/CompleteDrawData.txt");
		if (string.Empty == dataText) {
			_areaPanelCompleteDrawIds = new string[0];
			_symbleCompleteDrawIds = new string[0];
		}
		else {
			string[] datas = dataText.Split('\n');
			_areaPanelCompleteDrawIds = datas[(int)COMPLETE_PARAM_TYPE.AREA_PANEL_DRAW_ID].Split(' ')[1].Split(',');
			_areaClearParams = datas[(int)COMPLETE_PARAM_TYPE.AREA_PANEL_CLEAR];
			_areaCompleteParams = datas[(int)COMPLETE_PARAM_TYPE.AREA_PANEL_COMPLETE];
			_symbleCompleteDrawIds = datas[(int)COMPLETE_PARAM_TYPE.SYMBLE_DRAW_ID].Split(' ')[1].Split(',');
			_symbleCompleteParams = datas[(int)COMPLETE_PARAM_TYPE.SYMBLE_COMPLETE];
		}

		// エンドコンテンツ設定
		dataText = ResourceManager.loadSenarioScript("quest/endcontent/EndContentEffectData.txt");
		// Each line is routed by its prefix to one or two components; a line matching no prefix is
		// ignored.
		if (string.Empty != dataText) {
			string[] datas = dataText.Split('\n');

			for (int i = 0; i < datas.Length; i++) {
				// Longer prefixes are tested first because StartsWith("GIMMICK") also matches
				// GIMMICK_PARAM and GIMMICK_PARAM_PARTY lines; testing GIMMICK earlier would send
				// those lines to both buttons.
				string param = "GIMMICK_PARAM_PARTY";
				if (datas[i].StartsWith(param)) {
					_fieldGimmickButtonPartyObject.setGimmick(datas[i]);
					continue;
				}
				param = "GIMMICK_PARAM";
				if (datas[i].StartsWith(param)) {
					_fieldGimmickButtonObject.setGimmick(datas[i]);
					continue;
				}
				param = "GIMMICK";
				if (datas[i].StartsWith(param)) {
					_fieldGimmickButtonObject.setGimmick(datas[i]);
					_fieldGimmickButtonPartyObject.setGimmick(datas[i]);
					continue;
				}
				// EFFECT lines configure the formidable-enemy entry effect and TAP lines its mask.
				// SERIF lines go to the boss heading object and TRIGER_QUEST_BANNER lines to the
				// area map popup.
				param = "EFFECT";
				if (datas[i].StartsWith(param)) {
					_formidableEnemyInEffectObject.setEffect(datas[i]);
					continue;
				}
				param = "TAP";
				if (datas[i].StartsWith(param)) {
					_formidableEnemyInEffectObject.setMask(datas[i]);
					continue;
				}				
				param = "SERIF";
				if (datas[i].StartsWith(param)) {
					_serifObject.setParam(datas[i]);
					continue;
				}				
				param = "TRIGER_QUEST_BANNER";
				if (datas[i].StartsWith(param)) {
					_areaMapPopupControlObject.setTrigerQuestBannerParam(datas[i]);
					continue;
				}				
				continue;
			}
		}

		// Each line is split on spaces; only the first two tokens are used, lines with fewer are
		// skipped, and a repeated key keeps the later value.
		dataText = ResourceManager.loadSenarioScript("quest/ui/ConnectSymbol.txt");
		if (string.Empty != dataText) {
			string[] datas = dataText.Split('\n');

			for (int i = 0; i < datas.Length; i++) {
				string[] line = datas[i].Split(' ');
				if (line.Length < 2) {
					continue;
				}
				string key = line[0];
				string val = line[1];

				_connectSymbolAddData[key] = val;

			}
		}
	}


	private void Start()
	{
		// Start relies on UI Root/Panels and its two training buttons existing, since each Find
		// result is dereferenced at once.
		GameObject panels = GameObject.Find("UI Root/Panels").gameObject;

		_TrainingRewardButton = panels.transform.FindChild("TrainingRewardButton").gameObject;
		_TrainingResetButton = panels.transform.FindChild("TrainingResetButton").gameObject;

		//story_quest_objの呼び出し(リストボタン絵用)
		string spriteFolder = "QuestSelectScene/Popup/story_quest_obj";
		_story_quest_obj = Resources.LoadAll<Sprite> (spriteFolder);

		//クエスト表示マーカー用素材の呼び出し
		spriteFolder = "QuestSelectScene/image/map_que_icon_obj";
		_map_que_icon_obj = Resources.LoadAll<Sprite> (spriteFolder);

		// Effect flags start cleared so Update does nothing until init's raid checks set them.
		_raidClearDraw = false;
		_raidInEffect = false;
		_raidFriend = RaidFriendSuper.DRAW_TYPE.DRAW_TYPE_NON;
		_formidableEnemyInEffect = false;

		// UserData holds the position to return to; all three ids negative means none, replaced by
		// map 1, area 1, quest 1. A nonzero questCharaId marks a character story quest instead of
		// an ordinary one.
		int tmpMapId = UserData.mapId;
		int tmpAreaId = UserData.areaId;
		int tmpQuestId = UserData.questId;
		int tmpQuestCharaId = UserData.questCharaId;
		
		if (tmpMapId < 0 && tmpAreaId < 0 && tmpQuestId < 0) {
			tmpMapId = 1;
			tmpAreaId = 1;
			tmpQuestId = 1;
		}

		// A true reset means the stored position cannot be shown, and the reselection block below
		// picks the highest released ordinary quest instead.
		bool reset = false;
		// A story quest is valid only if mstCharacterStoryQuest has both the character id and the
		// quest id.
		if (0 != tmpQuestCharaId) {
			if (!MasterData.mstCharacterStoryQuest.ContainsKey(tmpQuestCharaId) ||
			    !MasterData.mstCharacterStoryQuest[tmpQuestCharaId].ContainsKey(tmpQuestId)) {
				reset = true;
			}
		}
		else {
			// An ordinary quest must exist in master data and then be usable by the user; the
			// checks below start from reset = true and clear it only on success.
			if (!MasterData.mstQuest.ContainsKey(tmpMapId) ||
			    !MasterData.mstQuest[tmpMapId].ContainsKey(tmpAreaId) ||
			    !MasterData.mstQuest[tmpMapId][tmpAreaId].ContainsKey(tmpQuestId)) {
				reset = true;
			}
			else {

				// スタートシンボル以外はユーザーが解放しているかチェック
				// イベントは別データにして欲しいなぁ・・・
				int weekDay = GameSettings.getNowWeek();
				reset = true;
				
				// Raid確認
				int raidDetailType = MasterData.mstQuest[tmpMapId][tmpAreaId][tmpQuestId].RaidDetailType;
				// RaidDetailType 0 is checked against the user's release list; other values are
				// checked against the open end-content raid list.
				if (0 == raidDetailType) {			
					// 通常クエスト
					foreach(TrnUserQuest trnUserQuest in UserData.trnUserQuest.Values) {				
						// Only the entry for this map and then this area is examined; the breaks
						// leave the loops after that area whether or not the quest was found.
						if (tmpMapId != trnUserQuest.id) {
							continue;
						}
						foreach(AreaInfo info in trnUserQuest.areaInfo.Values) {
							if (tmpAreaId != info.id) {
								continue;
							}
							if (0 == info.releaseIds.Length) {
								continue;
							}
							string[] releaseIds = info.releaseIds.Split(',');
							for (int i = 0; releaseIds.Length > i; i++) {
								int questId = int.Parse(releaseIds[i]);
								if (tmpQuestId != questId) {
									continue;
								}
								
								// A YOUBI quest with nonzero WeekType counts only on that weekday;
								// for example, WeekType 3 while getNowWeek returns 5 breaks out
								// and leaves reset true.
								if (MasterData.mstQuest[tmpMapId][tmpAreaId][tmpQuestId].Type == (int)QUEST_TYPE.YOUBI &&
									0 != MasterData.mstQuest[tmpMapId][tmpAreaId][tmpQuestId].WeekType &&
									weekDay != MasterData.mstQuest[tmpMapId][tmpAreaId][tmpQuestId].WeekType) {
									break;
								}
								reset = false;
								break;
							}
							break;
						}
						break;
					}
				}
				else {
					// For end-content quests, reset clears when getOpenEndcontentRaidQuestIdList
					// returns any entry for this map, area and the quest's LinkSymbolId.
					int raidLinkSymbolId1 = MasterData.mstQuest[tmpMapId][tmpAreaId][tmpQuestId].LinkSymbolId;
					
					List<int> openIdList = QuestPanelControl.getOpenEndcontentRaidQuestIdList(tmpMapId, tmpAreaId, raidLinkSymbolId1);
					if (0 < openIdList.Count) {
						reset = false;
					}
				}

				// Raidトリガーを利用している場合はトリガーそのものが正しくなく、シンボルが有効化に
				// なっていればリセットしない
				if (reset) {
					// raidTrigerId names another quest as map-area-quest; an empty id leaves reset
					// true, so reselection runs.
					string triger = MasterData.mstQuest[tmpMapId][tmpAreaId][tmpQuestId].raidTrigerId;
					if (string.Empty == triger) {
						reset = true;
					}
					else {
						string[] splitDatas = triger.Split('-');
						// The third part is parsed only when there are exactly three parts, so
						// 1-3000-25 gives 25; otherwise the value is 0.
						int raidLinkSymbolId2 = splitDatas.Length == 3 ? int.Parse(splitDatas[2]) : 0;
						// If the trigger has the wrong shape, names another map or area, or names
						// an unknown quest, the selection moves to map 1, area 3000. There it
						// takes the first released YOUBI quest playable today; if none qualifies,
						// reset stays true.
						if (splitDatas.Length != 3 || 
						    splitDatas[0] != tmpMapId.ToString() ||
						    splitDatas[1] != tmpAreaId.ToString() ||
						    !MasterData.mstQuest[tmpMapId][tmpAreaId].ContainsKey(raidLinkSymbolId2)) {
							// 先行ステージが無効なので最初に戻して初期表示にする
							reset = true;
							tmpMapId = 1;
							tmpAreaId = 3000;
							
							// 下と同じ処理にした
							string[] releaseIds = UserData.trnUserQuest[tmpMapId].areaInfo[tmpAreaId].releaseIds.Split(',');
							for (int i = 0; releaseIds.Length > i; i++) {
								int questId = int.Parse(releaseIds[i]);
								// Skips ids absent from master data, non-YOUBI quests and YOUBI
								// quests whose nonzero WeekType differs from today.
								if (!MasterData.mstQuest[tmpMapId][tmpAreaId].ContainsKey(questId) ||
									MasterData.mstQuest[tmpMapId][tmpAreaId][questId].Type != (int)QUEST_TYPE.YOUBI ||
									(0 != MasterData.mstQuest[tmpMapId][tmpAreaId][questId].WeekType &&
									 weekDay != MasterData.mstQuest[tmpMapId][tmpAreaId][questId].WeekType)) {
									continue;
								}
								tmpQuestId = questId;
								reset = false;
								break;
							}
						}
						else {
							// With a valid trigger, the trigger quest must be in the area's
							// release list; if it is absent, reset stays true.
							string[] releaseIds = UserData.trnUserQuest[tmpMapId].areaInfo[tmpAreaId].releaseIds.Split(',');
							reset = true;
							for (int i = 0; releaseIds.Length > i; i++) {
								int questId = int.Parse(releaseIds[i]);
								if (raidLinkSymbolId2 != questId) {
									continue;
								}
								// 選択ステージと選択トリガーステージのシンボルIDが一致しているか？
								int raidMatchSymbolId1 = MasterData.mstQuest[tmpMapId][tmpAreaId][tmpQuestId].LinkSymbolId;
								int raidMatchSymbolId2 = MasterData.mstQuest[tmpMapId][tmpAreaId][raidLinkSymbolId2].LinkSymbolId;
								// When the selected and trigger quests sit on the same symbol,
								// reset stays true. Otherwise the selection moves to the trigger
								// quest, unless it is a YOUBI quest for another weekday.
								if (raidMatchSymbolId1 != raidMatchSymbolId2) {
									tmpQuestId = raidLinkSymbolId2;
									if (MasterData.mstQuest[tmpMapId][tmpAreaId][tmpQuestId].Type == (int)QUEST_TYPE.YOUBI &&
										0 != MasterData.mstQuest[tmpMapId][tmpAreaId][tmpQuestId].WeekType &&
										weekDay != MasterData.mstQuest[tmpMapId][tmpAreaId][tmpQuestId].WeekType) {
										break;
									}
									reset = false;
								}
								break;
							}
						}
					}
				}
			}
		}
	
		// リロードする場合は、初期データを再選択する
		if (reset) {
			// Reselection keeps the highest map id, then the highest area id in that map, then the
			// highest quest id in that area, counting only released quests of types outside the
			// list below. For example, map 1 releasing 1,2,5 in area 1 and 3 in area 2 ends at
			// 1/2/3 in either dictionary order.
			int dataMapId = 0;
			int dataAreaId = 0;
			int dataQuestId = 0;
		
			// 先頭のリストを求める
			foreach(TrnUserQuest trnUserQuest in UserData.trnUserQuest.Values) {
				
				if (!MasterData.mstQuest.ContainsKey(trnUserQuest.id)) {
					continue;
				}

				// Maps below the best found so far cannot win.
				if (dataMapId > trnUserQuest.id) {
					continue;
				}
				foreach(AreaInfo info in trnUserQuest.areaInfo.Values) {
					if (!MasterData.mstQuest[trnUserQuest.id].ContainsKey(info.id)) {
						continue;
					}
					if (0 == info.releaseIds.Length) {
						continue;
					}
					
					// チュートリアル回避
					if (UserData.trnUserBasic.tutorialProgress == TutorialData.TutorialEnd && 1 == trnUserQuest.id && 1 == info.id) {
						// Once the tutorial is finished, ids 10000 and 10001 are removed from map
						// 1 area 1's list and the string is written back to UserData, so
						// 10000,10001,12 becomes 12. init, getUnclearObj and getCompleteStatus
						// repeat this step.
						string[] tutorialIdList = UserData.trnUserQuest[1].areaInfo[1].releaseIds.Split(',');
						string new_releaseQuestListStr = string.Empty;
						for (int i = 0; tutorialIdList.Length > i; i++) {
							if ("10000" != tutorialIdList[i] && "10001" != tutorialIdList[i]) {
								if (string.Empty != new_releaseQuestListStr) new_releaseQuestListStr += ",";
								new_releaseQuestListStr += tutorialIdList[i];
							}
						}
						UserData.trnUserQuest[1].areaInfo[1].releaseIds = new_releaseQuestListStr;
					}
					string[] releaseIds = info.releaseIds.Split(',');
					for (int i = 0; releaseIds.Length > i; i++) {
						// Ids missing from master data and the listed special types are skipped,
						// so event, raid, training and similar quests never become the fallback.
						int questId = int.Parse(releaseIds[i]);
						if (!MasterData.mstQuest[trnUserQuest.id][info.id].ContainsKey(questId)) {
							continue;
						}
						// レイドタイプは除外
						if (MasterData.mstQuest[trnUserQuest.id][info.id][questId].Type == (int)QUEST_TYPE.EVENT ||
							MasterData.mstQuest[trnUserQuest.id][info.id][questId].Type == (int)QUEST_TYPE.YOUBI ||
						    MasterData.mstQuest[trnUserQuest.id][info.id][questId].Type == (int)QUEST_TYPE.SP ||
						    MasterData.mstQuest[trnUserQuest.id][info.id][questId].Type == (int)QUEST_TYPE.RAID ||
						    MasterData.mstQuest[trnUserQuest.id][info.id][questId].Type == (int)QUEST_TYPE.GROUP ||
						    MasterData.mstQuest[trnUserQuest.id][info.id][questId].Type == (int)QUEST_TYPE.TRAINING ||
						    MasterData.mstQuest[trnUserQuest.id][info.id][questId].Type == (int)QUEST_TYPE.LEARNING) {
							continue;
						}
					
						// A higher map restarts the area search and a higher area restarts the
						// quest search; within the current best area only a larger quest id
						// replaces the stored one.
						if (dataMapId < trnUserQuest.id) {
							dataMapId = trnUserQuest.id;
							dataAreaId = 0;
						}
						if (dataAreaId < info.id) {
							dataAreaId = info.id;
							dataQuestId = 0;
						}
						if (dataAreaId > info.id) {
							continue;
						}
						if (dataQuestId > questId) {
							continue;
						}
						dataQuestId = questId;
					}
				}
			}

			// Zero means nothing qualified, so each missing part falls back to 1.
			if (0 == dataMapId) { dataMapId = 1; }
			if (0 == dataAreaId) { dataAreaId = 1; }
			if (0 == dataQuestId) { dataQuestId = 1; }
			
			tmpMapId = dataMapId;
			tmpAreaId = dataAreaId;
			tmpQuestId = dataQuestId;
			// Reselection yields an ordinary quest, so the story id is dropped.
			tmpQuestCharaId = 0;
		}
		
		// A story quest is shown at its linked map, area and symbol; an ordinary quest is shown at
		// its own map and area, at its LinkSymbolId.
		if (0 != tmpQuestCharaId) {
			tmpMapId = MasterData.mstCharacterStoryQuest[tmpQuestCharaId][tmpQuestId].LinkMapId;
			tmpAreaId = MasterData.mstCharacterStoryQuest[tmpQuestCharaId][tmpQuestId].LinkAreaId;
			QuestSelectControl.selectSymbolId = MasterData.mstCharacterStoryQuest[tmpQuestCharaId][tmpQuestId].LinkSymbolId;
		}
		else {
			QuestSelectControl.selectSymbolId = MasterData.mstQuest[tmpMapId][tmpAreaId][tmpQuestId].LinkSymbolId;
		}
		// 画面のクエストの表示位置を復元
		QuestSelectControl.selectMapId = tmpMapId;
		// The static selection must be written before init, which reads it throughout.
		QuestSelectControl.selectAreaId = tmpAreaId;
		
		// 描画開始
		init();
		
		// 今回の情報は不正化する
		UserData.mapId = -1;
		// The stored position is consumed, so the next Start without a fresh value sees all three
		// ids negative and tries map 1, area 1, quest 1.
		UserData.areaId = -1;
		UserData.questId = -1;
		UserData.questCharaId = 0;
	}


	/// --------------------------------------------------
	/// 更新処理
	/// --------------------------------------------------
	private void Update()
	{
		// Nothing happens while an object named ConnectingMaskInWWWClient exists; the flags stay
		// set and are retried on later frames.
		GameObject loadingObject = GameObject.Find("ConnectingMaskInWWWClient");
		if (null != loadingObject) {
			return;
		}
			
		// Effects are handled one per frame in this order: raid clear, formidable enemy, raid
		// entry, friend panel. Each waits while Main/FriendConnectWindow is active, and its flag
		// is cleared once handled.
		if (_raidClearDraw) {
			if (GameObject.Find("UI Root/Popup").transform.FindChild("Main/FriendConnectWindow").gameObject.activeSelf) {
				return;
			}
			
			// A missing AreaMapPopupControl on UI Root/Popup keeps the flag set, so the popup is
			// tried again next frame.
			AreaMapPopupControl areaMap = GameObject.Find("UI Root/Popup").GetComponent<AreaMapPopupControl>();
			if (null == areaMap) {
				// 存在しない
				return;
			}

			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			// _drawRaidClearIndex indexes trnRaidList as it was when checkRaidQuest chose it.
			areaMap.showRaidClearPopup(UserData.trnRaidList[_drawRaidClearIndex].raidId);
			_raidClearDraw = false;
		}
		else if (_formidableEnemyInEffect) {
			if (GameObject.Find("UI Root/Popup").gameObject.transform.FindChild("Main/FriendConnectWindow").gameObject.activeSelf) {
				return;
			}

			// The character object does not exist until init's load callback has run, so the
			// effect waits for it on later frames.
			GameObject characterObj = GameObject.Find("UI Root/Map/Character");
			if (null == characterObj) {
				// マップ移動中だと思われるのでいったん返す
				return;
			}
			
			// 演出を鳴らす
			int tmp_mstMapId = UserData.trnRaidList[_drawFormidableEnemyIndex].mstMapId;
			int tmp_mstAreaId = UserData.trnRaidList[_drawFormidableEnemyIndex].mstAreaId;
			int tmp_mstQuestId = UserData.trnRaidList[_drawFormidableEnemyIndex].mstQuestId;
			int raidDetailType = MasterData.mstQuest[tmp_mstMapId][tmp_mstAreaId][tmp_mstQuestId].RaidDetailType;
			_formidableEnemyInEffectObject.effectStart(UserData.trnRaidList[_drawFormidableEnemyIndex].characterId, (MstQuest.EndContentType)raidDetailType);
			_formidableEnemyInEffect = false;
		}
		else if (_raidInEffect) {
			// 報酬受け取りポップアップがあるかないか
			if (GameObject.Find("UI Root/Popup").gameObject.transform.FindChild("Main/FriendConnectWindow").gameObject.activeSelf) {
				return;
			}
			
			if (GameObject.Find("UI Root/Popup").gameObject.transform.FindChild("Main/RaidBase").gameObject.activeSelf) {
			}
			
			GameObject characterObj = GameObject.Find("UI Root/Map/Character");
			if (null == characterObj) {
				// マップ移動中だと思われるのでいったん返す
				return;
			}
			
			// マップ移動中でないか確認
			GameObject obj = GameObject.Find("UI Root/Raid");
			if(null == obj)
			{
				// マップ移動中だと思われるのでいったん返す
				return;
			}

			// The entry effect starts only when RaidInEffect reports RAID_EFFECT_STATE_NON; it
			// uses the character's local position and the quest's RaidType. _raidInEffect is
			// cleared below in either case, so a busy effect is not retried.
			if (obj.GetComponent<RaidInEffect>().m_raidEffectState == RaidInEffect.RAID_IN_EFFECT_STATE.RAID_EFFECT_STATE_NON) {

				// 演出を鳴らす
				// シンボルの設定が読み込まれてからじゃないと正しく表示されない
				int tmp_mstMapId = UserData.trnRaidList[_drawRaidIndex].mstMapId;
				int tmp_mstAreaId = UserData.trnRaidList[_drawRaidIndex].mstAreaId;
				int tmp_mstQuestId = UserData.trnRaidList[_drawRaidIndex].mstQuestId;
				int raidType = MasterData.mstQuest[tmp_mstMapId][tmp_mstAreaId][tmp_mstQuestId].RaidType;
				// 演出リセット
				TrnRaidList raidInData = UserData.trnRaidList[_drawRaidIndex];
				obj.GetComponent<RaidInEffect>().raidInEffectStart(raidInData.bossMstEnemyId
					, raidInData.bossName
					, raidInData.bossLv
					, raidInData.resourceId
				    , characterObj.transform.localPosition.x
				    , characterObj.transform.localPosition.y
				    , raidType);
			}
			_raidInEffect = false;
		}
		else if (_raidFriend != RaidFriendSuper.DRAW_TYPE.DRAW_TYPE_NON) {
			// フレンドポップアップがあるかないかみる
			if (GameObject.Find("UI Root/Popup").transform.FindChild("Main/FriendConnectWindow").gameObject.activeSelf) {
				return;
			}
			
			// 演出を鳴らす
			// シンボルの設定が読み込まれてからじゃないと正しく表示されない
			// フレンド情報を表示させる演出
			GameObject friendPrefab = Resources.Load<GameObject>("QuestSelectScene/Raid/Prefabs/RaidFriendSuper");
			GameObject addObject = NGUITools.AddChild(GameObject.Find("UI Root/Raid"), friendPrefab);
			addObject.transform.localPosition = friendPrefab.transform.localPosition;
			addObject.name = "RaidFriendSuper";

			// ボスのアイコン
			GameObject iconPrefab = Resources.Load<GameObject>("QuestSelectScene/Raid/Prefabs/RaidQuestObject");
			GameObject iconObject = NGUITools.AddChild(GameObject.Find("UI Root/Raid"), iconPrefab);
			iconObject.transform.localPosition = iconPrefab.transform.localPosition;
			if (_raidFriend == RaidFriendSuper.DRAW_TYPE.DRAW_TYPE_REWARD_ONLY) {
				string resourceName = "QuestSelectScene/Raid/Object/raid_Rew_icon";
				iconObject.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>(resourceName);
			}

			// 子供の大きさを合わせる
			addObject.GetComponent<RaidFriendSuper>().init(_raidFriend);
			_raidFriend = RaidFriendSuper.DRAW_TYPE.DRAW_TYPE_NON;

			// 削除リストに入れておく
			// ぬりえ
			GameObject relief = Resources.Load<GameObject>("QuestSelectScene/Raid/Prefabs/RaidRelief");
			GameObject reliefObject = NGUITools.AddChild(GameObject.Find("UI Root/Raid"), relief);
			_raidObjectList.Add(addObject);
			_raidObjectList.Add(iconObject);
			_raidObjectList.Add(reliefObject);
		}
	}


	/// --------------------------------------------------
	/// 情報をリセットする
	/// --------------------------------------------------
	public void init(bool bgClear=true)
	{
		// マップ
		SpriteRenderer mapObject = transform.parent.FindChild("Map").GetComponent<SpriteRenderer>();
		// init rebuilds the selected map: background and title, release list, symbols with depth
		// and badges, roads, player character, training buttons and raid flags. It needs Map and
		// Event siblings under the parent and may call itself once to leave an empty event map.
		GameObject spPointObject = transform.parent.FindChild("Event").gameObject;
		isSpMap = false;

		bool trainingAlive = false;

		spPointObject.SetActive(false);
		// Area ids at or above SP_AREA_ID turn on event mode; the event point counter is shown
		// only when an event item id is found.
		if (QuestSelectControl.SP_AREA_ID <= selectAreaId) {
			isSpMap = true;
			// 今回はこの値を変えるのみで
			// その他の部分はそのままでＯＫ
			int itemId = 0;

			// itemId ends as the CountMstItemId of the last mstEvent value enumerated, or 0 when
			// there are no events, which keeps the counter hidden.
			foreach(var mstEvent in MasterData.mstEvent.Values){
				itemId=mstEvent.CountMstItemId;
				Debug.Log( itemId );
			}

			if (0 < itemId) {
				spPointObject.SetActive(true);

				int itemNum = 0;
				if (UserData.trnUserItem.ContainsKey(itemId)) {
					itemNum = UserData.trnUserItem[itemId].count;
				}
				
				Sprite workTexture = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, itemId, true);
				spPointObject.transform.FindChild("item").GetComponent<UI2DSprite>().sprite2D = workTexture;
				spPointObject.transform.FindChild("num").GetComponent<UILabel>().text = itemNum.ToString();
			}
		}
		// By default the previous background texture is destroyed before the new one loads;
		// passing bgClear false keeps it.
		if (null != mapObject.sprite && true == bgClear) {
			Destroy(mapObject.sprite.texture);
		}
		
		Debug.Log("selectMapId:" + selectMapId);
		Debug.Log("selectAreaId:" + selectAreaId);
		Sprite mapWork = ResourceManager.loadSprite(ResourceManager.FileType.MAP, selectAreaId, true);
		mapObject.sprite = mapWork;
		
		// ステージタイトルを設定する
		int setMapId = selectMapId;
		int setAreaId = selectAreaId;
		string titleText = MasterData.mstArea[setMapId].mstQuestArea[setAreaId].Name;
		GameObject.Find("UI Root/SceneFrame/TitleMenu/titleText").GetComponent<UILabel>().text = titleText;

		// The graph and the previous objects are cleared first, so symbols from another area never
		// link to this one.
		_connectIdSymbol.Clear();	// 一旦初期化

		resetObject();
		int weekDay = GameSettings.getNowWeek();

		// 最初に解放しされているクエストのリストを作成する
		List<int> releaseIds = new List<int>();
		// Builds releaseIds from the selected map and area only. RAID quests are skipped,
		// event-like types (YOUBI only on its weekday) are added only in event mode, and other
		// types are added in either mode.
		foreach(TrnUserQuest trnUserQuest in UserData.trnUserQuest.Values) {

			if (!MasterData.mstQuest.ContainsKey(trnUserQuest.id)) {
				continue;
			}

			foreach(AreaInfo info in trnUserQuest.areaInfo.Values) {
				if (!MasterData.mstQuest[trnUserQuest.id].ContainsKey(info.id)) {
					continue;
				}
				if (0 == info.releaseIds.Length) {
					continue;
				}

				// チュートリアル回避
				if (UserData.trnUserBasic.tutorialProgress == TutorialData.TutorialEnd && 1 == trnUserQuest.id && 1 == info.id) {
					string[] tutorialIdList = UserData.trnUserQuest[1].areaInfo[1].releaseIds.Split(',');
					string new_releaseQuestListStr = string.Empty;
					for (int i = 0; tutorialIdList.Length > i; i++) {
						if ("10000" != tutorialIdList[i] && "10001" != tutorialIdList[i]) {
							if (string.Empty != new_releaseQuestListStr) new_releaseQuestListStr += ",";
							new_releaseQuestListStr += tutorialIdList[i];
						}
					}
					UserData.trnUserQuest[1].areaInfo[1].releaseIds = new_releaseQuestListStr;
				}
				string[] releaseIdList = info.releaseIds.Split(',');
				for (int i = 0; releaseIdList.Length > i; i++) {
					int questId = int.Parse(releaseIdList[i]);
					// 無効な場合は次へ
					if (!MasterData.mstQuest[trnUserQuest.id][info.id].ContainsKey(questId)) {
						continue;
					}
					if (MasterData.mstQuest[trnUserQuest.id][info.id][questId].Type == (int)QUEST_TYPE.RAID) { continue; } // レイドタイプは除外

					/// 見つけたら次へ
					if (MasterData.mstQuest[trnUserQuest.id][info.id][questId].Type == (int)QUEST_TYPE.EVENT ||
					    MasterData.mstQuest[trnUserQuest.id][info.id][questId].Type == (int)QUEST_TYPE.YOUBI ||
					    MasterData.mstQuest[trnUserQuest.id][info.id][questId].Type == (int)QUEST_TYPE.SP ||
					    MasterData.mstQuest[trnUserQuest.id][info.id][questId].Type == (int)QUEST_TYPE.GROUP ||
						MasterData.mstQuest[trnUserQuest.id][info.id][questId].Type == (int)QUEST_TYPE.LEARNING|| 
					    MasterData.mstQuest[trnUserQuest.id][info.id][questId].Type == (int)QUEST_TYPE.TRAINING) {
						
						if (MasterData.mstQuest[trnUserQuest.id][info.id][questId].Type == (int)QUEST_TYPE.YOUBI &&
							0 != MasterData.mstQuest[trnUserQuest.id][info.id][questId].WeekType &&
							weekDay != MasterData.mstQuest[trnUserQuest.id][info.id][questId].WeekType) {
							continue;
						}

						// In event mode a released TRAINING quest marks training as available and
						// records its ids on TrainingRewardButton's statics and on the reset
						// button; the last one found wins.
						if (true == isSpMap) {
							// スーパーだったらItemMstIdを取得する
							if (setMapId != trnUserQuest.id || setAreaId != info.id) {
								continue;
							}
							releaseIds.Add(questId);
							if (MasterData.mstQuest[trnUserQuest.id][info.id][questId].Type == (int)QUEST_TYPE.TRAINING) {
								// 特訓可能
								trainingAlive = true;

								TrainingRewardButton.selectMapId = trnUserQuest.id;
								TrainingRewardButton.selectAreaId = info.id;
								TrainingRewardButton.selectQuestId = questId;

								_TrainingResetButton.GetComponent<TrainingResetButton>().init(trnUserQuest.id, info.id, questId);
							}
						}
					}
					else 
					{
						if (setMapId != trnUserQuest.id || setAreaId != info.id) {
							continue;
						}	
						releaseIds.Add(questId);
					}
				}
			}

			// Only the first user quest entry whose id exists in mstQuest is processed.
			break;		// ProgressIdは１時１つなので抜ける
		}

		// エンドコンテンツの情報を取得
		List<int> openRaidQuestIdList = QuestPanelControl.getOpenEndcontentRaidQuestIdList(setMapId, setAreaId, -1);

		// スーパーであるが、解放リストが存在しない場合は通常に戻る
		if (true == isSpMap && 0 == releaseIds.Count && 0 == openRaidQuestIdList.Count) {
			// An event map with no released quest and no open end-content raid falls back to map
			// 1, area 1 after a dialog; the recursive init runs in normal mode because area 1 is
			// below the default SP_AREA_ID.
			isSpMap = false;
			selectMapId = 1;
			selectAreaId = 1;

			// 該当シンボルは現在開催されていません
			CommonDialog.OpenFromText("現在、イベントクエストは開催されていません。", "OK");

			init();
			return;
		}

		// 選択されているステージから現在Mapに存在するオブジェクトを作成する
		GameObject symbol = Resources.Load<GameObject>("QuestSelectScene/Prefabs/MapObject");
		// Ｙ値でソートする
		SortedList<int, int> slist = new SortedList<int, int>();
		// Collects the distinct Y coordinates of all symbols to be drawn; SortedList keeps them in
		// ascending order.
		for (int i = 0; releaseIds.Count > i; i++) {
			int releaseId = releaseIds[i];
			int symbolId = MasterData.mstQuest[setMapId][setAreaId][releaseId].LinkSymbolId;
			int ypos = MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].Y;
			if (false == slist.ContainsKey(ypos)) {
				slist[ypos] = 0;
			}
		}

		// Open end-content entries are indexes into trnRaidList, resolved to their master quest
		// and then to its symbol.
		for (int i = 0; openRaidQuestIdList.Count > i; i++) {
			int releaseId = openRaidQuestIdList[i];
			int questId = UserData.trnRaidList[releaseId].mstQuestId;
			int symbolId = MasterData.mstQuest[setMapId][setAreaId][questId].LinkSymbolId;
			int ypos = MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].Y;
			if (false == slist.ContainsKey(ypos)) {
				slist[ypos] = 0;
			}
		}

		// 重なり順を上から下に
		int depth_max = 50;
		// Depth falls by one per distinct Y in ascending order, so Y values 80, 200, 310 get
		// depths 50, 49, 48 and symbols with equal Y share a depth; smaller Y draws on top.
		Dictionary<int, int> slist2 = new Dictionary<int, int>();
		foreach(KeyValuePair<int, int> kvp in slist) {
			slist2[kvp.Key] = depth_max;
			--depth_max;
		}

		Dictionary<int, GameObject> charaPrefabList = new Dictionary<int, GameObject>();

		// 解放リストのシンボルを描画する
		for (int i = 0; releaseIds.Count > i; i++) {
			int releaseId = releaseIds[i];
			// Several quests can share one symbol; a key already in _connectIdSymbol means the
			// symbol was drawn, so only the first such quest creates the object.
			int symbolId = MasterData.mstQuest[setMapId][setAreaId][releaseId].LinkSymbolId;
			// 同じシンボルが登録されているのは被るのでチェックを入れておく
			if (_connectIdSymbol.ContainsKey(symbolId)) {
				continue;
			}

			GameObject addObject = (GameObject)GameObject.Instantiate(symbol);
			int posX = MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].X;
			// Symbols are placed at master Y plus 50; MONSTER icons add 15 to X and 12 to Y, and
			// SHIZIN icons subtract 20 from Y.
			int posY = MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].Y + 50;

			// スタートシンボルはアイコンを入れない
			if (symbolId != 0 && MasterData.mstQuestSymbol.ContainsKey(setMapId) && MasterData.mstQuestSymbol[setMapId].ContainsKey(setAreaId) && MasterData.mstQuestSymbol[setMapId][setAreaId].ContainsKey(symbolId) ) {

				// Symbol id 0 keeps the prefab's sprite; type 1 loads MAP_ICON 1, while SYMBOL and
				// SHIZIN load MAP_ICON by their IconId.
				switch(MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].Type) {
				case (int)QUEST_TYPE.NORMAL:
					addObject.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_ICON, 1, true);
					break;
				case (int)SYMBOL_TYPE.SYMBOL:
					addObject.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_ICON, MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].IconId, true);
					break;
				case (int)SYMBOL_TYPE.MONSTER:
					string que_icon = "map_que_icon";
					int iconid = MasterData.mstQuestSymbol[selectMapId][selectAreaId][symbolId].IconId;
					string iconName = que_icon + iconid.ToString();
					// The sprite is searched by name in the array loaded in Start, so IconId 7
					// looks for map_que_icon7; Array.Find yields null when no sprite has that
					// name.
					addObject.GetComponent<UI2DSprite>().sprite2D = System.Array.Find(_map_que_icon_obj, sprite => sprite.name.Equals(iconName));
					posX += 15;
					posY += 12;
					break;
				case (int)SYMBOL_TYPE.SHIZIN:
					addObject.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_ICON, MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].IconId, true);
					posY -= 20;
					break;
				}
			}
			addObject.transform.parent = gameObject.transform;
			addObject.name = symbolId.ToString();
			addObject.GetComponent<UI2DSprite>().MakePixelPerfect();
			
			// Completion state is computed only for areas listed in CompleteDrawData.txt's symbol
			// line; elsewhere symbols get None.
			if (isCompleteDrawSymble(setAreaId)) {
				addObject.GetComponent<QuestSelectObject>().init(symbolId, new Vector2((float)posX, (float)posY), getCompleteStatus(setMapId, setAreaId, symbolId), _symbleCompleteParams);
			}
			else {
				addObject.GetComponent<QuestSelectObject>().init(symbolId, new Vector2((float)posX, (float)posY), SymbleCompleteStatus.None, _symbleCompleteParams);
			}
			
			// 色々繋がれているというか、重複して繋がれているので確認して相互に登録しておく必要がある
			// 更にそこから次の繋がってきた中から、1に戻る物が来たら戻ってきた数を1加算する
			// 更に2がきたら～・・・というようにしていく必要がある
			// 登録済みリストを作る
			_connectIdSymbol[symbolId] = new List<int>();

			_mapObjectList.Add(addObject);
			// 次の未クリアの稼働を調べる
			int unclearObjCount = getUnclearObj(symbolId);
			// A positive count of uncleared quests and story quests at this symbol turns on the
			// Unclear badge showing that number.
			if (unclearObjCount > 0) {
				addObject.transform.FindChild("Unclear").gameObject.SetActive(true);
				addObject.transform.FindChild("Unclear/Num").GetComponent<UILabel>().text = unclearObjCount.ToString();
				isNext = true;
			}
			else
			{
				isNext = false;
			}

			// デプスを変更で手前に来るようにする
			if (slist2.ContainsKey(MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].Y)) {
				addObject.GetComponent<UIWidget>().depth = slist2[MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].Y];
			}
			else {
				addObject.GetComponent<UIWidget>().depth = 0;
			}

			// キャンペーンチェック
			if (getCampaignObj(setMapId, setAreaId, symbolId, releaseIds)) {
				// The campaign animation plays if any released quest on this symbol has a campaign
				// notice active now.
				addObject.transform.FindChild("Campaign").GetComponent<QuestSelectCampaignAnime>().init();			
			}
		}
		
		// Open end-content raid symbols are drawn the same way and skip symbols already drawn;
		// their campaign animation is started without checking getCampaignObj.
		for (int i = 0; openRaidQuestIdList.Count > i; i++) {
			int releaseId = openRaidQuestIdList[i];
			int questId = UserData.trnRaidList[releaseId].mstQuestId;
			int symbolId = MasterData.mstQuest[setMapId][setAreaId][questId].LinkSymbolId;
			// 同じシンボルが登録されているのは被るのでチェックを入れておく
			if (_connectIdSymbol.ContainsKey(symbolId)) {
				continue;
			}
			
			GameObject addObject = (GameObject)GameObject.Instantiate(symbol);
			int posX = MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].X;
			int posY = MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].Y + 50;
			// スタートシンボルはアイコンを入れない
			if (symbolId != 0 && MasterData.mstQuestSymbol.ContainsKey(setMapId) && MasterData.mstQuestSymbol[setMapId].ContainsKey(setAreaId) && MasterData.mstQuestSymbol[setMapId][setAreaId].ContainsKey(symbolId) ) {
				
				switch(MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].Type) {
				case (int)QUEST_TYPE.NORMAL:
					addObject.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_ICON, 1, true);
					break;
				case (int)SYMBOL_TYPE.SYMBOL:
					addObject.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_ICON, MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].IconId, true);
					break;
				case (int)SYMBOL_TYPE.MONSTER:
					string iconName = "map_que_icon" + MasterData.mstQuestSymbol[selectMapId][selectAreaId][symbolId].IconId.ToString();
					addObject.GetComponent<UI2DSprite>().sprite2D = System.Array.Find(_map_que_icon_obj, sprite => sprite.name.Equals(iconName));
					posX += 15;
					posY += 12;
					break;
				case (int)SYMBOL_TYPE.SHIZIN:
					addObject.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_ICON, MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].IconId, true);
					posY -= 20;
					break;
				}
			}
			
			addObject.transform.SetParent(gameObject.transform);
			addObject.name = symbolId.ToString();
			addObject.GetComponent<UI2DSprite>().MakePixelPerfect();
			
			if (isCompleteDrawSymble(setAreaId)) {
				addObject.GetComponent<QuestSelectObject>().init(symbolId, new Vector2((float)posX, (float)posY), getCompleteStatus(setMapId, setAreaId, symbolId), _symbleCompleteParams);
			}
			else {
				addObject.GetComponent<QuestSelectObject>().init(symbolId, new Vector2((float)posX, (float)posY), SymbleCompleteStatus.None, _symbleCompleteParams);
			}
			
			// 色々繋がれているというか、重複して繋がれているので確認して相互に登録しておく必要がある
			// 更にそこから次の繋がってきた中から、1に戻る物が来たら戻ってきた数を1加算する
			// 更に2がきたら～・・・というようにしていく必要がある
			// 登録済みリストを作る
			_connectIdSymbol[symbolId] = new List<int>();
			
			_mapObjectList.Add(addObject);
			// 次の未クリアの稼働を調べる
			int unclearObjCount = getUnclearObj(symbolId, false);
			if (unclearObjCount > 0) {
				addObject.transform.FindChild("Unclear").gameObject.SetActive(true);
				addObject.transform.FindChild("Unclear/Num").GetComponent<UILabel>().text = unclearObjCount.ToString();
				isNext = true;
			}
			else
			{
				isNext = false;
			}

			// デプスを変更で手前に来るようにする
			if (slist2.ContainsKey(MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].Y)) {
				addObject.GetComponent<UIWidget>().depth = slist2[MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].Y];
			}
			else {
				addObject.GetComponent<UIWidget>().depth = 0;
			}

			// キャンペーンチェック
			addObject.transform.FindChild("Campaign").GetComponent<QuestSelectCampaignAnime>().init();			
		}

		// 先にQuest表示中の物があれば表示させる
		if (true == isNext) {
			// The Next marker goes on the last object in _mapObjectList, which is the last symbol
			// drawn, since roads are added only afterwards.
			int lastIndex = _mapObjectList.Count - 1;
			// 先にクエストがある表示を出しておく
			_mapObjectList[lastIndex].transform.Find("Next").gameObject.SetActive(true);
		}

		// 繋がっているものを表示する
		for (int i = 0; releaseIds.Count > i; i++) {
			// Roads are created after all symbols exist, so each link finds its target key in
			// _connectIdSymbol.
			int releaseId = releaseIds[i];
			// 次を配置させる
			ConnectSymbol(releaseId);
		}
		
		// 繋がっているものを表示する
		for (int i = 0; openRaidQuestIdList.Count > i; i++) {
			// Raid symbols link only to their raidTrigerId quest, not to NextIds.
			int releaseId = openRaidQuestIdList[i];
			int questId = UserData.trnRaidList[releaseId].mstQuestId;
			// 次を配置させる
			ConnectSymbolTriger(questId);
		}
		
		// 開始シンボルを追加
		if (0 == releaseIds.Count) {
			// With no released ordinary quest, a symbol named 1 is placed at quest 1's own X and Y
			// without the +50 offset; its completion state uses quest 1's LinkSymbolId.
			int firstId = 1;
			
			GameObject obj = (GameObject)GameObject.Instantiate(symbol);
			obj.transform.parent = gameObject.transform;
			
			// スケールを元に戻す  i.MapObjectの拡縮情報をアタッチする
			obj.transform.localScale = new Vector3(1f, 1f, 1f);
			
			obj.name = firstId.ToString();
			
			// 通常のクエストの設定情報が自然と入ってくるので強制的に設定させる
			int posX = MasterData.mstQuest[setMapId][setAreaId][firstId].X;
			int posY = MasterData.mstQuest[setMapId][setAreaId][firstId].Y;
			int symbolId = MasterData.mstQuest[setMapId][setAreaId][firstId].LinkSymbolId;
			if (isCompleteDrawSymble(setAreaId)) {
				obj.GetComponent<QuestSelectObject>().init(firstId, new Vector2((float)posX, (float)posY), getCompleteStatus(setMapId, setAreaId, symbolId), _symbleCompleteParams);
			}
			else {
				obj.GetComponent<QuestSelectObject>().init(firstId, new Vector2((float)posX, (float)posY), SymbleCompleteStatus.None, _symbleCompleteParams);
			}
		}		
		
		// 情報からキャラを探して表示する
		int activeDeckNo = UserData.trnUserBasic.activeDeckNo;
		// The leader is the first id in the active deck's comma list; its master id chooses the
		// unit to load.
		string[] deckCharacterIds = UserData.trnUserDeck[activeDeckNo].characterIdList.Split(',');
		int leaderCharaId = int.Parse(deckCharacterIds[0]);
		int charaMstId = UserData.trnUserCharacter[leaderCharaId].mstId;
		
		GameObject character = GameObject.Find("UI Root/Map/Character");
		if (null == character) {
			// ロードする
			System.Action<GameObject> loadFinishAction = delegate(GameObject unitObject) {
				// Callback passed to ResourceManager.loadCharacterUnit. Given a unit, it parents
				// it under UI Root/Map as Character on layer 5, Unity's built-in UI layer. It then
				// loops the wait animation and warps the unit to selectSymbolId as it is at that
				// moment.
				if (null != unitObject) {
					unitObject.name = "Character";
					unitObject.transform.parent = GameObject.Find("UI Root/Map").transform;
					unitObject.layer = 5;
					// スケールを元に戻す
					unitObject.transform.localScale = new Vector3(1f, 1f, 1f);
					SkeletonAnimation anim = unitObject.GetComponent<SkeletonAnimation>();
					anim.loop = true;
					anim.AnimationName = "wait";
					
					QuestMoveCharacter obj = unitObject.AddComponent<QuestMoveCharacter>();
					obj.warpSymbol(selectSymbolId, false);
				}
			};
			
			int leaderEquipId = UserData.trnUserCharacter[leaderCharaId].equipCostumeId;
			int leaderCostumeId = 0;
			int leaderCostumeColor = 0;
			// equipCostumeId 0 means no costume, leaving costume id and color at 0.
			if (leaderEquipId != 0) {
				// コスチューム情報取得
				leaderCostumeId = UserData.trnUserCostume[leaderEquipId].mstId;
				leaderCostumeColor  = UserData.trnUserCostume[leaderEquipId].color;
			}
			
			ResourceManager.loadCharacterUnit(this, charaMstId, leaderCostumeId, leaderCostumeColor, loadFinishAction);
		}
		else {
			// 存在チェックで失敗した場合は予めデータを調査しておいて、移動目標地点はあったか調査しておく
			int firstId = 1;
			
			// 最初に解放しされているクエストのリストを作成する
			foreach(TrnUserQuest trnUserQuest in UserData.trnUserQuest.Values) {
				if (setMapId != trnUserQuest.id) {
					continue;
				}
				foreach(AreaInfo info in trnUserQuest.areaInfo.Values) {
					if (setAreaId != info.id) {
						continue;
					}
					// チュートリアル回避
					if (UserData.trnUserBasic.tutorialProgress == TutorialData.TutorialEnd && 1 == trnUserQuest.id && 1 == info.id) {
						string[] tutorialIdList = UserData.trnUserQuest[1].areaInfo[1].releaseIds.Split(',');
						string new_releaseQuestListStr = string.Empty;
						for (int i = 0; tutorialIdList.Length > i; i++) {
							if ("10000" != tutorialIdList[i] && "10001" != tutorialIdList[i]) {
								if (string.Empty != new_releaseQuestListStr) new_releaseQuestListStr += ",";
								new_releaseQuestListStr += tutorialIdList[i];
							}
						}
						UserData.trnUserQuest[1].areaInfo[1].releaseIds = new_releaseQuestListStr;
					}
					string[] infoReleaseIds = info.releaseIds.Split(',');
					firstId = 0;
					for (int i = 0; infoReleaseIds.Length > i; i++) {
						// Empty entries, such as the one left when the tutorial ids were the whole
						// list, are skipped here before parsing.
						if (string.Empty == infoReleaseIds[i]) { continue; }
						int infoReleaseId = int.Parse(infoReleaseIds[i]);
						if (!MasterData.mstQuest.ContainsKey(setMapId) ||
							!MasterData.mstQuest[setMapId].ContainsKey(setAreaId) ||
							!MasterData.mstQuest[setMapId][setAreaId].ContainsKey(infoReleaseId)) {
							continue;
						}
						if (MasterData.mstQuest[setMapId][setAreaId][infoReleaseId].Type == (int)QUEST_TYPE.RAID) { continue; } // レイドタイプは除外
						
						// Keeps only quests whose event-likeness equals isSpMap: normal mode skips
						// EVENT, YOUBI, SP, GROUP, TRAINING and LEARNING, and event mode skips
						// every other type.
						if (isSpMap != (MasterData.mstQuest[setMapId][setAreaId][infoReleaseId].Type == (int)QUEST_TYPE.EVENT ||
							MasterData.mstQuest[setMapId][setAreaId][infoReleaseId].Type == (int)QUEST_TYPE.YOUBI ||
							MasterData.mstQuest[setMapId][setAreaId][infoReleaseId].Type == (int)QUEST_TYPE.SP ||
							MasterData.mstQuest[trnUserQuest.id][info.id][infoReleaseId].Type == (int)QUEST_TYPE.GROUP ||
						    MasterData.mstQuest[trnUserQuest.id][info.id][infoReleaseId].Type == (int)QUEST_TYPE.TRAINING ||
						    (int)QUEST_TYPE.LEARNING == MasterData.mstQuest[trnUserQuest.id][info.id][infoReleaseId].Type)
						    ) {
							continue;
						}
						
						if (firstId > infoReleaseId) {
							continue;
						}
						firstId = infoReleaseId;	// ソート不要とのことなのでこのまま入れておく
					}
				}
				
				break;		// ProgressIdは１時１つなので抜ける
			}
			
			selectSymbolId = MasterData.mstQuest[setMapId][setAreaId][firstId].LinkSymbolId;
			// 移動時もスケールを継承
			QuestMoveCharacter move = character.GetComponent<QuestMoveCharacter>();
			move.warpSymbol(selectSymbolId, false);
		}
		
		if (true == trainingAlive) {
			
			_TrainingRewardButton.SetActive(true);
			_TrainingResetButton.GetComponent<TrainingResetButton>().drawSetting();
		}
		else {

			_TrainingRewardButton.SetActive(false);
			_TrainingResetButton.SetActive(false);
		}

		// Raidあるかどうか
		if (checkFormidableEnemy()) {
			// 凶暴エネミー待ち
			return;
		}	

		// checkFormidableEnemy has just reset all raid flags and set the formidable one if needed.
		// It returns false, so checkRaidQuest then recomputes the ordinary raid flags and leaves
		// _formidableEnemyInEffect as set.
		checkRaidQuest();	// Raid確認処理
	}

	/// <summary>
	/// Links questId's symbol to the symbols of the quests in its NextIds and in any extra entries
	/// from ConnectSymbol.txt, drawing one road per new pair; entries use the map-area-quest form.
	/// </summary>
	private void ConnectSymbol(int questId)
	{
		int setMapId = selectMapId;
		int setAreaId = selectAreaId;
		int symbolId = MasterData.mstQuest[setMapId][setAreaId][questId].LinkSymbolId;
		string nextIdList = MasterData.mstQuest[setMapId][setAreaId][questId].NextIds;

		// シンボルマスタデータの情報と接続するシンボルが外部データに設定されている場合は追加する
		string key = string.Format("{0:0}-{1:0}-{2:0}", setMapId, setAreaId, questId);
		// The key is built as map-area-quest with plain integers, so map 1, area 3, quest 12 gives
		// 1-3-12, matching the first column of ConnectSymbol.txt.
		if (_connectSymbolAddData.ContainsKey(key)) {
			// シンボル情報に接続情報を追記する
			nextIdList = nextIdList + "," + _connectSymbolAddData[key];
		}

		string[] list = nextIdList.Split(',');

		for (int i = 0; list.Length > i; i++) {
			string[] infos = list[i].Split('-');
			// Entries are skipped unless they have exactly three parts naming this map, this area
			// and a quest known to mstQuest; a non-numeric third part makes int.Parse throw.
			if (infos.Length != 3 || 
			    infos[0] != setMapId.ToString() ||
			    infos[1] != setAreaId.ToString() ||
			    !MasterData.mstQuest[setMapId][setAreaId].ContainsKey(int.Parse(infos[2]))) {
				continue;
			}
			int nextSymbolId = MasterData.mstQuest[setMapId][setAreaId][int.Parse(infos[2])].LinkSymbolId;
			// Quests on the same symbol produce no road.
			if (symbolId == nextSymbolId) {
				continue;
			}
			// A road is made only when the target symbol was drawn in this init and the pair is
			// not linked yet; adding both directions turns the reverse entry into a no-op later.
			if (_connectIdSymbol.ContainsKey(nextSymbolId) && false == _connectIdSymbol[symbolId].Contains(nextSymbolId)) {

				// 登録し、交互に登録する
				_connectIdSymbol[symbolId].Add(nextSymbolId);
				_connectIdSymbol[nextSymbolId].Add(symbolId);
				
				// 線の座標を登録する
				Vector3 selectPos = new Vector3(MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].X,
					MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].Y, 0);
				
				Vector3 nextPos = new Vector3(MasterData.mstQuestSymbol[setMapId][setAreaId][nextSymbolId].X,
					MasterData.mstQuestSymbol[setMapId][setAreaId][nextSymbolId].Y, 0);
				
				// XY微調整を入れる(見つけたはずだから１つで確定)
				// 接続側
				switch(MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].Type) {
				case (int)QUEST_TYPE.NORMAL:
				case (int)SYMBOL_TYPE.SYMBOL:
				case (int)SYMBOL_TYPE.SHIZIN:
					break;
				// Type 3 is SYMBOL_TYPE.MONSTER in symbol data, so roads meet the same +15/+12
				// shift that init applies to MONSTER icons; other types use the master X and Y
				// unchanged.
				case (int)QUEST_TYPE.EVENT:
					selectPos.x += 15;
					selectPos.y += 12;
					break;
				}
				// 接続先側
				switch(MasterData.mstQuestSymbol[setMapId][setAreaId][nextSymbolId].Type) {
				case (int)QUEST_TYPE.NORMAL:
				case (int)SYMBOL_TYPE.SYMBOL:
				case (int)SYMBOL_TYPE.SHIZIN:
					break;
				case (int)QUEST_TYPE.EVENT:
					nextPos.x += 15;
					nextPos.y += 12;
					break;
				}
				
				// Roads join _mapObjectList, so resetObject destroys them together with the
				// symbols.
				_mapObjectList.Add(QuestRoadCreate.create(selectPos, nextPos));
			}
		}
	}
	
	/// <summary>
	/// Same linking as ConnectSymbol but with a single target, the quest named by raidTrigerId; an
	/// empty or malformed id adds nothing.
	/// </summary>
	private void ConnectSymbolTriger(int questId)
	{
		int setMapId = selectMapId;
		int setAreaId = selectAreaId;
		int symbolId = MasterData.mstQuest[setMapId][setAreaId][questId].LinkSymbolId;
		string raidTrigerId = MasterData.mstQuest[setMapId][setAreaId][questId].raidTrigerId;

		if (string.Empty != raidTrigerId) {
			string[] checkData = raidTrigerId.Split('-');
			if (checkData.Length != 3 || 
			    checkData[0] != setMapId.ToString() ||
			    checkData[1] != setAreaId.ToString() ||
			    !MasterData.mstQuest[setMapId][setAreaId].ContainsKey(int.Parse(checkData[2]))) {
				return;
			}
			int nextSymbolId = MasterData.mstQuest[setMapId][setAreaId][int.Parse(checkData[2])].LinkSymbolId;
			if (symbolId == nextSymbolId) {
				return;
			}
			if (_connectIdSymbol.ContainsKey(nextSymbolId) && false == _connectIdSymbol[symbolId].Contains(nextSymbolId)) {
				
				// 登録し、交互に登録する
				_connectIdSymbol[symbolId].Add(nextSymbolId);
				_connectIdSymbol[nextSymbolId].Add(symbolId);
				
				// 線の座標を登録する
				Vector3 selectPos = new Vector3(MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].X,
					MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].Y, 0);
				
				Vector3 nextPos = new Vector3(MasterData.mstQuestSymbol[setMapId][setAreaId][nextSymbolId].X,
					MasterData.mstQuestSymbol[setMapId][setAreaId][nextSymbolId].Y, 0);
				
				// XY微調整を入れる(見つけたはずだから１つで確定)
				// 接続側
				switch(MasterData.mstQuestSymbol[setMapId][setAreaId][symbolId].Type) {
				case (int)QUEST_TYPE.NORMAL:
				case (int)SYMBOL_TYPE.SYMBOL:
				case (int)SYMBOL_TYPE.SHIZIN:
					break;
				case (int)QUEST_TYPE.EVENT:
					selectPos.x += 15;
					selectPos.y += 12;
					break;
				}
				// 接続先側
				switch(MasterData.mstQuestSymbol[setMapId][setAreaId][nextSymbolId].Type) {
				case (int)QUEST_TYPE.NORMAL:
				case (int)SYMBOL_TYPE.SYMBOL:
				case (int)SYMBOL_TYPE.SHIZIN:
					break;
				case (int)QUEST_TYPE.EVENT:
					nextPos.x += 15;
					nextPos.y += 12;
					break;
				}
				
				_mapObjectList.Add(QuestRoadCreate.create(selectPos, nextPos));
			}
		}
	}
	
	/// <summary>
	/// Destroys every symbol, road and raid object from earlier calls, empties both lists, then
	/// resets RaidInEffect if UI Root/Raid exists. Object.Destroy takes effect after the current
	/// update, so the objects still exist for the rest of this frame.
	/// </summary>
	public void resetObject()
	{
		for(int i = 0; i < _mapObjectList.Count; i++) {
			UnityEngine.Object.Destroy(_mapObjectList[i]);
		}
		for(int i = 0; i < _raidObjectList.Count; i++) {
			UnityEngine.Object.Destroy(_raidObjectList[i]);
		}
		_mapObjectList.Clear();
		_raidObjectList.Clear();

		// Raid用の拡大縮小を継承する
		GameObject raid = GameObject.Find("UI Root/Raid");
		if (null != raid) {
			raid.GetComponent<RaidInEffect>().resetObject();
		}
	}
	
	/// <summary>
	/// Returns the symbol path from fromId to toId as a comma list including both ends, or an empty
	/// string when the ids are equal, fromId is not drawn or no path exists. For example, links
	/// 1-2, 2-5 and 2-7 give "1,2,7" for rootCheck(1, 7).
	/// </summary>
	public string rootCheck(int fromId, int toId)
	{
		if (fromId == toId) {
			// 同じ物が来てしまっていた
			return string.Empty;
		}
		
		if (!_connectIdSymbol.ContainsKey(fromId)) {
			// シンボルだけの存在
			return string.Empty;
		}
		
		string str = rootCheck(fromId, fromId, toId);

		if (string.Empty != str) {
			return fromId.ToString() + "," + str;
		}
		return string.Empty;
	}

	/// <summary>
	/// Depth-first step: fromId is the symbol just left and positionId the current one. A direct
	/// link to toId ends the search; otherwise each neighbour except fromId is tried in list order,
	/// and the first success is prefixed with that neighbour. The first call passes fromId as
	/// positionId, so no neighbour is excluded there.
	/// </summary>
	public string rootCheck(int fromId, int positionId, int toId)
	{

		if (_connectIdSymbol[positionId].Contains(toId)) {
			return toId.ToString();
		}
		
		// 候補の行き止まりがあるかどうか確認する
		for (int i = 0; _connectIdSymbol[positionId].Count > i; i++) {
			if (fromId == _connectIdSymbol[positionId][i]) {
				// 自分の来たところだから無視する
				continue;
			}

			// 次の場所でチェック
			string str = rootCheck(positionId, _connectIdSymbol[positionId][i], toId);
			if (string.Empty != str) {
				return _connectIdSymbol[positionId][i].ToString() + "," + str;
			}
		}

		return string.Empty;
	}
	
	/// <summary>
	/// Current UTC time as whole Unix seconds, compared with TrnRaidList.timeLimit.
	/// </summary>
	private long getNowTime()
	{
		System.DateTime dateTime = System.DateTime.Now;
		dateTime = dateTime.ToUniversalTime();
		
		System.DateTime baseTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		return (long)(dateTime- baseTime).TotalSeconds;
	}

	/// --------------------------------------------------
	/// Raid確認処理
	/// --------------------------------------------------
	public void checkRaidQuest() {
		
		// Recomputes the ordinary raid flags (RaidDetailType 0) from trnRaidList and consumes each
		// raid's clearFlag and drawRaidEffect, so a later call does not replay a clear or entry
		// effect already chosen.
		long nowTime = getNowTime();
		
		// レイド情報がなかったらクリア演出も描画しない
		_raidClearDraw = false;
		_raidInEffect = false;
		_raidFriend = RaidFriendSuper.DRAW_TYPE.DRAW_TYPE_NON;

		int raidType = 0;

		for (int i = 0; i < UserData.trnRaidList.Count; i++) {
			// クエストのシンボル位置から登場位置を見つける
			int tmp_mstMapId = UserData.trnRaidList[i].mstMapId;
			int tmp_mstAreaId = UserData.trnRaidList[i].mstAreaId;
			int tmp_mstQuestId = UserData.trnRaidList[i].mstQuestId;
			int raidDetailType = MasterData.mstQuest[tmp_mstMapId][tmp_mstAreaId][tmp_mstQuestId].RaidDetailType;
			// Entries with non-zero RaidDetailType are handled by checkFormidableEnemy instead.
			if (raidDetailType != 0) {
				continue;
			}

			// クリア確認
			if (UserData.trnRaidList[i].clearFlag) {
				// Each cleared raid has its clearFlag consumed; when several are cleared, only the
				// last index is shown.
				UserData.trnRaidList[i].clearFlag = false;
				_drawRaidClearIndex = i;
				_raidClearDraw = true;
			}

			// 有効期限を調べて持っていなかったら演出を作る必要がない
			long leftTime = UserData.trnRaidList[i].timeLimit - nowTime;
			// An expired or finished raid draws no entry effect. It can only request the
			// reward-only panel, when rewardStatus is 1 and no panel or entry effect was chosen
			// yet.
			if (0 >= leftTime || 1 == UserData.trnRaidList[i].finishedFlg) {
				// 報酬受け渡しが鳴っていない場合は、フレンドマークを鳴らす
				if (_raidFriend == RaidFriendSuper.DRAW_TYPE.DRAW_TYPE_NON && _raidInEffect == false) {
					if (1 == UserData.trnRaidList[i].rewardStatus) {
						_raidFriend = RaidFriendSuper.DRAW_TYPE.DRAW_TYPE_REWARD_ONLY;
					}
				}
				continue;
			}
			Debug.Log("drawRaidIndex:" + i);
			
			// 演出を鳴らす
			if (!_raidInEffect) {
				// The first active raid with drawRaidEffect wins the entry effect and cancels any
				// friend panel; later raids then skip this block.
				if (UserData.trnRaidList[i].drawRaidEffect) {
					_drawRaidIndex = i;
					_raidInEffect = true;
					UserData.trnRaidList[i].drawRaidEffect = false;
					_raidFriend = RaidFriendSuper.DRAW_TYPE.DRAW_TYPE_NON;
				}
				else {
					// フレンド情報の描画
					if (UserData.trnUserBasic.userId == UserData.trnRaidList[i].discoveryUserId) {
						// 自分が見つけた場合
						if ((int)_raidFriend == (int)RaidFriendSuper.DRAW_TYPE.DRAW_TYPE_NON) {
							// A raid found by this user sets TO_FRIEND when requestFlg is 1 and
							// RAID_NOW otherwise, but only while no panel mode is set. A raid
							// found by someone else sets FROM_FRIEND even over an earlier mode.
							if (UserData.trnRaidList[i].requestFlg == 1) {
								// 救援要請済み
								_raidFriend = RaidFriendSuper.DRAW_TYPE.DRAW_TYPE_TO_FRIEND;
							}
							else {
								_raidFriend = RaidFriendSuper.DRAW_TYPE.DRAW_TYPE_RAID_NOW;
							}
						}
					}
					else {
						// レイドフレンドから連れて来た場合
						_raidFriend = RaidFriendSuper.DRAW_TYPE.DRAW_TYPE_FROM_FRIEND;
					}
				}
			}
			// raidType keeps the largest RaidType among active ordinary raids and is passed to
			// RaidFriendSuper when a panel is pending.
			raidType = System.Math.Max(raidType, MasterData.mstQuest[tmp_mstMapId][tmp_mstAreaId][tmp_mstQuestId].RaidType);
		}
		
		if (_raidFriend != RaidFriendSuper.DRAW_TYPE.DRAW_TYPE_NON) {
			// 有効レイドが存在した場合はタイプを設定する
			RaidFriendSuper.setRaidType(raidType);
		} 
		else if (!_raidClearDraw && _raidFriend == RaidFriendSuper.DRAW_TYPE.DRAW_TYPE_NON) {
			// 削除描画して削除領域を解放する
			for (int i = 0; i < _raidObjectList.Count; i++) {
				// With no clear popup and no friend panel pending, leftover raid objects are
				// destroyed and RaidInEffect is reset.
				UnityEngine.Object.Destroy(_raidObjectList[i]);
			}

			_raidObjectList.Clear();

			// Raid用の拡大縮小を継承する
			GameObject raid = GameObject.Find("UI Root/Raid");
			if (null != raid) {
				raid.GetComponent<RaidInEffect>().resetObject();
			}
		}
		// ついでにレイド数管理用のオブジェクトを探しておく
		if (null == _RaidUpdate) {
			_RaidUpdate = GameObject.Find("UI Root/Panels/RaidUpdate").gameObject;
		}
		// RaidUpdate.checkDraw runs on every call, after the flags are settled.
		_RaidUpdate.GetComponent<RaidUpdate>().checkDraw();
	}
	
	/// --------------------------------------------------
	/// シンボルがクリアしているかどうか調べる
	/// --------------------------------------------------
	public int getUnclearObj(int symbolId, bool raidFlag = false) {
		// Counts the released quests and uncleared character story quests that sit on symbolId in
		// the selected map and area and are not cleared; init shows this number on the Unclear
		// badge.
		int returnValue = 0;
		bool check = false;
		
		List<int> releaseIds = new List<int>();
		Dictionary<int, int> releaseStoryIds = new Dictionary<int, int>();
		
		int weekDay = GameSettings.getNowWeek();
		// 最初に解放しされているクエストのリストを作成する
		foreach(TrnUserQuest trnUserQuest in UserData.trnUserQuest.Values) {
			// マップ確認
			if (selectMapId != trnUserQuest.id) {
				continue;
			}
			
			foreach(AreaInfo info in trnUserQuest.areaInfo.Values) {
				// エリア確認
				if (selectAreaId != info.id) {
					continue;
				}
				if (0 == info.releaseIds.Length) {
					continue;
				}

				// チュートリアル回避
				if (UserData.trnUserBasic.tutorialProgress == TutorialData.TutorialEnd && 1 == trnUserQuest.id && 1 == info.id) {
					string[] tutorialIdList = UserData.trnUserQuest[1].areaInfo[1].releaseIds.Split(',');
					string new_releaseQuestListStr = string.Empty;
					for (int i = 0; tutorialIdList.Length > i; i++) {
						if ("10000" != tutorialIdList[i] && "10001" != tutorialIdList[i]) {
							if (string.Empty != new_releaseQuestListStr) new_releaseQuestListStr += ",";
							new_releaseQuestListStr += tutorialIdList[i];
						}
					}
					UserData.trnUserQuest[1].areaInfo[1].releaseIds = new_releaseQuestListStr;
				}
				string[] releaseIdList = info.releaseIds.Split(',');
				for (int i = 0; releaseIdList.Length > i; i++) {
					// A released id is kept when it exists in master data, is not RAID, is not a
					// YOUBI quest for another weekday and links to symbolId.
					int questId = int.Parse(releaseIdList[i]);
					int symbolId_;
					int tmpMapId = QuestSelectControl.selectMapId;
					int tmpAreaId = QuestSelectControl.selectAreaId;

					if (!MasterData.mstQuest.ContainsKey(tmpMapId) ||
					    !MasterData.mstQuest[tmpMapId].ContainsKey(tmpAreaId) ||
					    !MasterData.mstQuest[tmpMapId][tmpAreaId].ContainsKey(questId)) {
						continue;
					}

					if (MasterData.mstQuest[tmpMapId][tmpAreaId][questId].Type == (int)QUEST_TYPE.RAID) { continue; } // レイドタイプは除外

					/// 見つけたら次へ
					if (MasterData.mstQuest[tmpMapId][tmpAreaId][questId].Type == (int)QUEST_TYPE.EVENT ||
					    MasterData.mstQuest[tmpMapId][tmpAreaId][questId].Type == (int)QUEST_TYPE.YOUBI ||
					    MasterData.mstQuest[tmpMapId][tmpAreaId][questId].Type == (int)QUEST_TYPE.SP ||
					    MasterData.mstQuest[tmpMapId][tmpAreaId][questId].Type == (int)QUEST_TYPE.GROUP ||
						MasterData.mstQuest[trnUserQuest.id][info.id][questId].Type == (int)QUEST_TYPE.LEARNING ||
					    MasterData.mstQuest[trnUserQuest.id][info.id][questId].Type == (int)QUEST_TYPE.TRAINING) {
						
						if (MasterData.mstQuest[tmpMapId][tmpAreaId][questId].Type == (int)QUEST_TYPE.YOUBI &&
							0 != MasterData.mstQuest[tmpMapId][tmpAreaId][questId].WeekType &&
							weekDay != MasterData.mstQuest[tmpMapId][tmpAreaId][questId].WeekType) {					
							continue;
						}
						
						symbolId_ = MasterData.mstQuest[tmpMapId][tmpAreaId][questId].LinkSymbolId;
					}
					else {
						symbolId_ = MasterData.mstQuest[tmpMapId][tmpAreaId][questId].LinkSymbolId;
					}
					if (symbolId != symbolId_) {
						continue;
					}
					
					releaseIds.Add(int.Parse(releaseIdList[i]));
				}
			}
			break;		// ProgressIdは１時１つなので抜ける
		}

		// スーパークエストに含まれている物が偶数時は追加リストに含めない
		if (false == isSpMap) {
			// ユーザーが解放しているストーリークエストを調べ、未解放の物にシンボルを合わせる
			foreach(int charaId in UserData.trnUserClearCharacterStoryQuest.Keys) {
				// ストーリークエストがクリアされているかどうか確認する
				foreach(int uid in UserData.trnUserClearCharacterStoryQuest[charaId].Keys) {
					// Outside event mode, each character story quest on this map, area and symbol
					// whose clear record has ClearCount 0 is kept. One is kept per character, and
					// the last uid enumerated wins.
					if (0 == UserData.trnUserClearCharacterStoryQuest[charaId][uid].ClearCount) {
						// クリアしていない
						// シンボルが一致していたら追記する
						if (selectMapId == MasterData.mstCharacterStoryQuest[charaId][uid].LinkMapId &&
						    selectAreaId == MasterData.mstCharacterStoryQuest[charaId][uid].LinkAreaId &&
						    symbolId == MasterData.mstCharacterStoryQuest[charaId][uid].LinkSymbolId) {
							releaseStoryIds[charaId] = uid;
						}
					}
				}
			}
		}
		// When neither list has entries, 0 is returned before any clear lookups.
		if ((null == releaseIds || 0 == releaseIds.Count) &&
			(null == releaseStoryIds || 0 == releaseStoryIds.Count)) {
			return 0;
		}

		// クリア設定を調べる
		for (int i = 0; releaseIds.Count > i; i++) {
			int questId = releaseIds[i];
			
			// RAID情報は消しておく
			if (raidFlag) {
				// With raidFlag true, ordinary quests are not counted, leaving only story quests.
				continue;
			}
			
			// クエストがクリアされているか調べる
			check = questPanelDetail(questId, 0);
			// A quest counts as uncleared when questPanelDetail finds no clear difficulty entry
			// for it.
			if (!check) {
				// クリアしていない場合はカウントする
				returnValue++;
			}
			check = false;
		}
		
		foreach(int charaId in releaseStoryIds.Keys) {
			// Every kept story quest had ClearCount 0 when it was collected, so each adds one.
			int uniqueId = releaseStoryIds[charaId];	// 貯めておいたIDを呼ぶだけにする
			
			// クリアしているか	
			if (0 == UserData.trnUserClearCharacterStoryQuest[charaId][uniqueId].ClearCount) {
				// 再挑戦ではないのでクリア
				returnValue++;
			}
		}

		return returnValue;
	}

	/// --------------------------------------------------
	/// キャンペーン制御をしないとならないかどうか
	/// --------------------------------------------------
	public bool getCampaignObj(int mapId, int areaId, int symbolId, List<int> releaseIds) {
		// True when some quest in releaseIds links to symbolId and its CampaignNoticeId names a
		// campaign whose start and end, both inclusive, enclose the current time.
		for (int i = 0; releaseIds.Count > i; i++) {
			int questId = releaseIds[i];
			MstQuest stQuest = MasterData.mstQuest[mapId][areaId][questId];
			if (stQuest.LinkSymbolId != symbolId) {
				continue;
			}
			if (MasterData.mstCampaignQuestNotice.ContainsKey(stQuest.CampaignNoticeId)) {
				MstCampaignQuestNotice questCampaign = MasterData.mstCampaignQuestNotice[stQuest.CampaignNoticeId];
				long nowTime = UtilData.getNowTimeStmp();
				if (questCampaign.StartDatetime <= nowTime &&
				    questCampaign.EndDatetime >= nowTime) {
					// 締切が現在の時間より過去で開始が現在時間より未来
					return true;
				}
			}
		}
		return false;
	}
		
	/// --------------------------------------------------
	/// クエストパネルの表示を変更する(クエストクリア状態等)
	/// @params : charaId : 0=通常クエスト, 1以上=ストーリークエスト
	/// --------------------------------------------------
	private bool questPanelDetail(int setId, int charaId) {
		// Reports whether a quest counts as cleared. With charaId 0, any entry in its clear
		// difficulty list means cleared, though each entry is still parsed with int.Parse. With
		// any other charaId, the result is true exactly when setId is 2 or more.
		int setMapId;
		int setAreaId;
		
		int num = 0;
		bool checkClear = false;

		// ストーリーチェック
		setMapId = selectMapId;
		setAreaId = selectAreaId;

		// ユーザーデータのクリア難易度より探す
		string[] complateList = getClearDifficultyList(setMapId, setAreaId, setId);

		// ストーリークエストの場合はクリアしているかどうかから探す
		if (0 != charaId) {
			for (int i = 0; setId - 1 > i; i++) {
				num++;
				checkClear = true;	// ストーリーの場合は、クリアが存在すれば『クリア』となる
			}
		
			if (checkClear) {
				// クリアしているストーリーは消す
				return true;
			}
			return false;
		}

		// ユーザデータの難易度より探す
		for(int i = 0; complateList.Length > i; i++) {
			int charaServiceLaunchDifficultyFlg = int.Parse( complateList[i] );
			checkClear = true;	// ストーリーの場合は、クリアが存在すれば『クリア』となる
		}
		
		if (checkClear) {
			// クリアしているストーリーは消す
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the comma-split DifficultyList recorded for the quest, or an empty array when the
	/// user has no clear record for it.
	/// </summary>
	private static string[] getClearDifficultyList(int mapId, int areaId, int questId) {
		if (UserData.trnUserClearQuestDifficulty.ContainsKey(mapId) && 
		    UserData.trnUserClearQuestDifficulty[mapId].ContainsKey(areaId) &&
		    UserData.trnUserClearQuestDifficulty[mapId][areaId].ContainsKey(questId)) {
			return UserData.trnUserClearQuestDifficulty[mapId][areaId][questId].DifficultyList.Split(',');
		}
		return new string[0];
	}
	
	/// <summary>
	/// Rates a symbol's completion; the parameters hide the static selectMapId and selectAreaId, so
	/// any map and area can be asked. Released quests come first: one with clears left gives None.
	/// Linked story quests come next: one not cleared gives Clear. Otherwise the result is
	/// Complete.
	/// </summary>
	public static SymbleCompleteStatus getCompleteStatus(int selectMapId, int selectAreaId, int symbolId)
	{
		foreach(TrnUserQuest trnUserQuest in UserData.trnUserQuest.Values) {
			// Only the user entry for the requested map is read and, within it, only the first
			// matching area that has releases.
			if (selectMapId != trnUserQuest.id) {
				continue;
			}
			foreach(AreaInfo info in trnUserQuest.areaInfo.Values) {
				if (selectAreaId != info.id) {
					continue;
				}
				if (0 == info.releaseIds.Length) {
					continue;
				}

				// チュートリアル回避
				if (UserData.trnUserBasic.tutorialProgress == TutorialData.TutorialEnd && 
				    1 == trnUserQuest.id && 
				    1 == info.id) {
					string[] tutorialIdList = UserData.trnUserQuest[1].areaInfo[1].releaseIds.Split(',');
					string new_releaseQuestListStr = string.Empty;
					for (int i = 0; tutorialIdList.Length > i; i++) {
						if ("10000" != tutorialIdList[i] && "10001" != tutorialIdList[i]) {
							if (string.Empty != new_releaseQuestListStr) new_releaseQuestListStr += ",";
							new_releaseQuestListStr += tutorialIdList[i];
						}
					}
					UserData.trnUserQuest[1].areaInfo[1].releaseIds = new_releaseQuestListStr;
				}
				string[] releaseIds = info.releaseIds.Split(',');
				for (int i = 0; releaseIds.Length > i; i++) {
					int questId = int.Parse(releaseIds[i]);
					// シンボル確認
					if (!MasterData.mstQuest.ContainsKey(selectMapId) ||
					    !MasterData.mstQuest[selectMapId].ContainsKey(selectAreaId) ||
					    !MasterData.mstQuest[selectMapId][selectAreaId].ContainsKey(questId)) {
						continue;
					}

					if (MasterData.mstQuest[selectMapId][selectAreaId][questId].Type == (int)QUEST_TYPE.RAID) { continue; } // レイドタイプは除外
					
					// SymbolIDが一致しているか
					int linkSymbolId = MasterData.mstQuest[selectMapId][selectAreaId][questId].LinkSymbolId;
					// SymbleAll matches every symbol.
					if (symbolId != SymbleAll && symbolId != linkSymbolId) {
						continue;
					}
					
					//ユーザが挑戦可能な回数
					int correctNum = 6;
			
					//難関を含むエリアか
					if(MasterData.mstQuest[selectMapId][selectAreaId][questId].VeryHardFlg != 0) {
						// A quest allows 6 clears, 10 when VeryHardFlg is set, and 1 for LEARNING;
						// each number in its clear difficulty list is subtracted. So 6 minus 2,2,1
						// leaves 1 and returns None, while 2,2,2 leaves 0 and the check moves on.
						correctNum = 6 + 4;
					}
					
					// ラーニングクエストはクリアの方法が違うので例外
					if(MasterData.mstQuest[selectMapId][selectAreaId][questId].Type == (int)QUEST_TYPE.LEARNING)
					{
						correctNum = 1;
					}

					//クリア済みの状態かどうか
					string[] complateList = getClearDifficultyList(selectMapId, selectAreaId, questId);
					foreach (string number in complateList) {
						int count = int.Parse(number);
						correctNum -= count;
					}

					// クリアしているかどうか
					if (0 < correctNum) {
						return SymbleCompleteStatus.None;
					}

				}
				break;		// ProgressIdは１時１つなので抜ける
			}
			break;		// ProgressIdは１時１つなので抜ける
		}

		// シンボルが同じで、クリアしていない場合はストーリークエストをチェックする
		foreach(int charaId in MasterData.mstCharacterStoryQuest.Keys) {
			// A story quest on the same map, area and symbol with no clear record, or with
			// ClearCount 0, makes the symbol Clear rather than Complete.
			foreach(int uniqueId in MasterData.mstCharacterStoryQuest[charaId].Keys) {
				// マップが一致しているか
				if (selectMapId != MasterData.mstCharacterStoryQuest[charaId][uniqueId].LinkMapId) {
					continue;
				}
				if (selectAreaId != MasterData.mstCharacterStoryQuest[charaId][uniqueId].LinkAreaId) {
					continue;
				}
				
				// SymbolIDが一致しているか
				if (symbolId != SymbleAll &&
				    symbolId != MasterData.mstCharacterStoryQuest[charaId][uniqueId].LinkSymbolId) {
					continue;
				}

				// クリアしているかどうか
				if (!UserData.trnUserClearCharacterStoryQuest.ContainsKey(charaId) ||
					!UserData.trnUserClearCharacterStoryQuest[charaId].ContainsKey(uniqueId) ||
				    0 == UserData.trnUserClearCharacterStoryQuest[charaId][uniqueId].ClearCount) {
					// 結果が取得できない場合はクリア
					return SymbleCompleteStatus.Clear;
				}
			}
		}

		// Reached when every released quest on the symbol is used up and every linked story quest
		// is cleared, including when there are none.
		return SymbleCompleteStatus.Complete;
	}

	/**
	 * エリアパネル完了表示が必要なエリアかどうか
	 */
	public bool isCompleteDrawAreaPanel(int areaId)
	{
		// Linear scan of the area ids from CompleteDrawData.txt; an empty array returns false.
		for (int i = 0; _areaPanelCompleteDrawIds.Length > i; i++) {
			if (string.Empty == _areaPanelCompleteDrawIds[i]) {
				continue;
			}
			if (int.Parse(_areaPanelCompleteDrawIds[i]) == areaId) {
				return true;
			}
		}
		return false;
	}

	public bool isCompleteDrawSymble(int areaId)
	{
		// Same scan over the symbol id line; init calls it for each symbol to decide whether
		// getCompleteStatus runs.
		for (int i = 0; _symbleCompleteDrawIds.Length > i; i++) {
			if (string.Empty == _symbleCompleteDrawIds[i]) {
				continue;
			}
			if (int.Parse(_symbleCompleteDrawIds[i]) == areaId) {
				return true;
			}
		}
		return false;
	}

	/// --------------------------------------------------
	/// Raid確認処理
	/// --------------------------------------------------
	private bool _formidableEnemyInEffect;
	/// <summary>
	/// The formidable-enemy flag and its index into trnRaidList are set by checkFormidableEnemy and
	/// consumed by the second branch of Update.
	/// </summary>
	private int	_drawFormidableEnemyIndex;
	/// <summary>
	/// Resets every effect flag, then picks the first unexpired raid with non-zero RaidDetailType
	/// whose drawRaidEffect is set, consuming that flag. It returns false in every case, so init
	/// goes on to checkRaidQuest.
	/// </summary>
	private bool checkFormidableEnemy() {
		
		long nowTime = getNowTime();
		
		// レイド情報がなかったらクリア演出も描画しない
		_raidClearDraw = false;
		_raidInEffect = false;
		_raidFriend = RaidFriendSuper.DRAW_TYPE.DRAW_TYPE_NON;
		_formidableEnemyInEffect = false;
		
		for (int i = 0; i < UserData.trnRaidList.Count; i++) {
			// クエストのシンボル位置から登場位置を見つける
			int tmp_mstMapId = UserData.trnRaidList[i].mstMapId;
			int tmp_mstAreaId = UserData.trnRaidList[i].mstAreaId;
			int tmp_mstQuestId = UserData.trnRaidList[i].mstQuestId;
			int raidDetailType = MasterData.mstQuest[tmp_mstMapId][tmp_mstAreaId][tmp_mstQuestId].RaidDetailType;
			if (raidDetailType == 0) {
				continue;
			}
			
			// 有効期限を調べて持っていなかったら演出を作る必要がない
			long leftTime = UserData.trnRaidList[i].timeLimit - nowTime;
			// Entries whose timeLimit is at or before now, or whose finishedFlg is 1, are ignored.
			if (0 >= leftTime || 1 == UserData.trnRaidList[i].finishedFlg) {
				continue;
			}

			// 演出を鳴らす
			if (!_formidableEnemyInEffect) {
				if (UserData.trnRaidList[i].drawRaidEffect) {
					_drawFormidableEnemyIndex = i;
					_formidableEnemyInEffect = true;
					UserData.trnRaidList[i].drawRaidEffect = false;
				}
			}
		}
		return false;
	}
}
