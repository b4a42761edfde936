using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using System.Linq;
using UnityEngine;
using Xunit;

// The home screen, played through the Player against the server stand-in.
[Collection("Player")]
public class HomeSceneTests
{

	[Fact]
	public void HomeShowsTheHomeDataAndItsButtonsGoToTheirScenes()
	{
		using PlayerRun run = HomeStart.Home();
		string screen = run.Do("show");
		Assert.Contains("Infomation \"ようこそジャパリパークへ！\"", screen);
		Assert.Contains("UserName \"ともえ\"", screen);
		Assert.Contains("_apText \"20\"", screen);
		Assert.Contains("_messageObj \"きょうはなにしてあそぶ？\"", screen);
		Assert.True(HomeStart.Shows(screen, "UI Root/HomeParty/unit2"));
		Assert.Contains("Title \"スペシャルログインボーナス\"", screen);
		Assert.Contains("bgm02", HomeStart.Sounds());

		// The special login bonus popup is closed before the home buttons are used.
		Assert.DoesNotContain("SpecialLoginBonus", run.Do("tap UI Root/SpecialLoginBonus(Clone)/Done", "show"));
		Assert.Contains("PresentBoxScene", run.Do("tap UI Root/HomeButtons/HomeButton2"));
		Assert.Contains("HomeScene", run.Do("tap UI Root/BackButton"));
		Assert.Contains("LevelMissionScene", run.Do("tap UI Root/HomeButtons/HomeButton3"));
		// The level mission screen opens a dialog of its own, which must be closed before going
		// back.
		Assert.Contains("HomeScene", run.Do("tap CommonDialog(Clone)/UI Popup Root/WindowL/SingleButton", "tap UI Root/BackButton"));
		Assert.Contains("MissionScene", run.Do("tap UI Root/HomeButtons/HomeButton4"));
		Assert.Contains("HomeScene", run.Do("tap UI Root/BackButton"));
		Assert.Contains("AreaMapScene", run.Do("tap FooterRoot/UIFooter/AreaMapScene"));
	}

	[Fact]
	public void BadgesFollowTheCountsTheServerSends()
	{
		using PlayerRun run = HomeStart.Home(state => {
			// With no presents, the present button carries no badge.
			state["presentList"].AsObject().Clear();
			state["user"]["level"] = 2;
		});
		string screen = run.Do("show");
		Assert.True(HomeStart.Shows(screen, "UI Root/HomeButtons/HomeButton1/NewIcon"));	// a notice not read yet
		Assert.False(HomeStart.Shows(screen, "UI Root/HomeButtons/HomeButton2/NewIcon"));	// no present
		Assert.True(HomeStart.Shows(screen, "UI Root/HomeButtons/HomeButton3/NewIcon"));	// level 2: a level mission cleared
		Assert.True(HomeStart.Shows(screen, "UI Root/HomeButtons/HomeButton4/NewIcon"));	// and an event mission's panel
		Assert.False(HomeStart.Shows(screen, "UI Root/HomeButtons/HomeButton5"));	// placed off the screen by the layout file
	}

	[Fact]
	public void APlayerAtALevelAnEventMissionAsksForShowsItsLevelAndAp()
	{
		using PlayerRun run = HomeStart.Home(state => state["user"]["level"] = 7);
		string screen = run.Do("show");
		Assert.Contains("Lv \"7\"", screen);
		Assert.Contains("_apMaxText \"32\"", screen);	// the level's AP from the master data
	}

	[Fact]
	public void NoticesOpenInTheWebViewByTabAndOnceReadLoseTheirBadge()
	{
		using PlayerRun run = HomeStart.Home();
		run.Do("tap UI Root/SpecialLoginBonus(Clone)/Done");
		// Notices load from the server's own URL and open on the event tab.
		Assert.Contains("WebViewManager \"" + run.Server.Url + "webview/info/event.htm\"", run.Do("tap UI Root/HomeButtons/HomeButton1", "show"));
		Assert.Contains("webview/info/info.htm\"", run.Do("tap UI Root/WebviewPanel/WebViewWindow/Tabs/Tab4", "show"));
		string closed = run.Do("tap UI Root/WebviewPanel/WebViewWindow/CloseButton", "show");
		Assert.DoesNotContain("WebViewManager", closed);
		Assert.DoesNotContain("WebViewWindow", closed);
		// Once the notice is read, reloading home shows no badge on the button that had one.
		Assert.False(HomeStart.Shows(run.Do("tap FooterRoot/UIFooter/HomeScene", "show"), "UI Root/HomeButtons/HomeButton1/NewIcon"));
	}

	[Fact]
	public void ATappedCharacterPlaysItsMotionsAndVoicesInTurn()
	{
		using PlayerRun run = HomeStart.Home();
		run.Do("tap UI Root/SpecialLoginBonus(Clone)/Done", "tap UI Root/HomeParty/unit0");
		Assert.Contains("00010_0100", HomeStart.Sounds());	// attack
		// Each tap plays the next motion and its voice in turn.
		run.Do("tap UI Root/HomeParty/unit0");
		Assert.Contains("00010_0110", HomeStart.Sounds());	// skillattack
	}

	[Fact]
	public void TheBackKeyAsksBeforeQuittingAndNoStaysHome()
	{
		using PlayerRun run = HomeStart.Home();
		run.Do("tap UI Root/SpecialLoginBonus(Clone)/Done");
		// The first back press asks; the second goes to the open dialog rather than opening
		// another.
		string asked = run.Do("back", "back", "show");
		Assert.Contains("Text \"アプリを終了しますか？\"", asked);
		Assert.Single(asked.Split('\n'), line => line == "CommonDialog(Clone)");	// the open dialog takes the key
		string no = run.Do("tap CommonDialog(Clone)/UI Popup Root/Window/LeftButton", "show");
		Assert.DoesNotContain("CommonDialog", no);
		// Choosing no leaves home as it was.
		Assert.True(HomeStart.Shows(no, "UI Root/HomeBg"));
	}

