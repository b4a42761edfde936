using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The battle (BattleScene) played from taps and waits, and its result (BattleResultScene), through the Player and the server stand-in.
[Collection("Player")]
public class BattleSceneTests : IDisposable
{
	/// <summary>
	/// Tests in this class share static state (selections, PlayerPrefs, Time.timeScale,
	/// GameSettings), so the Player collection keeps xUnit from running them in parallel.
	/// </summary>
	PlayerRun _run;
	JsonNode User => _run.Server.Player["user"];

	// Logs in as the server's player (tutorial over, today's bonus taken, `user` changed), starts quest 1-1-`quest` with the
	// friend `supporter` as the quest popup and QuestGoButton do (LoadingScene, then BattleScene behind the tips; a start story
	// in `storiesRead` is skipped) and taps the tips: the bus brings the party and the first wave comes.
	void IntoBattle(int quest, Action<JsonNode> user = null, int supporter = 0, string storiesRead = "")
	{
		_run = new PlayerRun(PlayerRun.KnownUuid);
		User["tutorialProgress"] = TutorialData.TutorialEnd;
		_run.Server.Player["loginDay"] = DateTime.Now.ToString("yyyy-MM-dd");
		user?.Invoke(User);
		Assert.Contains("HomeScene", _run.Do("wait 3", "tap UI Root/TitleBg"));
		PlayerPrefs.SetString("advFlg", storiesRead);
		QuestSelectControl.selectMapId = 1;
		QuestSelectControl.selectAreaId = 1;
		AreaMapPopupControl.selectQuestId = quest;
		AreaMapPopupControl.selectRaidId = AreaMapPopupControl.selectCharaId = 0;
		AreaMapPopupControl.selectSupporterId = supporter;
		AreaMapPopupControl.limitTime = MasterData.mstQuest[1][1][quest].LimitTime;
		AreaMapPopupControl.selectDifficulty = Difficulty.Normal;
		AreaMapPopupControl.Continue = MasterData.mstQuest[1][1][quest].Continue;
		// activeDeckNo counts from 1 and setectPartyId from 0, so deck 1 becomes party 0.
		QuestPartyScrollControl.setectPartyId = UserData.trnUserBasic.activeDeckNo - 1;
		// A button made here so the test can tap it as the popup's own would be tapped.
		new GameObject("QuestGoButton", typeof(BoxCollider), typeof(QuestGoButton));
		// One short wait lets the frame loop wake the new button before it is tapped.
		_run.Do("wait 0.1");
		Assert.Contains("LoadingScene\nBattleScene", Tap("QuestGoButton"));
		Tap("TipsLoading/Tips");
		_run.Do("wait 5");
	}

	/// <summary>
	/// Taps each path in order and joins what was printed, so a scene change caused by any of the
	/// taps can be asserted. A "cannot tap" fails the test at that step.
	/// </summary>
	string Tap(params string[] paths) => string.Concat(paths.Select(path =>
	{
		string printed = _run.Do("tap " + path);
		Assert.DoesNotContain("cannot tap", printed);
		return printed;
	}));

	string Show() => _run.Do("show");

	// Brings the deck's three characters onto the field (rank 1, paid with KP).
	void Summon() => Tap("Icon Root/CharacterIcon0", "Icon Root/CharacterIcon1", "Icon Root/CharacterIcon2");

	/// <summary>
	/// `_run` stays null if the PlayerRun constructor threw.
	/// </summary>
	public void Dispose() => _run?.Dispose();

