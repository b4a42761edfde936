/*
 * Reads notice, present and mission counts and works out two persisted flags marking new gacha and
 * new shop entries. For each list it compares the ids just received with a comma-joined list saved
 * in PlayerPrefs; any id missing from the saved list sets the flag, and the saved list is then
 * replaced by the current ids. A flag already saved as "1" stays on and skips the comparison, and
 * each flag is written back at the end of its block. The gacha part runs only when gachaInfo is
 * present and the shop part only when shopInfo is present.
 */
using System;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マイページ取得
/// お知らせ情報から作成
/// </summary>
public class TrnMypageNoticeInfo
{
	/// <summary>
	/// 新規お知らせ件数
	/// </summary>
	public int newNoticeNum;
	
	/// <summary>
	/// プレゼント未受取件数 
	/// </summary>
	public int presentCount;
	
	/// <summary>
	/// データ初期化からリアルで3時をまたいだ、または閾値になった時に0クリアされるクエスト達成件数
	/// </summary>
	public int missionClearCount;
	
	/// <summary>
	///著のデータ初期化から無制限に残り続けるクエスト達成件数
	/// </summary>
	public int eventMissionClearCount;
	
	/// <summary>
	///  起動時時のガチャ情報差分フラグ
	/// </summary>
	public bool newDrawScoutScene = false ;
	
	/// <summary>
	///  起動時時のショップ情報差分フラグ
	/// </summary>
	public bool newDrawShopScene = false ;
	
