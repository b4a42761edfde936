using System;
using System.Text.Json.Nodes;
using Xunit;

// Choosing and starting a quest on the quest map (AreaMapScene) and the raid on it, through the Player and the server stand-in.
[Collection("Player")]
public class QuestSceneTests : IDisposable
{
	const string Popup = "UI Root/Popup/Main/";
	const string Dialog = "CommonDialog(Clone)/UI Popup Root/";
	readonly PlayerRun _run = new PlayerRun(PlayerRun.KnownUuid);
	JsonNode User => _run.Server.Player["user"];
	JsonNode Raid => _run.Server.Player["userRaid"];

	public void Dispose() => _run.Dispose();

	// The server's player, the tutorial over, logs in and opens the quest map, as the footer does.
	string OpenAreaMap()
	{
		User["tutorialProgress"] = TutorialData.TutorialEnd;
		AreaMapPopupControl.selectSupporterId = 0;
		_run.Do("wait 3", "tap UI Root/TitleBg");
		return Reopen();
	}

	string Reopen()
	{
		SceneTransitionManager.LoadLevel("AreaMapScene", false, true, true);
		return _run.Do("wait 1");
	}

	string Tap(string path)
	{
		string printed = _run.Do("tap " + path);
		Assert.DoesNotContain("cannot tap", printed);
		return printed;
	}

	string Show() => _run.Do("show");

	// The map's first symbol, one of its quests and the normal difficulty: the popup's next step is shown.
	void ChooseQuest(string quest = "10101")
	{
		Tap("UI Root/Map/Objects/1");
		_run.Do("wait 1");
		Tap("UI Root/Panels/ScrollView/" + quest);
		Tap(Popup + "Difficulty/Buttons/SelectNormalButton");
	}

	// The raid's panel (from the raid mark on the map) and its popup's try button, with a friend, to the battle.
	string GoToRaid()
	{
		Tap("UI Root/Raid/RaidQuestObject(Clone)");
		Tap("UI Root/Panels/ScrollView/1");
		Tap(Popup + "RaidBase/TryButton");
		Tap(Popup + "Friend/ScrollView/2001");
		return Tap(Popup + "Party/SelectNormalButton");
	}

	// The battle behind the loading screen's tips: the deck's friends at `icons` called in, then `seconds` of fighting.
	string Fight(int seconds, params int[] icons)
	{
		Tap("TipsLoading/Tips");
		_run.Do("wait 5");
		foreach (int icon in icons) Tap("Icon Root/CharacterIcon" + icon);
		return _run.Do("wait " + seconds);
	}

	[Fact]
	public void StartingAQuestSpendsItsApAndGoesToTheStoryThenStraightToLoading()
	{
		Assert.Equal("AreaMapScene", OpenAreaMap().Trim());
		ChooseQuest();
		Tap(Popup + "Friend/ScrollView/2001");
		Assert.Contains("Cost \"3\"", Show());
		Assert.Contains("StoryScene", Tap(Popup + "Party/SelectNormalButton"));
		Assert.Equal(17, (int)User["stamina"]);
		Assert.Equal(2, ConnectData.StartQuest.MstQuest.MstWave.Count);
		Assert.Equal("2001", ConnectData.StartQuestRequest.SupporterIds);

		// the story once read, the same quest goes to the loading screen and on to the battle
		Reopen();
		ChooseQuest();
		Tap(Popup + "Friend/ScrollView/2001");
		string printed = Tap(Popup + "Party/SelectNormalButton");
		Assert.Contains("LoadingScene", printed);
		Assert.Contains("BattleScene", printed);
		Assert.Equal(14, (int)User["stamina"]);
	}

	[Fact]
	public void TooLittleApShowsTheGamesMessageAndStartsNoQuest()
	{
		User["stamina"] = 2;
		User["staminaUpdateTime"] = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		OpenAreaMap();
		ChooseQuest();
		string screen = Show();
		Assert.Contains("APが不足しているようです。", screen);
		Assert.DoesNotContain("Friend/ScrollView/2001", screen);
		Assert.Equal(2, (int)User["stamina"]);
		Assert.Equal("", (string)_run.Server.Player["questToken"]);
	}

