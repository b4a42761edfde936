/// <summary>
/// ストアの購入情報(レシート)
/// </summary>
public class PurchaseInfo {
	/// <summary>
	/// 購入データのJSON
	/// </summary>
	public string originalJSON { get; private set; }
	/// <summary>
	/// 購入データの署名
	/// </summary>
	public string signature { get; private set; }
	/// <summary>
	/// レシート(Androidでは購入データのJSON)
	/// </summary>
	public string receiptData { get; private set; }

	public PurchaseInfo(string originalJSON, string signature) {
		this.originalJSON = originalJSON;
		this.signature = signature;
		// receiptData always holds the same string as originalJSON.
		receiptData = originalJSON;
	}
}
