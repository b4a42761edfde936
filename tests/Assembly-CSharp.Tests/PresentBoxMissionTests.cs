using System;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

// The present box and the missions, played through the Player from HomeScene against the server stand-in.
[Collection("Player")]
public class PresentBoxMissionTests : IDisposable
{
	/// <summary>
	/// Set by Home, which every test here calls first; Dispose then stops its server and deletes
	/// its data folder.
	/// </summary>
	PlayerRun _run;

	public void Dispose() { _run.Dispose(); }

	string Do(params string[] commands) => _run.Do(commands);
	/// <summary>
	/// The server's live player node under that key, read after each step to see what the client's
	/// requests changed.
	/// </summary>
	JsonNode State(string key) => _run.Server.Player[key];

	// HomeScene, with the server's state as `state` makes it
	void Home(Action<JsonObject> state = null)
	{
		_run = HomeStart.Home(state);
		// Closes the popup the login leaves over home, so later taps reach the home buttons.
		Do("tap UI Root/SpecialLoginBonus(Clone)/Done");
	}

	static void Present(JsonObject state, int id, int type, int value, int amount)
	{
		// The id is both the key and the present's "id"; the reward has the given type, typeValue
		// and amount. For example, Present(state, 9, 6, 10, 3) gives item 10 three times, taking
		// userItem 10 from 3 to 6.
		state["presentList"][id.ToString()] = JsonNode.Parse("{\"id\":" + id + ",\"text\":\"\",\"receiveLimitData\":\"\",\"rewardList\":[{\"type\":" + type +
			",\"typeValue\":" + value + ",\"amount\":" + amount + ",\"color\":0,\"size\":0}]}");
	}

	[Fact]
	public void PresentsTakenOneByOneOrAllOfATabLeaveTheBoxForTheInventory()
	{
		Home(state => {
			Present(state, 7, 2, 0, 1000);	// gold
			Present(state, 8, 1, 11, 1);	// アライグマ, not in the party yet
			Present(state, 9, 6, 10, 3);	// ジャパリまん
		});
		// The three presents added here plus present 6, which the server already holds, make 4.
		Assert.Contains("Num \"4\"", Do("tap UI Root/HomeButtons/HomeButton2", "show"));

		Assert.Contains("Text \"キラキラを50個受け取りました！\"", Do("tap UI Root/ScrollView/Item6/GetButton", "show"));
		// 100 kirakira before the present plus its 50 make 150.
		Assert.Equal(150, (int)State("user")["freeMoney"]);
		Assert.Null(State("presentList")["6"]);

		// The item tab lists presents 7 and 9 but not the character present 8.
		string items = Do("tap CommonDialog(Clone)/UI Popup Root/WindowL/SingleButton", "tap UI Root/Tabs/tab_3/mask", "show");
		Assert.Contains("Num \"2\"", items);
		Assert.True(HomeStart.Shows(items, "UI Root/ScrollView/Item9"));
		Assert.False(HomeStart.Shows(items, "UI Root/ScrollView/Item8"));
		// The all-get takes only the open tab's presents, so present 8 is left.
		Assert.Contains("Text \"ゴールドを1000G受け取りました！\\nジャパリまんを3個受け取りました！\"", Do("tap UI Root/AllButton", "show"));
		// 3000 gold before plus the present's 1000.
		Assert.Equal(4000, (int)State("user")["gold"]);
		Assert.Equal(6, (int)State("userItem")["10"]["count"]);
		Assert.Equal(new[] { "8" }, State("presentList").AsObject().Select(p => p.Key));

		// The character tab, where present 8 waits.
		Do("tap CommonDialog(Clone)/UI Popup Root/WindowScroll/SingleButton", "tap UI Root/Tabs/tab_2/mask");
		Assert.Contains("アライグマを受け取りました！", Do("tap UI Root/AllButton", "show"));
		Assert.Contains(State("userCharacter").AsObject(), c => (int)c.Value["mstId"] == 11);
		Assert.Empty(State("presentList").AsObject());
		string home = Do("tap CommonDialog(Clone)/UI Popup Root/WindowScroll/SingleButton", "tap UI Root/BackButton", "show");
		Assert.Contains("HomeScene", home);
		Assert.Contains("Kirakira \"150\"", home);
	}

	[Fact]
	public void WithTheFriendsFullANewCharacterWaitsInTheBoxAndOneAlreadyThereIsWildReleased()
	{
		Home(state => {
			// With room for 3 friends and the deck's 3 already held, the box is full; clearing the
			// present list leaves only presents 7 and 8.
			state["user"]["characterStorage"] = 3;
			state["presentList"].AsObject().Clear();
			Present(state, 7, 1, 10, 1);	// サーバル, in the party
			Present(state, 8, 1, 11, 1);	// アライグマ, new
		});
		Do("tap UI Root/HomeButtons/HomeButton2");
		Assert.Contains("サーバルはすでに仲間にいるため、野生解放しました。", Do("tap UI Root/ScrollView/Item7/GetButton", "show"));
		// The duplicate becomes a limit break on the friend already held, so the count of friends
		// stays 3.
		Assert.Equal(1, (int)State("userCharacter")["1"]["limitBreakCount"]);
		Assert.Equal(3, State("userCharacter").AsObject().Count);

		Assert.Contains("Text \"フレンズがいっぱいのため受け取れないプレゼントがあります\"",
			Do("tap CommonDialog(Clone)/UI Popup Root/WindowL/SingleButton", "tap UI Root/ScrollView/Item8/GetButton", "show"));
		// The refused character present stays in the box and no friend is added.
		Assert.NotNull(State("presentList")["8"]);
		Assert.Equal(3, State("userCharacter").AsObject().Count);
	}

