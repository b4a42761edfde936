/*
 * Drives the quest start button. Start builds the leader character id and the rarity list for each
 * party number from the user's decks, and changeActive enables the collider only while the
 * selected party has a leader. When a press is released, OnPress works out the AP cost of the
 * selected quest, raid or character story. It then needs checkStorageDialog and
 * ApCheck.checkApDialog to pass before connectBattleStart posts the quest-start request. OnEnable
 * either swaps in the conditional-entry button or creates the token sent as app_token. The static
 * storage helpers open expansion or sale dialogs and post the expansion request, sharing preview
 * text through two static fields.
 */
using UnityEngine;
using WWWKit;
//using WWWKit.Json;
using System.Collections.Generic;
using System.Linq;


public class QuestGoButton : MonoBehaviour
{
	//--------------------------------------
	//
	//	フィールド
	//----------------------------
    private const int CHARACTER = 1;
    private const int ACCESSORY = 2;
    /// <summary>
    /// Keyed by 1-based party number; a party appears here only if its first deck entry is
    /// non-empty, so ContainsKey is what decides whether the button can be used for that party.
    /// </summary>
    private Dictionary<int,int> leaderIds = new Dictionary<int, int>();    //部隊No、リーダーID
    /// <summary>
    /// Every party number gets a list, even an empty one, and its rarities are added in deck order.
    /// </summary>
    private Dictionary<int,List<int>> _deckRaritys = new Dictionary<int, List<int>>(); //部隊No、編成キャラレアリティリスト
    private bool _onMouse;
    /// <summary>
    /// Regenerated on each OnEnable and sent with the start request, so a fresh value exists for
    /// each time the button is shown.
    /// </summary>
    private string _goBattleToken;
    private int _partyNum;    	// 部隊編成数
	/// <summary>
	/// Reloaded to GameSettings.TAP_COUNT by each accepted press event and decremented once per
	/// Update; OnPress ignores events while it is positive.
	/// </summary>
	private int _onPressCounter;	

    /// <summary>
    /// Static so the lambdas in checkStorageDialog and the success handler in extensionConnet can
    /// read the "before =&gt; after" preview text built when the dialog was opened.
    /// </summary>
    private static string _charaExtensionStr = string.Empty;
    private static string _accessoryExtensionStr = string.Empty;


    //--------------------------------------
	//
	//	メッソド
	//----------------------------
    void Start () {
        _onMouse = false;
        // The loop indexes trnUserDeck by 1 through Count, so decks are expected to be keyed by
        // party numbers starting at 1.
        _partyNum = UserData.trnUserDeck.Count;
        for( int i=1; _partyNum>=i; ++i )
        {
            _deckRaritys[i] = new List<int>();
            string[] deckIds = UserData.trnUserDeck[i].characterIdList.Split(',');
            // Splitting an empty string yields one empty element, so the second test catches an
            // empty party; such a party gets no leaderIds entry and the button stays disabled for
            // it.
            if( 0 ==deckIds.Length || 0 == deckIds[0].Length ) { continue; }
            // The first id in the comma list is taken as the leader whose voice plays at sortie.
            int charaId = int.Parse(deckIds[0]);
            leaderIds[i] = charaId;
            for( int ii=0; deckIds.Length>ii; ++ii )
            {
                // Skips empty pieces from doubled or trailing commas, e.g. "12,,15," still yields
                // 12 and 15.
                if( 0 == deckIds[ii].Length ) { continue; }
                // Deck entries are user-character ids, so each one is mapped to its master id to
                // read the rarity.
                int mstCharaId = UserData.trnUserCharacter[int.Parse(deckIds[ii])].mstId;
                _deckRaritys[i].Add( MasterData.mstCharacter[mstCharaId].Rarity );
            }
        }
        // Runs once here so the collider state matches the selected party before the first Update.
        changeActive();
    }

    void Update () {
        // Checked every frame because the selected party can change at any time from the party
        // scroll.
        changeActive();
		if( 0 < _onPressCounter )
		{
			--_onPressCounter;	
		}
    }

