using LitJson;

/// <summary>
/// フレンド申請中の相手(getFriendList.friendRequest)
/// </summary>
public class TrnFriendRequest : TrnFriendNotice {
	/// <summary>
	/// 申請した時刻
	/// </summary>
	public int timestamp;

	public TrnFriendRequest(JsonData jsonData) : base(jsonData) {
		timestamp = int.Parse(jsonData["timestamp"].ToString());
	}
}
