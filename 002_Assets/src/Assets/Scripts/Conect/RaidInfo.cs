/*
 * Builds one raid participant from a JSON object by reading each field by its key. Numbers are
 * parsed from each value's text with int.Parse, so both JSON numbers and numeric strings are
 * accepted, and non-numeric text throws during construction.
 */
using LitJson;

/// <summary>
/// レイド参加者(raidInfo.raidUserList)
/// </summary>
public class RaidInfo {
	public int userId;
	public string name;
	public string comment;
	public int level;
	/// <summary>
	/// 編成キャラクターのマスタID(カンマ区切り)
	/// </summary>
	public string characterMstId;
	public int hpAll;
	public int attackAll;
	public int totalDamage;
	public int attackCount;

	public RaidInfo(JsonData jsonData) {
		userId = int.Parse(jsonData["userId"].ToString());
		name = jsonData["name"].ToString();
		comment = jsonData["comment"].ToString();
		level = int.Parse(jsonData["level"].ToString());
		characterMstId = jsonData["characterMstId"].ToString();
		hpAll = int.Parse(jsonData["hpAll"].ToString());
		attackAll = int.Parse(jsonData["attackAll"].ToString());
		totalDamage = int.Parse(jsonData["totalDamage"].ToString());
		attackCount = int.Parse(jsonData["attackCount"].ToString());
	}
}
