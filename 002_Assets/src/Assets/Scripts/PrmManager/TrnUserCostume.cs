/*
 * Builds a TrnUserCostume from a LitJson object, parsing each of its six integer keys only when
 * present, so absent keys leave their fields at 0. getTimestamp goes through int.Parse, so its
 * JSON value must fit in a 32-bit int.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class TrnUserCostume {

	public int id;
	public int mstId;
	public int size;
	public int color;
	public int equipCharacterId;
	public int getTimestamp;
	
	public TrnUserCostume (LitJson.JsonData jsonData) {
		
		System.Collections.IDictionary dict = (System.Collections.IDictionary)jsonData;
		
		if(dict.Contains("id")){
			this.id = int.Parse(jsonData["id"].ToString());
		}
		if(dict.Contains("mstId")){
			this.mstId = int.Parse(jsonData["mstId"].ToString());
		}
		if(dict.Contains("size")){
			this.size = int.Parse(jsonData["size"].ToString());
		}
		if(dict.Contains("color")){
			this.color = int.Parse(jsonData["color"].ToString());
		}
		if(dict.Contains("equipCharacterId")){
			this.equipCharacterId = int.Parse(jsonData["equipCharacterId"].ToString());
		}
		if(dict.Contains("getTimestamp")){
			this.getTimestamp = int.Parse(jsonData["getTimestamp"].ToString());
		}
	}
}
