/*
 * Plays a character's voice lines in a fixed rotation, one per tap-and-release, and shows the
 * number of the line that will play next as a sprite. Start caches the sound manager and status
 * sprites and shows number 1. OnPress finds the character's master ID either from the dictionary
 * screen or from the user's character list, and restarts the rotation when that ID changes. It
 * then plays the current entry through playVoice, advances the index and updates the number
 * sprite. Update counts down a frame counter that blocks taps, and resetVoiceCount lets other code
 * rewind the rotation.
 */
using UnityEngine;
//using gardadexlib;

/// <summary>
/// キャラクターステータスの セリフ・ボイス ボタンコントロールクラス
/// </summary>
public class CharacterVoiceButton : MonoBehaviour
{
    //カウントするファイル名
    private int[] _fileName = new int[] { 10, 100, 110, 120, 130, 140 };

    /// <summary>
    /// True only between a press on this button and its release; a release without an earlier press
    /// plays nothing.
    /// </summary>
    private bool _onMouse;    //初期判定
    /// <summary>
    /// Index into _fileName of the next voice, kept in 0..5; the number sprite shown is this index
    /// + 1.
    /// </summary>
    private int _pressCount;    //押されたカウントを格納する変数
    /// <summary>
    /// Compared with the current master ID on each release so that switching characters restarts
    /// the rotation at the first voice.
    /// </summary>
    private int _beforeCharacterMstId;    //前回ボイスを再生したキャラクターのマスタID

    private SoundManager _soundManager;    //サウンドマネージャ
    private Sprite[] _statusSprites;    //ステータス画面用のスプライト

    //以下ボイスカウントのスプライトアドレス格納用
    private UI2DSprite _voiceNum;	//_voiceNumオブジェクト
    /// <summary>
    /// Frames left during which OnPress ignores every event; set to GameSettings.TAP_COUNT on each
    /// accepted event and decremented once per Update.
    /// </summary>
    private int _onPressCounter;    //連打防止カウンタ

    private void Start()
    {
        _onMouse = false;    //マウスフラッシュの状態を初期化

        //サウンドマネージャを取得
        _soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        // All status sprites are loaded once here; every later number lookup searches this array
        // by the name "prf_btn_voice_txt_" + number.
        _statusSprites = Resources.LoadAll<Sprite>("CharacterStatusScene/prf_obj");    //スプライトを一括ロード

        //voiceNumのアドレス取得
        _voiceNum = transform.FindChild("VoiceNum").GetComponent<UI2DSprite>();
        //ロードしたスプライトから"prf_btn_voice_txt_1"を見つけ取得する
        _voiceNum.sprite2D = System.Array.Find(_statusSprites, (sprite) => sprite.name.Equals("prf_btn_voice_txt_" + (_pressCount + 1)));
    }

    void Update()
    {

        // Counts down to 0 and stops there, so taps are accepted again TAP_COUNT frames after the
        // last accepted event.
        if (0 < _onPressCounter)
        {
            _onPressCounter--;
        }
    }

    /// <summary>
    /// ボタン押下判定
    /// </summary>
    /// <param name="isDown">押した時:true 放した時:false</param>
    private void OnPress(bool isDown)
    {
        if (0 < _onPressCounter)
        {
            return;
        }
        // Both the press and the release re-arm the counter, so a release that arrives within
        // TAP_COUNT frames of its press is dropped and _onMouse stays true.
        _onPressCounter = GameSettings.TAP_COUNT;

        if (isDown)
        {
            _onMouse = true;    //マウスが押された
        }
        // マウスが離された場合かつisDown判定がtrueだった場合
        else if (_onMouse == true)
        {
            _onMouse = false;    //マウスが押された判定を初期化

            // While the profile balloon under either Bg or BgMove is shown, the release does
            // nothing and the rotation does not advance.
            if (GameObject.Find("UI Root/Bg/CharacterProfile/Redlist").GetComponent<CharacterPrfBalloon>().isDraw() ||
                GameObject.Find("UI Root/BgMove/CharacterProfile/Redlist").GetComponent<CharacterPrfBalloon>().isDraw())
            {
                return;
            }

            int characterId = 0;
            int selectMstId = 0;

            // From the dictionary screen there is no user-owned character, so the master ID comes
            // directly from DictionaryDetailControl and characterId stays 0.
            if (CharacterStatusBackButton.beforeScene == "DictionaryScene")
            {
                // 前のシーンが DictionaryScene だったら
                selectMstId = DictionaryDetailControl.SelectMstId;
            }
            else
            {
                // 前のシーンが DictionaryScene ではなかったら
                characterId = CharacterStatusControl.SelectCharaId;
                selectMstId = UserData.trnUserCharacter[characterId].mstId;
            }

            // A different character than last time starts again from _fileName[0], so each
            // character's first tap plays entry 10.
            if (_beforeCharacterMstId != selectMstId)
            {
                _pressCount = 0;
                _beforeCharacterMstId = selectMstId;
            }
            // The master ID and the file number select the clip, e.g. index 2 passes 110 as the
            // second argument.
            playVoice(selectMstId, _fileName[_pressCount]);
            // ボイスカウント更新
            if (_pressCount < (_fileName.Length - 1)) _pressCount++;
            else _pressCount = 0;

            // ボイスカウント表示更新
            Sprite sprite = System.Array.Find(_statusSprites, (sprite1) => sprite1.name.Equals("prf_btn_voice_txt_" + (_pressCount + 1)));
            // Array.Find returns null when no sprite has the name, which leaves the number blank.
            _voiceNum.sprite2D = sprite;

            //キャラプロフィールボタンのタップテキスト変更
            UIButton[] buttons = this.gameObject.GetComponents<UIButton>();
            foreach (var button in buttons)
            {
                // Only UIButtons whose tween target is the VoiceNum object get the new normal
                // sprite, so NGUI's button state changes keep showing the new number.
                if ("VoiceNum" == button.tweenTarget.name)
                {
                    button.normalSprite2D = sprite;
                }
            }
        }
    }

    //mstId1_引数2
    private void playVoice(int id1, int id2)
    {
        //キャラのボイス読み込み完了後に行うラムダ式
        System.Action<AudioClip> completeLoad = (_voice) =>
        {
            // Runs only after the clip has finished loading; by then another tap may already have
            // started a further load.
            Debug.Log("call back baby");
            _soundManager.playVoicePut(_voice);
        };
        //ボイスをロードし、完了後にラムダ式を実行
        ResourceManager.loadVoice(this, ResourceManager.FileTypeVoice.CHARA_VOICE, id1, id2, completeLoad);
    }

    /// <summary>
    /// オブジェクトから離れたら全て初期化
    /// </summary>
    private void OnDragOut()
    {
        // Cancels a pending press when the pointer drags off, so a release made elsewhere plays no
        // voice.
        _onMouse = false;
    }

    public void resetVoiceCount()
    {
        // Example: with _pressCount 3, a reset sets it to 0, and the next release plays entry 10
        // and shows sprite 1.
        _pressCount = 0;

        //オブジェクトが存在する場合のみ表示を更新
        if (_voiceNum)
        {
            // The check skips the sprite update if this runs before Start has assigned _voiceNum.
            _voiceNum.sprite2D = System.Array.Find(_statusSprites, (sprite) => sprite.name.Equals("prf_btn_voice_txt_" + (_pressCount + 1)));
        }
    }
}
