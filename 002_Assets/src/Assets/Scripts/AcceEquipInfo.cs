/*
 * Shows an accessory's name and icon on a panel by looking up its master ID from the user's
 * accessory record. Start applies this to its own object, and AcceSaleInfo reuses the static
 * setPanel for the sale tab.
 */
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

	void Start() {
		setPanel(transform, UserAcceId);
	}

	/// <summary>
	/// パネルにアクセサリの名前と画像を出す
	/// </summary>
	public static void setPanel(Transform panel, int userAcceId) {
		int mstId = UserData.trnUserAccessory[userAcceId].mstId;
		panel.FindChild("ItemName/Label").GetComponent<UILabel>().text = MasterData.mstAccessory[mstId].Name;
		panel.FindChild("ItemImageBase/Icon").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM_ACCESSORY, mstId);
	}
}
