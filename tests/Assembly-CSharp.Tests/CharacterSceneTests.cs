using System;
using UnityEngine;
using Xunit;

// A character's status, buildup, limit break and kemolution.
[Collection("Player")]
public class CharacterSceneTests : IDisposable
{
	/// <summary>
	/// The dialog and box paths are taken from PartySceneTests, so both files tap the same objects.
	/// </summary>
	const string Dialog = PartySceneTests.Dialog, Box = PartySceneTests.Box;

	/// <summary>
	/// PartyData.Scene is static, so the mode this test leaves would otherwise carry into the next
	/// test of the collection.
	/// </summary>
	public void Dispose() => PartyData.Scene = string.Empty;	// as PartySceneTests

	[Fact]
	public void StatusShowsTheFriendAndItsStarMakesItAFavouriteOnTheServer()
	{
		using PlayerRun run = PartySceneTests.PartyMenu();
		Assert.Contains("CharacterStatusScene", run.Do("tap UI Root/organization", "wait 1", "tap UI Root/CharaPanel1/StatusBtn", "wait 1"));
		string status = run.Do("show");
		Assert.Contains("CharacterName \"サーバル\"", status);
		Assert.Contains("MaxLevel \"10\"", status);
		run.Do("tap UI Root/Root/CharacterStatus/ButtonFavorites");
		Assert.Equal(1, (int)run.Server.Player["userCharacter"]["1"]["protectFlg"]);
		// `show` prints a line break inside a label as a backslash and n, hence the doubled
		// backslash here.
		Assert.Contains("サーバルを\\nお気に入り登録しました。", run.Do("show"));
		Assert.Contains("PartyOrganizaationScene", run.Do("tap " + Dialog + "SingleButton", "tap UI Root/BackButton", "wait 1"));
	}

	[Fact]
	public void StatusShowsTheFriendshipDegreeInHundredthsOfItsMaximum()
	{
		// 40 of the maximum 200: 20
		using PlayerRun run = PartySceneTests.PartyMenu(player => player["userCharacter"]["1"]["friendshipDegree"] = 40);
		string status = run.Do("tap UI Root/organization", "wait 1", "tap UI Root/CharaPanel1/StatusBtn", "wait 1", "show");
		Assert.True(HomeStart.Shows(status, "UI Root/Root/CharacterStatus/Friendship"));
		// Digits are printed lowest first: font0 holds the units of 20 and font1 its tens.
		Assert.Contains("font0 \"0\"", status);
		Assert.Contains("font1 \"2\"", status);
	}

	[Fact]
	public void BuildupRaisesTheLevelAsFarAsTheStockExpGoesOnTheServerAndScreen()
	{
		// 100 stock EXP: フェネック (★1) reaches level 2 (60 EXP), not 3 (180)
		using PlayerRun run = PartySceneTests.PartyMenu(player => player["user"]["stockExp"] = 100);
		Assert.Contains("CharacterBuildupScene", run.Do("tap UI Root/buildup", "wait 1", "tap " + Box + "CharaPanel3", "wait 1"));
		// The second tap asks for level 3, which needs 180 EXP, so the preview stays at 2.
		Assert.Contains("After \"2\"", run.Do("tap UI Root/LevelUpControl/rightBtn", "tap UI Root/LevelUpControl/rightBtn", "show"));
		// The wait lets the server call and its result screen finish before the server's state is
		// read.
		run.Do("tap UI Root/BuildUpDoneBtn", "wait 3");
		Assert.Equal(2, (int)run.Server.Player["userCharacter"]["3"]["lv"]);
		// 100 stock EXP less the 60 spent on level 2 leaves 40.
		Assert.Equal(40, (int)run.Server.Player["user"]["stockExp"]);
		Assert.Contains("PartyOrganizaationScene", run.Do("tap UI Message Root/TouchArea", "wait 1"));
		Assert.Contains("LevelText \"2/10\"", run.Do("show"));
	}