	[Fact]
	public void ATouchOnTheNavigatorChangesItsLine()
	{
		using PlayerRun run = HomeStart.Home();
		// a second line for the navigator, read again as the home screen reloads
		run.Server.Master["myPage"]["mstSerif"].AsArray().Add(JsonNode.Parse("{\"id\":2,\"type\":3,\"mstCharacterId\":10,\"displaySeq\":2,\"editType\":0,\"serif\":\"おでかけしようよ！\"}"));
		// Single throws unless exactly one line holds the navigator's message.
		string Line(string screen) => screen.Split('\n').Single(l => l.Contains("_messageObj"));
		// Going home again reloads the screen, which reads the added line.
		string line = Line(run.Do("tap UI Root/SpecialLoginBonus(Clone)/Done", "tap FooterRoot/UIFooter/HomeScene", "show"));
		Assert.Equal(line, Line(run.Do("touch 600 100", "show")));	// beside the navigator
		Assert.NotEqual(line, Line(run.Do("touch 200 500", "show")));	// on it
	}

	[Fact]
	public void BannersSlideAndEachGoesToItsPage()
	{
		using PlayerRun run = HomeStart.Home();
		run.Do("tap UI Root/SpecialLoginBonus(Clone)/Done");
		// Whichever page is current, the arrow must flip the first page icon.
		bool onFirst = HomeStart.Shows(run.Do("show"), "UI Root/Banner/PageIcon/pageIcon0/pageIcon");
		Assert.NotEqual(onFirst, HomeStart.Shows(run.Do("tap UI Root/Banner/RightArrow", "show"), "UI Root/Banner/PageIcon/pageIcon0/pageIcon"));
		Assert.Contains("webview/info/event.htm\"", run.Do("tap UI Root/Banner/BannerScrollView/SortGrid/1", "show"));	// a notice banner
		run.Do("tap UI Root/WebviewPanel/WebViewWindow/CloseButton");
		Assert.Contains("AreaMapScene", run.Do("tap UI Root/Banner/BannerScrollView/SortGrid/0"));	// the quest banner
	}

	[Fact]
	public void TheUserWindowTellsWhenTheApIsFull()
	{
		using PlayerRun run = HomeStart.Home(state => {
			state["user"]["stamina"] = 15;
			// The next AP arrives 30 s from now.
			state["user"]["staminaUpdateTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 30;
		});
		string screen = run.Do("tap UI Root/SpecialLoginBonus(Clone)/Done", "tap UI Root/UserDataWindow", "show");
		Assert.Contains("_apText \"15\"", screen);
		// 5 AP at 300 s each from 30 s ahead: 25 minutes and some seconds
		Assert.Contains("Label \"AP全回復まで残り 00:25　 (5分で1回復)\\n次のレベルまであと　100EXP\"", screen);
		// A second tap closes the recovery window.
		Assert.False(HomeStart.Shows(run.Do("tap UI Root/UserDataWindow", "show"), "UI Root/UserDataWindow/RecoveryWindowPanel/RecoveryWindow"));
	}
}

// The known player of the server stand-in, past the tutorial and today's login bonus (and `state` as the test wants it),
// played from the title to HomeScene.
static class HomeStart
{
	internal static PlayerRun Home(Action<JsonObject> state = null)
	{
		PlayerRun run = new PlayerRun(PlayerRun.KnownUuid);
		// Sets a progress beyond the tutorial's steps.
		run.Server.Player["user"]["tutorialProgress"] = 9999;
		// Today's local date, so the daily login bonus counts as already received.
		run.Server.Player["loginDay"] = DateTime.Now.ToString("yyyy-MM-dd");
		// The test's changes come after these defaults, so they can override them.
		state?.Invoke(run.Server.Player);
		// a fresh start of the game: what it keeps in memory (the party screen's mode, special bonuses not shown yet) is of another test
		PartyData.Scene = string.Empty;
		// Special bonuses are kept in a static list, which would otherwise keep another test's
		// bonuses.
		UserData.specialLoginBonus.Clear();
		// The wait lets the title screen load before it is tapped.
		Assert.Contains("HomeScene", run.Do("wait 3", "tap UI Root/TitleBg"));
		return run;
	}

	// Whether `show` printed the object at the root-first path.
	internal static bool Shows(string screen, string path)
	{
		List<string> at = new List<string>();
		foreach (string line in screen.Split('\n', StringSplitOptions.RemoveEmptyEntries))
		{
			// `show` indents two spaces per level, so the depth is half the leading spaces.
			int depth = (line.Length - line.TrimStart(' ').Length) / 2;
			// A name ends where its text, sprite or state begins, so names holding plain spaces
			// such as "UI Root" survive.
			string name = line.Trim().Split(new[] { " \"", " <", " [" }, StringSplitOptions.None)[0];
			// Drops the entries deeper than this line before adding it. A line indented more than
			// one level past its parent makes RemoveRange throw.
			at.RemoveRange(depth, at.Count - depth);
			at.Add(name);
			// The first match wins; for example, "  Root" under "UI Root" forms "UI Root/Root".
			if (string.Join("/", at) == path) return true;
		}
		return false;
	}

	// The clips the sound manager was given (BGM, SE and voices).
	internal static string Sounds() =>
		string.Join(",", GameObject.Find("SoundManager").GetComponents<AudioSource>().Where(s => s.clip != null).Select(s => s.clip.name));
}