	[Fact]
	public void WithTheBoxEmptyTheMaskTakesTheAllGetTap()
	{
		Home(state => state["presentList"].AsObject().Clear());
		Assert.True(HomeStart.Shows(Do("tap UI Root/HomeButtons/HomeButton2", "show"), "UI Root/AllButton/mask"));
		// With nothing to take, the mask over the button catches the tap, so no request starts.
		Assert.DoesNotContain("ConnectingMaskInWWWClient", Do("tap UI Root/AllButton", "show"));	// no request in flight
	}

	[Fact]
	public void LevelMissionsArePaidOnceEachAndWithNoneLeftTheScreenGoesHome()
	{
		// Level 3 clears level missions 1 and 2, but only the first is listed because the second
		// follows it.
		Home(state => state["user"]["level"] = 3);
		string first = Do("tap UI Root/HomeButtons/HomeButton3", "tap CommonDialog(Clone)/UI Popup Root/WindowL/SingleButton", "show");
		Assert.True(HomeStart.Shows(first, "LevelMissionRoot/LevelMissionParent/ScrollView/Grid/100001"));
		Assert.False(HomeStart.Shows(first, "LevelMissionRoot/LevelMissionParent/ScrollView/Grid/100002"));	// it follows the first

		Assert.Contains("報酬として\\nキラキラ×5を", Do("tap UI Root/Bg/_allGetButton", "show"));
		Assert.Contains(State("presentList").AsObject(), p => (string)p.Value["text"] == "キラキラ×5");
		// A single present with that text: the first mission's reward is sent once.
		Assert.Single(State("presentList").AsObject(), p => (string)p.Value["text"] == "キラキラ×5");

		// The second all-get pays the mission that followed the first; with none left, the screen
		// tells so and goes home.
		string last = Do("tap CommonDialog(Clone)/UI Popup Root/Window/SingleButton", "tap UI Root/Bg/_allGetButton", "show");
		Assert.Contains("報酬として\\nキラキラ×10を", last);
		Assert.Contains("Text \"ミッションが存在しません。\\nホームへ戻ります。\"", last);
		Assert.Contains("HomeScene", Do("tap CommonDialog(Clone)/UI Popup Root/Window/SingleButton", "tap CommonDialog(Clone)/UI Popup Root/Window/SingleButton"));
		Assert.Equal("[1,2]", State("missionGot").ToJsonString());
	}

	[Fact]
	public void OneAllGetPaysEveryMissionCleared()
	{
		Home(state => state["user"]["level"] = 3);
		// With no next mission set, both missions are listed at once and a single all-get pays
		// both.
		_run.Server.Master["start"]["mstLevelMission"]["1"]["nextMissionId"] = 0;	// the two missions side by side
		Do("tap UI Root/HomeButtons/HomeButton3", "tap CommonDialog(Clone)/UI Popup Root/WindowL/SingleButton", "tap UI Root/Bg/_allGetButton");
		Assert.Equal("[1,2]", State("missionGot").ToJsonString());
	}

	[Fact]
	public void AMissionNotClearedYetCannotBeClaimed()
	{
		Home();
		// At the default level mission 000001 is not cleared: its get button and the all-get send
		// nothing, so no dialog shows, missionGot stays empty and the box keeps its one present.
		string screen = Do("tap UI Root/HomeButtons/HomeButton3", "tap CommonDialog(Clone)/UI Popup Root/WindowL/SingleButton",
			"tap LevelMissionRoot/LevelMissionParent/ScrollView/Grid/000001/GetButton", "tap UI Root/Bg/_allGetButton", "show");
		Assert.True(HomeStart.Shows(screen, "LevelMissionRoot/LevelMissionParent/ScrollView/Grid/000001"));
		Assert.DoesNotContain("CommonDialog", screen);
		Assert.Empty(State("missionGot").AsArray());
		Assert.Single(State("presentList").AsObject());
	}

	[Fact]
	public void TheEventMissionPaysItsLastPanelThenTheWholeMission()
	{
		Home(state => {
			state["user"]["level"] = 2;
			// Adds the ids 102 to 109; level 2 clears the one panel left.
			foreach (int id in Enumerable.Range(102, 8)) state["missionGot"].AsArray().Add(id);	// all panels but the first taken
		});
		Assert.Contains("Text \"ミッションを達成しました！\\n報酬としてイベントの貝殻×3を\\nプレゼントボックスに送りました！\"",
			Do("tap UI Root/HomeButtons/HomeButton4", "show"));
		// The last panel's reward comes first, then the whole mission's after the dialog's OK.
		Assert.Contains("Text \"すべてのミッションを達成しました！\\n報酬としてイベントの貝殻×10を\\nプレゼントボックスに送りました！\"",
			Do("tap CommonDialog(Clone)/UI Popup Root/Window/SingleButton", "show"));
		Assert.Contains(State("missionGot").AsArray(), id => (int)id == 100);
		Assert.Contains(State("presentList").AsObject(), p => (string)p.Value["text"] == "イベントの貝殻×10");
		Assert.False(HomeStart.Shows(Do("tap CommonDialog(Clone)/UI Popup Root/Window/SingleButton", "show"), "UI Root/Bg/Panels/1"));	// the mission is over
	}

	[Fact]
	public void MissionPanelsTellTheirProgressOrLeadToTheirScene()
	{
		Home();
		// Panel 2 is not cleared and shows its condition; panel 1's button leads to the party
		// screen.
		Assert.Contains("Text \"レベル3になろう\"", Do("tap UI Root/HomeButtons/HomeButton4", "tap UI Root/Bg/Panels/2/PanelButton", "show"));
		Assert.Contains("PartyOrganizaationScene", Do("tap CommonDialog(Clone)/UI Popup Root/Window/SingleButton", "tap UI Root/Bg/Panels/1/PanelButton"));
	}
}
