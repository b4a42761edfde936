/*
 * Gates the quest start button on the quest's entry conditions. OnEnable resolves the map and area
 * (a selected raid supplies its own), then either hands over to the sibling SelectNormalButton or
 * loads the conditions and a new request token; Start records each deck's leader. Every frame
 * changeActive re-checks the currently selected party through chackActhive and greys or restores
 * the UIButton. A release on an inactive button shows the condition message and best time. On an
 * active one it checks storage and AP, plays the leader's voice and posts the quest start request,
 * whose success handler picks the story or loading scene.
 */
using UnityEngine;
using System.Collections.Generic;
using static ConnectData;
using WWWKit;

public class QuestGoConditionalButton : MonoBehaviour {
	/// <summary>
	/// Set on press down and cleared on drag out; a release only acts while it is still set.
	/// </summary>
	private bool _onMouse;
	/// <summary>
	/// New GUID made in each OnEnable and sent as app_token.
	/// </summary>
	private string _goBattleToken;
	
	private int _partyNum;
	
	/// <summary>
	/// Deck number to the user character id in its first slot. Decks with an empty first slot get
	/// no entry, which later checks treat as having no leader.
	/// </summary>
	private Dictionary<int, int> leaderIds = new Dictionary<int, int>();
	private Dictionary<int, List<int>> _deckRaritys = new Dictionary<int, List<int>>();
	
	/// <summary>
	/// Entry conditions: each outer entry is an AND group of OR alternatives, and each alternative
	/// is a list with its ConditionalType at item 0 and its parameters after it.
	/// </summary>
	private List<List<List<int>>> _enterConditionals;
	
	/// <summary>
	/// Frames during which press events are ignored; counted down in Update.
	/// </summary>
	private int _onPressCounter;
	
	/// <summary>
	/// False sends a release to the information dialog instead of the quest start.
	/// </summary>
	private bool _active;
	
	/** 初期化 */
	private void Start() {
		_onMouse = false;
		_active = true;
		
		// 編成情報を配列に格納
		_partyNum = UserData.trnUserDeck.Count;
		// Decks are numbered 1 through Count, matching the +1 applied to the zero-based party
		// scroll index.
		for (int i = 1; i <= _partyNum; i++) {
			_deckRaritys[i] = new List<int>();			
			string[] userCharaIds = UserData.trnUserDeck[i].characterIdList.Split(',');
			
			// キャラ指定がない場合スルー
			if (userCharaIds.Length == 0 || userCharaIds[0].Length == 0) continue;
			
			int leaderId = int.Parse(userCharaIds[0]);
			leaderIds[i] = leaderId;
			
			for (int j = 0; j < userCharaIds.Length; j++) {
				if (userCharaIds[j].Length == 0) continue;
				
				int trnCharaMstId = UserData.trnUserCharacter[int.Parse(userCharaIds[j])].mstId; // user character master id
				_deckRaritys[i].Add(MasterData.mstCharacter[trnCharaMstId].Rarity);
			}
		} // for部終わり

		// Unity runs OnEnable before Start, so the conditions are already loaded for this first
		// check.
		changeActive();
	}

	private void Update () {
		// Rechecked every frame because the selected party can change while the button is shown.
		changeActive();
		
		// 送り解除カウンタ
		if (_onPressCounter > 0) {
			_onPressCounter--;
		}
	}

