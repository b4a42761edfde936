/*
 * Adds no fields; the base constructor reads everything.
 */
using LitJson;

/// <summary>
/// フレンド検索の結果(searchFriend.searchFriendList)
/// </summary>
public class TrnSearchFriendList : TrnFriendNotice {
	public TrnSearchFriendList(JsonData jsonData) : base(jsonData) {
	}
}
