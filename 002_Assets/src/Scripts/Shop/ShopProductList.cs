/*
 * Parses the paid product list into two dictionaries keyed by product ID, one for kirakira packs
 * and one for limited items.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 課金商品の一覧(getProductList)
/// </summary>
public class ShopProductList {
	/// <summary>
	/// キラキラ key:商品ID
	/// </summary>
	public Dictionary<int, SaleMoney> saleMoney = new Dictionary<int, SaleMoney>();
	/// <summary>
	/// 限定アイテム key:商品ID
	/// </summary>
	public Dictionary<int, SaleItem> saleItem = new Dictionary<int, SaleItem>();

	public ShopProductList(JsonData jsonData) {
		// Keys arrive as text and are parsed to int; assigning by index means two keys such as
		// "07" and "7" keep the last one, not throw.
		foreach (string id in jsonData["saleMoney"].Keys) {
			saleMoney[int.Parse(id)] = new SaleMoney(jsonData["saleMoney"][id]);
		}
		foreach (string id in jsonData["saleItem"].Keys) {
			saleItem[int.Parse(id)] = new SaleItem(jsonData["saleItem"][id]);
		}
	}
}