    void OnPress(bool isDown)
    {
		// Both down and up events pass this guard and each accepted event reloads the counter, so
		// a release only counts if it arrives after the counter set by the press has run down.
		if( 0 < _onPressCounter )
		{
			return;
		}
        // ボタンを押した
        _onPressCounter = GameSettings.TAP_COUNT;

        if (isDown)
        {
            // Arms the button; the release only starts the flow if it is still armed, and
            // OnDragOut disarms it.
            _onMouse = true;
        }
        else
        {
            if(_onMouse)
            {
                _onMouse = false;
                //必要APを取得
                int useAp = 0;
                // A zero character id means a map quest or raid whose cost is read from mstQuest;
                // a nonzero one means a character story quest with a single Stamina value in a
                // separate table.
                if( 0 == AreaMapPopupControl.selectCharaId )
                {
                    int selectRaidId = AreaMapPopupControl.selectRaidId;
                    int mapId        = QuestSelectControl.selectMapId;
                    int areaId       = QuestSelectControl.selectAreaId;

                    // For a raid, map and area come from the matching raid list entry; if no entry
                    // matches, useAp stays 0.
                    if (selectRaidId != 0) {
                        for (int raidIndex = 0; raidIndex < UserData.trnRaidList.Count; raidIndex++) {
                            if (selectRaidId == UserData.trnRaidList[raidIndex].raidId) {
                                mapId = UserData.trnRaidList[raidIndex].mstMapId;
                                areaId = UserData.trnRaidList[raidIndex].mstAreaId;
                                string[] raidStamina = MasterData.mstQuest[mapId][areaId][AreaMapPopupControl.selectQuestId].Stamina.Split(',');

                                // A player who did not discover the raid and joins with joinType 1
                                // pays the flat RaidFriendStamina; the discoverer and other join
                                // types pay the per-difficulty cost.
                                if(UserData.trnUserBasic.userId != UserData.trnRaidList[raidIndex].discoveryUserId 
												&& UserData.trnRaidList[raidIndex].joinType == 1)
                                {
                                    useAp = MasterData.mstQuest[mapId][areaId][AreaMapPopupControl.selectQuestId].RaidFriendStamina;
                                }
                                else
                                {
                                    //☆レイド
                                    int difficulty = (int)AreaMapPopupControl.selectDifficulty - 1;
                                    if (difficulty < 0) difficulty = 0;
                                    useAp = int.Parse(raidStamina[difficulty]);
                                }
                                break;
                            }
                        }
                    }
                    else {
                        // Stamina holds one comma-separated cost per difficulty; difficulty value
                        // 1 maps to index 0, e.g. "10,15,20" with difficulty 3 costs 20, and
                        // values below 1 clamp to the first entry.
                        string[] stamina = MasterData.mstQuest[mapId][areaId][AreaMapPopupControl.selectQuestId].Stamina.Split(',');

                        int difficulty = (int)AreaMapPopupControl.selectDifficulty - 1;
                        if (difficulty < 0) difficulty = 0;
                        useAp = int.Parse(stamina[difficulty]);
                    }
                }
                else
                {
                    useAp = MasterData.mstCharacterStoryQuest[AreaMapPopupControl.selectCharaId][AreaMapPopupControl.selectQuestId].Stamina;
                }
                
                //ストレージ容量が足りているかの計算
                bool ret = checkStorageDialog();
                // Each check opens its own dialog when it fails, so returning is enough; storage
                // is checked before AP, and the request is only sent when both pass.
                if( false == ret ){ return; }
                bool isApOk = ApCheck.checkApDialog(useAp, false);
                if ( false == isApOk ){ return; }

                // GO BATTLE：通信開始
                connectBattleStart();
            }
        }
    }

    void OnDragOut()
    {
        _onMouse = false;
    }

