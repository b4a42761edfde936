using LitJson;

/// <summary>
/// フレンド(getFriendList.friendList・助っ人 getSelectFriendList.SelectFriendList)
/// </summary>
public class TrnFriendList {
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
	/// <summary>
	/// 絆によるHP・攻撃力の補正
	/// </summary>
	public int hpAllCorrection;
	public int attackAllCorrection;
	/// <summary>
	/// 絆ポイント
	/// </summary>
	public int friendshipPoint;
	/// <summary>
	/// 友好度(-1:表示しない)
	/// </summary>
	public int friendshipDegree;
	public int lastLoginTimestamp;

	public TrnFriendList(JsonData jsonData) {
		userId = int.Parse(jsonData["userId"].ToString());
		name = jsonData["name"].ToString();
		comment = jsonData["comment"].ToString();
		level = int.Parse(jsonData["level"].ToString());
		characterMstId = jsonData["characterMstId"].ToString();
		hpAll = int.Parse(jsonData["hpAll"].ToString());
		attackAll = int.Parse(jsonData["attackAll"].ToString());
		hpAllCorrection = int.Parse(jsonData["hpAllCorrection"].ToString());
		attackAllCorrection = int.Parse(jsonData["attackAllCorrection"].ToString());
		friendshipPoint = int.Parse(jsonData["friendshipPoint"].ToString());
		friendshipDegree = int.Parse(jsonData["friendshipDegree"].ToString());
		lastLoginTimestamp = int.Parse(jsonData["lastLoginTimestamp"].ToString());
	}
}