	[Fact]
	public void ABattleWonFromTapsPostsTheResultAndTheResultScreensShowWhatTheServerGave()
	{
		IntoBattle(10102);
		string field = Show();
		Assert.Contains("Wave \"Wave 1/1\"", field);
		Assert.Contains("EnemyCounter \"1\"", field);
		Assert.Contains("text \"-\"", field);
		Assert.DoesNotContain("CharacterIcon3", field);

		Summon();
		// Split gives one more piece than there are matches, so 3 means three characters at rank
		// 1.
		Assert.Equal(3, Show().Split("RankText\n        text \"1\"").Length - 1);
		// a skill: Completed.skill0 takes its first call for the initialisation (skill0InitFlg), the next one cuts in
		Tap("Icon Root/CharacterIcon0/SkillMax");
		Assert.DoesNotContain("SingleSkillWindow", Show());
		Tap("Icon Root/CharacterIcon0/SkillMax");
		Assert.Contains("SkillNameText \"サーバルのわざ\"", Show());
		// Thirty seconds covers the fight, the transition story and the result post.
		Assert.Contains("AdvTransitionScene\nBattleResultScene", _run.Do("wait 30"));
		Assert.Equal(60, (int)User["exp"]);
		// 3000 starting gold plus the 60 the clear screen shows.
		Assert.Equal(3060, (int)User["gold"]);
		Assert.Equal(540, (int)User["stockExp"]);
		Assert.Equal(205, (int)User["parkCoin"]);
		Assert.Contains(_run.Server.Player["userCostume"].AsObject(), c => (int)c.Value["mstId"] == 1);
		// Posting the result empties the quest token.
		Assert.Equal("", (string)_run.Server.Player["questToken"]);
		// With DEFAULT_TIME as the fallback, this fails when no clear time was saved under quest
		// 10102's key.
		Assert.NotEqual(BattleTimeSaveManager.DEFAULT_TIME, PlayerPrefs.GetInt("ClearTime1-1-10102-1", BattleTimeSaveManager.DEFAULT_TIME));

		Tap("Window Root/ResultWindow(Clone)", "Window Root/MissionClearWindow(Clone)");
		string clear = Show();
		Assert.Contains("playerExp \"60\"", clear);
		Assert.Contains("stockExp \"40\"", clear);
		Assert.Contains("gold \"60\"", clear);
		Assert.Contains("EXPNumber \"EXP+13\"", clear);
		Tap("Window Root/TreasureBoxEffectBg");
		Assert.Contains("Label \"[ffff00]なつのふく（M）[-]を1着獲得しました！\"", Show());
		Tap("Window Root/TreasureBoxDialog/Button");
		Assert.DoesNotContain("TreasureBoxDialog", Show());
		Assert.Contains("AreaMapScene", Tap("Window Root/MissionClearWindow(Clone)"));
	}

	// The enemy drops coins before two of one costume: the coins, then the costume once with both counted.
	[Fact]
	public void TheTreasureShowsEachDropOnceWithItsWholeAmount()
	{
		// The lambda ignores its argument and edits the server's master quest before login, so the
		// game loads these drops: 5 coins, then the costume twice with amount 1.
		IntoBattle(10102, user => _run.Server.Master["quest"]["10102"]["mstWave"]["1"]["enemyList"][0]["drop"] = JsonNode.Parse(
			"[{\"type\":2,\"typeValue\":0,\"amount\":5,\"addAmount\":0,\"size\":0,\"color\":0}," + string.Join(",", Enumerable.Repeat(
			"{\"type\":6,\"typeValue\":1,\"amount\":1,\"addAmount\":0,\"size\":1,\"color\":1}", 2)) + "]"));
		Summon();
		Assert.Contains("BattleResultScene", _run.Do("wait 30", "wait 30"));
		Tap("Window Root/ResultWindow(Clone)", "Window Root/MissionClearWindow(Clone)", "Window Root/TreasureBoxEffectBg");
		Assert.Contains("ジャバリコインを[ffff00]5枚[-]獲得しました！", Show());
		Tap("Window Root/TreasureBoxDialog/Button");
		// The two costume drops of 1 appear as one message of 2.
		Assert.Contains("Label \"[ffff00]なつのふく（M）[-]を2着獲得しました！\"", Show());
		Tap("Window Root/TreasureBoxDialog/Button");
		Assert.DoesNotContain("TreasureBoxDialog", Show());
	}

	[Fact]
	public void ALostBattleWithoutContinuesPostsTheFailureAndGoesBackToTheMap()
	{
		IntoBattle(10000);
		// No one is summoned, so the battle is lost within the wait.
		_run.Do("wait 40");
		Assert.Contains("LoseWindow", Show());
		Tap("Window Root/LoseWindow");
		string failed = Show();
		Assert.DoesNotContain("LoseDialog", failed);
		Assert.Contains("MissionFailedWindow", failed);
		Assert.Contains(BattleHint(failed), failed);
		Assert.DoesNotContain("character3", failed);
		Assert.Contains("AreaMapScene", Tap("Window Root/MissionFailedWindow"));
		Assert.Equal("", (string)_run.Server.Player["questToken"]);
		Assert.Equal(0, (int)User["exp"]);
		// A failure leaves gold at its starting 3000.
		Assert.Equal(3000, (int)User["gold"]);
	}

	// the hint the failure window shows, one of BattleManager.MissionFailedHints
	static string BattleHint(string screen) => screen.Split('\n').First(l => l.Contains("hintText")).Split('"')[1];