    // バトル開始電文のコネクト
    void connectBattleStart()
	{
        // setectPartyId is 0-based while deck numbers are 1-based; activeDeckNo is set before the
        // guard, so it changes even when no request is sent.
        UserData.trnUserBasic.activeDeckNo = QuestPartyScrollControl.setectPartyId + 1;

        // ボタン表示チェック
        if (!leaderIds.ContainsKey(UserData.trnUserBasic.activeDeckNo))
        {
            // 異常時
            return;
        }

        // リーダーキャラクターのボイスを再生
        int leaderId = leaderIds[UserData.trnUserBasic.activeDeckNo];
        // The voice load runs alongside the request, and its callback plays the clip through the
        // SoundManager object found by name.
        int leaderMstId = UserData.trnUserCharacter[leaderId].mstId;
        System.Action<AudioClip> loaded = (AudioClip _voice) => {
            GameObject.Find("SoundManager").GetComponent<SoundManager>().playVoice(_voice);
        };
        ResourceManager.loadVoice(this,ResourceManager.FileTypeVoice.CHARA_VOICE,leaderMstId,100,loaded);

        // 通信
        WWWClient wwwc = new WWWClient(this);

        // Success（通信成功時）
        wwwc.OnSuccess += delegate() {

            // On success the selection is copied into UserData, and for raids map and area are
            // replaced from the raid list, as in OnPress.
            UserData.mapId = QuestSelectControl.selectMapId;
            UserData.areaId = QuestSelectControl.selectAreaId;
            UserData.questId = AreaMapPopupControl.selectQuestId;
            UserData.questCharaId = AreaMapPopupControl.selectCharaId;

            int selectRaidId = AreaMapPopupControl.selectRaidId;
            if ( selectRaidId != 0)
            {
                for(int raidIndex=0; raidIndex < UserData.trnRaidList.Count; raidIndex++)
                {
                    if(selectRaidId == UserData.trnRaidList[raidIndex].raidId)
                    {
                        UserData.mapId = UserData.trnRaidList[raidIndex].mstMapId;
                        UserData.areaId = UserData.trnRaidList[raidIndex].mstAreaId;
                        break;
                    }
                }
            } 

            // Checks run in order: character story first, then quest Type 2, then a positive
            // EventId, otherwise the default; every branch takes advId from the server's
            // StartAdvId.
            int advId, scenarioId;
            SceneStart.advType type;
            // ボス戦イベント
            if (UserData.questCharaId != 0)
            {
                // 出撃
                type = SceneStart.advType.SUB_BATTLE_START;
                scenarioId = UserData.questCharaId;
                advId = ConnectData.StartQuest.MstQuest.StartAdvId;
            }
            else if(MasterData.mstQuest[UserData.mapId][UserData.areaId][UserData.questId].Type == 2)
            {
                // 出撃
                type = SceneStart.advType.MAIN_BATTLE_START;
                scenarioId = UserData.areaId;
                advId = ConnectData.StartQuest.MstQuest.StartAdvId;
            }
            else if (0 < MasterData.mstQuest[UserData.mapId][UserData.areaId][UserData.questId].EventId)
            {
                type = SceneStart.advType.EVENT_BATTLE_START_2;
                scenarioId = MasterData.mstQuest[UserData.mapId][UserData.areaId][UserData.questId].EventId;
                advId = ConnectData.StartQuest.MstQuest.StartAdvId;
            }
            else
            {
                // 出撃（★）
                type = SceneStart.advType.EVENT_BATTLE_START;
                scenarioId = UserData.areaId;
                advId = ConnectData.StartQuest.MstQuest.StartAdvId;
            }

            
            // 通常ストーリー読了確認
            bool isAdvRead = false;
            // advFlg holds comma-terminated "type-scenario-adv" records, e.g. "1-12-40," matches
            // type value 1, scenario 12 and adv 40.
            string strAdv = PlayerPrefs.GetString("advFlg");
            // 一旦分解してチェック
            try {
                string[] advStr = strAdv.Split(','); //分解
                for(int advCnt = 0; advStr.Length > advCnt; advCnt++) {
                    if(string.Empty == advStr[advCnt]) continue;
                    string[] str = advStr[advCnt].Split('-'); //各種ID要素分解
                    // Records that do not split into exactly three parts are skipped rather than
                    // parsed.
                    if(str.Length != 3) continue;
                    if(int.Parse(str[0]) == (int)type && int.Parse(str[1]) == scenarioId && int.Parse(str[2]) == advId) {
                        isAdvRead = true;
                        break;
                    }
                }

                // 終了確認分岐用情報を保管
                bool isShow = false;
                string strShow = PlayerPrefs.GetString("showFlg");
                string[] showStr = strShow.Split(','); //分解
                for(int advCnt = 0; showStr.Length > advCnt; advCnt++) {
                    if(string.Empty == showStr[advCnt]) continue;
                    string[] str = showStr[advCnt].Split('-'); //各種ID要素分解
                    // showFlg records have four parts, map-area-quest-chara; a record with fewer
                    // parts throws here and lands in the catch.
                    if(int.Parse(str[0]) == UserData.mapId && int.Parse(str[1]) == UserData.areaId && int.Parse(str[2]) == UserData.questId && int.Parse(str[3]) == UserData.questCharaId) {
                        isShow = true;
                        break;
                    }
                }
                // 情報なしで情報記録
                if( false == isShow ) { 
                    // Appends the record only once per combination, e.g. map 2, area 5, quest 3,
                    // chara 0 adds "2-5-3-0,".
                    PlayerPrefs.SetString ("showFlg", strShow + UserData.mapId.ToString() + "-" + UserData.areaId.ToString() + "-" + UserData.questId.ToString() + "-" + UserData.questCharaId.ToString() + ","); 
                }
            }
            catch(System.Exception) {
                //エラー時は何もしない
            }

            // 遷移処理
            if( (ConnectData.StartQuest.MstQuest.Story & 1) == 1 &&
                false == isAdvRead )
            {
                // The story plays only when bit 0 of Story is set and this type, scenario and adv
                // combination is not yet in advFlg.
                SceneStart.setAdvData( advId, scenarioId, "LoadingScene", type);
                // The record is saved when the story scene is requested, not after it plays, so
                // the story is not shown again even if it is left early.
                PlayerPrefs.SetString("advFlg", strAdv + ((int)type).ToString() + "-" + scenarioId.ToString() + "-" + advId.ToString() + ",");
                SceneTransitionManager.LoadLevel("StoryScene", false, true, true);
            }
            else
            {
                // Goes straight to LoadingScene, the same target the story scene is given as its
                // next scene.
                SceneTransitionManager.LoadLevel("LoadingScene", false, true, true);
            }
        };

        // NormalError（エラー時）
        wwwc.OnNormalError += delegate(NormalError normalError) {

            CommonDialog.OpenFromText(normalError.ErrorMessage, "閉じる", null);
        };

        // Error（電波の異常時）
        wwwc.OnError += delegate(Error error) {

            // Cancels the client's automatic error handling and shows the shared temporary error
            // text instead.
            error.CancelAutoExecution = true;
            CommonDialog.OpenFromText(WWWClient.ERROR_TEMP_TEXT, "閉じる", null);
        };

        // パラメータのセット
        if (0 != AreaMapPopupControl.selectCharaId)
        {
            // Character story quests send map and area as 0; this also clears the shared
            // QuestSelectControl values that the success handler later copies into UserData.
            QuestSelectControl.selectMapId = 0;
            QuestSelectControl.selectAreaId = 0;
        }
        int partyNo = QuestPartyScrollControl.setectPartyId + 1;
        int mapId = QuestSelectControl.selectMapId;
        int areaId = QuestSelectControl.selectAreaId;

        int selectRaidId = AreaMapPopupControl.selectRaidId;
        // The raid override repeats the one in OnPress; raid_id is sent either way and is 0 when
        // no raid is selected.
        if (selectRaidId != 0)
        {
            for (int raidIndex = 0; raidIndex < UserData.trnRaidList.Count; raidIndex++)
            {
                if (selectRaidId == UserData.trnRaidList[raidIndex].raidId)
                {
                    mapId  = UserData.trnRaidList[raidIndex].mstMapId;
                    areaId = UserData.trnRaidList[raidIndex].mstAreaId; 
                    break;
                }
            }
        }

        int questId = AreaMapPopupControl.selectQuestId;
        int charaId = AreaMapPopupControl.selectCharaId;
        int supporterId = AreaMapPopupControl.selectSupporterId;
        int difficulty = (int)AreaMapPopupControl.selectDifficulty;

        // debug log difficulty
        Debug.Log(difficulty + " = " + AreaMapPopupControl.selectDifficulty);

        // The request parameters are also kept in ConnectData.StartQuestRequest, with the
        // supporter id stored as a string.
        ConnectData.StartQuestRequest = new StartQuestRequest( partyNo, mapId, areaId, questId, charaId, supporterId.ToString(), difficulty );
        wwwc.AddData("pt_no", partyNo.ToString());                                      // 部隊番号
        wwwc.AddData("map_id", mapId.ToString());                          // マップID
        wwwc.AddData("area_id", areaId.ToString());                              // エリアID
        wwwc.AddData("raid_id", selectRaidId.ToString());
        wwwc.AddData("quest_id", questId.ToString());                            // クエストID
        wwwc.AddData("character_id", charaId.ToString());
        // supporter_id is left out of the post when no supporter is selected.
        if (0 != supporterId)
        {
            wwwc.AddData("supporter_id", supporterId.ToString());
        }
        wwwc.AddData("difficulty", difficulty.ToString());
        // Sends the token created in OnEnable.
        wwwc.AddData("app_token", _goBattleToken);

        // 通信
        wwwc.postConnect(GameSettings.ApiType.QuestStart, true);
	}