	[Fact]
	public void LimitBreakSpendsTheCrystalAndGoldAndThenWantsMore()
	{
		using PlayerRun run = PartySceneTests.PartyMenu();
		Assert.Contains("CharacterLimitBreakScene", run.Do("tap UI Root/limitBreak", "wait 1", "tap " + Box + "CharaPanel7", "wait 1"));
		Assert.Contains("Label \"1500\"", run.Do("show"));
		run.Do("tap UI Root/ConfirmBtn");
		Assert.Contains("野生解放の結晶(★1)を消費し、アライグマを野生解放させますか？", run.Do("show"));
		run.Do("tap " + Dialog + "RightButton", "wait 3");
		Assert.Equal(1, (int)run.Server.Player["userCharacter"]["7"]["limitBreakCount"]);
		// 3000 gold less the 1500 shown on the window.
		Assert.Equal(1500, (int)run.Server.Player["user"]["gold"]);
		// Item 11 is the ★1 crystal, and the player held only one.
		Assert.Equal(0, (int)run.Server.Player["userItem"]["11"]["count"]);
		string again = run.Do("tap AnimationRoot/Objects", "wait 1", "show");
		Assert.Contains("After2 \"20\"", again);
		// No crystal is left, so a second limit break is refused by the disabled button, not by a
		// dialog.
		Assert.Contains("ConfirmBtn [disabled]", again);
		Assert.StartsWith("cannot tap", run.Do("tap UI Root/ConfirmBtn"));
	}

	[Fact]
	public void LimitBreakListMasksAFriendWithoutItsCrystalAndTellsWhyInsteadOfOpeningItsWindow()
	{
		// ヒグマ is ★3: the player holds only a ★1 crystal
		using PlayerRun run = PartySceneTests.PartyMenu();
		Assert.Contains("Label \"野生解放の結晶が\\n足りません\"", run.Do("tap UI Root/limitBreak", "wait 1", "show"));
		// The masked panel does not load the window; the reason is shown in its place.
		Assert.DoesNotContain("CharacterLimitBreakScene", run.Do("tap " + Box + "CharaPanel2", "wait 1"));
		Assert.Contains("Text \"野生解放の結晶が足りません。\"", run.Do("show"));
	}

	[Fact]
	public void KemolutionTurnsTheFriendIntoItsEvolutionForItsItems()
	{
		using PlayerRun run = PartySceneTests.PartyMenu();
		// The friend is chosen through the static and the scene is loaded directly, without going
		// through a list. Master id 11 is userCharacter 7's, which becomes 14.
		KemolutionManager.SelectCharaMstId = 11;
		EngineLoop.LoadScene("KemolutionScene");
		Assert.Contains("Label \"10/10\"", run.Do("wait 1", "show"));
		// Here the left button of the dialog confirms.
		run.Do("tap UI Root/KemolutionButton", "tap " + Dialog + "LeftButton");
		Assert.Equal(14, (int)run.Server.Player["userCharacter"]["7"]["mstId"]);
		Assert.Equal(0, (int)run.Server.Player["userItem"]["8"]["count"]);
		// 3000 gold less 1000.
		Assert.Equal(2000, (int)run.Server.Player["user"]["gold"]);
		Assert.Contains("PartyOrganizaationScene", run.Do("tap " + Dialog + "SingleButton", "wait 1"));
	}

	[Fact]
	public void KemolutionWithoutItsItemCannotBeStarted()
	{
		using PlayerRun run = PartySceneTests.PartyMenu(player => player["userItem"]["8"]["count"] = 0);
		KemolutionManager.SelectCharaMstId = 11;
		EngineLoop.LoadScene("KemolutionScene");
		// With no item, the tap opens no confirmation and the server is never asked.
		string refused = run.Do("wait 1", "tap UI Root/KemolutionButton", "show");
		Assert.DoesNotContain("CommonDialog", refused);
		Assert.Equal(11, (int)run.Server.Player["userCharacter"]["7"]["mstId"]);
	}
}
