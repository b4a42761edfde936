using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The home screen (issue 13), played through the Player against the server stand-in.
[Collection("Player")]
public class HomeSceneTests : IDisposable
{
	readonly GameServer.Server _server = HomeStart.Server();
	Player _player;

	public void Dispose() { _server.Stop(); }

	string Do(params string[] commands) => string.Concat(commands.Select(_player.Command));

	[Fact]
	public void HomeShowsTheHomeDataAndItsButtonsGoToTheirScenes()
	{
		_player = HomeStart.Home(_server);
		string screen = Do("show");
		Assert.Contains("Infomation \"ようこそジャパリパークへ！\"", screen);
		Assert.Contains("UserName \"ともえ\"", screen);
		Assert.Contains("_apText \"20\"", screen);
		Assert.Contains("_messageObj \"きょうはなにしてあそぶ？\"", screen);
		Assert.True(HomeStart.Shows(screen, "UI Root/HomeParty/unit2"));
		Assert.Contains("Title \"スペシャルログインボーナス\"", screen);
		Assert.Contains("bgm02", HomeStart.Sounds());

		Assert.DoesNotContain("SpecialLoginBonus", Do("tap UI Root/SpecialLoginBonus(Clone)/Done", "show"));
		Assert.Contains("PresentBoxScene", Do("tap UI Root/HomeButtons/HomeButton2"));
		Assert.Contains("HomeScene", Do("tap UI Root/BackButton"));
		Assert.Contains("LevelMissionScene", Do("tap UI Root/HomeButtons/HomeButton3"));
		Assert.Contains("HomeScene", Do("tap CommonDialog(Clone)/UI Popup Root/WindowL/SingleButton", "tap UI Root/BackButton"));
		Assert.Contains("MissionScene", Do("tap UI Root/HomeButtons/HomeButton4"));
		Assert.Contains("HomeScene", Do("tap UI Root/BackButton"));
		Assert.Contains("AreaMapScene", Do("tap FooterRoot/UIFooter/AreaMapScene"));
	}

	[Fact]
	public void BadgesFollowTheCountsTheServerSends()
	{
		_server.Player["presentList"].AsObject().Clear();
		_server.Player["user"]["level"] = 2;
		_player = HomeStart.Home(_server);
		string screen = Do("show");
		Assert.True(HomeStart.Shows(screen, "UI Root/HomeButtons/HomeButton1/NewIcon"));	// a notice not read yet
		Assert.False(HomeStart.Shows(screen, "UI Root/HomeButtons/HomeButton2/NewIcon"));	// no present
		Assert.True(HomeStart.Shows(screen, "UI Root/HomeButtons/HomeButton3/NewIcon"));	// level 2: a level mission cleared
		Assert.True(HomeStart.Shows(screen, "UI Root/HomeButtons/HomeButton4/NewIcon"));	// and an event mission's panel
		Assert.False(HomeStart.Shows(screen, "UI Root/HomeButtons/HomeButton5"));	// placed off the screen by the layout file
	}

	[Fact]
	public void NoticesOpenInTheWebViewByTabAndOnceReadLoseTheirBadge()
	{
		_player = HomeStart.Home(_server);
		Do("tap UI Root/SpecialLoginBonus(Clone)/Done");
		Assert.Contains("WebViewManager \"" + _server.Url + "webview/info/event.htm\"", Do("tap UI Root/HomeButtons/HomeButton1", "show"));
		Assert.Contains("webview/info/info.htm\"", Do("tap UI Root/WebviewPanel/WebViewWindow/Tabs/Tab4", "show"));
		string closed = Do("tap UI Root/WebviewPanel/WebViewWindow/CloseButton", "show");
		Assert.DoesNotContain("WebViewManager", closed);
		Assert.DoesNotContain("WebViewWindow", closed);
		Assert.False(HomeStart.Shows(Do("tap FooterRoot/UIFooter/HomeScene", "show"), "UI Root/HomeButtons/HomeButton1/NewIcon"));
	}

	[Fact]
	public void ATappedCharacterPlaysItsMotionsAndVoicesInTurn()
	{
		_player = HomeStart.Home(_server);
		Do("tap UI Root/SpecialLoginBonus(Clone)/Done", "tap UI Root/HomeParty/unit0");
		Assert.Contains("00010_0100", HomeStart.Sounds());	// attack
		Do("tap UI Root/HomeParty/unit0");
		Assert.Contains("00010_0110", HomeStart.Sounds());	// skillattack
	}