    void changeActive()
    {
        int partyNo = QuestPartyScrollControl.setectPartyId + 1;
        // The collider changes only when the wanted state differs from the current one, so this
        // does no work on most frames.
        bool nextState = leaderIds.ContainsKey(partyNo);
        if( GetComponent<BoxCollider>().enabled != nextState )
        {
            GetComponent<BoxCollider>().enabled = nextState;
            // Toggling the object off and on runs OnDisable and OnEnable again, so OnEnable
            // re-checks the entry condition and creates a new token.
            gameObject.SetActive(false);
            gameObject.SetActive(true);
        }
    }


    void OnEnable()
    {
        // Only map quests and raids are checked; character story quests always go on to get a
        // token.
        if( 0 == AreaMapPopupControl.selectCharaId )
        {
            int mapId = QuestSelectControl.selectMapId;
            int areaId = QuestSelectControl.selectAreaId;

            int selectRaidId = AreaMapPopupControl.selectRaidId;
            if (selectRaidId != 0)
            {
                for (int raidIndex = 0; raidIndex < UserData.trnRaidList.Count; raidIndex++)
                {
                    if (selectRaidId == UserData.trnRaidList[raidIndex].raidId)
                    {
                        mapId = UserData.trnRaidList[raidIndex].mstMapId;
                        areaId = UserData.trnRaidList[raidIndex].mstAreaId;
                        break;
                    }
                }
            }
            string conditional = MasterData.mstQuest[mapId][areaId][AreaMapPopupControl.selectQuestId].EnterConditional;
            // A non-empty EnterConditional hides this button and shows the sibling
            // SelectConditionalButton, returning before the token is created.
            if( false == string.Empty.Equals(conditional) )
            {
                transform.parent.FindChild("SelectConditionalButton").gameObject.SetActive(true);
                gameObject.SetActive(false);
                return;
            }
        }
        Debug.Log("CREATE TOKEN");
        // The "N" format gives 32 hex digits with no hyphens.
        _goBattleToken = System.Guid.NewGuid().ToString("N"); // セッションID
    }

