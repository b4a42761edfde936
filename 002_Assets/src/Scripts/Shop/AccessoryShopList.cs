/*
 * Copies one accessory product from the lineup response. It parses id, price and newFlg as
 * integers and keeps the text fields and both datetimes as the server's strings; int.Parse throws
 * on a non-numeric value.
 */
using LitJson;

/// <summary>
/// ショップ アクセサリの商品(getLineupList.accessoryShopList)
/// </summary>
public class AccessoryShopList {
	public int id;
	public string name;
	public string information;
	public int price;
	public int newFlg;
	public string saleStartDatetime;
	public string shoppingEndDatetime;

	public AccessoryShopList(JsonData jsonData) {
		id = int.Parse(jsonData["id"].ToString());
		name = jsonData["name"].ToString();
		information = jsonData["information"].ToString();
		price = int.Parse(jsonData["price"].ToString());
		newFlg = int.Parse(jsonData["newFlg"].ToString());
		saleStartDatetime = jsonData["saleStartDatetime"].ToString();
		shoppingEndDatetime = jsonData["shoppingEndDatetime"].ToString();
	}
}