	[Fact]
	public void KirakiraRecoverTheApTheQuestLacks()
	{
		User["stamina"] = 2;
		User["staminaUpdateTime"] = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		OpenAreaMap();
		ChooseQuest();
		Tap(Popup + "ApHeal/ScrollView/Panel2/Button");
		string used = Show();
		Assert.Contains("キラキラを1個使用しました。\\nAP 2/20 → 22/20\\n キラキラ 100個 → 99個", used);
		Assert.Contains("HaveCount\n              Num \"99個\"", used); // what the server took, as the panel shows it
		Assert.Equal(22, (int)User["stamina"]);
		Assert.Equal(99, (int)User["freeMoney"]);
		Tap(Dialog + "Window/SingleButton");
		Assert.Contains("SelectNormalButton\n            Cost \"3\"", Show());
	}

	// With no kirakira for the AP, the offer to buy them opens the kirakira window on the map as in the shop.
	[Fact]
	public void WithoutKirakiraTheApRecoveryOpensTheKirakiraWindow()
	{
		User["stamina"] = 2;
		User["staminaUpdateTime"] = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		User["freeMoney"] = 0;
		OpenAreaMap();
		ChooseQuest();
		Tap(Popup + "ApHeal/ScrollView/Panel2/Button");
		Tap(Dialog + "Window/RightButton");
		Assert.Contains("ChargingWindow_new\n      kirakiraList", Show());
	}

	// The user's window (its layout from QuestUiWindowData.txt) and the main scenes' footer, which leads home.
	[Fact]
	public void TheMapShowsTheUsersWindowAndItsFooterLeadsHome()
	{
		OpenAreaMap();
		string map = Show();
		Assert.Contains("_lvNumLabel \"1\"\n    _nameLabel \"ともえ\"", map);
		Assert.Contains("_kiraNumLabel \"100\"", map);
		Assert.Contains("HomeScene", Tap("FooterRoot/UIFooter/HomeScene"));
	}

	[Fact]
	public void AFullFriendsBoxIsExtendedForTheKirakiraTheOfferTellsAndTheQuestThenStarts()
	{
		User["characterStorage"] = 2;
		User["freeMoney"] = 5;
		OpenAreaMap();
		ChooseQuest();
		Assert.Contains("キラキラ　[00ff11]5[-] => [00ff11]4[-]", Show());
		Tap(Dialog + "WindowL/RightButton");
		Assert.Contains("拡張を行いました。", Show());
		Assert.Equal(7, (int)User["characterStorage"]);
		Assert.Equal(4, (int)User["freeMoney"]);
		Tap(Dialog + "Window/SingleButton");
		Tap(Popup + "Difficulty/Buttons/SelectNormalButton");
		Tap(Popup + "Friend/ScrollView/2001");
		Assert.Contains("StoryScene", Tap(Popup + "Party/SelectNormalButton"));
	}

	[Fact]
	public void AnAccessoryBoxAtItsLimitSendsToTheSale()
	{
		_run.Server.Master["commonData"]["accessoryStorageCapacity"] = 0;
		User["accessoryStorage"] = 0;
		OpenAreaMap();
		ChooseQuest();
		Assert.Contains("アクセサリの所持数が上限に達しているため", Show());
		Assert.Contains("EquipSaleScene", Tap(Dialog + "Window/RightButton"));
	}

	[Fact]
	public void ASupporterWhoIsNoFriendIsOfferedAFriendRequestAfterTheQuest()
	{
		OpenAreaMap();
		ChooseQuest();
		Tap(Popup + "Friend/ScrollView/2002");
		Tap(Popup + "Party/SelectNormalButton");
		Reopen();
		Assert.Contains("FriendConnectWindow\n        YesButton\n        FriendTitle\n          Label \"ツチノコ\"", Show());
		Tap(Popup + "FriendConnectWindow/YesButton");
		Assert.Contains("フレンド申請を行いました！", Show());
		Assert.Equal("[2002]", _run.Server.Player["friendRequest"].ToJsonString());
	}

	[Fact]
	public void AConditionalQuestRefusesAPartyOutsideItsCondition()
	{
		JsonObject quest = _run.Server.Master["myPage"]["mstQuest"]["1"]["1"]["10102"].DeepClone().AsObject();
		quest["id"] = 10103;
		quest["linkSymbolId"] = 1;
		quest["enterConditional"] = "2-5-5";
		_run.Server.Master["myPage"]["mstQuest"]["1"]["1"]["10103"] = quest;
		_run.Server.Master["quest"]["10103"] = _run.Server.Master["quest"]["10102"].DeepClone();
		_run.Server.Player["userMap"]["1"]["areaInfo"]["1"]["releaseIds"] = "10101,10103";
		OpenAreaMap();
		ChooseQuest("10103");
		Tap(Popup + "Friend/ScrollView/2001");
		Assert.Contains("SelectConditionalButton [disabled]", Show());
		Tap(Popup + "Party/SelectConditionalButton");
		Assert.Contains("★5のフレンズだけで\\n構成されたパーティ限定のクエストです。", Show());
		Assert.Equal(20, (int)User["stamina"]);
	}