	[Fact]
	public void ALostBattleContinuedForAKirakiraGoesOnAndCanStillBeWon()
	{
		IntoBattle(10102);
		_run.Do("wait 40");
		Tap("Window Root/LoseWindow");
		Assert.Contains("kirakira \"(現在のキラキラ所持数:[6cffec]100[-]個)\"", Show());
		Tap("Window Root/LoseDialog/ContinueBUtton");
		// A continue costs one kirakira: 100 becomes 99.
		Assert.Equal(99, (int)User["freeMoney"]);
		string field = Show();
		Assert.DoesNotContain("LoseDialog", field);
		Assert.Contains("TotalKemonoPoint \"2,000\"", field);
		Summon();
		Assert.Contains("BattleResultScene", _run.Do("wait 30"));
		Assert.Equal(60, (int)User["exp"]);
	}

	[Fact]
	public void TheKemonoLevelNeedsItsKpAndAContinueGivesTwiceTheKpSpent()
	{
		IntoBattle(10102);
		Tap("Icon Root/Kp_up");
		Assert.Contains("KLvText \"1\"", Show());
		_run.Do("wait 40");
		// The second Kp_up comes after a continue, which brings in enough KP for level 2.
		Tap("Window Root/LoseWindow", "Window Root/LoseDialog/ContinueBUtton", "Icon Root/Kp_up");
		string up = Show();
		Assert.Contains("KLvText \"2\"", up);
		Assert.Contains("KpNumber \"3,000\"", up);
		Assert.DoesNotContain("TotalKemonoPoint \"2,", up);
		_run.Do("wait 40");
		Tap("Window Root/LoseWindow", "Window Root/LoseDialog/ContinueBUtton");
		// The second continue gives 4,000, as the test name says (twice the KP spent), against
		// 2,000 the first time.
		Assert.Contains("TotalKemonoPoint \"4,000\"", Show());
		// Two continues: 100 − 2 = 98.
		Assert.Equal(98, (int)User["freeMoney"]);
	}

	[Fact]
	public void WithoutKirakiraTheContinueOffersToBuyAndGivingUpAsksFirst()
	{
		IntoBattle(10102, user => user["freeMoney"] = 0);
		_run.Do("wait 40");
		Tap("Window Root/LoseWindow", "Window Root/LoseDialog/ContinueBUtton");
		string buy = Show();
		Assert.DoesNotContain("LoseDialog", buy);
		// With none held, the count appears in red.
		Assert.Contains("kirakira \"（現在のキラキラ所持数：[FF0000]0[-]個）\"", buy);
		Tap("Window Root/PurchaseConfirmedDialog/PurchaseConfirmedNoButton", "Window Root/LoseDialog/GiveUpButton");
		Assert.Contains("GiveUpConfirmedDialog", Show());
		Tap("Window Root/GiveUpConfirmedDialog/GiveUpConfirmedNoButton");
		Assert.Contains("LoseDialog", Show());
		// The first No returned to LoseDialog, so this Yes is the real give-up.
		Tap("Window Root/LoseDialog/GiveUpButton", "Window Root/GiveUpConfirmedDialog/GiveUpConfirmedYesButton");
		Assert.Contains("AreaMapScene", Tap("Window Root/MissionFailedWindow"));
		Assert.Equal(0, (int)User["freeMoney"]);
		Assert.Equal("", (string)_run.Server.Player["questToken"]);
	}

	[Fact]
	public void TheOptionWindowPausesAndItsRetireEndsTheQuestAfterAsking()
	{
		IntoBattle(10102);
		Tap("UI Root/StopButton");
		Assert.Contains("OptionWindow", Show());
		// The option window pauses the battle by setting timeScale to 0.
		Assert.Equal(0f, Time.timeScale);
		Tap("Window Root/OptionWindow/RetireButton");
		Assert.Contains("GiveUpConfirmedDialog", Show());
		Tap("Window Root/GiveUpConfirmedDialog/GiveUpConfirmedNoButton", "Window Root/OptionWindow/ContinueButton");
		Assert.DoesNotContain("OptionWindow", Show());
		// Resuming restores the battle's speed of 1.2, not 1.
		Assert.Equal(1.2f, Time.timeScale);
		Tap("UI Root/StopButton", "Window Root/OptionWindow/RetireButton", "Window Root/GiveUpConfirmedDialog/GiveUpConfirmedYesButton");
		Assert.Contains("AreaMapScene", Tap("Window Root/MissionFailedWindow"));
		Assert.Equal(0, (int)User["exp"]);
	}

