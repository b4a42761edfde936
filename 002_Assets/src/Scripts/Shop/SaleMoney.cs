using LitJson;

/// <summary>
/// 課金商品 キラキラ(getProductList.saleMoney)
/// </summary>
public class SaleMoney {
	/// <summary>
	/// ストアのプロダクトID
	/// </summary>
	public string productId;
	/// <summary>
	/// キラキラの数(おまけ込み)
	/// </summary>
	public int amount;
	/// <summary>
	/// おまけの数
	/// </summary>
	public int serviceMoney;
	public int price;
	/// <summary>
	/// キャンペーン前の金額
	/// </summary>
	public int basePrice;
	/// <summary>
	/// 1:キャンペーン中
	/// </summary>
	public int campaignStatus;

	public SaleMoney(JsonData jsonData) {
		productId = jsonData["productId"].ToString();
		amount = int.Parse(jsonData["amount"].ToString());
		serviceMoney = int.Parse(jsonData["serviceMoney"].ToString());
		price = int.Parse(jsonData["price"].ToString());
		basePrice = int.Parse(jsonData["basePrice"].ToString());
		campaignStatus = int.Parse(jsonData["campaignStatus"].ToString());
	}
}
