// Stand-in for the game's server (the server is not rebuilt): the answer of each API path, in the JSON shape that
// WWWKit.WWWClient's callbacks and the data classes they build read, and the change each request makes to the
// player's state (its keys are the client's: user, userCharacter, userItem, userDeck, userMap, presentList, ...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using Soomla.Store;

namespace GameServer
{
	public partial class Server
	{
		// Item types (MstItem.itemType) kept as a field of the user rather than a count in userItem
		static readonly string[] UserField = { "", "gold", "freeMoney", "payMoney", "stockExp", "parkCoin", "ticket" };
		static readonly Random Dice = new Random();

		JsonObject User => Player["user"].AsObject();
		static int Int(JsonNode node) => node.GetValue<int>();
		static int Now() => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		static string[] Ids(string list) => list.Split(',', StringSplitOptions.RemoveEmptyEntries);
		JsonNode Mst(string table, object id) => (Master["start"][table] ?? Master["myPage"][table])[id.ToString()];
		JsonNode Copy(string key) => Player[key].DeepClone();
		void AddTo(string field, int amount) => User[field] = Int(User[field]) + amount;

		static JsonObject Obj(JsonObject parent, string key)
		{
			if (parent[key] == null) parent[key] = new JsonObject();
			return parent[key].AsObject();
		}

		static JsonObject With(JsonObject target, params (string, JsonNode)[] pairs)
		{
			foreach ((string key, JsonNode value) in pairs) target[key] = value;
			return target;
		}

		int NextId()
		{
			int id = Int(Player["nextId"]);
			Player["nextId"] = id + 1;
			return id;
		}

		// The kirakira (free first, then paid); false when there is not enough.
		bool PayMoney(int price)
		{
			int free = Int(User["freeMoney"]), paid = Int(User["payMoney"]);
			if (free + paid < price) return false;
			User["freeMoney"] = Math.Max(0, free - price);
			User["payMoney"] = paid - Math.Max(0, price - free);
			return true;
		}

		JsonObject NewCharacter(int mstId)
		{
			JsonNode mst = Mst("mstCharacter", mstId);
			int id = NextId();
			JsonObject chara = new JsonObject {
				["id"] = id, ["mstId"] = mstId, ["lv"] = 1, ["exp"] = 0, ["hp"] = Int(mst["hp"]), ["attack"] = Int(mst["attack"]),
				["limitBreakCount"] = 0, ["equipAccessoryId"] = 0, ["equipCostumeId"] = 0, ["friendshipDegree"] = 0, ["protectFlg"] = 0, ["newFlg"] = 1
			};
			Obj(Player, "userCharacter")[id.ToString()] = chara;
			Put("book", mstId.ToString());
			return chara;
		}

		// Gives one reward (type as GameSettings.ItemRewardType) and records what changed in the answer.
		void Give(JsonObject answer, int type, int value, int amount, int color = 0, int size = 0)
		{
			switch (type) {
			case 1:
				for (int i = 0; i < amount; i++) {
					JsonObject chara = NewCharacter(value);
					Obj(answer, "addUserCharacter")[chara["id"].ToString()] = chara.DeepClone();
				}
				break;
			case 2:
				AddTo("parkCoin", amount);
				break;
			case 3:
				int itemType = Int(Mst("mstItem", value)["itemType"]);
				if (itemType < UserField.Length) {
					AddTo(UserField[itemType], amount);
				} else {
					JsonObject item = Obj(Obj(Player, "userItem"), value.ToString());
					item["mstId"] = value;
					item["count"] = (item["count"] == null ? 0 : Int(item["count"])) + amount;
					Obj(answer, "userItem")[value.ToString()] = item.DeepClone();
				}
				break;
			case 4:
				int accessoryId = NextId();
				JsonObject accessory = new JsonObject { ["id"] = accessoryId, ["mstId"] = value, ["equipCharacterId"] = 0, ["getTimestamp"] = Now() };
				Player["userAccessory"][accessoryId.ToString()] = accessory;
				Obj(answer, "userAccessory")[accessoryId.ToString()] = accessory.DeepClone();
				break;
			case 6:
				int costumeId = NextId();
				JsonObject costume = new JsonObject { ["id"] = costumeId, ["mstId"] = value, ["size"] = size, ["color"] = color, ["equipCharacterId"] = 0, ["getTimestamp"] = Now() };
				Player["userCostume"][costumeId.ToString()] = costume;
				Obj(answer, "userCostume")[costumeId.ToString()] = costume.DeepClone();
				break;
			}
			answer["user"] = User.DeepClone();
		}

		// A reward (type as GameSettings.ItemRewardType) put in the present box, which keeps it by its own kinds
		// (PresentBoxManager.PresentItemType: 1 character, 5 japari coin, 6 item, 7 accessory, 9 costume).
		void AddPresent(string text, JsonNode reward)
		{
			int id = NextId();
			JsonNode present = reward.DeepClone();
			present["type"] = new[] { 0, 1, 5, 6, 7, 0, 9 }[Int(reward["type"])];
			Player["presentList"][id.ToString()] = new JsonObject {
				["id"] = id, ["text"] = text, ["receiveLimitData"] = "", ["rewardList"] = new JsonArray(present)
			};
		}

		// The current AP: it recovers one point per staminaRecoveryTime seconds up to the level's maximum.
		int Stamina()
		{
			int max = Int(Mst("mstLevel", User["level"])["maxStamina"]);
			int stamina = Int(User["stamina"]);
			if (stamina >= max) return stamina;
			return Math.Min(max, stamina + (Now() - Int(User["staminaUpdateTime"])) / Int(User["staminaRecoveryTime"]));
		}

		void SetStamina(int stamina)
		{
			User["stamina"] = stamina;
			User["staminaUpdateTime"] = Now();
		}

		// Player EXP: the level rises while the next level's total EXP is reached, and the AP is refilled.
		void AddExp(int exp)
		{
			AddTo("exp", exp);
			while (Mst("mstLevel", Int(User["level"]) + 1) is JsonNode next && Int(User["exp"]) >= Int(next["exp"])) {
				User["level"] = Int(User["level"]) + 1;
				SetStamina(Math.Max(Stamina(), Int(next["maxStamina"])));
			}
		}

