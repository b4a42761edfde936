/*
 * Holds one owned character parsed from JSON (TrnUserCharacter) and derives combat stats for a
 * character with an optional accessory (CharacterStatus). CharacterStatus takes hp and attack from
 * UserData.trnUserCharacter and the other stats from MasterData.mstCharacter, applies at most one
 * accessory effect chosen by EquipEffectType, and only then computes dpsSingle and dpsMulti so
 * they include the accessory. getAllCharaDegree sums friendship degree over
 * UserData.trnUserCharacter.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class TrnUserCharacter {

	public int   	id;
	public int   	mstId;
	/// <summary>
	/// Written only by setJsonData and the lv setter, both of which also copy the value into
	/// beforeLv.
	/// </summary>
	private int		Lv;
	public int		exp;
	public int   	hp;
	public int   	attack;
	public int   	limitBreakCount;
	public int  	equipAccessoryId;
	public int  	equipCostumeId;
	public int   	friendshipDegree;
	public int   	protectFlg;
	/// <summary>
	/// Equals Lv after each lv set or setJsonData call; it only differs if other code writes
	/// beforeLv directly.
	/// </summary>
	public int      beforeLv;
	public int 		beforelimitBreakCount;
	public int 		newFlg;
	
	public TrnUserCharacter (LitJson.JsonData jsonData) {
		Debug.Log("TrnUserCharacter");
		setJsonData(jsonData);
	}
	
	/// <summary>
	/// Setting lv overwrites beforeLv too, so the old level is not kept by this property.
	/// </summary>
	public int lv{
		set{
			this.Lv = value;
			this.beforeLv = value;
		}
		get{
			return this.Lv;
		}
	}

	/// <summary>
	/// Overwrites every field from jsonData and can refresh an existing instance. All keys except
	/// newFlg are required; a missing newFlg resets newFlg to 0 instead of keeping the earlier
	/// value. The level is read from the lowercase key lv.
	/// </summary>
	public void setJsonData (LitJson.JsonData jsonData) {
		
		System.Collections.IDictionary dict = (System.Collections.IDictionary)jsonData;
		Debug.Log("setJsonData:"+limitBreakCount);
		this.id = int.Parse(jsonData["id"].ToString());
		this.mstId = int.Parse(jsonData["mstId"].ToString());
		this.Lv = int.Parse(jsonData["lv"].ToString());
		this.exp = int.Parse(jsonData["exp"].ToString());
		this.hp = int.Parse(jsonData["hp"].ToString());
		this.attack = int.Parse(jsonData["attack"].ToString());
		this.limitBreakCount = int.Parse(jsonData["limitBreakCount"].ToString());
		this.equipAccessoryId = int.Parse(jsonData["equipAccessoryId"].ToString());
		this.equipCostumeId = int.Parse(jsonData["equipCostumeId"].ToString());
		this.friendshipDegree = int.Parse(jsonData["friendshipDegree"].ToString());
		this.protectFlg = int.Parse(jsonData["protectFlg"].ToString());
		// Keeps beforeLv in step with the level just parsed.
		this.beforeLv = this.Lv;
		Debug.Log("setJsonData end:"+limitBreakCount);
		if(dict.Contains("newFlg")){
			this.newFlg = int.Parse(jsonData["newFlg"].ToString());
		}else{
			this.newFlg = 0;
		}
	}
	
	
	/// <summary>
	/// Sums friendshipDegree over all owned characters, skipping any whose mstId has no master
	/// entry and any whose master tieUpFlg is non-zero. For example, degrees 10, 20 and 5, where
	/// the 20 belongs to a tieUpFlg 1 character, give 15; an empty collection gives 0.
	/// </summary>
	public static int getAllCharaDegree(){
		int allFraendShipDegree = 0;
		
		foreach(TrnUserCharacter userChara in UserData.trnUserCharacter.Values){
			if(MasterData.mstCharacter.ContainsKey(userChara.mstId) == false)continue;
			MstCharacter mstChara = MasterData.mstCharacter[userChara.mstId];
			if(mstChara.tieUpFlg != 0)continue;
			allFraendShipDegree += userChara.friendshipDegree;
		}
		
		return allFraendShipDegree;
	}


}

public class CharacterStatus {
	
	public int hp;
	public int attack;
	public int moveSpeed;
	public int attackSpeed;
	public int knockBack;
	public int antiKnockBack;
	public int reach;
	public float skillChargeSpeed;
	public float dpsSingle;
	public float dpsMulti;
	public int sameAttackCount;
	public int goodField;
	public int nocturnal;

	/// <summary>
	/// Matched against the accessory master EffectType. Values 1 to 7 and 16 scale a stat by a
	/// percentage, 8 to 15 and 17 add a flat amount, GoodField replaces goodField, and Nocturnal
	/// sets nocturnal to 1.
	/// </summary>
	public enum EquipEffectType{
		HP					=	1,
		Attack				=	2,
		MoveSpeed			=	3,
		AttackSpeed			=	4,
		KnockBack			=	5,
		Reach				=	6,
		SkillChargeSpeed	=	7,
		SameAttackCount		=	8,
		HP_Fix				=	9,
		Attack_Fix			=	10,
		MoveSpeed_Fix		=	11,
		AttackSpeed_Fix		=	12,
		KnockBack_Fix		=	13,
		Reach_Fix			=	14,
		SkillChargeSpeed_Fix=	15,
		AntiKnockBack		=	16,
		AntiKnockBack_Fix	=	17,
		GoodField			=	101,
		Nocturnal = 201
	}

	/// <summary>
	/// Leaves every field at its default of 0.
	/// </summary>
	public CharacterStatus(){
	}
	
	/// <summary>
	/// charaId must be a key of UserData.trnUserCharacter, and acceId must be 0 or a key of
	/// UserData.trnUserAccessory.
	/// </summary>
	public CharacterStatus(int charaId,int acceId){
		int charaMstId = UserData.trnUserCharacter[charaId].mstId;
		this.hp = UserData.trnUserCharacter[charaId].hp;
		this.attack = UserData.trnUserCharacter[charaId].attack;
		// Master AttackSpeed is scaled by 100 and truncated, so 1.5 becomes 150; attackSpeed is
		// therefore in hundredths.
		double accel = (double)(MasterData.mstCharacter[charaMstId].AttackSpeed * 100.0f);
		this.attackSpeed = (int)accel;
		this.knockBack = MasterData.mstCharacter[charaMstId].KnockBack;
		// antiKnockBack starts from the master Weight value.
		this.antiKnockBack = MasterData.mstCharacter[charaMstId].Weight;
		this.moveSpeed = MasterData.mstCharacter[charaMstId].MoveSpeed;
		this.reach = MasterData.mstCharacter[charaMstId].Reach;
		this.skillChargeSpeed = MasterData.mstCharacter[charaMstId].SkillChargeSpeed;
		this.sameAttackCount = MasterData.mstCharacter[charaMstId].SameAttackCount;
		// Stays -1 unless a GoodField accessory effect replaces it.
		this.goodField = -1;
		this.nocturnal = MasterData.mstCharacter[charaMstId].Nocturnal;
		
		// An acceId of 0 means no accessory, and the stats keep their base values.
		if (acceId != 0) {
			int accelMstId = UserData.trnUserAccessory [acceId].mstId;
			int effectType = MasterData.mstAccessory [accelMstId].EffectType;
			int effectValue = MasterData.mstAccessory [accelMstId].EffectValue;
			Debug.Log("[CharacterStatus] effectType"+effectType);
			Debug.Log("[CharacterStatus] effectValue"+effectValue);
			setAccessoryValue (effectType, effectValue);
		}

		// Computed after the accessory so boosted stats count; attackSpeed 150 and attack 200 give
		// dpsSingle 300, and with sameAttackCount 2, dpsMulti is 600.
		this.dpsSingle = (this.attackSpeed/100f)* this.attack;
		this.dpsMulti = (this.attackSpeed/100f)* this.attack * this.sameAttackCount;
	}
	
	/// <summary>
	/// キャラクターのマスター値、ユーザーキャラクターからステータスを初期化
	/// </summary>
	/// <param name="charaId">ユーザーキャラクターid</param>
	private void setCharaStatus(int charaId){
		int charaMstId = UserData.trnUserCharacter[charaId].mstId;
		this.hp = UserData.trnUserCharacter[charaId].hp;
		this.attack = UserData.trnUserCharacter[charaId].attack;
		this.attackSpeed = (int)(MasterData.mstCharacter[charaMstId].AttackSpeed * 100.0f);
		this.knockBack = MasterData.mstCharacter[charaMstId].KnockBack;
		this.antiKnockBack = MasterData.mstCharacter[charaMstId].Weight;
		this.moveSpeed = MasterData.mstCharacter[charaMstId].MoveSpeed;
		this.reach = MasterData.mstCharacter[charaMstId].Reach;
		this.skillChargeSpeed = MasterData.mstCharacter[charaMstId].SkillChargeSpeed;
		this.sameAttackCount = MasterData.mstCharacter[charaMstId].SameAttackCount;
		// Here dps comes from the base stats only, since no accessory effect is applied in this
		// method.
		this.dpsSingle = (this.attackSpeed/100f)* this.attack;
		this.dpsMulti = (this.attackSpeed/100f)* this.attack * this.sameAttackCount;
		this.goodField = -1;
		this.nocturnal = MasterData.mstCharacter[charaMstId].Nocturnal;
	}
	
	/// <summary>
	/// Applies one effect and returns this. Percentage effects multiply, divide by 100 and round
	/// up: hp 1234 with value 110 gives 135740 / 100 = 1357.4, which becomes 1358. An unknown type
	/// changes nothing.
	/// </summary>
	private CharacterStatus setAccessoryValue(int effectType,int effectValue){
		switch((EquipEffectType)effectType){
		case EquipEffectType.HP:
			int calHp = this.hp * effectValue;
			float calHpF = (float)calHp/100.0f;
			this.hp = (int)(System.Math.Ceiling(calHpF));
			break;
		case EquipEffectType.Attack:
			int calAttack = this.attack * effectValue;
			float calAttackF = (float)calAttack/100.0f;
			this.attack = (int)(System.Math.Ceiling(calAttackF));
			break;
		case EquipEffectType.MoveSpeed:
			int calMoveSpeed = this.moveSpeed * effectValue;
			float calMoveSpeedF = (float)calMoveSpeed/100.0f;
			this.moveSpeed = (int)(System.Math.Ceiling(calMoveSpeedF));
			break;
		case EquipEffectType.AttackSpeed:
			int calAttackSpeed = this.attackSpeed * effectValue;
			float calAttackSpeedF = (float)calAttackSpeed/100.0f;
			this.attackSpeed = (int)(System.Math.Ceiling(calAttackSpeedF));
			break;
		case EquipEffectType.KnockBack:
			int calKnockBack = this.knockBack * effectValue;
			float calKnockBackF = (float)calKnockBack/100.0f;
			this.knockBack = (int)(System.Math.Ceiling(calKnockBackF));
			break;
		case EquipEffectType.Reach:
			int calReach = this.reach * effectValue;
			float calReachF = (float)calReach/100.0f;
			this.reach = (int)(System.Math.Ceiling(calReachF));
			break;
		case EquipEffectType.SkillChargeSpeed:
			// skillChargeSpeed is a float, so it is scaled without rounding: 1.2 with value 120
			// gives 1.44.
			float calSkillChargeSpeed = this.skillChargeSpeed * effectValue;
			this.skillChargeSpeed = calSkillChargeSpeed/100.0f;
			break;
		case EquipEffectType.AntiKnockBack:
			int calAntiKnockBack = this.antiKnockBack  * effectValue;
			float calAntiKnockBackF = (float)calAntiKnockBack/100.0f;
			this.antiKnockBack = (int)(System.Math.Ceiling(calAntiKnockBackF));
			break;
		case EquipEffectType.SameAttackCount:
			this.sameAttackCount = this.sameAttackCount + effectValue;
			break;
		case EquipEffectType.HP_Fix:
			this.hp = this.hp + effectValue;
			break;
		case EquipEffectType.Attack_Fix:
			this.attack = this.attack + effectValue;
			break;
		case EquipEffectType.MoveSpeed_Fix:
			this.moveSpeed = this.moveSpeed + effectValue;
			break;
		case EquipEffectType.AttackSpeed_Fix:
			this.attackSpeed = this.attackSpeed + effectValue;
			break;
		case EquipEffectType.KnockBack_Fix:
			this.knockBack = this.knockBack + effectValue;
			break;
		case EquipEffectType.Reach_Fix:
			this.reach = this.reach + effectValue;
			break;
		case EquipEffectType.SkillChargeSpeed_Fix:
			// The flat skill charge bonus is in hundredths: value 25 adds 0.25.
			this.skillChargeSpeed = this.skillChargeSpeed + (float)effectValue/100;
			break;
		case EquipEffectType.AntiKnockBack_Fix:
			this.antiKnockBack = this.antiKnockBack + effectValue;
			break;
		case EquipEffectType.GoodField:
			this.goodField = effectValue;
			break;
		// Sets the flag to 1 whatever effectValue holds.
		case EquipEffectType.Nocturnal:
			this.nocturnal = 1;
			break;
		default :
			break;
		}
		return this;
	}

}
