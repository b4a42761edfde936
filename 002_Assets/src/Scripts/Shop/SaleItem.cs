/*
 * Holds one limited paid item parsed from a JSON object, with each field read in the constructor.
 */
using LitJson;

/// <summary>
/// 課金商品 限定アイテム(getProductList.saleItem)
/// </summary>
public class SaleItem {
	public int id;
	/// <summary>
	/// ストアのプロダクトID
	/// </summary>
	public string productId;
	public string name;
	public string information;
	public int amount;
	public int price;
	/// <summary>
	/// 販売期間(タイムスタンプ)
	/// </summary>
	public long startDatetime;
	public long endDatetime;
	/// <summary>
	/// 1:購入済み
	/// </summary>
	public int alreadyBuy;

	public SaleItem(JsonData jsonData) {
		// Each value goes through its text and then Parse, so the JSON may hold a number or a
		// numeric string, and a non-numeric value makes construction throw.
		id = int.Parse(jsonData["id"].ToString());
		productId = jsonData["productId"].ToString();
		name = jsonData["name"].ToString();
		information = jsonData["information"].ToString();
		amount = int.Parse(jsonData["amount"].ToString());
		price = int.Parse(jsonData["price"].ToString());
		startDatetime = long.Parse(jsonData["startDatetime"].ToString());
		endDatetime = long.Parse(jsonData["endDatetime"].ToString());
		alreadyBuy = int.Parse(jsonData["alreadyBuy"].ToString());
	}
}
