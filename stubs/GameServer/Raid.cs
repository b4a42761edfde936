// Stand-in for the game's server, continued (the server is not rebuilt): the raids the player has found, each kept in the state
// under its own key ("userRaid", and a formidable enemy, a raid of detail type 2, "formidableRaid"; their quests in the master
// data) and named in requests by its raid_id. A raid battle starts with its boss's HP left and its result takes the damage off;
// at 0 HP the raid is over and its reward due, which is paid once. A share marks the raid shared (requestFlg).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		// The raids found (the formidable enemy once a quest finds it)
		IEnumerable<JsonObject> Raids => new[] { Player["userRaid"], Player["formidableRaid"] }.Where(r => r != null).Select(r => r.AsObject());

		// The raid a request names by raid_id (none for 0)
		JsonObject RaidOf(Dictionary<string, string> q) => Raids.FirstOrDefault(r => r["raidId"].ToString() == q.GetValueOrDefault("raid_id", "0"));

		// The raids as TrnRaidList reads them (the raid and, once found, the formidable enemy); each one's hour starts when it
		// is first shown.
		JsonArray RaidList()
		{
			JsonArray list = new JsonArray();
			foreach (JsonObject found in Raids) {
				if (Int(found["timeLimit"]) == 0) found["timeLimit"] = Now() + 3600;
				JsonObject raid = found.DeepClone().AsObject();
				raid.Remove("attack");
				raid.Remove("rewardList");
				list.Add(With(raid, ("discoveryUserId", User["userId"].DeepClone()), ("discoveryUserName", User["name"].DeepClone())));
			}
			return list;
		}

		// quest/start: the boss enters with the HP it has left
		void RaidStart(Dictionary<string, string> q, JsonObject quest)
		{
			JsonObject raid = RaidOf(q);
			if (raid == null) return;
			foreach (KeyValuePair<string, JsonNode> wave in quest["mstWave"].AsObject()) {
				foreach (JsonNode enemy in wave.Value["enemyList"].AsArray()) {
					if (Int(enemy["id"]) == Int(raid["bossMstEnemyId"])) enemy["hp"] = raid["currentHp"].DeepClone();
				}
			}
		}

		// quest/result: the damage the battle reports comes off the boss; every result carries the raids (a quest may find one)
		void RaidResult(Dictionary<string, string> q, JsonObject result)
		{
			JsonObject raid = RaidOf(q);
			if (raid != null && Int(raid["finishedFlg"]) == 0) {
				int damage = Math.Min(Int(raid["currentHp"]), int.Parse(q["damage"]));
				raid["currentHp"] = Int(raid["currentHp"]) - damage;
				JsonArray attack = (Obj(raid, "attack")[User["userId"].ToString()] ??= new JsonArray(0, 0)).AsArray();
				attack[0] = Int(attack[0]) + damage;
				attack[1] = Int(attack[1]) + 1;
				if (Int(raid["currentHp"]) == 0) {
					raid["finishedFlg"] = 1;
					raid["rewardStatus"] = 1;
				}
			}
			result["userRaidList"] = RaidList();
		}

		// quest/raid_info: the boss's HP and who fought it (the player)
		JsonObject RaidInfo(Dictionary<string, string> q)
		{
			JsonObject raid = RaidOf(q);
			JsonArray users = new JsonArray();
			if (raid["attack"][User["userId"].ToString()] is JsonNode attack) {
				JsonNode leader = Player["userCharacter"][((string)Player["userDeck"][User["activeDeckNo"].ToString()]["CharacterIdList"]).Split(',')[0]];
				users.Add(new JsonObject {
					["userId"] = User["userId"].DeepClone(), ["name"] = User["name"].DeepClone(), ["comment"] = User["comment"].DeepClone(), ["level"] = User["level"].DeepClone(),
					["characterMstId"] = leader["mstId"].ToString(), ["hpAll"] = leader["hp"].DeepClone(), ["attackAll"] = leader["attack"].DeepClone(),
					["totalDamage"] = attack[0].DeepClone(), ["attackCount"] = attack[1].DeepClone() });
			}
			return new JsonObject { ["raidInfo"] = new JsonObject { ["raidBossCurrentHp"] = raid["currentHp"].DeepClone(), ["raidUserList"] = users } };
		}

		// quest/get_raid_reward: the reward of the beaten raid (raid_id; 0 every one), once
		JsonObject RaidReward(Dictionary<string, string> q)
		{
			JsonObject got = new JsonObject { ["rewardList"] = new JsonArray(), ["receivedRaidList"] = new JsonArray() };
			string id = q.GetValueOrDefault("raid_id", "0");
			foreach (JsonObject raid in Raids.Where(r => Int(r["rewardStatus"]) == 1 && (id == "0" || r["raidId"].ToString() == id))) {
				raid["rewardStatus"] = 2;
				foreach (JsonNode reward in raid["rewardList"].AsArray()) {
					Give(got, Int(reward["type"]), Int(reward["typeValue"]), Int(reward["amount"]));
					got["rewardList"].AsArray().Add(With(reward.DeepClone().AsObject(), ("raidId", raid["raidId"].DeepClone())));
				}
				got["receivedRaidList"].AsArray().Add(new JsonObject { ["id"] = raid["raidId"].DeepClone() });
			}
			got["user"] = User.DeepClone();
			return new JsonObject { ["raidRewardGet"] = got };
		}
	}
}