	private void OnPress (bool isDown) {
		// 送り解除中は処理しない
		if (_onPressCounter > 0) {
			return;
		}
		// Press down also sets the lockout, so a release within TAP_COUNT frames is ignored and
		// _onMouse stays set.
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_onMouse = true;
		}else if (_onMouse) {
			_onMouse = false;
			connectBattleStart();
		}
	}
	
	private void OnDragOut() {
		_onMouse = false;
	}
	
	private void connectBattleStart () {
		int selectPartyId = QuestPartyScrollControl.setectPartyId + 1;
		
		// リーダー未設定
		if (!leaderIds.ContainsKey(selectPartyId)) {
			return;
		}
		
		// Conditions not met: show the condition text, plus the best time for timed non-raid
		// quests, in an OK dialog.
		if (!_active) {
			int tmpMapId = QuestSelectControl.selectMapId;
			int tmpAreaId = QuestSelectControl.selectAreaId;
			int raidId = AreaMapPopupControl.selectRaidId;
			// A selected raid replaces map and area with those of its trnRaidList entry; with no
			// match the selection values stay.
			if (raidId != 0) {
				for(int i = 0; i < UserData.trnRaidList.Count; ++i){
					if(raidId == UserData.trnRaidList[i].raidId) {
						tmpMapId = UserData.trnRaidList[i].mstMapId;
						tmpAreaId = UserData.trnRaidList[i].mstAreaId;
						break;
					}
				}
			}
			
			string text = string.Empty;
			if (_enterConditionals != null) {
				text = MasterData.mstQuest[tmpMapId][tmpAreaId][AreaMapPopupControl.selectQuestId].getEnterConditionalBadMessage();
			}
			int limitTime = MasterData.mstQuest[tmpMapId][tmpAreaId][AreaMapPopupControl.selectQuestId].LimitTime;
			if (limitTime > 0 && raidId == 0) {
				// 現在のベスト
				if (text.Length > 0) {
					text += "\n";
				}
				text += "最高記録  ";
				
				int bestTime = BattleTimeSaveManager.getTime(tmpMapId, tmpAreaId, AreaMapPopupControl.selectQuestId, (int)AreaMapPopupControl.selectDifficulty);
				if (BattleTimeSaveManager.DEFAULT_TIME == bestTime) {
					text += "-:--.--";
				} else {
					// Stored times are in milliseconds. Example: 754320 becomes 75432 hundredths,
					// giving 12 minutes, 754%60 = 34 seconds and 32 hundredths, shown as 12:34.32.
					bestTime = bestTime / 10;
					int minute = bestTime / 6000;
					int second = (bestTime / 100) % 60;
					int hundredth = bestTime % 100;
					text += string.Format("{0}:{1:00}.{2:00}", minute, second, hundredth);
				}
			}
			
			CommonDialog.OpenFromText(
				text,
				"OK",
				null
			);
			return;
		}else {
			// スタミナ消費数を算出
			int stamina = 0;
			// selectCharaId 0 means a normal or raid quest; otherwise the character story quest
			// table gives the cost.
			if (AreaMapPopupControl.selectCharaId == 0) {
				int raidId = AreaMapPopupControl.selectRaidId;
				int tmpMapId = QuestSelectControl.selectMapId;
				int tmpAreaId = QuestSelectControl.selectAreaId;
				if (raidId != 0) {
					for(int i = 0; i < UserData.trnRaidList.Count; ++i){
						if(raidId == UserData.trnRaidList[i].raidId) {
							tmpMapId = UserData.trnRaidList[i].mstMapId;
							tmpAreaId = UserData.trnRaidList[i].mstAreaId;
							string[] _stamina = MasterData.mstQuest[tmpMapId][tmpAreaId][AreaMapPopupControl.selectQuestId].Stamina.Split(',');
							// Joining someone else's raid with joinType 1 costs RaidFriendStamina.
							// A raid id that matches no entry leaves stamina at 0.
							if (UserData.trnUserBasic.userId != UserData.trnRaidList[i].discoveryUserId && UserData.trnRaidList[i].joinType == 1) {
								// 救援フレンド
								stamina = MasterData.mstQuest[tmpMapId][tmpAreaId][AreaMapPopupControl.selectQuestId].RaidFriendStamina;
							}else {
								// Stamina is a comma list indexed by difficulty minus one, clamped
								// at 0: "10,15,20" at difficulty 3 gives 20.
								int diff = (int)AreaMapPopupControl.selectDifficulty - 1;   // 配列番号に変換(つまり-1)
								if (diff < 0) diff = 0;
								stamina = int.Parse(_stamina[diff]);
							}
							break;
						}
					}
					
				}else {
					string[] _stamina = MasterData.mstQuest[tmpMapId][tmpAreaId][AreaMapPopupControl.selectQuestId].Stamina.Split(',');
					int diff = (int)AreaMapPopupControl.selectDifficulty - 1;   // 配列番号に変換(つまり-1)
					if (diff < 0) diff = 0;
					stamina = int.Parse(_stamina[diff]);
				}
				
			}else {
				stamina = MasterData.mstCharacterStoryQuest[AreaMapPopupControl.selectCharaId][AreaMapPopupControl.selectQuestId].Stamina;
			}
			
			// 所持アイテムストレージチェック
			bool returnFlg = true;
			// AP is only checked once storage passes; either failure ends here and no request is
			// sent.
			if (!QuestGoButton.checkStorageDialog()) {
				returnFlg = false;
			}else {
				if (!ApCheck.checkApDialog(stamina, false)) {
					returnFlg = false;
				}
			}
			
			if (!returnFlg) {
				return;
			}
			
			// The chosen deck becomes the active deck, and its leader's voice is loaded and
			// played.
			UserData.trnUserBasic.activeDeckNo = selectPartyId;
			int leaderId = leaderIds[UserData.trnUserBasic.activeDeckNo];
			int mstCharaId = UserData.trnUserCharacter[leaderId].mstId;
			System.Action<AudioClip> callback = (AudioClip _voice) => {
				SoundManager sM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
				sM.playVoice(_voice);
			};
			ResourceManager.loadVoice(this, ResourceManager.FileTypeVoice.CHARA_VOICE, mstCharaId, 100, callback);

			// 通信開始
			WWWKit.WWWClient conn = new WWWKit.WWWClient(this);
			// Runs when the response arrives and reads the selection statics as they are then,
			// including the zeroed map and area of character quests.
			conn.OnSuccess += () => {
				UserData.mapId = QuestSelectControl.selectMapId;
				UserData.areaId = QuestSelectControl.selectAreaId;
				UserData.questId = AreaMapPopupControl.selectQuestId;
				UserData.questCharaId = AreaMapPopupControl.selectCharaId;

				int raidId = AreaMapPopupControl.selectRaidId;
				if (raidId != 0) {
					for(int i = 0; i < UserData.trnRaidList.Count; ++i){
						if(raidId == UserData.trnRaidList[i].raidId) {
							UserData.mapId = UserData.trnRaidList[i].mstMapId;
							UserData.areaId = UserData.trnRaidList[i].mstAreaId;
							break;
						}
					}
				}
				
				// ストーリー再生の有無を確認
				int advType, advId;
				SceneStart.advType advPlace;
				// The story key depends on the quest kind. A character quest uses the character
				// id, quest Type 2 uses the area id, a positive EventId uses the event id, and any
				// other quest uses the area id. advId is always StartAdvId.
				if (UserData.questCharaId != 0) {
					advPlace = SceneStart.advType.SUB_BATTLE_START;
					advType = UserData.questCharaId;
					advId = StartQuest.MstQuest.StartAdvId;
				}else if (MasterData.mstQuest[UserData.mapId][UserData.areaId][UserData.questId].Type == 2) {
					advPlace = SceneStart.advType.MAIN_BATTLE_START;
					advType = UserData.areaId;
					advId = StartQuest.MstQuest.StartAdvId;
				}else if (0 < MasterData.mstQuest[UserData.mapId][UserData.areaId][UserData.questId].EventId) {
					advPlace = SceneStart.advType.EVENT_BATTLE_START_2;
					advType = MasterData.mstQuest[UserData.mapId][UserData.areaId][UserData.questId].EventId;
					advId = StartQuest.MstQuest.StartAdvId;
				}else {
					advPlace = SceneStart.advType.EVENT_BATTLE_START;
					advType = UserData.areaId;
					advId = StartQuest.MstQuest.StartAdvId;
				}
				
				bool isStart = false;
				// advFlg holds comma-terminated place-type-id entries such as 2-5-101. A match
				// means this story was already played, and entries that do not split into three
				// parts are skipped.
				string flg = PlayerPrefs.GetString("advFlg");
				string[] playedAdv = flg.Split(',');
				for (int i = 0; i < playedAdv.Length; ++i) {
					if (string.Empty == playedAdv[i]) continue;
					string[] temp = playedAdv[i].Split('-');
					if (temp.Length != 3) continue;
					
					if (int.Parse(temp[0]) == (int)advPlace && int.Parse(temp[1]) == advType && int.Parse(temp[2]) == advId) {
						isStart = true;
						break;
					}
				}
				
				// Bit 0 of Story requests a pre-battle story. An unplayed one is recorded and
				// shown in StoryScene, which is told to continue to LoadingScene.
				if ((StartQuest.MstQuest.Story & 1) == 1 && !isStart) {
					SceneStart.setAdvData(advId, advType, "LoadingScene", advPlace);
					PlayerPrefs.SetString("advFlg", flg + ((int)advPlace).ToString() + "-" + advType.ToString() + "-" + advId.ToString() + ",");

					SceneTransitionManager.LoadLevel("StoryScene", false, true, true);
				}else {
					SceneTransitionManager.LoadLevel("LoadingScene", false, true, true);
				}
			};
			
			conn.OnNormalError += (NormalError normalError) => {
			CommonDialog.OpenFromText(
				normalError.ErrorMessage,
				"閉じる",
				null
				);
			};
			conn.OnError += (Error error) =>  {
				error.CancelAutoExecution = true;
				
				CommonDialog.OpenFromText(
					WWWKit.WWWClient.ERROR_TEMP_TEXT,
				"閉じる",
				null
				);
			};
			
			// Character quests send map and area 0.
			if(AreaMapPopupControl.selectCharaId != 0){
				QuestSelectControl.selectMapId = 0;
				QuestSelectControl.selectAreaId = 0;
			}
			
			#region 画面上の最終チェック
			
			// Request values are reread from the current selection with the same raid override;
			// raid_id is sent even when it is 0.
			int grp = QuestPartyScrollControl.setectPartyId + 1;
			int mapId = QuestSelectControl.selectMapId;
			int areaId = QuestSelectControl.selectAreaId;
			
			int raidId2 = AreaMapPopupControl.selectRaidId;
			if (raidId2 != 0) {
				for (int i = 0; i < UserData.trnRaidList.Count; ++i) {
					if (raidId2 == UserData.trnRaidList[i].raidId) {
						mapId = UserData.trnRaidList[i].mstMapId;
						areaId = UserData.trnRaidList[i].mstAreaId;
						break;
					}
				}
			}
			
			int questId = AreaMapPopupControl.selectQuestId;
			int charaId = AreaMapPopupControl.selectCharaId;
			int supportId = AreaMapPopupControl.selectSupporterId;
			int difficulty = (int)AreaMapPopupControl.selectDifficulty;
			Debug.Log(difficulty + " = " + AreaMapPopupControl.selectDifficulty);
			
			ConnectData.StartQuestRequest = new StartQuestRequest(grp, mapId, areaId, questId, charaId, supportId.ToString(), difficulty);
			conn.AddData("pt_no", grp.ToString());
			conn.AddData("map_id", mapId.ToString());
			conn.AddData("area_id", areaId.ToString());
			conn.AddData("raid_id", raidId2.ToString());
			conn.AddData("quest_id", questId.ToString());
			conn.AddData("character_id", charaId.ToString());
			// supporter_id is only sent when a supporter is chosen.
			if (supportId != 0) {
				conn.AddData("supporter_id", supportId.ToString());
			}
			conn.AddData("difficulty", difficulty.ToString());
			conn.AddData("app_token", _goBattleToken);
			
			conn.postConnect(GameSettings.ApiType.QuestStart, true);
			#endregion
		}
	}
	
	/** 最終確認を行う */
	private bool chackActhive() {
		// Each member scores 1 for met, 0 for failed or -1 for left to the deck-wide checks after
		// the loop. Some types return false at once instead of failing just one alternative. A
		// missing leader also sets _active to false.
		int selectPartyId = QuestPartyScrollControl.setectPartyId + 1;
		
		// リーダー未設定
		_active = leaderIds.ContainsKey(selectPartyId);
		if (!leaderIds.ContainsKey(selectPartyId)) {
			return false;
		}
		
		List<int> andSettled = new List<int>();				 
		
		// checkCost is the cap from the last Rarity_TotalCost entry met; totalCost gains the
		// member's rarity at every such entry.
		int checkCost = 0;
		
		// クリア条件で使う奴の宣言
		int totalCost = 0;
		
		// パーティのグループ判定用ハッシュ人数
		Dictionary<int,int> groupNumHash = new Dictionary<int, int>();
		
		// パーティのグループ判定用やつがどこから来たのかのハッシュ 
		Dictionary<int, int> groupNumHashToArrayIndexHash = new Dictionary<int, int>();
		
		// 条件の配列番号と対象Idのハッシュ
		Dictionary<int, int> conditionalHash = new Dictionary<int, int>();

		// charaArrayは編成編成画像上の配列
		string[] charaArray = UserData.trnUserDeck[selectPartyId].characterIdList.Split(',');
		if (charaArray.Length == 0 || charaArray[0].Length == 0) {
			return false;
		}

		// 編成の配列作る宣言
		for (int i = 0; i < charaArray.Length; i++) {
			// Empty slots count toward nothing.
			if (charaArray[i].Equals(string.Empty)) {
				andSettled.Add(-1);
				continue;
			}
			
			// 編成画面上の配列に入ったユーザキャラクターのマスターIDを出す
			int trnCharaMstId = UserData.trnUserCharacter[int.Parse(charaArray[i])].mstId;
			// マスターIDを使ってmstCharacterからデータの取り出し
			MstCharacter getMstParty = MasterData.mstCharacter[trnCharaMstId];
			
			
			//_ 確認用の配列を作る前段階。
			List<int> orSettled = new List<int>();				
			
			for(int ai = 0; ai < _enterConditionals.Count; ai++){
				Debug.Log("and:" + ai);
				List<int> andConditionals = new List<int>();
				for (int oi = 0; oi < _enterConditionals[ai].Count; oi++) {
					Debug.Log("or:" + oi);
					int orCheck = 0;
					switch ((ConditionalType)_enterConditionals[ai][oi][0]) {
					case ConditionalType.Rarity_Scope:
						// Parameters 1 and 2 are an inclusive rarity range.
						if (_enterConditionals[ai][oi][1] > getMstParty.Rarity || _enterConditionals[ai][oi][2] < getMstParty.Rarity) {
							return false;
						}
						orCheck = 1;
						break;
					case ConditionalType.Rarity_TotalCost:
						totalCost += getMstParty.Rarity;
						checkCost = _enterConditionals[ai][oi][1];
						orCheck = -1;
						break;
					case ConditionalType.Group:
						if (_enterConditionals[ai][oi][1] == getMstParty.GroupId) {
							orCheck = 1;
						}
						break;
					case ConditionalType.Attribute:
						if (_enterConditionals[ai][oi][1] != getMstParty.Attribute) {
							return false;
						}
						orCheck = 1;
						break;
					case ConditionalType.Nocturnal:
						if (_enterConditionals[ai][oi][1] != getMstParty.Nocturnal) {
							return false;
						}
						orCheck = 1;
						break;
					case ConditionalType.GoodField:
						// A specific virtue of Type 2 passes the field condition whatever
						// GoodField is.
						bool isVirtue = false;
						for (int ji = getMstParty.specificVirtue.Count, cc = 0; cc < ji; cc++) {
							SpecificVirtue inVirtue = getMstParty.specificVirtue[cc];
							if (MasterData.mstSpecificVirtue.ContainsKey(inVirtue.MstSpecificVirtueId)) {
								MstSpecificVirtue tempMstSp = MasterData.mstSpecificVirtue[inVirtue.MstSpecificVirtueId];
								if (tempMstSp.Type == 2) {
									isVirtue = true;
									break;
								}
							}
						}
						
						if (!isVirtue && _enterConditionals[ai][oi][1] != getMstParty.GoodField) {
							return false;
						}
						orCheck = 1;
						break;
					case ConditionalType.GroupNum:
						// groupNumHash holds how many more members each group id needs, starting
						// from parameter 2 when the id is first seen. groupNumHashToArrayIndexHash
						// records the AND group where that id first appeared.
						int checkGroup = _enterConditionals[ai][oi][1];
						
						if (!groupNumHash.ContainsKey(checkGroup)) {
							// ---- n組みすでに存在しない場合 ----
							groupNumHash[checkGroup] = _enterConditionals[ai][oi][2];
							groupNumHashToArrayIndexHash[checkGroup] = ai;
						}
						if (_enterConditionals[ai][oi][1] == getMstParty.GroupId) {
							groupNumHash[checkGroup] -= 1;
						}
						orCheck = -1;
						break;
					case ConditionalType.RecallNum:
						orCheck = -1;
						break;
					case ConditionalType.Friends_Id:
						// conditionalHash maps an AND group to the master id filling it, or -1
						// while none does. The first listed member not held by another group
						// claims it. Example: group 0 lists A and B, group 1 lists A, and the deck
						// is A then B. A claims group 0 and B is not in group 1, so the deck
						// fails.
						if (!conditionalHash.ContainsKey(ai)) {
							conditionalHash[ai] = -1;
						}
						
						//キャラ指定条件用分岐
						if (conditionalHash[ai] == -1) {
							List<int> friendsConditional = _enterConditionals[ai][oi];
							for(int ki = 1; ki < friendsConditional.Count; ki++){
								if (trnCharaMstId == friendsConditional[ki]) {
									bool isAlready = false;
							
									foreach (int alreadyId in conditionalHash.Values) {
										if (trnCharaMstId == alreadyId) {
											isAlready = true;
											break;
										}
									}
							
									if (!isAlready) {
										conditionalHash[ai] = trnCharaMstId;
									}
								}
							}
							
						}
						orCheck = -1;
						break;
					case ConditionalType.Friends_Only:
						List<int> currentConditional = _enterConditionals[ai][oi];
						orCheck = 0;
						// Every member must be one of the listed ids.
						for(int ki = 1; ki < currentConditional.Count; ki++){
							if (trnCharaMstId == currentConditional[ki]) {
								orCheck = 1;
								break;
							}
						}
						
						//キャラ指定条件用分岐
						if (orCheck == 0) {
							return false;
						}
						break;
					}
					
					// and条件内or条件結果を返す
					andConditionals.Add(orCheck);
				}
				// OR fold: 1 if any alternative is 1, else 0 if any is 0, else -1; for example
				// -1,0 gives 0.
				int andCheck = -1;
					
				//orで検証
				for (int ei = 0; ei < andConditionals.Count; ei++) {
					Debug.Log("orList[orCheck]:" + andConditionals[ei]);
					if (andConditionals[ei] == 1) {
						andCheck = 1;
						break;
					}else if (andConditionals[ei] == 0) {
						andCheck = 0;
					}
				} // for部終わり
				orSettled.Add(andCheck);
			}
			
			
			// AND fold across groups: 0 if any is 0, else 1 if any is 1, else -1.
			int nextCheck = -1;
						
			for(int ei = 0; ei < orSettled.Count; ei++){
				Debug.Log("andList[orCheck]:" + orSettled[ei]);
				if (orSettled[ei] == 1) {
					nextCheck = 1;
				}else if (orSettled[ei] == 0) {
					nextCheck = 0;
					break;
				}
			}				
			
			// ２次元目格納処理
			andSettled.Add(nextCheck);
		
		} // for部終わり
		
		for (int i = 0; i < andSettled.Count; i++) {
			if (andSettled[i] == 0) {
				Debug.Log("キャラのチェック");
				return false;
			}
		}
		
		// 必要キャラのチェック
		foreach (int neccharaCheck in conditionalHash.Values) {
			if (neccharaCheck == -1) {
				Debug.Log("指定キャラがパーティにいるか");
				return false;
			}
		}
		
		// An AND group passes when any of its group ids needs 0 more. Example: ids 5 needing 2 and
		// 7 needing 1, with one group-7 member in the deck, pass.
		Dictionary<int, int> groupNumHashCheck = new Dictionary<int, int>();
		
		foreach(int groupNumCheck in groupNumHashToArrayIndexHash.Keys){
			int arrayNum = groupNumHashToArrayIndexHash[groupNumCheck];
			
			if (!groupNumHashCheck.ContainsKey(arrayNum)) {
				groupNumHashCheck[arrayNum] = -1;
			}
			
			if (groupNumHashCheck[arrayNum] != 1) {
				if (0 >= groupNumHash[groupNumCheck]) {
					groupNumHashCheck[arrayNum] = 1;
				}else {
					groupNumHashCheck[arrayNum] = 0;
				}	
			}	
		}
		
		
		foreach(int groupNumCheck in groupNumHashCheck.Values){
			if (groupNumCheck != 1) {
				Debug.Log("グループ人数指定");
				return false;
			}
		}
		
		// コストのチェック
		if (1 <= checkCost && checkCost < totalCost) {
			Debug.Log("コストチェック");
			Debug.Log("checkCost:" + checkCost);
			Debug.Log("totalCost:" + totalCost);
			return false;
		}
		
		// 条件をすべて満たしている場合
		return true;
	}

	
	/** 最終確認を行う */
	private void changeActive() {
		// 最終確認用関数
		
		if (_enterConditionals == null) {
			return;
		}
		
		// No conditions, or a first alternative without parameters, leaves the button unchanged.
		if (_enterConditionals.Count == 0 || _enterConditionals[0].Count == 0 || _enterConditionals[0][0].Count <= 1) {
			return;
		}
		
		_active = chackActhive();
		
		// Only a state change touches components. The collider stays on so an inactive button
		// still shows its reason dialog.
		if (GetComponent<UIButton>().enabled != _active) {
			GetComponent<BoxCollider>().enabled = true;
			if (_active) {
				GetComponent<UIButton>().enabled = true;
				GetComponent<UIButton>().defaultColor = new Color(1f, 1f, 1f);
			}else {
				GetComponent<UIButton>().enabled = false;
				GetComponent<UIButton>().defaultColor =  GetComponent<UIButton>().disabledColor;		
			}
			
			// 状態をリセット
			gameObject.SetActive(false);
			gameObject.SetActive(true);
		}
	}
	
	/** 表示時の処理 */
	private void OnEnable() {
		// クエストの条件情報取得
		int tmpMapId = QuestSelectControl.selectMapId; // マップID
		int tmpAreaId = QuestSelectControl.selectAreaId;  // エリアID 
		
		int raidId = AreaMapPopupControl.selectRaidId;       
		if (raidId != 0) {
			for(int i = 0; i < UserData.trnRaidList.Count; ++i){
				if(raidId == UserData.trnRaidList[i].raidId) {
					tmpMapId = UserData.trnRaidList[i].mstMapId;
					tmpAreaId = UserData.trnRaidList[i].mstAreaId;
					break;
				}
			}
		}
		
		// キャラ育成Quest
		if(AreaMapPopupControl.selectCharaId != 0){
			// Character quests, and quests with an empty condition string, use the sibling
			// SelectNormalButton instead and load no conditions.
			transform.parent.FindChild("SelectNormalButton").gameObject.SetActive(true);
			gameObject.SetActive(false);
			return;
		}
		
		// enterConditional取得
		string enterCondition = MasterData.mstQuest[tmpMapId][tmpAreaId][AreaMapPopupControl.selectQuestId].EnterConditional;

		// enterConditional情報なし時　ポップアップ無し
		if (string.Empty.Equals(enterCondition)) {
			transform.parent.FindChild("SelectNormalButton").gameObject.SetActive(true);
			gameObject.SetActive(false);
			return;
		}
		
		Debug.Log("CREATE TOKEN 2");
		_goBattleToken = System.Guid.NewGuid().ToString("N");
		
		_enterConditionals = MasterData.mstQuest[tmpMapId][tmpAreaId][AreaMapPopupControl.selectQuestId].getEnterConditionals();
	}
}
