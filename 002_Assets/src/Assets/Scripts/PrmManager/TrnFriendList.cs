/*
 * Adds bond corrections and friendship values to the shared friend fields. The base constructor
 * reads its fields first, then four more integers are parsed from the same JSON object.
 */
using LitJson;

/// <summary>
/// フレンド(getFriendList.friendList・助っ人 getSelectFriendList.SelectFriendList)
/// </summary>
public class TrnFriendList : TrnFriendNotice {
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

	public TrnFriendList(JsonData jsonData) : base(jsonData) {
		hpAllCorrection = int.Parse(jsonData["hpAllCorrection"].ToString());
		attackAllCorrection = int.Parse(jsonData["attackAllCorrection"].ToString());
		friendshipPoint = int.Parse(jsonData["friendshipPoint"].ToString());
		friendshipDegree = int.Parse(jsonData["friendshipDegree"].ToString());
	}
}
