/*
 * Shows one character's portrait full screen, lays it out from an optional text script, and fades
 * the back button on a timer. Start picks the character id, loads the sprite, and applies either
 * fixed defaults or the script's lines. It then sets _backFadeoutCounter. Update counts that value
 * down and turns it into the button's alpha. onBg winds the counter back up, so a background tap
 * brings the button back. onBack and onBg share _onPressCounter as a tap guard, and only Update
 * lowers it.
 */
using UnityEngine;
using System.Globalization;

public class CharacterFullscreenControl : MonoBehaviour {

    [SerializeField]
    private UI2DSprite _character;
    [SerializeField]
    private UI2DSprite _bg;

    [SerializeField]
    private UI2DSprite _backButton;

    [SerializeField]
    private UI2DSprite _backLabel;

    /// <summary>
    /// Seconds for each phase of the back button cycle: fully visible wait, fade out and fade in.
    /// Start can replace them with FADE_WAIT, FADE_OUT and FADE_IN lines.
    /// </summary>
    private float _FadeoutWaitCount = 2.5f;
    private float _FadeoutCount = 2.5f;
    private float _FadeinCount = 2.5f;


    /// <summary>
    /// Tap guard. A handled tap sets it to GameSettings.TAP_COUNT, each Update lowers it by one,
    /// and any tap while it is above zero is ignored.
    /// </summary>
    private int _onPressCounter = 0;
    /// <summary>
    /// Time left in the button cycle, read from the top down. Above wait+fadeout is fade in,
    /// between fadeout and wait+fadeout is fully visible, below fadeout is fade out, and below zero
    /// is hidden.
    /// </summary>
    private float _backFadeoutCounter = 0;

    /// <summary>
    /// Priority of the line that set the character position. A later line wins only with a higher
    /// rank, so ID_POS beats SIZE_POS, which beats POS, whatever their order in the script.
    /// </summary>
    private enum POS_RANK
    {
        NONE = -1,
        GLOBAL = 0,
        SIZE = 1,
        ID = 2
    }

	// Use this for initialization
	void Start () {

        // Coming from the dictionary, the selected master id is used directly; otherwise the
        // selected owned character is mapped to its master id.
        var targetId = 0;

        if(CharacterStatusBackButton.beforeScene == "DictionaryScene"){
            targetId = DictionaryDetailControl.SelectMstId;
        }
        else{
            targetId = UserData.trnUserCharacter[CharacterStatusControl.SelectCharaId].mstId;
        }
        var attribute = MasterData.mstCharacter[targetId].Attribute;
        var scoutType = MasterData.mstCharacter[targetId].Size;
        var rarity = MasterData.mstCharacter[targetId].Rarity;

        _character.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_PRF, targetId, new Vector2(0.5f, 0.5f), true);

