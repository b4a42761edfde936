/// <summary>
/// 課金アイテムの復元状態(PlayerPrefs "ItemRestoreFlag")
/// </summary>
public static class ChargingItemRestore {
	public enum RestoreState {
		NONE = 0,	// 復元の必要なし
	}
}
