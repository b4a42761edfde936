using UnityEngine;

/// <summary>
/// アクセサリ図鑑 装備タブのパネル情報
/// </summary>
public class AcceEquipInfo : MonoBehaviour {
	public int UserAcceId;
	/// <summary>
	/// 装備しているキャラクターのユーザーキャラクターID
	/// </summary>
	public int EquipCharaId;
}
