/*
 * One mission panel, whose object name is its child mission id, running a small state machine in
 * Update. Other code sets _curtState, and Update acts only when that differs from the last state
 * it handled, so each state's action runs once per change. An achieved panel goes to
 * PLAY_ANIMATION, to RECEIVE_REWARD when the Spine animation completes, and to SHOW_DIALOG when
 * the server confirms. The dialog's OK runs OnReceiveRewardCallBack and returns to NONE. Status 1
 * leads into this path, and on success the entry becomes status 2.
 */
using UnityEngine;
using System.Collections;
using WWWKit;

public class MissionPanel : MonoBehaviour {
    //送受通信リクエストに設定するタイプ
    public static string CONNECT_MISSION_TYPE = "2";
    /// <summary>
    /// パネルボタン
    /// </summary>
    private UIButton _panelButton;
    /// <summary>
    /// 画像background
    /// </summary>
    private UI2DSprite _panelBG;
    /// <summary>
    /// ラベル
    /// </summary>
    private UILabel _panelLabel;

    /// <summary>
    /// Written by MissionPanelControl and by this panel's own callbacks, and checked each frame by
    /// Update.
    /// </summary>
    public State _curtState { get; set; }
    /// <summary>
    /// The last state Update acted on; comparing it with _curtState stops an action from repeating
    /// every frame.
    /// </summary>
    public State _preState { get; set; }

    public System.Action OnReceiveRewardCallBack { get; set; }
    /// <summary>
    /// Child mission entry taken in Init; MissionPanelControl reads its status to choose panels and
    /// set buttons.
    /// </summary>
    public MissionData.ChildMissionData _childData { get; private set; }

    /// <summary>
    /// パネルの状態
    /// </summary>
    public enum State {
        NONE ,
        /// 初期化
        INIT ,
        /// 初期化完了
        INIT_COMPLETED ,
        /// ミッション達成演出
        PLAY_ANIMATION ,
        /// 報酬受け取り処理
        RECEIVE_REWARD ,
        /// 報酬受け取り処理結果ダイアログ
        SHOW_DIALOG ,
    }

    private void Awake() {
        _preState = State.NONE;
        _curtState = State.NONE;
        _panelButton = transform.FindChild("PanelButton").GetComponent<UIButton>();
        _panelBG = transform.FindChild("PanelButton").GetComponent<UI2DSprite>();
        // The label lives outside this panel's hierarchy, at a UI Root path built from this
        // object's name. That name must therefore match a label object as well as a child mission
        // id.
        _panelLabel = GameObject.Find("UI Root/Bg/PanelLabels/" + this.gameObject.name + "/Label").GetComponent<UILabel>();
    }

    private void Update() {

        if (_preState == _curtState) return;

        _preState = _curtState;

        switch(_curtState) {
            case State.NONE :
                break;
            case State.INIT :
                /// 初期化に特に時間がかかることがないため、INIT_COMPLETEDで更新待ち
                _curtState = State.INIT_COMPLETED;
                break;
            case State.INIT_COMPLETED :
                break;
            case State.PLAY_ANIMATION :
                // Runs once, because _preState already equals PLAY_ANIMATION on later frames.
                StartCoroutine(PlayAchiveAnimation());
                break;
            case State.RECEIVE_REWARD :
                this.ReceiveReward();
                break;
            case State.SHOW_DIALOG:
                this.ShowRewardDialog();
                break;
        }
    }

    public void SwitchButton() {
        int status = _childData.status;

        // Only status 0 enables the button; 1, 2 and any unknown value disable it.
        switch(status) {
        case 0:
            _panelButton.isEnabled = true;
            break;
        case 1:
            _panelButton.isEnabled = false;
            break;
        case 2:
            _panelButton.isEnabled = false;
            break;
        default:
            _panelButton.isEnabled = false;
            break;
        }
    }