		// A character's level from its EXP (mstLevelCharacter by rarity, up to the max level of its limit breaks) and its HP/attack
		// as the buildup screen works them out (CharacterBuildupControl.updateAfterLevel): between the ends of the level's stage, rounded up.
		void SetCharacterExp(JsonObject chara, int exp)
		{
			JsonNode mst = Mst("mstCharacter", chara["mstId"]);
			JsonArray levels = Mst("mstLevelCharacter", mst["rarity"])["characterLevelList"].AsArray();
			JsonArray stages = mst["limitBreakStatus"].AsArray();
			int breaks = Int(chara["limitBreakCount"]);
			int maxLevel = 0 < breaks ? Int(stages[breaks - 1]["limitBreakMaxLevel"]) : Int(mst["maxLevel"]);
			int lv = 1;
			while (lv < maxLevel && lv < levels.Count && exp >= Int(levels[lv]["exp"])) lv++;
			int[] from = { 1, Int(mst["hp"]), Int(mst["attack"]) }, to = { Int(mst["maxLevel"]), Int(mst["maxHp"]), Int(mst["maxAttack"]) };
			for (int i = 0; lv > to[0] && i < stages.Count; i++) {
				from = to;
				to = new[] { Int(stages[i]["limitBreakMaxLevel"]), Int(stages[i]["limitBreakMaxHp"]), Int(stages[i]["limitBreakMaxAttack"]) };
			}
			chara["exp"] = exp;
			chara["lv"] = lv;
			chara["hp"] = from[1] + (int)Math.Ceiling((double)(to[1] - from[1]) * (lv - from[0]) / Math.Max(1, to[0] - from[0]));
			chara["attack"] = from[2] + (int)Math.Ceiling((double)(to[2] - from[2]) * (lv - from[0]) / Math.Max(1, to[0] - from[0]));
		}

		// Lists of ids in the state: book (characters ever owned), missionGot, friendList, friendRequest, friendNotice
		bool Has(string list, object id) => Player[list].AsArray().Any(n => n.ToString() == id.ToString());

		void Put(string list, string id)
		{
			if (!Has(list, id)) Player[list].AsArray().Add(int.Parse(id));
		}

		void Drop(string list, string id) => Player[list].AsArray().Remove(Player[list].AsArray().FirstOrDefault(n => n.ToString() == id));

		// Other players as the friend lists carry them, keyed by userId
		JsonObject Friends(string list)
		{
			JsonObject friends = new JsonObject();
			foreach (JsonNode id in Player[list].AsArray()) friends[id.ToString()] = Others[id.ToString()].DeepClone();
			return friends;
		}

		// Pays with GOLD(1), kirakira(2), japari coin(3), ticket(4) or an item(5), as ShopData.payType; false when short.
		bool Pay(int payType, string itemId, int price)
		{
			if (payType == 2) return PayMoney(price);
			JsonNode holder = payType == 5 ? Player["userItem"][itemId] : User;
			string field = new[] { "", "gold", "", "parkCoin", "ticket", "count" }[payType];
			if (holder == null || Int(holder[field]) < price) return false;
			holder[field] = Int(holder[field]) - price;
			return true;
		}

		// A mission's status: 2 reward taken, 1 cleared (the player's level reached), 0 not yet
		int MissionStatus(JsonNode id, JsonNode level)
		{
			return Has("missionGot", id) ? 2 : Int(User["level"]) >= Int(level) ? 1 : 0;
		}

		JsonObject LevelMission(string id)
		{
			JsonObject mission = Master["levelMission"][id].DeepClone().AsObject();
			mission["id"] = int.Parse(id);
			mission["status"] = MissionStatus(id, mission["level"]);
			return mission;
		}

		// The level missions on show: not taken yet, each the first of its line or following one taken.
		IEnumerable<JsonObject> LevelMissions()
		{
			return Master["levelMission"].AsObject().Select(m => m.Key).Where(id => !Has("missionGot", id) && Master["start"]["mstLevelMission"].AsObject()
				.All(before => before.Value["nextMissionId"].ToString() != id || Has("missionGot", before.Key))).Select(LevelMission);
		}

		// The event mission: cleared (1) once all its children are taken, when its own reward waits.
		JsonObject EventMission()
		{
			JsonObject mission = Master["eventMission"].DeepClone().AsObject();
			foreach (KeyValuePair<string, JsonNode> child in mission["childrenMission"].AsObject()) child.Value["status"] = MissionStatus(child.Value["id"], child.Value["level"]);
			mission["status"] = Has("missionGot", mission["id"]) ? 2 : mission["childrenMission"].AsObject().All(c => Int(c.Value["status"]) == 2) ? 1 : 0;
			return mission;
		}

		// The box login bonus: boxOpened maps each opened box to the lineup entry it held; each entry fills allAmount boxes.
		int BoxesDrawn(int entry)
		{
			return Obj(Player, "boxOpened").Count(box => Int(box.Value) == entry);
		}

		List<int> BoxesLeft()
		{
			JsonArray lineup = Master["boxLogin"]["lineup"].AsArray();
			return Enumerable.Range(0, lineup.Count).SelectMany(i => Enumerable.Repeat(i, Int(lineup[i]["allAmount"]) - BoxesDrawn(i))).ToList();
		}

		// The lineup as BoxLoginBonus reads it: amount is how many of the entry were drawn, allAmount how many the box holds.
		JsonArray BoxLineup()
		{
			JsonArray lineup = Master["boxLogin"]["lineup"].DeepClone().AsArray();
			for (int i = 0; i < lineup.Count; i++) lineup[i]["amount"] = BoxesDrawn(i);
			return lineup;
		}

		Dictionary<string, Func<Dictionary<string, string>, JsonObject>> _api;
		Dictionary<string, Func<Dictionary<string, string>, JsonObject>> Api { get { return _api ??= Answers(); } }

