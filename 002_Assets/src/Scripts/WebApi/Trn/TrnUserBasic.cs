/*
 * Holds a player's basic profile parsed from one JSON object: ids and name, stamina with its
 * timing values, level, experience, currencies and storage values. Every key read is required, and
 * numeric ones must parse as int.
 */
using System;
using LitJson;
using UnityEngine;

public class TrnUserBasic
{
	public int userId;
	public string searchId;
	public string name;
	public string comment;
	
	public int stamina;
	public int staminaUpdateTime;
	public int staminaRecoveryTime;
	
	public int level;
	public int exp;
	public int gold;
	public int freeMoney;
	public int payMoney;
	public int parkCoin;
	public int ticket;
	
	
	public int stockExp;
	public int activeDeckNo;
	public int tutorialProgress;
	public int characterStorage;
	public int accessoryStorage;
	public int costumeStorage;
	
	public TrnUserBasic(JsonData jsonData)
	{
		userId = int.Parse (jsonData["userId"].ToString ());
		searchId = jsonData["searchId"].ToString ();
		// Only trailing spaces are stripped from name and comment; leading spaces are kept.
		name = jsonData["name"].ToString ().TrimEnd(' ');
		comment = jsonData["comment"].ToString ().TrimEnd(' ');
		
		stamina = int.Parse (jsonData["stamina"].ToString ());
		staminaUpdateTime = int.Parse (jsonData["staminaUpdateTime"].ToString ());
		staminaRecoveryTime = int.Parse (jsonData["staminaRecoveryTime"].ToString ());
		
		level = int.Parse (jsonData["level"].ToString ());
		exp = int.Parse (jsonData["exp"].ToString ());
		gold = int.Parse (jsonData["gold"].ToString ());
		freeMoney = int.Parse (jsonData["freeMoney"].ToString ());
		payMoney = int.Parse (jsonData["payMoney"].ToString ());
		parkCoin = int.Parse (jsonData["parkCoin"].ToString ());
		ticket = int.Parse (jsonData["ticket"].ToString ());
		
		stockExp = int.Parse (jsonData["stockExp"].ToString ());
		tutorialProgress = int.Parse(jsonData["tutorialProgress"].ToString());
		characterStorage = int.Parse(jsonData["characterStorage"].ToString());
		accessoryStorage = int.Parse(jsonData["accessoryStorage"].ToString());
		costumeStorage = int.Parse(jsonData["costumeStorage"].ToString());
	}
}
