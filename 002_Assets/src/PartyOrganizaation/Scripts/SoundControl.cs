/*
 * One script runs on several objects of the sound panel, and each instance acts by its own tag.
 * BGM, SE and VOICE instances are slider knobs; SOUND_ON and SOUND_OFF instances are toggle
 * buttons. Knob x and volume map linearly as x = POS_X + volume * RATE. BGM volume is applied
 * every frame while dragging, while SE and VOICE are applied on release. The toggles keep the mute
 * state in the PlayerPrefs key SoundMute and save or restore the three volumes through
 * PreBgmVolume, PreSeVolume and PreVoiceVolume.
 */
using UnityEngine;

public class SoundControl : MonoBehaviour {

    // ボタン画像のパス
    private const string YELLOW_BTN_PATH = "Common/Button/btn_small_1";
    private const string GLAY_BTN_PATH = "Common/Button/btn_small_5";
    private const string PURPLE_BTN_PATH = "Common/Button/btn_small_4";

    private const int BAR_SIZE = 352; // 音量バーのサイズ
    /// <summary>
    /// Equal to BAR_SIZE divided by 100, converting volume to pixels. Volume 100 gives x = 177 +
    /// 352 = 529, the right end Clamp allows, and volume 50 gives 353.
    /// </summary>
    private const float RATE = 3.52f; // 音量バーのサイズ調整
    private const int POS_X = 177; // 音量バーの始点

    /// <summary>
    /// Values stored under SoundMute; a missing key reads as SOUND_ON.
    /// </summary>
    private const int SOUND_OFF = 0;
    private const int SOUND_ON = 1;

    private GameObject _bgmBtn;
    private GameObject _seBtn;
    private GameObject _voiceBtn;
    private GameObject _soundOnBtn;
    private GameObject _soundOffBtn;

    private SoundManager _soundManager;

    private float _bgmVolume;
    private float _seVolume;
    private float _voiceVolume;

    /// <summary>
    /// True between press down and release; Update moves a knob only while it is set.
    /// </summary>
    private bool _isTapped;

    private Vector3 _screenPoint;
    /// <summary>
    /// Knob position minus pointer position at press, added back to the pointer x while dragging so
    /// the knob keeps its place relative to the finger.
    /// </summary>
    private Vector3 _offset;

    /// <summary>
    /// Frames left before OnPress accepts another event; Update lowers it each frame. A release
    /// dropped here leaves _isTapped true, so the knob keeps following the pointer.
    /// </summary>
    private int _onPressCounter;


    void Start()
	{
        // 初期化
        _isTapped = false;

        // 音量ボタン取得
        _bgmBtn = GameObject.Find("BGM/Button");
        // Every instance tags all five objects it finds by path, and the tag checks below and in
        // OnPress depend on these tags. Each tag must exist in the project's tag list.
        _bgmBtn.tag = "BGM";

        _seBtn = GameObject.Find("SE/Button");
        _seBtn.tag = "SE";

        _voiceBtn = GameObject.Find("Voice/Button");
        _voiceBtn.tag = "VOICE";

        // ON,OFFボタンタグ付け
        _soundOnBtn = GameObject.Find("Sound/btn_on");
        _soundOnBtn.tag = "SOUND_ON";

        _soundOffBtn = GameObject.Find("Sound/btn_off");
        _soundOffBtn.tag = "SOUND_OFF";

        // SoundManager格納
        if (GameObject.Find("SoundManager"))
        {
            _soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        }

        // ON,OFFボタンの状態設定
        if (tag == "SOUND_ON")
        {
            // A missing SoundMute key counts as on, so the ON button starts yellow.
            if (PlayerPrefs.GetInt("SoundMute", SOUND_ON) == SOUND_ON)
            {
                setBtnImage(_soundOnBtn, YELLOW_BTN_PATH);
            }
            else
            {
                setBtnImage(_soundOnBtn, GLAY_BTN_PATH);
            }
        }

        if (tag == "SOUND_OFF")
        {
            if (PlayerPrefs.GetInt("SoundMute", SOUND_ON) == SOUND_OFF)
            {
                setBtnImage(_soundOffBtn, PURPLE_BTN_PATH);
            }
            else
            {
                setBtnImage(_soundOffBtn, GLAY_BTN_PATH);
            }
        }
        
        _bgmVolume = _soundManager.getBgmVolme();
        _seVolume = _soundManager.getSeVolme();
        _voiceVolume = _soundManager.getVoiceVolume();

        // A muted volume is shown as 0, placing the knob at the left end instead of positioning it
        // from the VOLME_MUTE value.
        if(SoundManager.VOLME_MUTE == _bgmVolume)
        {
            _bgmVolume = 0f;
        }
        if (SoundManager.VOLME_MUTE == _seVolume)
        {
            _seVolume = 0f;
        }
        if (SoundManager.VOLME_MUTE == _voiceVolume)
        {
            _voiceVolume = 0f;
        }

        // 音量バーの位置設定
        if (gameObject.tag == "BGM")
        {
            // Example: BGM volume 25 places the knob at 177 + 25 * 3.52 = 265.
            transform.localPosition = new Vector3(POS_X + (_bgmVolume * RATE), 0f, 0f);
        }
        else if (gameObject.tag == "SE")
        {
            transform.localPosition = new Vector3(POS_X + (_seVolume * RATE), 0f, 0f);
        }
        else if (gameObject.tag == "VOICE")
        {
            transform.localPosition = new Vector3(POS_X + (_voiceVolume * RATE), 0f, 0f);
        } 
    }