		Dictionary<string, Func<Dictionary<string, string>, JsonObject>> Answers()
		{
			JsonObject Ok(string key, JsonNode body) => new JsonObject { [key] = body };
			JsonObject none = new JsonObject();
			bool NgWord(string text) => Master["ngWords"].AsArray().Any(word => text.Contains((string)word));	// the names and words the game refuses (error 2002)
			return new Dictionary<string, Func<Dictionary<string, string>, JsonObject>> {
			["inspection/check"] = q => Ok("getUrl", new JsonObject {
				["urlApp"] = Url, ["urlWebView"] = Url + "webview/", ["urlResource"] = Url + "pack", ["urlStore"] = Url + "webview/store",
				["reviewFlg"] = 0, ["friendInviteActive"] = 0, ["serialInputActive"] = 0, ["zipFlg"] = 1 }),
			// one pack per folder of resources/, unzipped by the client into the folder of that name
			["resource/get_mst"] = q => Ok("getMstResource", new JsonObject {
				["mstResource"] = new JsonArray(Directory.GetDirectories(Path.Combine(Dir, "resources")).Select(Path.GetFileName).Select(folder => (JsonNode)new JsonObject {
					["type"] = folder == "adv" ? 11 : 23, ["file"] = folder + "/" + folder + ".zip", ["ver"] = Master["resourceVersion"].DeepClone(), ["deleteFlg"] = 0 }).ToArray()) }),
			["regist/account"] = q => {
				if (NgWord(q["name"])) return NormalError(2002, "ng word");
				Player = Load("player.json");
				Player["uuid"] = Guid.NewGuid().ToString("N");
				Player["userAccessory"] = new JsonObject();	// a new account has no accessory yet: the tutorial's first battle gives one
				User["name"] = q["name"];
				return Ok("userRegister", new JsonObject { ["uuid"] = Player["uuid"].DeepClone() });
			},
			["home/login"] = q => {
				if (q["uuid"] != (string)Player["uuid"]) return Error(2001, "ユーザーが見つかりません");
				SetSession(q["uuid"]);
				JsonObject start = new JsonObject { ["commonData"] = Master["commonData"].DeepClone(), ["dataRevision"] = Master["revision"].DeepClone() };
				if (_dataRevision != Master["revision"].ToString()) {
					foreach (KeyValuePair<string, JsonNode> table in Master["start"].AsObject()) start[table.Key] = table.Value.DeepClone();
				}
				foreach (string key in new[] { "user", "userItem", "userCharacter", "userAccessory", "userCostume", "userBus", "userBusLevel" }) start[key] = Copy(key);
				return Ok("start", start);
			},
			["mypage/get"] = q => {
				JsonObject page = Master["myPage"].DeepClone().AsObject();
				string today = DateTime.Now.ToString("yyyy-MM-dd");
				if (Int(User["tutorialProgress"]) == 9999 && (string)Player["loginDay"] != today) {
					Player["loginDay"] = today;
					int count = Int(Player["loginCount"]) % Master["start"]["mstLogin"].AsObject().Count + 1;
					Player["loginCount"] = count;
					AddPresent("ログインボーナス", Mst("mstLogin", count)["rewardList"][0]);
					page["login"] = new JsonObject {
						["firstFlg"] = count == 1 ? 1 : 0, ["count"] = count, ["month"] = DateTime.Now.Month, ["countMax"] = Master["start"]["mstLogin"].AsObject().Count,
						["limitDate"] = DateTime.Now.AddDays(30).ToString("yyyy/MM/dd"), ["displayCharacterId"] = 10, ["serif"] = "きょうも来てくれたんだね！" };
					if (BoxesLeft().Count > 0) {
						page["boxLogin"] = new JsonObject { ["rewardList"] = BoxLineup(), ["mstSerif"] = Master["boxLogin"]["serif"].DeepClone(),
							["selectedIdList"] = string.Join(",", Obj(Player, "boxOpened").Select(box => box.Key)) };
					}
				}
				page["marquee"] = new JsonObject { ["text"] = Master["marquee"].DeepClone() };
				if (Int(User["tutorialProgress"]) == 9999 && (string)Player["specialDay"] != today) {
					Player["specialDay"] = today;
					page["specialBonus"] = Master["specialBonus"].DeepClone();
				}
				page["noticeInfo"] = new JsonObject {
					["newNoticeNum"] = 0, ["presentCount"] = Player["presentList"].AsObject().Count, ["missionClearCount"] = LevelMissions().Count(m => Int(m["status"]) == 1),
					["eventMissionClearCount"] = EventMission()["childrenMission"].AsObject().Count(c => Int(c.Value["status"]) == 1),
					["gachaInfo"] = new JsonObject { ["mstGacha"] = Master["mstGacha"].DeepClone() },
					["shopInfo"] = new JsonObject(), ["tabInfo"] = Master["noticeTab"].DeepClone() };	// the client reads tabInfo (notice versions) along with shopInfo
				page["friendInfo"] = new JsonObject { ["friendCount"] = Player["friendList"].AsArray().Count, ["friendRequestCount"] = Player["friendNotice"].AsArray().Count };
				foreach (string key in new[] { "user", "userDeck", "userMap", "userClearQuestDifficulty", "userClearCharacterStoryQuest", "userBusLevel" }) page[key] = Copy(key);
				page["userRaidList"] = RaidList();
				return Ok("getMyPage", page);
			},
			["tutorial/update"] = q => {
				User["tutorialProgress"] = int.Parse(q["tutorial_step"]);
				return Ok("tutorial", new JsonObject { ["userCharacter"] = Copy("userCharacter") });
			},
			["other/post_devicetoken"] = q => none,
			["other/set_option"] = q => {
				foreach (string push in new[] { "raid_push", "event_push", "trigger_push" }) Obj(Player, "option")[push] = int.Parse(q[push]);
				return none;
			},
			["mypage/set_profile"] = q => {
				if (NgWord(q["name"]) || NgWord(q["comment"])) return NormalError(2002, "ng word");
				User["name"] = q["name"];
				User["comment"] = q["comment"];
				return none;
			},
			["character/regist_deck"] = q => {
				string[] decks = q["deck_list"].Split('|');
				for (int i = 0; i < decks.Length; i++) Player["userDeck"][(i + 1).ToString()] = new JsonObject { ["CharacterIdList"] = decks[i] };
				User["activeDeckNo"] = int.Parse(q["active"]);
				return Ok("registDeck", new JsonObject());
			},
			["quest/start"] = q => {
				JsonObject quest = Master["quest"][q["quest_id"]].DeepClone().AsObject();
				RaidStart(q, quest);
				// a character's story quest (character_id) costs its own AP, a map quest the AP of its difficulty
				string[] staminas = q["character_id"] != "0" ? new[] { Master["start"]["mstCharacterStoryQuest"][q["character_id"]][q["quest_id"]]["stamina"].ToString() }
					: ((string)Master["myPage"]["mstQuest"][q["map_id"]][q["area_id"]][q["quest_id"]]["stamina"]).Split(',');
				int ap = int.Parse(staminas[Math.Min(staminas.Length, Math.Max(1, int.Parse(q["difficulty"]))) - 1]);
				if (Stamina() < ap) return NormalError(3001, "AP(スタミナ)が足りません");
				SetStamina(Stamina() - ap);
				JsonArray deck = new JsonArray();
				string[] keys = { "attribute", "cost", "sameAttackCount", "knockBack", "weight", "attackSpeed", "moveSpeed", "reach", "attackRange", "skillChargeSpeed" };
				// every slot of the deck; an empty one is master id 0 with values 0 (the battle hides its icon)
				JsonObject empty = new JsonObject(keys.Append("mstId").Append("hp").Append("attack").Append("mstSkillId").Select(k => KeyValuePair.Create(k, (JsonNode)0)));
				foreach (string id in ((string)Player["userDeck"][q["pt_no"]]["CharacterIdList"]).Split(',')) {
					JsonNode chara = Player["userCharacter"][id] ?? empty, mst = Mst("mstCharacter", chara["mstId"]) ?? empty;
					JsonObject member = new JsonObject { ["id"] = id.Length == 0 ? 0 : int.Parse(id), ["mstId"] = chara["mstId"].DeepClone(), ["hp"] = chara["hp"].DeepClone(),
						["attack"] = chara["attack"].DeepClone(), ["skillId"] = mst["mstSkillId"].DeepClone() };
					foreach (string key in keys) {
						member[key] = mst[key].DeepClone();
					}
					deck.Add(member);
				}
				JsonArray supporters = new JsonArray();
				if (q.TryGetValue("supporter_id", out string supporter) && Others[supporter] is JsonNode other) {
					supporters.Add(new JsonObject { ["userCharacter"] = other["userCharacter"].DeepClone() });
				}
				string token = Guid.NewGuid().ToString("N");
				Player["questToken"] = token;
				return Ok("startQuest", new JsonObject {
					["questInfo"] = new JsonObject { ["token"] = token }, ["mstQuest"] = quest, ["deckInfo"] = deck, ["supporterInfo"] = supporters,
					["initKp"] = Master["initKp"].DeepClone(), ["supporterJoinTime"] = Master["supporterJoinTime"].DeepClone() });
			},
			["quest/result"] = q => {
				if (q["token"] != (string)Player["questToken"]) return NormalError(3002, "クエスト情報が見つかりません");
				Player["questToken"] = "";
				JsonObject result = new JsonObject();
				RaidResult(q, result);
				if (q["quest_result"] == "1") {
					JsonNode quest = Master["quest"][q["quest_id"]];
					AddExp(Int(quest["playerExp"]));
					AddTo("parkCoin", Int(quest["parkCoin"]));
					// the enemies' drops were fixed at the start (the client counts them); "drop" would add more
					foreach (KeyValuePair<string, JsonNode> wave in quest["mstWave"].AsObject()) {
						foreach (JsonNode enemy in wave.Value["enemyList"].AsArray()) {
							AddTo("gold", Int(enemy["gold"]));
							AddTo("stockExp", Int(enemy["exp"]));
							foreach (JsonNode drop in enemy["drop"].AsArray()) {
								Give(result, Int(drop["type"]), Int(drop["typeValue"]), Int(drop["amount"]), Int(drop["color"]), Int(drop["size"]));
							}
						}
					}
					if (q["character_id"] != "0") {
						JsonObject cleared = Obj(Obj(Player, "userClearCharacterStoryQuest"), q["character_id"]);
						cleared[q["quest_id"]] = new JsonObject { ["clearCount"] = (cleared[q["quest_id"]] == null ? 0 : Int(cleared[q["quest_id"]]["clearCount"])) + 1 };
						result["userClearCharacterStoryQuest"] = new JsonObject { [q["character_id"]] = new JsonObject { [q["quest_id"]] = cleared[q["quest_id"]].DeepClone() } };
						return Ok("resultQuest", With(result, ("userData", User.DeepClone()), ("userLevelUpInfo", User.DeepClone())));
					}
					// clearing a map quest records its difficulty and opens the quests it leads to
					string[] map = { q["map_id"], q["area_id"], q["quest_id"] };
					JsonObject clear = Obj(Obj(Obj(Player, "userClearQuestDifficulty"), map[0]), map[1]);
					string list = (string)clear[map[2]]?["difficultyList"];
					clear[map[2]] = new JsonObject { ["difficultyList"] = string.IsNullOrEmpty(list) ? q["difficulty"] : list + "," + q["difficulty"] };
					result["userClearQuestDifficulty"] = new JsonObject { [map[0]] = new JsonObject { [map[1]] = new JsonObject { [map[2]] = new JsonObject { ["difficulty"] = int.Parse(q["difficulty"]) } } } };
					string nextIds = (string)Master["myPage"]["mstQuest"][map[0]][map[1]][map[2]]["nextIds"];
					bool opened = false;
					foreach (string next in Ids(nextIds)) {
						string[] n = next.Split('-');
						JsonObject userMap = Obj(Obj(Player, "userMap"), n[0]);
						userMap["id"] = int.Parse(n[0]);
						JsonObject area = Obj(Obj(userMap, "areaInfo"), n[1]);
						area["id"] = int.Parse(n[1]);
						string released = (string)area["releaseIds"] ?? "";
						if (released.Split(',').Contains(n[2])) continue;
						area["releaseIds"] = released.Length == 0 ? n[2] : released + "," + n[2];
						opened = true;
					}
					// only a quest newly opened is sent (the client then reads the map of the quest it played)
					if (opened) result["userMap"] = Copy("userMap");
				}
				result["userData"] = User.DeepClone();
				result["userLevelUpInfo"] = User.DeepClone();
				return Ok("resultQuest", result);
			},
			["quest/select_friend_list"] = q => {
				JsonArray friends = new JsonArray(), others = new JsonArray();
				foreach (KeyValuePair<string, JsonNode> other in Others) {
					(Has("friendList", other.Key) ? friends : others).Add(other.Value.DeepClone());
				}
				return Ok("getSelectFriendList", new JsonObject { ["SelectFriendList"] = friends, ["SelectFriendListNora"] = others });
			},
			["quest/levelup_reset"] = q => {
				Player["userClearQuestDifficulty"][q["map_id"]]?.AsObject().Remove(q["area_id"]);
				return Ok("levelupReset", new JsonObject { ["userMap"] = Copy("userMap"), ["userClearQuestDifficulty"] = Copy("userClearQuestDifficulty") });
			},
			["quest/raid_list"] = q => Ok("raidList", new JsonObject { ["userRaidList"] = RaidList() }),
			["quest/raid_info"] = RaidInfo,
			["quest/get_raid_reward"] = RaidReward,
			["quest/share"] = q => {
				RaidOf(q)["requestFlg"] = 1;
				return none;
			},
			// AP recovery: an item of type 12 gives its itemTypeValue, 10 the level's maximum; the kirakira (items 2 and 3) are paid for it
			["item/item_use"] = q => {
				JsonNode mst = Mst("mstItem", q["item_id"]);
				int count = int.Parse(q["count"]), itemType = Int(mst["itemType"]), max = Int(Mst("mstLevel", User["level"])["maxStamina"]);
				JsonObject item = Player["userItem"][q["item_id"]]?.AsObject();
				bool paid = itemType <= 3 ? PayMoney(Int(Master["apRecoveryMoney"]) * count) : item != null && Int(item["count"]) >= count;
				if (!paid) return NormalError(4001, "アイテムが足りません");
				if (itemType > 3) item["count"] = Int(item["count"]) - count;
				SetStamina(Stamina() + (itemType == 12 ? Int(mst["itemTypeValue"]) : max) * count);
				JsonObject used = new JsonObject { ["user"] = User.DeepClone() };
				if (item != null) used["userItem"] = item.DeepClone();
				return Ok("itemUse", used);
			},
			["item/money_use"] = q => {
				if (!PayMoney(int.Parse(q["count"]))) return NormalError(4002, "キラキラが足りません");
				return Ok("moneyUse", new JsonObject { ["freeCount"] = User["freeMoney"].DeepClone(), ["payCount"] = User["payMoney"].DeepClone() });
			},
			["character/buildup"] = q => {
				JsonObject chara = Player["userCharacter"][q["base_character_id"]].AsObject();
				int use = int.Parse(q["use_stock_exp"]);
				if (Int(User["stockExp"]) < use) return NormalError(5001, "ストック経験値が足りません");
				AddTo("stockExp", -use);
				SetCharacterExp(chara, Int(chara["exp"]) + use);
				return Ok("characterBuildup", new JsonObject { ["buildupUserCharacter"] = chara.DeepClone(), ["user"] = User.DeepClone() });
			},
			["character/sale"] = q => {
				JsonArray released = new JsonArray();
				foreach (string id in Ids(q["character_ids"])) {
					JsonNode chara = Player["userCharacter"][id];
					AddTo("stockExp", Int(Mst("mstCharacterRarity", Mst("mstCharacter", chara["mstId"])["rarity"])["salePrice"]));
					foreach (string kind in new[] { "userAccessory", "userCostume" }) {
						foreach (KeyValuePair<string, JsonNode> equip in Player[kind].AsObject()) {
							if (Int(equip.Value["equipCharacterId"]) == int.Parse(id)) equip.Value["equipCharacterId"] = 0;
						}
					}
					released.Add(new JsonObject { ["characterId"] = int.Parse(id) });
					Player["userCharacter"].AsObject().Remove(id);
				}
				return Ok("characterSale", new JsonObject { ["userData"] = User.DeepClone(), ["releaseAccessoryList"] = released, ["releaseCostumeList"] = released.DeepClone() });
			},
			["character/protect"] = q => {
				Player["userCharacter"][q["character_id"]]["protectFlg"] = int.Parse(q["protect"]);
				return Ok("characterProtect", new JsonObject());
			},
			["character/limit_break"] = q => {
				// as LimitBreakControl shows it: one crystal (item type 7, 13 for event friends) of the friend's rarity and 100 gold per level of the new cap
				JsonObject chara = Player["userCharacter"][q["character_id"]].AsObject();
				JsonNode mst = Mst("mstCharacter", chara["mstId"]);
				int count = Int(chara["limitBreakCount"]);
				if (count >= Int(Mst("mstCharacterRarity", mst["rarity"])["maxLimitBreakCount"])) return NormalError(5002, "これ以上野生解放できません");
				int gold = Int(mst["limitBreakStatus"][count]["limitBreakMaxLevel"]) * 100;
				JsonNode crystal = Player["userItem"].AsObject().Select(i => i.Value).FirstOrDefault(i => Int(i["count"]) > 0
					&& Int(Mst("mstItem", i["mstId"])["itemType"]) == (Int(mst["eventLimitBreakFlag"]) == 1 ? 13 : 7) && Int(Mst("mstItem", i["mstId"])["itemTypeValue"]) == Int(mst["rarity"]));
				if (crystal == null || Int(User["gold"]) < gold) return NormalError(5003, "野生解放に必要なアイテムかゴールドが足りません");
				crystal["count"] = Int(crystal["count"]) - 1;
				AddTo("gold", -gold);
				chara["limitBreakCount"] = count + 1;
				return Ok("characterLimitbreak", new JsonObject { ["limitBreakCount"] = chara["limitBreakCount"].DeepClone(), ["user"] = User.DeepClone(), ["userItem"] = crystal.DeepClone() });
			},
			// base_character_id: the user's character (KemolutionManager.getCharacterId); its evolutionItemList is paid from the user
			// (gold and the like) or userItem.
			["character/evolution"] = q => {
				JsonObject chara = Player["userCharacter"][q["base_character_id"]].AsObject();
				JsonNode mst = Mst("mstCharacter", chara["mstId"]);
				List<(JsonNode holder, string field, int count)> pay = new List<(JsonNode, string, int)>();
				foreach (JsonNode need in mst["evolutionItemList"].AsArray()) {
					int type = Int(Mst("mstItem", need["id"])["itemType"]);
					JsonNode holder = type < UserField.Length ? User : Player["userItem"][need["id"].ToString()];
					string field = type < UserField.Length ? UserField[type] : "count";
					if (holder == null || Int(holder[field]) < Int(need["count"])) return NormalError(5005, "けもリューションに必要なアイテムが足りません");
					pay.Add((holder, field, Int(need["count"])));
				}
				foreach ((JsonNode holder, string field, int count) in pay) holder[field] = Int(holder[field]) - count;
				chara["mstId"] = mst["evolutionCharacterId"].DeepClone();
				return none;
			},
			["character/equip_accessory"] = q => Equip(q["character_id"], q["accessory_id"], "userAccessory", "equipAccessoryId", "characterAccessory"),
			["character/equip_costume"] = q => Equip(q["character_id"], q["costume_id"], "userCostume", "equipCostumeId", "characterCostume"),
			["accessory/sale"] = q => Ok("accessorySale", new JsonObject { ["userData"] = Sell(Ids(q["accessory_ids"]), "userAccessory", "mstAccessory", "equipAccessoryId") }),
			["costume/sale"] = q => Ok("costumeSale", new JsonObject {
				["userData"] = Sell(Ids(q["costume_ids"]), "userCostume", "mstCostume", "equipCostumeId"), ["userCostumeIdList"] = Copy("userCostume") }),
			["bus/buildup"] = q => {
				int level = int.Parse(q["level"]);
				JsonArray levels = Mst("mstBusLevel", q["parts_type"])["busLevelList"].AsArray();
				JsonObject parts = Player["userBusLevel"][q["parts_type"]].AsObject();
				int cost = Int(levels[level]["gold"]) - Int(levels[Int(parts["level"])]["gold"]);
				if (Int(User["gold"]) < cost) return NormalError(6001, "ゴールドが足りません");
				AddTo("gold", -cost);
				parts["level"] = level;
				return Ok("busBuildup", new JsonObject { ["userBus"] = new JsonObject { [q["parts_type"]] = parts.DeepClone() }, ["user"] = User.DeepClone() });
			},
			["bus/exterior_change"] = q => {
				JsonArray buses = new JsonArray();
				foreach (KeyValuePair<string, JsonNode> bus in Player["userBus"].AsObject()) {
					bus.Value["exteriorFlg"] = bus.Key == q["bus_id"] ? 1 : 0;
					buses.Add(bus.Value.DeepClone());
				}
				return Ok("busExteriorChange", new JsonObject { ["userBus"] = buses });
			},
			["friend/friend_list"] = q => Ok("getFriendList", new JsonObject {
				["friendList"] = Friends("friendList"), ["friendRequest"] = Friends("friendRequest"), ["friendNotice"] = Friends("friendNotice") }),
			["friend/apply"] = q => {
				if (Player["friendList"].AsArray().Count >= Int(Master["commonData"]["maxFriendCount"])) return NormalError(7001, "フレンドがいっぱいです");
				if (!Has("friendList", q["user_id"])) Put("friendRequest", q["user_id"]);
				Others[q["user_id"]]["timestamp"] = Now();
				return none;
			},
			["friend/cancel"] = q => {
				Drop("friendRequest", q["user_id"]);
				return Ok("deleteRequestFriend", new JsonObject { ["friendRequest"] = new JsonObject { ["0"] = new JsonObject { ["userId"] = int.Parse(q["user_id"]) } } });
			},
			["friend/approve"] = q => {
				if (Player["friendList"].AsArray().Count >= Int(Master["commonData"]["maxFriendCount"])) return NormalError(7001, "フレンドがいっぱいです");
				Drop("friendNotice", q["user_id"]);
				Put("friendList", q["user_id"]);
				return Ok("okNoticeFriend", new JsonObject { ["friendList"] = new JsonObject { [q["user_id"]] = Others[q["user_id"]].DeepClone() } });
			},
			["friend/reject"] = q => {
				Drop("friendNotice", q["user_id"]);
				return Ok("ngNoticeFriend", new JsonObject { ["friendNotice"] = new JsonObject { [q["user_id"]] = Others[q["user_id"]].DeepClone() } });
			},
			["friend/remove"] = q => {
				Drop("friendList", q["user_id"]);
				return none;
			},
			["friend/search_user"] = q => {
				JsonObject found = new JsonObject();
				foreach (KeyValuePair<string, JsonNode> other in Others) {
					if ((string)other.Value["searchId"] == q["user"]) found[other.Key] = other.Value.DeepClone();
				}
				if (found.Count == 0) return NormalError(7002, "ユーザーが見つかりませんでした");
				return Ok("searchFriend", new JsonObject { ["searchFriendList"] = found });
			},
			["gacha/index"] = q => {
				JsonObject gachas = Master["mstGacha"].DeepClone().AsObject();
				foreach (KeyValuePair<string, JsonNode> gacha in gachas) if ((string)gacha.Value["url"] != "") gacha.Value["url"] = Url + (string)gacha.Value["url"];
				return Ok("gachaInfo", new JsonObject { ["mstGacha"] = gachas });
			},
			["gacha/run"] = q => {
				// type 1 once, 2 series; paid with the kirakira (point type 1), gold (2), tickets (3) or an item (4)
				JsonNode gacha = Master["mstGacha"][q["gacha_id"]];
				string kind = q["type"] == "2" ? "series" : "once";
				int count = kind == "series" ? Int(gacha["seriesCount"]) : 1;
				if (Player["userCharacter"].AsObject().Count + count > Int(User["characterStorage"])) return NormalError(8001, "フレンズがいっぱいです");
				if (!Pay(new[] { 0, 2, 1, 4, 5 }[Int(gacha[kind + "PointType"])], gacha[kind + "PointItemId"].ToString(), Int(gacha[kind + "Point"]))) {
					return NormalError(8002, "スカウトに必要なものが不足しています");
				}
				// a friend already owned is wild released instead (limitBreakIds); past the rarity's limit it turns into stock EXP and
				// japari coins (limitBreakOverIds "mstId-times"); an event scout (type 4) sends what it draws to the present box
				JsonArray lineup = Master["gachaLineup"][q["gacha_id"]].AsArray();
				JsonArray rewards = new JsonArray(), stages = new JsonArray(), updated = new JsonArray();
				JsonObject charas = new JsonObject();
				List<int> breaks = new List<int>(), over = new List<int>();
				for (int i = 0; i < count; i++) {
					int mstId = Int(lineup[Dice.Next(lineup.Count)]);
					rewards.Add(new JsonObject { ["type"] = 1, ["typeValue"] = mstId, ["amount"] = 1, ["newFlg"] = Has("book", mstId) ? 0 : 1 });
					JsonNode owned = Player["userCharacter"].AsObject().Select(c => c.Value).FirstOrDefault(c => Int(c["mstId"]) == mstId);
					JsonNode mst = Mst("mstCharacter", mstId), rarity = Mst("mstCharacterRarity", mst["rarity"]);
					if (Int(gacha["type"]) == 4) {
						AddPresent((string)gacha["name"], new JsonObject { ["type"] = 1, ["typeValue"] = mstId, ["amount"] = 1, ["color"] = 0, ["size"] = 0 });
						stages.Add(0);
						continue;
					} else if (owned == null) {
						owned = NewCharacter(mstId);
					} else if (Int(owned["limitBreakCount"]) < Int(rarity["maxLimitBreakCount"])) {
						owned["limitBreakCount"] = Int(owned["limitBreakCount"]) + 1;
						if (!breaks.Contains(mstId)) breaks.Add(mstId);
					} else {
						over.Add(mstId);
						AddTo("stockExp", Int(rarity["stockExp"]));
						AddTo("parkCoin", (int)Math.Ceiling(mst["maxLimitBreakReducePercent"].GetValue<double>() * Int(rarity["maxLimitBreakReduceCoin"]) / 100));
						stages.Add(owned["limitBreakCount"].DeepClone());
						continue;
					}
					stages.Add(owned["limitBreakCount"].DeepClone());
					if (!updated.Any(u => Int(u) == mstId)) updated.Add(mstId);
					charas[owned["id"].ToString()] = owned.DeepClone();
				}
				JsonNode payItem = Player["userItem"][gacha[kind + "PointItemId"].ToString()];
				return Ok("gachaExec", new JsonObject {
					["rewardList"] = rewards, ["limitBreakList"] = stages, ["limitBreakIds"] = string.Join(",", breaks),
					["limitBreakOverIds"] = string.Join(",", over.Distinct().Select(id => id + "-" + over.Count(o => o == id))), ["updateMstIdList"] = updated,
					["bonusMessage"] = "", ["user"] = User.DeepClone(), ["userCharacter"] = charas,
					["userItem"] = payItem == null ? new JsonObject() : new JsonObject { [gacha[kind + "PointItemId"].ToString()] = payItem.DeepClone() } });
			},
			["other/get_album"] = q => {
				JsonObject book = new JsonObject();
				foreach (JsonNode mstId in Player["book"].AsArray()) book[mstId.ToString()] = 1;
				return Ok("getBook", new JsonObject { ["userCharacterBook"] = book });
			},
			["group/group_list"] = q => {
				JsonObject albums = new JsonObject();
				foreach (KeyValuePair<string, JsonNode> group in Master["start"]["mstGroup"].AsObject()) {
					IEnumerable<string> members = ((string)group.Value["members"]).Split(',').Where(m => Has("book", m));
					albums[group.Key] = new JsonObject { ["characterIds"] = string.Join(",", members) };
				}
				return Ok("getGroupList", new JsonObject { ["albumList"] = albums });
			},
			["shop/lineup_list"] = q => {
				JsonObject lineup = Master["shopLineup"].DeepClone().AsObject();
				foreach (JsonNode goods in lineup["exchangeShopList"].AsArray()) {
					if (Int(goods["itemType"]) == 1) goods["haveCount"] = Player["userItem"][goods["id"].ToString()]?["count"]?.DeepClone() ?? 0;
				}
				return Ok("getLineupList", lineup);
			},
			["shop/product_list"] = q => {
				JsonObject products = Master["productList"].DeepClone().AsObject();
				foreach (KeyValuePair<string, JsonNode> item in products["saleItem"].AsObject()) item.Value["alreadyBuy"] = Has("boughtItem", item.Value["id"]) ? 1 : 0;
				return Ok("getProductList", products);
			},
			// item_type as ShopData.ItemType (1 item, 2 accessory, 3 costume, 6 character, 7 ticket), item_id the thing's master id
			["shop/buy_item"] = q => {
				int itemType = int.Parse(q["item_type"]);
				JsonNode goods = Master["shopLineup"][itemType == 2 ? "accessoryShopList" : itemType == 3 ? "costumeShopList" : "exchangeShopList"]
					.AsArray().First(g => g["id"].ToString() == q["item_id"]);
				string payItem = q.GetValueOrDefault("pay_item_id", "0");
				if (!Pay(int.Parse(q["pay_type"]), payItem, Int(goods["price"]))) return NormalError(9001, "お支払いに必要なものが足りません");
				JsonObject bought = new JsonObject();
				Give(bought, new[] { 0, 3, 4, 6, 3, 0, 1, 3 }[itemType], itemType == 7 ? 6 : int.Parse(q["item_id"]), Int(goods["amount"] ?? 1),
					int.Parse(q.GetValueOrDefault("color", "0")), int.Parse(q.GetValueOrDefault("size", "0")));
				if (Player["userItem"][payItem] != null) Obj(bought, "userItem")[payItem] = Player["userItem"][payItem].DeepClone();
				return Ok("buyItem", bought);
			},
			["shop/box_extension"] = q => {
				JsonNode extension = Master["shopLineup"][q["type"] == "1" ? "saleCharacterExtension" : "saleAccessoryExtension"];
				if (!PayMoney(Int(extension["money"]))) return NormalError(9002, "キラキラが足りません");
				string limit = q["type"] == "1" ? "characterStorage" : "accessoryStorage";
				AddTo(limit, Int(extension["amount"]));
				return Ok("buyExtension", new JsonObject { ["user"] = With(User.DeepClone().AsObject(),
					("characterLimit", User["characterStorage"].DeepClone()), ("accessoryLimit", User["accessoryStorage"].DeepClone()), ("costumeLimit", User["costumeStorage"].DeepClone())) });
			},
			["shop/buy_money"] = BuyMoney,
			["shop/buy_money_gp"] = BuyMoney,
			["presentbox/present_list"] = q => Ok("getPresentList", new JsonObject { ["presentList"] = Copy("presentList"), ["overflow"] = 0 }),
			["presentbox/get"] = q => {
				JsonObject got = new JsonObject { ["deletePresentList"] = new JsonArray() };
				foreach (string id in Ids(q["get_id_list"])) {
					JsonNode present = Player["presentList"][id];
					if (present == null) continue;	// taken already
					if (Player["userCharacter"].AsObject().Count >= Int(User["characterStorage"]) && present["rewardList"].AsArray()
						.Any(r => Int(r["type"]) == 1 && !Player["userCharacter"].AsObject().Any(c => Int(c.Value["mstId"]) == Int(r["typeValue"])))) {
						got["overflowMessage"] = "フレンズがいっぱいのため受け取れないプレゼントがあります";
						continue;
					}
					// the present box's kinds as Give takes them: gold, kirakira and stock EXP are the items 1, 2 and 4
					foreach (JsonNode reward in present["rewardList"].AsArray()) {
						int type = Int(reward["type"]), value = Int(reward["typeValue"]), amount = Int(reward["amount"]);
						// a character already in the party is wild-released instead, up to its last stage; past it, stock EXP and japari coins come back
						JsonNode owned = type == 1 ? Player["userCharacter"].AsObject().Select(c => c.Value).FirstOrDefault(c => Int(c["mstId"]) == value) : null;
						if (owned != null) {
							JsonNode mst = Mst("mstCharacter", value), rarity = Mst("mstCharacterRarity", mst["rarity"]);
							int up = Math.Min(amount, mst["limitBreakStatus"].AsArray().Count - Int(owned["limitBreakCount"]));
							owned["limitBreakCount"] = Int(owned["limitBreakCount"]) + up;
							AddTo("stockExp", (amount - up) * Int(rarity["stockExp"]));
							AddTo("parkCoin", (amount - up) * (int)Math.Ceiling(mst["maxLimitBreakReducePercent"].GetValue<double>() * Int(rarity["maxLimitBreakReduceCoin"]) / 100));
							Obj(got, "changeUserCharacter")[owned["id"].ToString()] = owned.DeepClone();
							continue;
						}
						Give(got, new[] { 0, 1, 3, 3, 3, 2, 3, 4, 0, 6 }[type], 2 <= type && type <= 4 ? new[] { 0, 0, 1, 2, 4 }[type] : value,
							amount, Int(reward["color"]), Int(reward["size"]));
					}
					got["deletePresentList"].AsArray().Add(new JsonObject { ["id"] = int.Parse(id) });
					Player["presentList"].AsObject().Remove(id);
				}
				got["user"] = User.DeepClone();
				return Ok("getPresent", got);
			},
			["mission/show_event_progress"] = q => Ok("showProgress", EventMission()),
			["mission/show_level_progress"] = q => {
				JsonArray list = new JsonArray(LevelMissions().ToArray());
				int done = Master["levelMission"].AsObject().Count(m => Has("missionGot", m.Key));
				return Ok("showProgress", new JsonObject { ["missionList"] = list, ["completionRate"] = done * 100 / Master["levelMission"].AsObject().Count });
			},
			// type 1 a level mission, 2 a child of the event mission or the event mission itself; each reward is paid once, when cleared
			["mission/get"] = q => {
				JsonObject reward = new JsonObject { ["rewardItemName"] = "" }, ev = EventMission();
				foreach (string id in Ids(q["mission_id"])) {
					JsonNode mission = q["type"] == "1" ? LevelMission(id) : id == ev["id"].ToString() ? ev
						: ev["childrenMission"].AsObject().Select(c => c.Value).FirstOrDefault(c => c["id"].ToString() == id);
					if (mission == null || Int(mission["status"]) != 1) continue;
					Put("missionGot", id);
					JsonNode name = mission["reward"] ?? mission["rewardItemName"];
					AddPresent((string)name, mission["present"]);
					reward["rewardItemName"] = name.DeepClone();
					string next = q["type"] == "1" ? Mst("mstLevelMission", id)["nextMissionId"].ToString() : "0";
					if (next != "0") reward["nextMission"] = LevelMission(next);
				}
				if ((string)reward["rewardItemName"] == "") return NormalError(11001, "受け取れる報酬がありません");
				return Ok("getMissionReward", reward);
			},
			["story/show_progress"] = q => {
				JsonObject progress = new JsonObject();
				foreach (KeyValuePair<string, JsonNode> map in Player["userClearQuestDifficulty"].AsObject()) {
					foreach (KeyValuePair<string, JsonNode> area in map.Value.AsObject()) {
						foreach (KeyValuePair<string, JsonNode> quest in area.Value.AsObject()) {
							JsonObject story = Master["story"][quest.Key]?.DeepClone().AsObject();
							if (story == null) continue;
							JsonNode mst = Master["myPage"]["mstQuest"][map.Key][area.Key][quest.Key], data = Master["quest"][quest.Key];
							int clears = ((string)quest.Value["difficultyList"]).Split(',').Length;
							With(story, ("id", int.Parse(quest.Key)), ("type", mst["type"].DeepClone()), ("name", mst["name"].DeepClone()), ("eventId", mst["storyEventId"].DeepClone()),
								("startAdvId", data["startAdvId"].DeepClone()), ("endAdvId", data["endAdvId"].DeepClone()));
							foreach (string difficulty in new[] { "easy", "normal", "hard", "veryhard", "nightmare" }) {
								story[difficulty + "EntryCount"] = difficulty == "normal" ? clears : 0;
								story[difficulty + "ClearCount"] = difficulty == "normal" ? clears : 0;
							}
							Obj(Obj(progress, map.Key), area.Key)[quest.Key] = story;
						}
					}
				}
				JsonObject characters = new JsonObject();
				foreach (KeyValuePair<string, JsonNode> chara in Player["userClearCharacterStoryQuest"].AsObject()) {
					foreach (KeyValuePair<string, JsonNode> quest in chara.Value.AsObject()) {
						JsonNode mst = Master["start"]["mstCharacterStoryQuest"][chara.Key][quest.Key];
						Obj(characters, chara.Key)[quest.Key] = new JsonObject {
							["id"] = int.Parse(quest.Key), ["entryCount"] = quest.Value["clearCount"].DeepClone(), ["clearCount"] = quest.Value["clearCount"].DeepClone(),
							["chapterSubtitle"] = mst["chapterSubtitle"].DeepClone(), ["episodeSubtitle"] = mst["episodeSubtitle"].DeepClone() };
					}
				}
				return Ok("storyShowProgress", new JsonObject { ["questProgress"] = progress, ["characterQuestProgress"] = characters });
			},
			// the chosen box (select_id), if not opened yet, holds one of the rewards still left, drawn at random
			["mypage/select_box_login"] = q => {
				if (Obj(Player, "boxOpened").ContainsKey(q["select_id"])) return NormalError(12001, "この箱はすでに開けています");
				List<int> left = BoxesLeft();
				int drawn = left[Dice.Next(left.Count)];
				Obj(Player, "boxOpened")[q["select_id"]] = drawn;
				JsonNode box = Master["boxLogin"]["lineup"][drawn];
				JsonObject reward = new JsonObject { ["type"] = box["type"].DeepClone(), ["typeValue"] = box["typeValue"].DeepClone(), ["amount"] = box["count"].DeepClone(),
					["color"] = box["color"].DeepClone(), ["size"] = box["size"].DeepClone() };
				AddPresent("ログインボーナス", reward);
				return Ok("loginBonus", new JsonObject { ["specialBox"] = 0, ["reward"] = reward, ["mstSerif"] = Master["boxLogin"]["selectSerif"].DeepClone(),
					["presentCount"] = Player["presentList"].AsObject().Count });
			},
			["changedevice/get"] = q => {
				Player["migrationId"] ??= Guid.NewGuid().ToString("N").Substring(0, 10);
				return Ok("getMigration", new JsonObject { ["migrationId"] = Player["migrationId"].DeepClone() });
			},
			["changedevice/regist"] = q => {
				if (q["pass"] != q["check_pass"]) return NormalError(10001, "パスワードが一致しません");
				Player["migrationPass"] = q["pass"];
				return Ok("setMigration", new JsonObject { ["expireDate"] = DateTime.Now.AddDays(14).ToString("yyyy-MM-dd HH:mm:ss") });
			},
			["changedevice/change"] = q => {
				if (q["id"] != (string)Player["migrationId"] || q["pass"] != (string)Player["migrationPass"]) return NormalError(10002, "IDまたはパスワードが違います");
				Player["uuid"] = Guid.NewGuid().ToString("N");
				return Ok("userMigration", new JsonObject { ["uuid"] = Player["uuid"].DeepClone() });
			},
			};
		}