    /// <summary>
    /// Returns true only when character, accessory and costume counts all fit their storage;
    /// otherwise it opens one dialog for the first overflow found and returns false, and the
    /// player's choice acts later through the lambdas.
    /// </summary>
    public static bool checkStorageDialog()
    {
        System.Action no = () => {
            Debug.Log("NO!!");
        };

        System.Action charaEx = () => {
            
            // Expansion is offered while storage is below the count of mstCharacter entries; it
            // then needs money, otherwise isMoneyEnough opens the purchase flow.
            int charaExtensionLimit = MasterData.mstCharacter.Count;       // ﾌﾚﾝｽﾞの拡張容量
            if (UserData.trnUserBasic.characterStorage < charaExtensionLimit) {
                if( isMoneyEnough() ) {
                    extensionConnet(CHARACTER);
                }
            }
            else {
                CommonDialog.OpenFromText("これ以上拡張する事は出来ません。", "OK", null);
            }
        };

        System.Action accessoryEx = () => {
           
            // The accessory cap comes from commonData, and expansion again needs money.
            int accessoryExtensionLimit = ConnectData.commonData.accessoryStorageCapacity;     // ｱｲﾃﾑの拡張容量
            if (UserData.trnUserBasic.accessoryStorage < accessoryExtensionLimit) {
                if( isMoneyEnough() ) {
                    extensionConnet(ACCESSORY);
                }
            }
            else {
                CommonDialog.OpenFromText("これ以上拡張する事は出来ません。", "OK", null);
            }
        };

        // Keeps the current scene name in PartyData.preScene before loading the sale scene.
        System.Action Sale = () => {
            PartyData.Scene = "EquupSale";
            PartyData.preScene = Application.loadedLevelName;
            SceneTransitionManager.LoadLevel("EquipSaleScene", true, true, true);
            
        };

        // extensionValue and sum are used only for the preview text, e.g. free 3 plus paid 2 shows
        // 5 => 4, and a total of 0 shows 0 => 0 after the clamp.
        int extensionValue = 5;
        int sum = 1;
        int totalMoney = UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney;

        int money = totalMoney - sum;
        if(money < 0){
            money = 0;
        }
        if (UserData.trnUserBasic.characterStorage < UserData.trnUserCharacter.Count)
        {
            string now = UserData.trnUserBasic.characterStorage.ToString();
            string characterAfter = (UserData.trnUserBasic.characterStorage + extensionValue).ToString();
            // For storage 50 the preview reads 50 => 55; it is kept in the static field so the
            // success dialog can show it again.
            _charaExtensionStr = "[fccc00]" + now + "人[-] => [fccc00]" + characterAfter + "人[-]";
            // For example 53 characters with storage 50 reports an overflow of 3.
            int stotageOver = UserData.trnUserCharacter.Count - UserData.trnUserBasic.characterStorage;
            string msg = "フレンズの所持数が、最大所持可能数を[fccc00]" + stotageOver + "[-]人越えているため\n";
            msg += "クエストを開始できません。\n";
            msg += "キラキラを" + sum + "個使用し、キャラクターの\n";
            msg += "最大所持可能数を5人分拡張しますか？\n";
            msg += "キラキラ　[00ff11]" + totalMoney + "[-] => [00ff11]" + money + "[-] \n";
            msg += _charaExtensionStr;
            CommonDialog.OpenFromTextLarge(msg, "いいえ", "はい", no, charaEx);
            return false;
        }
        else if (UserData.trnUserBasic.accessoryStorage < UserData.trnUserAccessory.Count)
        {
            int acoryExtensionLimit = ConnectData.commonData.accessoryStorageCapacity;
            // When accessory storage is already at the cap, a sale move is offered instead of an
            // expansion.
            if (UserData.trnUserBasic.accessoryStorage >= acoryExtensionLimit)
            {
                CommonDialog.OpenFromText("アクセサリの所持数が上限に達しているため\nクエストを開始できません。\n売却に移動しますか？", "いいえ", "はい", no, Sale);
                return false;

            }

            string now = UserData.trnUserBasic.accessoryStorage.ToString();
            string accessoryAfter = (UserData.trnUserBasic.accessoryStorage + extensionValue).ToString();
            _accessoryExtensionStr = "[fccc00]" + now + "個[-] => [fccc00]" + accessoryAfter + "個[-]";
            int stotageOver = UserData.trnUserAccessory.Count - UserData.trnUserBasic.accessoryStorage;
            string msg = "アクセサリの所持数が、最大所持可能数を[fccc00]" + stotageOver + "[-]個越えているため\n";
            msg += "クエストを開始できません。\n";
            msg += "キラキラを" + sum + "個使用し、アクセサリとコスチュームの\n";
            msg += "最大所持可能数を5個分拡張しますか？\n";
            msg += "キラキラ　[00ff11]" + totalMoney + "[-] => [00ff11]" + money + "[-] \n";
            msg += _accessoryExtensionStr;
            CommonDialog.OpenFromTextLarge(msg, "いいえ", "はい", no, accessoryEx);
            return false;
        }
        else if (UserData.trnUserBasic.costumeStorage < UserData.trnUserCostume.Count)
        {
            // Costume overflow uses accessory storage for the cap, the preview and the overflow
            // count, and confirming sends the ACCESSORY expansion type.
            int acoryExtensionLimit = ConnectData.commonData.accessoryStorageCapacity;
            if (UserData.trnUserBasic.accessoryStorage >= acoryExtensionLimit)
            {
                CommonDialog.OpenFromText("コスチュームの所持数が上限に達しているため\nクエストを開始できません。\n売却に移動しますか？", "いいえ", "はい", no, Sale);
                return false;
            }

            string now = UserData.trnUserBasic.accessoryStorage.ToString();
            string costumeAfter = (UserData.trnUserBasic.accessoryStorage + extensionValue).ToString();
            _accessoryExtensionStr = "[fccc00]" + now + "個[-] => [fccc00]" + costumeAfter + "個[-]";
            int stotageOver = UserData.trnUserCostume.Count - UserData.trnUserBasic.accessoryStorage;
            string msg = "コスチュームの所持数が、最大所持可能数を[fccc00]" + stotageOver + "[-]個越えているため\n";
            msg += "クエストを開始できません。\n";
            msg += "キラキラを" + sum + "個使用し、アクセサリとコスチュームの\n";
            msg += "最大所持可能数を5個分拡張しますか？\n";
            msg += "キラキラ　[00ff11]" + totalMoney + "[-] => [00ff11]" + money + "[-] \n";
            msg += _accessoryExtensionStr;
            CommonDialog.OpenFromTextLarge(msg, "いいえ", "はい", no, accessoryEx);
            return false;
        }
        else
        {
            return true;
        }
    }