	public TrnMypageNoticeInfo (JsonData jsonData)
	{
		newNoticeNum = int.Parse(jsonData["newNoticeNum"].ToString ());
		presentCount = int.Parse(jsonData["presentCount"].ToString ());
		missionClearCount = int.Parse(jsonData["missionClearCount"].ToString ());
		
		// Optional; stays 0 when absent.
		if(((System.Collections.IDictionary)jsonData).Contains("eventMissionClearCount"))
		{
			eventMissionClearCount = int.Parse(jsonData["eventMissionClearCount"].ToString ());
		}
		
		System.Collections.IDictionary data = (System.Collections.IDictionary)jsonData;
		
		// gachaInfo mstGacha部がある場合のみ論理を実行
		if( data.Contains( "gachaInfo" ) )
		{
			System.Collections.IDictionary taps = (System.Collections.IDictionary)jsonData["gachaInfo"];
			JsonData gachaInfo = jsonData["gachaInfo"];
			string tmpStr = string.Empty;
			
			// 保存されていたガチャリスト情報を取得
			string saveList = PlayerPrefs.GetString("mstGachaSave") ;
			
			Debug.Log("mstGachaSave:" + saveList );
			// An empty saved string splits into one empty entry, so on the first run every id
			// counts as new.
			string[] mstGachasSave = saveList.Split(',') ;
			
			newDrawScoutScene = false;
			string draw = PlayerPrefs.GetString("newDrawScoutScene");
			if( "1" == draw ){
				newDrawScoutScene = true ;
			}
			// mstGacha配列がある場合のみ
			if( taps.Contains( "mstGacha" ) )
			{
				bool isSet = false ;
				// mstGachaループ
				for (int i = 0; i < gachaInfo["mstGacha"].Count; i++)
				{
					string id = gachaInfo["mstGacha"][i]["id"].ToString();
					// Ids are joined without a trailing comma, so ids 5 and 8 give "5,8", the form
					// Split(',') reads back.
					if(isSet) tmpStr += ",";
					tmpStr += id;
					isSet = true ;
					
					// Once the flag is on, the search is skipped but ids are still collected so
					// the saved list stays complete.
					if( false == newDrawScoutScene ){
						bool isNew = true ;
						for( int j = 0; j < mstGachasSave.Length; j++ ){
							if( id == mstGachasSave[j]){
								isNew = false ;
								break ;
							}
						}
						if( isNew ) {
							newDrawScoutScene = true ;
						}
					}
				}
			} // end mstGacha
			
			// Saved even when mstGacha is absent, which stores an empty list so every gacha id
			// seen later counts as new.
			PlayerPrefs.SetString("mstGachaSave",tmpStr);
			if( newDrawScoutScene ){
				PlayerPrefs.SetString ("newDrawScoutScene","1");
			} else {
				PlayerPrefs.SetString ("newDrawScoutScene","0");
			}
		} // end gachaInfo
		
		// shopInfo exchangeShopList系 部がある場合のみ論理を実行
		if( data.Contains( "shopInfo" ) )
		{
			System.Collections.IDictionary taps = (System.Collections.IDictionary)jsonData["shopInfo"];
			JsonData shopInfo = jsonData["shopInfo"];
			
			newDrawShopScene = false;
			string draw = PlayerPrefs.GetString("newDrawShopScene");
			if( "1" == draw ){
				newDrawShopScene = true ;
			}
			
			// exchangeShopListがある場合のみ
			if( taps.Contains( "exchangeShopList" ) )
			{
				// 保存されていたショップリスト情報を取得
				string saveList = PlayerPrefs.GetString("exchangeShopList") ;
				
				Debug.Log("exchangeShopList:" + saveList );
				string[] shopsSave = saveList.Split(',') ;
				
				string tmpStr = string.Empty;
				bool isSet = false ;
				// exchangeShopListループ
				for (int i = 0; i < shopInfo["exchangeShopList"].Count; i++)
				{
					string itemType = shopInfo["exchangeShopList"][i]["itemType"].ToString();
					string id = shopInfo["exchangeShopList"][i]["id"].ToString();
					// Exchange items are keyed by item type and id, so type 2 and id 15 give
					// "2-15" and the same id under another type is a different entry.
					string tmpId = itemType + "-" + id ;
					
					if(isSet) tmpStr += ",";
					tmpStr += tmpId;
					isSet = true ;
					if( false == newDrawShopScene ){
						bool isNew = true ;
						for( int j = 0; j < shopsSave.Length; j++ ){
							if( tmpId == shopsSave[j]){
								isNew = false ;
								break ;
							}
						}
						if( isNew ) {
							newDrawShopScene= true ;
						}
					}
				}
				// 保存
				PlayerPrefs.SetString("exchangeShopList",tmpStr);
			}
			// end exchangeShopList
			
			// accessoryShopListがある場合のみ
			if( taps.Contains( "accessoryShopList" ) )
			{
				// 保存されていたショップリスト情報を取得
				string saveList = PlayerPrefs.GetString("accessoryShopList") ;
				
				Debug.Log("accessoryShopList:" + saveList );
				string[] shopsSave = saveList.Split(',') ;
				
				string tmpStr = string.Empty;
				bool isSet = false ;
				// accessoryShopListループ
				for (int i = 0; i < shopInfo["accessoryShopList"].Count; i++)
				{
					string id = shopInfo["accessoryShopList"][i]["id"].ToString();
					string tmpId = id;
					
					if(isSet) tmpStr += ",";
					tmpStr += tmpId;
					isSet = true ;
					// All three shop lists share newDrawShopScene; after one list sets it, later
					// lists only record their ids.
					if( false == newDrawShopScene ){
						bool isNew = true ;
						for( int j = 0; j < shopsSave.Length; j++ ){
							if( tmpId == shopsSave[j]){
								isNew = false ;
								break ;
							}
						}
						if( isNew ) {
							newDrawShopScene= true ;
						}
					}
				}
				
				// 保存
				PlayerPrefs.SetString("accessoryShopList",tmpStr);
			}
			// end accessoryShopList
			
			// costumeShopListがある場合のみ
			if( taps.Contains( "costumeShopList" ) )
			{
				// 保存されていたショップリスト情報を取得
				string saveList = PlayerPrefs.GetString("costumeShopList") ;
				Debug.Log("costumeShopList:" + saveList );
				string[] shopsSave = saveList.Split(',') ;
				
				string tmpStr = string.Empty;
				bool isSet = false ;
				// costumeShopListループ
				for (int i = 0; i < shopInfo["costumeShopList"].Count; i++)
				{
					string id = shopInfo["costumeShopList"][i]["id"].ToString();
					string tmpId = id;
					
					if(isSet) tmpStr += ",";
					tmpStr += tmpId;
					isSet = true ;
					if( false == newDrawShopScene ){
						bool isNew = true ;
						for( int j = 0; j < shopsSave.Length; j++ ){
							if( tmpId == shopsSave[j]){
								isNew = false ;
								break ;
							}
						}
						if( isNew ) {
							newDrawShopScene= true ;
						}
					}
				}
				
				// 保存
				PlayerPrefs.SetString("costumeShopList",tmpStr);
			}
			// end costumeShopList
			
			if( newDrawShopScene ){
				PlayerPrefs.SetString ("newDrawShopScene","1");
			} else {
				PlayerPrefs.SetString ("newDrawShopScene","0");
			}
			
			// Checked inside the shopInfo block, so setNoticeVer runs only when both shopInfo and
			// tabInfo exist.
			if(((System.Collections.IDictionary)jsonData).Contains("tabInfo")){
				WebViewNewDrawManager.setNoticeVer(jsonData);
			}
			
		} // end shopInfo
		
	}
}
