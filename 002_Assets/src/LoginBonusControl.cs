/*
 * Runs the login bonus screen. Start fills one panel per login master entry with reward icons,
 * shows stamps for the days already reached, places each stamp at a repeatable random offset, and
 * builds a fixed list of dialogue lines that includes today's and tomorrow's reward names. Update
 * then plays two phases in order: a one-second stamp drop on today's panel, then a typed-out
 * reveal of the current line. A release tap finishes the current line or moves to the next one;
 * after the last line it leaves for the box login bonus scene or for home. Panels are found by
 * names built from master keys, so keys must match the panel object names.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LoginBonusControl : MonoBehaviour {
    //スタンプの跳ねる時間
    private const float STUMP_TIME = 1.0f;
    //スタンプが跳ねるときの大きさ(倍数)
    private const float STUMP_UP_SCALE = 5.0f;
    //テキストのスクロール速度
    private const float TEXT_TIME = 0.05f;
    //アイテムの種類表す定数
    private const int ITEM_TYPE_CHARACTER = 1;
    /// <summary>
    /// Reward type codes compared with each reward's Type; any other code falls to the default icon
    /// and an ID-based name.
    /// </summary>
    private const int ITEM_TYPE_COIN = 2;
    private const int ITEM_TYPE_ITEM = 3;
    private const int ITEM_TYPE_ACCESSORY = 4;

    //スタンプの跳ねた時間
    private float _stumpTime;
    //スタンプの位置決め用乱数
    private List< int > _randoms;
    //テキスト
    private List< string > _texts;
    //テキストの行数
    private int _textLine;
    //テキストの表示時間
    private float _textTime;
    //無反応時間
    private int _onPressCounter;

    void Start() {

        //ナビにガイドさんを表示
        GameObject.Find( "Navi" ).GetComponent< UI2DSprite >().sprite2D = ResourceManager.loadSprite( ResourceManager.FileType.ADV_GUEST, 10001, 1, 1, new Vector2(), true );
        GameObject.Find( "Navi/Face" ).GetComponent< UI2DSprite >().sprite2D = ResourceManager.loadSpriteFace( ResourceManager.FileTypeSlice.ADV_GUEST, 10001, 1, 1, new Vector2() );

        SoundSwitchManager.playBGM("Audio/BGM/bgm02", this, true);
        SoundSwitchManager.playVoicePut( "8000_0020" );

        _stumpTime = 0.0f;
        _textLine = 0;
        _textTime = 0.0f;

        //スタンプの位置決めをランダムにする　seedを設定して再現用
        _randoms = new List< int >();
        // Seeding with 0 before drawing gives the same sequence on every launch, so each day's
        // stamp sits at the same offset on every visit.
        UnityEngine.Random.seed = 0;
        // One value in 0..9999 is drawn per login master entry and indexed by key minus 1.
        int count = MasterData.mstLogIn.Count;
        for( int i = 0; count > i; i++ ) {
            _randoms.Add( UnityEngine.Random.Range( 0, 10000 ) );
        }

        //会話文
        _texts = new List< string >();
        _texts.Add( "本日もジャパリパークに遊びに来てくれて\nありがとうございます！" );//0
        _texts.Add( "ゲームを始めたばかりのあなたに\nとってもお得なログインボーナスのお届けです！" );//1
        string tomorrowItem = string.Empty;
        string todayItem = string.Empty;
        //データの入力
        foreach( KeyValuePair< int, MstLogin > item in MasterData.mstLogIn ) {
            string indexLogin = item.Key.ToString();
            MstLogin login = item.Value;
            // The panel path is "Panel" followed by the master key, so each key needs a matching
            // object under the panel.
            GameObject obj = GameObject.Find( "UI Root/Window/Panel/Panel" + indexLogin );
            // All rewards of a day write the same Item sprite, so the last reward's icon is the
            // one shown, while the text below lists every reward.
            for( int i = 0; login.rewardList.Count > i; i++ ) {
                //非表示のアイテムアイコンを表示させる
                obj.transform.FindChild( "Item" ).gameObject.SetActive( true );
                switch( login.rewardList[ i ].Type ) {
                    case ITEM_TYPE_CHARACTER://キャラクターなら
                        //その他の表示もいじる
                        obj.transform.FindChild( "Base" ).gameObject.SetActive( true );
                        obj.transform.FindChild( "Circle" ).gameObject.SetActive( true );
                        obj.transform.FindChild( "Rare" ).gameObject.SetActive( true );
                        // The sprites come back as icon, circle base, circle frame and rarity
                        // badge; ID 0 gives four nulls.
                        Sprite[] sprites = getCharacterSprite( login.rewardList[ i ].TypeValue );
                        obj.transform.FindChild( "Item" ).GetComponent< UI2DSprite >().sprite2D = sprites[ 0 ];
                        obj.transform.FindChild( "Base" ).GetComponent< UI2DSprite >().sprite2D = sprites[ 1 ];
                        obj.transform.FindChild( "Circle" ).GetComponent< UI2DSprite >().sprite2D = sprites[ 2 ];
                        obj.transform.FindChild( "Rare" ).GetComponent< UI2DSprite >().sprite2D = sprites[ 3 ];
                        break;
                    case ITEM_TYPE_COIN://ジャパリコインなら
                        obj.transform.FindChild( "Item" ).GetComponent< UI2DSprite >().sprite2D = ResourceManager.loadSprite( ResourceManager.FileType.ITEM, 5, true );
                        break;
                    case ITEM_TYPE_ITEM://アイテムなら
                        obj.transform.FindChild( "Item" ).GetComponent< UI2DSprite >().sprite2D = getItemSprite( login.rewardList[ i ].TypeValue );
                        break;
                    case ITEM_TYPE_ACCESSORY://アクセサリーなら
                        obj.transform.FindChild( "Item" ).GetComponent< UI2DSprite >().sprite2D = getAccessorySprite( login.rewardList[ i ].TypeValue );
                        break;
                    default:
                        obj.transform.FindChild( "Item" ).GetComponent< UI2DSprite >().sprite2D = ResourceManager.loadSprite( ResourceManager.FileType.ITEM, 4, true );
                        break;
                }
                //テキスト処理
                if( UserData.trnMypageLogin.count == int.Parse( indexLogin ) ) {
                    //本日のアイテム取得テキスト
                    if( string.Empty != todayItem ) {
                        // Names after the first are joined with "と".
                        todayItem += "と";
                    }
                    todayItem += getItemName( login.rewardList[ i ].Type, login.rewardList[ i ].TypeValue, login.rewardList[ i ].Amount );
                }
                // Tomorrow wraps after the last day. With 10 entries, a count of 3 gives 4, and a
                // count of 10 gives 1.
                if( ( UserData.trnMypageLogin.count % count + 1 ) == int.Parse( indexLogin ) ) {
                    //明日アイテムの予告テキスト
                    if( string.Empty != tomorrowItem ) {
                        tomorrowItem += "と";
                    }
                    tomorrowItem += getItemName( login.rewardList[ i ].Type, login.rewardList[ i ].TypeValue, login.rewardList[ i ].Amount );
                }
            }
            //スタンプの表示
            if( UserData.trnMypageLogin.count >= int.Parse( indexLogin ) ) {
                // Stamps show for every day up to and including today's count.
                obj.transform.FindChild( "Stamp" ).gameObject.SetActive( true );
            }
            //スタンプの大きさ調整　5で割って縮める処理を含む
            obj.transform.FindChild( "Stamp" ).localPosition = new Vector3( ( _randoms[ int.Parse( indexLogin ) - 1 ] / 100 - 50 ) / 5f, ( _randoms[ int.Parse( indexLogin ) - 1 ] % 100 - 50 ) / 5f, 0f );
        }
        // If no key equals today's count, todayItem stays empty in this line.
        _texts.Add( "本日の初心者応援プレゼントは\n" + todayItem + "です！\n大切に使ってくださいね♪" );//2
        _texts.Add( "明日の初心者応援プレゼントは\n" + tomorrowItem + "です！\nお楽しみに♪" );//3
        _texts.Add( "10日間プレイしていただけると、\n★4以上のフレンズが獲得できる、\n★4以上確定スカウトチケットをプレゼントします！" );//4
        _texts.Add( "どんなフレンズに会えるか、とても楽しみですね♪" );//5

        string title = "ログインボーナス";
        // Loaded script text replaces the default title only when it is not empty.
        string translaleStr = ResourceManager.loadSenarioScript( "common/common/login_bonus.txt" );
        if( 0 < translaleStr.Length ) {
            title = translaleStr;
        }
        GameObject.Find( "UI Root/Title/titleText" ).GetComponent< UILabel >().text = title;
    }

    void Update() {
        // The tap cooldown counts down one step per frame.
        if( 0 < _onPressCounter ) {
            _onPressCounter --;
        }
        // The stamp phase runs first, so text does not start until it has finished.
        if( STUMP_TIME > _stumpTime ) {
            _stumpTime += Time.deltaTime;
            //スタンプの処理
            stumpUpDate();
            return;
        }
        // A line takes its length times 0.05 s to reveal; 40 characters take 2 s. After that,
        // Update does nothing until a tap.
        if( ( _texts[ _textLine ].Length * TEXT_TIME ) > _textTime ) {
            _textTime += Time.deltaTime;
            //テキストの処理
            textUpDate();
            return;
        }
    }

    void OnPress( bool isDown ) {
        // After any press event, further events are ignored for TAP_COUNT frames, including
        // presses during the stamp phase.
        if( 0 < _onPressCounter ) {
            return;
        }
        _onPressCounter = GameSettings.TAP_COUNT;
        if( STUMP_TIME > _stumpTime ) {
            return;
        }//演出処理中はタップ反応しない
        // Only release events act: they finish a partly shown line, leave after the last line, or
        // move to the next line.
        if( false == isDown ) {
            //テキストの処理
            if( ( _texts[ _textLine ].Length * TEXT_TIME ) > _textTime ) {
                _textTime = _texts[ _textLine ].Length * TEXT_TIME;
                //タップでテキスト最後までスキップ
                textUpDate();
            } else if( ( _texts.Count - 1 ) == _textLine ) {
                //戻る
                //箱からログインボーナスシーンに行く場合
                if( null != UserData.boxLoginBonus ) {
                    SceneTransitionManager.LoadLevel( "BoxLoginBonusScene", true, true, true );
                    return;
                }
                //通常起動の場合ホーム
                SceneTransitionManager.LoadLevel( "HomeScene", true, true, true );
            } else {
                _textTime = 0;
                _textLine++;
                //タップテキスト改行
                textUpDate();
            }
        }
    }

    private void stumpUpDate() {
        //該当スタンプだけを出現させたい
        GameObject obj = GameObject.Find( "UI Root/Window/Panel/Panel" + UserData.trnMypageLogin.count.ToString() );
        //スタンプの跳ねる大きさ
        float scale = Math.Max( ( ( 1f - _stumpTime ) / STUMP_TIME * STUMP_UP_SCALE + 1f ), 1f );
        //スタンプの跳ねるエフェクト
        obj.transform.FindChild( "Stamp" ).localScale = new Vector3( scale, scale, 1f );
        // This runs on exactly one frame, because Update stops calling stumpUpDate once the time
        // reaches STUMP_TIME. The effect object is activated, moved under today's panel and given
        // the same offset as today's stamp.
        if( STUMP_TIME <= _stumpTime ) {
            //当日のスタンプ
            int count = UserData.trnMypageLogin.count;
            GameObject.Find( "UI Root/Window/Panel" ).transform.FindChild( "EffectStamp" ).gameObject.SetActive( true );
            GameObject parent = GameObject.Find( "UI Root/Window/Panel/Panel" + count.ToString() );
            GameObject.Find( "UI Root/Window/Panel" ).transform.FindChild( "EffectStamp" ).parent = parent.transform;
            parent.transform.FindChild( "EffectStamp" ).localPosition = new Vector3( ( _randoms[ count - 1 ] / 100 - 50 ) / 5f, ( _randoms[ count - 1 ] % 100 - 50 ) / 5f, 0f );
        }
    }

    private void textUpDate() {
        UILabel label = GameObject.Find( "UI Root/TextWindow/Label" ).GetComponent< UILabel >();

        // Shows the full line once its time is up, nothing before the first character's time, and
        // otherwise the first t / 0.05 characters; at t = 0.23 that is 4.
        if( ( _texts[ _textLine ].Length * TEXT_TIME ) <= _textTime ) {
            label.text = enterText( _texts[ _textLine ], 28 );
        } else if( TEXT_TIME > _textTime ) {
            label.text = string.Empty;
        } else {
            label.text = enterText( _texts[ _textLine ].Substring( 0, (int)( _textTime / TEXT_TIME ) ), 28 );
        }
    }

    /// <summary>
    /// Splits each existing line into pieces of enterPosition characters. With 28, a 60-character
    /// line becomes 28, 28 and 4, and a 56-character line becomes 28 and 28 with no empty line. The
    /// final Substring drops the trailing newline.
    /// </summary>
    private string enterText( string baseText, int enterPosition ) {
        string endText = string.Empty;
        string[] splitText = baseText.Split( '\n' );
        for( int i = 0; splitText.Length > i; i++ ) {
            int j = 0;
            for( j = 0; splitText[ i ].Length > (j + enterPosition); j += enterPosition ) {
                endText += splitText[ i ].Substring( j, enterPosition );
                endText += "\n";
            }
            endText += splitText[ i ].Substring( j, splitText[ i ].Length - j );
            endText += "\n";
        }
        return endText.Substring( 0, endText.Length - 1 );
    }

    private string getItemName( int type, int typeValue, int amount ) {
        switch( type ) {
            case ITEM_TYPE_CHARACTER:
                return getCharacterName( typeValue );
            case ITEM_TYPE_COIN:
                return "ジャパリコイン" + amount.ToString() + "枚";
            case ITEM_TYPE_ITEM:
                return getItemName( typeValue, amount );
            case ITEM_TYPE_ACCESSORY:
                return getAccessoryName( typeValue, amount );
            default:
                // Unknown types show their type and value so the entry is still visible in the
                // text.
                return "アイテムID" + type.ToString() + "-" + typeValue.ToString();
        }
    }

    private Sprite[] getCharacterSprite( int id ) {
        Sprite[] sprites = new Sprite[ 4 ];
        if( 0 == id ) {
            sprites[ 0 ] = null;
            sprites[ 1 ] = null;
            sprites[ 2 ] = null;
            sprites[ 3 ] = null;
            return sprites;
        }
        //キャラクターアイコン
        //キャラクター円背景
        //キャラクター円装飾
        //キャラクター勲章
        int attr = MasterData.mstCharacter[ id ].Attribute;
        int rare = MasterData.mstCharacter[ id ].Rarity;
        int eventFlag = MasterData.mstCharacter[ id ].EventLimitBreakFlag;
        sprites[ 0 ] = ResourceManager.loadSprite( ResourceManager.FileType.CHARA_ICON, id, true );
        sprites[ 1 ] = ResourceManager.loadSprite( ResourceManager.FileType.CHARA_CIRCLE_BASE, attr, rare, true );
        sprites[ 2 ] = ResourceManager.loadSprite( ResourceManager.FileType.CHARA_CIRCLE_FRAME, attr, rare, true );
        sprites[ 3 ] = ResourceManager.loadSprite( ResourceManager.FileType.CHARA_CIRCLE_RARE, eventFlag, rare, true );
        return sprites;
    }

    private string getCharacterName( int id ) {
        if( 0 == id ) {
            return string.Empty;
        }
        return MasterData.mstCharacter[ id ].Name;
    }

    private Sprite getItemSprite( int id ) {
        if( 0 == id ) {
            return null;
        }
        Sprite sprite = ResourceManager.loadSprite( ResourceManager.FileType.ITEM, id, true );
        return sprite;
    }

    private string getItemName( int id, int amount ) {
        // Item IDs missing from the master give an empty name instead of a lookup error.
        if( 0 == id || false == MasterData.mstItem.ContainsKey( id ) ) {
            return string.Empty;
        }
        return MasterData.mstItem[ id ].Name + amount.ToString() + MasterData.mstItem[ id ].unit;
    }

    private Sprite getAccessorySprite( int id ) {
        if( 0 == id ) {
            return null;
        }
        Sprite sprite = ResourceManager.loadSprite( ResourceManager.FileType.ITEM_ACCESSORY, id, true );

        return sprite;
    }

    private string getAccessoryName( int id, int amount ) {
        if( 0 == id ) {
            return string.Empty;
        }
        string result = MasterData.mstAccessory[ id ].Name;
        // The count suffix is added only for amounts above 1.
        if( 1 < amount ) {
            result += amount.ToString() + "個";
        }
        return result;
    }
}