	[Fact]
	public void AnotherAreaIsChosenFromTheAreaList()
	{
		_run.Server.Player["userMap"]["1"]["areaInfo"]["2"] = new JsonObject { ["id"] = 2, ["releaseIds"] = "10201" };
		OpenAreaMap();
		Assert.Contains("titleText \"じゃんぐるちほー\"", Show());
		Tap("UI Root/Panels/AreaSelectButton");
		Assert.Contains("Name \"さばんなちほー\"", Show());
		Tap("UI Root/Panels/ScrollView/1");
		Assert.Contains("titleText \"さばんなちほー\"", Show());
		Assert.Equal(1, QuestSelectControl.selectAreaId);
	}

	// An area over SP_AREA_ID whose released quests are all gone from the master data tells so and shows the first area.
	[Fact]
	public void AnAreaOverSpAreaIdWithNoQuestOnTellsSoAndShowsTheFirstArea()
	{
		_run.Server.Player["userMap"]["1"]["areaInfo"]["2"] = new JsonObject { ["id"] = 2, ["releaseIds"] = "10201" };
		_run.Server.Player["userMap"]["1"]["areaInfo"]["1001"] = new JsonObject { ["id"] = 1001, ["releaseIds"] = "100199" };
		OpenAreaMap();
		Tap("UI Root/Panels/AreaSelectButton");
		Tap("UI Root/Panels/ScrollView/1001");
		string shown = Show();
		Assert.Contains("現在、イベントクエストは開催されていません。", shown);
		Assert.Contains("titleText \"さばんなちほー\"", shown);
	}

	[Fact]
	public void SharingTheRaidMarksItShared()
	{
		OpenAreaMap();
		Tap("UI Root/Raid/RaidRelief(Clone)");
		Assert.Equal(1, (int)Raid["requestFlg"]);
		Assert.Equal(0, (int)_run.Server.Player["formidableRaid"]["requestFlg"]);
		// the next time the map's help request is for the raid not yet shared
		Reopen();
		Tap("UI Root/Raid/RaidRelief(Clone)");
		Assert.Equal(1, (int)_run.Server.Player["formidableRaid"]["requestFlg"]);
	}

	[Fact]
	public void TheRaidBossLosesEachBattlesDamageAndPaysItsRewardOnce()
	{
		OpenAreaMap();
		Assert.Contains("BattleScene", GoToRaid());
		Assert.Equal(10, (int)User["stamina"]);
		// one friend alone: the raid's time runs out, the boss's HP left is what the battle shows
		Fight(90, 2);
		string left = Show().Split("boss_hp_number \"")[1].Split('"')[0];
		Tap("Window Root/LoseWindow");
		Assert.Contains("AreaMapScene", Tap("Window Root/MissionFailedWindow"));
		Assert.InRange((int)Raid["currentHp"], 1, 2999);
		Assert.Equal(left, ((int)Raid["currentHp"]).ToString("#,0"));
		Tap("UI Root/Raid/RaidQuestObject(Clone)");
		Tap("UI Root/Panels/ScrollView/1");
		Assert.Contains("BossHpNow \"" + left + "/\"", Show());

		// the whole party beats it
		Tap(Popup + "RaidBase/TryButton");
		Tap(Popup + "Friend/ScrollView/2001");
		Tap(Popup + "Party/SelectNormalButton");
		Assert.Contains("BattleResultScene", Fight(30, 0, 1, 2));
		Assert.Equal(0, (int)Raid["currentHp"]);
		Assert.Equal(1, (int)Raid["finishedFlg"]);
		foreach (string window in new[] { "ResultWindow(Clone)", "MissionClearWindow(Clone)", "PlayerLevelUpDialog(Clone)", "MissionClearWindow(Clone)" })
			Tap("Window Root/" + window);
		Assert.Contains("AreaMapScene", Tap("Window Root/MissionClearWindow(Clone)"));

		// back on the map the beaten raid's popup shows, its try button off, and closes; its panel pays the reward, once
		Assert.Contains("TryButton [disabled]", Show());
		Tap(Popup + "RaidBase/CloseButton");
		Assert.DoesNotContain("RaidBase", Show());
		Tap("UI Root/Raid/RaidQuestObject(Clone)");
		Tap("UI Root/Panels/ScrollView/1");
		Assert.Contains("強力セルリアン(10)の討伐報酬です。\\n野生解放の結晶", Show());
		Assert.Equal(4, (int)_run.Server.Player["userItem"]["7"]["count"]);
		Assert.Equal(200 + 10 + 100, (int)User["parkCoin"]); // the won battle's coins and the finder's reward
		Tap(Dialog + "WindowL/SingleButton");
		Tap("UI Root/Panels/ScrollView/1");
		Assert.Equal(4, (int)_run.Server.Player["userItem"]["7"]["count"]);
		Assert.Equal(2, (int)Raid["rewardStatus"]);
	}

