/*
 * Builds the shop layout from one JSON response. Three arrays become lists of exchange, accessory
 * and costume entries in array order. Two objects become the character and accessory holding-limit
 * extension offers.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// ショップの並び(getLineupList)
/// </summary>
public class ShopLineupList {

	/// <summary>
	/// 所持数拡張(amount:拡張数、money:必要なキラキラ)
	/// </summary>
	public class Extension {
		public int amount;
		public int money;

		/// <summary>
		/// Reads the number of slots an extension adds and the kirakira it costs; a non-numeric
		/// value makes int.Parse throw.
		/// </summary>
		public Extension(JsonData jsonData) {
			amount = int.Parse(jsonData["amount"].ToString());
			money = int.Parse(jsonData["money"].ToString());
		}
	}

	public List<ExchangeShopList> exchangeShopList = new List<ExchangeShopList>();
	public List<AccessoryShopList> accessoryShopList = new List<AccessoryShopList>();
	public List<CostumeShopList> costumeShopList = new List<CostumeShopList>();
	public Extension saleCharacterExtension;
	public Extension saleAccessoryExtension;

	public ShopLineupList(JsonData jsonData) {
		// The lists start empty from their initializers, so an empty array leaves its list empty.
		for (int i = 0; i < jsonData["exchangeShopList"].Count; i++) {
			exchangeShopList.Add(new ExchangeShopList(jsonData["exchangeShopList"][i]));
		}
		for (int i = 0; i < jsonData["accessoryShopList"].Count; i++) {
			accessoryShopList.Add(new AccessoryShopList(jsonData["accessoryShopList"][i]));
		}
		for (int i = 0; i < jsonData["costumeShopList"].Count; i++) {
			costumeShopList.Add(new CostumeShopList(jsonData["costumeShopList"][i]));
		}
		saleCharacterExtension = new Extension(jsonData["saleCharacterExtension"]);
		saleAccessoryExtension = new Extension(jsonData["saleAccessoryExtension"]);
	}
}