    public void Init() {
        // The object's name is parsed as the child mission id, e.g. a panel named "3" reads
        // childrenMission[3]; a non-numeric name throws.
        int childId = int.Parse(this.gameObject.name);
        _childData = UserData.missionData.childrenMission[childId];
        // Disabled during setup; SwitchButton enables it later only for status 0.
        _panelButton.isEnabled = false;
        Sprite newSprite = null;
        // Status 0 and 1 share the first panel sprite and status 2 uses the second; any other
        // status leaves both sprites null.
        switch(_childData.status) {
        case 0:
            newSprite = MissionSettings.getSpriteFromResource("MissionScene", "mis_panel_1");
            break;
        case 1:
            newSprite = MissionSettings.getSpriteFromResource("MissionScene", "mis_panel_1");
            break;
        case 2:
            newSprite = MissionSettings.getSpriteFromResource("MissionScene", "mis_panel_2");
            break;
        default:
            break;
        }
        _panelButton.normalSprite2D = newSprite;
        _panelBG.sprite2D = newSprite;
        string visibleMissionText = string.Empty;
        // The mission text stays visible only until the reward has been received (status 2).
        if(_childData.status == 0 || _childData.status == 1) {
            visibleMissionText = _childData.info;
        }
        _panelLabel.text = visibleMissionText;

        // MissionPanelControl then sets INIT, which Update turns back into INIT_COMPLETED on the
        // next frame.
        _curtState = State.INIT_COMPLETED;
    }

    private IEnumerator PlayAchiveAnimation () {
        SoundSwitchManager.playVoicePut("8000_0060");
        // Clears the static sprites so that only the Spine animation shows while it plays.
        _panelBG.sprite2D = null;
        _panelButton.normalSprite2D = null;

        SkeletonAnimation anime = this.GetComponent<SkeletonAnimation>();
        anime.renderer.enabled = true;
        anime.renderer.sortingOrder = -1;
        anime.AnimationName = "default";
        anime.loop = false;
        anime.enabled = true;
        /// CompleteDelegateを使用した後にResetしないアニメーションを繰り返すと
        /// 2回目以降のアニメーションでCompleteイベントが発生しなくなるため
        /// 故意的にResetを元に戻したアニメーションを使用する
        anime.Reset();
        // When the animation completes it is hidden, the received-panel sprite is shown and the
        // state moves to RECEIVE_REWARD, which Update turns into the reward request.
        anime.state.Complete += (state, trackIndex, loopCount) => {
            anime.renderer.enabled = false;
            anime.enabled = false;
            _panelBG.sprite2D = MissionSettings.getSpriteFromResource("MissionScene", "mis_panel_2");
            _panelButton.normalSprite2D = MissionSettings.getSpriteFromResource("MissionScene", "mis_panel_2");
            _curtState = State.RECEIVE_REWARD;
        };
        // Apart from the animation, the label text is cleared once just over one second has
        // passed, and then the coroutine ends.
        float beginTime = Time.time;
        while (true) {
            float elapseTime = Time.time - beginTime;
            if (1.0f < elapseTime) {
                _panelLabel.text = string.Empty;
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// ミッションの報酬を受け取るための通信を行う
    /// </summary>
    private void ReceiveReward() {
        Debug.Log("受取通信");
        WWWClient wwwClient = new WWWClient (this);
        wwwClient.OnSuccess += delegate {
            // On success the entry in UserData is read, set to status 2 and stored back before the
            // dialog state is entered.
            var id = int.Parse(this.gameObject.name);
            var missionDic = UserData.missionData.childrenMission;
            MissionData.ChildMissionData childData = missionDic[id];
            childData.status = 2;
            UserData.missionData.childrenMission[id] = childData;
            _curtState = State.SHOW_DIALOG;
        };
        wwwClient.AddData("type", CONNECT_MISSION_TYPE);
        wwwClient.AddData("mission_id" , _childData.id.ToString());
        wwwClient.postConnect(GameSettings.ApiType.MissionReward , true);
    }

    /// <summary>
    /// ミッションの報酬をダイアログで通知する
    /// </summary>
    private void ShowRewardDialog() {
        // Same text as MissionSettings.MSG_ACHIVE_MISSION, with UserData.missionRewardItem in the
        // slot.
        string msg = string.Format("ミッションを達成しました！\n報酬として{0}を\nプレゼントボックスに送りました！", UserData.missionRewardItem);
        CommonDialog.OpenFromText(msg, "OK", () => {
            // The callback must be set before this runs; MissionPanelControl sets it to its
            // ReceiveReward so the next achieved panel is handled in turn.
            OnReceiveRewardCallBack();
            _curtState = State.NONE;
        });
    }
}
