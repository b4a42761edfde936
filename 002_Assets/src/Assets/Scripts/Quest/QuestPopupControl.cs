/*
 * Runs the quest-start popup on the area map, taking the player from a chosen quest through
 * difficulty, supporter, party confirmation and AP recovery views; it also shows raid details, a
 * raid's participants and a raid clear result. Each view is a child under Main that the show
 * methods switch on while hiding the others, and close hides them all. The current selection
 * (quest, raid, character, supporter, difficulty) lives in public static fields that outlive this
 * component and can be read by other scripts. showPopup sets those fields and routes to the
 * regular or raid view. Awake starts coroutines that build AP item panels and supporter panels one
 * per frame. Update culls supporter panels by scroll position, ticks the raid countdown and plays
 * the raid clear sound.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using WWWKit;

/// <summary>
/// クエストポップアップ管理クラス
/// </summary>
public class AreaMapPopupControl : MonoBehaviour {

	/** 
	 * 固定値
	 */
	// キャラクター立ち絵X座標
	private const int NORMAL_CHARA_POS_X = 0;
	// キャラクター立ち絵Y座標
	private const int CHARA_POS_Y = 84;
	// パネルの間隔
	private const int SPACE = -166;
	//AP回復ロック立ち絵X座標
	private const int AP_HEAL_LOCK_POS_X = 14;
	// AP回復立ち絵X座標
	private const int AP_HEAL_POS_X = 0;
	//AP回復ロック立ち絵Y座標
	private const int AP_HEAL_LOCK_POS_Y = 24;
	//AP回復立ち絵Y座標
	private const int AP_HEAL_POS_Y = 40;
	//AP回復ロック時パネルの間隔
	private const int AP_HEAL_LOCK_SPACE = -160;
	//AP回復時パネルの間隔
	private const int AP_HEAL_SPACE = -136;
	//難度
	public const int MIN_RANK = 1;							// 最低ランク

	/**
	 * prefab格納用 
	 */
	[SerializeField]
	private FieldGimmickButton _partyGimmickButton;
	// フレンドパネル
	public GameObject _friendPanel;
	// 応援してくれる人リスト
	private List<GameObject> _friendList = new List<GameObject>();
	// APパネル
	public GameObject _apHealPanel;
	//APリスト
	private List<GameObject> _apHealList = new List<GameObject>();
	//APオブジェクトリスト
	private List<ApRecoveryButton> _apHealButtonList = new List<ApRecoveryButton>();
	//キャンペーン表示リスト
	private Dictionary<string, GameObject> _campaignList = new Dictionary<string, GameObject>();
	//レイド情報のリスト
	private Dictionary<int, GameObject> _raidInfoPanels = new Dictionary<int, GameObject>();
	
	/**
	　* マップ情報格納用
	　*/ 
	public static int selectRaidId = 0;
	/// <summary>
	/// Quest id chosen in the popup. Together with QuestSelectControl.selectMapId and selectAreaId
	/// it keys MasterData.mstQuest; when selectCharaId is non-zero it keys mstCharacterStoryQuest
	/// instead. Because it is static, it outlives this component.
	/// </summary>
	public static int selectQuestId;
	/// <summary>
	/// A non-zero value switches setQuestInfo and showPartySelect to the character story quest
	/// tables. showPopup and showRaidClearPopup reset it to 0, and this class never sets it to
	/// anything else.
	/// </summary>
	public static int selectCharaId;
	/// <summary>
	/// Set by showPartySelect to the quest's LimitTime, or to 0 for character story quests.
	/// showDifficultySelect declares a local of the same name and does not touch this field.
	/// </summary>
	public static int limitTime;
	/// <summary>
	/// User id of the chosen supporter. Awake reads it to decide between reopening the party view
	/// and showing the connect window, then clears it to 0; the formation path returns before the
	/// clear. showPartySelect matches it against both supporter tables to pick the icon.
	/// </summary>
	public static int selectSupporterId;
	/// <summary>
	/// When true and selectSupporterId is non-zero, Awake rebuilds the supporter list from cached
	/// UserData and reopens the party view instead of fetching from the server. Awake clears it, so
	/// the shortcut fires only once.
	/// </summary>
	public static bool onFomation;
	/// <summary>
	/// Copied from MstQuest.Continue each time setQuestInfo runs for a regular or raid quest; the
	/// character story path leaves it unchanged.
	/// </summary>
	public static int Continue;

	/// <summary>
	/// Difficulty chosen for the quest. Its int value minus one indexes the comma-separated Stamina
	/// list, and values below 1 are clamped to the first entry.
	/// </summary>
	public static Difficulty selectDifficulty = Difficulty.Normal;			// 選択難易度

	/**
	 * スクロールの表示設定 
	 */
	// 開始インデックス表示数
	private int _startDispPanel;
	// 終了インデックス表示数
	private int _endDispPanel;
	// 前回表示インデックス数
	private int _lastDispPanel;

	/** 
	 * レイド情報
	 */
	private long m_time = 0;
	/// <summary>
	/// Last text written to the raid timer label, so drawTimeStringRaid only rewrites the label
	/// when the shown minutes or seconds change.
	/// </summary>
	private string m_drawTime;
	/// <summary>
	/// Set to false by showRaidClearPopup when it starts the completion animation. Update plays the
	/// stamp sound once the skeleton passes 0.66 seconds and then sets it back to true, so the
	/// sound plays once per clear.
	/// </summary>
	private bool isRaidCompleteSE = true;
	/// <summary>
	/// Records whether showApHeal was opened because AP ran short or by choice; other scripts can
	/// read it, but only this class can set it.
	/// </summary>
	public static bool _lowAp {get; private set;}

	/** 
	 * レイドフロア変更
	 */
	public static bool m_isRaidPopUp = false;
	

	// フレンド枠のGameObject
	private GameObject _FriendPopup = null;
	
	/// <summary>
	/// Resets the scroll bookkeeping and the raid selection, starts building the AP item panels,
	/// and handles any supporter carried in from another screen before running the normal server
	/// fetch.
	/// </summary>
	void Awake(){
		_startDispPanel = 0;
		_endDispPanel = 0;
		_lastDispPanel = 0;
		// selectRaidId is static, so it is cleared here to keep a raid chosen on an earlier visit
		// from carrying into this one.
		selectRaidId = 0;
		// AP回復パネルの設定
		StartCoroutine( apHealPanelGenerate() );
		
		// charaPanelGenerate sets this at its end. Until then Update returns before the supporter
		// list culling.
		_FriendPopup = null;
		// サポーターの設定
		if(selectSupporterId != 0) {
			//編成から
			if(onFomation){
				// Cleared first so that a later Awake does not take this path again.
				onFomation = false;

				// Friend entries go first, followed by the entries from SupporterNoraList, and
				// panel order follows list order. Friend entries keep their friendship points and
				// correction values.
				List<FriendParams> idList = new List<FriendParams>();
				foreach(KeyValuePair<int, TrnFriendList> pair in UserData.SupporterList){
					TrnFriendList supporterTable = pair.Value;
					FriendParams tmpParams = new FriendParams();
					tmpParams.userId = supporterTable.userId;
					tmpParams.name = supporterTable.name;
					tmpParams.comment = supporterTable.comment;
					tmpParams.level = supporterTable.level;
					tmpParams.characterMstId = supporterTable.characterMstId;
					tmpParams.friendshipPoint = supporterTable.friendshipPoint;
					tmpParams.lastLoginTimestamp = supporterTable.lastLoginTimestamp;
					tmpParams.hpAll = supporterTable.hpAll;
					tmpParams.attackAll = supporterTable.attackAll;
					tmpParams.hpAllCorrection = supporterTable.hpAllCorrection;
					tmpParams.attackAllCorrection = supporterTable.attackAllCorrection;
					tmpParams.isFriend = true;
					idList.Add(tmpParams);
				}

				foreach(KeyValuePair<int, TrnFriendNotice> pair in UserData.SupporterNoraList){
					TrnFriendNotice supporterTable = pair.Value;
					FriendParams tmpParams = new FriendParams();
					tmpParams.userId = supporterTable.userId;
					tmpParams.name = supporterTable.name;
					tmpParams.comment = supporterTable.comment;
					tmpParams.level = supporterTable.level;
					tmpParams.characterMstId = supporterTable.characterMstId;
					tmpParams.friendshipPoint = 0; //noraは必ず0
					tmpParams.lastLoginTimestamp = supporterTable.lastLoginTimestamp;
					tmpParams.hpAll = supporterTable.hpAll;
					tmpParams.attackAll = supporterTable.attackAll;
					tmpParams.hpAllCorrection = 0; //noraは必ず0
					tmpParams.attackAllCorrection = 0; //noraは必ず0
					tmpParams.isFriend = false;
					idList.Add(tmpParams);
				}
				// The list is built only from data already in UserData, with no server request,
				// and the party view opens at once.
				GameObject parent = GameObject.Find("UI Root/Popup").transform.FindChild("Main/Friend/ScrollView").gameObject;
				StartCoroutine( charaPanelGenerate(idList, parent) );
				showPartySelect();
				GameObject.Find("UI Root/Panels").GetComponent<QuestPanelControl>().defaultOpen();
				// Returning here skips both the reset of selectSupporterId, which showPartySelect
				// reads to find the supporter icon, and the GetSupporter request.
				return ;
			}
			
			//自分のサポーターを選択した場合
			foreach(KeyValuePair<int, TrnFriendNotice> pair in UserData.SupporterNoraList){
				TrnFriendNotice supporterTable = pair.Value;
				if(selectSupporterId == supporterTable.userId){
					FriendParams friendParams = new FriendParams();
					friendParams.userId = supporterTable.userId;
					friendParams.name = supporterTable.name;
					friendParams.comment = supporterTable.comment;
					friendParams.level = supporterTable.level;
					friendParams.characterMstId = supporterTable.characterMstId;
					friendParams.friendshipPoint = 0; //noraは必ず0
					friendParams.lastLoginTimestamp = supporterTable.lastLoginTimestamp;
					friendParams.hpAll = supporterTable.hpAll;
					friendParams.attackAll = supporterTable.attackAll;
					friendParams.hpAllCorrection = 0;//noraは必ず0
					friendParams.attackAllCorrection = 0;//noraは必ず0
					setConnectPopup(friendParams);
					break;
				}	
			}

		}
		// Outside the formation case the supporter id is dropped here, and a fresh list is
		// requested from the server.
		selectSupporterId = 0;
		GetSupporter();
	}

	/// <summary>
	/// Reads a CSV of map id, area id and quest id. When the user has a clear record for that
	/// quest, it stores 1 under the PlayerPrefs key MainStoryCler. An empty file skips the check;
	/// fewer than three fields or non-numeric fields make int.Parse or the indexing throw.
	/// </summary>
	void Start(){
		//メインストーリーの最終クエストをクリア済みか確認
		string path = "common/title/main_last_quest.txt";
		string csvText = ResourceManager.loadSenarioScript(path);
		if(0 < csvText.Length){
			string[] strArrayNextQuest = csvText.Split(',');
			int mapId = int.Parse(strArrayNextQuest[0].ToString());
			int areaId = int.Parse(strArrayNextQuest[1].ToString());
			int questId = int.Parse(strArrayNextQuest[2].ToString());
			// Each level of the nested dictionary is checked before it is indexed, so a missing
			// map, area or quest leaves the key unset.
			if(UserData.trnUserClearQuestDifficulty.ContainsKey(mapId) &&
				UserData.trnUserClearQuestDifficulty[mapId].ContainsKey(areaId) &&
				UserData.trnUserClearQuestDifficulty[mapId][areaId].ContainsKey(questId)){
				PlayerPrefs.SetInt("MainStoryCler", 1);
			}
		}
	}
	
	
	// サーバーから条件に合ったサポーターリストを取得、生成
	private void GetSupporter() {
		// The request is sent at the end. The success callback builds the panels from
		// UserData.SupporterList and SupporterNoraList, which it reads only after the response
		// arrives.
		WWWKit.WWWClient www = new WWWKit.WWWClient(this);
		
		// 通信成功
		www.OnSuccess += () => {
			
			// The same two-pass build as the formation path in Awake: friend entries keep
			// friendship points and correction values, and the other entries get 0 for all three.
			List<FriendParams> idList = new List<FriendParams>();
			foreach(KeyValuePair<int, TrnFriendList> pair in UserData.SupporterList){
				TrnFriendList supporterTable = pair.Value;
				FriendParams tmpParams = new FriendParams();
				tmpParams.userId = supporterTable.userId;
				tmpParams.name = supporterTable.name;
				tmpParams.comment = supporterTable.comment;
				tmpParams.level = supporterTable.level;
				tmpParams.characterMstId = supporterTable.characterMstId;
				tmpParams.friendshipPoint = supporterTable.friendshipPoint;
				tmpParams.lastLoginTimestamp = supporterTable.lastLoginTimestamp;
				tmpParams.hpAll = supporterTable.hpAll;
				tmpParams.attackAll = supporterTable.attackAll;
				tmpParams.hpAllCorrection = supporterTable.hpAllCorrection;
				tmpParams.attackAllCorrection = supporterTable.attackAllCorrection;
				tmpParams.isFriend = true;
				idList.Add(tmpParams);
			}
			
			foreach(KeyValuePair<int, TrnFriendNotice> pair in UserData.SupporterNoraList){
				TrnFriendNotice supporterTable = pair.Value;
				FriendParams tmpParams = new FriendParams();
				tmpParams.userId = supporterTable.userId;
				tmpParams.name = supporterTable.name;
				tmpParams.comment = supporterTable.comment;
				tmpParams.level = supporterTable.level;
				tmpParams.characterMstId = supporterTable.characterMstId;
				tmpParams.friendshipPoint = 0; //noraは必ず0
				tmpParams.lastLoginTimestamp = supporterTable.lastLoginTimestamp;
				tmpParams.hpAll = supporterTable.hpAll;
				tmpParams.attackAll = supporterTable.attackAll;
				tmpParams.hpAllCorrection = 0; //noraは必ず0
				tmpParams.attackAllCorrection = 0; //noraは必ず0
				tmpParams.isFriend = false;
				idList.Add(tmpParams);
			}
			GameObject parent = GameObject.Find("UI Root/Popup").transform.FindChild("Main/Friend/ScrollView").gameObject;
			StartCoroutine( charaPanelGenerate(idList, parent) );
			// The success callback and each of the three error callbacks end in startFadeOut, so
			// the screen is revealed whether or not the list loaded.
			SceneTransitionManager.startFadeOut();
		};
		
		// 通信時エラー
		www.OnNormalError += (NormalError normalError) => {
			SceneTransitionManager.startFadeOut();
		};
		
		// リトライ中エラー
		www.OnError += (Error error) => {
			SceneTransitionManager.startFadeOut();
		};
		
		// 通信失敗
		www.OnFailure += (Error error) => {
			SceneTransitionManager.startFadeOut();
		};
		
		www.postConnect(GameSettings.ApiType.GetSupporter, true);
	}
	
	/**
	 * エラーダイアログを表示します。
	 */
	private void OpenErrorDialog() {
		// Each call counts one more failure. The first five calls offer a retry that reruns
		// GetSupporter; from the sixth call on, the only choice returns to the title scene.
		_retryCount ++;
		if( _retryCount <= 5 ) {
			CommonDialog.OpenFromText(
				WWWKit.WWWClient.ERROR_TEMP_TEXT,"リトライ", 
				new System.Action(GetSupporter)				
			);
		} else {
			CommonDialog.OpenFromText(
				WWWKit.WWWClient.ERROR_BACK_TITLE_TEXT, "OK", 
				new System.Action(backTitle)
			);
		}
	}

	/**
	 * リトライ回数 
	 */
	private int _retryCount;
	
	/**
	 * タイトルに戻る 
	 */
	private void backTitle() {
		// Passed as the dialog callback once the retry limit is passed; loads TitleScene.
		SceneTransitionManager.LoadLevel("TitleScene", true, true, true);
	}
	
	
	/** 
	 * クエスト選択画面に渡す情報を保持する
	 * クエストポップアップ画面を開く
	 *  
	 */
	// 画面を開く
	public void showPopup(int questId, int raidId = 0) {
		// Entry point. A raidId of 0 opens the regular quest popup with difficulty buttons and
		// campaign markers; any other value builds the raid view from UserData.trnRaidList.
		// selectCharaId is cleared, so character story data is not used from here.
		selectRaidId = raidId;
		selectQuestId = questId;
		selectCharaId = 0;
		
		Debug.Log("showPopup raidId:"+raidId);
		
		// Markers left from a previous quest are hidden first. drawCampaign turns back on only the
		// markers the current campaign uses.
		hideCampaign();
		
		if(raidId == 0){
			Debug.Log("通常");
			// ポップアップを開く
			transform.FindChild("Main/Base").gameObject.SetActive(true);
			transform.FindChild("Mask").gameObject.SetActive(true);
			// showRaidPopup swaps the base sprite for a raid frame, so the regular frame is
			// restored here.
			transform.FindChild("Main/Base/Popup").GetComponent<UI2DSprite>().sprite2D = (Sprite)Resources.Load<Sprite>("Common/popup/popup_obj_2");
			//設定
			setQuestInfo();
			showDifficultySelect();
			
			drawCampaign();
		} else {
			Debug.Log("レイド");
			showRaidPopup();
		}

		//アニメーションのコンポーネントが無い場合には追加
		CommonDialogAnimation anim = transform.FindChild("Main").GetComponent<CommonDialogAnimation>();
		// The animation component is added on demand because close destroys it; init replays the
		// open animation each time the popup is shown.
		if(null == anim){
			anim = transform.FindChild("Main").gameObject.AddComponent<CommonDialogAnimation>();
		}
		anim.init();
	}
	
	/**
	 * クエスト情報の表示設定
	 */
	public void setQuestInfo() {
		// Character story quests take a separate path keyed by selectCharaId and selectQuestId.
		if(selectCharaId != 0){
			setCharaQuestInfo();
			return ;
		}
		
		MstQuest mstQuest;

		// A raid quest is read through the raid record's own map, area and quest ids instead of
		// the ids selected on the quest select screen.
		if(selectRaidId == 0){
			mstQuest = getSelectQuest();
		} else {
			mstQuest = getSelectRaidQuest();
		}
		
		transform.FindChild("Main/Base/QuestName/Label").GetComponent<UILabel>().text = mstQuest.Name;
		transform.FindChild("Main/Base/QuestInfo/WaveLabel").GetComponent<UILabel>().text = mstQuest.WaveCount.ToString();
		
		Sprite[] spriteArray = Resources.LoadAll<Sprite>("QuestSelectScene/Popup");
		
		// Night 0 picks the first weather sprite and any other value picks the second. The sprite
		// is found by name among all sprites loaded from QuestSelectScene/Popup; if no name
		// matches, the sprite is set to null.
		int night = mstQuest.Night;
		string weatherFileName = string.Empty;
		if(night == 0){
			weatherFileName = "prf_weather_1";
		} else {
			weatherFileName = "prf_weather_2";
		}
		transform.FindChild("Main/Base/QuestInfo/Weather").GetComponent<UI2DSprite>().sprite2D = System.Array.Find<Sprite>(spriteArray, sprite => sprite.name.Equals(weatherFileName));
		
		int fieldId = mstQuest.FieldId;
		GameObject ground = transform.FindChild("Main/Base/QuestInfo/Ground").gameObject;
		// The icon number is FieldId plus one, so FieldId 2 loads terrain icon 3. The character
		// story path uses the same rule but passes true to GroundEffectUp.init.
		ground.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_TERRAIN_ICON,fieldId + 1, true);
		ground.GetComponent<GroundEffectUp>().init(false);
		
		Continue = mstQuest.Continue;
		Debug.Log("コンティニュー可否::::" + mstQuest.Continue);
	}

	/**
	 * キャラクタークエスト情報の表示設定
	 */
	public void setCharaQuestInfo() {
		// Mirrors setQuestInfo but reads
		// MasterData.mstCharacterStoryQuest[selectCharaId][selectQuestId]. It does not update
		// Continue.
		transform.FindChild("Main/Base/QuestName/Label").GetComponent<UILabel>().text = MasterData.mstCharacterStoryQuest[selectCharaId][selectQuestId].Name;
		transform.FindChild("Main/Base/QuestInfo/WaveLabel").GetComponent<UILabel>().text = MasterData.mstCharacterStoryQuest[selectCharaId][selectQuestId].WaveCount.ToString();
		
		Sprite[] spriteArray = Resources.LoadAll<Sprite>("QuestSelectScene/Popup");
		
		int night = MasterData.mstCharacterStoryQuest[selectCharaId][selectQuestId].Night;
		string weatherFileName = string.Empty;
		if(night == 0){
			weatherFileName = "prf_weather_1";
		} else {
			weatherFileName = "prf_weather_2";
		}
		transform.FindChild("Main/Base/QuestInfo/Weather").GetComponent<UI2DSprite>().sprite2D = System.Array.Find<Sprite>(spriteArray, sprite => sprite.name.Equals(weatherFileName));
		
		int fieldId = MasterData.mstCharacterStoryQuest[selectCharaId][selectQuestId].FieldId;
		GameObject ground = transform.FindChild("Main/Base/QuestInfo/Ground").gameObject;
		ground.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_TERRAIN_ICON,fieldId + 1, true);
		ground.GetComponent<GroundEffectUp>().init(true);
	}


	//キャンペーンを表示
	public void drawCampaign(string fileName = "quest_popup_campaign.txt") {
		// Markers appear only when the quest has a non-zero CampaignNoticeId that exists in
		// mstCampaignQuestNotice and the current time falls within its window. Any failed check
		// returns before anything is drawn. Only regular quests, keyed by the selected map and
		// area, are considered.
		int mapId = QuestSelectControl.selectMapId;
		int areaId = QuestSelectControl.selectAreaId;
		int questId = selectQuestId;
		
		if(!MasterData.mstQuest.ContainsKey(mapId) ||
		   !MasterData.mstQuest[mapId].ContainsKey(areaId) ||
		   !MasterData.mstQuest[mapId][areaId].ContainsKey(questId)){
			return;
		}
		
		MstQuest mstQuest = MasterData.mstQuest[mapId][areaId][questId];
		
		if(mstQuest.CampaignNoticeId == 0){
			return;
		}
		
		if(!MasterData.mstCampaignQuestNotice.ContainsKey(mstQuest.CampaignNoticeId)){
			return;
		}
		
		MstCampaignQuestNotice campaign = MasterData.mstCampaignQuestNotice[mstQuest.CampaignNoticeId];
		
		long now = UtilData.getNowTimeStmp();

		// Both bounds are inclusive here: a start or end equal to now still shows the markers. The
		// cost-colour checks in showDifficultySelect and showPartySelect use strict comparisons
		// instead.
		if(campaign.StartDatetime > now ||
		   campaign.EndDatetime < now){
			return;
		}
		
		Transform baseTransform = base.transform.FindChild("Main/Base");
		// The layout file holds one x,y line per marker slot; the difficulty view and the party
		// view pass different file names. An empty file falls back to the built-in positions
		// below.
		string csvText = ResourceManager.loadSenarioScript ("map/area_map_ui/" + fileName);
		
		
		Vector3[] basePos = new Vector3[3];
		
		if(0 < csvText.Length){
			Debug.Log(csvText);
			string[] strArray = csvText.Split('\n');
			
			// Exactly three lines are read here, so a non-empty file needs at least three.
			// showDifficultySelect and showPartySelect read a fourth line as the cost colour.
			for(int ii = 0; ii < 3; ii ++){
				string[] imageInfo = strArray[ii].Split(',');
				basePos[ii].x = int.Parse(imageInfo[0]);
				basePos[ii].y = int.Parse(imageInfo[1]);
			}
		} else {
			// Default slots: slot 0 at (-100, 0), slot 1 at (100, 0) and slot 2 at (-100, 40).
			basePos[0].x = -100f;
			basePos[0].y = 0f;
			basePos[1].x = 100f;
			basePos[1].y = 0f;
			basePos[2].x = -100f;
			basePos[2].y = 40f;
		}
		
		// num counts the markers placed so far and picks the next slot, so markers fill slots in
		// the fixed order APService, RaidUp, Guerrilla. For example, with only RaidUp active it
		// takes slot 0.
		int num = 0;
		if(campaign._APService){
			// A marker created on an earlier call is reused and only moved. Its image is not
			// reloaded, so it keeps the image chosen when it was first created.
			if(_campaignList.ContainsKey("APService")){
				_campaignList["APService"].SetActive(true);
				_campaignList["APService"].transform.localPosition = basePos[num];
				num ++;
			} else {
				// Sprites are created under Main/Base at depth 2 and cached in _campaignList by
				// name, so hideCampaign can switch them off later.
				GameObject noticeSp2 = UtilUI2DSprite.getUI2DSpriteObject(baseTransform, ResourceManager.loadSprite("map/area_map_ui/" + campaign.DisplayImageName), basePos[num]);
				UtilUI2DSprite.setUI2DSpriteDepth(noticeSp2, 2);
				noticeSp2.name = "APService";
				num ++;
				_campaignList["APService"] = noticeSp2;
			}
		}	
		if(campaign._RaidUp){
			if(_campaignList.ContainsKey("RaidUp")){
				_campaignList["RaidUp"].SetActive(true);
				_campaignList["RaidUp"].transform.localPosition = basePos[num];
				num ++;
			} else {
				// The first marker created on a call uses the campaign's DisplayImageName. RaidUp
				// and Guerrilla fall back to their own marker images when an earlier marker
				// already took a slot.
				string imageName = "raid_up_marker.png";
				if(num == 0){
					imageName = campaign.DisplayImageName;
				}
				GameObject noticeSp2 = UtilUI2DSprite.getUI2DSpriteObject(baseTransform, ResourceManager.loadSprite("map/area_map_ui/" + imageName), basePos[num]);
				UtilUI2DSprite.setUI2DSpriteDepth(noticeSp2, 2);
				noticeSp2.name = "RaidUp";
				num ++;
				_campaignList["RaidUp"] = noticeSp2;
			}
		}	
		if(campaign._Guerrilla){
			if(_campaignList.ContainsKey("Guerrilla")){
				_campaignList["Guerrilla"].SetActive(true);
				_campaignList["Guerrilla"].transform.localPosition = basePos[num];
				num ++;
			} else {
				string imageName = "gueerrilla_marker.png";
				if(num == 0){
					imageName = campaign.DisplayImageName;
				}
				GameObject noticeSp2 = UtilUI2DSprite.getUI2DSpriteObject(baseTransform, ResourceManager.loadSprite("map/area_map_ui/" + imageName), basePos[num]);
				UtilUI2DSprite.setUI2DSpriteDepth(noticeSp2, 2);
				noticeSp2.name = "Guerrilla";
				num ++;
				_campaignList["Guerrilla"] = noticeSp2;
			}
		}
	}
	
	/// <summary>
	/// Only deactivates the markers; the cached objects are kept and reused by drawCampaign.
	/// </summary>
	public void hideCampaign() {
		foreach(string key in _campaignList.Keys){
			_campaignList[key].SetActive(false);
		}
	}
	
	/// <summary>
	/// Shows the difficulty step, or the raid base when m_isRaidPopUp is set, and consumes that
	/// flag. It then fills in waves, weather, terrain, clear stamps, stamina costs and
	/// entry-condition text from getSelectQuest.
	/// </summary>
	public void showDifficultySelect() {
		transform.FindChild("Main/Base").gameObject.SetActive(true);
		transform.FindChild("Mask").gameObject.SetActive(true);
		if(!m_isRaidPopUp){
			transform.FindChild("Main/Difficulty").gameObject.SetActive(true);
		}else{
			transform.FindChild("Main/RaidBase").gameObject.SetActive(true);
			m_isRaidPopUp = false;

		}		
		transform.FindChild("Main/Friend").gameObject.SetActive(false);
		transform.FindChild("Main/Party").gameObject.SetActive(false);
		transform.FindChild("Main/ApHeal").gameObject.SetActive(false);
		transform.FindChild("Main/RaidInfo").gameObject.SetActive(false);
		transform.FindChild("Main/Base/QuestInfo").gameObject.SetActive(false);
		transform.FindChild("Main/Base/QuestName").gameObject.SetActive(true);
		
		// When VeryHardFlg is 0, the extra button is greyed out and both its script and its
		// collider are disabled, so it cannot be pressed.
		if(getSelectQuest().VeryHardFlg == 0){
			transform.FindChild("Main/Difficulty/Buttons/SelectExButton").GetComponent<UI2DSprite>().color = new Color(0.5f, 0.5f, 0.5f);
			transform.FindChild("Main/Difficulty/Buttons/SelectExButton").GetComponent<QuestDifficultyButton>().enabled = false;
			transform.FindChild("Main/Difficulty/Buttons/SelectExButton").GetComponent<Collider>().enabled = false;
		} else {
			transform.FindChild("Main/Difficulty/Buttons/SelectExButton").GetComponent<UI2DSprite>().color = new Color(1f, 1f, 1f);
			transform.FindChild("Main/Difficulty/Buttons/SelectExButton").GetComponent<QuestDifficultyButton>().enabled = true;
			transform.FindChild("Main/Difficulty/Buttons/SelectExButton").GetComponent<Collider>().enabled = true;
		}
		
		transform.FindChild("Main/Difficulty/QuestInfo/Wave/WaveLabel").GetComponent<UILabel>().text = getSelectQuest().WaveCount.ToString();
		
		Sprite[] spriteArray = Resources.LoadAll<Sprite>("QuestSelectScene/Popup");
		
		int night = getSelectQuest().Night;
		string weatherFileName = string.Empty;
		if(night == 0){
			weatherFileName = "prf_weather_1";
			transform.FindChild("Main/Difficulty/QuestInfo/Weather/Label").GetComponent<UILabel>().text = "昼";
		} else {
			weatherFileName = "prf_weather_2";
			transform.FindChild("Main/Difficulty/QuestInfo/Weather/Label").GetComponent<UILabel>().text = "夜";
		}
		transform.FindChild("Main/Difficulty/QuestInfo/Weather/Weather").GetComponent<UI2DSprite>().sprite2D = System.Array.Find<Sprite>(spriteArray, sprite => sprite.name.Equals(weatherFileName));
		
		int fieldId = getSelectQuest().FieldId;
		GameObject ground = transform.FindChild("Main/Difficulty/QuestInfo/Ground/Ground").gameObject;
		ground.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_TERRAIN_ICON,fieldId + 1, true);
		transform.FindChild("Main/Difficulty/QuestInfo/Ground/Label").GetComponent<UILabel>().text = GameSettings.getFieldName(fieldId);
		ground.GetComponent<GroundEffectUp>().init(false);
		
		// Button names are indexed by difficulty value: index 0 is the easy button, so a
		// difficulty of 1 maps to SelectNormalButton.
		string[] buttonNameArray = {"SelectEasyButton", "SelectNormalButton", "SelectHardButton", "SelectVeryHardButton", "SelectExButton"};
		for(int i = 0; i < buttonNameArray.Length; i ++) {
			// All clear stamps are hidden first; the null check skips buttons that have no Clear
			// child.
			if(null != transform.FindChild("Main/Difficulty/Buttons/" + buttonNameArray[i] + "/Clear")){
				transform.FindChild("Main/Difficulty/Buttons/" + buttonNameArray[i] + "/Clear").gameObject.SetActive(false);
			}
		}
		
		
		int mapId = QuestSelectControl.selectMapId;
		int areaId = QuestSelectControl.selectAreaId;
		if(UserData.trnUserClearQuestDifficulty.ContainsKey(mapId) &&
		   UserData.trnUserClearQuestDifficulty[mapId].ContainsKey(areaId) &&
		   UserData.trnUserClearQuestDifficulty[mapId][areaId].ContainsKey(selectQuestId)){
			// DifficultyList is a comma-separated list of cleared difficulty numbers. For example,
			// "1,3" shows the stamps on SelectNormalButton and SelectVeryHardButton.
			string[] clearDifficultyList = UserData.trnUserClearQuestDifficulty[mapId][areaId][selectQuestId].DifficultyList.Split(',');
			int jj = 1;
			for(int ii = 0; ii < clearDifficultyList.Length; ii ++){
				int diff = int.Parse(clearDifficultyList[ii]);
				transform.FindChild("Main/Difficulty/Buttons/" + buttonNameArray[diff] + "/Clear").gameObject.SetActive(true);
				jj ++;
			}
		}
		MstQuest mstQuest = MasterData.mstQuest[QuestSelectControl.selectMapId][QuestSelectControl.selectAreaId][selectQuestId];
		UnityEngine.Color campaignCostColor = Color.black;
		// Costs are drawn black unless an APService campaign is running. In that case the fourth
		// line of quest_popup_campaign.txt gives r,g,b on a 0-255 scale, so "255,0,0" gives pure
		// red. A file with three or fewer lines keeps black.
		if(0 < mstQuest.CampaignNoticeId && MasterData.mstCampaignQuestNotice.ContainsKey(mstQuest.CampaignNoticeId)){
			MstCampaignQuestNotice campaign = MasterData.mstCampaignQuestNotice[mstQuest.CampaignNoticeId];
			
			long now = UtilData.getNowTimeStmp();
			// This time window is strict: a start or end equal to now does not count.
			if(campaign._APService && campaign.StartDatetime < now && campaign.EndDatetime > now){
				
				string csvText = ResourceManager.loadSenarioScript ("map/area_map_ui/quest_popup_campaign.txt");
				
				if(0 < csvText.Length){
					string[] strArray = csvText.Split('\n');
					if(3 < strArray.Length){
						string[] imageInfo = strArray[3].Split(',');
						campaignCostColor.r = int.Parse(imageInfo[0]) / 255f;
						campaignCostColor.g = int.Parse(imageInfo[1]) / 255f;
						campaignCostColor.b = int.Parse(imageInfo[2]) / 255f;
					}
				}
			}
		}
		
		string[] staminaList = getSelectQuest().Stamina.Split(',');
		// Stamina entries fill buttons from index 1, so the first cost goes on SelectNormalButton
		// and SelectEasyButton never gets a cost. For example, Stamina "5,10,15" labels Normal 5,
		// Hard 10 and VeryHard 15.
		for(int ii = 1; ii <= staminaList.Length; ii ++){
			int cost = int.Parse(staminaList[ii-1]);
			GameObject costLabel = transform.FindChild("Main/Difficulty/Buttons/" + buttonNameArray[ii] + "/Cost").gameObject;
			costLabel.GetComponent<UILabel>().text = cost.ToString();
			costLabel.GetComponent<UILabel>().color = campaignCostColor;
		}

		string entLabel = MasterData.mstQuest[QuestSelectControl.selectMapId][QuestSelectControl.selectAreaId][selectQuestId].getEnterConditionalMessage();
		//タイムアタックの設定
		int limitTime = MasterData.mstQuest[QuestSelectControl.selectMapId][QuestSelectControl.selectAreaId][selectQuestId].LimitTime ;
		if(0 < limitTime && selectRaidId == 0){
			// A slash separates the time text from any condition message already present.
			if(0 < entLabel.Length){
				entLabel += "/";
			}
			int min = limitTime / 60;
			int sec = limitTime % 60;
			if(0 < min){
				entLabel += string.Format("{0:0}分", min);
			}
			if(0 < sec){
				entLabel += string.Format("{0:0}秒", sec);
			}
			entLabel += "以内にクリア";
		}

		Debug.Log(entLabel);
		//もし条件があれば条件表示ボタンを表示
		if(0 < entLabel.Length){
			// The condition panel is shown only when there is text, but the label is set either
			// way.
			transform.FindChild("Main/Difficulty/EnterConditionalInfo").gameObject.SetActive(true );
		}else {
			transform.FindChild("Main/Difficulty/EnterConditionalInfo").gameObject.SetActive(false);
		}
		transform.FindChild("Main/Difficulty/EnterConditionalInfo/Label").GetComponent<UILabel>().text = entLabel;
	}
	
	/// <summary>
	/// Shows the supporter step. The scroll bar is configured only when there are three or more
	/// panels, with a content height of 166 per panel, which matches -SPACE.
	/// </summary>
	public void showFriendSelect() {
		Debug.Log("--- showFriendSelect start ---");
		transform.FindChild("Main/Base").gameObject.SetActive(true);
		transform.FindChild("Mask").gameObject.SetActive(true);
		transform.FindChild("Main/Difficulty").gameObject.SetActive(false);
		transform.FindChild("Main/Friend").gameObject.SetActive(true);
		transform.FindChild("Main/Party").gameObject.SetActive(false);
		transform.FindChild("Main/ApHeal").gameObject.SetActive(false);
		transform.FindChild("Main/RaidBase").gameObject.SetActive(false);
		transform.FindChild("Main/RaidInfo").gameObject.SetActive(false);
		
		transform.FindChild("Main/Base/QuestInfo").gameObject.SetActive(true);
		transform.FindChild("Main/Base/QuestName").gameObject.SetActive(true);
		if(3 <= _friendList.Count) {
			CommonScrollBar scrollBar = GameObject.Find("UI Root/Popup").transform.FindChild("Main/Friend/ScrollBar/Bar").GetComponent<CommonScrollBar>();
			scrollBar.setScrollViewPath("UI Root/Popup/Main/Friend/ScrollView");
			scrollBar.settingScrollBar(_friendList.Count * 166, 332.0f, 328.0f);
		}
		Debug.Log("--- showFriendSelect end ---");
	}

	/// <summary>
	/// True once charaPanelGenerate has added at least one panel. While the coroutine runs, the
	/// count grows by one per frame.
	/// </summary>
	public bool isSupporter() {
		return 0 < _friendList.Count;
	}
	
	/// <summary>
	/// Final confirmation step. It shows the party view and refills the quest info, then works out
	/// the stamina cost, its colour, the banner sprite, the supporter icon, the campaign markers
	/// and the field gimmick button.
	/// </summary>
	public void showPartySelect() {
		transform.FindChild("Main/Base").gameObject.SetActive(true);
		transform.FindChild("Mask").gameObject.SetActive(true);
		transform.FindChild("Main/Difficulty").gameObject.SetActive(false);
		transform.FindChild("Main/Friend").gameObject.SetActive(false);
		transform.FindChild("Main/Party/EnterConditionalButton").gameObject.SetActive(true);
		transform.FindChild("Main/Party").gameObject.SetActive(true);
		transform.FindChild("Main/ApHeal").gameObject.SetActive(false);
		transform.FindChild("Main/RaidBase").gameObject.SetActive(false);
		transform.FindChild("Main/RaidInfo").gameObject.SetActive(false);
		
		transform.FindChild("Main/Base/QuestInfo").gameObject.SetActive(true);
		transform.FindChild("Main/Base/QuestName").gameObject.SetActive(true);
		
		setQuestInfo();
		
		MstQuest mstQuest;
		TrnRaidList raidData = null;
		// raidData stays null for regular quests and is read only on the raid branches.
		for(int ii = 0; ii < UserData.trnRaidList.Count; ii ++){
			if(selectRaidId == UserData.trnRaidList[ii].raidId){
				raidData = UserData.trnRaidList[ii];
				break;
			}
		}

		if(selectRaidId == 0){
			mstQuest = getSelectQuest();
		} else {
			mstQuest = getSelectRaidQuest();
		}
		limitTime = 0;
		// Character story quests get no time limit.
		if(selectCharaId == 0){
			limitTime = mstQuest.LimitTime;
		}
		Debug.Log("AreaMapPopupControl.selectRaidId:" + selectRaidId);
		int stamina;
		if(selectCharaId != 0){
			stamina = MasterData.mstCharacterStoryQuest[selectCharaId][selectQuestId].Stamina;
		} else if(selectRaidId != 0){
			string[] staminaList = mstQuest.Stamina.Split(',');
			int diff = raidData.difficulty - 1;
			if(UserData.trnUserBasic.userId != raidData.discoveryUserId && raidData.joinType == 1){
				stamina = mstQuest.RaidFriendStamina;
			} else {
				int selectedDiff = (int)selectDifficulty - 1;
				if(0 > selectedDiff){
					selectedDiff = 0;
				}
				stamina = int.Parse(staminaList[selectedDiff]);
			}
		} else {
			string[] staminaList = mstQuest.Stamina.Split(',');
			// Difficulty values below 1 are clamped to the first Stamina entry.
			int diff = (int)selectDifficulty - 1;
			if(0 > diff){
				diff = 0;
			}
			stamina = int.Parse(staminaList[diff]);
		}
		
		// Same campaign colour rule as in showDifficultySelect, but read from the fourth line of
		// quest_popup3_campaign.txt and skipped for character story quests.
		UnityEngine.Color campaignCostColor = Color.black;
		if(selectCharaId != 0){
			campaignCostColor = Color.black;
		} else if(0 < mstQuest.CampaignNoticeId && MasterData.mstCampaignQuestNotice.ContainsKey(mstQuest.CampaignNoticeId)){
			MstCampaignQuestNotice campaign = MasterData.mstCampaignQuestNotice[mstQuest.CampaignNoticeId];
			
			long now = UtilData.getNowTimeStmp();
			if(campaign._APService && campaign.StartDatetime < now && campaign.EndDatetime > now){
				
				string csvText = ResourceManager.loadSenarioScript ("map/area_map_ui/quest_popup3_campaign.txt");
				
				if(0 < csvText.Length){
					string[] strArray = csvText.Split('\n');
					
					if(3 < strArray.Length){
						string[] imageInfo = strArray[3].Split(',');
						campaignCostColor.r = int.Parse(imageInfo[0]) / 255f;
						campaignCostColor.g = int.Parse(imageInfo[1]) / 255f;
						campaignCostColor.b = int.Parse(imageInfo[2]) / 255f;
					}
				}
			}
		}

		GameObject costLabel = transform.FindChild("Main/Party/Difficulty/Cost").gameObject;
		costLabel.GetComponent<UILabel>().text = stamina.ToString();
		costLabel.GetComponent<UILabel>().color = campaignCostColor;

		GameObject difficultyLabel = transform.FindChild("Main/Party/Difficulty").gameObject;
		//Spriteの変更
		if(selectRaidId != 0){
			// Raid banners depend on RaidDetailType. None uses the raid panel at the raid's
			// difficulty when RaidType is 0 and panel 4 otherwise. The two end-content types load
			// a banner named by the type number. Any other type leaves the sprite as it was.
			int mapId = mstQuest.RaidType;
			switch((MstQuest.EndContentType)mstQuest.RaidDetailType){
			case MstQuest.EndContentType.None:
				if(mapId == 0){
					difficultyLabel.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.RAID_PANEL_2, raidData.difficulty, true);
				}else {
					difficultyLabel.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.RAID_PANEL_2, 4, true);
				}
				break;
			case MstQuest.EndContentType.FourGods:
			case MstQuest.EndContentType.FormidableEnemy:
				difficultyLabel.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(string.Format("quest/endcontent/quest_banner_{0:0}.png", (int)mstQuest.RaidDetailType));
				break;
			}
		} else if(0 < mstQuest.trigerContentId){
			if(_trigerQuestBannerList.ContainsKey(mstQuest.trigerContentId)){
				string[] bannerList = _trigerQuestBannerList[mstQuest.trigerContentId].Split(' ');
				string[] downLoadCheck = bannerList[0].Split(',');
				string downloadFlg = downLoadCheck[0];
				string imagePath = downLoadCheck[1].Replace("[qid]", string.Format("{0:00000}", mstQuest.Id));
				if(("IN") == downloadFlg){
					difficultyLabel.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>(imagePath);
				} else if(("DL") == downloadFlg){
					difficultyLabel.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(imagePath);
				}
			} else {
				difficultyLabel.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.RAID_PANEL_2, 4, true);
			}
		} else {
		// Story banners are looked up by the name quest_banner_N, where N is the selected
		// difficulty value clamped to at least MIN_RANK.
		int rank = (int)selectDifficulty;
		if(rank < MIN_RANK) rank = MIN_RANK;
		Sprite[] spriteStoryArray = Resources.LoadAll<Sprite>("QuestSelectScene/Popup/story_quest_obj");
		difficultyLabel.GetComponent<UI2DSprite>().sprite2D = System.Array.Find<Sprite>(spriteStoryArray, sprite => sprite.name.Equals("quest_banner_" + rank.ToString()));
		}
		// The supporter's leader is the first id in characterMstId. SupporterList is searched
		// first, and SupporterNoraList only if no friend matched. A result of 0 clears all four
		// icon sprites.
		int characterId = 0;
		foreach(KeyValuePair<int, TrnFriendList> pair in UserData.SupporterList){
			TrnFriendList supporterTable = pair.Value;
			if(selectSupporterId == supporterTable.userId){
				string[] nextHelperIdList = supporterTable.characterMstId.Split(',');
				characterId = int.Parse(nextHelperIdList[0]);
			}
		}
		if(characterId == 0){
			foreach(KeyValuePair<int, TrnFriendNotice> pair in UserData.SupporterNoraList){
				TrnFriendNotice supporterTable = pair.Value;
				if(selectSupporterId == supporterTable.userId){
					string[] nextHelperIdList = supporterTable.characterMstId.Split(',');
					characterId = int.Parse(nextHelperIdList[0]);
				}
			}
		}
		
		if(characterId == 0){
			GameObject friendIconImage = gameObject.transform.FindChild("Main/Party/Friend/Friend").gameObject;
			friendIconImage.GetComponent<UI2DSprite>().sprite2D = null;
			
			
			UI2DSprite icon1 = gameObject.transform.FindChild("Main/Party/Friend/Friend/Base").GetComponent<UI2DSprite>();
			UI2DSprite iconFrame = gameObject.transform.FindChild("Main/Party/Friend/Friend/Frame").GetComponent<UI2DSprite>();
			UI2DSprite iconRare = gameObject.transform.FindChild("Main/Party/Friend/Friend/Rare").GetComponent<UI2DSprite>();
			
			icon1.sprite2D = null;
			iconFrame.sprite2D = null;
			iconRare.sprite2D = null;
		} else {
			GameObject friendIconImage = gameObject.transform.FindChild("Main/Party/Friend/Friend").gameObject;
			
			friendIconImage.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON, characterId, true);
			friendIconImage.GetComponent<UI2DSprite>().MakePixelPerfect();
			
			UI2DSprite icon1 = gameObject.transform.FindChild("Main/Party/Friend/Friend/Base").GetComponent<UI2DSprite>();
			UI2DSprite iconFrame = gameObject.transform.FindChild("Main/Party/Friend/Friend/Frame").GetComponent<UI2DSprite>();
			UI2DSprite iconRare = gameObject.transform.FindChild("Main/Party/Friend/Friend/Rare").GetComponent<UI2DSprite>();
			
			int attribute = MasterData.mstCharacter[characterId].Attribute;
			int rarity = MasterData.mstCharacter[characterId].Rarity;
			int limitBreak = MasterData.mstCharacter[characterId].EventLimitBreakFlag;
			
			icon1.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE,attribute, rarity, true);
			iconFrame.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME,attribute, rarity, true);
			iconRare.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE,limitBreak, rarity, true);	
		}		
		
		//フレンド選択を使うかどうか
		if(mstQuest.SupporterFlg == 0){
			// Quests with SupporterFlg 0 hide the whole supporter slot.
			gameObject.transform.FindChild("Main/Party/Friend").gameObject.SetActive(false);
		}
		
		// The party view passes its own marker layout file.
		drawCampaign("quest_popup3_campaign.txt");
		
		// A FieldGimmick of 0 hides the gimmick button; otherwise the button is initialised with
		// the gimmick id.
		if(mstQuest.FieldGimmick == 0){
			_partyGimmickButton.gameObject.SetActive(false);
		} else {
			_partyGimmickButton.init(mstQuest.FieldGimmick);
		}
	}

	//AP不足ポップアップの表示
	public void showApHeal(bool lowAp = true) {
		// Shows the AP recovery list. lowAp chooses between the shortage message and the plain
		// offer, and is kept in _lowAp, where other scripts can read it.
		_lowAp = lowAp;
		transform.FindChild("Main/Base").gameObject.SetActive(true);
		transform.FindChild("Mask").gameObject.SetActive(true);
		transform.FindChild("Main/Difficulty").gameObject.SetActive(false);
		transform.FindChild("Main/Friend").gameObject.SetActive(false);
		transform.FindChild("Main/Party").gameObject.SetActive(false);
		transform.FindChild("Main/ApHeal").gameObject.SetActive(true);
		transform.FindChild("Main/RaidBase").gameObject.SetActive(false);
		transform.FindChild("Main/RaidInfo").gameObject.SetActive(false);
		
		transform.FindChild("Main/Base/QuestInfo").gameObject.SetActive(false);
		transform.FindChild("Main/Base/QuestName").gameObject.SetActive(false);
		transform.FindChild("Main/ApHeal/ScrollBar/Bar").GetComponent<CommonScrollBar>().setScrollViewPath("UI Root/Popup/Main/ApHeal/ScrollView");
		
		//女性画像の表示
		GameObject.Find("UI Root/Popup/Main").transform.FindChild("ApHeal/Navi").GetComponent<UI2DSprite>().sprite2D = 
			ResourceManager.loadSprite(ResourceManager.FileType.ADV_GUEST, 10001, 1, 1, Vector2.zero, true);
		GameObject.Find("UI Root/Popup/Main").transform.FindChild("ApHeal/Navi/Face").GetComponent<UI2DSprite>().sprite2D = 
			ResourceManager.loadSpriteFace(ResourceManager.FileTypeSlice.ADV_GUEST, 10001, 1, 2, Vector2.zero);
		
		if(lowAp){
			GameObject.Find("UI Root/Popup/Main").transform.FindChild("ApHeal/Text/Text").GetComponent<UILabel>().text = "APが不足しているようです。\nキラキラまたはAP回復アイテムを\n使ってAPを回復させますか？";
		} else {
			GameObject.Find("UI Root/Popup/Main").transform.FindChild("ApHeal/Text/Text").GetComponent<UILabel>().text = "キラキラまたはAP回復アイテムを\n使ってAPを回復させますか？";
		}
	}
	
	/// <summary>
	/// Uses the map and area chosen on the quest select screen, replaced by the raid record's map
	/// and area when a matching raid is selected. The quest id always comes from selectQuestId.
	/// </summary>
	private MstQuest getSelectQuest() {
		int mapId = QuestSelectControl.selectMapId;
		int areaId = QuestSelectControl.selectAreaId;
		
		int raidId = selectRaidId;
		
		if(raidId != 0){
			for(int ii = 0; ii < UserData.trnRaidList.Count; ii ++){
				if(raidId == UserData.trnRaidList[ii].raidId){
					mapId = UserData.trnRaidList[ii].mstMapId;
					areaId = UserData.trnRaidList[ii].mstAreaId;
					break;
				}
			}
		}
		
		return MasterData.mstQuest[mapId][areaId][selectQuestId];
	}
	
	/// <summary>
	/// Returns null when selectRaidId matches no entry in trnRaidList. Otherwise the raid's own
	/// map, area and quest ids select the master row.
	/// </summary>
	private MstQuest getSelectRaidQuest() {
		TrnRaidList raidData = null;
		for(int ii = 0; ii < UserData.trnRaidList.Count; ii ++){
			if(selectRaidId == UserData.trnRaidList[ii].raidId){
				raidData = UserData.trnRaidList[ii];
				break;
			}
		}
		if(raidData == null){
			return null;
		}
		
		return MasterData.mstQuest[raidData.mstMapId][raidData.mstAreaId][raidData.mstQuestId];
	}
	
	
	/// <summary>
	/// APHealの生成
	/// </summary>
	private IEnumerator apHealPanelGenerate() {
		// Coroutine started in Awake. It reads per-item label text, keeps items of types 2, 10 and
		// 12 with a non-zero sortNo, orders them and adds one panel per frame. Layout and
		// scrolling are set once all panels exist.
		GameObject parent = GameObject.Find("UI Root/Popup").transform.FindChild("Main/ApHeal/ScrollView").gameObject;
		
		Dictionary<int, MstItem> mstItemData = MasterData.mstItem;
		SortedList<string, MstItem> sortList = new SortedList<string, MstItem>();

		string readData = ResourceManager.loadSenarioScript("item/common/ApHealLabel.txt");
		Dictionary<int,string> AphealLabel = new Dictionary<int,string>();
		// Each line of ApHealLabel.txt is "itemId,text". A line without a comma or with a
		// non-numeric id throws, and a later line for the same id overwrites an earlier one.
		if(0 < readData.Length){
			string[] splitData = readData.Split('\n');
			for (int i = 0; i < splitData.Length; i++) {
				string[] splitData2 = splitData[i].Split(',');
				AphealLabel[int.Parse(splitData2[0])] = splitData2[1];
			}
		}

		foreach(KeyValuePair<int, MstItem> pair in mstItemData){
			int mstItemId = pair.Key;
			int type = mstItemData[mstItemId].ItemType;
			if(type != 2 && type != 10 && type != 12)continue;
			
			//sortNoが0はスキップ
			if(mstItemData[mstItemId].sortNo == 0){
				continue;
			}
			
			// The sort key is sortNo padded to five digits followed by the item id padded to six,
			// so SortedList orders by sortNo and breaks ties by id. For example, sortNo 3 and id
			// 1201 give "00003001201".
			string order = string.Format("{0:00000}",mstItemData[mstItemId].sortNo);
			order += string.Format("{0:000000}",mstItemId);
			
			sortList[order] = mstItemData[mstItemId];
		}

		foreach(KeyValuePair<string, MstItem> pair in sortList){
			int mstItemId = pair.Value.Id;
			int type = mstItemData[mstItemId].ItemType;
			if(type != 2 && type != 10 && type != 12)continue;
			int itemCount = 0;
			if(UserData.trnUserItem.ContainsKey(mstItemId)){
				itemCount = UserData.trnUserItem[mstItemId].count;
			}
			
			// Items with a sortNo of 100 or more are listed only when the user owns at least one.
			// Items with a lower sortNo appear even at count 0.
			if(100 <= mstItemData[mstItemId].sortNo && itemCount == 0){
				continue;
			}
			
			_apHealList.Add(NGUITools.AddChild(parent, _apHealPanel));
			int num = _apHealList.Count - 1;
			_apHealList[num].name = "Panel" + mstItemId.ToString();
			
			_apHealButtonList.Add(_apHealList[num].transform.FindChild("Button").GetComponent<ApRecoveryButton>());
			_apHealButtonList[num].init(mstItemId);

			string healStr = string.Empty;
			if(AphealLabel.ContainsKey(mstItemId)){
				healStr = AphealLabel[mstItemId];
			}

			_apHealList[num].transform.FindChild("HealLabel").GetComponent<UILabel>().text = healStr;
			
			
			// Panels are first laid out with the lock spacing: panel n sits at (14, 24 - 160n), so
			// the third panel sits at y -296.
			Vector3 pos = new Vector3(AP_HEAL_LOCK_POS_X, AP_HEAL_LOCK_POS_Y + num * AP_HEAL_LOCK_SPACE, 0f);
			_apHealList[num].transform.localPosition = pos;
			
			_apHealList[num].SetActive(true);
			
			yield return null;
		}
		
		// With three or more panels they are re-laid at (0, 40 - 136n) and dragging is enabled.
		// The scroll bar gets a content height of 136 per panel, so five panels give 680.
		if(3 <= _apHealList.Count){
			
			for(int ii = 0; ii < _apHealList.Count; ii ++){
				_apHealList[ii].GetComponent<UIDragScrollView>().enabled = true;
				_apHealList[ii].GetComponent<BoxCollider>().enabled = true;
				Vector3 pos = new Vector3(AP_HEAL_POS_X, AP_HEAL_POS_Y + ii * AP_HEAL_SPACE, 0f);
				_apHealList[ii].transform.localPosition = pos;
			}
			
			CommonScrollBar scrollBar = GameObject.Find("UI Root/Popup").transform.FindChild("Main/ApHeal/ScrollBar/Bar").GetComponent<CommonScrollBar>();
			scrollBar.transform.parent.gameObject.SetActive(true);
			scrollBar.settingScrollBar(-AP_HEAL_SPACE * _apHealList.Count, 320);
			
			// スクロール設定追加
			parent.GetComponent<ScrollViewControl>().setParam( _apHealList, -AP_HEAL_SPACE );
		} else {
			// Fewer than three panels hide the scroll bar and keep the lock layout.
			CommonScrollBar scrollBar = GameObject.Find("UI Root/Popup").transform.FindChild("Main/ApHeal/ScrollBar/Bar").GetComponent<CommonScrollBar>();
			scrollBar.transform.parent.gameObject.SetActive(false);
		}
	}
	
	
	/**
	 * 応援してくれる人を生成
	 */
	private IEnumerator charaPanelGenerate(List<FriendParams> idList, GameObject parent) {
		// Builds one supporter panel per entry, one per frame, each starting inactive; Update's
		// culling later decides which panels are active. Friends get the second base sprite and
		// their Friend badge. HP and attack show the sum of the base value and the correction
		// value.
		int spriteNum = 0;
		long nowTime = AreaMapPopupControl.getNowTime();

		// ii and num advance together, so both index the same entry and panel.
		for(int ii = 0, num = 0; ii < idList.Count; ii ++, num ++) {
			int userId = idList[ii].userId;
			string[] tmp = idList[ii].characterMstId.Split(',');
			List<int> mstIds = new List<int>{};
			// Ids stop at the first empty field, so a trailing comma adds nothing. Only mstIds[0],
			// the leader, is drawn.
			for(int jj = 0; tmp.Length > jj; jj ++) {
				if(string.Empty == tmp[jj]) {
					break;
				}
				mstIds.Add(int.Parse(tmp[jj]));
			}
			_friendList.Add(NGUITools.AddChild(parent, _friendPanel));
			spriteNum++;
			_friendList[ii].SetActive(false);
			_friendList[ii].name = userId.ToString();
			if(idList[ii].isFriend){
				_friendList[ii].GetComponent<UI2DSprite>().sprite2D = (Sprite)Resources.Load<Sprite>("Common/popup/win_base_02");
				_friendList[ii].transform.FindChild("Friend").gameObject.SetActive(true);
			} else {
				_friendList[ii].GetComponent<UI2DSprite>().sprite2D = (Sprite)Resources.Load<Sprite>("Common/popup/win_base_01");
			}
			
			
			_friendList[ii].transform.FindChild("Name/Label").GetComponent<UILabel>().text = idList[ii].name;
			_friendList[ii].transform.FindChild("Level/Num/Label").GetComponent<UILabel>().text = idList[ii].level.ToString();
			_friendList[ii].transform.FindChild("Hp/Num/Label").GetComponent<UILabel>().text = (idList[ii].hpAll + idList[ii].hpAllCorrection).ToString();
			_friendList[ii].transform.FindChild("Atk/Num/Label").GetComponent<UILabel>().text = (idList[ii].attackAll + idList[ii].attackAllCorrection).ToString();
			_friendList[ii].transform.FindChild("Point/Num/Label").GetComponent<UILabel>().text = idList[ii].friendshipPoint.ToString();
			
			
			long updateTime = idList[ii].lastLoginTimestamp;
			
			_friendList[ii].transform.FindChild("Login/Label").GetComponent<UILabel>().text = "最終ログイン";
			
			updateTime = idList[ii].lastLoginTimestamp;
			
			_friendList[ii].transform.FindChild("Login/Num/Label").GetComponent<UILabel>().text = TextUtil.getElapsedTimeText(nowTime, updateTime);
			
			setCharacterImage(_friendList[num], mstIds[0]);
			
			// Panels stack downward at SPACE intervals: entry n sits at y 84 - 166n, so the fourth
			// panel sits at -414.
			Vector3 pos = new Vector3(NORMAL_CHARA_POS_X, CHARA_POS_Y + num * SPACE, 0f);
			_friendList[ii].transform.localPosition = pos;
			
			yield return null;
		}

		// スクロール設定追加
		parent.GetComponent<ScrollViewControl>().setParam( _friendList, -SPACE );
		
		// Drag support and the scroll bar are added only with three or more supporters, with a
		// content height of 166 per panel.
		if(3 <= idList.Count){
			for(int ii = 0; ii < _friendList.Count; ii ++){
				_friendList[ii].AddComponent<UIDragScrollView>();
			}
			
			CommonScrollBar scrollBar = GameObject.Find("UI Root/Popup").transform.FindChild("Main/Friend/ScrollBar/Bar").GetComponent<CommonScrollBar>();
			scrollBar.setScrollViewPath("UI Root/Popup/Main/Friend/ScrollView");
			scrollBar.settingScrollBar(_friendList.Count * 166, 332.0f, 328.0f);
			
			scrollBar.transform.parent.gameObject.SetActive(true);
		} else {
			CommonScrollBar scrollBar = GameObject.Find("UI Root/Popup").transform.FindChild("Main/Friend/ScrollBar/Bar").GetComponent<CommonScrollBar>();
			scrollBar.transform.parent.gameObject.SetActive(false);
		}
		
		// Update does nothing with the list until this is non-null and active, which can happen
		// only after every panel exists.
		_FriendPopup = GameObject.Find("UI Root/Popup/Friend");
	}

	
	/// <summary>
	/// Returns whole seconds since the Unix epoch in UTC, truncated. Both the supporter login text
	/// and the raid timer use it.
	/// </summary>
	private static long getNowTime() {
		DateTime now = DateTime.Now;
		now = now.ToUniversalTime();
		DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		return (long)((System.DateTime)now - unixEpoch).TotalSeconds;
		
	}
	
	
	/// <summary>
	/// Fills the four layered icon sprites of a panel from the character's master row. The icon
	/// comes from the character id, base and frame from attribute and rarity, and the rarity
	/// overlay from EventLimitBreakFlag and rarity.
	/// </summary>
	private void setCharacterImage(GameObject parent, int mstId) {
		UI2DSprite iconCharacter = parent.transform.Find("Icon").GetComponent<UI2DSprite>();
		UI2DSprite icon1 = parent.transform.Find("Icon/Base").GetComponent<UI2DSprite>();
		UI2DSprite iconFrame = parent.transform.Find("Icon/Frame").GetComponent<UI2DSprite>();
		UI2DSprite iconRare = parent.transform.Find("Icon/Rare").GetComponent<UI2DSprite>();
		
		int attribute = MasterData.mstCharacter[mstId].Attribute;
		int rarity = MasterData.mstCharacter[mstId].Rarity;
		int limitBreak = MasterData.mstCharacter[mstId].EventLimitBreakFlag;
		
		iconCharacter.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON,mstId, true);
		icon1.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE,attribute, rarity, true);
		iconFrame.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME,attribute, rarity, true);
		iconRare.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE,limitBreak, rarity, true);
	}
	
	/// <summary>
	/// Hides the popup base and shows the connect window for one supporter, filling in name, level,
	/// HP, attack, comment and the leader's portrait. The Yes button receives the user id. Unlike
	/// the list panels, HP and attack here do not add the correction values.
	/// </summary>
	public void setConnectPopup(FriendParams param) {
		transform.FindChild("Main/Base").gameObject.SetActive(false);
		transform.FindChild("Mask").gameObject.SetActive(false);		
		transform.FindChild("Main/RaidInfo").gameObject.SetActive(false);

		//表示
		GameObject ConnectWindow = GameObject.Find("UI Root/Popup").transform.FindChild("Main/FriendConnectWindow").gameObject;
		ConnectWindow.SetActive(true);
		
		string ally = param.characterMstId;
		string name = param.name;
		int level = param.level;
		int hpAll = param.hpAll;
		int attackAll = param.attackAll;
		string comment = param.comment;
		string[] nextHelperIdList = ally.Split(',');
		
		int characterNowId = int.Parse(nextHelperIdList[0]);
		
		ConnectWindow.transform.FindChild("FriendTitle/Label").GetComponent<UILabel>().text = name;
		ConnectWindow.transform.FindChild("FriendLevel/Num/Label").GetComponent<UILabel>().text = level.ToString();
		ConnectWindow.transform.FindChild("LeaderCharacter/Label").GetComponent<UILabel>().text = MasterData.mstCharacter[characterNowId].Name;
		ConnectWindow.transform.FindChild("FriendStatus/Hp/Label").GetComponent<UILabel>().text = hpAll.ToString();
		ConnectWindow.transform.FindChild("FriendStatus/Atk/Label").GetComponent<UILabel>().text = attackAll.ToString();
		ConnectWindow.transform.FindChild("FriendText/Text").GetComponent<UILabel>().text = comment;
		
		ConnectWindow.transform.FindChild("YesButton").GetComponent<QuestFriendConnectButton>()._userId = param.userId;
		
		UI2DSprite sp = ConnectWindow.transform.Find("LeaderCharacter").GetComponent<UI2DSprite>();
		sp.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_PRF,characterNowId, true);
	}
	
	/// <summary>
	/// Runs every frame. It tells each AP button when AP is full, keeps the raid countdown current
	/// while the raid view is open, plays the completion sound once, and culls supporter panels
	/// outside the visible range.
	/// </summary>
	void Update() {
		if(ApRecoveryButton.checkApMax()){
			for(int ii = 0; ii < _apHealButtonList.Count; ii ++){
				_apHealButtonList[ii].overAp();
			}
		}
		
		
		GameObject raidUI = transform.FindChild("Main/RaidBase").gameObject;
		// drawTimeStringRaid rewrites the label only when its text changes, so calling it every
		// frame mostly just compares strings.
		if(raidUI.activeSelf && 0 < selectRaidId ) {	
			drawTimeStringRaid(m_time);
		}
		
		//レイドが討伐された時
		if(!isRaidCompleteSE){
			GameObject SuccessEffect = raidUI.transform.FindChild("AnimRoot/RaidComplete").gameObject;
			SkeletonAnimation skeleton = SuccessEffect.GetComponent<SkeletonAnimation>();
			
			// The stamp sound plays once, after the skeleton is 0.66 seconds into the animation.
			if(null != skeleton && 0.66f < skeleton.skeleton.Time){
				isRaidCompleteSE = true;
				
				SoundSwitchManager.playSE(SoundManager.SE.STUMP);
			}
		}

		//フレンドインフォを操作したとき
		if(null == _FriendPopup || !_FriendPopup.activeSelf){return;}
		
		// 可視範囲から開始インデックスを計算
		int startElemCount = (int)_FriendPopup.transform.FindChild("ScrollView").GetComponent<UIPanel>().clipOffset.y / SPACE;
		// リストの要素数
		int elemCount = _friendList.Count;
		// 今回表示個数
		int currentDispPanel = Math.Max( 0, startElemCount - 5 );
		// The scroll offset divided by SPACE gives the index of the top visible panel. Panels from
		// five above it to eight below it stay active. For example, a clipOffset.y of -830 gives
		// index 5, so with 20 panels the window runs from 0 to 13.
		int newCurrentDispPanel = Math.Min( elemCount, startElemCount + 8 );
		
		// 初回表示開始インデックスを格納
		if( _endDispPanel == 0 ) {
			// On the first pass _endDispPanel is 0, so it is seeded with the new end, and the
			// second loop below has an empty range.
			_endDispPanel = newCurrentDispPanel;
		}
		
		// Only panels crossing either edge of the window are toggled. When the start moves down,
		// the panels it passed are deactivated; when it moves back, they are reactivated. The end
		// edge works the other way round.
		for(int i = Math.Min(_startDispPanel, currentDispPanel); i < Math.Max(_startDispPanel, currentDispPanel); i++ ){
			_friendList[i].SetActive(_startDispPanel > currentDispPanel);
		}
		for(int i = Math.Min(_endDispPanel, newCurrentDispPanel); i < Math.Max(_endDispPanel, newCurrentDispPanel); i++ ){
			_friendList[i].SetActive(_endDispPanel < newCurrentDispPanel);
		}
		// 前回表示したパネルから今回のパネルがある位置の間
		for(int i = Math.Max(Math.Max(newCurrentDispPanel, _endDispPanel), _lastDispPanel); i < elemCount; i ++){
			_friendList[i].SetActive(false);
		}
		
		// Saved for the next frame's comparison.
		_startDispPanel = currentDispPanel;
		_endDispPanel = newCurrentDispPanel;
		_lastDispPanel = elemCount;
	}
	
	/// <summary>
	/// Clears the cached participant data and requests it for selectRaidId. On success it rebuilds
	/// the info panels and re-initialises the raid's entry in the main scroll view. Normal errors
	/// show the server message, and the retry-error callback does nothing.
	/// </summary>
	public void showRaidInfoPopup() {
		
		ConnectData.raidInfo.Clear();
		WWWKit.WWWClient www = new WWWKit.WWWClient(this);
		
		// 通信成功
		www.OnSuccess += () => {
			resetRaidInfoPanel();
			setRaidInfoPopup();
			
			//レイド情報を作りなおす
			int raidId = selectRaidId;
			if(raidId != 0){
				for(int ii = 0; ii < UserData.trnRaidList.Count; ii ++){
					if(UserData.trnRaidList[ii].raidId == raidId){
						// The list entry is found under Panels/ScrollView by its object name,
						// which is the raid id; if none is found, it is skipped.
						Transform raidPanel = GameObject.Find("UI Root").transform.FindChild("Panels/ScrollView/" + raidId.ToString());
						if(null != raidPanel){
							raidPanel.GetComponent<RaidQuestListObject>().init(ii, getRaidSpriteArray());
						}
					}
				}
			}
		};
		
		//Error
		www.OnError += (Error error) => {
		};
		
		// 通信時エラー
		www.OnNormalError += (NormalError normalError) => {
			CommonDialog.OpenFromText(normalError.ErrorMessage, "BACK", null);
		};
		www.AddData("raid_id", selectRaidId.ToString());
		www.postConnect(GameSettings.ApiType.RaidInfo, true);
		
	}
	
	//レイド情報リセット
	private void resetRaidInfoPanel() {
		// Destroys every info panel and empties the dictionary. close also calls this, so the grid
		// starts empty whenever the view reopens. Unity's Destroy takes effect at the end of the
		// frame, while Clear is immediate.
		foreach(KeyValuePair<int, GameObject> pair in _raidInfoPanels){
			Debug.Log("destroy gameobject");
			Destroy(_raidInfoPanels[pair.Key].gameObject);
		}
		_raidInfoPanels.Clear();
	}
	
	//レイド情報ポップアップセット
	private void setRaidInfoPopup() {
		// Switches to the raid info view and builds one panel per participant in
		// ConnectData.raidInfo, stored under the same key in _raidInfoPanels. The NoneData label
		// appears when there are no participants.
		transform.FindChild("Main/Base").gameObject.SetActive(true);
		transform.FindChild("Mask").gameObject.SetActive(true);
		GameObject raidInfoWindow = transform.FindChild("Main/RaidInfo").gameObject;
		raidInfoWindow.SetActive(true);
		transform.FindChild("Main/Difficulty").gameObject.SetActive(false);
		transform.FindChild("Main/Friend").gameObject.SetActive(false);
		transform.FindChild("Main/Party").gameObject.SetActive(false);
		transform.FindChild("Main/ApHeal").gameObject.SetActive(false);
		
		transform.FindChild("Main/Base/QuestInfo").gameObject.SetActive(false);
		transform.FindChild("Main/Base/QuestName").gameObject.SetActive(true);
		
		transform.FindChild("Main/RaidBase").gameObject.SetActive(false);
		
		
		transform.FindChild("Main/Base/QuestName/Label").GetComponent<UILabel>().text = "レイドクエスト 詳細情報";
		
		
		//報酬
		GameObject resultReward = raidInfoWindow.transform.FindChild("Reward").gameObject;
		// The reward area is always hidden in this view.
		resultReward.SetActive(false);
		//grid
		GameObject raidInfoGrid = raidInfoWindow.transform.FindChild("ScrollView/Grid").gameObject;
		//パネル
		GameObject scrollZone = raidInfoWindow.transform.FindChild("ScrollView").gameObject;
		int generateNum = 0;
		
		GameObject baseObject = Resources.Load<GameObject>("QuestSelectScene/Raid/Prefabs/RaidInfoPanel");
		
		Debug.Log(_raidInfoPanels.Count);
		Debug.Log("grid child count:" + raidInfoGrid.transform.childCount);
		
		Transform raidInfoLabels = GameObject.Find("UI Root/Popup/Main").transform.FindChild("RaidInfo");
		GameObject noneLabel = raidInfoLabels.FindChild("NoneData").gameObject;
		
		
		foreach(KeyValuePair<int, RaidInfo> pair in ConnectData.raidInfo){
			_raidInfoPanels[pair.Key] = NGUITools.AddChild(raidInfoGrid, baseObject);
			
			string[] nextHelperIdList = pair.Value.characterMstId.Split(',');
			int attribute = 0;
			int rarity = 0;
			int characterId = 0;
			int limitBreak = 0;
			
			characterId = int.Parse(nextHelperIdList[0]);
			attribute = MasterData.mstCharacter[characterId].Attribute;
			rarity = MasterData.mstCharacter[characterId].Rarity;
			limitBreak = MasterData.mstCharacter[characterId].EventLimitBreakFlag;
			
			_raidInfoPanels[pair.Key].transform.FindChild("Name/Label").GetComponent<UILabel>().text = pair.Value.name;
			_raidInfoPanels[pair.Key].transform.FindChild("Level/Num/Label").GetComponent<UILabel>().text = pair.Value.level.ToString();
			_raidInfoPanels[pair.Key].transform.FindChild("Damage/Num/Label").GetComponent<UILabel>().text = pair.Value.totalDamage.ToString();
			_raidInfoPanels[pair.Key].transform.FindChild("Play/Num/Label").GetComponent<UILabel>().text = pair.Value.attackCount.ToString();
			
			_raidInfoPanels[pair.Key].transform.FindChild("Icon").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON,characterId, true);
			_raidInfoPanels[pair.Key].transform.FindChild("Icon/Base").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE,attribute, rarity, true);
			_raidInfoPanels[pair.Key].transform.FindChild("Icon/Frame").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME,attribute, rarity, true);
			_raidInfoPanels[pair.Key].transform.FindChild("Icon/Rare").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE,limitBreak, rarity, true);
			
			_raidInfoPanels[pair.Key].name = pair.Value.userId.ToString();
			
			// Each panel gets a y equal to minus its index. The UIGrid.Reposition call at the end
			// sets the actual layout.
			_raidInfoPanels[pair.Key].transform.localPosition = new Vector2(0f, generateNum * -1);
			
			generateNum++;
		}
		
		if(generateNum <= 0){
			noneLabel.SetActive(true);
		} else {
			noneLabel.SetActive(false);
		}
		
		Debug.Log("generateNum:" + generateNum);
		
		// Three or more panels get a scroll bar with 150 per panel. With fewer, every
		// UIDragScrollView under the grid is removed so the list cannot be dragged.
		if(2 < generateNum){
			raidInfoWindow.transform.FindChild("ScrollBar").gameObject.SetActive(true);
			CommonScrollBar scrollBar = raidInfoWindow.transform.FindChild("ScrollBar/Bar").GetComponent<CommonScrollBar>();
			scrollBar.setScrollViewPath("UI Root/Popup/Main/RaidInfo/ScrollView");
			scrollBar.settingScrollBar(generateNum * 150, 330.0f );
		} else {
			UIDragScrollView[] dragScrollers = raidInfoGrid.GetComponentsInChildren<UIDragScrollView>();
			foreach(UIDragScrollView script in dragScrollers){
				Destroy(script);
			}
			raidInfoWindow.transform.FindChild("ScrollBar").gameObject.SetActive(false);
		}
		
		// After layout, the scroll view is put back at its origin with a zero clip offset, so the
		// list opens at the top.
		raidInfoGrid.GetComponent<UIGrid>().Reposition();
		scrollZone.transform.localPosition = Vector3.zero;
		scrollZone.GetComponent<UIPanel>().clipOffset = Vector2.zero;
	}

	/// <summary>
	/// Maps a trigger content id to the banner spec that showPartySelect reads.
	/// </summary>
	Dictionary<int, string> _trigerQuestBannerList = new Dictionary<int, string>();
	/// <summary>
	/// Takes a space-separated line whose second token is the id and third token the banner spec.
	/// An empty string is ignored, and a repeated id replaces the earlier spec.
	/// </summary>
	public void setTrigerQuestBannerParam(string paramText) {
		if(string.Empty == paramText){
			return;
		}
		
		string[] list = paramText.Split(' ');
		int id = int.Parse(list[1]);
		string path = list[2];
		
		_trigerQuestBannerList[id] = path;
	}
	
	//ポップアップを消す
	public void close() {
		//なんか追加したので、もしあったら消す
		CommonDialogAnimation anim = transform.FindChild("Main").GetComponent<CommonDialogAnimation>();
		// The animation component added by showPopup is destroyed so the next open adds a fresh
		// one. The raid info panels are then destroyed and every sub-view is hidden.
		if(null != anim){
			Destroy(anim);
		}
		resetRaidInfoPanel();
		transform.FindChild("Main/Base").gameObject.SetActive(false);
		transform.FindChild("Mask").gameObject.SetActive(false);
		transform.FindChild("Main/Difficulty").gameObject.SetActive(false);
		transform.FindChild("Main/Friend").gameObject.SetActive(false);
		transform.FindChild("Main/Party").gameObject.SetActive(false);
		transform.FindChild("Main/ApHeal").gameObject.SetActive(false);
		transform.FindChild("Main/FriendConnectWindow").gameObject.SetActive(false);
		transform.FindChild("Main/RaidBase").gameObject.SetActive(false);
		transform.FindChild("Main/RaidInfo").gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Builds the raid view for selectRaidId from its trnRaidList record and master quest: frame,
	/// name, waves, difficulty banner, cost, weather, terrain, boss art, extra buttons, HP gauge
	/// and text, time limit, and whether the try button can be pressed.
	/// </summary>
	public void showRaidPopup(){
		transform.FindChild("Main/ApHeal").gameObject.SetActive(false);
		//ポップアップを初期化
		GameObject containor = transform.FindChild("Main/RaidBase").gameObject;
		GameObject SelectNormalButton = containor.transform.FindChild("SelectNormalButton").gameObject;
		GameObject SelectNormalButtonCost = containor.transform.FindChild("SelectNormalButton/Cost").gameObject;
		GameObject QuestName = containor.transform.FindChild("QuestName/Label").gameObject;
		GameObject WaveLabel = containor.transform.FindChild("QuestInfo/Wave/WaveLabel").gameObject;
		GameObject GroundSprite = containor.transform.FindChild("QuestInfo/Ground/Ground").gameObject;
		GameObject GroundLabel = containor.transform.FindChild("QuestInfo/Ground/Label").gameObject;
		GameObject WeatherSprite = containor.transform.FindChild("QuestInfo/Weather/Weather").gameObject;
		GameObject WeatherLabel = containor.transform.FindChild("QuestInfo/Weather/Label").gameObject;
		GameObject EnemySprite = containor.transform.FindChild("BossWindow/BossImage").gameObject;
		GameObject BossHpBar = containor.transform.FindChild("BossWindow/BossHpWindow/RaidQuestListObjectMeterLeft").gameObject;
		GameObject BossHpBarMinimum = containor.transform.FindChild("BossWindow/BossHpWindow/RaidQuestListObjectMeterLeft/RaidQuestListObjectMeterCenter").gameObject;
		GameObject BossHpBarMaximum = containor.transform.FindChild("BossWindow/BossHpWindow/RaidQuestListObjectMeterLeft/RaidQuestListObjectMeterRight").gameObject;
		GameObject BossHpNow = containor.transform.FindChild("BossWindow/BossHpNow").gameObject;
		GameObject BossHpNowMax = containor.transform.FindChild("BossWindow/BossHpNow/BossHpMax").gameObject;
		GameObject TryButton = containor.transform.FindChild("TryButton").gameObject;
		GameObject CompleteSprite = containor.transform.FindChild("AnimRoot/RaidComplete").gameObject;
		GameObject PlayerInfoButton = containor.transform.FindChild("PlayerInfoButon").gameObject;
		GameObject FieldGimmikButton = containor.transform.FindChild("FieldGimmick/Button").gameObject;
		GameObject QuestPopupBossSerif = containor.transform.FindChild("Serif").gameObject;

		TrnRaidList raidData = null;

		for(int ii = 0; ii < UserData.trnRaidList.Count; ii ++){
			if(selectRaidId == UserData.trnRaidList[ii].raidId){
				raidData = UserData.trnRaidList[ii];
				break;
			}
		}
		
		MstQuest mstQuest = getSelectRaidQuest();

		    
		// RaidDetailType picks the popup frame, which is set on both the raid base and the main
		// base.
		Sprite spriteMask = null;
		switch((MstQuest.EndContentType)mstQuest.RaidDetailType){
		case MstQuest.EndContentType.None:
			spriteMask = Resources.Load<Sprite>("QuestSelectScene/Raid/Object/raid_popup_win");
			break;
		case MstQuest.EndContentType.FourGods:
		case MstQuest.EndContentType.FormidableEnemy:
			spriteMask = ResourceManager.loadSprite(string.Format("quest/endcontent/quest_popup_{0:0}.png", (int)mstQuest.RaidDetailType));
			break;
		}

		containor.transform.FindChild("Popup").GetComponent<UI2DSprite>().sprite2D = spriteMask;
		transform.FindChild("Main/Base/Popup").GetComponent<UI2DSprite>().sprite2D = spriteMask;

		string[] staminaList = mstQuest.Stamina.Split(',');
		int night = mstQuest.Night;
		int fieldId = mstQuest.FieldId;
		string qName = mstQuest.Name;
		string waveCount = mstQuest.WaveCount.ToString();
		Sprite[] spriteArray = Resources.LoadAll<Sprite>("QuestSelectScene/Popup");
		transform.FindChild("Mask").gameObject.SetActive(true);
		containor.SetActive(true);
		QuestName.GetComponent<UILabel>().text = qName;
		WaveLabel.GetComponent<UILabel>().text = waveCount;
		//難易度表記を出番台で分岐
		Sprite diffIconImage = null;
		int mapId = mstQuest.RaidType;
		switch((MstQuest.EndContentType)mstQuest.RaidDetailType){
		case MstQuest.EndContentType.None:
			if(mapId == 0){
				diffIconImage = ResourceManager.loadSprite(ResourceManager.FileType.RAID_PANEL_2, raidData.difficulty, true);
			}else {
				diffIconImage = ResourceManager.loadSprite(ResourceManager.FileType.RAID_PANEL_2, 4, true);
			}
			break;
		case MstQuest.EndContentType.FourGods:
		case MstQuest.EndContentType.FormidableEnemy:
			diffIconImage = ResourceManager.loadSprite(string.Format("quest/endcontent/quest_banner_{0:0}.png", (int)mstQuest.RaidDetailType));
			break;
		}
		SelectNormalButton.GetComponent<UI2DSprite>().sprite2D = diffIconImage;
		
		// Cost follows the same rule as in showPartySelect, except that the non-friend case
		// indexes Stamina by the raid's own difficulty and shows the raw text. For example,
		// difficulty 2 with "5,10,15" shows 10.
		int diff = raidData.difficulty - 1;
		if(UserData.trnUserBasic.userId != raidData.discoveryUserId && raidData.joinType == 1){
			SelectNormalButtonCost.GetComponent<UILabel>().text = mstQuest.RaidFriendStamina.ToString();
		} else {
			SelectNormalButtonCost.GetComponent<UILabel>().text = staminaList[diff];
		}
		
		//スプライトの設定
		string weatherFileName = string.Empty;
		if(night == 0){
			weatherFileName = "prf_weather_1";
			WeatherLabel.GetComponent<UILabel>().text = "昼";
		}else{
			weatherFileName = "prf_weather_2";
			WeatherLabel.GetComponent<UILabel>().text = "夜";
		}
		WeatherSprite.GetComponent<UI2DSprite>().sprite2D = System.Array.Find<Sprite>(spriteArray, sprite => sprite.name.Equals(weatherFileName));	
		
		GroundSprite.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_TERRAIN_ICON,fieldId + 1, true);
		GroundLabel.GetComponent<UILabel>().text = GameSettings.getFieldName(fieldId);
		GroundSprite.GetComponent<GroundEffectUp>().init(false);
		
		// None and FourGods show a boss sprite sized to its bounds. FormidableEnemy loads an
		// animated unit instead, first destroying any earlier bossUnit so only one stays under
		// BossWindow.
		switch((MstQuest.EndContentType)mstQuest.RaidDetailType){
		case MstQuest.EndContentType.None:
		case MstQuest.EndContentType.FourGods:

			Sprite bossEnemySprite = ResourceManager.loadSprite(ResourceManager.FileType.ENEMY, raidData.resourceId, true);
			EnemySprite.GetComponent<UI2DSprite>().sprite2D = bossEnemySprite;
			EnemySprite.GetComponent<UI2DSprite>().width = (int)bossEnemySprite.bounds.size.x;
			EnemySprite.GetComponent<UI2DSprite>().height = (int)bossEnemySprite.bounds.size.y;
			EnemySprite.GetComponent<UI2DSprite>().depth = 2;
			break;
		case MstQuest.EndContentType.FormidableEnemy:
			Transform bossUnit = containor.transform.FindChild("BossWindow/bossUnit");
			if(null != bossUnit){
				Destroy(bossUnit.gameObject);
			}
			//ボスキャラ初期化
			Action<GameObject> setCharacter = (unitObject) => {
				// The unit arrives through the callback of loadCharacterUnit, and a null unit is
				// ignored.
				if(null != unitObject){
					Transform tr = containor.transform.FindChild("BossWindow");
					float scale = 320;
					
					unitObject.transform.localScale = new Vector3(-1, 1, 1);
					unitObject.transform.localPosition = new Vector3(210f, -184f, 1f);
					
					unitObject.name = "bossUnit";
					
					// After SetParent, the scale and position are set again at 320 times the first
					// values; the unit then goes to layer 14 and loops its wait animation.
					unitObject.transform.SetParent(tr);
					unitObject.transform.localScale = new Vector3(-1, 1, 1) * scale;
					unitObject.transform.localPosition = new Vector3(210f, -184f, 1f) * scale;
					unitObject.layer = 14;
					unitObject.GetComponent<SkeletonAnimation>().loop = true;
					unitObject.GetComponent<SkeletonAnimation>().AnimationName = "wait";
				}
			};
			
			int id = 0;
			int limitBreakCount = 0;
			
			ResourceManager.loadCharacterUnit(this, raidData.characterId, id, limitBreakCount, setCharacter);
			break;
		}
		
		//もし0だったら、会話ボタンを表示する
		if(mstQuest.RaidDetailType == 0){
			// The detail button appears only for RaidDetailType 0.
			PlayerInfoButton.SetActive(true);
			Sprite SpeechButton = ResourceManager.loadSprite(ResourceManager.FileType.RAID_BUTTON_DETAIL, 0, true);
			PlayerInfoButton.GetComponent<UIButton>().normalSprite2D = SpeechButton;
			PlayerInfoButton.GetComponent<UI2DSprite>().MakePixelPerfect();
		} else {
			PlayerInfoButton.SetActive(false);
		}
		
		if(mstQuest.FieldGimmick == 0){
			FieldGimmikButton.transform.parent.gameObject.SetActive(false);
		} else {
			FieldGimmikButton.GetComponent<FieldGimmickButton>().init(mstQuest.FieldGimmick);
		}
		
		//もしメッセージがあれば表示
		if(mstQuest.RaidDetailType == 2){
			// The boss line is shown only for RaidDetailType 2, using the raid record's
			// characterSerif.
			QuestPopupBossSerif.SetActive(true);
			QuestPopupBossSerif.GetComponent<QuestPopupBossSerif>().setSerif(raidData.characterSerif);
		}else {
			QuestPopupBossSerif.SetActive(false);
		}
		
		// The gauge spans 216 units, and hpRateInt is that length times the HP ratio. Below 12,
		// the middle piece is hidden and the bar is scaled by hpRateInt / 12, so 5% HP gives 10
		// and a scale of about 0.833. A currentHp of 0 hides the bar.
		float hpRate = (float)raidData.currentHp / (float)raidData.maxHp;
		int hpRateInt = (int)(216f * hpRate);
		if(raidData.currentHp == 0) {
			BossHpBar.SetActive(false);
		} else {
			BossHpBar.SetActive(true);
		}
		if(12 > hpRateInt){
			//low
			BossHpBarMinimum.SetActive(false);
			BossHpBarMaximum.transform.localPosition = new Vector3(6, 0, 0);
			
			
			hpRate = hpRateInt / 12f;
			
			Debug.Log("rate:" + hpRate);
			
			BossHpBar.transform.localScale = new Vector3(hpRate, 1f, 1f);
		} else {
			//middle
			BossHpBarMinimum.SetActive(true);
			// From 12 up, the length is rounded up to an even number so the middle piece, whose
			// width is length - 12, can be centred using half the gap to 204. For example, 50%
			// gives 108, a middle width of 96, an adjust of 54, the middle at x 51 and the right
			// cap at x 102.
			if( 1 == (hpRateInt % 2)){ //偶数化チェック
				hpRateInt ++;
			}
			
			int barLength = hpRateInt - 12;
			int adjust = (204 - barLength) / 2;
			
			BossHpBarMinimum.GetComponent<UI2DSprite>().width = barLength;
			Vector3 parentPos = BossHpBarMinimum.transform.localPosition;
			BossHpBarMinimum.transform.localPosition = new Vector3(105 - adjust, parentPos.y, parentPos.z);
			
			parentPos = BossHpBarMaximum.transform.localPosition;
			BossHpBarMaximum.transform.localPosition = new Vector3(210 - (adjust * 2), parentPos.y, parentPos.z);
			
			BossHpBar.transform.localScale = new Vector3(1f, 1, 1);
		}

		//hpの文字生成
		string bossHpNow = string.Empty;
		// HP is formatted with thousands separators by taking three digits at a time, and every
		// group after the first is zero-padded. For example, 1234567 becomes 1,234,567 and 1005
		// becomes 1,005.
		int tmp = raidData.currentHp;
		while(true){
			int three = tmp % 1000;
			tmp = tmp / 1000;
			if(0 < tmp){
				bossHpNow = string.Format("{0:000}" + bossHpNow, three);
				bossHpNow = ","+bossHpNow;
			} else {
				bossHpNow = string.Format("{0}" + bossHpNow, three);
				break;
			}
		}
		bossHpNow += "/";

		string bossMaxHpNow = string.Empty;
		tmp = raidData.maxHp;
		while(true){
			int three = tmp % 1000;
			tmp = tmp / 1000;
			if(0 < tmp){
				bossMaxHpNow = string.Format("{0:000}" + bossMaxHpNow, three);
				bossMaxHpNow = ","+bossMaxHpNow;
			} else {
				bossMaxHpNow = string.Format("{0}" + bossMaxHpNow, three);
				break;
			}
		}
		BossHpNow.GetComponent<UILabel>().text = bossHpNow;
		BossHpNowMax.GetComponent<UILabel>().text = bossMaxHpNow;
		
		//制限時間を設定
		m_time = raidData.timeLimit;
		// A finished raid uses a time of 0, which is always before now, so the timer shows 00:00
		// here and on every Update.
		if(raidData.finishedFlg != 0){
			m_time = 0;
		}
		
		drawTimeStringRaid(m_time);

		long now = getNowTime();
		// The try button is disabled and tinted grey at 161/255 per channel when the limit has
		// passed or finishedFlg is 1; otherwise it is enabled and white.
		long resultTime = raidData.timeLimit - now;
		//時間切れか討伐済みかでカラーや押せるかを決定する
		if(resultTime < 0 || (raidData.finishedFlg == 1) ) {
			//挑戦不可
			TryButton.GetComponent<BoxCollider>().enabled = false;
			TryButton.GetComponent<UIButton>().defaultColor = new Color(getColorFloat(161), getColorFloat(161), getColorFloat(161), 1f);
			TryButton.GetComponent<UI2DSprite>().color = new Color(getColorFloat(161), getColorFloat(161), getColorFloat(161), 1f);
		}else{
			//挑戦可能
			TryButton.GetComponent<BoxCollider>().enabled = true;
			TryButton.GetComponent<UIButton>().defaultColor = Color.white;
			TryButton.GetComponent<UI2DSprite>().color = Color.white;
		}
		
		CompleteSprite.SetActive(false);
	}
	//リザルトを出すやつ
	public void showRaidClearPopup(int raidId) {
		// Shows the raid view for raidId in its finished state: the try button is disabled and
		// grey, and the completion animation plays once from the start on layer 9. Clearing this
		// flag lets Update play the stamp sound.
		isRaidCompleteSE = false;
		
		selectRaidId = raidId;
		selectQuestId = 0;
		selectCharaId = 0;
		
		GameObject containor = transform.FindChild("Main/RaidBase").gameObject;
		GameObject TryButton = containor.transform.FindChild("TryButton").gameObject;
		GameObject CompleteSprite = containor.transform.FindChild("AnimRoot/RaidComplete").gameObject;
		
		// showRaidPopup hides CompleteSprite at its end, so it must run before the animation is
		// switched on below.
		showRaidPopup();
		
		TryButton.GetComponent<BoxCollider>().enabled = false;
		TryButton.GetComponent<UI2DSprite>().color = Color.gray;
		
		
		//倒す処理
		string path = string.Format("QuestSelectScene/Raid/Spine/raid_completeSkeletonData");
		CompleteSprite.GetComponent<SkeletonAnimation>().loop = false;
		CompleteSprite.GetComponent<SkeletonAnimation>().Reset();
		CompleteSprite.SetActive(true);
		CompleteSprite.layer = 9;

		//アニメーションのコンポーネントが無い場合には追加
		CommonDialogAnimation anim = transform.FindChild("Main").GetComponent<CommonDialogAnimation>();
		if(null == anim){
			anim = transform.FindChild("Main").gameObject.AddComponent<CommonDialogAnimation>();
		}
		anim.init();
		
		RaidPopup.missionIsFinished(true);
	}
	
	/// <summary>
	/// Formats time minus now as MM:SS and returns true once the time has passed, when it shows
	/// 00:00. Minutes are not capped, so 3725 seconds left gives 62:05. Under ten minutes, the
	/// label is given a fixed orange-red colour.
	/// </summary>
	private bool drawTimeStringRaid(long time) {
		
		string drawTime = string.Empty;
		
		long now = AreaMapPopupControl.getNowTime();
		
		long resultTime = time - now;
		
		bool isOver = false;
		bool isRed = false;
		if(resultTime < 0){
			drawTime = "00:00";
			isOver = true;
		}else{
			long minute = resultTime / 60;
			long second = resultTime % 60;
			
			if(minute < 10){
				drawTime += "0";
				isRed = true;
			}
			drawTime += minute;
			drawTime += ":";
			
			if(second < 10){
				drawTime += "0";
			}
			drawTime += second;
		}

		// Comparing with the last text means the label changes only when the displayed value does,
		// about once a second during the countdown.
		if(m_drawTime != drawTime) {
			m_drawTime = drawTime;
			
			GameObject LeftTime = transform.FindChild("Main/RaidBase/TimeWindow/LimitTime").gameObject;
			LeftTime.GetComponent<UILabel>().text = drawTime;
			
			if(isRed){
				LeftTime.GetComponent<UILabel>().color = new UnityEngine.Color(1f, 0.29019607843137254901960784313725f,0f,1f);
			}
		}
		
		return isOver;
	}
	
	/// <summary>
	/// Converts a 0-255 channel value to Unity's 0-1 range; for example, 161 gives about 0.631.
	/// </summary>
	private float getColorFloat(int color){
		return color / 255.0f;
	}

	/// <summary>
	/// Builds the sprite list passed to RaidQuestListObject.init, twelve entries in this order:
	/// three panel bases, the raid icon, the join icon, home_new from the home atlas, three HP
	/// gauge pieces, then the clear stamp, the failed stamp and the reward icon.
	/// </summary>
	private List<Sprite> getRaidSpriteArray() {

		List<Sprite> tmpSpriteArray = new List<Sprite>();
		
		string headerPath = string.Empty;
		headerPath = "HomeScene/home_obj";
		Sprite[] tmpSpriteArray2 = Resources.LoadAll<Sprite>(headerPath);
		//													add raid panel sprite
		headerPath = "QuestSelectScene/Raid/Object/raid_panel_base01";
		tmpSpriteArray.Add(Resources.Load<Sprite>(headerPath));
		headerPath = "QuestSelectScene/Raid/Object/raid_panel_base02";
		tmpSpriteArray.Add(Resources.Load<Sprite>(headerPath));
		headerPath = "QuestSelectScene/Raid/Object/raid_panel_base03";
		tmpSpriteArray.Add(Resources.Load<Sprite>(headerPath));
		
		//													add raid icon sprite
		tmpSpriteArray.Add(Resources.Load<Sprite>("QuestSelectScene/Raid/Object/raid_icon1"));
		headerPath = "QuestSelectScene/Raid/Object/raid_icon_join";
		tmpSpriteArray.Add(Resources.Load<Sprite>(headerPath));
		tmpSpriteArray.Add(System.Array.Find<Sprite>(tmpSpriteArray2, (sprite) => sprite.name.Equals("home_new")));
		
		headerPath = "QuestSelectScene/Raid/Object/raid_hp_gauge_1";
		tmpSpriteArray.Add(Resources.Load<Sprite>(headerPath));
		headerPath = "QuestSelectScene/Raid/Object/raid_hp_gauge_2";
		tmpSpriteArray.Add(Resources.Load<Sprite>(headerPath));
		headerPath = "QuestSelectScene/Raid/Object/raid_hp_gauge_3";
		tmpSpriteArray.Add(Resources.Load<Sprite>(headerPath));
		
		// clear stamp
		headerPath = "QuestSelectScene/Popup/clear_stamp";
		tmpSpriteArray.Add(Resources.Load<Sprite>(headerPath));
		// failed stamp
		headerPath = "QuestSelectScene/Raid/Object/failed_stamp";
		tmpSpriteArray.Add(Resources.Load<Sprite>(headerPath));
		// reward
		headerPath = "QuestSelectScene/Raid/Object/raid_Rew_icon";
		tmpSpriteArray.Add(Resources.Load<Sprite>(headerPath));
		
		return tmpSpriteArray;
	}
}
