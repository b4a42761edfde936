/*
 * Builds a TrnUserBus from a LitJson object, parsing each of the three keys only if present, so a
 * missing key leaves its field at 0; the JSON key for ExteriorFlg is exteriorFlg.
 */
using System.Collections.Generic;
using LitJson;

public class TrnUserBus
{
	public int id;
	public int mstId;
	public int ExteriorFlg;
	

	
	public TrnUserBus(LitJson.JsonData jsonData){
		System.Collections.IDictionary dict = (System.Collections.IDictionary)jsonData;
		
		if (dict.Contains("id"))
		{
			this.id = int.Parse(dict["id"].ToString());
		}
		
		if (dict.Contains("mstId"))
		{
			this.mstId = int.Parse(dict["mstId"].ToString());
		}
		
		if (dict.Contains("exteriorFlg"))
		{
			this.ExteriorFlg = int.Parse(dict["exteriorFlg"].ToString());
		}
		
	}
}