    void Update()
    {
        // 多連続対策
        if (0 < _onPressCounter)
        {
            _onPressCounter--;
        }

        // タッチされてなかったらリターン
        if (!_isTapped)
        {
            return;
        }

        // ON OFFボタンだったら
        if (tag == "SOUND_ON" || tag == "SOUND_OFF")
        {
            // Toggles react only in OnPress; the drag code below is for knobs.
            return;
        }

        // 音量ボタンがドラッグされてる時
        Vector3 pos = Input.mousePosition;
        // Only x follows the pointer; y and z are set to 0.
        pos.x += _offset.x;
        transform.localPosition = new Vector3(pos.x, 0f, 0f);   

        // 音量ボタンの調整
        Clamp();

        // 音量変更
        if (gameObject.tag == "BGM")
        {
            // Turns knob x back into a volume, e.g. x 353 gives (353 - 177) / 3.52 = 50.
            // SoundManager receives the truncated int, but the change check uses the float, so the
            // set and the PlayerPrefs write repeat whenever x moves.
            float volume = transform.localPosition.x - (float)POS_X;
            if (_bgmVolume != (volume / RATE))
            {
                _bgmVolume = (volume / RATE);
                _soundManager.setBgmVolme((int)_bgmVolume);
                // ON,OFF状態
                setBtnImage(_soundOnBtn, YELLOW_BTN_PATH);
                setBtnImage(_soundOffBtn, GLAY_BTN_PATH);

                // Moving the BGM knob leaves mute mode: the toggle images switch to ON and
                // SoundMute is stored as on, without restoring the saved volumes.
                PlayerPrefs.SetInt("SoundMute", SOUND_ON);
            }

        }        
    }


