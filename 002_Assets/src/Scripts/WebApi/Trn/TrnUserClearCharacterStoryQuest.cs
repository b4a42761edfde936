/*
 * Keeps a clear count, first parsed from the clearCount key and later replaceable through
 * setClearCount.
 */
using LitJson;
using UnityEngine;

public class TrnUserClearCharacterStoryQuest
{
	public int ClearCount { get; private set; }
	
	public TrnUserClearCharacterStoryQuest(JsonData jsonData)
	{
		ClearCount = int.Parse (jsonData["clearCount"].ToString ());
	}

	public void setClearCount(int num)
	{
		ClearCount = num;
	}

}
