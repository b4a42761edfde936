using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The battle (BattleScene) played from taps and waits, and its result (BattleResultScene), through the Player and the server stand-in.
[Collection("Player")]
public class BattleSceneTests : IDisposable
{
	PlayerRun _run;
	JsonNode User => _run.Server.Player["user"];

	// Logs in as the server's player (tutorial over, today's bonus taken), starts quest 1-1-`quest` as QuestGoButton does
	// (LoadingScene, then BattleScene behind the tips) and taps the tips: the bus brings the party and the first wave comes.
	string IntoBattle(int quest, Action<JsonNode> user = null)
	{
		_run = new PlayerRun(PlayerRun.KnownUuid);
		User["tutorialProgress"] = TutorialData.TutorialEnd;
		_run.Server.Player["loginDay"] = DateTime.Now.ToString("yyyy-MM-dd");
		user?.Invoke(User);
		Assert.Contains("HomeScene", _run.Do("wait 3", "tap UI Root/TitleBg"));
		QuestSelectControl.selectMapId = 1;
		QuestSelectControl.selectAreaId = 1;
		AreaMapPopupControl.selectQuestId = quest;
		AreaMapPopupControl.selectRaidId = AreaMapPopupControl.selectCharaId = AreaMapPopupControl.selectSupporterId = 0;
		AreaMapPopupControl.limitTime = MasterData.mstQuest[1][1][quest].LimitTime;
		AreaMapPopupControl.selectDifficulty = Difficulty.Normal;
		AreaMapPopupControl.Continue = MasterData.mstQuest[1][1][quest].Continue;
		QuestPartyScrollControl.setectPartyId = UserData.trnUserBasic.activeDeckNo - 1;
		new GameObject("QuestGoButton", typeof(BoxCollider), typeof(QuestGoButton));
		_run.Do("wait 0.1");
		Assert.Contains("LoadingScene\nBattleScene", Tap("QuestGoButton"));
		return Tap("TipsLoading/Tips") + _run.Do("wait 5");
	}

	string Tap(params string[] paths) => string.Concat(paths.Select(path =>
	{
		string printed = _run.Do("tap " + path);
		Assert.DoesNotContain("cannot tap", printed);
		return printed;
	}));

	string Show() => _run.Do("show");

	// Brings the deck's three characters onto the field (rank 1, paid with KP).
	void Summon() => Tap("Icon Root/CharacterIcon0", "Icon Root/CharacterIcon1", "Icon Root/CharacterIcon2");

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
		Assert.Equal(3, Show().Split("RankText\n        text \"1\"").Length - 1);
		Assert.Contains("AdvTransitionScene\nBattleResultScene", _run.Do("wait 30"));
		Assert.Equal(60, (int)User["exp"]);
		Assert.Equal(3060, (int)User["gold"]);
		Assert.Equal(540, (int)User["stockExp"]);
		Assert.Equal(205, (int)User["parkCoin"]);
		Assert.Contains(_run.Server.Player["userCostume"].AsObject(), c => (int)c.Value["mstId"] == 1);
		Assert.Equal("", (string)_run.Server.Player["questToken"]);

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
}
