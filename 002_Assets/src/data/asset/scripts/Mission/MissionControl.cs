/*
 * Sets up the mission screen. On Start, Refresh posts the mission progress request for the current
 * event. On success, MissionReceiveCompleted either sends the player home when
 * UserData.missionData is empty or fills the info, icon, background and reward images before
 * handing off to MissionPanelControl. Failed requests show a retry dialog, and after five retries
 * the only choice is the title scene. The panel control's OnComplete points back at Refresh, so
 * finishing the whole mission reloads progress from the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WWWKit;

public class MissionControl : MonoBehaviour {

    const int PANEL_MAX = 9;
    const int PANEL_POS_X = -178;
    const int PANEL_POS_Y = 148;
    const int PANEL_RANGE_X = 178;
    const int PANEL_RANGE_Y = 148;

    enum Difficulty {
        EASY = 1,
        NORMAL,
        HARD,
        EXPERT,
    }

    /// <summary>
    /// パネルコントール
    /// </summary>
    MissionPanelControl _panelControl;

    /// <summary>
    /// Counts consecutive failed progress requests; OpenErrorDialog raises it and a successful
    /// response resets it to zero.
    /// </summary>
    private int _retryCount;

    void Awake () {
        // Cached in Awake so it is ready before Start runs Refresh.
        _panelControl = transform.FindChild("Panels").GetComponent<MissionPanelControl>();
    }

    // Use this for initialization
	void Start () {
        Refresh();
	}

    private void Refresh() {
        // Cleared before each request, so data from an earlier load cannot pass the null check in
        // MissionReceiveCompleted.
        UserData.missionData = null;
        var wwwClient = new WWWClient (this);
        var eventId = 0;
        // Scans every master event. The last entry in iteration order with a positive Id wins, and
        // eventId stays 0 when none has one.
        IDictionary events = MasterData.mstEvent;
        foreach (DictionaryEntry entry in events) {
            string key = entry.Key.ToString();
            if (MasterData.mstEvent[int.Parse(key)].Id > 0) {
                eventId = MasterData.mstEvent[int.Parse(key)].Id;
            }
        }
        Debug.Log("eventID : " + eventId);

        wwwClient.AddData("event_id", eventId.ToString());
        wwwClient.OnSuccess += MissionReceiveCompleted;
        // All three failure kinds fade in the screen and open the retry-or-title dialog; the error
        // and failure handlers also set CancelAutoExecution on the error object.
        wwwClient.OnNormalError += (normalError) => {
            SceneTransitionManager.startFadeOut();
            OpenErrorDialog();
        };
        wwwClient.OnError += (error) => {
            error.CancelAutoExecution = true;
            SceneTransitionManager.startFadeOut();
            OpenErrorDialog();
        };
        wwwClient.OnFailure += (error) => {
            error.CancelAutoExecution = true;
            SceneTransitionManager.startFadeOut();
            OpenErrorDialog();
        };
        wwwClient.postConnect(GameSettings.ApiType.MissionProgress, true);
    }

    private void OpenErrorDialog() {
        // Example: failures 1 to 5 offer a retry that calls Refresh again, and failure 6 offers
        // only a return to TitleScene. Only a successful response resets the count.
        _retryCount ++;
        if (_retryCount <= 5) {
            CommonDialog.OpenFromText(WWWClient.ERROR_TEMP_TEXT, "リトライ", Refresh);
        } else {
            CommonDialog.OpenFromText(WWWClient.ERROR_BACK_TITLE_TEXT, "OK", backTitle);
        }
    }

    private void backTitle() {
        SceneTransitionManager.LoadLevel("TitleScene");
    }

    private void MissionReceiveCompleted() {
        _retryCount = 0;
        MissionData missionData = UserData.missionData;
        // A success with no mission data posts the Home API when the dialog is closed and loads
        // HomeScene only after that call succeeds.
        if (missionData == null) {
            Debug.LogWarning("Mission Data is NULL!!!");
            string msg = "ミッションが存在しません。\nホームへ戻ります。";
            CommonDialog.OpenFromText(msg, "OK", () => {
                var wwwClient = new WWWClient(this);
                wwwClient.OnSuccess += () => {
                    SceneTransitionManager.LoadLevel("HomeScene");
                };
                wwwClient.postConnect(GameSettings.ApiType.Home);
            });
            return ;
        }
        this.Init();
    }

    private void Init() {
        MissionData missionData = UserData.missionData;
        // Init relies on missionData being non-null, which MissionReceiveCompleted checks before
        // calling it.
        gameObject.transform.FindChild("Info").gameObject.SetActive(true);

        //ミッション報酬背景
        var rewardSpriteBackground = ResourceManager.loadSprite(ResourceManager.FileType.MISSION_REWARD_PANEL , missionData.eventId , missionData.level , true);
        gameObject.transform.FindChild("Info").GetComponent<UI2DSprite>().sprite2D = rewardSpriteBackground;

        Sprite backgroundSprite = null;

        // The icon and the panel background keep their current sprite when loading returns null,
        // while the info sprite above is assigned even when null.
        backgroundSprite = ResourceManager.loadSprite(ResourceManager.FileType.MISSION_LIST, missionData.eventId, missionData.level, true);
        UI2DSprite backgroundImage = gameObject.transform.FindChild("Icon").GetComponent<UI2DSprite>();
        if (backgroundSprite != null) {
            backgroundImage.sprite2D = backgroundSprite;
        }

        /// パネル背景を読み込み
        UI2DSprite charaPanelSprite = gameObject.transform.FindChild("Panels/Bg").GetComponent<UI2DSprite>();
        // Unlike the other images, this background is keyed by mission id rather than level.
        var charaSprite = ResourceManager.loadSprite(ResourceManager.FileType.MISSION_BG , missionData.eventId, missionData.id, true);
        if (charaSprite != null) {
            charaPanelSprite.sprite2D = charaSprite;
        }

        /// 報酬画像を読み込み
        GameObject rewardObj;
        // A reward object left by an earlier Init, since Refresh can run again after completion,
        // is destroyed before a new one is built.
        if (gameObject.transform.FindChild("Panels/Bg/rewardObject")) {
            rewardObj = gameObject.transform.FindChild("Panels/Bg/rewardObject").gameObject;
            Destroy(rewardObj);
        }

        // The new object is parented under Panels/Bg and sized only when a reward sprite loads;
        // otherwise it stays at the scene root with no sprite.
        rewardObj = new GameObject();
        rewardObj.AddComponent<UI2DSprite> ();
        UI2DSprite rewardSprite = rewardObj.GetComponent<UI2DSprite> ();
        rewardObj.name = "rewardObject";
        var rewardFile = ResourceManager.loadSprite(ResourceManager.FileType.MISSION_REWARD, missionData.eventId, missionData.level, true);
        if (rewardFile != null) {
            rewardSprite.sprite2D = rewardFile;

            rewardSprite.transform.parent = gameObject.transform.FindChild("Panels/Bg");
            rewardSprite.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            rewardSprite.width = 540;
            rewardSprite.height = 450;
            Vector3 pos = rewardSprite.transform.localPosition;
            pos.x = 0f;
            pos.y = 0f;
            rewardSprite.transform.localPosition = pos;

            rewardSprite.depth = 2;
        }

        // Set before the panel Init so that the final reward dialog's OK button reloads progress
        // through Refresh.
        _panelControl.OnComplete = this.Refresh;
        _panelControl.Init();
        // The fade starts only after all images and panels have been set up.
        SceneTransitionManager.startFadeOut();
    }
}
