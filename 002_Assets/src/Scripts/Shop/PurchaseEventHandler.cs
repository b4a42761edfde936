using Soomla.Store;

/// <summary>
/// ストアの課金イベントの受け口
/// </summary>
public class PurchaseEventHandler {
	public delegate void Action();

	/// <summary>
	/// 購入成功時に呼ぶ
	/// </summary>
	public static Action PurchaseSuccess;
	/// <summary>
	/// 復元の確認後に呼ぶ(成功したか, 消費が必要なアイテムがあるか)
	/// </summary>
	public static System.Action<bool, bool> RestoreConnect;

	/// <summary>
	/// ストアと通信中か
	/// </summary>
	public bool isConnecting;

	/// <summary>
	/// ストアのイベントを受ける(MCIAPHelperが一度だけ作る)。キャンセルは消費の必要なものなしの確認として返す
	/// </summary>
	public PurchaseEventHandler() {
		// The static delegates are invoked without a null check, so both must be assigned before
		// any store event fires. Each new instance subscribes again.
		StoreEvents.OnMarketPurchase += (item, payload, extra) => PurchaseSuccess();
		StoreEvents.OnMarketPurchaseCancelled += (item) => RestoreConnect(true, false);
		StoreEvents.OnRestoreTransactionsFinished += (success) => RestoreConnect(success, null != SoomlaStore.GetPurchaseInfo());
	}
}
