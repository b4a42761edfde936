/*
 * Sends the notification settings to the server when the back button is released. The settings
 * live in three static fields that NoticeControl buttons write. setOption posts the raid and
 * trigger values with a fixed event_push of 1. On success it clears the title label, can close the
 * option view, saves all three values to PlayerPrefs (AP is only saved locally) and runs an
 * optional callback.
 */
using UnityEngine;
using WWWKit;

public class OptionBackButton : MonoBehaviour {

    /// <summary>
    /// Start as ON until a NoticeControl's Start or tap overwrites them.
    /// </summary>
    public static NoticeControl.NOTICE_SWITCH _apSwitch = NoticeControl.NOTICE_SWITCH.ON;
    public static NoticeControl.NOTICE_SWITCH _raidSwitch = NoticeControl.NOTICE_SWITCH.ON;
    public static NoticeControl.NOTICE_SWITCH _triggerSwitch = NoticeControl.NOTICE_SWITCH.ON;

    private bool _isDragOut = false;
    private int _onPressCounter = 0;

    // Use this for initialization
    void Start () {
        _isDragOut = false;
    }

    // Update is called once per frame
    void Update () {
        /// onPressの連続呼び出しを抑制
        if (0 < _onPressCounter) {
            _onPressCounter--;
        }
    }

    private void OnPress(bool isDown) {

        // Events within TAP_COUNT frames of an accepted one are dropped, with the same counter
        // guard as NoticeControl.
        if (0 < _onPressCounter) return;
        _onPressCounter = GameSettings.TAP_COUNT;

        if (isDown) {
            _isDragOut = false;
        } else if (_isDragOut == false) {
            _isDragOut = true;
            SoundSwitchManager.playSE(SoundManager.SE.CANCEL);
            this.setOption();
        }

    }

    private void OnDragOut() {
        _isDragOut = true;
    }

    /// <summary>
    /// loadingDestroy decides whether the option view is closed on success and is also passed as
    /// postConnect's second argument.
    /// </summary>
    public void setOption(System.Action callBack = null, bool loadingDestroy = true){
        WWWClient wwwClient = new WWWClient (this);
        wwwClient.OnSuccess += () => {
            UILabel titleLabel = GameObject.Find("OptionRoot/Option/SceneTitle/Label").GetComponent<UILabel>();
            titleLabel.text = string.Empty;

            /// 戻り時にロード中画面を消す
            if (loadingDestroy)
            {
                // Hides this button's parent object and shows the settings list, frame and tab
                // list under UI Root again.
                gameObject.transform.parent.gameObject.SetActive(false);
                Transform uiRoot = GameObject.Find("UI Root").transform;
                uiRoot.FindChild("Setting_Button_List").gameObject.SetActive(true);
                uiRoot.FindChild("UIFrame").gameObject.SetActive(true);
                uiRoot.FindChild("UITabList").gameObject.SetActive(true);
            }

            // Saved only after the server accepts the request, so a failed request leaves the
            // stored preferences unchanged.
            PlayerPrefs.SetInt(NoticeControl.getPrefLabel(NoticeControl.NOTICE_TYPE.Ap), (int)_apSwitch);
            PlayerPrefs.SetInt(NoticeControl.getPrefLabel(NoticeControl.NOTICE_TYPE.Raid), (int)_raidSwitch);
            PlayerPrefs.SetInt(NoticeControl.getPrefLabel(NoticeControl.NOTICE_TYPE.Trigger), (int)_triggerSwitch);
            if (null != callBack)
            {
                callBack();
            }
        };

        // A normal error shows the server's message in a dialog and leaves the option view open.
        wwwClient.OnNormalError += (normalError) => {
            CommonDialog.OpenFromText(normalError.ErrorMessage, "閉じる", null);
        };
        wwwClient.AddData("raid_push", ((int)_raidSwitch).ToString());
        wwwClient.AddData("event_push", "1");
        wwwClient.AddData("trigger_push",((int)_triggerSwitch).ToString());
        wwwClient.postConnect(GameSettings.ApiType.SetOption , loadingDestroy);
    }
}
