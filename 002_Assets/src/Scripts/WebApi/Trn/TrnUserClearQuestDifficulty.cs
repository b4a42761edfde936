/*
 * Keeps cleared difficulties as one comma-separated string, either loaded whole from
 * difficultyList or grown one difficulty at a time; adding 1 then 2 to an empty list gives "1,2".
 */
using LitJson;
using UnityEngine;

public class TrnUserClearQuestDifficulty
{
	public string DifficultyList { get; private set; }
	
	/// <summary>
	/// Starts empty so addDifficulty can tell that the next entry is the first.
	/// </summary>
	public TrnUserClearQuestDifficulty()
	{
		DifficultyList = string.Empty;
	}
	
	public TrnUserClearQuestDifficulty(JsonData jsonData)
	{
		setJsonData(jsonData);
	}
	
	public void setJsonData(JsonData jsonData)
	{
		DifficultyList = jsonData["difficultyList"].ToString ();
	}
	
	public void addDifficulty(JsonData jsonData)
	{
		if(string.Empty == DifficultyList){
			DifficultyList = jsonData["difficulty"].ToString ();
		} else {
			DifficultyList = DifficultyList + "," + jsonData["difficulty"].ToString () ;
		}
	}
}