	[Fact]
	public void TheBackKeyAsksBeforeQuittingAndNoStaysHome()
	{
		_player = HomeStart.Home(_server);
		Do("tap UI Root/SpecialLoginBonus(Clone)/Done");
		string asked = Do("back", "back", "show");
		Assert.Contains("Text \"アプリを終了しますか？\"", asked);
		Assert.Single(asked.Split('\n'), line => line == "CommonDialog(Clone)");	// the open dialog takes the key
		string no = Do("tap CommonDialog(Clone)/UI Popup Root/Window/LeftButton", "show");
		Assert.DoesNotContain("CommonDialog", no);
		Assert.True(HomeStart.Shows(no, "UI Root/HomeBg"));
	}

	[Fact]
	public void BannersSlideAndEachGoesToItsPage()
	{
		_player = HomeStart.Home(_server);
		Do("tap UI Root/SpecialLoginBonus(Clone)/Done");
		bool onFirst = HomeStart.Shows(Do("show"), "UI Root/Banner/PageIcon/pageIcon0/pageIcon");
		Assert.NotEqual(onFirst, HomeStart.Shows(Do("tap UI Root/Banner/RightArrow", "show"), "UI Root/Banner/PageIcon/pageIcon0/pageIcon"));
		Assert.Contains("webview/info/event.htm\"", Do("tap UI Root/Banner/BannerScrollView/SortGrid/1", "show"));	// a notice banner
		Do("tap UI Root/WebviewPanel/WebViewWindow/CloseButton");
		Assert.Contains("AreaMapScene", Do("tap UI Root/Banner/BannerScrollView/SortGrid/0"));	// the quest banner
	}

	[Fact]
	public void TheUserWindowTellsWhenTheApIsFull()
	{
		_server.Player["user"]["stamina"] = 15;
		_server.Player["user"]["staminaUpdateTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 30;
		_player = HomeStart.Home(_server);
		string screen = Do("tap UI Root/SpecialLoginBonus(Clone)/Done", "tap UI Root/UserDataWindow", "show");
		Assert.Contains("_apText \"15\"", screen);
		// 5 AP at 300 s each from 30 s ahead: 25 minutes and some seconds
		Assert.Contains("Label \"AP全回復まで残り 00:25　 (5分で1回復)\\n次のレベルまであと　100EXP\"", screen);
		Assert.False(HomeStart.Shows(Do("tap UI Root/UserDataWindow", "show"), "UI Root/UserDataWindow/RecoveryWindowPanel/RecoveryWindow"));
	}
}

// A player saved as the server's player (past the tutorial and today's login bonus), played from the title to HomeScene.
static class HomeStart
{
	internal static GameServer.Server Server()
	{
		GameServer.Server server = new GameServer.Server();
		server.Player["user"]["tutorialProgress"] = 9999;
		server.Player["loginDay"] = DateTime.Now.ToString("yyyy-MM-dd");
		return server;
	}

	internal static Player Home(GameServer.Server server)
	{
		string dir = Directory.CreateTempSubdirectory("home").FullName;
		File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), "{\"uuid\":\"" + server.Player["uuid"] + "\"}");
		// a fresh start of the game: what it keeps in memory (resource versions, the party screen's mode) is of another test
		Application.persistentDataPath = dir;
		ResourceVersionManager.resetVersion();
		PartyData.Scene = string.Empty;
		Player player = new Player();
		string scenes = player.Start(server.Start(), dir) + player.Command("wait 3") + player.Command("tap UI Root/TitleBg");
		for (int i = 0; 20 > i && !scenes.Contains("HomeScene"); i++) scenes += player.Command("wait 1");
		Assert.Contains("HomeScene", scenes);
		return player;
	}

	// Whether `show` printed the object at the root-first path.
	internal static bool Shows(string screen, string path)
	{
		List<string> at = new List<string>();
		foreach (string line in screen.Split('\n', StringSplitOptions.RemoveEmptyEntries))
		{
			int depth = (line.Length - line.TrimStart(' ').Length) / 2;
			string name = line.Trim().Split(new[] { " \"", " <", " [" }, StringSplitOptions.None)[0];
			at.RemoveRange(depth, at.Count - depth);
			at.Add(name);
			if (string.Join("/", at) == path) return true;
		}
		return false;
	}

	// The clips the sound manager was given (BGM, SE and voices).
	internal static string Sounds() =>
		string.Join(",", GameObject.Find("SoundManager").GetComponents<AudioSource>().Where(s => s.clip != null).Select(s => s.clip.name));
}
