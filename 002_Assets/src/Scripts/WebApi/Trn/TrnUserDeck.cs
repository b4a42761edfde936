/*
 * Stores a deck's character id list as the raw text of the CharacterIdList key, with a capital C,
 * which setJsonData can refresh later.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// デッキ情報格納
/// </summary>
public class TrnUserDeck
{
	public string characterIdList;
	
	public TrnUserDeck(JsonData jsonData)
	{
		setJsonData(jsonData);
	}
	
	public void setJsonData(JsonData jsonData)
	{
		characterIdList = jsonData["CharacterIdList"].ToString();
	}
}