	// The formidable enemy's own battle (quest 10902): its boss's HP and its reward are its own, the raid's stay.
	[Fact]
	public void AFormidableEnemysBattleAndRewardAreItsOwn()
	{
		JsonNode enemy = _run.Server.Player["formidableRaid"];
		OpenAreaMap();
		Tap("UI Root/Map/Objects/1");
		_run.Do("wait 1");
		Tap("UI Root/Panels/ScrollView/2");
		Tap(Popup + "RaidBase/TryButton");
		Tap(Popup + "Friend/ScrollView/2001");
		Tap(Popup + "Party/SelectNormalButton");
		Assert.Contains("BattleResultScene", Fight(30, 0, 1, 2));
		Assert.Equal(1, (int)enemy["finishedFlg"]);
		Assert.Equal(3000, (int)Raid["currentHp"]);
		foreach (string window in new[] { "ResultWindow(Clone)", "MissionClearWindow(Clone)", "PlayerLevelUpDialog(Clone)", "MissionClearWindow(Clone)", "MissionClearWindow(Clone)" })
			Tap("Window Root/" + window);
		// its reward from the raid list's reward button (RaidQuestListRaidIcon)
		Tap("UI Root/Raid/RaidQuestObject(Clone)");
		Tap("UI Root/Panels/RaidReward");
		Assert.Contains("ヒグマ(20)の討伐報酬です。", Show());
		Assert.Equal(6, (int)_run.Server.Player["userItem"]["10"]["count"]);
		Assert.Equal(2, (int)_run.Server.Player["userItem"]["7"]["count"]);
	}

	// An open quest's enemy (10201's, its first drop) brings a friend: the result shows it joining, new.
	[Fact]
	public void AFriendDroppedInAQuestJoinsAsNew()
	{
		_run.Server.Player["userMap"]["1"]["areaInfo"]["2"] = new JsonObject { ["id"] = 2, ["releaseIds"] = "10201" };
		OpenAreaMap();
		ChooseQuest("10201");
		Tap(Popup + "Friend/ScrollView/2001");
		Tap(Popup + "Party/SelectNormalButton");
		Assert.Contains("BattleResultScene", Fight(30, 0, 1, 2));
		Tap("Window Root/ResultWindow(Clone)");
		Tap("Window Root/MissionClearWindow(Clone)");
		string got = _run.Do("wait 6", "show");
		Assert.Contains("Name \"アライグマ\"", got);
		Assert.Contains("New <icon_status_new>", got);
	}

	// The training area (1001, over SP_AREA_ID; area 2 open unlocks it) chosen from the area list, its training quest cleared.
	void OpenTrainingArea()
	{
		_run.Server.Player["userMap"]["1"]["areaInfo"]["2"] = new JsonObject { ["id"] = 2, ["releaseIds"] = "10201" };
		_run.Server.Player["userMap"]["1"]["areaInfo"]["1001"] = new JsonObject { ["id"] = 1001, ["releaseIds"] = "100101" };
		_run.Server.Player["userClearQuestDifficulty"]["1"] = new JsonObject { ["1001"] = new JsonObject { ["100101"] = new JsonObject { ["difficultyList"] = "1" } } };
		OpenAreaMap();
		Tap("UI Root/Panels/AreaSelectButton");
		Tap("UI Root/Panels/ScrollView/1001");
		Assert.Contains("とっくんクエストにちょうせんできます。", Show()); // the first visit's note on the area
		Tap(Dialog + "WindowL/SingleButton");
	}

