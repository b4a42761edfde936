using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using WWWKit;
using Xunit;
using ApiType = GameSettings.ApiType;

// The server stand-in, reached as the game reaches it: requests through the game's own WWWClient after a login.
[Collection("Player")]
public class ServerTests
{
	// One request; its outcome as the client's callbacks see it: "ok", "normalError CODE" or "error CODE".
	static string Post(ApiType api, params string[] values)
	{
		WWWClient client = new WWWClient(new GameObject("request").AddComponent<MonoBehaviour>());
		string result = null;
		client.OnSuccess += () => result = "ok";
		client.OnNormalError += e => result = "normalError " + e.ErrorCode;
		client.OnError += e => { result = "error " + e.ErrorCode; e.CancelAutoExecution = true; };
		client.OnFailure += e => { result = "failure " + e.ErrorMessage; e.CancelAutoExecution = true; };
		for (int i = 0; i < values.Length; i += 2) client.AddData(values[i], values[i + 1]);
		client.postConnect(api);
		for (Stopwatch watch = Stopwatch.StartNew(); result == null && watch.ElapsedMilliseconds < 10000;) { EngineLoop.Frame(); Thread.Sleep(2); }
		return result;
	}

	[Fact]
	public void EachRequestTheJobsUseIsAnsweredInTheShapeTheClientReads()
	{
		using PlayerRun run = new PlayerRun(PlayerRun.KnownUuid);
		run.Do("wait 3", "tap UI Root/TitleBg");
		// a character that can evolve, and the item its evolution spends
		run.Server.Player["userCharacter"]["90"] = System.Text.Json.Nodes.JsonNode.Parse("{\"id\":90,\"mstId\":11,\"lv\":1,\"exp\":0,\"hp\":600,\"attack\":90,\"limitBreakCount\":0,\"equipAccessoryId\":0,\"equipCostumeId\":0,\"friendshipDegree\":0,\"protectFlg\":0}");
		run.Server.Player["userItem"]["8"] = System.Text.Json.Nodes.JsonNode.Parse("{\"mstId\":8,\"count\":1}");
		run.Server.Player["user"]["level"] = 2;	// the event mission's first panel cleared: its reward can be taken
		var requests = new (ApiType api, string[] values)[] {
			(ApiType.PresentList, new string[0]),
			(ApiType.CharacterRegisterDeck, new[] { "deck_list", "1,2,3,,|,,,,|,,,,", "active", "1" }),
			(ApiType.GetSupporter, new string[0]),
			(ApiType.QuestStart, new[] { "pt_no", "1", "map_id", "1", "area_id", "1", "raid_id", "0", "quest_id", "10101", "character_id", "0", "supporter_id", "2001", "difficulty", "1", "app_token", "x" }),
			(ApiType.CharacterBuildup, new[] { "base_character_id", "1", "use_stock_exp", "200" }),
			(ApiType.CharacterProtect, new[] { "character_id", "1", "protect", "1" }),
			(ApiType.LimitBreak, new[] { "character_id", "1" }),
			(ApiType.EquipAccessory, new[] { "character_id", "1", "accessory_id", "4" }),
			(ApiType.EquipCostume, new[] { "character_id", "1", "costume_id", "5" }),
			(ApiType.CharacterSale, new[] { "character_ids", "3" }),
			(ApiType.AccessorySale, new[] { "accessory_ids", "4", "character_ids", "" }),
			(ApiType.CostumeSale, new[] { "costume_ids", "5", "character_ids", "1" }),
			(ApiType.GachaList, new string[0]),
			(ApiType.Gacha, new[] { "gacha_id", "1", "type", "1", "app_token", "x" }),
			(ApiType.CharacterAlbum, new string[0]),
			(ApiType.GroupList, new string[0]),
			(ApiType.ShopLineupList, new string[0]),
			(ApiType.ShopProductList, new string[0]),
			(ApiType.ShopBuyItem, new[] { "item_type", "2", "item_id", "2", "pay_type", "1" }),
			(ApiType.ShopBoxExtension, new[] { "type", "1" }),
			(ApiType.ItemUse, new[] { "item_id", "10", "count", "1" }),
			(ApiType.MoneyUse, new[] { "count", "5" }),
			(ApiType.BusBuildUp, new[] { "parts_type", "1", "level", "1" }),
			(ApiType.BusExteriorChange, new[] { "bus_id", "2" }),
			(ApiType.FriendList, new string[0]),
			(ApiType.FriendSearch, new[] { "user", "200000002" }),
			(ApiType.FriendApply, new[] { "user_id", "2002" }),
			(ApiType.FriendCancel, new[] { "user_id", "2002" }),
			(ApiType.FriendApprove, new[] { "user_id", "2003" }),
			(ApiType.FriendReject, new[] { "user_id", "2003" }),
			(ApiType.FriendRemove, new[] { "user_id", "2001" }),
			(ApiType.SetProfile, new[] { "name", "かばん", "comment", "よろしく" }),
			(ApiType.SetOption, new[] { "raid_push", "1", "event_push", "1", "trigger_push", "1" }),
			(ApiType.MissionProgress, new[] { "event_id", "1" }),
			(ApiType.levelMissionProgress, new string[0]),
			(ApiType.MissionReward, new[] { "type", "2", "mission_id", "101" }),
			(ApiType.StoryProgress, new string[0]),
			(ApiType.GetDeviceId, new string[0]),
			(ApiType.SelectBoxLogin, new[] { "select_id", "1" }),
			(ApiType.LevelupReset, new[] { "map_id", "1", "area_id", "1" }),
			(ApiType.RaidUpdate, new string[0]),
			(ApiType.RaidInfo, new[] { "raid_id", "1" }),
			(ApiType.RaidReward, new[] { "raid_id", "1" }),
			(ApiType.CharacterEvolution, new[] { "base_character_id", "90" }),
		};
		string results = string.Join("\n", requests.Select(r => r.api + ": " + Post(r.api, r.values)));
		Assert.Equal(string.Join("\n", requests.Select(r => r.api + ": ok")), results);
	}
}
