/*
 * Runs the startup flow after the title screen. A login request posts identifiers stored in
 * PlayerPrefs, and on success it either continues to tutorial and home routing or, when an
 * item-restore flag is stored, creates the purchase-handling objects instead. Routing first makes
 * sure a device token has been posted once, then either records a tutorial step or requests home
 * data. After the home response, an unfinished tutorial is sent by stage to a scene or to a fixed
 * quest start. A finished one caches each party member's character assets one at a time and then
 * loads HomeScene. Each request's success callback starts the next step, so the flow is a chain of
 * callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Login : MonoBehaviour {
    /// <summary>
    /// Master ID that the QuestTutorial_2 stage looks for among owned characters' mstId values.
    /// </summary>
    private const int SERVAL_MST_ID = 10;

    /// <summary>
    /// Holds the latest request client. login, mypage and connectTutorialBattle each replace it
    /// with a new instance, while progressConnect and connectDeviceToken use locals.
    /// </summary>
    private WWWKit.WWWClient _connect;

    void Start() {
    }

    /// <summary>
    /// ログイン通信(ボタン押下用)
    /// </summary>
    public void connectLogin() {
        login();
    }

    /// <summary>
    /// チュートリアル処理(ボタン押下用)
    /// </summary>
    public void connectMypage() {
        tutorialBridge();
    }

    // ログイン通信
    private void login() {
        // A fresh client per call means a retry through connectLogin registers its handlers on a
        // new object instead of adding them again to the old one.
        _connect = new WWWKit.WWWClient(this);
        _connect.OnSuccess += () => {
            // The flag defaults to 0 when it was never saved, which leads to tutorialBridge. Any
            // other value skips routing and creates the purchase control plus two prefabs from
            // Resources, renamed so they lose Unity's "(Clone)" suffix.
            int itemRestoreFlag = PlayerPrefs.GetInt("ItemRestoreFlag", 0);
            if(itemRestoreFlag == 0) {
                tutorialBridge();
            } else {
                new GameObject("PurchaseControl").AddComponent<ConnectPurchase>();
                GameObject storeEvents = Instantiate(Resources.Load<GameObject>("Purchase/StoreEvents")) as GameObject;
                storeEvents.name = "StoreEvents";
                GameObject coreEvents = Instantiate(Resources.Load<GameObject>("Purchase/CoreEvents")) as GameObject;
                coreEvents.name = "CoreEvents";
            }
        };
        // Both normal errors and errors show the same fixed text and return to TitleScene unless
        // it is already loaded.
        _connect.OnNormalError += (normalError) => {
            Action buttonCallback = () => {
                // タイトルへ戻る
                if(Application.loadedLevelName.Equals("TitleScene") == false) {
                    SceneTransitionManager.LoadLevel("TitleScene", true, true, true);
                }
            };
            CommonDialog.OpenFromText(WWWKit.WWWClient.ERROR_TEMP_TEXT, "閉じる", buttonCallback);
        };
        _connect.OnError += (error) => {
            error.CancelAutoExecution = true;
            Action buttonCallback = () => {
                // タイトルへ戻る
                if(Application.loadedLevelName.Equals("TitleScene") == false) {
                    SceneTransitionManager.LoadLevel("TitleScene", true, true, true);
                }
            };
            CommonDialog.OpenFromText(WWWKit.WWWClient.ERROR_TEMP_TEXT, "閉じる", buttonCallback);
        };
        // The OK button restarts the whole login, so repeated failures cycle dialog and request
        // until one succeeds.
        _connect.OnFailure += (error) => {
            // エラーポップアップを表示しない
            error.CancelAutoExecution = true;

            Action buttonCallback = () => {
                // ログイン通信へ戻る
                connectLogin();
            };
            CommonDialog.OpenFromText("ログインに失敗しました。\n再度通信を行います。", "OK", buttonCallback);
        };
        // Both identifiers are read from PlayerPrefs and posted unchanged as uuid and app_uuid.
        string uuid = PlayerPrefs.GetString("uuid");
        string appUuid = PlayerPrefs.GetString("appUuid");
        _connect.AddData("uuid", uuid);
        _connect.AddData("app_uuid", appUuid);
        _connect.postConnect(GameSettings.ApiType.Login, false);
    }

    // チュートリアルに対するホームへの処理切り分け用
    private void tutorialBridge() {
        // トークン送信チェック(成功時にロード及び通信が走る)
        if(connectDeviceToken() == false) {
            // A false result means the token request was just sent, and its success handler calls
            // tutorialBridge again; returning here keeps the routing from running twice.
            return;
        }

        // With DebugTutorial.TutorialFlag set, an unfinished tutorial re-sends its stored stage.
        // Without it, the stage is set to TutorialEnd, which skips the tutorial. Either progress
        // request ends in mypage.
        if(DebugTutorial.TutorialFlag) {
            if(isTutorial()) {
                progressConnect(UserData.trnUserBasic.tutorialProgress);
            } else {
                mypage();
            }
        } else {
            if(isTutorial()) {
                progressConnect(TutorialData.TutorialEnd);
            } else {
                mypage();
            }
        }
    }

    // マイページ通信
    private void mypage() {
        _connect = new WWWKit.WWWClient(this);
        // isTutorial is checked again after the home response, so the stage set by progressConnect
        // decides between stage routing and caching from party slot 0.
        _connect.OnSuccess += () => {
            if(isTutorial()) {
                progressBridge(UserData.trnUserBasic.tutorialProgress);
            } else {
                // キャラアセットをキャッシュ
                homeLoadUnit(0);
            }
        };
        _connect.postConnect(GameSettings.ApiType.Home, false);
    }

    // チュートリアル進捗通信
    public void progressConnect(int progressNo) {
        // The local stage is set before the request is sent, so mypage's later check sees the new
        // value. For example, progressConnect(TutorialEnd) makes isTutorial false, and mypage then
        // goes to homeLoadUnit. No error handlers are attached here.
        UserData.trnUserBasic.tutorialProgress = progressNo;
        WWWKit.WWWClient _progress = new WWWKit.WWWClient(this);
        _progress.OnSuccess += () => {
            mypage();
        };
        _progress.AddData("tutorial_step", progressNo.ToString());
        _progress.postConnect(GameSettings.ApiType.ProgressUpdate, false);
    }

    // ホームに入る前の切り分け(フレンズ図鑑の時点から処理が別れる時対策)
    private void progressBridge(int progress) {
        // Stages not listed here do nothing, so no scene is loaded. A progressConnect call here
        // leads back through mypage and is dispatched again under the new stage.
        switch(progress) {
            case (int)TutorialData.TutorialProgress.QuestTutorial:
                // Owning any accessory moves the stage to 200; otherwise the tutorial battle
                // starts.
                if(0 < UserData.trnUserAccessory.Count) {
                    progressConnect(200);
                } else {
                    connectTutorialBattle();
                }
                break;
            case (int)TutorialData.TutorialProgress.ScoutTutorial:
                TutorialManager.tutorialPanelGenerate("HomeScene");
                SceneTransitionManager.LoadLevel("HomeScene", true, true, true);
                break;
            case (int)TutorialData.TutorialProgress.PartyTutorial:
                TutorialManager.tutorialPanelGenerate("HomeScene");
                SceneTransitionManager.LoadLevel("HomeScene", true, true, true);
                break;
            case (int)TutorialData.TutorialProgress.QuestTutorial_2:
                // Every owned character is scanned. Each one whose mstId matches starts its own
                // action: stage 500 if its limitBreakCount is above zero, otherwise HomeScene. If
                // none match, nothing happens.
                foreach(KeyValuePair<int, TrnUserCharacter> userChara in UserData.trnUserCharacter) {
                    if(userChara.Value.mstId == SERVAL_MST_ID) {
                        if(0 < userChara.Value.limitBreakCount) {
                            progressConnect(500);
                        } else {
                            TutorialManager.tutorialPanelGenerate("HomeScene");
                            SceneTransitionManager.LoadLevel("HomeScene", true, true, true);
                        }
                    }
                }
                break;
            case (int)TutorialData.TutorialProgress.BuildupTutorial:
                TutorialManager.tutorialPanelGenerate("HomeScene");
                SceneTransitionManager.LoadLevel("HomeScene", true, true, true);
                break;
            case (int)TutorialData.TutorialProgress.PresentBoxTutorial:
                TutorialManager.tutorialPanelGenerate("HomeScene");
                SceneTransitionManager.LoadLevel("HomeScene", true, true, true);
                break;
        }
    }

    // サーバルちゃんを入手しボスに挑む以外のチュートリアル戦闘
    private void connectTutorialBattle() {
        _connect = new WWWKit.WWWClient(this);
        // The tutorial battle values and story data are set before StoryScene loads.
        _connect.OnSuccess += () => {
            // 戦闘にチュートリアル専用の値をセットする
            BattleManager.setTutorialParam(0, 1);
            // ストーリーシーンへ遷移する
            TutorialManager.tutorialPanelGenerate("StoryScene");
            SceneStart.setAdvData(1, 0, "LoadingScene", SceneStart.advType.SAMPLE_PROLOGUE);
            SceneTransitionManager.LoadLevel("StoryScene", true, true, true);
        };
        // Normal errors show the server message with no follow-up. A failure retries through
        // mypage, which fetches home data again and dispatches by stage, reaching this method
        // again while the same conditions hold.
        _connect.OnNormalError += (normalError) => {
            CommonDialog.OpenFromText(normalError.ErrorMessage, "はい", null);
        };
        _connect.OnFailure += (error) => {
            // エラーポップアップを表示しない
            error.CancelAutoExecution = true;
            
            Action buttonCallback = () => {
                // マイページへ戻る
                mypage();
            };
            CommonDialog.OpenFromText("通信に失敗しました。\n再度通信を行います。", "OK", buttonCallback);
        };
        // A new token is made for each quest start; the "N" format gives 32 hex digits without
        // hyphens.
        string strAppToken = Guid.NewGuid().ToString("N");
        _connect.AddData("pt_no", "1");
        _connect.AddData("map_id", "1");
        _connect.AddData("area_id", "1");
        _connect.AddData("raid_id", "0");
        _connect.AddData("quest_id", "10000");
        _connect.AddData("character_id", "0");
        // These selection statics and the StartQuestRequest hold the same map, area, raid and
        // quest values as the posted fields, so a change to one has to be matched in the others.
        AreaMapPopupControl.selectRaidId = 0;
        QuestSelectControl.selectMapId = 1;
        QuestSelectControl.selectAreaId = 1;
        AreaMapPopupControl.selectQuestId = 10000;
        _connect.AddData("difficulty", "1");
        _connect.AddData("app_token", strAppToken);
        ConnectData.StartQuestRequest = new StartQuestRequest(1, 1, 1, 10000, 0, string.Empty, 1);
        _connect.postConnect(GameSettings.ApiType.QuestStart, false);
    }

    // チュートリアル途中かどうか
    private bool isTutorial() {
        // Any stage other than TutorialEnd counts as still in the tutorial.
        if(TutorialData.TutorialEnd != UserData.trnUserBasic.tutorialProgress) {
            return true;
        }
        return false;
    }

	// サーバーへ送信するデバイストークン
	// 1：送信済み 0：未送信
	private bool connectDeviceToken() {
		// 1度送信していたら送らない
		string isSentToken = PlayerPrefs.GetString("connectDeviceToken", "0");
		// The stored string "1" means the token was already sent, so no request is made.
		if(isSentToken == "1") {
			Debug.Log("トークンを送信済み");
			return true;
		}
		
		WWWKit.WWWClient connect = new WWWKit.WWWClient(this);
		connect = new WWWKit.WWWClient(this);
		// Once "1" is stored, the repeated tutorialBridge call passes this check and continues
		// routing.
		connect.OnSuccess += () => {
			PlayerPrefs.SetString("connectDeviceToken", "1");
			tutorialBridge();
		};
		// The retry goes through tutorialBridge, and since the flag is still "0" the token request
		// is sent again.
		connect.OnNormalError += (normalError) => {
			Action buttonCallback = () => {
				// トークン送信から再開する
				tutorialBridge();
			};
			CommonDialog.OpenFromText(normalError.ErrorMessage, "OK", buttonCallback);
		};
		connect.AddData("token", GameSettings.DeviceToken);
		connect.postConnect(GameSettings.ApiType.PostDeviceToken, true);
		
		// False tells tutorialBridge that a request is in flight and that routing will resume from
		// its callback.
		return false;
	}
	
	// キャラクターアセットのキャッシュ
	private void homeLoadUnit(int index) {
		// 現在のトップページのキャラクター ID を取る
		int activeDeckNo = UserData.trnUserBasic.activeDeckNo;
		// The active deck's character list is split on commas, one entry per slot. For "12,,34":
		// index 0 loads 12, index 1 is empty and skipped, index 2 loads 34, and index 3 loads
		// HomeScene.
		string[] BasePartyIdList = UserData.trnUserDeck[activeDeckNo].characterIdList.Split(',');
		// Ends the recursion once every slot has been handled; this is the only path here that
		// loads HomeScene for a finished tutorial.
		if(BasePartyIdList.Length <= index) {
			SceneTransitionManager.LoadLevel("HomeScene", true, true, true);
			return;
		}
		if(string.Empty == BasePartyIdList[index]) {
			homeLoadUnit(index + 1);
			return;
		}

		// Entries that are not empty must parse as integers and be keys in trnUserCharacter.
		int PartyBaseId = int.Parse(BasePartyIdList[index]);
		int mstId = UserData.trnUserCharacter[PartyBaseId].mstId;
		int cosId = UserData.trnUserCharacter[PartyBaseId].equipCostumeId;
		int cosMstId = 0;
		int cosColorId = 0;
		// A costume ID of 0 means no costume, so the costume master and color stay 0.
		if(0 != cosId) {
			cosMstId = UserData.trnUserCostume[cosId].mstId;
			cosColorId = UserData.trnUserCostume[cosId].color;
		}
		initUnit(mstId, cosMstId, cosColorId, index);
	}
	
	// 引数を渡してキャラクターのロードを開始
	private void initUnit(int id, int cosId, int cosColorId, int index) {
		// The next slot starts only when the load reports back, so character loads run one after
		// another; the loaded object itself is not used.
		Action<GameObject> cache = (unitObject) => {
			homeLoadUnit(index + 1);
		};
		ResourceManager.loadCharacterCache(this, id, cosId, cosColorId, cache);
	}
}
