/*
 * Copies one exchange product from the lineup response. It parses id, itemType, price, payType,
 * payId, haveCount and newFlg as integers, and keeps the name, the information and both datetimes
 * as the server's strings. A non-numeric value in any of the integer fields makes int.Parse throw,
 * so the response must supply numbers for all of them.
 */
using LitJson;

/// <summary>
/// ショップ 交換所の商品(getLineupList.exchangeShopList)
/// </summary>
public class ExchangeShopList {
	public int id;
	/// <summary>
	/// ShopData.ItemType
	/// </summary>
	public int itemType;
	public string name;
	public string information;
	public int price;
	/// <summary>
	/// ShopData.payType
	/// </summary>
	public int payType;
	public int payId;
	public int haveCount;
	public int newFlg;
	public string saleStartDatetime;
	public string shoppingEndDatetime;

	public ExchangeShopList(JsonData jsonData) {
		id = int.Parse(jsonData["id"].ToString());
		itemType = int.Parse(jsonData["itemType"].ToString());
		name = jsonData["name"].ToString();
		information = jsonData["information"].ToString();
		price = int.Parse(jsonData["price"].ToString());
		payType = int.Parse(jsonData["payType"].ToString());
		payId = int.Parse(jsonData["payId"].ToString());
		// haveCount is read from the server value as sent.
		haveCount = int.Parse(jsonData["haveCount"].ToString());
		newFlg = int.Parse(jsonData["newFlg"].ToString());
		saleStartDatetime = jsonData["saleStartDatetime"].ToString();
		shoppingEndDatetime = jsonData["shoppingEndDatetime"].ToString();
	}
}
