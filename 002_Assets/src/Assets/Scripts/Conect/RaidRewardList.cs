/*
 * Holds one raid reward parsed from JSON, with each integer taken from its value's text. drawFlg
 * is not read from JSON: it starts false and stays false until set elsewhere.
 */
using LitJson;

/// <summary>
/// レイド報酬(raidRewardGet.rewardList)
/// </summary>
public class RaidRewardList {
	public int raidId;
	public int raidRewardType;
	public int type;
	public int typeValue;
	public int amount;
	public int addAmount;
	/// <summary>
	/// 受取ダイアログを表示済みか
	/// </summary>
	public bool drawFlg;

	public RaidRewardList(JsonData jsonData) {
		raidId = int.Parse(jsonData["raidId"].ToString());
		raidRewardType = int.Parse(jsonData["raidRewardType"].ToString());
		type = int.Parse(jsonData["type"].ToString());
		typeValue = int.Parse(jsonData["typeValue"].ToString());
		amount = int.Parse(jsonData["amount"].ToString());
		addAmount = int.Parse(jsonData["addAmount"].ToString());
	}
}