		// Kirakira bought with money: the receipt (base64 of the market's purchase JSON, and its signature on Android) must be the
		// purchase the market (the billing stand-in) holds as made and not yet consumed, and credited only once (a limited item
		// once per player, boughtItem); the product's amount goes to the paid kirakira, its serviceMoney to the free ones.
		readonly HashSet<string> _credited = new HashSet<string>();

		JsonObject BuyMoney(Dictionary<string, string> q)
		{
			string receipt = Encoding.UTF8.GetString(Convert.FromBase64String(q["receipt"]));
			bool made = SoomlaStore.GetPurchaseInfo() == receipt + "#SOOM#" + q.GetValueOrDefault("signature", "");
			JsonNode product = made ? new[] { "saleMoney", "saleItem" }.SelectMany(table => Master["productList"][table].AsObject().Select(p => p.Value))
				.FirstOrDefault(p => (string)p["productId"] == (string)JsonNode.Parse(receipt)["productId"]) : null;
			bool limited = product?["alreadyBuy"] != null;
			if (product == null || limited && Has("boughtItem", product["id"]) || !_credited.Add(receipt)) return NormalError(9003, "購入を確認できませんでした");
			if (limited) Put("boughtItem", product["id"].ToString());
			AddTo("payMoney", Int(product["amount"]) - Int(product["serviceMoney"]));
			AddTo("freeMoney", Int(product["serviceMoney"]));
			return new JsonObject { ["buyMoney"] = new JsonObject { ["user"] = User.DeepClone() } };
		}

