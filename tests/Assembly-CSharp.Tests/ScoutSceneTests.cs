/*
 * Drives the scout screens through PlayerRun commands and checks both the shown UI text and the
 * server's player JSON after each draw. Scout pins the kirakira lineup to a single friend, so the
 * outcome of each draw is known in advance. The tests cover a new friend, a wild release of an
 * owned one, ten draws past the release limit, conversion into stock EXP and coins, too little
 * kirakira or gold, and the event scout's present.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

// Scout (gacha) and its result: the draw is the server stand-in's, over its lineup, and the result shows what it holds.
[Collection("Player")]
public class ScoutSceneTests
{
	/// <summary>
	/// The right-hand button of the shared dialog, which the tests tap to accept a cost question.
	/// </summary>
	const string Yes = "tap CommonDialog(Clone)/UI Popup Root/Window/RightButton";

	// From the home of a player past the tutorial (state: the server's player before the login) to the scout by the footer;
	// lineup: the friends the kirakira scout draws from.
	static PlayerRun Scout(int lineup = 0, Action<JsonObject> state = null)
	{
		PlayerRun run = HomeStart.Home(state);
		// new JsonArray(lineup) holds only that id, so gacha 1 can draw nothing else; 0 leaves the
		// master's lineup untouched.
		if (lineup != 0) run.Server.Master["gachaLineup"]["1"] = new JsonArray(lineup);
		// Contains rather than Equal, because a tap's output can list more than one scene.
		Assert.Contains("ScoutScene", run.Do("tap FooterRoot/UIFooter/ScoutScene"));
		return run;
	}

	/// <summary>
	/// Single throws unless exactly one owned character has that master id, so the checks that use
	/// it also prove that no duplicate was added.
	/// </summary>
	static JsonNode Chara(JsonObject player, int mstId) =>
		player["userCharacter"].AsObject().Select(c => c.Value).Single(c => (int)c["mstId"] == mstId);

	[Fact]
	public void KirakiraScoutBringsTheDrawnFriendToTheServerAndTheResultAndItsStatus()
	{
		using PlayerRun run = Scout(13);
		Assert.Contains("Label \"50個で1回スカウトする\"", run.Do("show"));
		Assert.Contains("Text \"キラキラを50個消費して、\\nキラキラスカウトを行いますか？\"", run.Do("tap UI Root/View/ScrollView/GachaPanel1/Button1", "show"));
		run.Do(Yes);
		Assert.Contains("ScoutResultScene", run.Do("tap UI Root/scout/ScoutGet"));
		string result = run.Do("show");
		Assert.Contains("NameLabel \"ハシビロコウ\"", result);
		Assert.Contains("NewIcon", result);
		// One draw costs 50 kirakira: the player's starting 100 drops to 50.
		Assert.Equal(50, (int)run.Server.Player["user"]["freeMoney"]);
		Assert.Equal(0, (int)Chara(run.Server.Player, 13)["limitBreakCount"]);
		Assert.Contains("CharacterStatusScene", run.Do("tap UI Root/ScrollView/Character/CharaPanel0/StatusButton"));
		Assert.Contains("CharacterName \"ハシビロコウ\"", run.Do("show"));
		// Back from the status returns to the result, and OK then returns to the scout list.
		Assert.Contains("ScoutResultScene", run.Do("tap UI Root/BackButton"));
		Assert.Contains("ScoutScene", run.Do("tap UI Root/OkButton"));
	}

	[Fact]
	public void FriendAlreadyOwnedIsWildReleasedInstead()
	{
		using PlayerRun run = Scout(6);
		run.Do("tap UI Root/View/ScrollView/GachaPanel1/Button1", Yes, "tap UI Root/scout/ScoutGet");
		string result = run.Do("show");
		Assert.Contains("Text \"ヒグマはすでに仲間にいるため、野生解放しました。\\n野生解放レベル0 → 1\"", result);
		Assert.Contains("LimitBreakNum \"+1\"", result);
		Assert.Equal(1, (int)Chara(run.Server.Player, 6)["limitBreakCount"]);
		// Three characters is the starting count, so no entry was added for the repeat draw.
		Assert.Equal(3, run.Server.Player["userCharacter"].AsObject().Count);
	}

	[Fact]
	public void TenDrawsWildReleaseAFriendNewInThemFromZeroAndGoOnToTheStockExp()
	{
		using PlayerRun run = Scout(13, player => player["user"]["freeMoney"] = 500);
		run.Do("tap UI Root/View/ScrollView/GachaPanel1/Button10", Yes);
		// ScoutGet is tapped once for each drawn friend, stepping through all ten.
		Assert.Contains("ScoutResultScene", run.Do(Enumerable.Repeat("tap UI Root/scout/ScoutGet", 10).ToArray()));
		// Three of the nine repeats take the release from 0 to its limit of 3, and the remaining
		// six are converted, which the next dialog reports.
		Assert.Contains("Text \"ハシビロコウはすでに仲間にいるため、野生解放しました。\\n野生解放レベル0 → 3\"", run.Do("show"));
		Assert.Contains("ハシビロコウの野生解放段階が限界に達していたため", run.Do("tap CommonDialog(Clone)/UI Popup Root/Window/SingleButton", "show"));
	}

	[Fact]
	public void FriendPastItsWildReleaseLimitTurnsIntoStockExpAndCoinsAsTheResultSays()
	{
		using PlayerRun run = Scout(6, player => Chara(player, 6)["limitBreakCount"] = 3);
		run.Do("tap UI Root/View/ScrollView/GachaPanel1/Button1", Yes, "tap UI Root/scout/ScoutGet");
		string result = run.Do("show");
		Assert.Contains("野生解放上限を\\n越えたため\\n還元されました", result);
		// One conversion adds 150 stock EXP (500 → 650) and 8 coins (200 → 208), and the server's
		// values must match the text.
		Assert.Contains("ストックEXP\\n500 → [FFFF00]650[-]\\nジャパリコイン\\n200 → [FFFF00]208[-]", result);
		Assert.Equal(650, (int)run.Server.Player["user"]["stockExp"]);
		Assert.Equal(208, (int)run.Server.Player["user"]["parkCoin"]);
	}

	[Fact]
	public void TooFewKirakiraLeadsToTheCoinShopAndDrawsNothing()
	{
		using PlayerRun run = Scout();
		// Button10 asks for more than the 100 kirakira held, so the game offers the coin shop
		// instead of the draw question.
		Assert.Contains("Text \"キラキラが不足しています!\\nキラキラを購入しますか？\"", run.Do("tap UI Root/View/ScrollView/GachaPanel1/Button10", "show"));
		string charging = run.Do(Yes, "show");
		Assert.Contains("ChargingWindow_new", charging);
		Assert.Contains("amount \"×50\"", charging);
		// Nothing was spent and nothing was drawn.
		Assert.Equal(100, (int)run.Server.Player["user"]["freeMoney"]);
		Assert.Equal(3, run.Server.Player["userCharacter"].AsObject().Count);
	}

	[Fact]
	public void GoldScoutRefusesTooLittleGoldAndDrawsWithEnough()
	{
		using PlayerRun run = Scout();
		// tab_3 is the gold scout, whose panel is GachaPanel2.
		run.Do("tap UI Root/Tabs/tab_3");
		Assert.Contains("Text \"ゴールドが不足しています\"", run.Do("tap UI Root/View/ScrollView/GachaPanel2/Button10", "show"));
		// Once the shortage notice is dismissed, the single gold draw is affordable.
		run.Do("tap CommonDialog(Clone)/UI Popup Root/Window/SingleButton", "tap UI Root/View/ScrollView/GachaPanel2/Button1", Yes);
		// Gscout1_1 appears in the shown tree once the gold draw runs, and its result is reached
		// through scout2 instead of scout.
		Assert.Contains("Gscout1_1", run.Do("show"));
		Assert.Contains("ScoutResultScene", run.Do("tap UI Root/scout2/ScoutGet"));
		Assert.Equal(2000, (int)run.Server.Player["user"]["gold"]);
	}

	[Fact]
	public void EventScoutPaysWithTheEventItemAndSendsTheFriendToThePresentBox()
	{
		using PlayerRun run = Scout();
		// The event scout confirms on the large WindowL dialog, and the wait lets the draw's
		// request finish.
		run.Do("tap UI Root/Tabs/tab_4", "tap UI Root/View/ScrollView/GachaPanel3/Button1", "tap CommonDialog(Clone)/UI Popup Root/WindowL/RightButton", "wait 3");
		// The last present is the one this draw added. Its reward's typeValue is a master
		// character id, which is used to look up the name the dialog must show.
		JsonNode present = run.Server.Player["presentList"].AsObject().Select(p => p.Value).Last();
		string name = (string)run.Server.Master["start"]["mstCharacter"][present["rewardList"][0]["typeValue"].ToString()]["name"];
		string got = run.Do("show");
		Assert.Contains("Label \"" + name + "を獲得しました！\"", got);
		// Carriage returns are stripped so that the multi-line match works with either kind of
		// line ending.
		Assert.Contains("ItemCount\n            Item\n            Label \"1\"", got.Replace("\r", ""));
		// Item 9 is the event item spent on the draw, and one remains afterwards.
		Assert.Equal(1, (int)run.Server.Player["userItem"]["9"]["count"]);
		// Closing the event dialog removes it from the tree.
		run.Do("tap UI Root/EventDialog(Clone)/Dialog/Button");
		Assert.DoesNotContain("EventDialog", run.Do("show"));
	}
}