        //PropertyDataにデータがある場合
        var str = ResourceManager.loadSenarioScript("status/ui/CharacterFullScreen.txt");
        // An empty script means no layout data, so fixed defaults are used: the whole view is
        // turned 90 degrees, the background is cleared, and the character sits unrotated and
        // unscaled at the origin.
        if (string.Empty == str)
        {
            //デフォルトの表示
            transform.localRotation = Quaternion.Euler(0, 0, 90.0f);
            _bg.sprite2D = null;
            _character.transform.localRotation = Quaternion.Euler(0, 0, 0);
            _character.transform.localPosition = Vector3.zero;
            _character.transform.localScale = Vector3.one;

            string buttonImagePath = "220,362 IN common/button/btn_large_5 IN Common/Button/Text/btn2_txt7 ffffff 15";

            LayoutUtil.setupButton(_backButton, _backLabel, buttonImagePath);
        }
        else
        {
            POS_RANK rank = POS_RANK.NONE;
            Vector3 resultPos = Vector3.zero;

            // Every line is tested against every prefix. The trailing space in each prefix keeps,
            // for example, BG from matching BG_ROTATION.
            var arr = str.Split(new char[] {'\n'});
            for(var i = 0; i < arr.Length; i++)
            {
                //設定がある場合
                var startStr = "BG ";
                if (arr[i].StartsWith(startStr))
                {
                    var bgName = arr[i].Substring(startStr.Length);

                    // The background name is filled in per character: [r] becomes the rarity value
                    // and [a] the attribute value.
                    bgName = bgName.Replace("[r]", rarity.ToString());
                    bgName = bgName.Replace("[a]", attribute.ToString());
                    //背景上書き
                    LayoutUtil.setupSprite(_bg, bgName);
                }
                startStr = "BG_ROTATION ";
                if (arr[i].StartsWith(startStr))
                {
                    var rotation = arr[i].Substring(startStr.Length);

                    _bg.transform.localRotation = Quaternion.Euler(0, 0, float.Parse(rotation, CultureInfo.InvariantCulture));
                }
                startStr = "BG_SCALE ";
                if (arr[i].StartsWith(startStr))
                {
                    var scale = arr[i].Substring(startStr.Length);

                    _bg.transform.localScale = new Vector3(float.Parse(scale, CultureInfo.InvariantCulture), float.Parse(scale, CultureInfo.InvariantCulture), 1.0f);
                }
                startStr = "BASE_ROTATION ";
                if (arr[i].StartsWith(startStr))
                {
                    var rotation = arr[i].Substring(startStr.Length);

                    transform.localRotation = Quaternion.Euler(0, 0, float.Parse(rotation, CultureInfo.InvariantCulture));
                }
                startStr = "BACK ";
                if (arr[i].StartsWith(startStr))
                {
                    var datas = arr[i].Substring(startStr.Length);
                    LayoutUtil.setupButton(_backButton, _backLabel, datas);
                }
                startStr = "CHARA_SCALE ";
                if (arr[i].StartsWith(startStr))
                {
                    var scale = arr[i].Substring(startStr.Length);

                    _character.transform.localScale = new Vector3(float.Parse(scale, CultureInfo.InvariantCulture), float.Parse(scale, CultureInfo.InvariantCulture), 1.0f);
                }
                //IDごとの設定
                startStr = string.Format("ID_POS {0:0} ", targetId);
                // The id is formatted without decimals. For id 12, a line 'ID_POS 12 10,20' sets
                // the position to (10,20), with x and y split on the comma.
                if (arr[i].StartsWith(startStr) && rank < POS_RANK.ID)
                {
                    var pos = arr[i].Substring(startStr.Length);
                    var split = pos.Split(new char[] {','});
                    var x = float.Parse(split[0], CultureInfo.InvariantCulture);
                    var y = float.Parse(split[1], CultureInfo.InvariantCulture);

                    resultPos = new Vector3(x, y, 0);
                    rank = POS_RANK.ID;
                }
                //サイズごとの設定
                startStr = string.Format("SIZE_POS {0:0} ", scoutType);
                if (arr[i].StartsWith(startStr) && rank < POS_RANK.SIZE)
                {
                    var pos = arr[i].Substring(startStr.Length);
                    var split = pos.Split(new char[] {','});
                    var x = float.Parse(split[0], CultureInfo.InvariantCulture);
                    var y = float.Parse(split[1], CultureInfo.InvariantCulture);

                    resultPos = new Vector3(x, y, 0);
                    rank = POS_RANK.SIZE;
                }
                //どのIDにもサイズにも該当しなかったときの基礎データ
                startStr = "POS ";
                // POS is the fallback and applies only while no line has matched yet. For id 12,
                // the lines 'ID_POS 12 5,5' then 'POS 0,0' leave (5,5), because rank is already ID
                // when POS is seen.
                if (arr[i].StartsWith(startStr) && rank < POS_RANK.GLOBAL)
                {
                    var pos = arr[i].Substring(startStr.Length);
                    var split = pos.Split(new char[] {','});
                    var x = float.Parse(split[0], CultureInfo.InvariantCulture);
                    var y = float.Parse(split[1], CultureInfo.InvariantCulture);

                    resultPos = new Vector3(x, y, 0);
                    rank = POS_RANK.GLOBAL;
                }
                startStr = "FADE_OUT ";
                if (arr[i].StartsWith(startStr))
                {
                    var waitStr = arr[i].Substring(startStr.Length);
                    _FadeoutCount = float.Parse(waitStr, CultureInfo.InvariantCulture);
                }
                startStr = "FADE_WAIT ";
                if (arr[i].StartsWith(startStr))
                {
                    var waitStr = arr[i].Substring(startStr.Length);
                    _FadeoutWaitCount = float.Parse(waitStr, CultureInfo.InvariantCulture);
                }
                startStr = "FADE_IN ";
                if (arr[i].StartsWith(startStr))
                {
                    var waitStr = arr[i].Substring(startStr.Length);
                    _FadeinCount = float.Parse(waitStr, CultureInfo.InvariantCulture);
                }
            }
            
            // With no matching position line, resultPos stays zero and the character is centred.
            _character.transform.localPosition = resultPos;

        }

