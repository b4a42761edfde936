/*
 * Keeps the battle state of one unit (a player character, an enemy or a supporter) and runs its
 * per-frame movement, attack timing, Spine animation changes and timed skill effects. One of
 * initChara, initEnemy or initSupportChara sets the role flags and base stats; after that
 * UpdateChara or UpdateEnemy advances the unit by Time.deltaTime, calling checkAttack and
 * updateSkill, and attacks finish in animation-complete callbacks that report to the shared
 * BattleManager. Active effects live in three parallel lists (effect id, remaining time, interval
 * timer): addSkillEffect grows them, updateSkill ticks them, and the delete methods shrink them.
 * Every stat getter folds those effects over a base value. Setting Hp, MaxHp or Rank also rewrites
 * this unit's icon, HP bar or enemy gauge in the BattleManager's UI arrays.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// バトル中の個体パラメータクラス
/// </summary>
public class BattleCharacterControl : MonoBehaviour
{

// skill effect type
//	0		none
//	1		ATTACK
//	2		FULLPOWERATTACK
//	3		HEAL
//	4		FULLHEAL
//	5		REJECTION
//	7		UP_ATTACK
//	8		UP_ATTACKSPEED
//	9		UP_MOVESPEED
//	11		UP_ATTACKRANGE
//	12		UP_KNOCKBACK
//	17		UP_DAMAGE_RATION
//	19		DOWN_ATTACK
//	20		DOWN_ATTACKSPEED
//	21		DOWN_MOVESPEED
//	23		DOWN_ATTACKRANGE
//	24		DOWN_KNOCKBACK
//	29		DOWN_DAMAGE_RATION

	public int _CharacterIndex {
		get;
		set;
	}
	/// <summary>
	/// Index into the per-slot effect and balloon arrays (_characterEffect, EnemyEffect,
	/// _supporterEffect, the status balloons), and the index passed to BattleManager damage popups.
	/// _CharacterIndex is used instead for icons, HP gauges, Big and the rank-up objects.
	/// </summary>
	public int _arrayIndex {
		get;
		set;
	}
	/// <summary>
	/// Master id of the character or enemy. It is the key into MasterData.mstCharacter for
	/// characters and supporters, and it is compared with the raid boss id in initEnemy.
	/// </summary>
	public int _MstId {
		get;
		set;
	}
	/// <summary>
	/// For characters and supporters this equals _MstId. Enemies take it from wave data, and it
	/// becomes the fallback skill resource id when a skill's ResourceId is 0.
	/// </summary>
	public int _ResourceId {
		get;
		set;
	}
	/// <summary>
	/// Spine animation names. setAnime assigns them to SkeletonAnimation.AnimationName, and the
	/// update methods read AnimationName back and compare it with these strings to know what the
	/// unit is doing, so the strings must match the animation names in the skeleton data.
	/// </summary>
	public const string MOTION_PRE_WAIT		= "pre_wait";
	public const string MOTION_WAIT			= "wait";
	public const string MOTION_ADVANCE		= "advance";
	public const string MOTION_BACK			= "back";
	public const string MOTION_ATTACK		= "attack";
	public const string MOTION_SKILL		= "skillattack";
	public const string MOTION_SKILL_ENEMY	= "skill";
	public const string MOTION_DAMAGED		= "damage";
	public const string MOTION_PRE_DOWN		= "pre_down";
	public const string MOTION_DOWN			= "down";
	public const string MOTION_ANIMATION	= "animation";

	/// <summary>
	/// Seconds a status balloon stays up before updateBaloon rotates to the next active effect.
	/// </summary>
	private const float DRAW_BALOON_TIME	= 3.0f;
	/// <summary>
	/// Seconds between paralysis reactions. updateSkill uses this instead of the effect's
	/// IntervalTime for Paralysis, so a paralysed unit replays its damage motion about every 2
	/// seconds.
	/// </summary>
	public const int PARALYSIS_ANIME_TIME	= 2;

	/// <summary>
	/// Compared with MasterData.mstCharacter AttackType. Only the recovery value is checked, to set
	/// _isRecoveryAttack for characters and supporters; enemies use their own field, where
	/// AttackType 1 marks a recovery attacker.
	/// </summary>
	public static int ATTACK_TYPE_SHORT		= 0;
	public static int ATTACK_TYPE_MIDDLE	= 1;
	public static int ATTACK_TYPE_LONG		= 2;
	public static int ATTACK_TYPE_RECOVERY	= 3;

	public static int DAMAGE_EFEFCT_CHARA_POS_X	= 0;
	public static int DAMAGE_EFEFCT_CHARA_POS_Y	= 0;
	public static int DAMAGE_EFEFCT_ENEMY_POS_X	= -100;
	public static int DAMAGE_EFEFCT_ENEMY_POS_Y	= 0;

	/// <summary>
	/// Inclusive range of skill effect ids (20000 to 20005) that addSkillEffect merges by keeping
	/// the larger absolute Value, and that updateBaloon draws on its own background sprite.
	/// </summary>
	public static int OWL_SKILL_EFFECT_MST_MIN	= 20000;
	public static int OWL_SKILL_EFFECT_MST_MAX	= 20005;

	/// <summary>
	/// Root object of the unit. setMotionPos and getMotionPos move and read it, an enemy's copy is
	/// deactivated when it goes down, and Dispose destroys it.
	/// </summary>
	public GameObject	_CharaMotion;
	/// <summary>
	/// Spine object whose localScale x is set to 1 or -1 to face forward or backward.
	/// </summary>
	public GameObject 	_CharaCterSpine;

	/// <summary>
	/// Set only by the constructor. Almost every method reads this manager's UI arrays or calls
	/// back into it, so it must not be null before an init method runs.
	/// </summary>
	private BattleManager	_battleManager;
	public SkeletonAnimation	_skeletonAnimation;
	/// <summary>
	/// Exactly one of these three flags is set to true by each init method, and that flag decides
	/// which BattleManager array (character, enemy or supporter) this unit's visuals are taken
	/// from.
	/// </summary>
	public bool _isChara;
	public bool _isEnemy;
	public bool _isSupport;
	/// <summary>
	/// The _Base* values keep the unscaled stats from deck, wave or master data. setNowRankStatus
	/// and setFieldEffectStatus derive the current values from them, and the get* methods start
	/// from them before applying active effects.
	/// </summary>
	public int _SameAttackCount;
	public int _Attribute;
	/// <summary>
	/// Deck or wave HP at the start of the battle. Reaching rank 1 restores Hp to it, and the
	/// StatusUpHp/DownHp gimmicks scale MaxHp from it.
	/// </summary>
	public int _StartMaxHp; //開始時のMaxHp
	/// <summary>
	/// HP before rank and field scaling. setNowRankStatus multiplies it by the upgrade row's Hp
	/// percent, and the HP gimmicks in addSkillEffect overwrite it.
	/// </summary>
	public int _BaseMaxHp;
	public int _BaseAttack;
	public float _BaseKnockBack;
	public float _BaseWeight;
	public float _BaseAttackSpeed;
	public float _BaseMoveSpeed;
	public float _BaseReach;
	public float _BaseAttackRange;
	public float _BaseDamagedRate;
	public float _BaseSkillChargeSpeed;
	public float _BaseCritical;

	/// <summary>
	/// Attack after rank and field scaling. getAttack applies buffs, debuffs and a random spread on
	/// top of it, and uses it as the caster's power for over-time effects.
	/// </summary>
	public int _Attack;
	private float _KnockBack;
	private float _Weight;
	/// <summary>
	/// When true, the finished attack animation calls the manager's recovery path
	/// (CharacterRecovery or EnemyRecovery) instead of the attack path.
	/// </summary>
	public bool _isRecoveryAttack;
	/// <summary>
	/// Backing field for MaxHp. It is written only through the property so that the HP bar is
	/// refreshed.
	/// </summary>
	private int _MaxHp;


	/// <summary>
	/// The setter refreshes a character's HP bar with Hp/MaxHp after storing the new maximum; for
	/// example, Hp 500 with a new MaxHp of 2000 sets the slider to 0.25. Enemy gauges are updated
	/// only from the Hp setter.
	/// </summary>
	public int MaxHp
	{
		get
		{
			return _MaxHp;
		}
		set
		{
			// The value is stored before the bar is redrawn so that the ratio uses the new
			// maximum.
			_MaxHp = value;
			if( _isChara ) {
				_battleManager.CharacterIcon[ _CharacterIndex ].transform.FindChild( "Exist/HpBar" ).GetComponent< UISlider >().value = ( float )Hp / ( float )_MaxHp;
			}
		}
	}
	private int _Hp;
	/// <summary>
	/// Every HP change (damage, healing, rank-up, gimmicks) goes through this setter, which applies
	/// the Berserk floor and pushes the value to this unit's HP bar or enemy gauge.
	/// </summary>
	public int Hp
	{
		get
		{
			return _Hp;
		}
		set
		{
			// Nothing here clamps against MaxHp. Callers that heal cap the value themselves, at
			// MaxHp or at MaxHp * 2.
			_Hp = value;

			// 気合でふみとどまる
			if( getBerserk() && 0 >= _Hp ) {
				_Hp = 1;
				Debug.Log( "Hp:"+Hp );
			}

			// Characters show HP on the slider under their deck icon; for example, Hp 750 of 1000
			// sets the slider to 0.75.
			if( _isChara ) {
				_battleManager.CharacterIcon[ _CharacterIndex ].transform.FindChild( "Exist/HpBar" ).GetComponent< UISlider >().value = ( float )_Hp / ( float )MaxHp;
			}
			else if( _isEnemy && _CharacterIndex < _battleManager.EnemyHPGauge.Count && _battleManager.EnemyHPGauge[ _CharacterIndex ].activeSelf ) {
				float HpRate = ( float )Hp / ( float )MaxHp;
				_battleManager.EnemyHPGauge[ _CharacterIndex ].GetComponent< UIProgressBar >().value = HpRate;
				// The "#,#" pattern groups thousands, so 12345 shows as "12,345"; with this custom
				// pattern a value of 0 prints no digits.
				_battleManager.EnemyHPGauge[ _CharacterIndex ].transform.FindChild( "boss_hp_number" ).GetComponent< UILabel >().text = string.Format( "{0:#,#}", Hp );
			}
		}
	}
	/// <summary>
	/// These costume values are assigned only in initSupportChara.
	/// </summary>
	public int _CostumeId {
		get;
		set;
	}
	public int _CostumeColorId {
		get;
		set;
	}
	/// <summary>
	/// Depth given to every position passed to setMotionPos, so units in different slots draw in a
	/// fixed front-to-back order.
	/// </summary>
	public float _posZ {
		get;
		set;
	}

	// 攻撃動作時の設定
	public int _UseSkill = 0;
	/// <summary>
	/// Sound id of the skill effect, played by UpdateEnemy when an enemy skill starts. initEnemy
	/// sets it to -1 and then takes the value from the last nonzero skill.
	/// </summary>
	public int _SkillSe  = 0;
	/// <summary>
	/// Resource id for the enemy skill visuals; when the skill's ResourceId is 0, initEnemy falls
	/// back to the enemy's own resource id.
	/// </summary>
	public int _SkillResouseId = 0;
	public string _SkillName;
	public string _SkillInfo;
	public int _SkillEffectTime = 0;			// タメが2秒なのでっぽい
	public string _SkillPrefixString;
	public string _SkillMiddleString;
	public string _SkillSuffixString;

	/// <summary>
	/// Amounts applied per tick by intervalSkillInvocation. addSkillEffect sets them from the
	/// caster's getAttack times Value percent, or to the flat Value when ValueType is 1, and keeps
	/// the larger amount when an effect is refreshed.
	/// </summary>
	public int HealOverTime_Value = 0;
	public int DamageOverTime_MaxHp = 0;

	/// <summary>
	/// Pending skill damage or healing; -1 means nothing is pending. startSkill sets the damage
	/// value to 0, UpdateEnemy applies it only when it is above 0, UpdateChara applies recovery
	/// only when it is above 0, and both reset it to -1.
	/// </summary>
	public int _skillDamegePoint = -1;
	public int _skillRecoveryPoint = -1;
	/// <summary>
	/// When true, the damage popup for _skillDamegePoint is coloured by the enemy's _Attribute
	/// instead of colour 0.
	/// </summary>
	public bool _skillDamegeColor = false;

	/// <summary>
	/// Pending knockback distance; the sign is ignored. Under KNOCK_BACK_NUM (30) it is applied in
	/// one frame; otherwise it is split into steps of _moveKnockBack / KNOCK_BACK_FRAME until
	/// _moveKnockBackFrameCnt reaches 0. For example, 60 with the counter at 10 moves 6 units per
	/// frame for 10 frames.
	/// </summary>
	public float _moveKnockBack = 0.0f;
	public int _moveKnockBackFrameCnt = 0;
	public static int KNOCK_BACK_NUM = 30;
	public static int KNOCK_BACK_FRAME = 10;

	/// <summary>
	/// When set, an enemy runs checkGroupLinkKnockBack once its knockback has finished. The chance
	/// of stripping its buffs grows with _groupLinkKnockBackNum.
	/// </summary>
	public bool _groupLinkKnockBack = false;
	public int _groupLinkKnockBackNum = 0;

	/// <summary>
	/// Seconds left on the current balloon and the index into _SkillEffectIdList of the effect
	/// shown. updateBaloon rotates the display from that index when the time runs out.
	/// </summary>
	private float _baloonTime = 0.0f;
	private int _drawBaloonindex = 0;

	private int _Rank;

	/// <summary>
	/// The setter clamps the rank to 0..MaxUpgradeLevel. For characters it also redraws the rank
	/// label and cost, and on a rank above 0 it heals and rescales stats. Other roles only store
	/// the value.
	/// </summary>
	public int Rank
	{
		get
		{
			return _Rank;
		}
		set
		{
			// Clamp makes out-of-range input harmless; for example, MaxUpgradeLevel + 3 is stored
			// as MaxUpgradeLevel and shows "MAX".
			_Rank = Mathf.Clamp( value, 0, BattleManager.MaxUpgradeLevel );
			if( !_isChara ) {
				return;
			}

			GameObject rankText = _battleManager.CharacterIcon[ _CharacterIndex ].transform.FindChild( "Exist/RankText/text" ).gameObject;
			// Ranks 1 to MaxUpgradeLevel-1 show their number, rank 0 (not deployed) shows "-", and
			// the top rank shows "MAX" using an NGUI colour tag, stretched to 1.5 times its
			// height.
			if( 0 < _Rank && _Rank < BattleManager.MaxUpgradeLevel ) {
				rankText.GetComponent< UILabel >().text = _Rank.ToString();
				rankText.GetComponent< UILabel >().color = Color.white;
				rankText.transform.localScale = new Vector3( 1, 1, 1 );
			}
			else if( 0 == _Rank ) {
				rankText.GetComponent< UILabel >().text = "-";
				rankText.GetComponent< UILabel >().color = Color.white;
				rankText.transform.localScale = new Vector3( 1, 1, 1 );
			}
			else {
				// The colour tag sets the colour inside the text, so the label colour is not reset
				// on this branch.
				rankText.GetComponent< UILabel >().text = "[f5a10d]MAX";
				rankText.transform.localScale = new Vector3( 1, 1.5f, 1 );
			}

			// Rank 0 brings back the deck cost. Other ranks apply the upgrade row's Cost percent
			// to _BaseCost and add SkilledCost; for example, base 200 and percent 150 give 300 +
			// SkilledCost. The top rank reads the row below it, at _Rank - 1.
			if( 0 == _Rank ) {
				_Cost = ConnectData.StartQuest.DeckInfo[ _CharacterIndex ].Cost;
			}
			else {
				if( _Rank < BattleManager.MaxUpgradeLevel ) {
					_Cost = ( int )( _BaseCost * MasterData.mstUpGrade[ _Rank ].Cost / 100f ) + SkilledCost;
				}
				else {
					_Cost = ( int )( _BaseCost * MasterData.mstUpGrade[ _Rank - 1 ].Cost / 100f ) + SkilledCost;
				}
				// Rank 1 restores Hp to _StartMaxHp. Higher ranks heal half of MaxHp, capped at
				// MaxHp; for example, 300 of 1000 becomes 800. This runs before setNowRankStatus,
				// so the heal and the cap use the previous rank's MaxHp.
				Hp = ( 1 == _Rank ) ? _StartMaxHp : Mathf.Min( Hp + Mathf.RoundToInt( MaxHp * 0.5f ), MaxHp );
				_battleManager.CharacterIcon[ _CharacterIndex ].transform.FindChild( "Exist/HpBar" ).GetComponent< UISlider >().value = ( float )Hp / ( float )MaxHp;
				setNowRankStatus();
			}
			_battleManager.CharacterIcon[ _CharacterIndex ].transform.FindChild( "Exist_background/Cost/text" ).GetComponent< UILabel >().text = string.Format( "{0:#,#}", _Cost );
		}
	}

	public bool _IsAttack;

	/// <summary>
	/// Direction flag: true means the unit faces and moves toward +x (the enemies), false means it
	/// is retreating toward the back line. Movement sign, attack checks and skill charging all
	/// depend on it.
	/// </summary>
	public bool _IsPositive;
	private float _AttackSpeed;
	private float _MoveSpeed;
	public float _Reach;
	public float _AttackRange;
	private float _DamagedRate;
	/// <summary>
	/// Seconds since the last attack. Once it passes getAttackSpeed (which returns seconds per
	/// attack), _AttackFlg is raised and the next check that finds a target in range starts the
	/// attack motion.
	/// </summary>
	public float _AttackInterval;
	/// <summary>
	/// Set when the attack cooldown has elapsed and cleared when an attack starts or paralysis is
	/// active.
	/// </summary>
	public bool _AttackFlg;

	public int _GroupId;
	/// <summary>
	/// Deck cost before upgrades; the Rank setter derives _Cost from it.
	/// </summary>
	public int _BaseCost;
	/// <summary>
	/// Current cost shown on the icon's cost label, recomputed on every rank change.
	/// </summary>
	public int _Cost;
	public int _recallNum = -1;		// 呼ばれたキャラのオーロラ位置

	/// <summary>
	/// Charge per second, in percent of the full gauge; values at or below 0 mean an enemy never
	/// charges. getSkillSpeed applies effects on top of it.
	/// </summary>
	public float _SkillChargeSpeed;
	/// <summary>
	/// Gauge from 0 to 1. Each frame it gains getSkillSpeed() / 100 * deltaTime, so a speed of 20
	/// fills it in 5 seconds.
	/// </summary>
	public float _SkillCharge;
	public bool _SkillUseFlag = false;
	public bool _SkillFlag = false;	//スキル起動中
	public bool _SkillStart;
	/// <summary>
	/// Delay in milliseconds between an enemy raising its skill and the skill starting.
	/// _SkillWaitCount counts up to it with deltaTime * 1000.
	/// </summary>
	public float _SkillWait;
	public float _SkillWaitCount;

	public bool _continued	= false;

	/// <summary>
	/// Seconds a downed character has spent in its pre_down or down animation; after 3 seconds
	/// UpdateChara resets it to rank 0.
	/// </summary>
	public float _DownInterval = 0.0f;


	public bool _IsActive {
		get;
		set;
	}
	public bool _DownMotionFlg;

	public string _DownStatus;


	/// <summary>
	/// Flat cost added after the upgrade percentage in the Rank setter.
	/// </summary>
	public int SkilledCost;

	/// <summary>
	/// Countdown for the retreat regeneration in UpdateChara. Each time it drops below 0, a
	/// non-supporter regains BACK_REJECTION_RATE of MaxHp (1%, so 10 per tick at MaxHp 1000),
	/// capped at MaxHp * 2, and the countdown restarts at BACK_REJECTION_TIME seconds.
	/// </summary>
	public float _backRejectionTime = 0.0f;
	public float BACK_REJECTION_RATE = 0.01f;
	public float BACK_REJECTION_TIME = 1.0f;
	/// <summary>
	/// Field types this unit does well and badly on. setFieldEffectStatus compares them with the
	/// battle field type and the active field effect to pick a rate row.
	/// </summary>
	public int _specialtyFieldType;
	public int _weakFieldType;
	/// <summary>
	/// True when the character has a virtue whose master Type is 2. Its good field then follows
	/// whatever field is active, so it always counts as suited to the current field.
	/// </summary>
	public bool _SpecificFieldFlg;

	/// <summary>
	/// Master id of the equipped accessory, or 0 when none is equipped.
	/// </summary>
	public int _MstAccessoryId;
	/// <summary>
	/// Extra good field granted by an accessory whose EffectType is 101, or -1 when there is none.
	/// </summary>
	public int _AccessorySpecialtyFieldType;


	//Raid
	public int _RaidId;
	/// <summary>
	/// Raid boss id and raid id, set only when initEnemy matches this enemy to the selected raid's
	/// boss.
	/// </summary>
	public int _RaidBossId;
	public int _Level;

	// enemy
	public int _BossStatus {
		// Zero for normal enemies. enemySkillStart plays a different skill animation set for 1, 2
		// and 3, and any positive value makes the defeat code hide the "Spine Root/BossSkill"
		// object.
		get;
		set;
	}
	public bool _enemySkillFlg = false;
	/// <summary>
	/// Boss skill effect object. setEnemySkillEffect releases the previous one through
	/// ResourceManager before replacing it.
	/// </summary>
	private GameObject _enemySkill = null;
	/// <summary>
	/// Stored from wave data; it is not read here.
	/// </summary>
	public int _Size {
		get;
		set;
	}

	/// <summary>
	/// Gold and experience added to the manager's AcquiredGold and AcquiredExp when this enemy is
	/// defeated.
	/// </summary>
	public int _dropGold {
		get;
		set;
	}
	public int _dropExp {
		get;
		set;
	}
	/// <summary>
	/// Drop table copied from wave data; it is not read here.
	/// </summary>
	public List<StartQuestData.MstQuestData.MstWaveData.EnemyListData.DropData> DropItemList {
		get;
		set;
	}

	// スキル発動条件効果用
	public int _skillStartUpCondType;
	/// <summary>
	/// How many of the 50% and 25% HP thresholds have already fired (0, 1 or 2). initEnemy
	/// pre-counts thresholds that are already passed, and checkEnemySkill_50_25 advances it.
	/// </summary>
	public int _skillCondType50_25_count;

	// 総攻撃文章表示用にたくさんスキル効果リストを入れてるやつ
	public Dictionary<int,int> _effectSkillTypeList = null;

	// スキル発動中の行動。スキル効果の進行時間が０になったら戻す
	public List<int> _usedSkillList = new List< int >();
	/// <summary>
	/// Skill ids of the unit. Characters and supporters get one entry; enemies share the list
	/// object from their wave data, which may contain 0 for an empty slot.
	/// </summary>
	public List<int> _SkillId = new List< int >();
	/// <summary>
	/// Effect ids of every skill the unit owns, flattened. useSkill walks it, and the getters also
	/// use it to recognise effects the unit applied itself.
	/// </summary>
	public List<int> _SkillIdList = new List< int >();
	/// <summary>
	/// Active effect ids. This list and the next two are parallel, so index i in each refers to the
	/// same effect, and every add or remove must touch all three in the same order.
	/// </summary>
	public List<int> _SkillEffectIdList = new List< int >();
	/// <summary>
	/// Seconds left for each active effect. updateSkill counts positive entries down and removes an
	/// entry when it reaches exactly 0; negative entries never count down.
	/// </summary>
	public List<float> _SkillEffectProgressTimeList = new List< float >();
	/// <summary>
	/// Seconds since each effect last fired its periodic action; updateSkill fires the action and
	/// resets the timer once it exceeds IntervalTime.
	/// </summary>
	public List<float> _SkillEffectIntervalTimeList = new List< float >();

	// 統率ワーム用
	private bool _drawCharm = false;
	/// <summary>
	/// While a charm object is shown, updateBaloon does nothing, UpdateChara stops after knockback
	/// and UpdateEnemy skips the koala drift; drawCharmCompleted ends this state.
	/// </summary>
	private GameObject _drawCharmObject = null;

	public bool _charaInitFlag;

	public bool _SweatFlg {
		get;
		set;
	}

	/// <summary>
	/// Maps effect type to the last effect id added since startSkill or endSkill cleared it. A
	/// second effect of a seen type takes the longer duration; an unseen one adds its duration to
	/// the existing effect.
	/// </summary>
	private Dictionary<int,int> _addBuffCheck = new Dictionary<int,int>();			// 同時に重複する効果を付与したときに検知する用Dictionary

	/// <summary>
	/// Stores the manager and resets pending damage and recovery to -1 (none), knockback, skill
	/// charge and charm state, so a fresh instance starts idle.
	/// </summary>
	public BattleCharacterControl( BattleManager battleManager )
	{
		_battleManager = battleManager;
		_AttackFlg = false;
		_DownInterval = 0.0f;
		_baloonTime = 0.0f;
		_skillDamegePoint = -1;
		_skillRecoveryPoint = -1;
		_enemySkill = null;
		_SkillCharge = 0.0f;
		_SkillUseFlag = false;
		_SkillFlag = false;
		_skillDamegeColor = false;
		_moveKnockBack = 0.0f;
		_moveKnockBackFrameCnt = 0;
		_groupLinkKnockBack = false;
		_groupLinkKnockBackNum = 0;
		_recallNum = -1;
		_drawCharm = false;
	}

	/// <summary>
	/// Hands the Spine object back to ResourceManager and destroys the motion root. The unit must
	/// not be updated afterwards.
	/// </summary>
	public void Dispose()
	{
		ResourceManager.spineObjectRelease(_CharaCterSpine);
		NGUITools.Destroy( _CharaMotion );
	}

	/// <summary>
	/// Must run before any animation work, because setAnime returns early and UpdateEnemy stops
	/// while _skeletonAnimation is null.
	/// </summary>
	public void setCharaSpine(GameObject charaCterSpine)
	{
		_CharaCterSpine = charaCterSpine;
		_skeletonAnimation = _CharaCterSpine.GetComponent<SkeletonAnimation>();
	}

	// キャラクタ初期化
	public void initChara( int index, int arrayIndex, StartQuestData.DeckInfoData deckInfo, GameObject charaMotion )
	{
		// Loads a deck character as undeployed: Rank 0, full MaxHp, Hp 0. UpdateChara ignores the
		// unit until its Rank is raised. _CharacterIndex is assigned before the Rank setter runs,
		// because the setter indexes the icon array and the deck list with it.
		_charaInitFlag = false;

		_isChara = true;
		_isEnemy = false;
		_isSupport = false;

		_CharaMotion = charaMotion;
		_arrayIndex = arrayIndex;
		_CharacterIndex = index;
		_MstId = deckInfo.MstId;
		_ResourceId = deckInfo.MstId;

		_SameAttackCount = deckInfo.SameAttackCount;
		_Attribute = deckInfo.Attribute;
		// Group and critical rate come from the character master, all other stats from the deck
		// entry, which already includes the player's growth.
		_GroupId = MasterData.mstCharacter[ deckInfo.MstId ].GroupId;
		_BaseCost = deckInfo.Cost;
		_StartMaxHp = deckInfo.Hp;
		_BaseMaxHp = deckInfo.Hp;
		_BaseAttack = deckInfo.Attack;
		_BaseKnockBack = deckInfo.KnockBack;
		_BaseWeight = deckInfo.Weight;
		_BaseAttackSpeed = deckInfo.AttackSpeed;
		_BaseMoveSpeed = deckInfo.MoveSpeed;
		_BaseReach = deckInfo.Reach;
		_BaseDamagedRate = 1.0f;
		_BaseAttackRange = deckInfo.AttackRange;
		_BaseSkillChargeSpeed = deckInfo.SkillChargeSpeed;
		_BaseCritical = MasterData.mstCharacter[ _MstId ].Critical;

		_AttackSpeed = _BaseAttackSpeed;
		_MoveSpeed = deckInfo.MoveSpeed;
		_Reach = deckInfo.Reach;
		_SkillChargeSpeed = deckInfo.SkillChargeSpeed;
		_DamagedRate = 1.0f;
		_AttackRange = deckInfo.AttackRange;

		// Rank is set before MaxHp and Hp. Rank 0 only redraws the label and restores the deck
		// cost, and Hp 0 leaves an empty HP bar for an undeployed slot.
		Rank = 0;
		MaxHp = deckInfo.Hp;
		Hp = 0;



		// An equipAccessoryId of 0 means nothing is equipped, so the accessory tables are not
		// read.
		int AccessoryId = UserData.trnUserCharacter[ deckInfo.Id ].equipAccessoryId;
		if( 0 == AccessoryId ) {
			_MstAccessoryId = 0;
		}
		else {
			_MstAccessoryId = UserData.trnUserAccessory[ AccessoryId ].mstId;
		}
		// The ContainsKey check also covers the 0 id, so a character without an accessory gets -1.
		if( MasterData.mstAccessory.ContainsKey( _MstAccessoryId ) && MasterData.mstAccessory[ _MstAccessoryId ].EffectType == 101 ) {
			_AccessorySpecialtyFieldType = (int)(MasterData.mstAccessory[ _MstAccessoryId ].EffectValue);
		}
		else {
			_AccessorySpecialtyFieldType = -1;
		}


		_IsAttack = false;
		_IsPositive = true;
		_AttackInterval = 0.0f;
		// A deck character has a single skill. Its effect ids are copied into _SkillIdList for
		// useSkill.
		_SkillId.Add( deckInfo.SkillId );
		_SkillSe = MasterData.mstCharacter[ _MstId ].SkillSE;
		MstSkill skillData = MasterData.mstSkill[ _SkillId[ 0 ] ];
		for( int i = 0 ; i < skillData.SkillEffectId.Count ; ++ i ) {
			_SkillIdList.Add( skillData.SkillEffectId[ i ] );
		}
		_isRecoveryAttack = false;
		if( BattleCharacterControl.ATTACK_TYPE_RECOVERY == MasterData.mstCharacter[ _MstId ].AttackType ) {
			_isRecoveryAttack = true;
		}

		_SkillName = skillData.Name;
		_SkillInfo = skillData.Info;
		_SkillPrefixString = skillData.PrefixString;
		_SkillMiddleString = skillData.MiddleString;
		_SkillSuffixString = skillData.SuffixString;


		// Deeper slots draw further back; for example, index 2 gets z = 0.1 + 0.4 = 0.5.
		_posZ = 0.1f + 0.2f * _CharacterIndex;


		_specialtyFieldType = (int)MasterData.mstCharacter[ _MstId ].GoodField;
		_weakFieldType = (int)MasterData.mstCharacter[ _MstId ].BadField;

		// 属性記号がEのキャラの時のフィールド効果を設定
		_SpecificFieldFlg = false;
		// Any virtue of Type 2 sets the flag; virtue ids missing from the master are skipped.
		int specificVirtueCount = MasterData.mstCharacter[ _MstId ].specificVirtue.Count;
		for ( int i = 0; i < specificVirtueCount; i++ )
		{
			SpecificVirtue specificVirtue = MasterData.mstCharacter[ _MstId ].specificVirtue[ i ];
			if ( MasterData.mstSpecificVirtue.ContainsKey( specificVirtue.MstSpecificVirtueId ) )
			{
				MstSpecificVirtue mstSpecificVirtue = MasterData.mstSpecificVirtue[ specificVirtue.MstSpecificVirtueId ];
				// type 2　は環境との相性
				if (mstSpecificVirtue.Type == 2)
				{
					_SpecificFieldFlg = true;
				}
			}
		}
		// With the flag set, the good field becomes the current battle field, and
		// setFieldEffectStatus and setNowRankStatus keep it in step as the field changes.
		if ( true == _SpecificFieldFlg )
		{
			_specialtyFieldType = _battleManager.FieldType;
		}
	}
		
	// 敵初期化
	public void initEnemy( int index, int arrayIndex, StartQuestData.MstQuestData.MstWaveData.EnemyListData EnemyData, GameObject charaMotion, int raidIndex = 0 )
	{
		// Loads an enemy from wave data. Current stats start equal to the base stats, and MaxHp is
		// set from wave or raid data further down. Because Hp is assigned before MaxHp, the first
		// gauge update still uses the old MaxHp, and the later MaxHp set does not touch the gauge.
		_isChara = false;
		_isEnemy = true;
		_isSupport = false;
		_CharacterIndex = index;
		_CharaMotion = charaMotion;
		_arrayIndex = arrayIndex;
		_MstId = EnemyData.Id;
		_ResourceId = EnemyData.ResourceId;
		_Attribute = EnemyData.WeakAttribute;
		_SameAttackCount = EnemyData.SameAttackCount;
		_dropGold = EnemyData.Gold;
		_dropExp = EnemyData.Exp;
		_BossStatus = EnemyData.BossFlg;
		_Size = EnemyData.Size;
		_BaseAttack = EnemyData.Attack;
		_BaseKnockBack = EnemyData.KnockBack;
		_BaseWeight = EnemyData.Weight;
		_BaseAttackSpeed = EnemyData.AttackSpeed;
		_BaseMoveSpeed = EnemyData.MoveSpeed;
		_BaseReach = EnemyData.Reach;
		_BaseAttackRange = EnemyData.AttackRange;
		_BaseDamagedRate = EnemyData.DamagedRate;
		// -1 means "no charge"; UpdateEnemy charges only while _SkillChargeSpeed is above 0.
		_BaseSkillChargeSpeed = -1;

		_Attack = EnemyData.Attack;
		_KnockBack = EnemyData.KnockBack;
		_Weight = EnemyData.Weight;
		_AttackSpeed = _BaseAttackSpeed;
		_MoveSpeed = EnemyData.MoveSpeed;
		_Reach = EnemyData.Reach;
		_AttackRange = EnemyData.AttackRange;
		_DamagedRate = EnemyData.DamagedRate;
		Hp = EnemyData.Hp;
		MaxHp = EnemyData.Hp;
		// This assigns the wave data's list object itself, so changes through _SkillId affect that
		// list too.
		_SkillId = EnemyData.SkillId;
		_SkillChargeSpeed	= -1;
		_SkillSe			= -1;
		_SkillResouseId		= -1;
		_SkillWait = -1;
		// Each nonzero skill overwrites the start condition, charge speed, sound, resource and
		// wait, so the last such skill wins those settings. Effect ids from every skill pile up in
		// _SkillIdList.
		for( int i = 0 ; i < _SkillId.Count ; ++ i ) {
			if( 0 == _SkillId[ i ] ) {
				continue;
			}

			MstSkill skillData = MasterData.mstSkill[ _SkillId[ i ] ];
			// Only a charge-type start condition gives the enemy a charge speed; other conditions,
			// such as the 50/25 thresholds, leave it at -1 so the gauge never fills.
			_skillStartUpCondType = skillData.skillStartUpCondType;
			if( MstSkill.COND_TYPE_CHARGE == _skillStartUpCondType ) {
				_BaseSkillChargeSpeed = skillData.SkillChargeSpeed;
				_SkillChargeSpeed = skillData.SkillChargeSpeed;
			}
			else {
				_BaseSkillChargeSpeed = -1;
				_SkillChargeSpeed = -1;
			}
			
			_SkillSe = skillData.SkillSe;
			_SkillResouseId = skillData.ResourceId;
			if( 0 == _SkillResouseId ) {
				_SkillResouseId = _ResourceId;
			}
			_SkillWait = skillData.SkillWait;
			for( int j = 0 ; j < skillData.SkillEffectId.Count ; ++ j ) {
				_SkillIdList.Add( skillData.SkillEffectId[ j ] );
			}
		}
		_isRecoveryAttack = false;
		// Enemy AttackType 1 turns the finished attack into an EnemyRecovery call.
		if( 1 == EnemyData.AttackType ) {
			_isRecoveryAttack = true;
		}
		_IsPositive = true;
		_IsActive = true;
		_IsAttack = false;
		_DownMotionFlg = false;


		// A raidIndex of -1 turns off the raid lookup. Otherwise, if the raid at that index has
		// this enemy as its boss, HP comes from the raid, so damage dealt in earlier attempts
		// carries over.
		if( -1 < raidIndex && UserData.trnRaidList[ raidIndex ].bossMstEnemyId == _MstId ) {
			_RaidId = AreaMapPopupControl.selectRaidId;
			_RaidBossId = UserData.trnRaidList[ raidIndex ].bossMstEnemyId;
			_StartMaxHp = UserData.trnRaidList[ raidIndex ].maxHp;
			_BaseMaxHp = UserData.trnRaidList[ raidIndex ].maxHp;
			MaxHp = UserData.trnRaidList[ raidIndex ].maxHp;
			Hp = UserData.trnRaidList[ raidIndex ].currentHp;	// ここは注意。現在のＨｐを渡すことで残量を考慮する
		}
		else {
			// Outside raids the enemy starts at full wave HP.
			_StartMaxHp = EnemyData.Hp;
			_BaseMaxHp = EnemyData.Hp;
			MaxHp = EnemyData.Hp;
		}


		// スキル発動条件で使用する変数の初期化
		_skillCondType50_25_count = 0;
		// Thresholds already passed are counted as fired, so a raid boss that resumes below 50%
		// does not trigger them again. For example, MaxHp 10000 with Hp 4000 gives a count of 1,
		// leaving only the 25% trigger.
		if( MaxHp * 0.25f > Hp ) {
			_skillCondType50_25_count = 2;
		}
		else if( MaxHp * 0.5f > Hp ) {
			_skillCondType50_25_count = 1;
		}


		// Always allocated, even when the wave data has no entries.
		_effectSkillTypeList = new Dictionary<int, int>();
		
		// Parses "key-value" pairs separated by '|'. For example, "3-10|7-2" becomes {3:10, 7:2}.
		// Parts without exactly one '-' are skipped, a repeated key keeps its last value, and a
		// non-numeric part makes int.Parse throw.
		if( 0 != EnemyData.EffectSkillType.Length ) {
			string[] effectSkillList = EnemyData.EffectSkillType.Split( '|' );
			
			for( int j = 0 ; j < effectSkillList.Length ; ++ j ) {
				string[] keyValue = effectSkillList[j].Split('-');
				if( 2 == keyValue.Length ) {
					_effectSkillTypeList[ int.Parse( keyValue[ 0 ] ) ] = int.Parse( keyValue[ 1 ] );						
				}
			}
		}
	}
	
	// サポーター初期化
	public void initSupportChara( int index, int arrayIndex, StartQuestData.SupporterInfoData.UserCharacterData SupportCharaData, GameObject charaMotion )
	{
		// Loads a supporter from its level data and the character master. Supporters get no rank,
		// cost, HP bar or skill charge, and their z order comes from their own slot formula.
		_charaInitFlag = false;

		Debug.Log( "initSupportChara MstId:" + SupportCharaData.MstId );
		
		_isChara = false;
		_isEnemy = false;
		_isSupport = true;
		_CharacterIndex = index;
		_arrayIndex = arrayIndex;
		_CharaMotion = charaMotion;
		_IsPositive = true;
		
		// Places the supporter at the origin right away, before its stats are read.
		setMotionPos( new Vector3( 0.0f, 0.0f, 0.0f ) );
		
		_MstId = SupportCharaData.MstId;
		_ResourceId = SupportCharaData.MstId;
		_Level = SupportCharaData.Lv;
		// Supporter Hp comes straight from the level data; no MaxHp is assigned here.
		Hp = SupportCharaData.Hp;
		_Attack = SupportCharaData.Attack;
		_BaseAttack = SupportCharaData.Attack;
		_MoveSpeed = MasterData.mstCharacter[ SupportCharaData.MstId ].MoveSpeed;
		_BaseMoveSpeed = MasterData.mstCharacter[ SupportCharaData.MstId ].MoveSpeed;
		_Reach = MasterData.mstCharacter[ SupportCharaData.MstId ].Reach;
		_AttackRange = MasterData.mstCharacter[ SupportCharaData.MstId ].AttackRange;
		_BaseAttackRange = MasterData.mstCharacter[ SupportCharaData.MstId ].AttackRange;
		_BaseAttackSpeed = MasterData.mstCharacter[ SupportCharaData.MstId ].AttackSpeed;
		_BaseWeight = MasterData.mstCharacter[ SupportCharaData.MstId ].Weight;
		_AttackSpeed = _BaseAttackSpeed;
		_Attribute = MasterData.mstCharacter[ SupportCharaData.MstId ].Attribute;
		_KnockBack = MasterData.mstCharacter[ SupportCharaData.MstId ].KnockBack;
		_BaseKnockBack = MasterData.mstCharacter[ SupportCharaData.MstId ].KnockBack;
		_SkillId.Add( MasterData.mstCharacter[ SupportCharaData.MstId ].MstSkillId );
		_SameAttackCount = MasterData.mstCharacter[ SupportCharaData.MstId ].SameAttackCount;
		_CostumeId = SupportCharaData.CostumeId;
		_CostumeColorId = SupportCharaData.CostumeColor;
		_isRecoveryAttack = false;


		if( BattleCharacterControl.ATTACK_TYPE_RECOVERY == MasterData.mstCharacter[ _MstId ].AttackType ) {
			_isRecoveryAttack = true;
		}

		// Supporters sit one step deeper than their index; for example, index 0 gets z = 0.2.
		_posZ = 0.2f * ( _CharacterIndex + 1 );


		// The field handling below matches initChara, so supporters with a Type 2 virtue also
		// treat the current field as their good field.
		_specialtyFieldType = (int)MasterData.mstCharacter[ _MstId ].GoodField;
		_weakFieldType = (int)MasterData.mstCharacter[ _MstId ].BadField;

		//キャラクター属性に記号Eがついていたら好環境を相性のいい属性になるようにする
		_SpecificFieldFlg = false;
		int specificVirtueCount = MasterData.mstCharacter[ _MstId ].specificVirtue.Count;
		for ( int i = 0; i < specificVirtueCount; i++ )
		{
			SpecificVirtue specificVirtue = MasterData.mstCharacter[ _MstId ].specificVirtue[ i ];
			if ( MasterData.mstSpecificVirtue.ContainsKey( specificVirtue.MstSpecificVirtueId ) )
			{
				MstSpecificVirtue mstSpecificVirtue = MasterData.mstSpecificVirtue[ specificVirtue.MstSpecificVirtueId ];
				// type 2　は環境との相性
				if ( mstSpecificVirtue.Type == 2 )
				{
					_SpecificFieldFlg = true;
				}
			}
		}
		if ( true == _SpecificFieldFlg )
		{
			_specialtyFieldType = _battleManager.FieldType;
		}
	}
	
	// 環境による補正
	public void setFieldEffectStatus()
	{
		// Reapplies the field modifiers when a field effect overrides the battle field. A
		// _fieldEffect of -1 means no override, and the method returns without changing anything.
		// HP, attack, skill charge and knockback are first divided by the rate for the current
		// field type, then multiplied by the rate for the override field.
		int fieldType = _battleManager.FieldType;
		int fieldEffect = _battleManager._fieldEffect;		
		// Ｌ型環境による上書きが発動していなかったらなにもしないで抜ける
		if( -1 == fieldEffect ) { 
			return;
		}

		// Offsets into the rate table. Each group holds four rates in the order HP, Attack,
		// SkillChargeSpeed, KnockBack, and the last group is all 1.0 for a neutral field.
		int goodCal		= 0;
		int badCal		= 4;
		int veryGoodCal	= 8;
		int veryBadCal	= 12;
		int defaultCal	= 16;

		// The RateNum++ reads below depend on this order; reordering the entries would apply the
		// wrong rate to each stat.
		float[] rate = {
			ConnectData.commonData.goodFieldRateHp,
			ConnectData.commonData.goodFieldRateAttack,
			ConnectData.commonData.goodFieldRateSkillChargeSpeed,
			ConnectData.commonData.goodFieldRateKnockBack,
			
			ConnectData.commonData.badFieldRateHp,
			ConnectData.commonData.badFieldRateAttack,
			ConnectData.commonData.badFieldRateSkillChargeSpeed,
			ConnectData.commonData.badFieldRateKnockBack,
			
			ConnectData.commonData.veryGoodFieldRateHp,
			ConnectData.commonData.veryGoodFieldRateAttack,
			ConnectData.commonData.veryGoodFieldRateSkillChargeSpeed,
			ConnectData.commonData.veryGoodFieldRateKnockBack,
			
			ConnectData.commonData.veryBadFieldRateHp,
			ConnectData.commonData.veryBadFieldRateAttack,
			ConnectData.commonData.veryBadFieldRateSkillChargeSpeed,
			ConnectData.commonData.veryBadFieldRateKnockBack,
			
			1.0f,
			1.0f,
			1.0f,
			1.0f,
		};

		Debug.Log( "_weakFieldType:"+_weakFieldType );
		Debug.Log( "_specialtyFieldType:"+_specialtyFieldType );

		Debug.Log( "setFieldEffectStatus before ******************" );
		Debug.Log( "MaxHp:"+MaxHp );
		Debug.Log( "_Attack:"+_Attack );
		Debug.Log("_BaseSkillChargeSpeed:" + _BaseSkillChargeSpeed);
		Debug.Log( "_KnockBack:"+_KnockBack );

		// 元に戻す
		int RateNum = 0;
		// The good-field check comes first, so a unit whose good and bad field are the same gets
		// the good rate. A FIELD_EFFECT_BIG boost moves to the "very" group with the same order.
		if( fieldType == _specialtyFieldType || fieldType == _AccessorySpecialtyFieldType ) { // 得意環境
			RateNum = goodCal;
			if( BattleManager.FIELD_EFFECT_BIG == _battleManager._fieldEffectUp ) {
				RateNum = veryGoodCal;
			}
		}
		else if ( fieldType == _weakFieldType ) { // 不得意環境
			RateNum = badCal;
			if( BattleManager.FIELD_EFFECT_BIG == _battleManager._fieldEffectUp ) {
				RateNum = veryBadCal;
			}
		}
		else {
			RateNum = defaultCal;
		}

		Debug.Log( "rateNum:"+RateNum );

		float baseHP;
		float baseAttack;
		float baseSkill;
		float baseKnockBack;

		// Characters start from the rank-scaled value, for example base HP 1000 at an upgrade Hp
		// percent of 100 gives 1000, and then divide by the current field's rate. With a good HP
		// rate of 1.2 that gives about 833.3. Skill charge is never rank-scaled.
		if( _isChara ) {
			baseHP = _BaseMaxHp * MasterData.mstUpGrade[ _Rank ].Hp / 100f / rate[RateNum++];
			baseAttack = _BaseAttack * MasterData.mstUpGrade[ _Rank ].Attack / 100f / rate[RateNum++];
			baseSkill = _BaseSkillChargeSpeed / rate[RateNum++];
			baseKnockBack = _BaseKnockBack * MasterData.mstUpGrade[ _Rank ].KnockBack / 100f / rate[RateNum++];
		}
		else {
			baseHP = _BaseMaxHp / rate[RateNum++];
			baseAttack = _BaseAttack / rate[RateNum++];
			baseSkill = _BaseSkillChargeSpeed / rate[RateNum++];
			baseKnockBack = _BaseKnockBack / rate[RateNum++];
		}

		Debug.Log( "setFieldEffectStatus base ******************" );
		Debug.Log("baseHP:" + baseHP);
		Debug.Log("baseAttack:" + baseAttack);
		Debug.Log("baseSkill:" + baseSkill);
		Debug.Log("baseKnockBack:" + baseKnockBack);

		// The good field is switched to the override before the second lookup, so a unit with the
		// flag always gets the good or very-good rates for the override.
		if ( true == _SpecificFieldFlg )
		{
			_specialtyFieldType = fieldEffect;
		}

		// Same group choice as above, but for the override field. The same good-first order
		// decides ties.
		if( fieldEffect == _specialtyFieldType || fieldEffect == _AccessorySpecialtyFieldType ) { // 得意環境
			RateNum = goodCal;
			if( BattleManager.FIELD_EFFECT_BIG == _battleManager._fieldEffectUp ) {
				RateNum = veryGoodCal;
			}
		}
		else if ( fieldEffect == _weakFieldType ) { // 不得意環境
			RateNum = badCal;
			if( BattleManager.FIELD_EFFECT_BIG == _battleManager._fieldEffectUp ) {
				RateNum = veryBadCal;
			}
		}
		else {
			RateNum = defaultCal;
		}

		// Multiplies the values after the division and truncates. For example, 833.3 with a
		// neutral override gives MaxHp 833, and a current neutral field (1.0) with a good override
		// of 1.2 turns 1000 into 1200. Hp is not changed, so it can now be above MaxHp.
		MaxHp = ( int )( baseHP * rate[ RateNum++ ] );
		_Attack = ( int )( baseAttack * rate[ RateNum++ ] );
		_SkillChargeSpeed = baseSkill * rate[ RateNum++ ];
		_KnockBack = baseKnockBack * rate[ RateNum++ ];
		
		Debug.Log( "setFieldEffectStatus after ******************" );
		Debug.Log( "MaxHp:"+MaxHp );
		Debug.Log( "_Attack:"+_Attack );
		Debug.Log( "_SkillChargeSpeed:"+_SkillChargeSpeed );
		Debug.Log( "_KnockBack:"+_KnockBack );

		Debug.Log( "rateNum:"+RateNum );
		Debug.Log( "setFieldEffectStatus  end ******************" );
	}
	
	/// <summary>
	/// パラメータ変更時に適用
	/// </summary>
	public void setNowRankStatus()
	{

		//キャラクター属性に記号Eがついていたら好環境を相性のいい属性になるようにする
		if ( true == _SpecificFieldFlg )
		{
			// Keeps the good field in step with the battle field for units with a Type 2 virtue.
			_specialtyFieldType = _battleManager.FieldType;		
		}

		// Rescales from the base stats using the upgrade row's percentages; for example, base HP
		// 1000 at an Hp percent of 130 gives MaxHp 1300. Rank 0 keeps the previous MaxHp, attack
		// and knockback. Any field modifier is dropped until setFieldEffectStatus runs again.
		if( _isChara ) {
			if( 0 != _Rank ) {
				MaxHp = ( int )( _BaseMaxHp * MasterData.mstUpGrade[ _Rank ].Hp / 100f );
				_Attack = ( int )( _BaseAttack * MasterData.mstUpGrade[ _Rank ].Attack / 100f);
				_KnockBack = _BaseKnockBack * MasterData.mstUpGrade[ _Rank ].KnockBack / 100f;
			}
			_SkillChargeSpeed = _BaseSkillChargeSpeed;
		}
		else {
			// Enemies and supporters go back to their unscaled base values.
			MaxHp = _BaseMaxHp;
			_Attack = _BaseAttack;
			_KnockBack = _BaseKnockBack;
			_SkillChargeSpeed = _BaseSkillChargeSpeed;
		}

		Debug.Log( "setNowRankStatus ******************" );
		Debug.Log( "_BaseMaxHp:"+_BaseMaxHp );
		Debug.Log( "MaxHp:"+MaxHp );
		Debug.Log( "_Attack:"+_Attack );
		Debug.Log( "_SkillChargeSpeed:"+_SkillChargeSpeed );
		Debug.Log( "_KnockBack:"+_KnockBack );
	}

	/// <summary>
	/// Advances a character or supporter by one frame. In order: stop when undeployed, idle when no
	/// enemies remain, apply pending recovery, handle being down, play knockback, stop while
	/// charmed, then move or attack through checkAttack and tick effects. Each early return also
	/// skips updateSkill for that frame.
	/// </summary>
	public void UpdateChara( bool scrollFlg, float sclollMoveX, float enemyFrontX )
	{
		// A rank of 0 means the slot is not on the field. Supporters keep rank 0 as well, so the
		// check is limited to characters.
		if( _isChara && 0 >= Rank ) {
			return;
		}


		StartQuestData	quest = ConnectData.StartQuest;
		bool	enemyDown = false;

		int		winCond = quest.MstQuest.WinCond;
		// With a WinCond other than 2 and no enemies left, units stop and idle.
		if( 2 != winCond
		   && _battleManager.RemainingEnemyCount == 0 )
		{
			enemyDown = true;
		}


		if( enemyDown ) {
			setAnime( MOTION_WAIT, true );
			return;
		}



		// Recovery arrives as a one-shot amount, capped at MaxHp, shown as a healing popup and
		// then cleared.
		if( 0 < _skillRecoveryPoint ) {
			Hp = Mathf.Min( MaxHp, Hp + _skillRecoveryPoint );
			_battleManager.setDamegeChara( _arrayIndex, _skillRecoveryPoint, true, false );
			_skillRecoveryPoint = -1;
		}

		// Stored for CharacterPreDown, which plays a voice line only when the front enemy is near.
		tempEnemyFrontX = enemyFrontX;

		// A dead character keeps scrolling with the map so it does not drift against the scenery.
		if( _isChara && 0 >= Hp ) {
			if( scrollFlg ) {
				Vector3 pos = getMotionPos();
				setMotionPos( new Vector3( pos.x - sclollMoveX, pos.y, pos.z ) );
			}

			// Once the down animation has been showing for 3 seconds, the slot resets: Rank 0
			// restores the deck cost, the unit returns to the start line and every effect is
			// dropped.
			if( MOTION_PRE_DOWN == _skeletonAnimation.AnimationName || MOTION_DOWN == _skeletonAnimation.AnimationName ) {
				_DownInterval += Time.deltaTime;
				if( 3.0f < _DownInterval ) {
					Rank = 0;
					_DownInterval = 0.0f;
					setAnime( MOTION_WAIT, true );
					setMotionPos( new Vector3( BattleManager.CHARACTER_INIT_X, getMotionPos().y, getMotionPos().z ) );
					
					_SkillEffectIdList.Clear();
					_SkillEffectProgressTimeList.Clear();
					_SkillEffectIntervalTimeList.Clear();
				}
			}
			else {
				// The pre_down animation hands over to the looping down animation in
				// CharacterPreDown. The icon is lifted to y 10 and the unit faces forward again.
				setAnime( MOTION_PRE_DOWN, false, CharacterPreDown );
				
				Vector3 charaIconPos = _battleManager.CharacterIcon[ _CharacterIndex ].transform.FindChild( "Exist" ).transform.localPosition;
				_battleManager.CharacterIcon[ _CharacterIndex ].transform.FindChild( "Exist" ).transform.localPosition = new Vector3( charaIconPos.x, 10.0f, charaIconPos.z );
				_IsPositive = true;
			}
			return;
		}

		// Character knockback moves toward -x. The first frame of a long knockback plays the
		// impact sound, because that is when the counter still equals KNOCK_BACK_FRAME.
		if( _moveKnockBack != 0.0f ) {
			_moveKnockBack = Mathf.Abs( _moveKnockBack );
			if( KNOCK_BACK_NUM > _moveKnockBack ) {
				Vector3 pos = getMotionPos();
				setMotionPos( new Vector3( pos.x - _moveKnockBack, pos.y, pos.z ) );		// リコイル量が小さいときは直接移動させて
				_moveKnockBack = 0.0f;

			}
			else {
				if( KNOCK_BACK_FRAME == _moveKnockBackFrameCnt ) {
					SoundSwitchManager.playSE( SoundManager.SE.ATTACK_TAIL2 );
				}
				Vector3 pos = getMotionPos();
				setMotionPos( new Vector3( pos.x - ( _moveKnockBack / KNOCK_BACK_FRAME ), pos.y, pos.z ) );		// リコイル量が大きいときはフレームごとに分散させて移動
				
				_moveKnockBackFrameCnt--;

				if( 0 >= _moveKnockBackFrameCnt ) {
					_moveKnockBack = 0.0f;
				}

				// While a long knockback is playing, the unit neither moves, attacks nor ticks
				// effects.
				return;

			}
		}
		// While charmed, the unit stays where it is.
		if( _drawCharm ) {
			return;
		}

		// 敵を探す
		float direct = 1 * ( ( _IsPositive ) ? 1 : -1 );
		float deltaX = 0.0f;
		float baseX = 0.0f;

		// baseX is the x the unit would reach this frame; for example, move speed 120 at deltaTime
		// 0.016 moves it 1.92 units in the facing direction.
		direct = (float)( ( _IsPositive) ? 1 : -1 );
		deltaX = direct * getMoveSpeed() * Time.deltaTime;
		baseX = getMotionPos().x + deltaX;

		// backBackMap marks a retreating unit that has already passed the back line; it then
		// advances instead of scrolling with the map. checkAttack returns true when the unit may
		// walk (retreating, or nothing in range) and false while it attacks or is paralysed, in
		// which case it stays still.
		bool	backBackMap = false;

		// 攻撃や移動制限に引っかかるかチェック
		bool	collision = checkAttack( enemyFrontX );

		direct = (float)( ( _IsPositive) ? 1 : -1 );
		
		// Moving forward, the unit advances while its reach ends short of the enemy front and
		// switches to wait once it is in contact.
		if( collision ) {
			// その場を動けないなら

			if( _IsPositive ) {
				if( baseX + _Reach < enemyFrontX ) {

					if( MOTION_ADVANCE == _skeletonAnimation.AnimationName ) {
						setMotionPos( new Vector3( baseX, getMotionPos().y, getMotionPos().z ) );
					}
					else if( MOTION_WAIT == _skeletonAnimation.AnimationName
					         || MOTION_BACK == _skeletonAnimation.AnimationName ) {
						_CharaCterSpine.transform.localScale = new Vector3(  1, 1, 1 );
						setAnime( MOTION_ADVANCE, true );
					}
				}
				else {
					if( MOTION_ADVANCE == _skeletonAnimation.AnimationName ) {
						setAnime( MOTION_WAIT, true );
					}
					else if( MOTION_BACK == _skeletonAnimation.AnimationName ) {
						_CharaCterSpine.transform.localScale = new Vector3( 1, 1, 1 );
						setAnime( MOTION_WAIT, true );
					}
				}
			}
			else {

				// Retreating characters stop at BACK_LINE_X, supporters at their start line.
				float	backLimitX	= BattleManager.BACK_LINE_X;
				if( _isSupport ) {
					backLimitX	= BattleManager.CHARACTER_INIT_X;
				}

				if( backLimitX < baseX ) {
					if( MOTION_BACK == _skeletonAnimation.AnimationName ) {
						setMotionPos( new Vector3( baseX, getMotionPos().y, getMotionPos().z ) );
					}
					else if( MOTION_WAIT == _skeletonAnimation.AnimationName
					         || MOTION_ADVANCE == _skeletonAnimation.AnimationName ) {
						_CharaCterSpine.transform.localScale = new Vector3( -1, 1, 1 );
						setAnime( MOTION_BACK, true );
					}
				}
				else {
					// A unit already behind the back line is marked so that the scroll code walks
					// it forward instead of dragging it further back.
					if( BattleManager.BACK_LINE_X > getMotionPos().x ) {
						backBackMap = true;
					}

					if( MOTION_BACK == _skeletonAnimation.AnimationName ) {
						_CharaCterSpine.transform.localScale = new Vector3( 1, 1, 1 );
						setAnime( (scrollFlg)?MOTION_ADVANCE:MOTION_WAIT , true );
					}
				}

				// Retreating non-supporters regenerate once per BACK_REJECTION_TIME.
				_backRejectionTime -= Time.deltaTime;
				if( !_isSupport && 0 > _backRejectionTime ) {
					// The cap is MaxHp * 2, so retreating can push a unit above its normal
					// maximum.
					Hp = ( int )Mathf.Min( MaxHp * 2, Hp + ( MaxHp * BACK_REJECTION_RATE ) );
					_backRejectionTime = BACK_REJECTION_TIME;
				}
			}
		}

		// 左にスクロールしていい時とスクロールしてはいけない画面の領域に応じて待機モーションと移動モーションを使い分ける
		if( scrollFlg ) {
			// Scrolling shifts every unit left by the scroll amount, except one behind the back
			// line, which plays its advance animation instead.
			if( !backBackMap ) {
				Vector3 pos = getMotionPos();
				setMotionPos( new Vector3( pos.x - sclollMoveX, pos.y, pos.z ) );
			}
			else {
				if( MOTION_ADVANCE != _skeletonAnimation.AnimationName ) {
					_CharaCterSpine.transform.localScale = new Vector3( 1, 1, 1 );
					setAnime( MOTION_ADVANCE, true );
				}
			}
		}
		else if( backBackMap ) {
			if( MOTION_WAIT != _skeletonAnimation.AnimationName ) {
				_CharaCterSpine.transform.localScale = new Vector3( 1, 1, 1 );
				setAnime( MOTION_WAIT, true );
			}
		}

		// Effect timers advance only on frames that reach this point.
		updateSkill();
	}

	/// <summary>
	/// Advances an enemy by one frame. In order: koala drift, death cleanup, pending skill damage,
	/// walking left, scrolling, knockback to the right, attack and skill timing, effect ticks, then
	/// skill charging. While its skill is running (_SkillFlag) the enemy neither walks nor attacks.
	/// </summary>
	public void UpdateEnemy( bool scrollFlg, float sclollMoveX, float charaFrontX, float charaFrontDeltaX )
	{
		// _skeletonAnimation is cleared after death, so a defeated enemy stops here on every later
		// frame.
		if( null == _skeletonAnimation ) {
			return;
		}

		// Under a koala effect (unless charmed), the enemy drifts right by KOALA_SKILL_MOVE_SPEED
		// each frame. Past KOALA_SKILL_MOVE_END_X it loses every effect and its Hp is set to 0.
		if( !_drawCharm && isCheckKoalaSkill() ) {
			setMotionPos( new Vector3( getMotionPos().x + _battleManager.KOALA_SKILL_MOVE_SPEED, getMotionPos().y, getMotionPos().z ) );
			if( BattleManager.KOALA_SKILL_MOVE_END_X < getMotionPos().x ) {
				// Effects are cleared before Hp is zeroed; an active Berserk effect would
				// otherwise hold Hp at 1 in the setter.
				deleteFollowSkill();
				Hp = 0;
			}
			return;
		}

		// A dead enemy is hidden once it is idle or has no animation, along with its effect
		// object.
		if( 0 >= Hp ) {
			if( _CharaMotion.activeSelf ) {
				if( MOTION_WAIT == _skeletonAnimation.AnimationName || string.Empty == _skeletonAnimation.AnimationName ) {
					_CharaMotion.SetActive( false );
					_battleManager.EnemyEffect[ _CharacterIndex ].SetActive( false );
					// Clearing the reference makes the null check at the top end every later call.
					_skeletonAnimation = null;
				}
			}
			return;
		}

		// Pending skill damage is applied only while the wave runs; otherwise it stays pending
		// until a later frame.
		if( _battleManager.IsWaveRunning && 0 < _skillDamegePoint ) {
			Debug.Log( "_skillDamegePoint:" + _skillDamegePoint );
			Hp -= _skillDamegePoint;
			// Keeps the largest single hit for the manager's mission tracking.
			if( _battleManager._mission100MaxAttack < _skillDamegePoint ) {
				_battleManager._mission100MaxAttack = _skillDamegePoint;
			}
			int damageColor = 0;
			// Colour 0 is the default popup colour; coloured hits use the enemy's attribute.
			if( _skillDamegeColor ) {
				damageColor = _Attribute;
			}
			_battleManager.setDamegeEnemy( _CharacterIndex, -_skillDamegePoint, true, false, damageColor );

			// A survivor plays its damage reaction and checks its HP-threshold skills. A defeated
			// enemy runs the full defeat sequence once, right here.
			if( 0 < Hp ) {
				EnemyAttacked();
				checkEnemySkill_50_25();
			}
			else {
				// EnemyDownCompleted hides the body when the down animation ends.
				setAnime( MOTION_DOWN, false, EnemyDownCompleted );
				NGUITools.SetActive( _battleManager.Big[ _CharacterIndex ], false );
				// Only boss enemies hide the shared BossSkill object, and only when it exists.
				if( 0 < _BossStatus 
				   && null != UnityEngine.GameObject.Find( "Spine Root/BossSkill" ) ) {
					GameObject BossSkill =  UnityEngine.GameObject.Find( "Spine Root/BossSkill" ).gameObject;
					BossSkill.SetActive( false );
				}

				// Rewards are added once, at the moment Hp first reaches 0 in this branch.
				_battleManager.AcquiredExp += _dropExp;
				_battleManager.AcquiredGold += _dropGold;

				NGUITools.SetActive( _battleManager.EnemyHPGauge[ _CharacterIndex ], false );
				NGUITools.SetActive( _battleManager._enemyControlBaloon[ _CharacterIndex ], false );
				NGUITools.SetActive( _battleManager._enemySkillBaloon[ _CharacterIndex ], false );

				// Points gained are MaxHp * (0.8 + 0.2 * KemonoLevel) * quest coefficient; for
				// example, MaxHp 5000, level 2 and coefficient 1 give 5000 * 1.2 = 6000.
				float countKpInspectr = MaxHp * ( 0.8f + _battleManager.KemonoLevel * 0.2f );
				countKpInspectr *= ConnectData.StartQuest.MstQuest.KpCalculateCoefficient;

				Debug.Log( "★CharacterAttack★" + ConnectData.StartQuest.MstQuest.KpCalculateCoefficient );

				// The total is capped at the larger of InitKp and level * 2000; at level 2 with a
				// smaller InitKp, a total of 3000 plus 6000 is capped at 4000.
				float kpLimit = System.Math.Max( ConnectData.StartQuest.InitKp, _battleManager.KemonoLevel * 2000 );
				if( _battleManager.TotalKemonoPoint < kpLimit ) {
					_battleManager.TotalKemonoPoint = Mathf.Min( _battleManager.TotalKemonoPoint + countKpInspectr, kpLimit );
				}

				// Picks one of four consecutive line ids starting at 57, using the current
				// millisecond as a cheap random source.
				_battleManager._guideVoice.setSerif( 
				                                    57 + (int)(_battleManager.currentTime.Millisecond % 4),
				                                    false );

				// Reported to the manager by slot index (_CharacterIndex).
				_battleManager.setEnemyBreak( _CharacterIndex );

				_battleManager.TreasureBox( _CharacterIndex );
			}

			// The hit sound has three tiers: under 1000, under 2000, and 2000 or more.
			SoundManager.SE damageSe = SoundManager.SE.BATTLE_DAMAGE1;
			if( _skillDamegePoint < 1000 ) {
				damageSe = SoundManager.SE.BATTLE_DAMAGE1;
			}
			else if( _skillDamegePoint < 2000 ) {
				damageSe = SoundManager.SE.BATTLE_DAMAGE2;
			}
			else {
				damageSe = SoundManager.SE.BATTLE_DAMAGE3;
			}
			SoundSwitchManager.playSE( damageSe );
			// Marks the pending damage as consumed.
			_skillDamegePoint = -1;
		}

		float baseX = 0.0f;
		float deltaX = 0.0f;
		// Enemies always walk toward -x.
		deltaX = -1.0f * getMoveSpeed() * Time.deltaTime;
		baseX = getMotionPos().x + deltaX;

		// Walks while the next step stays in front of the characters' front line and no skill is
		// running. A waiting enemy first switches to its advance animation.
		if( charaFrontX < baseX && !_SkillFlag ) {
			if( MOTION_ADVANCE == _skeletonAnimation.AnimationName ) {
				setMotionPos( new Vector3( baseX, getMotionPos().y, getMotionPos().z ) );
			}
			else if( MOTION_WAIT == _skeletonAnimation.AnimationName ) {
				_CharaCterSpine.transform.localScale = new Vector3( 1, 1, 1 );
				setAnime( MOTION_ADVANCE, true );
			}
		}

		// Map scrolling moves enemies by the same amount as characters.
		if( scrollFlg ) {
			Vector3 pos = getMotionPos();
			setMotionPos( new Vector3( pos.x - sclollMoveX, pos.y, pos.z ) );
		}

		// Enemy knockback pushes toward +x, with the same one-frame or spread-out rule as
		// characters. The group-link roll happens only when the knockback ends.
		if( _moveKnockBack != 0.0f ) {
			_moveKnockBack = Mathf.Abs( _moveKnockBack );
			Debug.Log( "_moveKnockBack:" + _moveKnockBack );
			if( KNOCK_BACK_NUM > _moveKnockBack ) {
				Vector3 pos = getMotionPos();
				setMotionPos( new Vector3( pos.x + _moveKnockBack, pos.y, pos.z ) );
				_moveKnockBack = 0.0f;
				if( _groupLinkKnockBack ) {
					checkGroupLinkKnockBack();
				}
			}
			else {
				if( KNOCK_BACK_FRAME == _moveKnockBackFrameCnt ) {
					SoundSwitchManager.playSE( SoundManager.SE.ATTACK_TAIL2 );
				}
				Vector3 pos = getMotionPos();
				setMotionPos( new Vector3( pos.x + ( _moveKnockBack / KNOCK_BACK_FRAME ), pos.y, pos.z ) );

				_moveKnockBackFrameCnt--;

				if( 0 >= _moveKnockBackFrameCnt ) {
					_moveKnockBack = 0.0f;
					if( _groupLinkKnockBack ) {
						checkGroupLinkKnockBack();
					}
				}

				// While a long knockback is playing, the enemy does not attack, charge or tick
				// effects.
				return;
			}
		}

		bool inAttackRange = false;
		// In range when the enemy's reach extends past the characters' front; for example, x 800
		// with reach 60 is in range when charaFrontX is above 740.
		if( getMotionPos().x - _Reach < charaFrontX && !_SkillFlag ) {
			inAttackRange = true;
			if( string.Equals( _skeletonAnimation.AnimationName, MOTION_ADVANCE ) ) {
				setAnime( MOTION_WAIT, true );
			}
			// Starting the attack clears the ready flag and the interval, so the next attack waits
			// a full getAttackSpeed period.
			if( _AttackFlg && MOTION_ATTACK != _skeletonAnimation.AnimationName ) {
				GameObject.Find( "SoundManager" ).GetComponent<SoundManager>().playSE( "Audio/SE/SE_20" );
				_AttackInterval = 0.0f;
				_AttackFlg = false;
				EnemyAttack();
			}
		}
		else if( _SkillFlag ) {
			// While its skill is raised, the enemy counts milliseconds. Past _SkillWait the skill
			// starts once, and at 1500 ms the manager's boss attack flag is set.
			_SkillWaitCount += Time.deltaTime * 1000f;
			if( _SkillWaitCount > _SkillWait && !_SkillStart ) {
				_SkillStart = true;
				enemySkillStart();
				_SkillCharge = 0.0f;
				_SkillWaitCount = 0.0f;
				SoundSwitchManager.playSE( _SkillSe );
				_battleManager._enemySkillBaloon[ _CharacterIndex ].GetComponent< SkillStartEffect >().setDraw( false );
			}
			if( 1500.0f < _SkillWaitCount && !_battleManager.bossSkillAttackStart ) {
				_battleManager.bossSkillAttackStart = true;
			}
		}

		// Paralysis keeps the attack cooldown at zero, so no attack is ready when the paralysis
		// ends.
		if( getParalysis() ) {
			_AttackFlg = false;
			_AttackInterval = 0.0f;
		}
		else if( !_AttackFlg ) {
			// getAttackSpeed returns seconds per attack; for example, an attack speed of 0.5
			// readies an attack every 2 seconds.
			_AttackInterval += Time.deltaTime;
			if( getAttackSpeed() < _AttackInterval ) {
				_AttackFlg = true;
			}
		}

		// Falls back to the wait animation when nothing is playing.
		if( string.Empty == _skeletonAnimation.AnimationName ) {
			setAnime( MOTION_WAIT, true );
			Debug.Log( "敵アニメーション:無し" );
		}

		updateSkill();

		// Enemies charge only while in range, not during a skill, and only with a positive charge
		// speed; for example, a speed of 25 raises a skill after 4 seconds of contact.
		if( inAttackRange && 0.0f < _SkillChargeSpeed && !_SkillFlag ) {
			_SkillCharge += getSkillSpeed() / 100f * Time.deltaTime;
			if( 1.0f <= _SkillCharge ) {
				_SkillUseFlag = true;
			}
		}

		// The flag can also come from checkEnemySkill_50_25. Raising the skill resets the gauge
		// and wait timer, then shows the skill balloon and warning effects.
		if( _SkillUseFlag ) {
			_SkillUseFlag = false;
			_SkillFlag = true;
			_SkillStart = false;
			_SkillCharge = 0.0f;
			_SkillWaitCount = 0.0f;
			// Picks one of three consecutive line ids starting at 65, using the current
			// millisecond.
			_battleManager._guideVoice.setSerif( 65 + (int)(_battleManager.currentTime.Millisecond % 3), false );
			_battleManager._enemySkillBaloon[ _CharacterIndex ].GetComponent< SkillStartEffect >().setDraw( true );
			_battleManager.effectSweat();
		}
	}

	/// <summary>
	/// 付与されているスキル効果の時間を進める
	/// </summary>
	public void updateSkill()
	{
		// The index advances only when nothing was removed, because RemoveAt shifts the later
		// entries of all three lists down. An effect with EffectTime 5 and IntervalTime 1 fires
		// about five times before it is removed.
		for( int i = 0 ; i < _SkillEffectIdList.Count ; ) {
			MstSkillEffect data = MasterData.mstSkillEffect[ _SkillEffectIdList[ i ] ];
			bool invocation = false;

			// The interval timer keeps running even after the remaining time has reached 0.
			_SkillEffectIntervalTimeList[ i ] += Time.deltaTime;
			// Paralysis repeats on the fixed PARALYSIS_ANIME_TIME; other effects fire once their
			// timer exceeds IntervalTime.
			if( (int)SKILL_EFFECT_TYPE.Paralysis == data.EffectType ) {
				if( PARALYSIS_ANIME_TIME < _SkillEffectIntervalTimeList[ i ] ) {
					invocation = true;
					_SkillEffectIntervalTimeList[ i ] = 0.0f;
				}
			}
			else if( data.IntervalTime < _SkillEffectIntervalTimeList[ i ] ) {
				invocation = true;
				_SkillEffectIntervalTimeList[ i ] = 0.0f;
			}

			if( invocation ) {
				intervalSkillInvocation( data );
			}

			// Only positive times count down, clamped at 0. Negative times never reach 0 here, so
			// those effects stay until delete1WaveFollowSkill or deleteFollowSkill.
			if( 0.0f < _SkillEffectProgressTimeList[ i ] ) {
				_SkillEffectProgressTimeList[ i ] -= Time.deltaTime;
				if( 0.0f > _SkillEffectProgressTimeList[ i ] ) {
					_SkillEffectProgressTimeList[ i ] = 0.0f;
				}
			}

			// An entry whose time is 0, including one added with EffectTime 0, is removed on its
			// first tick.
			if( 0.0f == _SkillEffectProgressTimeList[ i ] ) {
				Debug.Log( "RemoveAt mstskillEffect" + _SkillEffectIdList[ i ] );

				_SkillEffectIdList.RemoveAt( i );
				_SkillEffectProgressTimeList.RemoveAt( i );
				_SkillEffectIntervalTimeList.RemoveAt( i );
				updateBaloon();

				// 気合が切れたらふみとどまっていた分を戻す
				if( (int)SKILL_EFFECT_TYPE.Berserk == data.EffectType && 1 == _Hp ) {
					// When Berserk expires with Hp held at 1, that point is taken back. The
					// Berserk entry is already gone, so the setter lets Hp reach 0 and the normal
					// death handling follows.
					Hp--;
				}
			}
			else {
				i ++;
			}
		}
		// The no-argument call also ages the balloon timer and rotates it to the next effect.
		updateBaloon();
	}

	/// <summary>
	/// Front enemy x from the last UpdateChara, read by CharacterPreDown.
	/// </summary>
	float tempEnemyFrontX;

	/// <summary>
	/// Each handler removes itself first, because setAnime adds handlers to a shared multicast
	/// event and they would otherwise run on every later completion. A living unit reports the hit
	/// to the manager; a dead one just drops back to wait.
	/// </summary>
	private void CharacterAttackCompleted( Spine.AnimationState state, int trackIndex, int loopCount )
	{
		_skeletonAnimation.state.Complete -= CharacterAttackCompleted;
		if( 0 < Hp ) {
			setAnime( MOTION_WAIT, true );
			_battleManager.CharacterAttack( this, 0 );
		}
		else if( _skeletonAnimation.AnimationName == MOTION_ATTACK ) {
			setAnime( MOTION_WAIT, true );
		}
	}

	/// <summary>
	/// Supporters attack even with Hp at 0 or below.
	/// </summary>
	public void CharacterAttack()
	{
		if( 0 < Hp || _isSupport ) {
			setAnime( MOTION_ATTACK, false, CharacterAttackCompleted );
		}
	}
	
	
	/// <summary>
	/// Same flow as CharacterAttackCompleted, but reports a recovery to the manager.
	/// </summary>
	private void CharacterRecoveryCompleted( Spine.AnimationState state, int trackIndex, int loopCount )
	{
		_skeletonAnimation.state.Complete -= CharacterRecoveryCompleted;
		if( 0 < Hp ) {
			setAnime( MOTION_WAIT, true );
			_battleManager.CharacterRecovery( this );
		}
		else if( _skeletonAnimation.AnimationName == MOTION_ATTACK ) {
			setAnime( MOTION_WAIT, true );
		}
	}
	public void CharacterRecoveryAttack()
	{
		if( 0 < Hp || _isSupport ) {
			setAnime( MOTION_ATTACK, false, CharacterRecoveryCompleted );
		}
	}
	
	
	/// <summary>
	/// After a damage reaction (for example, paralysis), a retreating unit turns back to its
	/// back-walk and a forward unit waits. A damage animation that was already replaced is left
	/// alone.
	/// </summary>
	public void CharacterDamageCompleted( Spine.AnimationState state, int trackIndex, int loopCount )
	{
		_skeletonAnimation.state.Complete -= CharacterDamageCompleted;
		if( _skeletonAnimation.AnimationName == MOTION_DAMAGED ) {
			if( !_IsPositive ) {
				_CharaCterSpine.transform.localScale = new Vector3( -1, 1, 1 );
				setAnime( MOTION_BACK, true );
			}
			else {
				setAnime( MOTION_WAIT, true );
			}
		}
	}
	
	/// <summary>
	/// Dead enemies do not start an attack.
	/// </summary>
	public void EnemyAttack()
	{
		if( 0 < Hp ) {
			Debug.Log( "Control敵攻撃モーション" );
			setAnime( MOTION_ATTACK, false, EnemyAttackCompleted );
		}
	}
	
	/// <summary>
	/// A recovery attacker heals through EnemyRecovery, others hit through EnemyAttack; both are
	/// addressed by _arrayIndex. A dead enemy does nothing.
	/// </summary>
	private void EnemyAttackCompleted( Spine.AnimationState state, int trackIndex, int loopCount )
	{
		_skeletonAnimation.state.Complete -= EnemyAttackCompleted;
		if( 0 < Hp ) {
			setAnime( MOTION_WAIT, true );

			if( _isRecoveryAttack ) {
				_battleManager.EnemyRecovery( _arrayIndex );
			}
			else {
				_battleManager.EnemyAttack( _arrayIndex );
			}
		}
		else {
			return;
		}
	}

	//	ダウンリアクション
	private void CharacterPreDown( Spine.AnimationState state, int trackIndex, int loopCount )
	{
		// Only moves on to the down loop if pre_down was still playing. The voice plays only when
		// the front enemy is closer than x 500.
		state.Complete -= CharacterPreDown;
		
		Debug.Log( "キャラクタpre_down → down" );
		if( _skeletonAnimation.AnimationName == MOTION_PRE_DOWN ) {
			setAnime( MOTION_DOWN, true );

			if( tempEnemyFrontX < 500.0f ) {
				_battleManager._guideVoice.setSerif( 61 + (int)(_battleManager.currentTime.Millisecond % 2), false );
			}
		}
	}
	
	/// <summary>
	/// The damage reaction never interrupts a skill animation, so taking hits cannot cancel a boss
	/// skill.
	/// </summary>
	public void EnemyAttacked()
	{
		// 攻撃モーションは停止しない、キャンセルもしない
		if( 0 < Hp
		   && MOTION_SKILL_ENEMY != _skeletonAnimation.AnimationName
		   &&  MOTION_SKILL != _skeletonAnimation.AnimationName ) {
			setAnime( MOTION_DAMAGED, false, EnemyAttackedCompleted );
		}
	}
	
	/// <summary>
	/// Returns to wait after the damage reaction unless the enemy died meanwhile.
	/// </summary>
	private void EnemyAttackedCompleted( Spine.AnimationState state, int trackIndex, int loopCount )
	{
		_skeletonAnimation.state.Complete -= EnemyAttackedCompleted;
		if( 0 < Hp ) {
			setAnime( MOTION_WAIT, true );
		}
	}
	
	/// <summary>
	/// Hides the enemy and its effect object when the down animation finishes.
	/// </summary>
	public void EnemyDownCompleted( Spine.AnimationState state, int trackIndex, int loopCount )
	{
		_skeletonAnimation.state.Complete -= EnemyDownCompleted;
		_CharaMotion.SetActive( false );
		_battleManager.EnemyEffect[ _CharacterIndex ].SetActive( false );
	}
	
	/// <summary>
	/// Does nothing before setCharaSpine has run, or after a dead enemy's skeleton reference was
	/// cleared.
	/// </summary>
	public void setAnime( string animeName, bool loop, Spine.AnimationState.CompleteDelegate complete = null )
	{
		if( null == _skeletonAnimation ) {
			return;
		}

		Debug.Log( "setAnime animeName:" + animeName );
		
		// loop is set before the name, so the new animation starts with the intended looping.
		_skeletonAnimation.loop = loop;
		_skeletonAnimation.AnimationName = animeName;
		// Handlers are added, never replaced, so each completion callback must unsubscribe itself.
		if( null != complete ) {
			_skeletonAnimation.state.Complete += complete;
		}
	}
	
	/// <summary>
	/// Moves the unit and the effect object for its role at the same slot. z is always replaced by
	/// _posZ, so the caller's z is ignored.
	/// </summary>
	public void setMotionPos( Vector3 pos )
	{
		pos.z = _posZ;
		_CharaMotion.transform.localPosition = pos;
		if( _isChara ) {
			_battleManager._characterEffect[ _arrayIndex ].transform.localPosition = pos;
		}
		if( _isEnemy ) {
			_battleManager.EnemyEffect[ _arrayIndex ].transform.localPosition = pos;
		}
		if( _isSupport ) {
			_battleManager._supporterEffect[ _arrayIndex ].transform.localPosition = pos;
		}
	}
	
	/// <summary>
	/// Local position of the motion root; this is the x used for range and movement checks.
	/// </summary>
	public Vector3 getMotionPos()
	{
		return _CharaMotion.transform.localPosition;
	}
	
	/// <summary>
	/// Position of the Spine object itself, relative to the motion root.
	/// </summary>
	public Vector3 getEnemyDamageEffectPos()
	{
		return _skeletonAnimation.transform.localPosition;
	}
	
	
	/// <summary>
	/// Applies effect mstSkillEffectId from caster chara to this unit. If an effect of the same
	/// type is already active, only the first such entry is merged: its time is reset, extended or
	/// stacked, and its strength or over-time amount may be raised. Otherwise a new entry is
	/// appended to the three parallel lists and the balloon shows it.
	/// </summary>
	public void addSkillEffect( int mstSkillEffectId, BattleCharacterControl chara)
	{
		Debug.Log( "addSkillEffect mstSkillEffectId:"+mstSkillEffectId );
		Debug.Log( "_arrayIndex:"+_arrayIndex );

		MstSkillEffect skillEffect = MasterData.mstSkillEffect[ mstSkillEffectId ];
		
		// Effects the unit applies to itself are recorded for getTarget.
		if( _CharacterIndex == chara._CharacterIndex ) {
			_usedSkillList.Add( mstSkillEffectId );
		}
		// Matching is by EffectType, not id, so two different attack-down effects share one entry.
		bool noExists = true;
		for( int i = 0 ; i < _SkillEffectIdList.Count ; ++ i ) {
			MstSkillEffect data = MasterData.mstSkillEffect[ _SkillEffectIdList[ i ] ];
			SKILL_EFFECT_TYPE type = (SKILL_EFFECT_TYPE ) skillEffect.EffectType;
			
			// The type variable is derived from the incoming effect, so every active entry is
			// compared with the new effect's type.
			if( data.EffectType != ( int )type ) {
				continue;
			}
			
			noExists = false;
			// Reapplying the same id restarts the timer at its full EffectTime.
			if( mstSkillEffectId == _SkillEffectIdList[ i ] ) {
				// メインスキルによって使われたものはタイマーをリセットする
				_SkillEffectProgressTimeList[ i ] = ( float )skillEffect.EffectTime;
			}
			else {
				// Within one skill use (between startSkill and endSkill) a repeated type keeps the
				// longer time; across uses the time stacks. For example, 5 seconds left plus a new
				// 8-second effect gives 13, and a second 8-second effect in the same use leaves it
				// at 13.
				if( true == _addBuffCheck.ContainsKey( skillEffect.EffectType ) ) {
					//すでに同じ効果がついているなら効果時間が長いものを採用
					if( _SkillEffectProgressTimeList[ i ] < skillEffect.EffectTime ) {
						_SkillEffectProgressTimeList[ i ] = ( float )skillEffect.EffectTime;
					}
				}
				else {
					// 被っていなければ積み上げ
					_SkillEffectProgressTimeList[ i ] += ( float )skillEffect.EffectTime;
				}

				// Records the type so that later effects of the same type in this use take the
				// longer-time rule.
				_addBuffCheck[ skillEffect.EffectType ] = mstSkillEffectId;

			}
			
			// オメルタは重複しても上位互換で上書き
			if( ( OWL_SKILL_EFFECT_MST_MIN <= data.Id && OWL_SKILL_EFFECT_MST_MAX >= data.Id )
			   || ( OWL_SKILL_EFFECT_MST_MIN <= skillEffect.Id && OWL_SKILL_EFFECT_MST_MAX >= skillEffect.Id ) ) {
				// For the owl id range, the stronger absolute Value wins and is written into
				// whichever record lies in that range; the entry keeps or takes that record's id.
				// Outside the range, a stronger effect replaces the entry's id but keeps the timer
				// computed above.
				int value = data.Value;	// 上位互換が存在しなかった時用に値は保持しておく
				if( Mathf.Abs( data.Value ) < Mathf.Abs( skillEffect.Value ) ) {
					value = skillEffect.Value;
				}
				// The active record is preferred when it is in range; otherwise the entry switches
				// to the incoming record.
				if( OWL_SKILL_EFFECT_MST_MIN <= data.Id && OWL_SKILL_EFFECT_MST_MAX >= data.Id ) {
					_SkillEffectIdList[ i ] = data.Id;
					data.Value = value;
				}
				else {
					_SkillEffectIdList[ i ] = skillEffect.Id;
					skillEffect.Value = value;
				}
			} else if( Mathf.Abs( data.Value ) < Mathf.Abs( skillEffect.Value ) ) {
				// 同じ種別で効果時間が長いものがあったら効果時間をリセットして上書き
				_SkillEffectIdList[ i ] = mstSkillEffectId;
			}
			
			// 回復系と攻撃系は攻撃力が変わった場合はMaxに合わせる
			if( skillEffect.EffectType == (int)SKILL_EFFECT_TYPE.HealOverTime_MaxHp
			   || skillEffect.EffectType == (int)SKILL_EFFECT_TYPE.HealOverTime_MaxHp_Gimmick ) {
				// Over-time amounts keep the stronger value; for example, an existing heal of 120
				// is replaced only if the caster's attack times Value% (or the flat Value when
				// ValueType is 1) exceeds 120.
				int healValue = ( int )( chara.getAttack() * ( skillEffect.Value * 0.01f ) );
				if( 1 == skillEffect.ValueType ) {
					healValue = skillEffect.Value;
				}
				if( this.HealOverTime_Value < healValue ) {
					this.HealOverTime_Value = healValue;
				}
			}
			else if( skillEffect.EffectType == (int)SKILL_EFFECT_TYPE.DamageOverTime_MaxHp
			        || skillEffect.EffectType == (int)SKILL_EFFECT_TYPE.DamageOverTime_MaxHp_Gimmick ) {
				// The same keep-the-stronger rule applies to damage over time.
				int damageValue = ( int )( chara.getAttack() * ( skillEffect.Value * 0.01f ) );
				if( 1 == skillEffect.ValueType ) {
					damageValue = skillEffect.Value;
				}
				if( this.DamageOverTime_MaxHp < damageValue ) {
					this.DamageOverTime_MaxHp = damageValue;
				}
			}
			
			// 待機着地したスキルならとりあえず発動
			if( skillEffect.EffectType != (int)SKILL_EFFECT_TYPE.DamageOverTime_MaxHp
			   && skillEffect.EffectType != (int)SKILL_EFFECT_TYPE.DamageOverTime_MaxHp_Gimmick ) {
				// Effects other than damage over time fire once right away, but only on a deployed
				// unit (_Rank above 0).
				if( 0 < _Rank ) {
					intervalSkillInvocation( skillEffect );
				}
			}
			else {
				// Damage over time does not fire now. The last list entry's interval timer is set
				// to IntervalTime, so updateSkill fires it on its next tick.
				_SkillEffectIntervalTimeList[ _SkillEffectIntervalTimeList.Count - 1 ] = ( float )skillEffect.IntervalTime;
			}
			Debug.Log( "time:" + _SkillEffectIntervalTimeList[ _SkillEffectIntervalTimeList.Count - 1 ] );
			
			// 効果が違うものとみなしてuiを変更せずに抜ける
			break;
		}
		
		// 加算
		if( noExists ) {
			// New entries start with their full EffectTime and an interval timer of 0.
			_SkillEffectIdList.Add( mstSkillEffectId );
			_SkillEffectProgressTimeList.Add( ( float )skillEffect.EffectTime );
			_SkillEffectIntervalTimeList.Add( 0.0f );
			
			// とっていないスキルならばステータスウィンドウを更新
			updateBaloon( (SKILL_EFFECT_TYPE )skillEffect.EffectType );
			
			
			// 重複削除に利用するやつ
			_addBuffCheck[ skillEffect.EffectType ] = mstSkillEffectId;

			// The caster's current attack fixes the over-time amount for the effect's whole life,
			// unless a stronger one later merges in.
			if( skillEffect.EffectType == (int)SKILL_EFFECT_TYPE.HealOverTime_MaxHp
			   || skillEffect.EffectType == (int)SKILL_EFFECT_TYPE.HealOverTime_MaxHp_Gimmick ) {
				HealOverTime_Value = ( int )( chara.getAttack() * ( skillEffect.Value * 0.01f ) );
				if( 1 == skillEffect.ValueType ) {
					HealOverTime_Value = skillEffect.Value;
				}
			}
			else if( skillEffect.EffectType == (int)SKILL_EFFECT_TYPE.DamageOverTime_MaxHp
			        || skillEffect.EffectType == (int)SKILL_EFFECT_TYPE.DamageOverTime_MaxHp_Gimmick ) {
				DamageOverTime_MaxHp = ( int )( chara.getAttack() * ( skillEffect.Value * 0.01f ) );
				if( 1 == skillEffect.ValueType ) {
					DamageOverTime_MaxHp = skillEffect.Value;
				}
			}
			if( skillEffect.EffectType == (int)SKILL_EFFECT_TYPE.StatusUpHp_Gimmick
			   || skillEffect.EffectType == (int)SKILL_EFFECT_TYPE.StatusDownHp_Gimmick ) {
				// HP gimmicks scale Hp by Value percent and rebuild MaxHp and _BaseMaxHp from
				// _StartMaxHp; for example, Value 150 with Hp 800 and start 1000 gives Hp 1200 and
				// MaxHp 1500. Hp is set first, so its bar briefly uses the old MaxHp before the
				// MaxHp setter redraws it.
				Hp = ( int )( Hp * skillEffect.Value * 0.01f );
				
				MaxHp = ( int )(_StartMaxHp * skillEffect.Value * 0.01f);
				_BaseMaxHp = ( int )(_StartMaxHp * skillEffect.Value * 0.01f);
			}
			
			// 待機着地したスキルならとりあえず発動
			if( skillEffect.EffectType != (int)SKILL_EFFECT_TYPE.DamageOverTime_MaxHp
			   && skillEffect.EffectType != (int)SKILL_EFFECT_TYPE.DamageOverTime_MaxHp_Gimmick ) {
				
				// 待機状態だったら１回かける
				if( 0 < _Rank ) {
					// As in the merge branch, effects other than damage over time fire once when
					// the unit is deployed.
					intervalSkillInvocation( skillEffect );
				}
			}
			else if( skillEffect.EffectType != (int)SKILL_EFFECT_TYPE.DamageOverTime_MaxHp_Gimmick ) {
				// Plain damage over time gets its timer primed to fire on the next tick, while the
				// gimmick variant starts at 0 and waits a full interval.
				_SkillEffectIntervalTimeList[ _SkillEffectIntervalTimeList.Count - 1 ] = ( float )skillEffect.IntervalTime;
			}
			Debug.Log( "time:" + _SkillEffectIntervalTimeList[ _SkillEffectIntervalTimeList.Count - 1 ] );
		}
	}
	
	/// <summary>
	/// Runs one tick of a periodic effect: damage over time, healing over time, or the paralysis
	/// reaction. Other types do nothing here, and nothing happens outside a running wave.
	/// </summary>
	public void intervalSkillInvocation( MstSkillEffect skillEffect )
	{
		// Ticks outside a wave are dropped, but the caller still resets the interval timer.
		if( !_battleManager.IsWaveRunning ) {
			return;
		}
		// Only the over-time and paralysis types do something; every other effect changes the stat
		// getters instead.
		switch( ( SKILL_EFFECT_TYPE )skillEffect.EffectType ) {
		case SKILL_EFFECT_TYPE.DamageOverTime_MaxHp:
		case SKILL_EFFECT_TYPE.DamageOverTime_MaxHp_Gimmick:
			{
				float damage = DamageOverTime_MaxHp;
				
				// Damage goes through the Hp setter, so Berserk can still hold the unit at 1.
				Hp -= ( int )damage;
				if( _isChara ) {
					_battleManager.setDamegeChara( _arrayIndex, ( int )( damage * -1.0f ), false, true );
				}
				else if( _isEnemy ) {
					_battleManager.setDamegeEnemy( _arrayIndex, ( int )( damage * -1.0f ), false, true );

					checkEnemySkill_50_25();					
				}
				
				if( 0 < Hp ) {
					//継続ダメージを受けた時はリアクションしない。
                }
                else if (_isEnemy) {
					// An enemy killed by damage over time gets the same down animation, rewards,
					// points and break handling as in UpdateEnemy; only its HP gauge and control
					// balloon are hidden. A character killed this way is handled by UpdateChara's
					// Hp check.
					setAnime( MOTION_DOWN, false, EnemyDownCompleted );
					NGUITools.SetActive( _battleManager.Big[ _CharacterIndex ], false );
					if( 0 < _BossStatus 
					   && null != UnityEngine.GameObject.Find( "Spine Root/BossSkill" ) ) {
						GameObject BossSkill =  UnityEngine.GameObject.Find( "Spine Root/BossSkill" ).gameObject;
						BossSkill.SetActive( false );
					}
					
					_battleManager.AcquiredExp += _dropExp;
					_battleManager.AcquiredGold += _dropGold;
					

					NGUITools.SetActive( _battleManager.EnemyHPGauge[ _CharacterIndex ], false );
					NGUITools.SetActive( _battleManager._enemyControlBaloon[ _CharacterIndex ], false );

					// Same point formula and cap as in UpdateEnemy.
					float countKpInspectr = MaxHp * ( 0.8f + _battleManager.KemonoLevel * 0.2f );
					countKpInspectr *= ConnectData.StartQuest.MstQuest.KpCalculateCoefficient;
					
					Debug.Log( "★CharacterAttack★" + ConnectData.StartQuest.MstQuest.KpCalculateCoefficient );
					
					float kpLimit = System.Math.Max( ConnectData.StartQuest.InitKp, _battleManager.KemonoLevel * 2000 );
					if( _battleManager.TotalKemonoPoint < kpLimit ) {
						_battleManager.TotalKemonoPoint = Mathf.Min( _battleManager.TotalKemonoPoint + countKpInspectr, kpLimit );
					}
					
					_battleManager._guideVoice.setSerif( 
					                                    57 + (int)(_battleManager.currentTime.Millisecond % 4),
					                                    false );
					
					
					_battleManager.setEnemyBreak( _CharacterIndex );
					
					_battleManager.TreasureBox( _CharacterIndex );
				}
				
				// The hit sound is picked by tier: under 1000, under 2000, otherwise the highest;
				// the number is appended to the "Audio/SE/SE_" path.
				int soundIndex = 72;
				if( damage < 1000.0f ) {
					soundIndex = 72;
				}
				else if( damage < 2000.0f ) {
					soundIndex = 73;
				}
				else {
					soundIndex = 74;
				}
				GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE( "Audio/SE/SE_" + soundIndex );
				break;
			}
		case SKILL_EFFECT_TYPE.HealOverTime_MaxHp:
		case SKILL_EFFECT_TYPE.HealOverTime_MaxHp_Gimmick:
			{
				// Healing is capped at twice MaxHp; for example, Hp 1900 of 1000 plus a heal of
				// 200 gives 2000.
				float damage = HealOverTime_Value;
				
				Hp = ( int )Mathf.Min( MaxHp * 2, Hp + damage );
				
				if( _isChara ) {
					_battleManager.setDamegeChara( _arrayIndex, ( int )damage, true, false );
				}
				else if( _isEnemy ) {
					_battleManager.setDamegeEnemy( _arrayIndex, ( int )damage, true, false );
				}
				else if( _isSupport ) {
					// Supporters show their heal popup through the enemy popup call, indexed by
					// _arrayIndex.
					_battleManager.setDamegeEnemy( _arrayIndex, ( int )damage, true, false );
				}
				break;
			}
		case SKILL_EFFECT_TYPE.Paralysis:
			{
				// Paralysis plays the damage reaction; characters and supporters then return to
				// wait or back-walk in CharacterDamageCompleted.
				if( _isChara ) {
					setAnime( MOTION_DAMAGED, false, CharacterDamageCompleted );
				}
				else if( _isEnemy ) {
					EnemyAttacked();
				}
				else if( _isSupport ) {
					setAnime( MOTION_DAMAGED, false, CharacterDamageCompleted );
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// スキル効果で行動制限時の文字表示
	/// </summary>
	public void updateBaloon( SKILL_EFFECT_TYPE type = SKILL_EFFECT_TYPE.None )
	{
		// While a charm object is shown, the balloon is left untouched, and its timer does not
		// age.
		if( _drawCharm ) {
			return;
		}

		// needDraw redraws the balloon for the chosen type; ballonExists false hides it.
		bool needDraw = false;
		bool ballonExists = false;
		

		// DeleteBalloon (-1) and None are not above None, so both take the timer branch. Only
		// positive types request an immediate draw, and only displayable types set the flags.
		if( SKILL_EFFECT_TYPE.None < type ) {
			switch( type ) {
				
			case SKILL_EFFECT_TYPE.StatusUpAttack:
			case SKILL_EFFECT_TYPE.StatusUpAttackSpeed:
			case SKILL_EFFECT_TYPE.StatusUpMoveSpeed:
			case SKILL_EFFECT_TYPE.StatusUpWeight:
			case SKILL_EFFECT_TYPE.StatusUpKnockBack:
			case SKILL_EFFECT_TYPE.StatusUpDamagedRate:
			case SKILL_EFFECT_TYPE.StatusDownAttack:
			case SKILL_EFFECT_TYPE.StatusDownAttackSpeed:
			case SKILL_EFFECT_TYPE.StatusDownMoveSpeed:
			case SKILL_EFFECT_TYPE.StatusDownWeight:
			case SKILL_EFFECT_TYPE.StatusDownKnockBack:
			case SKILL_EFFECT_TYPE.StatusDownDamagedRate:
			case SKILL_EFFECT_TYPE.DamageOverTime_MaxHp:
			case SKILL_EFFECT_TYPE.HealOverTime_MaxHp:
			case SKILL_EFFECT_TYPE.Absorption:
			case SKILL_EFFECT_TYPE.Paralysis:
			case SKILL_EFFECT_TYPE.Invincible:
			case SKILL_EFFECT_TYPE.Berserk:
			case SKILL_EFFECT_TYPE.WolfSkill:
			case SKILL_EFFECT_TYPE.OwlSkill:
			case SKILL_EFFECT_TYPE.LionSkill_Attack:
			case SKILL_EFFECT_TYPE.KoalaSkill:
			case SKILL_EFFECT_TYPE.StatusUpSkillSpeed:
			case SKILL_EFFECT_TYPE.StatusDownSkillSpeed:
			
			case SKILL_EFFECT_TYPE.StatusUpAttack_Gimmick:
			case SKILL_EFFECT_TYPE.StatusUpAttackSpeed_Gimmick:
			case SKILL_EFFECT_TYPE.StatusUpMoveSpeed_Gimmick:
			case SKILL_EFFECT_TYPE.StatusUpWeight_Gimmick:
			case SKILL_EFFECT_TYPE.StatusUpKnockBack_Gimmick:
			case SKILL_EFFECT_TYPE.StatusUpDamagedRate_Gimmick:
			case SKILL_EFFECT_TYPE.StatusDownAttack_Gimmick:
			case SKILL_EFFECT_TYPE.StatusDownAttackSpeed_Gimmick:
			case SKILL_EFFECT_TYPE.StatusDownMoveSpeed_Gimmick:
			case SKILL_EFFECT_TYPE.StatusDownWeight_Gimmick:
			case SKILL_EFFECT_TYPE.StatusDownKnockBack_Gimmick:
			case SKILL_EFFECT_TYPE.StatusDownDamagedRate_Gimmick:
			case SKILL_EFFECT_TYPE.DamageOverTime_MaxHp_Gimmick:
			case SKILL_EFFECT_TYPE.HealOverTime_MaxHp_Gimmick:
			case SKILL_EFFECT_TYPE.Absorption_Gimmick:
			case SKILL_EFFECT_TYPE.StatusUpHp_Gimmick:
			case SKILL_EFFECT_TYPE.StatusDownHp_Gimmick:
				needDraw = true;
				ballonExists = true;
				break;
			default:
				break;
			}
		}
		else {
			// Every call without an argument ages the timer, including the extra calls updateSkill
			// makes after removals.
			_baloonTime -= Time.deltaTime;
			// When the timer has expired and effects remain, the display rotates: starting after
			// _drawBaloonindex, it walks the list once and stops at the first displayable type or
			// when it is back at the start. With 3 effects and index 1 it checks 2, 0 and then 1.
			if( 0.0f > _baloonTime && 0 < _SkillEffectIdList.Count ) {
				int temp = _drawBaloonindex;
				for( int i = 0 ; i < _SkillEffectIdList.Count ; i ++ ) {
					// The modulo wraps the walk around to the start of the list.
					temp = ( temp + 1 ) % _SkillEffectIdList.Count;
					
					MstSkillEffect data = MasterData.mstSkillEffect[ _SkillEffectIdList[ temp ] ];
					bool retFlg = false;
					switch( ( SKILL_EFFECT_TYPE ) data.EffectType ) {
						case SKILL_EFFECT_TYPE.StatusUpAttack:
						case SKILL_EFFECT_TYPE.StatusUpAttackSpeed:
						case SKILL_EFFECT_TYPE.StatusUpMoveSpeed:
						case SKILL_EFFECT_TYPE.StatusUpWeight:
						case SKILL_EFFECT_TYPE.StatusUpKnockBack:
						case SKILL_EFFECT_TYPE.StatusUpDamagedRate:
						case SKILL_EFFECT_TYPE.StatusDownAttack:
						case SKILL_EFFECT_TYPE.StatusDownAttackSpeed:
						case SKILL_EFFECT_TYPE.StatusDownMoveSpeed:
						case SKILL_EFFECT_TYPE.StatusDownWeight:
						case SKILL_EFFECT_TYPE.StatusDownKnockBack:
						case SKILL_EFFECT_TYPE.StatusDownDamagedRate:
						case SKILL_EFFECT_TYPE.DamageOverTime_MaxHp:
						case SKILL_EFFECT_TYPE.HealOverTime_MaxHp:
						case SKILL_EFFECT_TYPE.Absorption:
						case SKILL_EFFECT_TYPE.Paralysis:
						case SKILL_EFFECT_TYPE.Invincible:
						case SKILL_EFFECT_TYPE.Berserk:
						case SKILL_EFFECT_TYPE.WolfSkill:
						case SKILL_EFFECT_TYPE.OwlSkill:
						case SKILL_EFFECT_TYPE.LionSkill_Attack:
						case SKILL_EFFECT_TYPE.KoalaSkill:
						case SKILL_EFFECT_TYPE.StatusUpSkillSpeed:
						case SKILL_EFFECT_TYPE.StatusDownSkillSpeed:
						
						case SKILL_EFFECT_TYPE.StatusUpAttack_Gimmick:
						case SKILL_EFFECT_TYPE.StatusUpAttackSpeed_Gimmick:
						case SKILL_EFFECT_TYPE.StatusUpMoveSpeed_Gimmick:
						case SKILL_EFFECT_TYPE.StatusUpWeight_Gimmick:
						case SKILL_EFFECT_TYPE.StatusUpKnockBack_Gimmick:
						case SKILL_EFFECT_TYPE.StatusUpDamagedRate_Gimmick:
						case SKILL_EFFECT_TYPE.StatusDownAttack_Gimmick:
						case SKILL_EFFECT_TYPE.StatusDownAttackSpeed_Gimmick:
						case SKILL_EFFECT_TYPE.StatusDownMoveSpeed_Gimmick:
						case SKILL_EFFECT_TYPE.StatusDownWeight_Gimmick:
						case SKILL_EFFECT_TYPE.StatusDownKnockBack_Gimmick:
						case SKILL_EFFECT_TYPE.StatusDownDamagedRate_Gimmick:
						case SKILL_EFFECT_TYPE.DamageOverTime_MaxHp_Gimmick:
						case SKILL_EFFECT_TYPE.HealOverTime_MaxHp_Gimmick:
						case SKILL_EFFECT_TYPE.Absorption_Gimmick:
						case SKILL_EFFECT_TYPE.StatusUpHp_Gimmick:
						case SKILL_EFFECT_TYPE.StatusDownHp_Gimmick:
						type = ( SKILL_EFFECT_TYPE )data.EffectType;
						retFlg = true;
						needDraw = true;
						ballonExists = true;
						break;
					// The lion absorption half is never shown on its own; continue moves straight
					// to the next entry.
					case SKILL_EFFECT_TYPE.LionSkill_Absorption:
						continue;
					default:
						break;
					}
					
					// Stops at a displayable entry or after one full lap.
					if( retFlg || temp == _drawBaloonindex ) {
						break;
					}
				}
			}
			else if( 0 < _baloonTime ) {
				// While the timer runs, DeleteBalloon hides the balloon at once and ends the
				// timer. Otherwise a balloon hidden by someone else is redrawn with the next
				// effect.
				if( type == SKILL_EFFECT_TYPE.DeleteBalloon ) {
					ballonExists = false;
					_baloonTime = 0.0f;
				}
				else if( 0 < _SkillEffectIdList.Count ) {
					// Each role has its own balloon array, indexed by _arrayIndex.
					ballonExists = true;
					GameObject baloon;
					if( _isChara ) {
						baloon = _battleManager.CharacterStatusBaloon[ _arrayIndex ];
					}
					else if( _isEnemy ) {
						baloon = _battleManager._enemyControlBaloon[ _arrayIndex ];
					}
					else {
						baloon = _battleManager._supporterControlBaloon[ _arrayIndex ];
					}

					// An active balloon is left alone until its time is up.
					if( baloon.activeSelf == false ) {
						int temp = _drawBaloonindex;
						for( int i = 0 ; i < _SkillEffectIdList.Count ; i ++ ) {
							temp = ( temp + 1 ) % _SkillEffectIdList.Count;
							
							MstSkillEffect data = MasterData.mstSkillEffect[ _SkillEffectIdList[ temp ] ];
							bool retFlg = false;
							switch( ( SKILL_EFFECT_TYPE )data.EffectType ) {
								case SKILL_EFFECT_TYPE.StatusUpAttack:
								case SKILL_EFFECT_TYPE.StatusUpAttackSpeed:
								case SKILL_EFFECT_TYPE.StatusUpMoveSpeed:
								case SKILL_EFFECT_TYPE.StatusUpWeight:
								case SKILL_EFFECT_TYPE.StatusUpKnockBack:
								case SKILL_EFFECT_TYPE.StatusUpDamagedRate:
								case SKILL_EFFECT_TYPE.StatusDownAttack:
								case SKILL_EFFECT_TYPE.StatusDownAttackSpeed:
								case SKILL_EFFECT_TYPE.StatusDownMoveSpeed:
								case SKILL_EFFECT_TYPE.StatusDownWeight:
								case SKILL_EFFECT_TYPE.StatusDownKnockBack:
								case SKILL_EFFECT_TYPE.StatusDownDamagedRate:
								case SKILL_EFFECT_TYPE.DamageOverTime_MaxHp:
								case SKILL_EFFECT_TYPE.HealOverTime_MaxHp:
								case SKILL_EFFECT_TYPE.Absorption:
								case SKILL_EFFECT_TYPE.Paralysis:
								case SKILL_EFFECT_TYPE.Invincible:
								case SKILL_EFFECT_TYPE.Berserk:
								case SKILL_EFFECT_TYPE.WolfSkill:
								case SKILL_EFFECT_TYPE.OwlSkill:
								case SKILL_EFFECT_TYPE.LionSkill_Attack:
								case SKILL_EFFECT_TYPE.KoalaSkill:
								case SKILL_EFFECT_TYPE.StatusUpSkillSpeed:
								case SKILL_EFFECT_TYPE.StatusDownSkillSpeed:
								
								case SKILL_EFFECT_TYPE.StatusUpAttack_Gimmick:
								case SKILL_EFFECT_TYPE.StatusUpAttackSpeed_Gimmick:
								case SKILL_EFFECT_TYPE.StatusUpMoveSpeed_Gimmick:
								case SKILL_EFFECT_TYPE.StatusUpWeight_Gimmick:
								case SKILL_EFFECT_TYPE.StatusUpKnockBack_Gimmick:
								case SKILL_EFFECT_TYPE.StatusUpDamagedRate_Gimmick:
								case SKILL_EFFECT_TYPE.StatusDownAttack_Gimmick:
								case SKILL_EFFECT_TYPE.StatusDownAttackSpeed_Gimmick:
								case SKILL_EFFECT_TYPE.StatusDownMoveSpeed_Gimmick:
								case SKILL_EFFECT_TYPE.StatusDownWeight_Gimmick:
								case SKILL_EFFECT_TYPE.StatusDownKnockBack_Gimmick:
								case SKILL_EFFECT_TYPE.StatusDownDamagedRate_Gimmick:
								case SKILL_EFFECT_TYPE.DamageOverTime_MaxHp_Gimmick:
								case SKILL_EFFECT_TYPE.HealOverTime_MaxHp_Gimmick:
								case SKILL_EFFECT_TYPE.Absorption_Gimmick:
								case SKILL_EFFECT_TYPE.StatusUpHp_Gimmick:
								case SKILL_EFFECT_TYPE.StatusDownHp_Gimmick:
								type = ( SKILL_EFFECT_TYPE )data.EffectType;
								retFlg = true;
								needDraw = true;
								ballonExists = true;
								break;
							case SKILL_EFFECT_TYPE.LionSkill_Absorption:
								continue;
							default:
								break;
							}
							
							if( retFlg || temp == _drawBaloonindex ) {
								break;
							}
						}
					}
				}
				else {
					ballonExists = false;
				}
			}
		}
		
		// Hides the balloon for this unit's role when no active effect needs one.
		if( !ballonExists ) {
			GameObject baloon;
			if( _isChara ) {
				baloon = _battleManager.CharacterStatusBaloon[ _arrayIndex ];
			}
			else if( _isEnemy ) {
				baloon = _battleManager._enemyControlBaloon[ _arrayIndex ];
			}
			else {
				baloon = _battleManager._supporterControlBaloon[ _arrayIndex ];
			}
			baloon.SetActive( false );
		}
		// 引数があったら効果文章を描画して効果文章表示時間をリセット
		else if( needDraw ) {
			Debug.Log( "updateBaloon draw" );
			// Each draw restarts the 3-second display time.
			_baloonTime = DRAW_BALOON_TIME;
			for( int i = 0 ; i < _SkillEffectIdList.Count ; ++ i ) {
				MstSkillEffect data = MasterData.mstSkillEffect[ _SkillEffectIdList[ i ] ];
				
				// Draws the first active entry of the chosen type and remembers its index for the
				// next rotation.
				if( ( int )type == data.EffectType ) {
					ballonExists = true;
					
					_drawBaloonindex = i;
					string text = string.Empty;
					int index = -1;
					switch( type ) {
					case SKILL_EFFECT_TYPE.StatusUpAttack:
					case SKILL_EFFECT_TYPE.StatusUpAttack_Gimmick:
						// The attack-up label is left out while Berserk or a lion effect is
						// active; the search goes on to later entries.
						if( getBerserk() || getLionSkill() ) {
							continue;
						}
						text = "ATK↑";
						break;
					case SKILL_EFFECT_TYPE.StatusUpAttackSpeed:
					case SKILL_EFFECT_TYPE.StatusUpAttackSpeed_Gimmick:
						text = "SPD↑";
						break;
					case SKILL_EFFECT_TYPE.StatusUpMoveSpeed:
					case SKILL_EFFECT_TYPE.StatusUpMoveSpeed_Gimmick:
						text = "MOV↑";
						break;
					case SKILL_EFFECT_TYPE.StatusUpWeight:
					case SKILL_EFFECT_TYPE.StatusUpWeight_Gimmick:
						text = "AKB↑";
						break;
					case SKILL_EFFECT_TYPE.StatusUpKnockBack:
					case SKILL_EFFECT_TYPE.StatusUpKnockBack_Gimmick:
						text = "KB↑";
						break;
					case SKILL_EFFECT_TYPE.StatusUpDamagedRate:
					case SKILL_EFFECT_TYPE.StatusUpDamagedRate_Gimmick:
						text = "DEF↑";
						break;
						
					case SKILL_EFFECT_TYPE.StatusDownAttack:
					case SKILL_EFFECT_TYPE.StatusDownAttack_Gimmick:
						text = "ATK↓";
						break;
					case SKILL_EFFECT_TYPE.StatusDownAttackSpeed:
					case SKILL_EFFECT_TYPE.StatusDownAttackSpeed_Gimmick:
						text = "SPD↓";
						break;
					case SKILL_EFFECT_TYPE.StatusDownMoveSpeed:
					case SKILL_EFFECT_TYPE.StatusDownMoveSpeed_Gimmick:
						text = "MOV↓";
						break;
					case SKILL_EFFECT_TYPE.StatusDownWeight:
					case SKILL_EFFECT_TYPE.StatusDownWeight_Gimmick:
						text = "AKB↓";
						break;
					case SKILL_EFFECT_TYPE.StatusDownKnockBack:
					case SKILL_EFFECT_TYPE.StatusDownKnockBack_Gimmick:
						text = "KB↓";
						break;
					case SKILL_EFFECT_TYPE.StatusDownDamagedRate:
					case SKILL_EFFECT_TYPE.StatusDownDamagedRate_Gimmick:
						text = "DEF↓";
						break;
					case SKILL_EFFECT_TYPE.StatusUpHp_Gimmick:
						text = "HP↑";
						break;
					case SKILL_EFFECT_TYPE.StatusDownHp_Gimmick:
						text = "HP↓";
						break;
						
					case SKILL_EFFECT_TYPE.DamageOverTime_MaxHp:
					case SKILL_EFFECT_TYPE.DamageOverTime_MaxHp_Gimmick:
						index = 0;
						break;
					case SKILL_EFFECT_TYPE.HealOverTime_MaxHp:
					case SKILL_EFFECT_TYPE.HealOverTime_MaxHp_Gimmick:
						index = 1;
						break;
					case SKILL_EFFECT_TYPE.Absorption:
					case SKILL_EFFECT_TYPE.Absorption_Gimmick:
						index = 2;
						break;
						
					case SKILL_EFFECT_TYPE.Paralysis:
						index = 3;
						break;
					case SKILL_EFFECT_TYPE.Invincible:
						index = 4;
						break;
					case SKILL_EFFECT_TYPE.Berserk:
						index = 5;
						break;
						
					case SKILL_EFFECT_TYPE.WolfSkill:
						index = 6;
						break;
					// Owl sets neither text nor icon, so it shows an empty label on the owl
					// background.
					case SKILL_EFFECT_TYPE.OwlSkill:
						// オメルタは表示を全てオメルタにするので省略
						break;
					case SKILL_EFFECT_TYPE.LionSkill_Attack:
						index = 9;
						break;
					case SKILL_EFFECT_TYPE.LionSkill_Absorption:
						// ライオンのスキルは二つで１つの表示にしたいので省略
						continue;
					case SKILL_EFFECT_TYPE.KoalaSkill:
						index = 10;
						break;
					case SKILL_EFFECT_TYPE.StatusUpSkillSpeed:
						text = "SKL↑";
						break;
					case SKILL_EFFECT_TYPE.StatusDownSkillSpeed:
						text = "SKL↓";
						break;

					default:
						break;
					}
					
					Debug.Log( "draw:"+type );
					GameObject baloon;
					if( _isChara ) {
						baloon = _battleManager.CharacterStatusBaloon[ _arrayIndex ];
					}
					else if( _isEnemy ) {
						baloon = _battleManager._enemyControlBaloon[ _arrayIndex ];
					}
					else {
						baloon = _battleManager._supporterControlBaloon[ _arrayIndex ];
					}
					// The balloon needs "text", "image" and "background" child objects. A status
					// with an icon index shows sprite battle_status_obj[index]; any other status
					// shows its label text.
					GameObject textObject	= baloon.transform.FindChild( "text" ).gameObject;
					GameObject imageObject	= baloon.transform.FindChild( "image" ).gameObject;
					GameObject backObject	= baloon.transform.FindChild( "background" ).gameObject;
					
					baloon.SetActive( true );
					// An icon index of 0 or more selects the image; -1 falls back to the text
					// label.
					if( 0 <= index ) {
						textObject.SetActive( false );
						imageObject.GetComponent< UI2DSprite >().sprite2D
							= _battleManager.battle_status_obj[ index ];
						imageObject.SetActive( true );
					}
					else {
						textObject.GetComponent< UILabel >().text = text;
						textObject.SetActive( true );
						imageObject.SetActive( false );
					}
					// The background is chosen in order: the owl id range takes sprite 8, gimmick
					// types (numbered from 60 upward) take sprite 11, all others take sprite 7.
					// Width and height follow the sprite's rect.
					if( ( OWL_SKILL_EFFECT_MST_MIN <= _SkillEffectIdList[ i ] && OWL_SKILL_EFFECT_MST_MAX >= _SkillEffectIdList[ i ] ) ) {
						backObject.GetComponent< UI2DSprite >().sprite2D = _battleManager.battle_status_obj[ 8 ];
						backObject.GetComponent< UI2DSprite >().width    = ( int )_battleManager.battle_status_obj[ 8 ].rect.width;
						backObject.GetComponent< UI2DSprite >().height   = ( int )_battleManager.battle_status_obj[ 8 ].rect.height;
					}
					else if( 60 <= ( int )type ) {
						backObject.GetComponent< UI2DSprite >().sprite2D = _battleManager.battle_status_obj[ 11 ];
						backObject.GetComponent< UI2DSprite >().width    = ( int )_battleManager.battle_status_obj[ 11 ].rect.width;
						backObject.GetComponent< UI2DSprite >().height   = ( int )_battleManager.battle_status_obj[ 11 ].rect.height;
					}
					else {
						backObject.GetComponent< UI2DSprite >().sprite2D = _battleManager.battle_status_obj[ 7 ];
						backObject.GetComponent< UI2DSprite >().width    = ( int )_battleManager.battle_status_obj[ 7 ].rect.width;
						backObject.GetComponent< UI2DSprite >().height   = ( int )_battleManager.battle_status_obj[ 7 ].rect.height;
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Call before a skill use. It clears the per-use duplicate tracking and the self-target list,
	/// sets pending skill damage to 0 (applied only once it is above 0), and cancels pending
	/// knockback.
	/// </summary>
	public void startSkill()
	{
		_addBuffCheck.Clear();
		_usedSkillList.Clear();
		
		// 0 rather than -1 marks the damage slot as open for this use.
		_skillDamegePoint = 0;
		_skillDamegeColor = false;

		_moveKnockBack = 0.0f;
	}

	/// <summary>
	/// Clears only the per-use tracking; pending damage and knockback are left as they are.
	/// </summary>
	public void endSkill()
	{
		_addBuffCheck.Clear();
		_usedSkillList.Clear();
	}

	/// <summary>
	/// Drops effects with EffectTime 0, and debuffs (plus paralysis and damage over time) whose id
	/// is one of this unit's own skill effect ids. Effects from other sources stay. The index
	/// advances only when nothing was removed.
	/// </summary>
	public void deleteNotFollowSkill()
	{
		Debug.Log( "deleteNotFollowSkill _SkillEffectIdList:" + _SkillEffectIdList.Count );
		for( int i = 0 ; i < _SkillEffectIdList.Count ; ) {

			MstSkillEffect data = MasterData.mstSkillEffect[ _SkillEffectIdList[ i ] ];
			Debug.Log( "mstskillEffect:" + _SkillEffectIdList[ i ] );
			// Entries with EffectTime 0 are removed without a balloon change; the final
			// updateBaloon call handles the display.
			if( 0 == data.EffectTime ) {
				Debug.Log( "RemoveAt mstskillEffect" + _SkillEffectIdList[ i ] );

				// スキルが待機付着の効果時間寺０なら削除する
				_SkillEffectIdList		.RemoveAt( i );
				_SkillEffectProgressTimeList.RemoveAt( i );
				_SkillEffectIntervalTimeList.RemoveAt( i );
				continue;
			}
			else {
				// スキルがデバフならバッジが付け替わったかチェック
				switch( ( SKILL_EFFECT_TYPE )data.EffectType ) {
				// Only these debuff-like types are checked against the unit's own effect ids.
				case SKILL_EFFECT_TYPE.StatusDownAttack:
				case SKILL_EFFECT_TYPE.StatusDownAttackSpeed:
				case SKILL_EFFECT_TYPE.StatusDownMoveSpeed:
				case SKILL_EFFECT_TYPE.StatusDownWeight:
				case SKILL_EFFECT_TYPE.StatusDownKnockBack:
				case SKILL_EFFECT_TYPE.StatusDownDamagedRate:
				case SKILL_EFFECT_TYPE.DamageOverTime_MaxHp:
				case SKILL_EFFECT_TYPE.Paralysis:
					bool skillExists = false;
					// Removing inside the inner loop is followed by break, and skillExists keeps i
					// in place so the shifted entry is checked next.
					for( int j = 0 ; j < _SkillIdList.Count ; ++ j ) {
						if( _SkillEffectIdList[ i ] == _SkillIdList[ j ] ) {	// Skill_Effectの固体識別が同じなら攻撃力低下などの持続デバフ
							Debug.Log( "RemoveAt mstskillEffect" + _SkillEffectIdList[ i ] );

							_SkillEffectIdList.RemoveAt( i );
							_SkillEffectProgressTimeList.RemoveAt( i );
							_SkillEffectIntervalTimeList.RemoveAt( i );
							updateBaloon( SKILL_EFFECT_TYPE.DeleteBalloon );
							skillExists = true;
							break;
						}
					}
					
					// i advances only when the entry survived.
					if( !skillExists ) {
						i ++;
					}
					break;
				default:
					i ++;
					break;
				}
			}
		}
		// Refreshes the balloon after the list shrinks.
		updateBaloon();
	}


	/// <summary>
	/// Drops every effect whose master EffectTime is -1. updateSkill never counts those down, so
	/// they last until this runs.
	/// </summary>
	public void delete1WaveFollowSkill()
	{
		Debug.Log( "delete1WaveFollowSkill _SkillEffectIdList:" + _SkillEffectIdList.Count );

		for( int i = 0 ; i < _SkillEffectIdList.Count ; ) {
			
			MstSkillEffect data = MasterData.mstSkillEffect[ _SkillEffectIdList[ i ] ];
			Debug.Log( "mstskillEffect:" + _SkillEffectIdList[ i ] );
			// Detection uses the master EffectTime, not the remaining time in the progress list.
			if( -1 == data.EffectTime ) {	// 着地の待機付着効果時間がー１ならば削除する。
				Debug.Log( "RemoveAt mstskillEffect" + _SkillEffectIdList[ i ] );

				_SkillEffectIdList		.RemoveAt( i );
				_SkillEffectProgressTimeList.RemoveAt( i );
				_SkillEffectIntervalTimeList.RemoveAt( i );
				continue;
			}
			else {
				i ++;
			}
		}
		updateBaloon();
	}
	
	/// <summary>
	/// Empties all three lists without touching the balloon.
	/// </summary>
	public void deleteFollowSkill()
	{
		_SkillEffectIdList.Clear();
		_SkillEffectProgressTimeList.Clear();
		_SkillEffectIntervalTimeList.Clear();
	}
	
	/// <summary>
	/// スキルを使ったらリストに格納しておく（再生は配置して一定時間経っ他時に行う）
	/// </summary>
	public void useSkill( int index = 0 )
	{
		// Applies every effect of the unit's skills. Limited effects are skipped, field effects go
		// to the manager, listed buff, debuff and over-time types are queued in _usedSkillList for
		// the manager to hand to targets, and all other types are applied to this unit through
		// addSkillEffect.
		_UseSkill = index;
		for( int i = 0 ; i < _SkillIdList.Count ; ++ i ) {
			
			// The role picks the user kind for the manager's limit checks.
			BattleManager.SKILL_USER user = BattleManager.SKILL_USER.Chara;
			if( _isEnemy ) {
				user = BattleManager.SKILL_USER.Enemy;
			}
			else if( _isSupport ) {
				user = BattleManager.SKILL_USER.Supporter;
			}
			
			// Effects under an active limit are skipped before any other handling, including the
			// limit registration below.
			if( _battleManager.checkLimitSkillEfect( user, _SkillIdList[ i ], _CharacterIndex ) ) { 				//制限かかってたらスキル発動しない
				continue;
			}
			
			MstSkillEffect data = MasterData.mstSkillEffect[ _SkillIdList[ i ] ];
			// Field effects are handed to the manager and skip the limit registration below.
			if( data.EffectType == (int)SKILL_EFFECT_TYPE.FieldEffect ) {
				_battleManager.setFieldEffect( _SkillIdList[ i ] );
			}
			else {
				switch( ( SKILL_EFFECT_TYPE )data.EffectType ) {
				// These types are applied to whoever the manager selects, so they are only queued
				// here.
				case SKILL_EFFECT_TYPE.StatusUpAttack:
				case SKILL_EFFECT_TYPE.StatusUpAttackSpeed:
				case SKILL_EFFECT_TYPE.StatusUpMoveSpeed:
				case SKILL_EFFECT_TYPE.StatusUpWeight:
				case SKILL_EFFECT_TYPE.StatusUpKnockBack:
				case SKILL_EFFECT_TYPE.StatusUpDamagedRate:
				case SKILL_EFFECT_TYPE.StatusDownAttack:
				case SKILL_EFFECT_TYPE.StatusDownAttackSpeed:
				case SKILL_EFFECT_TYPE.StatusDownMoveSpeed:
				case SKILL_EFFECT_TYPE.StatusDownWeight:
				case SKILL_EFFECT_TYPE.StatusDownKnockBack:
				case SKILL_EFFECT_TYPE.StatusDownDamagedRate:
				case SKILL_EFFECT_TYPE.DamageOverTime_MaxHp:
				case SKILL_EFFECT_TYPE.HealOverTime_MaxHp:
				case SKILL_EFFECT_TYPE.Absorption:
				case SKILL_EFFECT_TYPE.Invincible:
				case SKILL_EFFECT_TYPE.StatusUpSkillSpeed:
					// すぐに発動する効果ではないなら配置した子に持たせる
					// ダメージを受けた
					_usedSkillList.Add( _SkillIdList[ i ] );
					break;
				// Every other type, such as paralysis or berserk, lands on the user at once.
				default:
					// すぐに発動する効果に関しては配置した子に持たせる
					addSkillEffect( _SkillIdList[ i ], this );
					break;
				}
				
				// A nonzero LimitType registers the effect with the manager so that later uses can
				// be blocked.
				if( data.LimitType != 0 ) {
					_battleManager.setLimitSkillEffect( data.LimitType, user, _SkillIdList[ i ], _CharacterIndex );
				}
			}
		}
	}
	
	/// <summary>
	/// Builds the attack value: _Attack, plus or minus flat buffs, times the highest attack-up
	/// percent, the lowest attack-down percent and the last skill multiplier, then times a random
	/// spread. Effect ids from 10001 to 10099 are ignored.
	/// </summary>
	public float getAttack()
	{
		// The extra branch for characters assigns the same value, so every role starts from
		// _Attack.
		float attack = _Attack;
		if( _isChara ) {
			attack = _Attack;
		}
		int valueType = 0;
		float value = 100.0f;
		float upValue = 100.0f;
		float downValue = 100.0f;	// スキルが付けたデバフなら除く
		foreach( int effectId in _SkillEffectIdList ) {		// オメルタのプロセシングが終わってるリストで計算するので攻撃力アップは一回だけ反映
			MstSkillEffect effect = MasterData.mstSkillEffect[ effectId ];
			// Ids strictly between 10000 and 10100 are skipped by this getter and most of the stat
			// getters below.
			if( 10000 < effectId && 10100 > effectId ) {
				continue;
			}
			switch( ( SKILL_EFFECT_TYPE ) effect.EffectType ) {
			// Attack-style skill effects set the overall multiplier; if several are active, the
			// last one in list order wins.
			case SKILL_EFFECT_TYPE.Attack:
				valueType = effect.ValueType;
				value = effect.Value;
				break;
			case SKILL_EFFECT_TYPE.Attack_MaxHp:
				valueType = effect.ValueType;
				value = effect.Value;
				break;
			case SKILL_EFFECT_TYPE.Healing_Attack:
				valueType = effect.ValueType;
				value = effect.Value;
				break;
			case SKILL_EFFECT_TYPE.StatusUpAttack:
			case SKILL_EFFECT_TYPE.StatusUpAttack_Gimmick:
				// Percentages of 100 or less get 100 added, written back into the effect record,
				// so 30 becomes 130 and then counts as 130%. Only the highest percentage counts;
				// ValueType 1 adds a flat amount instead.
				if( 100 >= effect.Value ) {		// ヨツバはバフ式に変更したので、マスターは互換のままに
					effect.Value += 100;
				}
				if( 0 == effect.ValueType ) {
					if( upValue < effect.Value ) {
						upValue = effect.Value;
					}
				}
				else {
					attack += effect.Value;
				}
				break;
			// Lion attack uses the same conversion and competes for the same highest multiplier.
			case SKILL_EFFECT_TYPE.LionSkill_Attack:   // ライオンは乗算扱いで
				if( 100 >= effect.Value ) {			// ヨツバはバフ式に変更したので、マスターは互換のままに
					effect.Value += 100;
				}
				if( upValue < effect.Value ) {
					upValue = effect.Value;
				}
				break;
			case SKILL_EFFECT_TYPE.StatusDownAttack:
			case SKILL_EFFECT_TYPE.StatusDownAttack_Gimmick:
				// notSkillEffect is true when the effect id belongs to this unit's own skills.
				// Such a debuff is ignored for the percentage case, but its flat value is still
				// subtracted.
				bool notSkillEffect = false;
				for( int j = 0 ; j < _SkillIdList.Count ; ++ j ) {
					if( effectId == _SkillIdList[ j ] ) {
						notSkillEffect = true;
					}
				}
				// Only the lowest percentage counts.
				if( 0 == effect.ValueType ) {
					if( !notSkillEffect
					   && downValue > effect.Value ) {		// ここはデバフなので絶対100より小さいが、ヨツバはバフ式に変更したので念のために以上に変更しておく
						downValue = effect.Value;
					}
				}
				else {
					attack -= effect.Value;
				}
				break;
			// Berserk also competes for the highest attack-up multiplier.
			case SKILL_EFFECT_TYPE.Berserk:
				if( upValue < effect.Value ) {
					upValue = effect.Value;
				}
				break;
			default:
				break;
			}
		}
		// Example: _Attack 1000 with a 130% buff and an 80% debuff gives 1000 * 1.3 * 0.8 = 1040
		// before the spread.
		attack *= upValue / 100f;
		attack *= downValue / 100f;
		attack *= value / 100f;

		// ランダム
		float fluct = Random.Range( 0, 20001 ) * 0.0001f - 10.0f + 100f;	// +-10.0fで取る。100で記入しないと動作がおかしくなる。
		// Random.Range(0, 20001) with int arguments gives 0 to 20000; times 0.0001 that is 0.0 to
		// 2.0, so fluct lies between 90.0 and 92.0 and the attack is scaled by 0.90 to 0.92. The
		// 1040 above becomes about 936 to 957.
		attack *= fluct / 100f;

		return attack;
	}
	
	/// <summary>
	/// 攻撃スピードはダウン状態に合わせても下がらない
	/// </summary>
	public float getAttackSpeed()
	{
		// Starts from base attack speed and returns its reciprocal as seconds per attack.
		// Percentage effects compound in list order, and flat effects add Value * 0.01. For
		// example, 0.5 with +20% becomes 0.6, an interval of about 1.67 seconds.
		float attackSpeed = _BaseAttackSpeed;
		foreach( int effectId in _SkillEffectIdList ) {
			MstSkillEffect effect = MasterData.mstSkillEffect[ effectId ];
			if( 10000 < effectId && 10100 > effectId ) {
				continue;
			}
			switch( ( SKILL_EFFECT_TYPE ) effect.EffectType ) {
			case SKILL_EFFECT_TYPE.StatusUpAttackSpeed:
			case SKILL_EFFECT_TYPE.StatusUpAttackSpeed_Gimmick:
				// ValueType 0 scales by a percentage of the running value; any other ValueType
				// adds or subtracts Value / 100.
				if( 0 == effect.ValueType ) {
					attackSpeed += attackSpeed * ( effect.Value * 0.01f );
				}
				else {
					attackSpeed += effect.Value * 0.01f;
				}
				break;
			case SKILL_EFFECT_TYPE.StatusDownAttackSpeed:
			case SKILL_EFFECT_TYPE.StatusDownAttackSpeed_Gimmick:
				if( 0 == effect.ValueType ) {
					attackSpeed -= attackSpeed * ( effect.Value * 0.01f );
				}
				else {
					attackSpeed -= effect.Value * 0.01f;
				}
				break;
			// Paralysis sets the value to -1, which later entries can still change. Callers check
			// getParalysis separately before using the interval.
			case SKILL_EFFECT_TYPE.Paralysis:
				attackSpeed = -1.0f;
				break;
			default:
				break;
			}		
		}
		
		// A running value of 0 would give an infinite interval, so no attack would ever become
		// ready.
		attackSpeed = 1 / attackSpeed;
		return attackSpeed;
	}
	
	/// <summary>
	/// 移動速度はダウン状況に合わせても下がらない
	/// </summary>
	public float getMoveSpeed()
	{
		// Movement speed from the base value. Effects compound in list order, the 10000 id range
		// is not skipped here, and paralysis sets the speed to 0 so the unit stands still.
		float moveSpeed = _BaseMoveSpeed;
		foreach( int effectId in _SkillEffectIdList ) {
			MstSkillEffect effect = MasterData.mstSkillEffect[ effectId ];
			switch( ( SKILL_EFFECT_TYPE ) effect.EffectType ) {
			case SKILL_EFFECT_TYPE.StatusUpMoveSpeed:
			case SKILL_EFFECT_TYPE.StatusUpMoveSpeed_Gimmick:
				if( 0 == effect.ValueType ) {
					moveSpeed += moveSpeed * ( effect.Value * 0.01f );
				}
				else {
					moveSpeed += effect.Value * 0.01f;
				}
				break;
			case SKILL_EFFECT_TYPE.StatusDownMoveSpeed:
			case SKILL_EFFECT_TYPE.StatusDownMoveSpeed_Gimmick:
				if( 0 == effect.ValueType ) {
					moveSpeed -= moveSpeed * ( effect.Value * 0.01f );
				}
				else {
					moveSpeed -= effect.Value * 0.01f;
				}
				break;
			// Effects later in the list can still change the 0 set by paralysis.
			case SKILL_EFFECT_TYPE.Paralysis:
				moveSpeed = 0.0f;
				break;
			default:
				break;
			}
		}
		return moveSpeed;
	}
	
	/// <summary>
	/// スキルゲージの溜る速度
	/// </summary>
	public float getSkillSpeed()
	{
		// Charge speed in percent per second. Wolf and skill-speed buffs add Value percent of the
		// running value, and debuffs subtract it; for example, 20 with +50% gives 30.
		float skillCharge = _SkillChargeSpeed;
		foreach( int effectId in _SkillEffectIdList ) {
			MstSkillEffect effect = MasterData.mstSkillEffect[ effectId ];
			switch( (SKILL_EFFECT_TYPE)effect.EffectType ) {
			case SKILL_EFFECT_TYPE.WolfSkill:
				skillCharge += skillCharge * ( effect.Value * 0.01f );
				break;
			case SKILL_EFFECT_TYPE.StatusUpSkillSpeed:
				skillCharge += skillCharge * ( effect.Value * 0.01f );
				break;
			case SKILL_EFFECT_TYPE.StatusDownSkillSpeed:
				skillCharge -= skillCharge * ( effect.Value * 0.01f );
				break;
			}
		}
		return skillCharge;
	}
	
	public float getWeight()
	{
		// Weight from the base value, with the same percent or flat rule as the other stat
		// getters.
		float weight = _BaseWeight;
		foreach( int effectId in _SkillEffectIdList ) {
			MstSkillEffect effect = MasterData.mstSkillEffect[ effectId ];
			if( 10000 < effectId && 10100 > effectId ) {
				continue;
			}
			switch( ( SKILL_EFFECT_TYPE ) effect.EffectType ) {
			case SKILL_EFFECT_TYPE.StatusUpWeight:
			case SKILL_EFFECT_TYPE.StatusUpWeight_Gimmick:
				if( 0 == effect.ValueType ) {
					weight += weight * ( effect.Value * 0.01f );
				}
				else {
					weight += effect.Value * 0.01f;
				}
				break;
			case SKILL_EFFECT_TYPE.StatusDownWeight:
			case SKILL_EFFECT_TYPE.StatusDownWeight_Gimmick:
				if( 0 == effect.ValueType ) {
					weight -= weight * ( effect.Value * 0.01f );
				}
				else {
					weight -= effect.Value * 0.01f;
				}
				break;
			default:
				break;
			}
		}
		return weight;
	}
	
	public float getKnockBack()
	{
		// Starts from _KnockBack, which includes rank and field scaling, unlike the base-value
		// getters.
		float knockBack = _KnockBack;
		foreach( int effectId in _SkillEffectIdList ) {
			MstSkillEffect effect = MasterData.mstSkillEffect[ effectId ];
			if( 10000 < effectId && 10100 > effectId ) {
				continue;
			}
			switch( ( SKILL_EFFECT_TYPE ) effect.EffectType ) {
			case SKILL_EFFECT_TYPE.StatusUpKnockBack:
			case SKILL_EFFECT_TYPE.StatusUpKnockBack_Gimmick:
				if( 0 == effect.ValueType ) {
					knockBack += knockBack * ( effect.Value * 0.01f );
				}
				else {
					knockBack += effect.Value * 0.01f;
				}
				break;
			case SKILL_EFFECT_TYPE.StatusDownKnockBack:
			case SKILL_EFFECT_TYPE.StatusDownKnockBack_Gimmick:
				// A knockback debuff that came from this unit's own skills is ignored completely.
				bool notSkillEffect = false;
				for( int j = 0 ; j < _SkillIdList.Count ; ++ j ) {
					if( effectId == _SkillIdList[ j ] ) {
						notSkillEffect = true;
					}
				}
				
				if( !notSkillEffect ) {
					if( 0 == effect.ValueType ) {
						knockBack -= knockBack * ( effect.Value * 0.01f );
					}
					else {
						knockBack -= effect.Value * 0.01f;
					}
				}
				break;
			// PushBack adds its raw Value with no percentage handling.
			case SKILL_EFFECT_TYPE.PushBack: 
				knockBack += effect.Value;
				break;
			default:
				break;
			}
		}
		return knockBack;
	}
	
	public float getDamagedRate()
	{
		// Rate applied to damage this unit takes. Positive Values are negated and written back
		// into the record. An up effect of 30 turns 1.0 into 0.7, floored at 0; a down effect of
		// 30 turns 1.0 into 1.3.
		float damagedRate = _BaseDamagedRate;
		foreach( int effectId in _SkillEffectIdList ) {
			MstSkillEffect effect = MasterData.mstSkillEffect[ effectId ];
			if( 10000 < effectId && 10100 > effectId ) {
				continue;
			}
			switch( ( SKILL_EFFECT_TYPE ) effect.EffectType ) {
			case SKILL_EFFECT_TYPE.StatusUpDamagedRate:
			case SKILL_EFFECT_TYPE.StatusUpDamagedRate_Gimmick:
				// After the negation, adding the value lowers the rate.
				if( 0 < effect.Value ) {
					effect.Value = effect.Value * -1;
				}
				
				if( 0 == effect.ValueType ) {
					damagedRate += damagedRate * ( effect.Value * 0.01f );
				}
				else {
					damagedRate += effect.Value * 0.01f;
				}
				if( 0 > damagedRate ) {
					damagedRate = 0;		// 喰っているダメージが０以下になるとダメージ側が上がる。
				}
				break;
			case SKILL_EFFECT_TYPE.StatusDownDamagedRate:
			case SKILL_EFFECT_TYPE.StatusDownDamagedRate_Gimmick:
				// Subtracting the negated value raises the rate, so a down effect makes the unit
				// take more damage.
				if( 0 < effect.Value ) {
					effect.Value = effect.Value * -1;
				}
				if( 0 == effect.ValueType ) {
					damagedRate -= damagedRate * ( effect.Value * 0.01f );
				}
				else {
					damagedRate -= effect.Value * 0.01f;
				}
				break;
			default:
				break;
			}
		}
		return damagedRate;
	}
	
	/// <summary>
	/// 必殺の成功率を返す
	/// </summary>
	public float getCritical()
	{
		// Critical rate from the master, multiplied by each Berserk Value / 100; for example, 10
		// with Value 200 gives 20.
		float critical = _BaseCritical;
		foreach( int effectId in _SkillEffectIdList ) {
			MstSkillEffect effect = MasterData.mstSkillEffect[ effectId ];
			if( 10000 < effectId && 10100 > effectId ) {
				continue;
			}
			switch( ( SKILL_EFFECT_TYPE ) effect.EffectType ) {
			case SKILL_EFFECT_TYPE.Berserk:
				critical *= ( float )effect.Value / 100.0f;
				break;
			default:
				break;
			}
		}
		return critical;
	}
	
	public float getAttack_MaxHp()
	{
		// Returns the Value of the first Attack_MaxHp or Healing_MaxHp effect in list order, or 0
		// when there is none.
		foreach( int effectId in _SkillEffectIdList ) {
			MstSkillEffect effect = MasterData.mstSkillEffect[ effectId ];
			if( effect.EffectType == (int)SKILL_EFFECT_TYPE.Attack_MaxHp ) {
				return effect.Value;
			}
			if( effect.EffectType == (int)SKILL_EFFECT_TYPE.Healing_MaxHp ) {
				return effect.Value;
			}
		}
		return 0.0f;
	}
	
	/// <summary>
	/// Any active koala effect makes UpdateEnemy drift the enemy off the field.
	/// </summary>
	public bool isCheckKoalaSkill()
	{
		foreach( int effectId in _SkillEffectIdList ) {
			MstSkillEffect effect = MasterData.mstSkillEffect[ effectId ];
			if( effect.EffectType == (int)SKILL_EFFECT_TYPE.KoalaSkill ) {
				return true;
			}
		}
		return false;
	}
	
	
	/// <summary>
	/// 攻撃効果があるか
	/// </summary>
	public bool isAttackEffect()
	{
		// Looks at the unit's own skill effects, not the active list: true if any of them deals
		// damage.
		for( int i = 0 ; i < _SkillIdList.Count ; ++ i ) {
			MstSkillEffect data = MasterData.mstSkillEffect[ _SkillIdList[ i ] ];
			
			switch( ( SKILL_EFFECT_TYPE )data.EffectType ) {
			case SKILL_EFFECT_TYPE.Attack:
			case SKILL_EFFECT_TYPE.Attack_MaxHp:
				return true;
			default:
				break;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// 攻撃スキルじゃなくても回復系ならTrue
	/// </summary>
	public bool isRecoverySkill()
	{
		// True if any of the unit's own skill effects heals.
		for( int i = 0 ; i < _SkillIdList.Count ; ++ i ) {
			MstSkillEffect data = MasterData.mstSkillEffect[ _SkillIdList[ i ] ];
			
			switch( ( SKILL_EFFECT_TYPE )data.EffectType ) {
			case SKILL_EFFECT_TYPE.Healing_Attack:
			case SKILL_EFFECT_TYPE.Healing_MaxHp:
				return true;
			default:
				break;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// ステータスを変更するやつならTrue
	/// </summary>
	public bool isChangeState()
	{

		// True as soon as one of the unit's own skill effects is outside the damage, heal and
		// push-back types.
		for( int i = 0 ; i < _SkillIdList.Count ; ++ i ) {
			MstSkillEffect data = MasterData.mstSkillEffect[ _SkillIdList[ i ] ];
			
			switch( ( SKILL_EFFECT_TYPE )data.EffectType ) {
			case SKILL_EFFECT_TYPE.Attack:
			case SKILL_EFFECT_TYPE.Attack_MaxHp:
			case SKILL_EFFECT_TYPE.Healing_Attack:
			case SKILL_EFFECT_TYPE.Healing_MaxHp:
			case SKILL_EFFECT_TYPE.PushBack:
				break;
			default:
				return true;
			}
		}
		
		return false;
	}

	public bool isPushBack()
	{
		
		// True if any of the unit's own skill effects is a push-back.
		for( int i = 0 ; i < _SkillIdList.Count ; ++ i ) {
			MstSkillEffect data = MasterData.mstSkillEffect[ _SkillIdList[ i ] ];
			
			switch( ( SKILL_EFFECT_TYPE )data.EffectType ) {
			case SKILL_EFFECT_TYPE.PushBack:
				return true;
			default:
				break;
			}
		}
		
		return false;
	}
	/// <summary>
	/// 吸収率のパーセントで返す
	/// </summary>
	public float getAbsorption()
	{
		// Highest absorption percentage among the three absorption types, or 0 when none is
		// active.
		float rate = 0.0f;
		foreach( int effectId in _SkillEffectIdList ) {
			MstSkillEffect effect = MasterData.mstSkillEffect[ effectId ];
			if( effect.EffectType == (int)SKILL_EFFECT_TYPE.Absorption && rate < effect.Value ) {
				rate = effect.Value;
			}
			if( effect.EffectType == (int)SKILL_EFFECT_TYPE.LionSkill_Absorption && rate < effect.Value ) {
				rate = effect.Value;
			}
			if( effect.EffectType == (int)SKILL_EFFECT_TYPE.Absorption_Gimmick && rate < effect.Value ) {
				rate = effect.Value;
			}
		}
		return rate;
	}
	
	/// <summary>
	/// 効果範囲が全体味方ならTrue
	/// </summary>
	public bool isAllRecovery()
	{
		
		// Unlike the other is* checks, this one reads the active effects.
		foreach( int effectId in _SkillEffectIdList ) {
			MstSkillEffect effect = MasterData.mstSkillEffect[ effectId ];
			if( effect.EffectType == (int)SKILL_EFFECT_TYPE.Healing_MaxHp ) {
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// 行動不能フラグがオンならTrue
	/// </summary>
	public bool getParalysis()
	{
		// The paralysis, invincibility and berserk checks below are true while at least one active
		// effect has that type.
		foreach( int effectId in _SkillEffectIdList ) {
			MstSkillEffect effect = MasterData.mstSkillEffect[ effectId ];
			if( effect.EffectType == (int)SKILL_EFFECT_TYPE.Paralysis ) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// 無敵フラグがオンならTrue
	/// </summary>
	public bool getInvincible()
	{
		foreach( int effectId in _SkillEffectIdList ) {
			MstSkillEffect effect = MasterData.mstSkillEffect[ effectId ];
			if( effect.EffectType == (int)SKILL_EFFECT_TYPE.Invincible ) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// 気合フラグがオンならTrue
	/// </summary>
	public bool getBerserk()
	{
		foreach( int effectId in _SkillEffectIdList ) {
			MstSkillEffect effect = MasterData.mstSkillEffect[ effectId ];
			if( effect.EffectType == (int)SKILL_EFFECT_TYPE.Berserk ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Either half of the lion effect counts.
	/// </summary>
	public bool getLionSkill()
	{
		foreach( int effectId in _SkillEffectIdList ) {
			MstSkillEffect effect = MasterData.mstSkillEffect[ effectId ];
			if( effect.EffectType == (int)SKILL_EFFECT_TYPE.LionSkill_Attack 
			   ||  effect.EffectType == (int)SKILL_EFFECT_TYPE.LionSkill_Absorption ) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Target kinds read from MstSkillEffect.Target; getTarget folds them into one value.
	/// </summary>
	public enum SKILL_TARGET {
		None					= -1,
		Myself					= 0,
		Beginning_Ally			= 1,
		Same_Attribute			= 2,
		Whole_Ally				= 3,
		Head_Enemy				= 4,
		Enemy_Weak_Attribute	= 5,
		Entire_Enemy			= 6,
		Entire_Enemy_Off_Screen	= 7,
		LOW_HP_Ally				= 8,
		Two_Enemy				= 9,
		Three_Enemy				= 10,
		Four_Enemy				= 11,
		Ally_ENEMY_ALL			= 12,
		Boss					= 13,
		Low_HP_Enemy			= 14,
		Red						= 15,
		Not_Red					= 16,
		Green					= 17,
		Not_Green				= 18,
		Blue					= 19,
		Not_Blue				= 20,
	};
	
	/// <summary>
	/// 使ったスキルを見て、対象を返す
	/// </summary>
	public SKILL_TARGET getTarget()
	{
		// Folds the targets of the effects the unit applied to itself into one target. Whole-side
		// targets always win, and later ones overwrite earlier ones; attribute and multi-enemy
		// targets win unless a whole-side target is already chosen; single targets are kept only
		// if nothing else was set. For example, Myself then Two_Enemy gives Two_Enemy, and
		// Entire_Enemy then Red gives Entire_Enemy.
		SKILL_TARGET target = SKILL_TARGET.None;
		
		for( int i = 0 ; i < _usedSkillList.Count ; ++ i ) {
			int index = _usedSkillList[ i ];
			Debug.Log( "getTarget mstId:" + index );
			MstSkillEffect data = MasterData.mstSkillEffect[ index ];
			Debug.Log( "getTarget Target:" + ( SKILL_TARGET )data.Target );
			switch( ( SKILL_TARGET )data.Target ) {
			case SKILL_TARGET.Myself:
			case SKILL_TARGET.Beginning_Ally:
			case SKILL_TARGET.Head_Enemy:
			case SKILL_TARGET.LOW_HP_Ally:
			case SKILL_TARGET.Boss:
			case SKILL_TARGET.Low_HP_Enemy:
				// A single target never replaces a target that is already set.
				if( SKILL_TARGET.None == target ) {
					target = (SKILL_TARGET)data.Target;
				}
				break;
			case SKILL_TARGET.Same_Attribute:
			case SKILL_TARGET.Enemy_Weak_Attribute:
			case SKILL_TARGET.Two_Enemy:
			case SKILL_TARGET.Three_Enemy:
			case SKILL_TARGET.Four_Enemy:
			case SKILL_TARGET.Red:
			case SKILL_TARGET.Not_Red:
			case SKILL_TARGET.Green:
			case SKILL_TARGET.Not_Green:
			case SKILL_TARGET.Blue:
			case SKILL_TARGET.Not_Blue:
				// An attribute or multi-enemy target replaces a single target, but never a
				// whole-side one.
				if( SKILL_TARGET.Whole_Ally != target
				   && SKILL_TARGET.Entire_Enemy != target
				   && SKILL_TARGET.Ally_ENEMY_ALL != target
				   && SKILL_TARGET.Entire_Enemy_Off_Screen != target ) {
					target = (SKILL_TARGET)data.Target;
				}
				break;
			case SKILL_TARGET.Whole_Ally:
			case SKILL_TARGET.Entire_Enemy:
			case SKILL_TARGET.Entire_Enemy_Off_Screen:
			case SKILL_TARGET.Ally_ENEMY_ALL:
				// Whole-side targets overwrite unconditionally.
				target = (SKILL_TARGET)data.Target;
				break;
			default:
				break;
			}
		}
		
		return target;
	}
	
	/// <summary>
	/// Runs when the boss skill animation ends. It signals the manager, ends the skill state, and
	/// for a living enemy applies the skill in order: self effects, manager actions for each effect
	/// category, idle, removal of effects that do not last, and a final reset for the next use.
	/// </summary>
	public void enemySkillCompleted( Spine.AnimationState state, int trackIndex, int loopCount )
	{
		// Set before the Hp check, so the manager learns the animation ended even if the enemy
		// died during it.
		_battleManager.isBossAnimEnd = true;
		state.Complete -= enemySkillCompleted;
		
		Debug.Log( "ボススキルエフェクト完了" );
		_SkillFlag = false;
		if( 0 < Hp ) {
			
			// Clears duplicate tracking and the self-target list so that useSkill records only
			// this use.
			startSkill();
			
			useSkill( 0 );
			
			if( isAttackEffect() ) {
				_battleManager.EnemyAttack( _CharacterIndex );
			}
			if( isRecoverySkill() ) {
				_battleManager.EnemyRecovery( _CharacterIndex );
			}
			if( isChangeState() ) {
				_battleManager.EnemyStateChange( _CharacterIndex );
			}
			if( isPushBack() ) {
				_battleManager.EnemyPushBack( _CharacterIndex );
			}
			
			setAnime( MOTION_WAIT, true );
			// Drops the effects with no lasting time, and this enemy's own debuffs, after the
			// manager has acted on them.
			deleteNotFollowSkill();		//着地の待機効果以外を削除する

			// Runs startSkill again to clear the per-use tracking and reopen pending damage at 0
			// for the next hits.
			startSkill();		//発動した待機効果を再びかける
		}
	}
	
	
	/// <summary>
	/// 攻撃できるならTrue返す
	/// </summary>
	public bool checkAttack( float enemyFrontX )
	{
		// Returns true when the unit may keep walking and false while it is attacking or
		// paralysed. With no enemies left it always walks.
		if( 0 >= _battleManager.RemainingEnemyCount ) {
			return true;
		}

		// 引き返しているなら攻撃処理を省く
		if( !_IsPositive ) {
			// A paralysed retreating unit is turned forward, and its icon and rank-up marker are
			// put back to their resting positions.
			if( getParalysis() ) {
				_IsPositive = true;
				_battleManager.SlideObjectAction[ _CharacterIndex ] = false;
				Vector3 pos = _battleManager.CharacterIcon[ _CharacterIndex ].transform.FindChild( "Exist" ).transform.localPosition;
				_battleManager.CharacterIcon[ _CharacterIndex ].transform.FindChild( "Exist" ).transform.localPosition = new Vector3( pos.x, 10.0f, pos.z );
				
				Vector3 kaikisuPos =  _battleManager.Battle_rankup[ _CharacterIndex ].transform.localPosition;
				_battleManager.Battle_rankup[ _CharacterIndex ].transform.localPosition = new Vector3( kaikisuPos.x, -0.71875f, kaikisuPos.z );
				
			}
			return true;
		}
		
		// A unit that is standing still attacks once the enemy front is within reach plus range;
		// for example, x 100, reach 50 and range 30 attack when enemyFrontX is below 180. A
		// walking unit never attacks here.
		bool blocked = true;
		if( _skeletonAnimation.AnimationName != BattleCharacterControl.MOTION_ADVANCE
		   && _skeletonAnimation.AnimationName != BattleCharacterControl.MOTION_BACK ) {
			// Being in range blocks walking even when no attack is ready yet.
			if( enemyFrontX < getMotionPos().x + _Reach + _AttackRange ) {
				
				if( _AttackFlg ) {
					GameObject.Find( "SoundManager" ).GetComponent<SoundManager>().playSE( "Audio/SE/SE_20" );
					_AttackInterval = 0.0f;
					_AttackFlg = false;
					Debug.Log( "CharacterAttack" );
					if( _isRecoveryAttack ) {
						CharacterRecoveryAttack();
					}
					else if( _IsPositive ) {
						CharacterAttack();
					}
				}
				blocked = false;
			}
		}
		
		// Paralysis stops both attacking and walking and keeps the cooldown at zero.
		if( getParalysis() ) {
			_AttackFlg = false;
			_AttackInterval = 0.0f;
			blocked = false;
		}
		else if( !_AttackFlg ) {
			_AttackInterval += Time.deltaTime;
			// The cooldown is not marked ready while the attack animation is still playing, so
			// attacks cannot overlap.
			if( getAttackSpeed () < _AttackInterval
			   && _skeletonAnimation.AnimationName != MOTION_ATTACK ) {
				_AttackFlg = true;
			}
		}
		
		return blocked;
	}
	
	/// <summary>
	/// Ends a link attack animation and tells the manager through SkillStatus.
	/// </summary>
	public void KemoLinkAttackCompleted( Spine.AnimationState state, int trackIndex, int loopCount )
	{
		state.Complete -= KemoLinkAttackCompleted;
		Debug.Log( "けもリンクの攻撃モーション完了" );
		setAnime( MOTION_WAIT, true );
		_battleManager.SkillStatus = "kemoLinkCompleted";
	}
	
	
	/// <summary>
	/// Releases the previous effect object through ResourceManager before keeping the new one.
	/// </summary>
	public void setEnemySkillEffect( GameObject enemySkill )
	{
		if( null != _enemySkill ) {
			ResourceManager.spineObjectRelease( _enemySkill );
		}
		_enemySkill = enemySkill;
	}
	
	/// <summary>
	/// Plays the boss skill for the enemy's boss status. Status 0 does nothing. Status 1 relies on
	/// the separate effect object's completion to call enemySkillCompleted; statuses 2 and 3 also
	/// attach the handler to the enemy's own skill animation. Without an effect object the manager
	/// builds one.
	/// </summary>
	public void enemySkillStart()
	{
		switch( _BossStatus ) {
		case 0:
			break;
		case 1:
			// Status 1 plays the enemy's skill animation without a completion handler.
			setAnime( MOTION_SKILL_ENEMY, false );
			if( null == _enemySkill ) {
				_battleManager.initBossSkill( _CharacterIndex );
			}
			else {
				_enemySkill.SetActive( true );
				// Assigning an empty name first makes the next assignment of the same name apply
				// anew, so the effect restarts from its first frame.
				_enemySkill.GetComponent< SkeletonAnimation >().AnimationName = string.Empty;
				_enemySkill.GetComponent< SkeletonAnimation >().loop = false;
				_enemySkill.GetComponent< SkeletonAnimation >().AnimationName = MOTION_SKILL_ENEMY;
				_enemySkill.GetComponent< SkeletonAnimation >().state.Complete += enemySkillCompleted;
			}
			break;
		case 2:
			// Statuses 2 and 3 use the enemy's "skillattack" animation and listen for its
			// completion.
			setAnime( MOTION_SKILL, false, enemySkillCompleted );
			
			if( null == _enemySkill ) {
				_battleManager.initBossSkill( _CharacterIndex );
			}
			else {
				_enemySkill.SetActive( true );
				_enemySkill.GetComponent< SkeletonAnimation >().AnimationName = string.Empty;				
				_enemySkill.GetComponent< SkeletonAnimation >().loop = false;
				_enemySkill.GetComponent< SkeletonAnimation >().AnimationName = MOTION_SKILL_ENEMY;
				_enemySkill.GetComponent< SkeletonAnimation >().state.Complete += enemySkillCompleted;
			}
			break;
		case 3:
			setAnime( MOTION_SKILL, false, enemySkillCompleted );
			
			if( null == _enemySkill ) {
				_battleManager.initBossSkill( _CharacterIndex );
			}
			else {
				_enemySkill.SetActive( true );
				_enemySkill.GetComponent< SkeletonAnimation >().AnimationName = string.Empty;
				_enemySkill.GetComponent< SkeletonAnimation >().loop = false;
				_enemySkill.GetComponent< SkeletonAnimation >().AnimationName = MOTION_SKILL_ENEMY;
				_enemySkill.GetComponent< SkeletonAnimation >().state.Complete += enemySkillCompleted;
			}
			break;
		}
	}
	
	/// <summary>
	/// Charges a character's skill gauge for one frame while it faces forward. A full gauge is
	/// clamped to 1 and raises _SkillFlag; for example, a speed of 10 fills it in 10 seconds.
	/// </summary>
	public void charaSkillCharge()
	{
		if( !_IsPositive ) {
			return;
		}
		// Retreating units stop charging, but keep what they have already charged.
		_SkillCharge += getSkillSpeed() / 100f * Time.deltaTime;
		if( 1.0f <= _SkillCharge ) {
			_SkillCharge = 1.0f;
			_SkillFlag = true;
		}
	}
	
	
	/// <summary>
	/// ボススキルの発動条件を判定して、条件を満たしていたらスキルを発動させる
	/// </summary>	
	public void checkEnemySkill_50_25()
	{
		// Only enemies with the 50/25 start condition use this. A count of 0 fires below 50% and a
		// count of 1 fires below 25%, one step per call. A hit from 60% to 10% fires the 50% skill
		// now and the 25% skill on the next check.
		if( MstSkill.COND_TYPE_50_25 == _skillStartUpCondType ) {
			if( MaxHp * 0.25f > Hp
			   && _skillCondType50_25_count == 1 ) {
				_SkillUseFlag = true;
				_skillCondType50_25_count ++;
			}
			else if( MaxHp * 0.5f > Hp
			   && _skillCondType50_25_count == 0 ) {
				_SkillUseFlag = true;
				_skillCondType50_25_count ++;
			}
		}
	}
	
	/// <summary>
	/// Stores which recall position the unit came from; -1 means none.
	/// </summary>
	public void setRecallNum( int recallNum ) {
		_recallNum = recallNum;
	}
	
	public void checkGroupLinkKnockBack()
	{
		// The chance in percent is _groupLinkKnockBackNum / 625 * 100; for example, 125 gives 20.
		// The roll is an int from 0 to 99, so 100 or more always succeeds.
		float max = 625f;
		float checkPoint = _groupLinkKnockBackNum / max * 100f;
		// Random.Range with int arguments excludes 100.
		int random = Random.Range( 0, 100 );
		if( checkPoint > random ) {
			for( int i = 0 ; i < _SkillEffectIdList.Count ; ++ i ) {
				MstSkillEffect data = MasterData.mstSkillEffect[ _SkillEffectIdList[ i ] ];
				switch( ( SKILL_EFFECT_TYPE ) data.EffectType ) {
				case SKILL_EFFECT_TYPE.StatusUpAttack:
				case SKILL_EFFECT_TYPE.StatusUpAttackSpeed:
				case SKILL_EFFECT_TYPE.StatusUpMoveSpeed:
				case SKILL_EFFECT_TYPE.StatusUpWeight:
				case SKILL_EFFECT_TYPE.StatusUpKnockBack:
				case SKILL_EFFECT_TYPE.StatusUpDamagedRate:
				case SKILL_EFFECT_TYPE.HealOverTime_MaxHp:
				case SKILL_EFFECT_TYPE.Absorption:
				case SKILL_EFFECT_TYPE.Invincible:
				case SKILL_EFFECT_TYPE.StatusUpSkillSpeed:
					// On success, buff entries get 0 time left, so updateSkill removes them on its
					// next tick.
					_SkillEffectProgressTimeList[ i ] = 0.0f;
					break;
				}
			}
		}
		// The flag is cleared whether or not the roll succeeded, so each knockback rolls at most
		// once.
		_groupLinkKnockBack = false;
	}
	
	/// <summary>
	/// Effect kinds stored as MstSkillEffect.EffectType, matching the numbers listed at the top of
	/// the class.
	/// </summary>
	public enum SKILL_EFFECT_TYPE {
		/// <summary>
		/// Not a master type: DeleteBalloon only tells updateBaloon to hide the balloon, and None
		/// means "no type given".
		/// </summary>
		DeleteBalloon					= -1,
		None							= 0,
		Attack							= 1,
		Attack_MaxHp					= 2,
		Healing_Attack					= 3,
		Healing_MaxHp					= 4,
		PushBack						= 5,
		StatusUpAttack					= 7,
		StatusUpAttackSpeed				= 8,
		StatusUpMoveSpeed				= 9,
		StatusUpWeight					= 11,
		StatusUpKnockBack				= 12,
		StatusUpDamagedRate				= 17,
		StatusDownAttack				= 19,
		StatusDownAttackSpeed			= 20,
		StatusDownMoveSpeed				= 21,
		StatusDownWeight				= 23,
		StatusDownKnockBack				= 24,
		StatusDownDamagedRate			= 29,
		DamageOverTime_MaxHp			= 31,
		HealOverTime_MaxHp				= 33,
		Absorption						= 35,
		Paralysis						= 36,
		Invincible						= 37,
		FieldEffect						= 38,
		Berserk							= 39,
		WolfSkill						= 40,
		OwlSkill						= 41,
		LionSkill_Attack				= 42,
		LionSkill_Absorption			= 43,
		KoalaSkill						= 44,
		StatusUpSkillSpeed				= 50,
		StatusDownSkillSpeed			= 51,
		/// <summary>
		/// The gimmick variants start at 60; updateBaloon picks their background by the "60 or
		/// more" test.
		/// </summary>
		StatusUpAttack_Gimmick			= 60,
		StatusUpAttackSpeed_Gimmick		= 61,
		StatusUpMoveSpeed_Gimmick		= 62,
		StatusUpWeight_Gimmick			= 63,
		StatusUpKnockBack_Gimmick		= 64,
		StatusUpDamagedRate_Gimmick		= 65,
		StatusDownAttack_Gimmick		= 66,
		StatusDownAttackSpeed_Gimmick	= 67,
		StatusDownMoveSpeed_Gimmick		= 68,
		StatusDownWeight_Gimmick		= 69,
		StatusDownKnockBack_Gimmick		= 70,
		StatusDownDamagedRate_Gimmick	= 71,
		DamageOverTime_MaxHp_Gimmick	= 72,
		HealOverTime_MaxHp_Gimmick		= 73,
		Absorption_Gimmick				= 74,
		StatusUpHp_Gimmick				= 75,
		StatusDownHp_Gimmick			= 76,
	}
	
	/// <summary>
	/// 豆官の膿流し
	/// </summary>
	public void setCharmObject( GameObject drawCharmObject )
	{
		// Puts the charm object where the balloon was and hides the balloon. While _drawCharm is
		// set, updateBaloon, UpdateChara's movement and the koala drift all pause.
		_drawCharm = true;
		_drawCharmObject = drawCharmObject;
		GameObject baloon;
		if( _isChara )	{
			baloon = _battleManager.CharacterStatusBaloon[ _arrayIndex ];
		}
		else if( _isEnemy ) {
			baloon = _battleManager._enemyControlBaloon[ _arrayIndex ];
		}
		else {
			baloon = _battleManager._supporterControlBaloon[ _arrayIndex ];
		}
		// Copies only the local position, so the charm object and the balloon are assumed to share
		// a parent space.
		_drawCharmObject.transform.localPosition = baloon.transform.localPosition;
		baloon.SetActive( false );
	}
	/// <summary>
	/// Ends the charm display when its animation completes and hands control back through
	/// SkipStatus.
	/// </summary>
	public void drawCharmCompleted( Spine.AnimationState state, int trackIndex, int loopCount )
	{
		Debug.Log( "drawCharmCompleted" );
		state.Complete -= drawCharmCompleted;
		_drawCharm = false;
		GameObject baloon;
		if( _isChara )	{
			baloon = _battleManager.CharacterStatusBaloon[ _arrayIndex ];
		}
		else if( _isEnemy ) {
			baloon = _battleManager._enemyControlBaloon[ _arrayIndex ];
		}
		else {
			baloon = _battleManager._supporterControlBaloon[ _arrayIndex ];
		}
		
		// Without a koala effect, the charm object is destroyed and the balloon shown again.
		if( !isCheckKoalaSkill() ) {
			NGUITools.Destroy( _drawCharmObject );
			_drawCharmObject = null;
			baloon.SetActive( true );
		}
		else {
			// Under a koala effect, an enemy grants its rewards and points here. setEnemyBreak is
			// not called here, and the Hp is zeroed later by UpdateEnemy's koala drift.
			if( _isEnemy ) {
				_battleManager.AcquiredExp += _dropExp;
				_battleManager.AcquiredGold += _dropGold;

				float countKpInspectr = MaxHp * ( 0.8f + _battleManager.KemonoLevel * 0.2f );
				countKpInspectr *= ConnectData.StartQuest.MstQuest.KpCalculateCoefficient;

				Debug.Log("★CharacterAttack★" + ConnectData.StartQuest.MstQuest.KpCalculateCoefficient);
			
				float kpLimit = System.Math.Max( ConnectData.StartQuest.InitKp, _battleManager.KemonoLevel * 2000 );
				if( _battleManager.TotalKemonoPoint < kpLimit ) {
					_battleManager.TotalKemonoPoint = Mathf.Min( _battleManager.TotalKemonoPoint + countKpInspectr, kpLimit );
				}

				_battleManager._guideVoice.setSerif( 
				                                    57 + (int)(_battleManager.currentTime.Millisecond % 4),
				                                    false );
				_battleManager.TreasureBox( _CharacterIndex );
			}
		}
		// Reset in both branches, so the skip state never stays stuck after a charm.
		_battleManager.SkipStatus = BattleManager.SKIP_STATUS.NON;
	}
}
