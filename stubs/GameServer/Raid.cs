// Stand-in for the game's server, continued (the server is not rebuilt): the raid the player has found, kept in the state
// as "userRaid" (its quest in the master data), and a formidable enemy (a raid of detail type 2, "formidableRaid"). A raid battle
// starts with the boss's HP left and its result takes the damage off; at 0 HP the raid is over and its reward due, which is
// paid once. A share marks the raid shared (requestFlg).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		JsonObject UserRaid { get { return Player["userRaid"].AsObject(); } }

		// The raids as TrnRaidList reads them (the raid and, once found, the formidable enemy); each one's hour starts when it
		// is first shown.
		JsonArray RaidList()
		{
			JsonArray list = new JsonArray();
			foreach (JsonNode found in new[] { UserRaid, Player["formidableRaid"] }) {
				if (found == null) continue;
				if (Int(found["timeLimit"]) == 0) found["timeLimit"] = Now() + 3600;
				JsonObject raid = found.DeepClone().AsObject();
				raid.Remove("attack");
				raid.Remove("rewardList");
				list.Add(With(raid, ("discoveryUserId", User["userId"].DeepClone()), ("discoveryUserName", User["name"].DeepClone())));
			}
			return list;
		}

		bool IsRaid(Dictionary<string, string> q)
		{
			return q.GetValueOrDefault("raid_id", "0") == UserRaid["raidId"].ToString();
		}

		// quest/start: the boss enters with the HP it has left
		void RaidStart(Dictionary<string, string> q, JsonObject quest)
		{
			if (!IsRaid(q)) return;
			foreach (KeyValuePair<string, JsonNode> wave in quest["mstWave"].AsObject()) {
				foreach (JsonNode enemy in wave.Value["enemyList"].AsArray()) {
					if (Int(enemy["id"]) == Int(UserRaid["bossMstEnemyId"])) enemy["hp"] = UserRaid["currentHp"].DeepClone();
				}
			}
		}

		// quest/result: the damage the battle reports comes off the boss; every result carries the raids (a quest may find one)
		void RaidResult(Dictionary<string, string> q, JsonObject result)
		{
			if (IsRaid(q) && Int(UserRaid["finishedFlg"]) == 0) {
				int damage = Math.Min(Int(UserRaid["currentHp"]), int.Parse(q["damage"]));
				UserRaid["currentHp"] = Int(UserRaid["currentHp"]) - damage;
				JsonArray attack = (Obj(UserRaid, "attack")[User["userId"].ToString()] ??= new JsonArray(0, 0)).AsArray();
				attack[0] = Int(attack[0]) + damage;
				attack[1] = Int(attack[1]) + 1;
				if (Int(UserRaid["currentHp"]) == 0) {
					UserRaid["finishedFlg"] = 1;
					UserRaid["rewardStatus"] = 1;
				}
			}
			result["userRaidList"] = RaidList();
		}

		// quest/raid_info: the boss's HP and who fought it (the player)
		JsonObject RaidInfo()
		{
			JsonArray users = new JsonArray();
			if (UserRaid["attack"][User["userId"].ToString()] is JsonNode attack) {
				JsonNode leader = Player["userCharacter"][((string)Player["userDeck"][User["activeDeckNo"].ToString()]["CharacterIdList"]).Split(',')[0]];
				users.Add(new JsonObject {
					["userId"] = User["userId"].DeepClone(), ["name"] = User["name"].DeepClone(), ["comment"] = User["comment"].DeepClone(), ["level"] = User["level"].DeepClone(),
					["characterMstId"] = leader["mstId"].ToString(), ["hpAll"] = leader["hp"].DeepClone(), ["attackAll"] = leader["attack"].DeepClone(),
					["totalDamage"] = attack[0].DeepClone(), ["attackCount"] = attack[1].DeepClone() });
			}
			return new JsonObject { ["raidInfo"] = new JsonObject { ["raidBossCurrentHp"] = UserRaid["currentHp"].DeepClone(), ["raidUserList"] = users } };
		}

		// quest/get_raid_reward: the reward of a beaten raid, once
		JsonObject RaidReward()
		{
			JsonObject got = new JsonObject { ["rewardList"] = new JsonArray(), ["receivedRaidList"] = new JsonArray() };
			if (Int(UserRaid["rewardStatus"]) == 1) {
				UserRaid["rewardStatus"] = 2;
				foreach (JsonNode reward in UserRaid["rewardList"].AsArray()) {
					Give(got, Int(reward["type"]), Int(reward["typeValue"]), Int(reward["amount"]));
					got["rewardList"].AsArray().Add(With(reward.DeepClone().AsObject(), ("raidId", UserRaid["raidId"].DeepClone())));
				}
				got["receivedRaidList"].AsArray().Add(new JsonObject { ["id"] = UserRaid["raidId"].DeepClone() });
			}
			got["user"] = User.DeepClone();
			return new JsonObject { ["raidRewardGet"] = got };
		}
	}
}
