using LitJson;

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
		maxFriendCount = int.Parse(jsonData["maxFriendCount"].ToString());
		accessoryStorageCapacity = int.Parse(jsonData["accessoryStorageCapacity"].ToString());
		appDecryptionKey = jsonData["appDecryptionKey"].ToString();
		goodFieldRateHp = float.Parse(jsonData["goodFieldRateHp"].ToString());
		goodFieldRateAttack = float.Parse(jsonData["goodFieldRateAttack"].ToString());
		goodFieldRateSkillChargeSpeed = float.Parse(jsonData["goodFieldRateSkillChargeSpeed"].ToString());
		goodFieldRateKnockBack = float.Parse(jsonData["goodFieldRateKnockBack"].ToString());
		badFieldRateHp = float.Parse(jsonData["badFieldRateHp"].ToString());
		badFieldRateAttack = float.Parse(jsonData["badFieldRateAttack"].ToString());
		badFieldRateSkillChargeSpeed = float.Parse(jsonData["badFieldRateSkillChargeSpeed"].ToString());
		badFieldRateKnockBack = float.Parse(jsonData["badFieldRateKnockBack"].ToString());
		veryGoodFieldRateHp = float.Parse(jsonData["veryGoodFieldRateHp"].ToString());
		veryGoodFieldRateAttack = float.Parse(jsonData["veryGoodFieldRateAttack"].ToString());
		veryGoodFieldRateSkillChargeSpeed = float.Parse(jsonData["veryGoodFieldRateSkillChargeSpeed"].ToString());
		veryGoodFieldRateKnockBack = float.Parse(jsonData["veryGoodFieldRateKnockBack"].ToString());
		veryBadFieldRateHp = float.Parse(jsonData["veryBadFieldRateHp"].ToString());
		veryBadFieldRateAttack = float.Parse(jsonData["veryBadFieldRateAttack"].ToString());
		veryBadFieldRateSkillChargeSpeed = float.Parse(jsonData["veryBadFieldRateSkillChargeSpeed"].ToString());
		veryBadFieldRateKnockBack = float.Parse(jsonData["veryBadFieldRateKnockBack"].ToString());
	}
}