		// Sells accessories or costumes for their salePrice in gold, taking them off their friends first.
		JsonNode Sell(string[] ids, string kind, string table, string field)
		{
			foreach (string id in ids) {
				JsonNode equip = Player[kind][id];
				AddTo("gold", Int(Mst(table, equip["mstId"])["salePrice"]));
				if (Player["userCharacter"][equip["equipCharacterId"].ToString()] is JsonNode owner) owner[field] = 0;
				Player[kind].AsObject().Remove(id);
			}
			return User.DeepClone();
		}

		// Equips (or with id 0 takes off) an accessory or costume: character id 0 takes everything off.
		JsonObject Equip(string characterId, string equipId, string kind, string field, string key)
		{
			JsonObject characters = new JsonObject(), equips = new JsonObject();
			foreach (KeyValuePair<string, JsonNode> chara in Player["userCharacter"].AsObject()) {
				if (characterId != "0" && chara.Key != characterId) continue;
				string old = chara.Value[field].ToString();
				if (Player[kind][old] != null) {
					Player[kind][old]["equipCharacterId"] = 0;
					equips[old] = Player[kind][old].DeepClone();
				}
				chara.Value[field] = int.Parse(equipId);
				characters[chara.Key] = new JsonObject { ["id"] = int.Parse(chara.Key), [field] = int.Parse(equipId) };
			}
			if (equipId != "0") {
				string oldOwner = Player[kind][equipId]["equipCharacterId"].ToString();
				if (Player["userCharacter"][oldOwner] != null && oldOwner != characterId) {
					Player["userCharacter"][oldOwner][field] = 0;
					characters[oldOwner] = new JsonObject { ["id"] = int.Parse(oldOwner), [field] = 0 };
				}
				Player[kind][equipId]["equipCharacterId"] = int.Parse(characterId);
				equips[equipId] = Player[kind][equipId].DeepClone();
			}
			return new JsonObject { [key] = new JsonObject { ["userCharacter"] = characters, [kind] = equips } };
		}
	}
}
