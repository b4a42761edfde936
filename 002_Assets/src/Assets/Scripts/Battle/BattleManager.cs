/*
 * Holds the battle scene's shared state and binds it to the NGUI header and icon widgets: most
 * property setters store a value and immediately rewrite a label found by its scene path. Awake
 * runs first. It reads the coefficient script, resets the drop lists and picks the bus, then finds
 * and hides many scene objects. It then calls BeginBattle to build the field, the deck and
 * supporter characters and the enemy UI slots, and points Wave at the first wave. The BeginWave
 * coroutine advances the wave counter, rewinds the backgrounds, replaces the previous enemies,
 * plays the wave animation and only then sets IsWaveRunning. Time.timeScale is shared through
 * IsDash and IsPause, which fall back to the static _battleSpeed.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;
using WWWKit;


public partial class BattleManager : MonoBehaviour
{
    /// <summary>
    /// Number of enemy UI slots (effect, balloon, skill balloon, HP gauge, Big marker) that
    /// BeginBattle creates; BeginWave indexes these lists by enemy position, so a wave with more
    /// enemies than this would run past them.
    /// </summary>
    public const int WAVE_MAX_ENEMY = 25;
    private const int UI_LAYER = 5;
    /// <summary>
    /// Layer given to every motion object created for deck characters, supporters and enemies.
    /// </summary>
    private const int SPINE_LAYER = 9;

    public static int BACK_LINE_X = -470;
    /// <summary>
    /// Supporters are placed 100 units left of this, at x = -800.
    /// </summary>
    public static float CHARACTER_INIT_X = -700;

    public static int ATTACK_CANCEL_LINE = -520;   //攻撃が取り消される

    public static int ATTACK_IMPACT_LINE = 570;

    public static float SCREEN_GOLL_POS = 300;

    public static int KOALA_SKILL_MOVE_END_X = 700;

    public static int FIELD_EFFECT_BIG = 1;

    const float SKILL_INTERVAL_TIME = 3.0f;

    //################################################
    //属性定数
    //================================================
    const int ATTRIBUTE_GREEN = 1;
    /// <summary>
    /// With ATTRIBUTE_GREEN these values match the non-empty entries of groupColor (indices 1, 4
    /// and 5).
    /// </summary>
    const int ATTRIBUTE_RED = 4;
    const int ATTRIBUTE_BLUE = 5;

    //--フィールドの画像数
    public const int FIELD_IMAGE_BASE_NUM = 4;

    private const float POSITIVE_CHANGE_LINE = 1.75f;
    private const float SKILL_ON_LINE = 50f;
    //################################################
    //属性相補倍率
    //================================================
    public float KOALA_SKILL_MOVE_SPEED = 30.0f;
    public float SAME_ATTRIBUTE_MULTIPLE_ATTACK = 1.2f; //同属性の場合攻撃力に掛けられる
    public float SAME_ATTRIBUTE_MULTIPLE_RECOVERY = 1.2f;   //同属性の場合回復に掛けられる
    public float SAME_ATTRIBUTE_CRITICAL_ATTACK = 1.5f; //同属性相性がイイ場合clitical
    public float RECOVERY_MULTIPLE = 1.0f;

    public float FIELD_MULTIPLE = 0.2f;

    /// <summary>
    /// Static, so these values set through setTutorialParam stay in place regardless of which
    /// BattleManager instance reads them; -1 is the value before any call.
    /// </summary>
    static int _type = -1;
    static int _wave = -1;

    // チュートリアルバトルの種別とウェーブ
    public static void setTutorialParam(int type, int wave)
    {
        // Only stores the pair; nothing here reacts to the change.
        _type = type;
        _wave = wave;
    }

    // チュートリアルバトル終了時のコールバック
    public static void setTutorialEndCallBack(Action callback)
    {
        // Kept in the static _tutorialEndCB, so the callback outlives any single BattleManager
        // instance.
        _tutorialEndCB = callback;
    }

    //演出用_宣言
    public static float _battleSpeed;
    public bool IsWaveRunning;

    #region 経験値、ゴールド、トレジャーチェスト
    private int __acquiredExp;
    private int __acquiredGold;
    private bool _acquiredTreasureChestDraw;
    /// <summary>
    /// Every assignment rewrites the header label; with the "#,#" format 1234567 shows as
    /// "1,234,567" under a comma-grouping culture, and 0 shows as an empty string.
    /// </summary>
    public int AcquiredExp
    {
        get { return __acquiredExp; }
        set
        {
            __acquiredExp = value;
            GameObject.Find("UI Root/Header/AcquiredExp").GetComponent<UILabel>().text = string.Format("{0:#,#}", __acquiredExp);
        }
    }
    /// <summary>
    /// Besides updating the label, each assignment plays a sound effect, including assignments that
    /// leave the value unchanged.
    /// </summary>
    public int AcquiredGold
    {
        get { return __acquiredGold; }
        set
        {
            __acquiredGold = value;
            GameObject.Find("UI Root/Header/AcquiredGold").GetComponent<UILabel>().text = string.Format("{0:#,#}", __acquiredGold);
            GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_68");
        }
    }
    private int __acquiredTreasureChest;
    /// <summary>
    /// The value is always stored, but the label is only written while _acquiredTreasureChestDraw
    /// is true; Awake clears that flag from the coefficient file and hides the label and icon.
    /// </summary>
    public int AcquiredTreasureChest
    {
        get { return __acquiredTreasureChest; }
        set
        {
            __acquiredTreasureChest = value;
            if (_acquiredTreasureChestDraw)
            {
                GameObject.Find("UI Root/Header/AcquiredTreasureChest").GetComponent<UILabel>().text = string.Format("{0:#,#}", __acquiredTreasureChest);
            }
        }
    }
    #endregion
    #region 残り時間
    private float __totalSeconds;
    /// <summary>
    /// The header shows time left, not time used: with _limitTime 300 and TotalSeconds 125.7,
    /// seconds = (int)174.3 = 174, shown as "02:54".
    /// </summary>
    public float TotalSeconds
    {
        get { return __totalSeconds; }
        set
        {
            // Stored before the try block, so the value is kept even when the label update below
            // fails.
            __totalSeconds = value;

            // Any exception from the lookup, including a null _raidTime before Awake has found it,
            // is swallowed.
            try
            {
                if (_raidTime.activeSelf)
                {
                    int seconds = 0;
                    seconds = (int)(_limitTime - __totalSeconds);
                    int minutes = seconds / 60;
                    int numbers = seconds % 60;
                    GameObject.Find("UI Root/Header/RaidTime/time").GetComponent<UILabel>().text = minutes.ToString("00") + ":" + numbers.ToString("00");
                }
            }
            catch
            {
            }
        }
    }
    private float _timeAttackSeconds;
    #endregion

    #region けもリンクゲージ
    private float __totalKemonoPoint;
    /// <summary>
    /// Fixed time scale applied while IsDash is true.
    /// </summary>
    public static float DashTimeScale
    {
        get { return 2.5f; }
    }
    public static float TotalKemonoPointRecoverySpeed
    {
        get { return 30.0f; }
    }
    public void ModifyTotalKemonoPoint(int addPoint)
    {
        this.TotalKemonoPoint += addPoint;
    }
    /// <summary>
    /// Setter needs totalKpLabel to be assigned first; BeginBattle finds the label before its first
    /// assignment.
    /// </summary>
    public float TotalKemonoPoint
    {
        get { return __totalKemonoPoint; }
        set
        {
            // A decrease sets the label color to white.
            if (value < __totalKemonoPoint)
            {
                totalKpLabel.color = new Color(1, 1, 1);
            }
            // Capped at 999999; the label shows the truncated integer, so 1234.8 is displayed as
            // "1,234".
            __totalKemonoPoint = Mathf.Min(value, 999999.0f);
            totalKpLabel.text = string.Format("{0:#,#}", (int)__totalKemonoPoint);
        }
    }
    #endregion

    #region 経験値

    public void ModifyAcquiredExp(int addExp)
    {
        this.AcquiredExp += addExp;
    }
    #endregion

    #region Waveカウンター
    private int __maxWaveCount;
    /// <summary>
    /// Both wave properties rewrite the same label from both counters; Awake sets CurrentWaveCount
    /// to 0 before BeginBattle sets the maximum, so the label reads "Wave 0/N" until BeginWave
    /// increments it to "Wave 1/N".
    /// </summary>
    public int MaxWaveCount
    {
        get { return __maxWaveCount; }
        private set
        {
            __maxWaveCount = value;
            GameObject.Find("UI Root/Header/Wave").GetComponent<UILabel>().text = "Wave " + CurrentWaveCount + "/" + __maxWaveCount;
        }
    }
    private int __currentWaveCount;
    public int CurrentWaveCount
    {
        get { return __currentWaveCount; }
        private set
        {
            __currentWaveCount = value;
            GameObject.Find("UI Root/Header/Wave").GetComponent<UILabel>().text = "Wave " + __currentWaveCount + "/" + MaxWaveCount;
        }
    }
    #endregion

    #region Waveの敵の総数
    private int __remainingEnemyCount;
    /// <summary>
    /// Set from Wave.EnemyList.Count in Awake and at each BeginWave.
    /// </summary>
    public int RemainingEnemyCount
    {
        get { return __remainingEnemyCount; }
        private set
        {
            __remainingEnemyCount = value;
            GameObject.Find("UI Root/Header/EnemyCounter").GetComponent<UILabel>().text = __remainingEnemyCount.ToString();
        }
    }
    #endregion

    public int _winCound;
    public int _recallNum;

    GameObject FieldTypeObject;
    GameObject NocturnalityObject;
    GameObject GimmickObject;
    GameObject NearBackground;
    GameObject DistantBackground;
    List<GameObject> NearBackgroundBgList;
    List<GameObject> DistantBackgroundBgList;

    #region Wave情報
    //フィールドの全長
    public float FieldLength
    {
        get;
        private set;
    }

    //フィールドの開始地点
    public float _FieldPos
    {
        get;
        private set;
    }

    //フィールド画像の幅
    public float _FieldImageSize
    {
        get;
        private set;
    }

    /// <summary>
    /// Reset to 0, with _FieldPos, at the start of every wave.
    /// </summary>
    public int _FieldImageNearMoveCnt
    {
        get;
        private set;
    }

    public int _FieldImageDistantMoveCnt
    {
        get;
        private set;
    }

    //フィールドのタイプ
    //1-森　2-草原　3-河　4-海　5-池　6-平原　7-高原　8-砂漠　9-崖　10-泉　11-虹の地
    public int FieldType
    {
        get;
        private set;
    }

    //フィールドの夜判定フラグ [0-通常、1-夜]
    public int FieldNight
    {
        get;
        private set;
    }
    //フィールドのギミック適応有無 [0-なし 1-あり]
    public int FieldGimmick
    {
        get;
        private set;
    }

    //Wave開始時のフィールド演出のα値
    public float FieldEffectAlpha
    {
        get;
        private set;
    }

    //Wave開始時のフィールド演出のα時間
    public float FieldEffectAlphaTime
    {
        get;
        private set;
    }
    #endregion

    #region バトル速度1.2/2.5倍

    private bool __isDash;
    /// <summary>
    /// Applies the time scale at once on every assignment: 2.5 while dashing, otherwise
    /// _battleSpeed.
    /// </summary>
    public bool IsDash
    {
        get { return __isDash; }

        set
        {
            __isDash = value;
            Time.timeScale = __isDash ? DashTimeScale : _battleSpeed;
        }
    }
    #endregion

    #region ポーズボタン
    private bool __isPause;
    /// <summary>
    /// Repeated assignments of the same value return early; unpausing restores the dash scale or
    /// _battleSpeed depending on IsDash.
    /// </summary>
    public bool IsPause
    {
        get { return __isPause; }

        set
        {
            if (__isPause == value) { return; }

            __isPause = value;
            if (__isPause)
            {
                Time.timeScale = 0.0f;
            }
            else
            {
                Time.timeScale = IsDash ? DashTimeScale : _battleSpeed;
            }
        }
    }
    #endregion

    #region けもリンクのレベル

    public static int MaxKemonoLevel
    {
        get { return 16; }
    }

    private int __kemonoLevel;
    /// <summary>
    /// Values are clamped to 1..16 and an unchanged result returns early, so assigning 17 at level
    /// 16 does nothing.
    /// </summary>
    public int KemonoLevel
    {
        get { return __kemonoLevel; }
        private set
        {
            int level = Mathf.Clamp(value, 1, MaxKemonoLevel);
            // __kemonoLevel starts at 0, so the first assignment of 1 in BeginBattle is a change
            // and runs the cost lookup below.
            if (__kemonoLevel == level) { return; }

            __kemonoLevel = level;
            if (__kemonoLevel < MaxKemonoLevel)
            {
                // The cost comes from mstKemonoLevelUp indexed by the new level; at level 16 the
                // max branch runs instead and this lookup is skipped.
                KemonoLevelUpCost = MasterData.mstKemonoLevelUp[__kemonoLevel].NeedKp;
                GameObject.Find("Icon Root/Kp_up/KLvText").GetComponent<UILabel>().text = __kemonoLevel.ToString();
            }
            else
            {
                GameObject.Find("Icon Root/Kp_up/KLvText").GetComponent<UILabel>().text = string.Empty;
                // KemonoLevelMax must already be found; Awake does this before it calls
                // BeginBattle.
                NGUITools.SetActive(KemonoLevelMax, true);
            }
        }
    }

    /// <summary>
    /// At the maximum level the clamp makes this a no-op.
    /// </summary>
    public void IncrementKemonoLevel()
    {
        this.KemonoLevel++;
    }

    private int __kemonoLevelUpCost;
    public int KemonoLevelUpCost
    {
        get { return __kemonoLevelUpCost; }
        private set
        {
            __kemonoLevelUpCost = value;
            GameObject.Find("Icon Root/Kp_up/KpNumber").GetComponent<UILabel>().text = String.Format("{0:#,#}", __kemonoLevelUpCost);
        }
    }
    #endregion

    public static int MaxUpgradeLevel
    {
        get { return 31; }
    }

    #region ドロップアイテム
    /// <summary>
    /// Keyed by "Type_TypeValue", so drops of the same type and value are merged into one entry.
    /// </summary>
    public Dictionary<string, StartQuestData.MstQuestData.MstWaveData.EnemyListData.DropData> DropItemList
    {
        get;
        private set;
    }

    /// <summary>
    /// Keeps this battle's DropItemList and BattleResultControl.DropItemList in step; both get an
    /// entry under the same key whenever one does, which the lookup at the result list relies on.
    /// </summary>
    public void AddDropItem(StartQuestData.MstQuestData.MstWaveData.EnemyListData.DropData drop)
    {
        //同じアイテムなら数を増やす
        if (drop.Amount <= 0)
        {
            // Drops with zero or negative amount are ignored and never create an entry.
            return;
        }

        // For example a drop with Type 3 and TypeValue 10 gets key "3_10"; a later drop of amount
        // 1 on top of amount 2 leaves a total of 3.
        String key = String.Format("{0}_{1}", drop.Type, drop.TypeValue);
        if (DropItemList.ContainsKey(key))
        {
            StartQuestData.MstQuestData.MstWaveData.EnemyListData.DropData dropList = DropItemList[key];
            dropList.Amount += drop.Amount;

            // A new key puts the same object into both dictionaries, so the increment above
            // already covers the result list; only when they hold different objects is the result
            // entry increased separately.
            if (!ReferenceEquals(dropList, BattleResultControl.DropItemList[key]))
            {
                BattleResultControl.DropItemList[key].Amount += drop.Amount;
            }
            // AddAmount is accumulated only on the result list's entry.
            BattleResultControl.DropItemList[key].AddAmount += drop.AddAmount;
        }
        //違うアイテムなら新しく加える
        else
        {
            // The drop object itself is stored, not a copy, so later merges change the caller's
            // object too.
            DropItemList.Add(key, drop);
            if(BattleResultControl.DropItemList==null)
            {
                BattleResultControl.DropItemList = new Dictionary<string, StartQuestData.MstQuestData.MstWaveData.EnemyListData.DropData>();
            }
            BattleResultControl.DropItemList.Add(key, drop);

        }
    }
    #endregion

	#region けもリンクスキル中
	private bool __isPauseForSkill;
    /// <summary>
    /// Only records the flag; unlike IsPause it does not touch Time.timeScale.
    /// </summary>
    public bool IsPauseForSkill
    {
        get { return __isPauseForSkill; }

        set
        {
            if (__isPauseForSkill == value) { return; }

            __isPauseForSkill = value;
        }
    }
    #endregion

	                                                                                                                                                                                     /// <summary>
	                                                                                                                                                                                     /// Indexed by enemy Size (0..2) to scale the enemy
	                                                                                                                                                                                     /// motion object; Size above 1 also shows the Big
	                                                                                                                                                                                     /// marker.
	                                                                                                                                                                                     /// </summary>
	                                                                                                                                                                                     private float[] enemyScale = {0.54f, 0.77f, 1.0f};

	                                                                                                                                                                                     /// <summary>
	                                                                                                                                                                                     /// Holds only occupied deck slots, so an entry's
	                                                                                                                                                                                     /// index can be lower than its deck slot when an
	                                                                                                                                                                                     /// earlier slot is empty.
	                                                                                                                                                                                     /// </summary>
	                                                                                                                                                                                     public List<BattleCharacterControl> _characterControl = new List<BattleCharacterControl> ();
	public List<GameObject> _characterEffect = new List<GameObject>();
	public List<GameObject> Character_Link_light = new List<GameObject>();

	public List<GameObject> Big = new List<GameObject>();
	public List<GameObject> CharacterStatusBaloon = new List<GameObject>();
	GameObject RedAlert;
	/// <summary>
	/// One per character icon; Awake finds each and starts it hidden.
	/// </summary>
	private GameObject[] KPShort = new GameObject[CHARA_MAX];    //KP減少マテリアル

	public GameObject[] CharacterIcon = new GameObject[CHARA_MAX];

	GameObject[] CharacterIconSkillMax = new GameObject[CHARA_MAX];
	SkillMaxEffect[] _skillMaxEffect = new SkillMaxEffect[CHARA_MAX];

	public GameObject[] SlideObject = new GameObject[CHARA_MAX];

	public bool[] SlideObjectAction = new bool[CHARA_MAX];

	/// <summary>
	/// Static, so it is initialized before the instance array fields sized with it.
	/// </summary>
	public static int CHARA_MAX = 5;

	                                                                                                                                                                                     /// <summary>
	                                                                                                                                                                                     /// Rows are indexed by party size minus one;
	                                                                                                                                                                                     /// BeginWave uses row CHARA_MAX (the sixth) for
	                                                                                                                                                                                     /// enemies, so enemy 7 gets y = row[7 % 5] - 80 = 40
	                                                                                                                                                                                     /// - 80 = -40.
	                                                                                                                                                                                     /// </summary>
	                                                                                                                                                                                     private float[,] characterLocationY = new float[6,5] {
		{ 0f, 0f, 0f, 0f, 0f }, //1人
		{ -20f, 0f, 0f, 0f, 0f }, //2人

		{ -20f, 10f, 0f, 0f, 0f }, //3人
		{ -20f, 10f, 40f, 0f, 0f }, //4人

		{ -20f, 10f, 40f, 70f, 0f }, //5人

		{ -20f, 10f, 40f, 70f, 100f }
	};
	public List<BattleCharacterControl> _enemyControl = new List<BattleCharacterControl>();
	public List<GameObject> EnemyEffect = new List<GameObject> ();
	public List<GameObject> _enemyControlBaloon = new List<GameObject>();
	public List<GameObject> EnemyHPGauge = new List<GameObject>();
	public List<GameObject> _enemySkillBaloon = new List<GameObject>();
	public GameObject DamageNum_Chara;
	public GameObject PoisonDamageNum_Chara;
	public GameObject HitEffect_Chara;
	public GameObject DamageNum_Enemy;
	public GameObject PoisonDamageNum_Enemy;
	public GameObject HitEffect_Enemy;
	public GameObject DlopBox;
	public GameObject EnemyBreak;
	public GameObject SkillCharmEffectNG;
	public GameObject SkillCharmEffectOK;
	private UILabel totalKpLabel;
	private GameObject kpUpButton;
	public List<BattleCharacterControl> _supporterControl = new List<BattleCharacterControl>();
	public List<GameObject> _supporterEffect = new List<GameObject>();
	public List<GameObject> Supporter_Link_light = new List<GameObject>();
	public List<GameObject> _supporterControlBaloon = new List<GameObject>();
	public  List<GameObject> effectList = new List<GameObject>();
	public  List<SkillLimit> _useSkillEffect = new List<SkillLimit>();

	public float _fieldEffectProgressTime;
	public bool _skillFieldEffectCheck;
	public int _fieldEffect = -1;
	public int _fieldEffectUp = 0;

	public Dictionary<int, UIFont> _damageFontList = new Dictionary<int, UIFont>();
	string[] MissionFailedHints =
	{
		"属性には相性があります。敵が強い時は属性を意識してパーティを組みましょう！",
		"スキルゲージが溜まったらスキル発動のチャンス！　使いドコロを見極めて戦いを有利に進めましょう！",
		"時間経過や、敵を倒すことでKPが溜まります。KPはよく考えて使いましょう！",
		"キャラクターにアクセサリを持たせることで、ステータスが向上します！",
		"ストックEXPを使用することで、キャラクターを強化することができます！",
		"レアリティに応じた野生解放アイテムを使うことで、キャラクターのLv上限を増やします！",
		"ゴールドを消費してジャパリバスを強化することで、各種ステータスが向上します！",
		"スカウトで強力なキャラクターをゲットしよう！",
		"キャラクターには得意な地形、不得意な地形があります。クエストの地形を確認しておきましょう！",
		"夜行性キャラクターは、夜間のクエストでステータスが向上します！",
		"2人以上連続でスキルを発動させることで、けもリンクが発生します。戦況を一気に覆すチャンス！",
		"クエスト中に一度だけ、フレンドのパーティを呼ぶことが出来ます。使用するタイミングに注意しましょう！",
	};
	/// <summary>
	/// Stays 0 when no raid is selected; BeginWave then finds no matching raid.
	/// </summary>
	int _raidId;
	int _raidBossId;
	GameObject _raidTime;
	int _limitTime;
	int _continue;

	public int ConsumedKP;
	GameObject SingleSkillWindow;
	GameObject SingleSkillWindowAttack;
	GameObject Damage_light;
	GameObject TransitionWindow;
	GameObject UIRootKemoRink;
	Sprite[] Link_no;
	int CurrentBGMid;
	GameObject ParkGuide;
	GameObject Battle_win;
	GameObject Finish_wave;
	GameObject KemonoLevelMax;


	//ミッション100: (けもリンク)一度に攻撃(Attack)に参加した……(Groupに指定した名前)が……(人数)人に達している
	public int _mission100MaxAttack = 0;
	public int _mission101KemoLink = 0;
	public int _mission102GroupLink = 0;

	// Use this for initialization
	void Awake(){

		// Frees the area map's textures before this scene loads its own.
		ResourceManager.textureAllRelease( "AreaMapScene" );

		// Overwrites the user's stored battle speed with 1.2 on every Awake.
		UserData.battleSpeed = 1.2f;
		_battleSpeed = UserData.battleSpeed;

		_acquiredTreasureChestDraw = true;
		

		// Row 0 of the coefficient script is a header; each later row needs at least three comma
		// fields, and its first field keys a GimmickData built from the next two; a repeated key
		// overwrites the earlier row.
		string maptxt = ResourceManager.loadSenarioScript( "battle/battle_main/battle_coefficient.txt" );
		if( 0 < maptxt.Length )
		{
			Debug.Log(maptxt);

			string[] tbl = maptxt.Split( '\n' );
			if( 1 < tbl.Length )
			{
				for( int idx = 1; idx < tbl.Length; idx++ )
				{
					string[] atr = tbl[idx].Split( new char[] { ',' } );
					if( atr.Length < 3 ){
						continue;
					}
					_GimmickDataList[atr[0]] = new GimmickData( atr[1], atr[2] );
				}
			}

			// A header with at least seven fields whose seventh is exactly "0" turns off treasure
			// chest display; an empty file leaves it on.
			string[] userdata = tbl[0].Split( new char[] { ',' } );
			if( 7 <= userdata.Length && userdata[6].Equals("0") ){
				_acquiredTreasureChestDraw = false;
			}
		}


		//###########################################
		//仲良しバトル有無セット
		GroupFlg = GameSettings.UPDATES_FUNCTIAON;
		//###########################################

		//###########################################
		//バスの色決定
		//-------------------------------------------
		if( BattleResultControl.DropItemList == null ){
			BattleResultControl.DropItemList = new Dictionary<string, StartQuestData.MstQuestData.MstWaveData.EnemyListData.DropData>();
		}

		// Cleared so drops from an earlier battle do not reach this battle's results.
		BattleResultControl.DropItemList.Clear();

		//---
		System.Collections.IDictionary idict = UserData.trnUserBus;
		// Picks the bus whose ExteriorFlg is 1; if several match, the last one enumerated wins,
		// and if none match BusMasterId keeps its default of 1.
		foreach(System.Collections.DictionaryEntry userRarityData in idict)
		{
			
			string key = userRarityData.Key.ToString();
			// The dictionary key is parsed back to an int to index trnUserBus, so keys must be
			// integer strings or int.Parse throws.
			int busId = int.Parse(key);

			if(UserData.trnUserBus[busId].ExteriorFlg == 1){
				BusMasterId = UserData.trnUserBus[busId].mstId;
			}
		}
		//###########################################

		battle_status_obj = new List<Sprite>();
		// Twelve status-change sprites, ids 1 to 12, stored so that list index equals id minus
		// one.
		battle_status_obj.Add(ResourceManager.loadSprite(ResourceManager.FileType.STATUS_CHANGE, 1, true));
		battle_status_obj.Add(ResourceManager.loadSprite(ResourceManager.FileType.STATUS_CHANGE, 2, true));
		battle_status_obj.Add(ResourceManager.loadSprite(ResourceManager.FileType.STATUS_CHANGE, 3, true));
		battle_status_obj.Add(ResourceManager.loadSprite(ResourceManager.FileType.STATUS_CHANGE, 4, true));
		battle_status_obj.Add(ResourceManager.loadSprite(ResourceManager.FileType.STATUS_CHANGE, 5, true));
		battle_status_obj.Add(ResourceManager.loadSprite(ResourceManager.FileType.STATUS_CHANGE, 6, true));
		battle_status_obj.Add(ResourceManager.loadSprite(ResourceManager.FileType.STATUS_CHANGE, 7, true));
		battle_status_obj.Add(ResourceManager.loadSprite(ResourceManager.FileType.STATUS_CHANGE, 8, true));
		battle_status_obj.Add(ResourceManager.loadSprite(ResourceManager.FileType.STATUS_CHANGE, 9, true));
		battle_status_obj.Add(ResourceManager.loadSprite(ResourceManager.FileType.STATUS_CHANGE, 10, true));
		battle_status_obj.Add(ResourceManager.loadSprite(ResourceManager.FileType.STATUS_CHANGE, 11, true));
		battle_status_obj.Add(ResourceManager.loadSprite(ResourceManager.FileType.STATUS_CHANGE, 12, true));

		DamageNum_Chara = Resources.Load<GameObject>("Battle/Prefabs/DamageNumber_chara");
		PoisonDamageNum_Chara = Resources.Load<GameObject>("Battle/Prefabs/PoisonDamageNumber_chara");
		HitEffect_Chara = Resources.Load<GameObject>("Battle/Prefabs/Hit_effect_chara");
		DamageNum_Enemy = Resources.Load<GameObject>("Battle/Prefabs/DamageNumber_enemy");
		PoisonDamageNum_Enemy = Resources.Load<GameObject>("Battle/Prefabs/PoisonDamageNumber_enemy");
		HitEffect_Enemy = Resources.Load<GameObject>("Battle/Prefabs/Hit_effect_enemy");
		DlopBox = Resources.Load<GameObject>("Battle/Prefabs/drop_box");
		EnemyBreak = Resources.Load<GameObject>("Battle/Effect/EnemyBreak");

		//魅力ポイント時プレハブロード
		initCharmEffect();

		CurrentWaveCount = 0;

		TransitionWindow = GameObject.Find("TransitionWindow");

		// Every one of the five icons must exist, because FindChild is called on each without a
		// null check.
		for (int i = 0; i < CHARA_MAX; i++) {
			CharacterIcon[i] = GameObject.Find("Icon Root/CharacterIcon"+i.ToString());
			CharacterIconSkillMax[i] = GameObject.Find("Icon Root/CharacterIcon"+i.ToString()+"/SkillMax");
			SlideObject[i] = CharacterIcon[i].transform.transform.FindChild("SlideObject").gameObject;
			SlideObjectAction[i] = false;
			_skillMaxEffect[i] = CharacterIconSkillMax[i].GetComponent<SkillMaxEffect>();
			KPShort[i] = CharacterIcon[i].transform.transform.FindChild("Exist/KPShort").gameObject;
			NGUITools.SetActive(KPShort[i], false);
		}

		OptionWindow = GameObject.Find ("Window Root/OptionWindow");
		NGUITools.SetActive(OptionWindow,false);

		SingleSkillWindowAttack = GameObject.Find ("Skill Root/SingleSkillWindow/Attack");
		NGUITools.SetActive(SingleSkillWindowAttack,false);

        LinkText = GameObject.Find("Skill Root/SingleSkillWindow/LinkText");
        NGUITools.SetActive(LinkText, false);

		SingleSkillWindow    = GameObject.Find ("Skill Root/SingleSkillWindow");
		NGUITools.SetActive(SingleSkillWindow,false);

		Damage_light    = GameObject.Find ("WindowSpine Root/Damage_light");
		Damage_light.SetActive (false);

		Finish_wave    = GameObject.Find ("Spine Root/Finish_wave");
		Finish_wave.SetActive (false);

		UIRootKemoRink = GameObject.Find("UI Root/KemoRink");
		NGUITools.SetActive(UIRootKemoRink, false);

		Link_no = UnityEngine.Resources.LoadAll<Sprite>("Battle/Images/main/link_no");

		ParkGuide = GameObject.Find("Skill Root/ParkGuide");
		NGUITools.SetActive(ParkGuide, false);

		//----ジャパリバス画像
		GameObject.Find("Effect Root/Bus/image").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.BUS, BusMasterId, true);
		// Falls back to bus sprite 2 when the chosen bus has no sprite.
		if( GameObject.Find("Effect Root/Bus/image").GetComponent<UI2DSprite>().sprite2D == null){
			GameObject.Find("Effect Root/Bus/image").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.BUS, 2, true);
		}
		//----

		KemonoLevelMax = GameObject.Find("Icon Root/Kp_up/KLvMax");
		NGUITools.SetActive(KemonoLevelMax, false);

		_guideVoice = new BattleGuideVoice(this);

		DropItemList = new Dictionary<string, StartQuestData.MstQuestData.MstWaveData.EnemyListData.DropData>();


		WaveSpine = GameObject.Find("WindowSpine Root/WaveSpine");
		WaveSpine.SetActive(false);

		WaveClearSpine = GameObject.Find("WindowSpine Root/WaveClearSpine");
		WaveClearSpine.SetActive(false);

		for (int i = 0; i < 5; ++i)
		{
			Battle_rankup[i] = GameObject.Find("WindowSpine Root/Battle_rankup" + i.ToString());
			Battle_rankup[i].SetActive(false);	
		}

		BattleLvup = GameObject.Find("WindowSpine Root/BattleLvup");
		BattleLvup.SetActive(false);
			
			
		RedAlert = GameObject.Find("Window Root/RedAlert");
		NGUITools.SetActive(RedAlert,false);

		SupporterSecond = GameObject.Find("Icon Root/SupporterIcon").transform.FindChild("Second").gameObject;
		SupporterBalloon = GameObject.Find("Icon Root/SupporterIcon").transform.FindChild("ScBalloon").gameObject;

		Debug.Log("Awake回数");

		//###############################
		//初期化
		//ミッション用


		_mission100MaxAttack = 0;

		_mission101KemoLink = 0;

        _mission102GroupLink = 0;

        _raidId = AreaMapPopupControl.selectRaidId;
        _raidTime = GameObject.Find("UI Root/Header/RaidTime");
        _limitTime = AreaMapPopupControl.limitTime;

		// The timer is shown for a raid or for any quest with a positive time limit.
		if (0 < _raidId || 0<_limitTime)
		{
			_raidTime.SetActive(true);
		}
		else
		{
			_raidTime.SetActive(false);
		}

        // Takes the boss enemy id from the first raid entry matching _raidId; BeginWave's own
        // search keeps the last match.
        if (_raidId != 0)
        {
            for (int i = 0; i < UserData.trnRaidList.Count; i++)
            {
                if (UserData.trnRaidList[i].raidId == _raidId)
                {
                    _raidBossId = UserData.trnRaidList[i].bossMstEnemyId;
                    break;
                }
            }
        }

		// Must follow the lookups above: BeginBattle uses _skillMaxEffect, CharacterIcon and
		// KemonoLevelMax.
		BeginBattle();

        StartQuestData sqd = ConnectData.StartQuest;

        // The first wave is the first key in the order MstWave.Keys enumerates; BeginWave later
        // reads the same index for wave 1.
        int[] mstWaveIdArray = sqd.MstQuest.MstWave.Keys.ToArray();
        Wave = sqd.MstQuest.MstWave[mstWaveIdArray[0]];

        RemainingEnemyCount = Wave.EnemyList.Count;


        // Hides the treasure chest counter and its icon when the coefficient header turned it off.
        if (!_acquiredTreasureChestDraw) {
            GameObject.Find("UI Root/Header/AcquiredTreasureChest").SetActive(false);
            GameObject.Find("UI Root/Header/icon_box").SetActive(false);
        }
	}

	// バトル開始の準備（フィールド、編成キャラ、サポーター、敵の表示枠）
	void BeginBattle()
	{
		// Runs once from Awake; BeginWave is what builds each wave's enemies.
		StartQuestData sqd = ConnectData.StartQuest;

		//フィールド
		FieldType = sqd.MstQuest.FieldId;
		FieldNight = sqd.MstQuest.Night;
		FieldGimmick = sqd.MstQuest.FieldGimmick;
		_winCound = sqd.MstQuest.WinCond;
		_continue = AreaMapPopupControl.Continue;
		_recallNum = -1;
		// Setting this rewrites the wave label with the current count, still 0 at this point.
		MaxWaveCount = sqd.MstQuest.MstWave.Count;

		FieldTypeObject = GameObject.Find("UI Root/Header/FieldType");
		FieldTypeObject.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_TERRAIN_ICON, FieldType + 1, true);

		//背景（近景・遠景 各FIELD_IMAGE_BASE_NUM枚を折り返して使う）
		NearBackground = GameObject.Find("Field Root/NearBackground");
		DistantBackground = GameObject.Find("Field Root/DistantBackground");
		NearBackgroundBgList = new List<GameObject>();
		DistantBackgroundBgList = new List<GameObject>();
		// Loads four near and four distant images, each chosen by FieldType + 1, the night flag
		// and image number i + 1.
		for (int i = 0; i < FIELD_IMAGE_BASE_NUM; i++) {
			NearBackgroundBgList.Add(NearBackground.transform.FindChild("bg" + i).gameObject);
			NearBackgroundBgList[i].GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.BATTLE_BG_FRONT, FieldType + 1, FieldNight, i + 1, true);
			DistantBackgroundBgList.Add(DistantBackground.transform.FindChild("bg" + i).gameObject);
			DistantBackgroundBgList[i].GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.BATTLE_BG_BACK, FieldType + 1, FieldNight, i + 1, true);
		}
		_FieldImageSize = GameSettings.SCREEN_WIDTH;
		FieldLength = _FieldImageSize * FIELD_IMAGE_BASE_NUM;

		//けもポイント
		totalKpLabel = GameObject.Find("UI Root/Header/TotalKemonoPoint").GetComponent<UILabel>();
		kpUpButton = GameObject.Find("Icon Root/Kp_up");
		// Level is set before the point total; both setters need the labels found just above.
		KemonoLevel = 1;
		TotalKemonoPoint = sqd.InitKp;

		GameObject spineRoot = GameObject.Find("Spine Root");

		//編成キャラ
		for (int i = 0; i < sqd.DeckInfo.Count; i++) {
			StartQuestData.DeckInfoData deckInfo = sqd.DeckInfo[i];
			_skillMaxEffect[i].init();
			// A slot with MstId 0 or less hides its icon and creates no character.
			if (0 >= deckInfo.MstId) {
				NGUITools.SetActive(CharacterIcon[i], false);
				continue;
			}
			// Count before adding, so with slot 0 empty and slot 1 filled the slot-1 character
			// gets index 0; the effect, balloon and link-light lists are appended in the same step
			// and stay aligned with _characterControl.
			int arrayIndex = _characterControl.Count;
			_characterEffect.Add(GameObject.Find("Effect Root/CharaEffect" + i));
			CharacterStatusBaloon.Add(GameObject.Find("Effect Root/CharaBaloon" + i));
			Character_Link_light.Add(GameObject.Find("Spine Root/Link_light" + i));
			Character_Link_light[arrayIndex].SetActive(false);

			GameObject motion = new GameObject("CharaMotion" + i);
			motion.transform.parent = spineRoot.transform;
			motion.layer = SPINE_LAYER;
			BattleCharacterControl chara = new BattleCharacterControl(this);
			_characterControl.Add(chara);
			chara.initChara(i, arrayIndex, deckInfo, motion);
			CharacterIcon[i].transform.FindChild("Exist/Chara/image").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON, deckInfo.MstId, true);

			// A costume id of 0 means no costume, and master id and color stay 0.
			int cosId = UserData.trnUserCharacter[deckInfo.Id].equipCostumeId;
			int cosMstId = 0;
			int cosColorId = 0;
			if (0 != cosId) {
				cosMstId = UserData.trnUserCostume[cosId].mstId;
				cosColorId = UserData.trnUserCostume[cosId].color;
			}
			initDeckUnit(arrayIndex, cosMstId, cosColorId);
		}

		//サポーター
		for (int i = 0; i < sqd.SupporterInfo.Count; i++) {
			StartQuestData.SupporterInfoData.UserCharacterData supporter = sqd.SupporterInfo[i].UserCharacter;
			_supporterEffect.Add(GameObject.Find("Effect Root/SupporterEffect" + i));
			_supporterControlBaloon.Add(GameObject.Find("Effect Root/SupporterBaloon" + i));

			GameObject motion = new GameObject("SupporterMotion" + i);
			motion.transform.parent = spineRoot.transform;
			motion.layer = SPINE_LAYER;
			BattleCharacterControl chara = new BattleCharacterControl(this);
			_supporterControl.Add(chara);
			chara.initSupportChara(i, i, supporter, motion);
			chara.setMotionPos(new Vector3(CHARACTER_INIT_X - 100f, 0, chara._posZ));
			initSupporterUnit(i, chara._CostumeId, chara._CostumeColorId);
		}

		//敵の表示枠
		for (int i = 0; i < WAVE_MAX_ENEMY; i++) {
			EnemyEffect.Add(GameObject.Find("Effect Root/EnemyEffect" + i));
			_enemyControlBaloon.Add(GameObject.Find("Effect Root/EnemyBaloon" + i));
			_enemySkillBaloon.Add(GameObject.Find("Effect Root/EnemySkillBaloon" + i));
			EnemyHPGauge.Add(GameObject.Find("UI Root/EnemyHPGauge" + i));
			Big.Add(GameObject.Find("Effect Root/Big" + i));
			NGUITools.SetActive(EnemyEffect[i], false);
			NGUITools.SetActive(_enemyControlBaloon[i], false);
			NGUITools.SetActive(_enemySkillBaloon[i], false);
			NGUITools.SetActive(EnemyHPGauge[i], false);
			NGUITools.SetActive(Big[i], false);
		}

		endTipsLoading();
	}

	// ウェーブ開始（フィールドを戻し、敵を生成してウェーブ演出の後に開始）
	IEnumerator BeginWave()
	{
		// Each call advances one wave; calling it more times than there are waves makes the key
		// index go out of range.
		StartQuestData sqd = ConnectData.StartQuest;
		int[] mstWaveIdArray = sqd.MstQuest.MstWave.Keys.ToArray();

		// Incremented before the lookup, so wave k reads key index k - 1.
		CurrentWaveCount++;
		Wave = sqd.MstQuest.MstWave[mstWaveIdArray[CurrentWaveCount - 1]];
		RemainingEnemyCount = Wave.EnemyList.Count;

		//フィールドを先頭に戻す
		_FieldPos = 0;
		_FieldImageNearMoveCnt = 0;
		_FieldImageDistantMoveCnt = 0;
		NearBackground.transform.localPosition = Vector3.zero;
		DistantBackground.transform.localPosition = Vector3.zero;
		for (int i = 0; i < FIELD_IMAGE_BASE_NUM; i++) {
			NearBackgroundBgList[i].transform.localPosition = new Vector3(_FieldImageSize * i, 0, 0);
			DistantBackgroundBgList[i].transform.localPosition = new Vector3(_FieldImageSize * i, 0, 0);
		}

		//前ウェーブの敵を破棄
		for (int i = 0; i < _enemyControl.Count; i++) {
			NGUITools.Destroy(_enemyControl[i]._CharaMotion);
		}
		_enemyControl.Clear();

		// Stays -1 when no raid matches; unlike Awake, the loop keeps the last matching index.
		int raidIndex = -1;
		for (int i = 0; i < UserData.trnRaidList.Count; i++) {
			if (UserData.trnRaidList[i].raidId == _raidId) {
				raidIndex = i;
			}
		}

		//敵の生成
		GameObject spineRoot = GameObject.Find("Spine Root");
		for (int i = 0; i < Wave.EnemyList.Count; i++) {
			StartQuestData.MstQuestData.MstWaveData.EnemyListData enemyData = Wave.EnemyList[i];
			GameObject motion = new GameObject("EnemyMotion" + i);
			motion.transform.parent = spineRoot.transform;
			// enemyData.Size must be 0..2 to index enemyScale.
			motion.transform.localScale = Vector3.one * enemyScale[enemyData.Size];
			motion.layer = SPINE_LAYER;
			NGUITools.SetActive(EnemyEffect[i], true);
			NGUITools.SetActive(_enemyControlBaloon[i], true);
			// The Big marker shows only for Size 2, and the HP gauge only for boss enemies.
			NGUITools.SetActive(Big[i], 1 < enemyData.Size);
			NGUITools.SetActive(EnemyHPGauge[i], 0 != enemyData.BossFlg);

			BattleCharacterControl enemy = new BattleCharacterControl(this);
			_enemyControl.Add(enemy);
			enemy.initEnemy(i, i, enemyData, motion, raidIndex);
			// Enemies start off to the right, 100 units apart: enemy 0 at x 1200, enemy 3 at x
			// 1500.
			enemy.setMotionPos(new Vector3(1200f + 100f * i, characterLocationY[CHARA_MAX, i % CHARA_MAX] - 80, 0));
		}
		createEnemyUnit(0, Wave.EnemyList.Count);

		//2ウェーブ目からはウェーブのBGM
		if (1 < CurrentWaveCount) {
			CurrentBGMid = Wave.Bgm;
			SoundSwitchManager.playBGM("bgm" + CurrentBGMid.ToString("00"), this, true);
		}

		//ウェーブ演出
		WaveSpine.SetActive(true);
		// Clearing the name first makes the following assignment take effect even when the wave
		// number matches the name last set.
		WaveSpine.GetComponent<SkeletonAnimation>().AnimationName = null;
		WaveSpine.GetComponent<SkeletonAnimation>().AnimationName = CurrentWaveCount.ToString();
		// WaitForSeconds follows Time.timeScale, so dash shortens this delay and pause holds it.
		yield return new WaitForSeconds(2f);
		WaveSpine.SetActive(false);

		// Set only after the wave animation has finished.
		IsWaveRunning = true;
	}

	public List<Sprite> battle_status_obj;

	GameObject WaveSpine;
	GameObject WaveClearSpine;
	public GameObject[] Battle_rankup = new GameObject[5];
	GameObject BattleLvup;
	
	bool GroupFlg;
	GameObject SupporterSecond;
	GameObject SupporterBalloon;
	public BattleGuideVoice _guideVoice;

	/// <summary>
	/// Filled by Awake from the coefficient script rows, keyed by each row's first field.
	/// </summary>
	Dictionary<string, GimmickData> _GimmickDataList = new Dictionary<string, GimmickData>();

    bool goalVoiceFlg = false;
    bool OptionRetireFlg = false;
    string QuestFailedStatus = string.Empty;
    public string SkillStatus = string.Empty;


    GameObject LinkText;
    GameObject OptionWindow;
	GameObject LoseWindow, LoseDialog;
    GameObject GiveUpConfirmedDialog;
    GameObject MissionFailedWindow;
    GameObject PurchaseConfirmedDialog;
    GameObject ChargingWindow;
    GameObject CoreEvents;
    GameObject StoreEvents;
    public static Action _tutorialEndCB;
    TutorialController _tutorialController;

    public bool nextWaveFlg;
    public StartQuestData.MstQuestData.MstWaveData Wave;
    public DateTime currentTime;



	int kemoRinkCounter;
	int kemoLinkViewPointer = 0;
	/// <summary>
	/// Indexed by attribute value; only indices 1, 4 and 5 are non-empty, matching the attribute
	/// constants.
	/// </summary>
	string[] groupColor = { "", "g", "", "", "r", "b" };
	/// <summary>
	/// Five entries, indices 0 to 4.
	/// </summary>
	string[] LinkNumber = { "" , "1" , "2", "3", "MAX" };
	float skillInterval;
	bool IsKemoRink = false;
	bool kemoLinkEnd = false;
	/// <summary>
	/// Sized by CHARA_MAX, one entry per party member.
	/// </summary>
	int[] kemoRinkCharacteIndex = new int[CHARA_MAX];
	int[] kemoRinkEnemyIndex = new int[CHARA_MAX];
	int KemoLinkAttack;

	float SupporterTime;
	bool SupporterFlg = false;
	int attackSupporterIndex;
	float BusProgressTime;
	float BusBaseTime = 0.0f;
	string SupporterAttackStatus = string.Empty;

	/// <summary>
	/// Default used when no owned bus has ExteriorFlg set.
	/// </summary>
	private int BusMasterId = 1;
	int _fieldEffectTiming = 0;
	int _fieldEffectTimingTime = 0;
	int[] _fieldEffectTimingList = new int[CHARA_MAX];
	int ActuatedGroupLinkID = 0;

	float ActuatedGroupLinkProgressTime = 0.0f;
	float ActuatedGroupLinkLimitTime;
	/// <summary>
	/// Fixed length 5, matching the current value of CHARA_MAX.
	/// </summary>
	float[] SlideObjectY = new float[5];
	int[] SlideObjectTime = new int[5];

	bool busFlg = true;
	string busStatus = "ready";
	bool BusSEflg = false;

    bool scrollFlg = false;

    float enemyFrontX;

    bool ParkGuideVoiceGroundFlg = false;
    bool ParkGuideVoiceMoveFlg = false;

    public SKIP_STATUS SkipStatus = SKIP_STATUS.NON;

    bool RaidProgressFlg240sec;
    bool RaidProgressFlg10percent;
    float[] ParkGuideInterval = { 0.0f, 0.0f };

    int BGMVolumeNumber;
    int SEVolumeNumber;
    int VOICEVolumeNumber;
    bool MuteFlg;

    int _retryCount; //リトライ回数

    System.Action _endCallback;
}
