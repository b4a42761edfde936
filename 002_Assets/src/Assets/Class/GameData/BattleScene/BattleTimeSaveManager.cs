/*
 * Keeps the best clear time for each map, area, quest and difficulty in a four-level dictionary
 * cache backed by PlayerPrefs. getTime creates any missing level and, on first access, reads the
 * stored value, using DEFAULT_TIME (-1) when nothing is saved. setTime ignores negative times and
 * writes only when there is no record yet or the new time is smaller.
 */
using UnityEngine;
using System.Collections.Generic;

// クエストクリアタイムセーブマネージャ
public static class BattleTimeSaveManager
{
	private const string QUEST_CLEAR_TIME_KEY = "ClearTime";
	public static int DEFAULT_TIME = -1;

	public static Dictionary<int, Dictionary<int, Dictionary<int, Dictionary<int, int>>>> questTime
	= new Dictionary<int, Dictionary<int, Dictionary<int, Dictionary<int, int>>>>();

	// クリアタイム取得
	public static int getTime(int mapId, int areaId, int questId, int difficulty)
	{
		if (!questTime.ContainsKey(mapId))
		{
			questTime[mapId] = new Dictionary<int, Dictionary<int, Dictionary<int, int>>>();
		}
		if (!questTime[mapId].ContainsKey(areaId))
		{
			questTime[mapId][areaId] = new Dictionary<int, Dictionary<int, int>>();
		}
		if (!(questTime[mapId][areaId].ContainsKey(questId)))
		{
			questTime[mapId][areaId][questId] = new Dictionary<int, int>();
		}
		if (!(questTime[mapId][areaId][questId].ContainsKey(difficulty)))
		{
			// The key joins the IDs with hyphens after the prefix. Map 1, area 2, quest 3 and
			// difficulty 0 give "ClearTime1-2-3-0".
			questTime[mapId][areaId][questId][difficulty] = PlayerPrefs.GetInt(getKey(mapId, areaId, questId, difficulty), DEFAULT_TIME);
		}
		return questTime[mapId][areaId][questId][difficulty];
	}

	// クリアタイムセーブ
	public static void setTime(int mapId, int areaId, int questId, int difficulty, int newTime)
	{
		if (0 > newTime)
		{
			// 不正な値
			return;
		}
		// Calling getTime first also creates every nested dictionary, so the indexed write below
		// cannot miss a key.
		var cTime = getTime(mapId, areaId, questId, difficulty);
		// Keeps the lowest time. With 90 stored, 75 is saved and 95 is ignored.
		if (DEFAULT_TIME == cTime || cTime > newTime)
		{
			PlayerPrefs.SetInt(getKey(mapId, areaId, questId, difficulty), newTime);
			questTime[mapId][areaId][questId][difficulty] = newTime;
		}
	}

	// ゲット用キー生成
	static string getKey(int mapId, int areaId, int questId, int difficulty)
	{
		return QUEST_CLEAR_TIME_KEY + mapId.ToString() + "-" + areaId.ToString() + "-" + questId.ToString() + "-" + difficulty.ToString();
	}
}
