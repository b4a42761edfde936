/*
 * Holds one owned accessory parsed from JSON: its id, master id, equipped character id and
 * timestamp, each parsed with int.Parse.
 */
using System.Collections;
using LitJson;
using UnityEngine;

public class TrnUserAccessory
{
	public int id;
	public int mstId;
	public int equipCharacterId;
	public int getTimestamp;
	
	public TrnUserAccessory(JsonData jsonData)
	{
		System.Collections.IDictionary dict = (System.Collections.IDictionary)jsonData;
		
		id = int.Parse (jsonData["id"].ToString ());
		mstId = int.Parse (jsonData["mstId"].ToString ());
		equipCharacterId = int.Parse (jsonData["equipCharacterId"].ToString ());
		getTimestamp = int.Parse (jsonData["getTimestamp"].ToString ());
	}
}
