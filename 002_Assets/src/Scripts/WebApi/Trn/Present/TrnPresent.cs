/*
 * Holds one present parsed from JSON: its id and text, an optional receive limit and the rewards
 * it carries, each built as a RewardList from type, typeValue, amount, color and size.
 * ReceiveLimitData stays null and rewardList stays empty when their keys are absent.
 */
using System;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// トレーナープレゼント情報取得用
/// </summary>
public class TrnPresent : MonoBehaviour
{
	public int Id { get; private set; }
	public string Text { get; private set; }
	public string ReceiveLimitData { get; private set; }
	
	public List<RewardList> rewardList = new List<RewardList> ();
	
	public TrnPresent(JsonData jsonData)
	{
		Id = int.Parse (jsonData["id"].ToString ());
		Text = jsonData["text"].ToString ();
		if(((System.Collections.IDictionary)jsonData).Contains("receiveLimitData")) {
			ReceiveLimitData = jsonData["receiveLimitData"].ToString ();
		}
		
		if(((System.Collections.IDictionary)jsonData).Contains("rewardList")) {
			for (int i = 0; i < jsonData["rewardList"].Count; i++)
			{
				// Each reward is read through IDictionary; all five keys must be present and parse
				// as int.
				System.Collections.IDictionary dic = jsonData["rewardList"][i] as System.Collections.IDictionary;
				int type = int.Parse (dic["type"].ToString ());
				int type_value = int.Parse (dic["typeValue"].ToString ());
				int amount = int.Parse (dic["amount"].ToString ());
				int color = int.Parse (dic["color"].ToString());
				int size = int.Parse (dic["size"].ToString());
				rewardList.Add (new RewardList(type, type_value, amount,color,size));
			}
		}
	}
}