	/// <summary>
	/// Adds paid and free money; a total of zero or less opens the purchase flow with openProduct
	/// as its callback and returns false.
	/// </summary>
	static bool isMoneyEnough()
	{
		int money = UserData.trnUserBasic.payMoney + UserData.trnUserBasic.freeMoney;
		if( 0 >= money ) {
			GameSettings.OpenPurchase(openProduct);
			return false;
		} else {
			return true;
		}
	}

	//ショップを開く時の処理
	static void openProduct()
	{
        // Depending on a global flag, one of two charging window paths is checked; GameObject.Find
        // returns only active objects, so an open window stops a second open.
        if (ConnectData.REVIEW == ConnectData.reviewFlg) {
            if (null != GameObject.Find("ChargingRoot/ChargingWindow")) return;
        }
        else {
            if( null!= GameObject.Find("ChargingRoot/ChargingWindow_new") ) return;
        }
		SoundSwitchManager.playSE(SoundManager.SE.DONE);
		connectProductList();

	}

	//課金の商品リスト表示
	static void connectProductList()
	{

		// A static method has no instance of its own, so the QuestSelectControl at this path hosts
		// the WWWClient.
		MonoBehaviour mb = GameObject.Find("UI Root/Map/Objects").GetComponent<QuestSelectControl>();
		WWWClient wwwc = new WWWClient(mb);

		wwwc.OnSuccess += delegate() {
            // A null product list shows the loaded end-of-sale text instead of the window.
            if (null == ConnectData.shopProductList) {
                string errorMsg = ResourceManager.loadSenarioScript("shop/shop_ui/product_end.txt");
                CommonDialog.OpenFromTextLarge(errorMsg, "OK", null);
                return;
            }
            // The same flag as in openProduct chooses which charging window is activated.
            if (ConnectData.REVIEW == ConnectData.reviewFlg) {
                GameObject.Find("ChargingRoot").transform.FindChild("ChargingWindow").gameObject.SetActive(true);
            }
            else {
                GameObject.Find("ChargingRoot").transform.FindChild("ChargingWindow_new").gameObject.SetActive(true);
            }
				
		};

		// Both error handlers are empty, so a failed product list request shows nothing.
		wwwc.OnNormalError += delegate(NormalError normalError) {
			
		};

		wwwc.OnError += delegate(Error error) {
			
		};

        wwwc.postConnect(GameSettings.ApiType.ShopProductList, true);
	}

