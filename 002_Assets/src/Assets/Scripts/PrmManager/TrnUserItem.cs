/*
 * Parses one item's mstId and count, both of which are required keys.
 */
using UnityEngine;
using LitJson;

public class TrnUserItem {

	public int mstId;
	public int count;

	public TrnUserItem(LitJson.JsonData jsondata){
		mstId = int.Parse (jsondata ["mstId"].ToString());
		count = int.Parse (jsondata ["count"].ToString());
	}
}
