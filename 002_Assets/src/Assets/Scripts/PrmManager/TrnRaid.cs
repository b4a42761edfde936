/*
 * Parses one raid entry from a LitJson object into public fields. Keys read without a Contains
 * check are required, and their values must parse as numbers; only resourceId, characterId and
 * characterSerif are optional, and bossLv tolerates failure.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

public class TrnRaidList {
	
	public int raidId;
	public int mstMapId;
	public int mstAreaId;
	public int mstQuestId;
	public int difficulty;
	public int bossMstEnemyId;
	public string bossName;
	public int bossLv;
	/// <summary>
	/// Parsed with long.Parse, unlike the other numeric fields, so it can hold values beyond the
	/// int range.
	/// </summary>
	public long timeLimit;
	public int maxHp;
	public int currentHp;
	public int joinType;
	public int finishedFlg;
	public int requestFlg;
	public int discoveryUserId;
	public string discoveryUserName;
	public int rewardStatus;
	public int resourceId;
	public int characterId;
	public string characterSerif;
	
	public bool drawRaidEffect;
	public bool clearFlag;
	
	public TrnRaidList(LitJson.JsonData jsonData){
		// The dictionary view is used only for the Contains checks on optional keys.
		System.Collections.IDictionary dict = (System.Collections.IDictionary)jsonData;
		this.raidId = int.Parse(jsonData["raidId"].ToString());
		this.mstMapId = int.Parse(jsonData["mstMapId"].ToString());
		this.mstAreaId = int.Parse(jsonData["mstAreaId"].ToString());
		this.mstQuestId = int.Parse(jsonData["mstQuestId"].ToString());
		this.difficulty = int.Parse(jsonData["difficulty"].ToString());
		this.bossMstEnemyId = int.Parse(jsonData["bossMstEnemyId"].ToString());
		this.bossName = jsonData["bossName"].ToString();
		// Any failure reading or parsing bossLv is swallowed, leaving bossLv at 0 and letting the
		// rest of the entry load.
		try{
			this.bossLv = int.Parse(jsonData["bossLv"].ToString());
		}catch{}
		this.timeLimit = long.Parse(jsonData["timeLimit"].ToString());
		this.maxHp = int.Parse(jsonData["maxHp"].ToString());
		this.currentHp = int.Parse(jsonData["currentHp"].ToString());
		this.joinType = int.Parse(jsonData["joinType"].ToString());
		this.finishedFlg = int.Parse(jsonData["finishedFlg"].ToString());
		this.requestFlg = int.Parse(jsonData["requestFlg"].ToString());
		this.discoveryUserId = int.Parse(jsonData["discoveryUserId"].ToString());
		this.discoveryUserName = jsonData["discoveryUserName"].ToString();
		this.rewardStatus = int.Parse(jsonData["rewardStatus"].ToString());
		// resourceId falls back to bossMstEnemyId when the key is missing or its value is 0; for
		// example resourceId 0 with bossMstEnemyId 3021 gives 3021.
		if(dict.Contains ("resourceId")){
			this.resourceId = int.Parse(jsonData["resourceId"].ToString());
		}else{
			this.resourceId = this.bossMstEnemyId;
		}
		if (this.resourceId == 0) {
			this.resourceId = this.bossMstEnemyId;
		}
		// These two flags are never read from JSON; every new instance starts with both false.
		this.drawRaidEffect = false;
		this.clearFlag = false;
		if (dict.Contains ("characterId")) {
			this.characterId = int.Parse(jsonData["characterId"].ToString());
		}else{
			this.characterId = 0;
		}
		if (dict.Contains ("characterSerif")) {
			this.characterSerif = jsonData["characterSerif"].ToString();
		}else{
			this.characterSerif = string.Empty;
		}
	}
}