        // This is set after parsing so that FADE_* lines count. The cycle starts at the top of the
        // visible wait and skips fade in; with the 2.5 defaults it begins at 5.0.
        _backFadeoutCounter = _FadeoutWaitCount + _FadeoutCount;
	}
	
	// Update is called once per frame
	void Update () {
        // The tap guard counts down before any of the early returns below.
        if (0 < _onPressCounter)
        {
            _onPressCounter--;
        }

        var alpha = 1.0f;
        // A negative wait keeps the button fully shown and stops the cycle.
        if (0 > _FadeoutWaitCount)
        {
            _backButton.alpha = 1.0f;
            _backButton.GetComponent<UIButton>().defaultColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
        else if (0 > _backFadeoutCounter)
        {
            _backButton.alpha = 0.0f;
            _backButton.GetComponent<UIButton>().defaultColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }
        else
        {
            // Example with the 2.5 defaults. At 1.25 left, the button is in fade out with alpha
            // 0.5. At 3.0 left, 3.0-2.5=0.5 is under the wait, so alpha is 1. At 6.0 left,
            // 6.0-2.5-2.5=1.0 gives a fade-in alpha of 1-1.0/2.5=0.6.
            _backFadeoutCounter -= Time.fixedDeltaTime;
            var count = _backFadeoutCounter;

            if(count < _FadeoutCount)
            {
                alpha = System.Math.Max(0, count / _FadeoutCount);
                _backButton.alpha = alpha;
                _backButton.GetComponent<UIButton>().defaultColor = new Color(1.0f, 1.0f, 1.0f, alpha);
                return;
            }
            count -= _FadeoutCount;

            if(count < _FadeoutWaitCount)
            {
                _backButton.alpha = 1.0f;
                _backButton.GetComponent<UIButton>().defaultColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                return;
            }
            count -= _FadeoutWaitCount;

            alpha = System.Math.Max(0, 1.0f - count / _FadeinCount);
            _backButton.alpha = alpha;
            _backButton.GetComponent<UIButton>().defaultColor = new Color(1.0f, 1.0f, 1.0f, alpha);
        }
	}
    public void onBack(){
        // onBg uses the same guard, so a back press right after a background tap is ignored until
        // the guard runs out.
        if (0 < _onPressCounter)
        {
            return;
        }
        _onPressCounter = GameSettings.TAP_COUNT;

        SoundSwitchManager.playSE(SoundManager.SE.CANCEL);

        SceneTransitionManager.LoadLevel("CharacterStatusScene", true, true, true);
    }

    public void onBg(){
        if (0 < _onPressCounter)
        {
            return;
        }
        _onPressCounter = GameSettings.TAP_COUNT;
        // When the button is hidden, the cycle restarts from the top so the button fades in fully.
        if (0 >= _backFadeoutCounter)
        {
            _backFadeoutCounter = _FadeoutWaitCount + _FadeoutCount + _FadeinCount;
        }
        else if( _backFadeoutCounter < _FadeoutCount)
        {
            // During fade out, the counter jumps to the fade-in point with the same alpha, so the
            // button turns around without a jump. With 2.5 each, 1.0 left gives alpha 0.4. Then
            // fadeinRate=(1-0.4)*2.5=1.5 and the counter becomes 6.5, and Update computes
            // 1-1.5/2.5=0.4.
            var fadeinRate = (1.0f - (_backFadeoutCounter / _FadeoutCount)) * _FadeinCount;
            _backFadeoutCounter = _FadeoutWaitCount + _FadeoutCount + fadeinRate;
        }
        else if(_backFadeoutCounter < _FadeoutCount + _FadeoutWaitCount)
        {
            // During the visible wait, the wait restarts. During fade in nothing changes, since
            // the button is already coming back.
            _backFadeoutCounter = _FadeoutWaitCount + _FadeoutCount;
        }

    }
}
