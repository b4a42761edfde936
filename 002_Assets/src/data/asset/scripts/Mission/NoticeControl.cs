/*
 * Handles one button in a group of notification setting buttons. Each button has a type (AP, raid
 * or trigger) and the switch value it selects. On Start it reads the saved value for its type from
 * PlayerPrefs, shows the on image when that value equals its own, and copies it into the matching
 * static field on OptionBackButton. A release that was not dragged out lights this button, dims
 * its paired buttons and writes its value into OptionBackButton, where setOption later sends and
 * saves it.
 */
using UnityEngine;
using WWWKit;

public class NoticeControl : MonoBehaviour {

    /// <summary>
    /// 通知ON/OFFボタン種別
    /// </summary>
    public enum NOTICE_TYPE {
        /// 不明
        Unknown,
        /// AP通知設定ボタン(旧オプション・スキップ設定)
        Ap,
        /// レイド通知設定ボタン(旧オプション・オート戦闘)
        Raid,
        /// トリガー通知設定ボタン(旧オプション・バトルスキップ)
        Trigger,
    }

    /// <summary>
    /// These numbers are what PlayerPrefs and the option request store; ON is 1, which matches the
    /// default in Start.
    /// </summary>
    public enum NOTICE_SWITCH {
        OFF = 0,
        ON = 1,
        ALL_ON = 2, /// レイド専用(強敵が出現したら通知 拾いものをしたら通知)
    }

    /// <summary>
    /// Set on release or drag-out so that a press acts at most once, and only if the pointer stayed
    /// on the button.
    /// </summary>
    private bool _isDragOut = false;

    /// <summary>
    /// OptionButtonListの方のボタン種別
    /// </summary>
    [SerializeField]
    private NOTICE_TYPE _buttonType = NOTICE_TYPE.Unknown;
    /// <summary>
    /// The switch value this button selects; buttons of the same type differ only in this value.
    /// </summary>
    [SerializeField]
    private NOTICE_SWITCH _buttonSwitchType = NOTICE_SWITCH.OFF;
    private string _buttonPath = string.Empty;
    /// <summary>
    /// 同じボタン種別を持つボタンオブジェクト
    /// </summary>
    [SerializeField]
    private NoticeControl[] _pairButtons = null;
    /// <summary>
    /// リソースのImageパス
    /// </summary>
    [SerializeField]
    private Sprite _ButtonOnSprite = null;
    [SerializeField]
    private Sprite _ButtonOffSprite = null;

    /// <summary>
    /// Frames left in which further press events are ignored; each accepted event sets it to
    /// GameSettings.TAP_COUNT and Update counts it down.
    /// </summary>
    private int _onPressCounter = 0;

    /// <summary>
    /// PlayerPrefs key for this button's type; it is empty for Unknown, which deactivates the
    /// button in Start.
    /// </summary>
    private string _prefLabel = string.Empty;

    // Use this for initialization
    void Start() {
        _isDragOut = false;

        _prefLabel = getPrefLabel(_buttonType);
        if (string.Empty == _prefLabel)
        {
            gameObject.SetActive(false);
            return;
        }
        
        /// Playerから保存していた設定を取り出す
        int prefOption = PlayerPrefs.GetInt(_prefLabel, 1);
        PlayerPrefs.SetInt(_prefLabel, prefOption);
        // Only the button whose value matches the saved one copies it into OptionBackButton; the
        // others just show the off image.
        if (prefOption == (int)_buttonSwitchType)
        {
            this.setOnBtnImage();

            switch (_buttonType)
            {
                case NOTICE_TYPE.Ap:
                    OptionBackButton._apSwitch = _buttonSwitchType;
                    break;
                case NOTICE_TYPE.Raid:
                    OptionBackButton._raidSwitch = _buttonSwitchType;
                    break;
                case NOTICE_TYPE.Trigger:
                    OptionBackButton._triggerSwitch = _buttonSwitchType;
                    break;
                default:
                    break;
            }
        }
        else
        {
            this.setOffBtnImage();
        }
    }

    // Update is called once per frame
    void Update() {
        /// onPressの連続呼び出しを抑制
        if (0 < _onPressCounter)
        {
            _onPressCounter--;
        }
    }

    private void OnPress(bool isDown) {

        // Press and release events both pass through this counter guard.
        if (0 < _onPressCounter) return;
        _onPressCounter = GameSettings.TAP_COUNT;

        if (string.Empty == _prefLabel) return;

        if (isDown) {
            _isDragOut = false;
        } else if (_isDragOut == false) {
            _isDragOut = true;

            SoundSwitchManager.playSE(SoundManager.SE.DONE);

            this.setOnBtnImage();
            // _pairButtons should list the other buttons of the same type, so that only one of
            // them shows the on image.
            for(int i = 0; _pairButtons.Length > i; i++) {
                _pairButtons[i].setOffBtnImage();
            }

            // Only the static value changes here; nothing is saved until
            // OptionBackButton.setOption succeeds.
            switch (_buttonType)
            {
                case NOTICE_TYPE.Ap:
                    OptionBackButton._apSwitch = _buttonSwitchType;
                    break;
                case NOTICE_TYPE.Raid:
                    OptionBackButton._raidSwitch = _buttonSwitchType;
                    break;
                case NOTICE_TYPE.Trigger:
                    OptionBackButton._triggerSwitch = _buttonSwitchType;
                    break;
                default:
                    break;
            }
        }
    }

    private void OnDragOut() {
        _isDragOut = true;
    }

    private void setOnBtnImage() {
        gameObject.GetComponent<UI2DSprite>().sprite2D = _ButtonOnSprite;
        setOnBtnNormalSprite(_ButtonOnSprite);
    }
    private void setOffBtnImage() {
        gameObject.GetComponent<UI2DSprite>().sprite2D = _ButtonOffSprite;
        setOnBtnNormalSprite(_ButtonOffSprite);
    }
    private void setOnBtnNormalSprite(Sprite sprite) {
        // Only UIButton components whose tween target is this object get the new normal sprite.
        var btnScripts = gameObject.GetComponents<UIButton>();
        foreach (var btnScript in btnScripts)
        {
            if((btnScript.tweenTarget == gameObject))
            {
                btnScript.normalSprite2D = sprite;
            }
        }
    }

    /// <summary>
    /// playerPrefalsにいれるラベルを取得する
    /// </summary>
    /// <param name="buttonType"></param>
    /// <returns></returns>
    public static string getPrefLabel(NOTICE_TYPE buttonType)
    {
        // These strings are the PlayerPrefs keys shared with OptionBackButton.setOption; Unknown
        // gives an empty string, which deactivates the button.
        switch (buttonType)
        {
            case NOTICE_TYPE.Ap:
                return "AP";
            case NOTICE_TYPE.Raid:
                return "Raid";
            case NOTICE_TYPE.Trigger:
                return "Trigger";
            default:
                return string.Empty;
        }
    }
}