	[Fact]
	public void TwoWavesWonRaiseThePlayersLevelAndTheEndingStoryFollows()
	{
		// Marking the 1-1 start story as read lets the battle begin without it. Starting from 90
		// exp, the win reaches level 2.
		IntoBattle(10101, user => user["exp"] = 90, storiesRead: (int)SceneStart.advType.MAIN_BATTLE_START + "-1-1,");
		Summon();
		// Twelve seconds is enough for wave 1 to fall.
		_run.Do("wait 12");
		Assert.Contains("Wave \"Wave 2/2\"", Show());
		Assert.Contains("BattleResultScene", _run.Do("wait 30"));
		Assert.Equal(2, (int)User["level"]);
		Tap("Window Root/ResultWindow(Clone)", "Window Root/MissionClearWindow(Clone)");
		string levelUp = Show();
		Assert.Contains("Lv\n        BeforeParam \"1\"\n        AfterParam \"2\"", levelUp);
		Assert.Contains("Ap\n        BeforeParam \"20\"\n        AfterParam \"22\"", levelUp);
		Tap("Window Root/PlayerLevelUpDialog(Clone)", "Window Root/MissionClearWindow(Clone)", "Window Root/TreasureBoxEffectBg");
		Assert.Contains("を1個獲得しました！", Show());
		Tap("Window Root/TreasureBoxDialog/Button", "Window Root/TreasureBoxDialog/Button");
		Assert.Contains("StoryScene", Tap("Window Root/MissionClearWindow(Clone)"));
		Assert.Contains("NameText \"サーバル\"", Show()); // the area's ending story (main_end_battle_1_2.txt)
	}

	[Fact]
	public void AFriendJoinsOnTapAndACharacterWonIsShownAsNew()
	{
		IntoBattle(10001, supporter: 2001);
		Tap("Icon Root/SupporterIcon");
		_run.Do("wait 2");
		Assert.Contains("Second \"27\"", Show());
		Summon();
		Assert.Contains("BattleResultScene", _run.Do("wait 30", "wait 30", "wait 30"));
		Assert.Contains(_run.Server.Player["userCharacter"].AsObject(), c => (int)c.Value["mstId"] == 11);
		Tap("Window Root/ResultWindow(Clone)", "Window Root/MissionClearWindow(Clone)");
		// The new-character screen needs a few seconds to appear after the clear window.
		string got = _run.Do("wait 6", "show");
		Assert.Contains("Name \"アライグマ\"", got);
		Assert.Contains("New <icon_status_new>", got);
		_run.Do("wait 2");
		Tap("Window Root/MissionClearWindow(Clone)");
		Assert.Contains("AreaMapScene", Tap("Window Root/MissionClearWindow(Clone)"));
	}

	[Fact]
	public void DashSpeedsTheBattleUpAndOnlyADebugBuildsNaviDefeatsEveryEnemy()
	{
		IntoBattle(10102);
		Tap("UI Root/Dash");
		Assert.Equal(BattleManager.DashTimeScale, Time.timeScale);
		Tap("UI Root/Navi");
		Assert.Contains("EnemyCounter \"1\"", Show());
		// DEBUG_BUILD is static. The finally puts it back so later tests run as a release build.
		GameSettings.DEBUG_BUILD = true;
		try
		{
			Assert.Contains("BattleResultScene", Tap("UI Root/Navi"));
		}
		finally
		{
			GameSettings.DEBUG_BUILD = false;
		}
		// The Navi win pays the same 3060 gold as a fought win.
		Assert.Equal(3060, (int)User["gold"]);
	}

	[Fact]
	public void AResultTheServerRefusesIsOfferedAgainAndSentOnRetry()
	{
		IntoBattle(10102);
		string token = (string)_run.Server.Player["questToken"];
		// The server refuses a result that carries a token other than the one it issued.
		_run.Server.Player["questToken"] = "lost";
		Summon();
		string refused = _run.Do("wait 30");
		Assert.DoesNotContain("BattleResultScene", refused);
		// Show prints newlines as "\n", so the dialog text is matched in that form.
		Assert.Contains(WWWKit.WWWClient.ERROR_TEMP_TEXT.Replace("\n", "\\n"), Show());
		Assert.Equal(0, (int)User["exp"]);
		// With the token restored, the retry button posts the same result and it is accepted.
		_run.Server.Player["questToken"] = token;
		Assert.Contains("BattleResultScene", Tap("CommonDialog(Clone)/UI Popup Root/Window/SingleButton"));
		Assert.Equal(60, (int)User["exp"]);
	}
}
