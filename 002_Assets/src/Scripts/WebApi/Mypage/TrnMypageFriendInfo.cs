/*
 * Reads the friend and friend-request counts and keeps a persisted flag, newDrawFriendScene, that
 * turns on when the request count rises above the count saved in PlayerPrefs, or when none was
 * saved and the count is positive. This constructor never clears a saved "1", so once set the flag
 * stays on.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// トレーナー情報取得
/// フレンド情報
/// </summary>
public class TrnMypageFriendInfo
{
	/// <summary>
	///  起動時のフレンド数
	/// </summary>
	public int friendCount;

	/// <summary>
	///  起動時のフレンド申請数
	/// </summary>
	public int friendRequestCount;

	/// <summary>
	/// 画面表示用の完了通知フラグ
	/// </summary>
	public bool newDrawFriendScene = false ;
	
	public TrnMypageFriendInfo(JsonData jsonData)
	{
		System.Collections.IDictionary data = (System.Collections.IDictionary)jsonData;
		friendCount = int.Parse(jsonData["friendCount"].ToString ());
		friendRequestCount = int.Parse(jsonData["friendRequestCount"].ToString ());
		
		string draw = PlayerPrefs.GetString("newDrawFriendScene");
		if( "1" == draw ){
			newDrawFriendScene = true ;
		}
		string count = PlayerPrefs.GetString("friendRequestCount");
		
		
		Debug.Log("friendRequestCount:"+count);
		// Example: saved "2" and a new count of 3 set the flag; saved "3" and a count of 3 leave
		// it as it was.
		if( 0 < count.Length && friendRequestCount > int.Parse(count) ||
		   ( count.Length == 0 && 0 < friendRequestCount ) ){
			newDrawFriendScene = true ;
		}
		PlayerPrefs.SetString("friendRequestCount",""+friendRequestCount);

		if( newDrawFriendScene ){
			PlayerPrefs.SetString ("newDrawFriendScene","1");
		} else {
			PlayerPrefs.SetString ("newDrawFriendScene","0");
		}
	}
}
