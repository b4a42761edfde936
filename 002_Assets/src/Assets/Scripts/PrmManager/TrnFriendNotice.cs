/*
 * Parses the user fields shared by friend, request and search entries from one JSON object.
 * Subclasses call this constructor first and then read their own keys from the same object.
 */
using LitJson;

/// <summary>
/// フレンド申請を受けている相手(getFriendList.friendNotice・フレンド以外の助っ人 getSelectFriendList.SelectFriendListNora)
/// フレンド一覧・申請中・検索結果の共通項目
/// </summary>
public class TrnFriendNotice {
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
	/// Parsed as a 32-bit int, so a value above 2147483647 throws an OverflowException.
	/// </summary>
	public int lastLoginTimestamp;

	public TrnFriendNotice(JsonData jsonData) {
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