	// A training area (over SP_AREA_ID) whose training quests are all cleared offers its reset (LevelupReset): the server forgets
	// the area's clears, and after the OK the map is drawn again without the reset button.
	[Fact]
	public void ResettingAClearedTrainingAreaForgetsItsClears()
	{
		OpenTrainingArea();
		Assert.Contains("titleText \"とっくんちほー\"", Show());
		Tap("UI Root/Panels/TrainingRewardButton");
		Assert.Contains("/webview/training/reward.htm\"", Show()); // the reward page (WebViewManager)
		Tap("UI Root/WebviewPanel/TrainingRewardWindow/CloseButton");
		Assert.DoesNotContain("TrainingRewardWindow", Show());
		Tap("UI Root/Panels/TrainingResetButton");
		Assert.Contains("Text \"とっくんちほーのとっくんを\\nさいしょからやりなおしますか？\"", Show());
		Tap(Dialog + "Window/RightButton");
		_run.Do("wait 1");
		Assert.Null(_run.Server.Player["userClearQuestDifficulty"]["1"]["1001"]);
		Assert.Contains("Text \"とっくんちほーのとっくんを\\nさいしょにもどしました。\"", Show());
		Tap(Dialog + "Window/SingleButton");
		Assert.DoesNotContain("TrainingResetButton", Show());
	}

	// In an area over SP_AREA_ID the raid update button shows (a raid is on) and fetches the raid list again (RaidUpdate).
	[Fact]
	public void TheRaidUpdateInTheTrainingAreaFetchesTheRaidsAgain()
	{
		OpenTrainingArea();
		Raid["currentHp"] = 1200;
		Tap("UI Root/Panels/RaidUpdate");
		Assert.Equal(1200, UserData.trnRaidList[0].currentHp);
		Assert.Contains("RaidQuestListObjectLevel \"10\"", Show()); // the raid panels (QuestPanelControl.showQuest)
	}

	// The raid quest's field gimmick (EndContentEffectData.txt) shows on its popup and tells its hint.
	[Fact]
	public void TheRaidPopupTellsItsFieldGimmick()
	{
		OpenAreaMap();
		Tap("UI Root/Raid/RaidQuestObject(Clone)");
		Tap("UI Root/Panels/ScrollView/1");
		Tap(Popup + "RaidBase/FieldGimmick/Button");
		Assert.Contains("Text \"すなあらしのフィールドです。\\nてきのこうげきがあたりにくくなります。\"", Show());
	}

	// A formidable enemy (a raid of detail type 2) is listed on its symbol; its popup shows the boss's line (QuestPopupBossSerif).
	[Fact]
	public void AFormidableEnemysPopupShowsItsLine()
	{
		OpenAreaMap();
		Tap("UI Root/Map/Objects/1");
		_run.Do("wait 1");
		Tap("UI Root/Panels/ScrollView/2");
		Assert.Contains("Serif\n          _spBase\n          _text \"ここから先へは通さないぞ！\"", Show());
	}

	// A quest's result that brings a formidable enemy the player has not seen plays its entrance on the map
	// (FormidableEnemyInEffect), which ends by itself.
	[Fact]
	public void AFormidableEnemyFoundByAQuestMakesItsEntranceOnTheMap()
	{
		JsonNode enemy = _run.Server.Player["formidableRaid"];
		_run.Server.Player.Remove("formidableRaid");
		OpenAreaMap();
		ChooseQuest();
		Tap(Popup + "Friend/ScrollView/2001");
		Tap(Popup + "Party/SelectNormalButton");
		_run.Server.Player["formidableRaid"] = enemy; // the quest finds it
		Tap("AdvConsole/Skip");
		Fight(1);
		Tap("UI Root/StopButton");
		Tap("Window Root/OptionWindow/RetireButton");
		Tap("Window Root/GiveUpConfirmedDialog/GiveUpConfirmedYesButton");
		Assert.Contains("AreaMapScene", Tap("Window Root/MissionFailedWindow"));
		Assert.Contains("FormidableEnemyInEffect\n    _localEffect\n      _camera\n      _maskTop", Show());
		Assert.Contains("_base\n      _text <>", _run.Do("wait 3", "show")); // its text (EFFECT_TEXT 2 of EndContentEffectData.txt)
		Assert.DoesNotContain("FormidableEnemyInEffect", _run.Do("wait 5", "show"));
	}

	// A quest's campaign (MstCampaignQuestNotice) marks its symbol (QuestSelectCampaignAnime) and its panel with the time left
	// (QuestPanelCampaignTime).
	[Fact]
	public void AQuestsCampaignShowsItsTimeLeft()
	{
		_run.Server.Master["myPage"]["mstCampaignQuestNotice"]["1"]["endDatetime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 2 * 3600 + 60;
		OpenAreaMap();
		Assert.Contains("Objects\n      1\n        Campaign <>", Show());
		Tap("UI Root/Map/Objects/1");
		_run.Do("wait 1");
		Assert.Contains("Campaign <>\n          TimeText \"2時間\"", Show());
	}
}
