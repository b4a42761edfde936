/*
 * Holds game-wide static settings and session state. It provides the 960x640 reference screen that
 * ScreenScale and Offset turn into a fit scale and centering offset, and the cookie, unique id and
 * device token. CONNECT_TYPE is what GetHostUrl turns into a base address. Other parts are field
 * and attribute name tables, friendship values parsed from text, and helpers for the purchase
 * prompt, weekday numbering and the stamina-recovery notification. Field names begin as a built-in
 * table and are replaced from a scenario text file on the first lookup that finds that file
 * non-empty. Friendship values keep their defaults until their setter methods receive parameter
 * text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// ゲーム全体に関する情報を格納
/// </summary>
public static class GameSettings
{

    // ゲームのベースとなる設定
    public const int SCREEN_WIDTH = 960;                   // 画面幅(NGUIの設定)
    public const int SCREEN_HEIGHT = 640;                  // 画面高さ(NGUIの設定)

    public const int CONNECT_TIMEOUT = 300;                // 通信処理のタイムアウト時間(単位:時間) 
    public const int RESOURCES_TIMEOUT = 300;              // リソース処理のタイムアウト時間(単位:時間) 

    // ダイアログ 
    public const string DIALOGTEXT_NO_EVENT = "現在、イベントクエストは開催されていません。";		//イベント未実施時のストーリー選択出力メッセージ 

    // APIハッシュ化に利用申請共通情報
    public static string APP_VER = "133";                  // アプリバージョン
    public static string _cookie = string.Empty;           // ログイン処理で受け取ったCookieを格納
    public static string _validateUniqId = string.Empty;   // アプリ起動して最初に取得するユニークID パスワード登録後はパスワード登録時のIDを格納
    public static string _deviceToken = "aaaaaaaaaaaaaaaaaaaaaa";

    /// <summary>
    /// The three properties below only forward to the public backing fields above and add no
    /// checks, so reads and writes through either path see the same value.
    /// </summary>
    public static string Cookie
    {
        get
        {
            return _cookie;
        }
        set
        {
            _cookie = value;
        }
    }

    public static string ValidateUniqId
    {
        get
        {
            return _validateUniqId;
        }
        set
        {
            _validateUniqId = value;
        }
    }

    public static string DeviceToken
    {
        get
        {
            return _deviceToken;
        }
        set
        {
            _deviceToken = value;
        }
    }

    // API通信先
    public enum ConnectType
    {
        Alpha,      // alpha
        Beta,       // beta
        Beta1,      // beta
        Beta2,      // beta
        PreDebug,
        DataTest,   // マスターデータ稼働試験用
        Staging,    // 動作試験直前までの本番サーバと同じマスタを使用する場合に利用
        Release     // 本番
    }

    /// <summary>
    /// Selects which case GetHostUrl uses, but a non-empty ConnectData.urlApp overrides whatever
    /// address this picks.
    /// </summary>
    public static ConnectType CONNECT_TYPE = ConnectType.Release;

    /// <summary>
    /// Passed to the client's postConnect to choose the request; the group list screen posts
    /// GroupList before building its windows.
    /// </summary>
    public enum ApiType
    {
        RegisterAccount,	// アカウント登録(ゲーム開始時)
        Login,	            // ログイン
        PostDeviceToken,	// デバイストークン設定
        Home,	            // プレイヤーホーム
        QuestStart,	        // クエスト進行(クエスト開始時)
        QuestResult,	    // クエスト進行(クエスト結果時)
        CharacterBuildup,	// キャラ強化
        CharacterEvolution, // キャラ強化(特訓)
        CharacterSale,	    // キャラ切り売り
        CharacterRegisterDeck,	// 編成編集[キャラ装備]
        CharacterDetail,	// キャラ詳細取得
        CharacterProtect,	// キャラ[プロテクト]ON/OFF
        FriendList,	        // 協力者[リスト]
        FriendApply,	    // 協力者[申請中に変更]
        FriendCancel,	    // 協力者[申請取り消し]
        FriendApprove,	    // 協力者[申請受諾]
        FriendReject,	    // 協力者[申請拒否]
        FriendRemove,	    // 協力者[削除]
        FriendSearch,	    // フレンド[検索]
        FriendSearchRandom,	// フレンド[ランダム取得]
        ItemUse,	        // アイテム使用
        MoneyUse,	        // コイン使用
        Present,	        // プレゼント
        GachaList,	        // ガチャ一覧
        Gacha,	            // ガチャ
        CharacterAlbum,	    // 図鑑
        ShopLineupList,	    // ショップ[ラインアップ取得]
        ShopProductList,	// ショップ[商品一覧]
        ShopBuyItem,	    // ショップ[アイテム購入]
        ShopBoxExtension,	// ショップ[アイテムBOX拡張]
        ShopBuyMoney,	    // ショップ[お金購入]
        ShopBuyMoneyGP,	    // ショップ[お金購入(ＧＰ)]
        EquipAccessory,	    // アクセサリ装着
        EquipCostume,	    // 衣装装備
        PresentList,	    // プレゼント受取[リスト取得]
        PresentGet,	        // プレゼント受取[受取]
        AccessorySale,	    // アクセサリ切り売り
        SetProfile,	        // プレイヤープロフィール設定
        SetTutorial,	    // チュートリアル更新
        GetSupporter,	    // あんたセレクト 
        BusBuildUp,	        // バス強化 
        MissionProgress,	// ミッション進捗取得
        levelMissionProgress,	// レベルミッション進捗取得
        ResourceCheck,	    // リソースチェック
        MissionReward,	    // ミッション報酬取得
        LimitBreak,	        // LIMITBREAK
        GetDeviceId,        //  dアカウント
        SetDevicePass,      //  dアカウント
        ChangeDevice,       //  dアカウント
        GroupList,          //  コレクション 
        ProgressUpdate,     //  進捗データ取得
        CostumeSale,        //  衣装売却

        RaidInfo,           //  レイドイベント
        RaidShare,          //  レイドイベント
        RaidReward,         //  レイドイベント

        InspectionCheck,    //  メンテナンス
        BusExteriorChange,  //  バス塗装変更
        SetOption           //  設定画面
        ,RaidUpdate          //  レイドイベント：挑戦回数更新
        ,StoryProgress      // ストーリー進捗
        ,SelectBoxLogin      // セレクトチケットログイン
        ,LevelupReset, //レベルアップ再設定(デバッグ)
    }

    /// <summary>
    /// Values are explicit and 5 is not assigned, so a reward type of 5 matches no member here.
    /// </summary>
    public enum ItemRewardType
    {
        CHARACTER = 1,
        COIN = 2,
        ITEM = 3,
        ACCESSORY = 4,
        COSTUME = 6,
    }

    // PlayerPrefsのキー
    public enum StatusString
    {
        newDrawShopScene,   // ショップ新着表示
        first_shop,         // 初回ショップ
    }

    // ショップ[アイテムBOX拡張]の種類(バナー画像番号)
    public enum SHOP_EXTENSION
    {
        CHARA = 1,          // キャラ
        ACCESSORY = 2,      // アクセサリ
    }

    // 衣装の装備条件サイズ
    public enum COND_SIZE_TYPE
    {
        /// <summary>
        /// Counting starts at 1, so the members run 1 to 6 in order: S only 1, M only 2, L only 3,
        /// then not S 4, not M 5, not L 6.
        /// </summary>
        BOTH_S = 1,         // Sのみ
        BOTH_M,             // Mのみ
        BOTH_L,             // Lのみ
        BOTH_NOT_S,         // S以外
        BOTH_NOT_M,         // M以外
        BOTH_NOT_L,         // L以外
    }

    // その他
    public static bool DEBUG_BUILD = false;

    public static bool DEBUG_LOG = false;                  // is it output log.
    public static bool UPDATES_FUNCTIAON = false;          // アップデート処理の有効フラグ
    public static bool UPDATES_FUNCTIAON2 = false;         // アップデート処理の有効フラグ(第二次)
    public static bool UPDATES_FUNCTIAON3 = true;         // アップデート処理の有効フラグ(第三次)(2015/11/24~)
    public static bool DEBUG_ADV = true;


    static bool _fastInfo = true;
    /// <summary>
    /// Starts true and can only be switched off: assigning true is ignored, so once false it stays
    /// false until the static state is reset.
    /// </summary>
    public static bool FastInfo
    {
        get
        {
            return _fastInfo;
        }
        set
        {
            // オフにする場合のみ反映する
            if (value == false) {
                _fastInfo = value;
            }
        }
    }

    /// <summary>
    /// Takes the smaller of the width and height ratios so the whole 960x640 area fits on screen.
    /// For example, a 1136x640 screen gives 1.183 across and 1.0 down, so the scale is 1.0.
    /// </summary>
    public static float ScreenScale
    {
        get
        {
            float scaleWidth = ((float)Screen.width) / ((float)GameSettings.SCREEN_WIDTH);
            float scaleHeight = ((float)Screen.height) / ((float)GameSettings.SCREEN_HEIGHT);
            float scale = scaleWidth > scaleHeight ? scaleHeight : scaleWidth;
            return scale;
        }
    }

    /// <summary>
    /// Centers the scaled reference area by splitting the leftover space on each axis in half. With
    /// 1136x640 and scale 1.0, X is (1136 - 960) / 2 = 88 and Y is 0.
    /// </summary>
    public static Vector2 Offset
    {
        get
        {
            float scale = GameSettings.ScreenScale;
            float offsetX = (Screen.width - GameSettings.SCREEN_WIDTH * scale) / 2.0f;
            float offsetY = (Screen.height - GameSettings.SCREEN_HEIGHT * scale) / 2.0f;
            Vector2 result = new Vector2(offsetX, offsetY);
            return result;
        }
    }


    /// <summary>
    /// Maps CONNECT_TYPE to a base address, with PreDebug and DataTest sharing one; a value outside
    /// the enum leaves the string empty.
    /// </summary>
    public static string GetHostUrl()
    {
        string url = string.Empty;
        switch (GameSettings.CONNECT_TYPE)
        {
            case ConnectType.Alpha:
                url = "http://web-a1.dev.game-studio.example/";
                break;

            case ConnectType.Beta:
                url = "http://web-beta.dev.game-studio.example/";
                break;

            case ConnectType.Beta1:
                url = "http://web-b1.dev.game-studio.example/";
                break;

            case ConnectType.Beta2:
                url = "http://web-b2.dev.game-studio.example/";
                break;

            case ConnectType.PreDebug:
                url = "http://web-pre-d.dev.game-studio.example/";
                break;

            case ConnectType.DataTest:
                url = "http://web-pre-d.dev.game-studio.example/";
                break;

            case ConnectType.Staging:
                url = "http://web.stg.game-title.example/";
                break;

            case ConnectType.Release:
                url = "https://web.game-title.example/";
                break;

            default:
                break;
        }

        // Both the null check and the length check must pass before the override applies, so a
        // null or empty urlApp keeps the switch result.
        if (ConnectData.urlApp != null)
        {
            if (0 < ConnectData.urlApp.Length)
            {
                url = ConnectData.urlApp;
            }
        }

        return url;
    }

    // フィールド情報 --------->
    private static Dictionary<int, string> fieldNames = new Dictionary<int, string>()
		{
			{ 0,   "平原"  },
			{ 1,   "森林"  },
			{ 2,   "砂地"  },
			{ 3,   "水辺"  },
			{ 4,   "雪原"  },

			{ 5,   "雲海"  },
		};

    /// <summary>
    /// Set only after the field file yields non-empty text, so an empty file is read again on every
    /// lookup and the built-in table stays in use meanwhile.
    /// </summary>
    private static bool isFieldNameInit = false;

    // fieldDataを設定しているが、実際にはここから取得している。あまり理想的ではない
    public static string getFieldName(int fieldId)
    {
        // Lazy load: the first call that finds the file non-empty clears the built-in names and
        // rebuilds the table from the file's lines.
        if (!isFieldNameInit)
        {
            string param = ResourceManager.loadSenarioScript("common/common/field_param.txt");
            if (0 < param.Length)
            {
                fieldNames.Clear();
                // Each line must split into exactly two comma-separated parts, id then name; other
                // lines, such as a blank last line, are skipped. An id that is not an integer
                // makes int.Parse throw.
                string[] paramSplit = param.Split('\n');
                for (int ii = 0; paramSplit.Length > ii; ii++)
                {
                    string[] paramLine = paramSplit[ii].Split(',');
                    if (2 != paramLine.Length)
                    {
                        continue;
                    }
                    int paramFieldId = int.Parse(paramLine[0]);
                    string paramFieldName = paramLine[1];
                    // Id 100 is kept apart as the name for no field rather than stored in the
                    // dictionary, so it never counts toward getFieldNameCount or index lookups.
                    if (100 == paramFieldId)
                    {
                        noneFieldName = paramFieldName;
                    }
                    else
                    {
                        fieldNames[paramFieldId] = paramFieldName;
                    }
                }
                isFieldNameInit = true;
            }

        }




        // Id 100 returns the separate no-field name; any other id missing from the table returns a
        // fixed unknown-terrain text instead of throwing.
        if (100 == fieldId)
        {
            return noneFieldName;
        }
        if (fieldNames.ContainsKey(fieldId))
        {
            return fieldNames[fieldId];
        }

        return "未知の地形";
    }

    /// <summary>
    /// Does not trigger loading, so before any lookup it counts the six built-in entries; after
    /// loading it counts the file's entries other than id 100.
    /// </summary>
    public static int getFieldNameCount()
    {
        return fieldNames.Count;
    }

    /// <summary>
    /// Converts a zero-based position into a field id, loading the file exactly as getFieldName
    /// does. The position follows the dictionary's enumeration order, not sorted ids.
    /// </summary>
    public static int getFieldIdFromIndex(int targetIndex)
    {

        if (!isFieldNameInit)
        {
            string param = ResourceManager.loadSenarioScript("common/common/field_param.txt");
            if (0 < param.Length)
            {
                fieldNames.Clear();
                string[] paramSplit = param.Split('\n');
                for (int ii = 0; paramSplit.Length > ii; ii++)
                {
                    string[] paramLine = paramSplit[ii].Split(',');
                    if (2 != paramLine.Length)
                    {
                        continue;
                    }
                    int paramFieldId = int.Parse(paramLine[0]);
                    string paramFieldName = paramLine[1];
                    if (100 == paramFieldId)
                    {
                        noneFieldName = paramFieldName;
                    }
                    else
                    {
                        fieldNames[paramFieldId] = paramFieldName;
                    }
                }
                isFieldNameInit = true;
            }

        }


        // The counter advances past each entry until it equals targetIndex, and that entry's key
        // is returned. A negative index, or one at or beyond the count, falls through to -1.
        int count = 0;
        foreach (var data in fieldNames)
        {
            if (targetIndex != count)
            {
                count++;
                continue;
            }

            return data.Key;
        }


        // 例外
        return -1;
    }

    /// <summary>
    /// Declared after the methods that use it, but static initializers run before any static member
    /// is used, so it already holds its default on first lookup.
    /// </summary>
    private static string noneFieldName = "なし";


    // 属性情報
    public static string[] attributeNames = new string[]{
            string.Empty,
            "ピュア",  // 1
            string.Empty,
            string.Empty,
            "パッション", // 4
            "クール"  // 5
        };

    // フィールド情報 <---------

    //<ソートの初期表示×フィルタの初期表示>対応コード
    public static int PARTY_FILTER_VER = 1;         //パーティ編集改良バージョン

    // 図鑑詳細の一覧用
    public static int InfoDrawType = INFO_DRAW_OLD;
    /// <summary>
    /// InfoDrawType starts as INFO_DRAW_OLD; reading these consts in its initializer is fine
    /// because they are compile-time values.
    /// </summary>
    public const int INFO_DRAW_NEW = 0;
    public const int INFO_DRAW_OLD = 1;

    /// <summary>
    /// How many frames the button scripts ignore input after each accepted press event; at 0, no
    /// press is ever blocked.
    /// </summary>
    public static int TAP_COUNT = 0;

    // フレンドシップ
    static int _friendShipMax = 200;
    public static int FriendShipMax { get { return _friendShipMax; } }
    /// <summary>
    /// Replaces the default of 200 with the parsed integer. Text that is not an integer makes
    /// int.Parse throw and leaves the old value.
    /// </summary>
    public static void setFriendShipMax( string textParam )
    {
        _friendShipMax = int.Parse( textParam );
    }

    static float _friendShipUpHpRate = 0.0f;
    static float _friendShipUpAtkRate = 0.0f;
    public static float FriendShipUpHpRate { get { return _friendShipUpHpRate; } }
    public static float FriendShipUpAtkRate { get { return _friendShipUpAtkRate; } }
    /// <summary>
    /// Expects space-separated tokens such as HP=0.1 ATK=0.05. Each token starting with HP= or ATK=
    /// sets that rate, parsed with the invariant culture so a period is always the decimal mark.
    /// Other tokens are ignored, a missing key keeps its previous value, and a repeated key keeps
    /// the last one.
    /// </summary>
    public static void setFriendShipUpRate( string textParam )
    {
        string[] paramSplit = textParam.Split(' ');
        for (int ii = 0; paramSplit.Length > ii; ii++)
        {
            string check = "HP=";
            if( paramSplit[ii].StartsWith( check ) )
            {
                _friendShipUpHpRate = float.Parse( paramSplit[ii].Substring( check.Length ) , CultureInfo.InvariantCulture);
            }
            
            check = "ATK=";
            if( paramSplit[ii].StartsWith( check ) )
            {
                _friendShipUpAtkRate = float.Parse( paramSplit[ii].Substring( check.Length ) , CultureInfo.InvariantCulture);
            }
        }
    }
	
	public static bool _isPurchase = true;
	/// <summary>
	/// With purchasing enabled, shows a two-button dialog and passes openProduct after the two
	/// labels; otherwise shows a one-button notice and openProduct is not passed at all.
	/// </summary>
	public static void OpenPurchase(System.Action openProduct)
	{
		if( GameSettings._isPurchase){
			CommonDialog.OpenFromText("キラキラが不足しています!\nキラキラを購入しますか？","いいえ","はい",null,openProduct); 
		}else{
			CommonDialog.OpenFromText("キラキラが不足しています!","OK",null); 
		}
	}
	
	
	/// <summary>
	/// Numbers the local weekday 1 for Sunday through 7 for Saturday, which is DayOfWeek's value
	/// plus one.
	/// </summary>
	public static int getNowWeek()
	{
		System.DateTime date = System.DateTime.Now;
		System.DayOfWeek week = date.DayOfWeek;

		switch( week )
		{
		case System.DayOfWeek.Sunday:
			return 1;
		case System.DayOfWeek.Monday:
			return 2;
		case System.DayOfWeek.Tuesday:
			return 3;
		case System.DayOfWeek.Wednesday:
			return 4;
		case System.DayOfWeek.Thursday:
			return 5;
		case System.DayOfWeek.Friday:
			return 6;
		case System.DayOfWeek.Saturday:
			return 7;
		default:	
			return 0;
		}
	}
	
	public static void cancelAlarm()
	{
		// 通知を全削除
        LocalPush.cancelAlarm();
	}
	
	/// <summary>
	/// Schedules a local notification for when stamina should be full. It returns at once if the
	/// stored Ap notice preference is 0; a missing preference reads as 1 and counts as enabled.
	/// </summary>
	public static void setAlarmApRecovery()
	{
		if (PlayerPrefs.GetInt(NoticeControl.getPrefLabel(NoticeControl.NOTICE_TYPE.Ap), 1)==0) {
			return;
		}
		
		// 現在時刻を経過時間(秒)へ変換する
		var time = System.DateTime.Now;
		// Now is converted to UTC seconds since the Unix epoch, the same scale the comparisons
		// below assume for staminaUpdateTime.
		time = time.ToUniversalTime();
		var baseTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		var timeSpan = time - baseTime;
		long sec = (long)timeSpan.TotalSeconds;
		
		// スタミナの回復を反映
		int staminaUpdateTime = UserData.trnUserBasic.staminaUpdateTime;
		int staminaRecoveryTime = UserData.trnUserBasic.staminaRecoveryTime;
		int playerLv = UserData.trnUserBasic.level;
		int nowStamina = UserData.trnUserBasic.stamina;
		int maxStamina = MasterData.mstLevel[playerLv].MaxStamina;
		
		
		// Example: updated at 1000, now 1750 and 300 seconds per point give (1750 - 1000) / 300 =
		// 2 points, capped at maxStamina. Integer division drops partial intervals.
		if (staminaUpdateTime < sec) {
			int UpLimit = (int)((sec - staminaUpdateTime) / staminaRecoveryTime);
			if (nowStamina + UpLimit < maxStamina) {
				nowStamina += UpLimit;
			} else {
				nowStamina = maxStamina;
			}
		}
		
		// スタミナ回復時間計算
		int MaxTime = staminaUpdateTime + (maxStamina - UserData.trnUserBasic.stamina) * staminaRecoveryTime;
		
		// スタミナ全回復が未来なら通知する
		if (MaxTime > sec) {
			// Only a future full-recovery time is scheduled, and the delay passed is the seconds
			// remaining from now; a time already reached sets nothing.
			long leftTime = MaxTime - sec;
			LocalPush.setAlarm ("けもフレ", "けもフレ", "APが全回復しました！", (int)leftTime, false, LocalPush.EFFECT_TYPE.USE_ALL);
		}
		
	}

    
}
