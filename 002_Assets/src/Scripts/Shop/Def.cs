public static class Def
{
	// アイテムID(MstItem)
	public enum ITEM {
		MONEY = 2,              // キラキラ
	}

	// アイテムの種類(MstItem.ItemType)
	public enum ITEMTYPE {
		RECOVER_AP = 2,         // 回復
		RECOVER_AP_ALL = 10,    // 全回復
		RECOVER_AP_EACH = 12,   // 回復値(itemTypeValue)ずつ回復
	}
}
