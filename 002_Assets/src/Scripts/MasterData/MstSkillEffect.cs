/*
 * Holds one skill-effect record as plain integer fields, built either from a LitJson object or
 * from ten explicit values, and serializes it back to a flat JSON object. The nested enums name
 * value sets for skill kind, effect time and target status. Because the fields are ints, callers
 * cast them when comparing with the enums. Only limitType is optional on the JSON path.
 */
using LitJson;
using System.Collections;

/// <summary>
/// スキル効果マスタ
/// </summary>
public class MstSkillEffect
{
	/// <summary>
	/// スキル種類
	/// </summary>
	public enum SKILL_TYPE{
			/// <summary>
			/// Members are numbered implicitly from 0, so NORMAL is 0 and MONSTER_SPECIAL is 6;
			/// inserting a member shifts every later value.
			/// </summary>
			NORMAL,		// 通常
			LEADER,		// リーダー
			CHAIB_NORMAL,	// カイブ
			CHAIB_GROUP,	// カイブグループ
			CHAIB_SPECIAL,	// カイブオリジン
			MONSTER,	// モンスタースキル
			MONSTER_SPECIAL,	// モンスター固有
	};

	/// <summary>
	/// 効果時間
	/// </summary>
	public enum EFFECT_TIME{
		/// <summary>
		/// The named values are 0 and below, so positive EffectTime numbers have no member in this
		/// enum.
		/// </summary>
		TIME_QUEST = -2,
		TIME_1WAVE = -1,
		TIME_NONE = 0
	};

	/// <summary>
	/// 対象ステータス
	/// </summary>
	public enum TARGET{
		/// <summary>
		/// HP is fixed at 1 and the rest count up from it, so DEFENSE is 11 and 0 has no member.
		/// </summary>
		HP = 1,			// HP
		ATK,			// 攻撃力
		ATK_SPEED,		// 攻撃速度
		MOVE_SPEED,		// 移動速度
		ATTACK_RANGE,	// 攻撃範囲
		WEIGHT,			// 重さ
		SEPCIAL_CHARGE,	// スキルチャージ
		REACH,			// リーチ
		WOUNDED_RATE,	// 被ダメージ率
		GROUP_ID,		// グループ
		DEFENSE,		// 防御
	};

	public int Id { get; private set; }
	/// <summary>
	/// Unlike Id, these properties have public setters, so the record can be changed after
	/// construction.
	/// </summary>
	public int Type { get; set; }
	public int EffectType { get; set; }
	public int Target { get; set; }
	public int TargetStatus { get; set; }
	public int EffectStatus { get; set; }
	public int ValueType { get; set; }
	public int Value { get; set; }
	public int EffectTime { get; set; }
	public int IntervalTime { get; set; }
	public int EffectTiming { get; set; }
	public int LimitType { get; set; }

	public MstSkillEffect()
	{
	}

	public MstSkillEffect(JsonData jsonData)
	{
		// The cast gives access to Contains, so the optional limitType key can be tested before it
		// is read.
		IDictionary iDic = (IDictionary)jsonData;

		// Every key except limitType is read unconditionally, and text that is not an integer
		// makes int.Parse throw.
		Id = int.Parse(jsonData["id"].ToString());
		Type = int.Parse(jsonData["type"].ToString());
		EffectType = int.Parse(jsonData["effectType"].ToString());
		Target = int.Parse(jsonData["target"].ToString());
		TargetStatus = int.Parse(jsonData["targetStatus"].ToString());
		EffectStatus = int.Parse(jsonData["effectStatus"].ToString());
		ValueType = int.Parse(jsonData["valueType"].ToString());
		Value = int.Parse(jsonData["value"].ToString());
		EffectTime = int.Parse(jsonData["effectTime"].ToString());
		IntervalTime = int.Parse(jsonData["intervalTime"].ToString());
		EffectTiming = int.Parse(jsonData["effectTiming"].ToString());

		// NOTE:2014.02.17 テストプロジェクト用の暫定処理（すべてのデータが揃っていないため）
		if (iDic.Contains("limitType")) {
			LimitType = int.Parse(jsonData["limitType"].ToString());
		}
		else {
			LimitType = 0;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="id">ID</param>
	/// <param name="type">種類</param>
	/// <param name="effectType">効果種類</param>
	/// <param name="target">効果対象</param>
	/// <param name="targetStatus">効果対象ステータス</param>
	/// <param name="effectStatus">効果ステータス</param>
	/// <param name="valueType">値種類</param>
	/// <param name="value">数値</param>
	/// <param name="effectTime">効果時間</param>
	/// <param name="effectTiming">効果タイミング</param>
	public MstSkillEffect(
		int id,
		int type,
		int effectType,
		int target,
		int targetStatus,
		int effectStatus,
		int valueType,
		int value,
		int effectTime,
		int effectTiming
	)
	{
		// The ten-argument constructor sets neither IntervalTime nor LimitType, so both keep the
		// int default of 0.
		this.Id = id;
		this.Type = type;
		this.EffectType = effectType;
		this.Target = target;
		this.TargetStatus = targetStatus;
		this.EffectStatus = effectStatus;
		this.ValueType = valueType;
		this.Value = value;
		this.EffectTime = effectTime;
		this.EffectTiming = effectTiming;
	}

	/// <summary>
	/// JSON文字列を返す
	/// </summary>
	/// <returns>JSON文字列</returns>
	public string getJsonData()
	{
		// All twelve fields are written as bare numbers under PascalCase keys, while the JSON
		// constructor reads camelCase keys.
		string retStr = "{";
		retStr += string.Format("\"Id\":{0}", Id);
		retStr += string.Format(",\"Type\":{0}", Type);
		retStr += string.Format(",\"EffectType\":{0}", EffectType);
		retStr += string.Format(",\"Target\":{0}", Target);
		retStr += string.Format(",\"TargetStatus\":{0}", TargetStatus);
		retStr += string.Format(",\"EffectStatus\":{0}", EffectStatus);
		retStr += string.Format(",\"ValueType\":{0}", ValueType);
		retStr += string.Format(",\"Value\":{0}", Value);
		retStr += string.Format(",\"EffectTime\":{0}", EffectTime);
		retStr += string.Format(",\"IntervalTime\":{0}", IntervalTime);
		retStr += string.Format(",\"EffectTiming\":{0}", EffectTiming);
		retStr += string.Format(",\"LimitType\":{0}", LimitType);
		retStr += "}";

		return retStr;
	}
}
