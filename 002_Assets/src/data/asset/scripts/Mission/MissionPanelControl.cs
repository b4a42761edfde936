/*
 * Coordinates the child mission panels. Init collects the panels named 1 to MISSION_NUM,
 * initializes each, sets the shared background and banner, and moves every panel to INIT. If the
 * parent mission's status is already 2 the panels are hidden and setup stops; otherwise a
 * coroutine leads into ReceiveReward. ReceiveReward starts one achieved panel at a time, and each
 * panel's reward dialog calls it again. Once every child is at status 2 it requests the
 * whole-mission reward, plays the completion animation and shows a final dialog whose OK runs
 * OnComplete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WWWKit;

public class MissionPanelControl : MonoBehaviour {

    /// <summary>
    /// Set by MissionControl before Init and called by the final reward dialog's OK button.
    /// </summary>
    public System.Action OnComplete;
    /// <summary>
    /// 管理するパネル
    /// </summary>
    private Dictionary<int, MissionPanel> _panels = new Dictionary<int, MissionPanel>();

    public void Init() {
        // Children must be named "1" to "9"; if one is missing, FindChild returns null and the
        // GetComponent call throws.
        for (int i = 1; i <= MissionSettings.MISSION_NUM; i ++) {
            var missionPanel = transform.FindChild(i.ToString()).GetComponent<MissionPanel>();
            // Assigning by index replaces entries, so running Init again after a Refresh reuses
            // the same keys without adding duplicates.
            _panels[i] = missionPanel;
            _panels[i].Init();
        }

        var completedPanel = GameObject.Find("UI Root/Bg").transform.FindChild("MissionComplete").gameObject;
        // The completion view is hidden on each Init, so a reload starts from the panel view.
        completedPanel.SetActive(false);

        Debug.Log("eventId" + UserData.missionData.eventId);
        Debug.Log("ミッションID" + UserData.missionData.id);
        Debug.Log("名前 " + UserData.missionData.name);

        /// 背景画像を設定
        var backgroundImage = GameObject.Find("UI Root/Bg").transform.FindChild("PanelBg").GetComponent<UI2DSprite>();
        // Both images are keyed by event id and mission level.
        backgroundImage.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MISSION_BG , UserData.missionData.eventId, UserData.missionData.level, true);
        backgroundImage.depth = 0;

        /// バナー画像を設定
        var iconImage = GameObject.Find("UI Root/Bg").transform.FindChild("Icon").GetComponent<UI2DSprite>();
        iconImage.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MISSION_LIST , UserData.missionData.eventId, UserData.missionData.level, true);

        foreach (var pair in _panels) {
            var obj = pair.Value.gameObject;
            obj.SetActive(true);
        }

        foreach (var pair in _panels) {
            var panel = pair.Value;
            // INIT makes each panel's Update report INIT_COMPLETED one frame later.
            panel._curtState = MissionPanel.State.INIT;
        }

        var missionData = UserData.missionData;
        // Parent status 2 ends setup with all panels hidden, and no reward handling runs.
        if (missionData.status == 2) {
            foreach (var pair in _panels) {
                var obj = pair.Value.gameObject;
                obj.SetActive(false);
            }
            return ;
        }

        StartCoroutine(WaitInitCompleted());
    }

    /// <summary>
    /// 子ミッション全ての初期化待ち
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitInitCompleted () {
        // Yields one frame before handing over to ReceiveReward.
        while(true) { 
            yield return null;
            foreach (var pair in _panels) {
                var panel = pair.Value;
                if (panel._curtState != MissionPanel.State.INIT_COMPLETED) {
                    continue;
                }
            }
            break;
        }
        this.ReceiveReward();
    }

    /// <summary>
    /// 報酬受け取り制御
    /// </summary>
    private void ReceiveReward() {
        // Only one achieved panel is started per call; that panel's dialog OK calls this method
        // again to look for the next.
        var panel = GetPanelAlreadyAchived();
        if (panel != null) {
            panel.OnReceiveRewardCallBack = this.ReceiveReward;
            panel._curtState = MissionPanel.State.PLAY_ANIMATION;
            return ;
        }
        // Reached only when no panel is at status 1. If every panel is at 2 the whole-mission
        // reward is requested, and in every case the buttons are then set from each panel's
        // status.
        if(isMissionCompleted()) {
            Debug.Log("コンプリート");
            ReceiveCompleteReward();
        }
        foreach (var pair in _panels) {
            var childPanel = pair.Value;
            childPanel.SwitchButton();
        }
    }

    private void ReceiveCompleteReward () {
        var missionData = UserData.missionData;
        // Sends the parent mission id to the same reward API, with the same type as a single child
        // reward.
        var id = missionData.id;
        WWWClient wwwClient = new WWWClient (this);
        wwwClient.OnSuccess += delegate {
            // The completion sequence starts only after the server accepts the request.
            StartCoroutine(OnPostReceiveCompleteReward());
        };
        wwwClient.AddData("type", MissionPanel.CONNECT_MISSION_TYPE);
        wwwClient.AddData("mission_id" , id.ToString());
        wwwClient.postConnect(GameSettings.ApiType.MissionReward , true);
    }

    private IEnumerator OnPostReceiveCompleteReward() {
        // Panels are hidden so the completion animation and reward view stand alone.
        foreach (var pair in _panels) {
            var obj = pair.Value.gameObject;
            obj.SetActive(false);
        }

        // Waits for the animation's Complete event before playing the voice and showing the
        // reward.
        yield return StartCoroutine(PlayCompleteAnimation());
        SoundSwitchManager.playVoicePut("8000_0070");

        var missionData = UserData.missionData;
        var complete = GameObject.Find("UI Root/Bg").transform.FindChild("MissionComplete").gameObject;
        complete.SetActive(true);

        Sprite charaSprite = null;

        /// 報酬画像を表示
        complete.transform.FindChild("Character").gameObject.SetActive(false);
        complete.transform.FindChild("Other").gameObject.SetActive(false);

        // Reward type 1 shows a character image looked up by rewardTypeValue. Any other type shows
        // the mission reward image sized to its sprite rect, e.g. a 300 by 200 sprite gives a 300
        // by 200 widget; this branch needs the sprite to load.
        switch(missionData.rewardType) {
        /// キャラクターの場合の処理
            case 1:
                charaSprite = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ADV_PRF, missionData.rewardTypeValue, 1, true);
                complete.transform.FindChild("Character").gameObject.SetActive(true);
                complete.transform.FindChild("Character").GetComponent<UI2DSprite>().sprite2D = charaSprite;
            break;
        default:
                charaSprite = ResourceManager.loadSprite(ResourceManager.FileType.MISSION_REWARD, UserData.missionData.eventId, missionData.level, true);
                complete.transform.FindChild("Other").gameObject.SetActive(true);
                complete.transform.FindChild("Other").GetComponent<UI2DSprite>().sprite2D = charaSprite;
                complete.transform.FindChild("Other").GetComponent<UI2DSprite>().width = (int)charaSprite.rect.width;
                complete.transform.FindChild("Other").GetComponent<UI2DSprite>().height = (int)charaSprite.rect.height;
                complete.transform.FindChild("Other").transform.localPosition = new Vector3(0f, 35f, 0f);
                break;
        }

        /// 背面の帯画像を設定
        complete.transform.FindChild("Info").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MISSION_OBI , UserData.missionData.eventId, missionData.level, true);

        // The two-second pause keeps the reward view up before the dialog opens.
        yield return new WaitForSeconds(2f);

        /// 報酬受け取りダイアログ表示
        string msg = string.Format("すべてのミッションを達成しました！\n報酬として{0}を\nプレゼントボックスに送りました！", UserData.missionData.rewardItemName);
        // When MissionControl has set OnComplete, OK runs Refresh and reloads mission progress.
        CommonDialog.OpenFromText(msg, "OK", OnComplete);
    }

    /// <summary>
    /// すべてのミッション完了演出
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayCompleteAnimation () {
        // The Complete handler clears this flag, and the loop below checks it once per frame until
        // the animation ends.
        bool isPlaying = true;
        SkeletonAnimation anime = this.transform.FindChild("CompleteAnimation").GetComponent<SkeletonAnimation>();
        anime.enabled = true;
        anime.renderer.enabled = true;
        anime.AnimationName = "complete";
        anime.Reset();
        anime.loop = false;
        anime.renderer.sortingOrder = -1;
        anime.state.Complete += (state, trackIndex, loopCount) => {
            isPlaying = false;
        };

        while (true) {
            if (isPlaying == false) break;
            yield return null;
        }
    }

    /// <summary>
    /// 達成済のパネル取得
    /// </summary>
    /// <returns></returns>
    private MissionPanel GetPanelAlreadyAchived() {
        // Returns the first panel in dictionary order whose status is 1, or null if there is none.
        foreach(var pair in _panels) {
            var panel = pair.Value;
            if (panel._childData.status == 1) {
                return panel;
            }
        }
        return null;
    }

    private bool isMissionCompleted () {
        // True only when every panel is at status 2; an empty dictionary would also give true.
        foreach (var pair in _panels) {
            var panel = pair.Value;
            if (panel._childData.status != 2) {
                return false;
            }
        }
        return true;
    }
}
