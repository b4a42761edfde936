using LitJson;

/// <summary>
/// フレンド検索の結果(searchFriend.searchFriendList)
/// </summary>
public class TrnSearchFriendList {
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
	public int lastLoginTimestamp;

	public TrnSearchFriendList(JsonData jsonData) {
		userId = int.Parse(jsonData["userId"].ToString());
		name = jsonData["name"].ToString();
		comment = jsonData["comment"].ToString();
		level = int.Parse(jsonData["level"].ToString());
		characterMstId = jsonData["characterMstId"].ToString();
		hpAll = int.Parse(jsonData["hpAll"].ToString());
		attackAll = int.Parse(jsonData["attackAll"].ToString());
		lastLoginTimestamp = int.Parse(jsonData["lastLoginTimestamp"].ToString());
	}
}