    /// <summary>
    /// スライダー触れてる時かん知
    /// </summary>
    /// <param name="isDown"></param>
    void OnPress(bool isDown)
    {
        // 多連続対策
        if (0 < _onPressCounter)
        {
            return;
        }
        _onPressCounter = GameSettings.TAP_COUNT;

        // Press starts dragging and records the offset; release stops it and, for SE and VOICE,
        // applies the volume once.
        if (isDown)
        {
            _isTapped = true;
            _offset = transform.localPosition - Input.mousePosition;
        }

        else
        {
            _isTapped = false;

            // 音量調整
            if (gameObject.tag == "SE")
            {
                // Same conversion as the BGM drag, done once at release, e.g. x 265 gives volume
                // 25.
                float volume = transform.localPosition.x - (float)POS_X;
                if (_seVolume != (volume / RATE))
                {
                    _seVolume = (volume / RATE);
                    _soundManager.setSeVolme((int)_seVolume);
                    //ON,OFF状態
                    setBtnImage(_soundOnBtn, YELLOW_BTN_PATH);
                    setBtnImage(_soundOffBtn, GLAY_BTN_PATH);

                    PlayerPrefs.SetInt("SoundMute", SOUND_ON);
                }
            }

            else if (gameObject.tag == "VOICE")
            {
                float volume = transform.localPosition.x - POS_X;
                if (_voiceVolume != (volume / RATE))
                {
                    _voiceVolume = (volume / RATE);
                    _soundManager.setVoiceVolume((int)_voiceVolume);

                    //ON,OFF状態
                    setBtnImage(_soundOnBtn, YELLOW_BTN_PATH);
                    setBtnImage(_soundOffBtn, GLAY_BTN_PATH);

                    PlayerPrefs.SetInt("SoundMute", SOUND_ON);
                }
            }

            // ON,OFF調整
            else if (gameObject.tag == "SOUND_ON")
            {
                int soundOn = PlayerPrefs.GetInt("SoundMute", SOUND_ON);
                SoundSwitchManager.playSE(SoundManager.SE.DONE);

                // Acts only when currently muted, so pressing ON while already on just plays the
                // sound.
                if (soundOn == SOUND_OFF)
                {
                    setBtnImage(_soundOnBtn, YELLOW_BTN_PATH);
                    setBtnImage(_soundOffBtn, GLAY_BTN_PATH);

                    PlayerPrefs.SetInt("SoundMute", SOUND_ON);

                    
                    // Volumes saved by the OFF branch; GetInt returns 0 for a missing key. An
                    // entry of -1 skips both the knob move and the set.
                    int bgm = PlayerPrefs.GetInt("PreBgmVolume");
                    int se = PlayerPrefs.GetInt("PreSeVolume");
                    int voice = PlayerPrefs.GetInt("PreVoiceVolume");

                    // 音量すらイダームーブ
                    if (bgm != -1)
                    {
                        // iTween moves the knob in local space over 0.5 seconds. A saved 40 goes
                        // to x = 177 + 40 * 3.52 = 317.8.
                        iTween.MoveTo(_bgmBtn, iTween.Hash("x", POS_X + bgm * RATE, "time", 0.5f, "islocal", true));
                        _soundManager.setBgmVolme(bgm);
                    }
                    if (se != -1)
                    {
                        iTween.MoveTo(_seBtn, iTween.Hash("x", POS_X + se * RATE, "time", 0.5f, "islocal", true));
                        _soundManager.setSeVolme(se);
                    }
                    if (voice != -1)
                    {
                        iTween.MoveTo(_voiceBtn, iTween.Hash("x", POS_X + voice * RATE, "time", 0.5f, "islocal", true));
                        _soundManager.setVoiceVolume(voice);
                    }
                }
            }
            else if (gameObject.tag == "SOUND_OFF")
            {
                int soundOn = PlayerPrefs.GetInt("SoundMute", SOUND_ON);
                SoundSwitchManager.playSE(SoundManager.SE.DONE);

                // Acts only when currently on, so pressing OFF while muted just plays the sound.
                if (soundOn == SOUND_ON)
                {
                    setBtnImage(_soundOffBtn, PURPLE_BTN_PATH);
                    setBtnImage(_soundOnBtn, GLAY_BTN_PATH);

                    PlayerPrefs.SetInt("SoundMute", SOUND_OFF);

                    // 現在の音量保存
                    PlayerPrefs.SetInt("PreBgmVolume", _soundManager.getBgmVolme());
                    PlayerPrefs.SetInt("PreSeVolume", _soundManager.getSeVolme());
                    PlayerPrefs.SetInt("PreVoiceVolume", _soundManager.getVoiceVolume());


                    // オフの音量バーへイダームーブ
                    if (_soundManager.getBgmVolme() != -1)
                    {
                        iTween.MoveTo(_bgmBtn, iTween.Hash("x", POS_X, "time", 0.5f, "islocal", true));
                    }
                    if (_soundManager.getSeVolme() != -1)
                    {
                        iTween.MoveTo(_seBtn, iTween.Hash("x", POS_X, "time", 0.5f, "islocal", true));
                    }
                    if (_soundManager.getVoiceVolume() != -1)
                    {
                        iTween.MoveTo(_voiceBtn, iTween.Hash("x", POS_X, "time", 0.5f, "islocal", true));
                    }

                    _soundManager.setBgmVolme(0);
                    _soundManager.setSeVolme(0);
                    _soundManager.setVoiceVolume(0);
                }
            }
        }
    }


    /// <summary>
    /// 音量バーの位置調整
    /// </summary>
    void Clamp()
    {
        Vector3 pos = transform.localPosition;
        // Keeps x between 177 and 529, which limits dragged volume to the range 0 through 100.
        pos.x = Mathf.Clamp(pos.x, POS_X, POS_X + BAR_SIZE);
        transform.localPosition = pos;
    }
    /// <summary>
    /// ボタン画像変更
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="path"></param>
    private void setBtnImage(GameObject obj, string path)
    {
        // The same sprite is set as both the shown image and the UIButton's normal state, so the
        // button state does not bring back the old image.
        obj.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>(path);
        obj.GetComponent<UIButton>().normalSprite2D = Resources.Load<Sprite>(path);
    }

}
