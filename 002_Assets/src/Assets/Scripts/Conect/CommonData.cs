/*
 * Holds shared settings read once from a login JSON object: friend and accessory limits, a key
 * string, and sixteen stat multipliers. There is one multiplier for each of HP, attack, skill
 * charge speed and knock-back in each of the four field grades good, bad, very good and very bad.
 * The constructor reads every key directly, so a missing key or a value that does not parse as a
 * number throws and no partly filled object is returned.
 */
using LitJson;
using System.Globalization;

/// <summary>
/// ログイン時に受け取る共通設定(start.commonData)
/// </summary>
public class CommonData {
	public int maxFriendCount;
	public int accessoryStorageCapacity;
	/// <summary>
	/// マスタデータ保存用の暗号キー
	/// </summary>
	public string appDecryptionKey;

	// 得意・苦手フィールドでのステータス倍率
	public float goodFieldRateHp;
	public float goodFieldRateAttack;
	public float goodFieldRateSkillChargeSpeed;
	public float goodFieldRateKnockBack;
	public float badFieldRateHp;
	public float badFieldRateAttack;
	public float badFieldRateSkillChargeSpeed;
	public float badFieldRateKnockBack;
	public float veryGoodFieldRateHp;
	public float veryGoodFieldRateAttack;
	public float veryGoodFieldRateSkillChargeSpeed;
	public float veryGoodFieldRateKnockBack;
	public float veryBadFieldRateHp;
	public float veryBadFieldRateAttack;
	public float veryBadFieldRateSkillChargeSpeed;
	public float veryBadFieldRateKnockBack;

	public CommonData(JsonData jsonData) {
		// Each value is turned to text with ToString and parsed again, so JSON numbers and numeric
		// strings are both accepted.
		maxFriendCount = int.Parse(jsonData["maxFriendCount"].ToString());
		accessoryStorageCapacity = int.Parse(jsonData["accessoryStorageCapacity"].ToString());
		// Kept as the raw text of the JSON value; nothing here checks or transforms it.
		appDecryptionKey = jsonData["appDecryptionKey"].ToString();
		// InvariantCulture makes a '.' decimal point parse the same on devices whose locale uses
		// ',' instead, for all sixteen multipliers below.
		goodFieldRateHp = float.Parse(jsonData["goodFieldRateHp"].ToString(), CultureInfo.InvariantCulture);
		goodFieldRateAttack = float.Parse(jsonData["goodFieldRateAttack"].ToString(), CultureInfo.InvariantCulture);
		goodFieldRateSkillChargeSpeed = float.Parse(jsonData["goodFieldRateSkillChargeSpeed"].ToString(), CultureInfo.InvariantCulture);
		goodFieldRateKnockBack = float.Parse(jsonData["goodFieldRateKnockBack"].ToString(), CultureInfo.InvariantCulture);
		badFieldRateHp = float.Parse(jsonData["badFieldRateHp"].ToString(), CultureInfo.InvariantCulture);
		badFieldRateAttack = float.Parse(jsonData["badFieldRateAttack"].ToString(), CultureInfo.InvariantCulture);
		badFieldRateSkillChargeSpeed = float.Parse(jsonData["badFieldRateSkillChargeSpeed"].ToString(), CultureInfo.InvariantCulture);
		badFieldRateKnockBack = float.Parse(jsonData["badFieldRateKnockBack"].ToString(), CultureInfo.InvariantCulture);
		veryGoodFieldRateHp = float.Parse(jsonData["veryGoodFieldRateHp"].ToString(), CultureInfo.InvariantCulture);
		veryGoodFieldRateAttack = float.Parse(jsonData["veryGoodFieldRateAttack"].ToString(), CultureInfo.InvariantCulture);
		veryGoodFieldRateSkillChargeSpeed = float.Parse(jsonData["veryGoodFieldRateSkillChargeSpeed"].ToString(), CultureInfo.InvariantCulture);
		veryGoodFieldRateKnockBack = float.Parse(jsonData["veryGoodFieldRateKnockBack"].ToString(), CultureInfo.InvariantCulture);
		veryBadFieldRateHp = float.Parse(jsonData["veryBadFieldRateHp"].ToString(), CultureInfo.InvariantCulture);
		veryBadFieldRateAttack = float.Parse(jsonData["veryBadFieldRateAttack"].ToString(), CultureInfo.InvariantCulture);
		veryBadFieldRateSkillChargeSpeed = float.Parse(jsonData["veryBadFieldRateSkillChargeSpeed"].ToString(), CultureInfo.InvariantCulture);
		veryBadFieldRateKnockBack = float.Parse(jsonData["veryBadFieldRateKnockBack"].ToString(), CultureInfo.InvariantCulture);
	}
}