	static void extensionConnet(int type)
	{

		// Uses the same host component as connectProductList.
		MonoBehaviour mb = GameObject.Find("UI Root/Map/Objects").GetComponent<QuestSelectControl>();
		WWWClient wwwc = new WWWClient(mb);

		wwwc.OnSuccess += delegate() {

            // Money has changed after an expansion, so the AP recovery buttons are reinitialised
            // first.
            updateApRecovery();

            string msg = string.Empty;

			// Any type other than the two constants closes without a message.
			switch(type) {
			case CHARACTER:
				msg = "拡張を行いました。\n\n" + _charaExtensionStr;
				CommonDialog.OpenFromText(msg, "OK", null);
				break;
			case ACCESSORY:
				msg = "拡張を行いました。\n\n" + _accessoryExtensionStr;
				CommonDialog.OpenFromText(msg, "OK", null);
				break;
			default:
				break;
			}
		};

		wwwc.OnNormalError += delegate(NormalError normalError) {
			CommonDialog.OpenFromText(normalError.ErrorMessage, "OK", null);
		};

		wwwc.OnError += delegate(Error error) {
			CommonDialog.OpenFromText(WWWKit.WWWClient.ERROR_TEMP_TEXT, "OK", null);
		};

		// type is CHARACTER or ACCESSORY, as passed by the lambdas in checkStorageDialog.
		wwwc.AddData("type", type.ToString());
        wwwc.postConnect(GameSettings.ApiType.ShopBoxExtension, true);
	}

    private static void updateApRecovery() {
        //金額情報を更新
        var root = GameObject.Find("UI Root");
        var trFriend = root.transform.FindChild("Popup/Main/ApHeal/ScrollView");
        // Nothing happens when the AP heal scroll view is not in the scene.
        if (null != trFriend) {
            var mstFriend = MasterData.mstItem;
            foreach (var ite in mstFriend) {
                var id = ite.Key;
                switch (mstFriend[id].ItemType) {
                    case 2://ｔｙｐｅ=2:回復
                    case 10://ｔｙｐｅ=10:回復
                    case 12://ｔｙｐｅ=12:回復 ap,jp回復
                        {
                            // Items with sortNo 0 are skipped; others look up a child such as
                            // "Panel7/Button" for id 7 and reinitialise it if present.
                            if (0 == mstFriend[id].sortNo) continue;
                            var tr = trFriend.FindChild(string.Format("Panel{0:0}/Button", id));
                            if (null != tr) {
                                tr.GetComponent<ApRecoveryButton>().init(id);
                            }
                        }
                        break;
                }
            }
        }
    }
	
}
