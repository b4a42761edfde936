/*
 * Parses quest progress JSON whose top-level keys are numeric area ids, each mapping to an object
 * with id and releaseIds. TrnUserQuest keeps one AreaInfo per area id. Repeated setJsonData calls
 * update existing AreaInfo objects in place and add new ones, but never remove areas missing from
 * the newer data.
 */
using System.Collections.Generic;
using LitJson;

// AreaInfoクラス
public class AreaInfo
{

	public int id;
	public string releaseIds;

	//コンストラクタ
	public AreaInfo(LitJson.JsonData jsonData)
	{
		setJsonData(jsonData);
	}

	//JSONデータのセット
	public void setJsonData(LitJson.JsonData jsonData){
		this.id = int.Parse(jsonData["id"].ToString());
		this.releaseIds = jsonData["releaseIds"].ToString();
	}
}

// TrnUserQuestクラス
public class TrnUserQuest
{
	//Area情報格納Dictionary
	public Dictionary<int,AreaInfo>	areaInfo = new Dictionary<int, AreaInfo>();
	public int id;

	//コンストラクタ
	public TrnUserQuest(LitJson.JsonData jsonData,int mstQuestId)
	{
		setJsonData(jsonData,mstQuestId);
	}

	//jsonDataのセット
	public void setJsonData(LitJson.JsonData jsonData,int mstQuestId)
	{
		this.id = mstQuestId;
		System.Collections.IDictionary dict = (System.Collections.IDictionary)jsonData;
		foreach(System.Collections.DictionaryEntry inputData in dict)
		{
			string keyAreaId = inputData.Key.ToString();
			// Every top-level key must parse as an int, or int.Parse throws partway through the
			// loop.
			if(this.areaInfo.ContainsKey(int.Parse(keyAreaId))){
				this.areaInfo[int.Parse(keyAreaId)].setJsonData(jsonData[keyAreaId]);
			}else{
				this.areaInfo[int.Parse(keyAreaId)] = new AreaInfo(jsonData[keyAreaId]);
			}
		}
	}
}
