/*
 * Reads the ids and toExpIds strings from a LitJson object, storing an empty string for any absent
 * key so neither field is ever null.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class TrnLimitBreak{

	public string ids;
	public string toExpIds;

	public TrnLimitBreak(LitJson.JsonData jsonData){
		System.Collections.IDictionary dict = (System.Collections.IDictionary)jsonData;
		
		if (dict.Contains ("ids")) {
			ids = jsonData["ids"].ToString();
		}else{
			ids = string.Empty;
		}
		if (dict.Contains ("toExpIds")) {
			toExpIds = jsonData["toExpIds"].ToString();
		}else{
			toExpIds = string.Empty;
		}
	}
}
