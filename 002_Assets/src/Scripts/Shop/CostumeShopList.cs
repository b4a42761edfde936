/*
 * Copies one costume product from the lineup response. It parses id, price, payType, payId and
 * newFlg as integers and keeps the name, the information and both datetimes as the server's
 * strings. A non-numeric value in any integer field makes int.Parse throw.
 */
using LitJson;

/// <summary>
/// ショップ コスチュームの商品(getLineupList.costumeShopList)
/// </summary>
public class CostumeShopList {
	public int id;
	public string name;
	public string information;
	public int price;
	/// <summary>
	/// ShopData.payType
	/// </summary>
	public int payType;
	public int payId;
	public int newFlg;
	public string saleStartDatetime;
	public string shoppingEndDatetime;

	public CostumeShopList(JsonData jsonData) {
		id = int.Parse(jsonData["id"].ToString());
		name = jsonData["name"].ToString();
		information = jsonData["information"].ToString();
		price = int.Parse(jsonData["price"].ToString());
		payType = int.Parse(jsonData["payType"].ToString());
		payId = int.Parse(jsonData["payId"].ToString());
		newFlg = int.Parse(jsonData["newFlg"].ToString());
		saleStartDatetime = jsonData["saleStartDatetime"].ToString();
		shoppingEndDatetime = jsonData["shoppingEndDatetime"].ToString();
	}
}
