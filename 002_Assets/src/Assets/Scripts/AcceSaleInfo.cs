using UnityEngine;

/// <summary>
/// アクセサリ図鑑 売却タブのパネル情報
/// </summary>
public class AcceSaleInfo : MonoBehaviour {
	public int UserAcceId;
	/// <summary>
	/// 装備しているキャラクターのユーザーキャラクターID
	/// </summary>
	public int EquipCharaId;

	void Start() {
		AcceEquipInfo.setPanel(transform, UserAcceId);
	}
}
