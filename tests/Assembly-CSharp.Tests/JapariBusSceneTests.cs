/*
 * Opens the Japari Bus scene from home and builds up its parts through BuildUpPopUp, checking the
 * server's userBusLevel and gold. AtBus passes any state change on to HomeStart.Home and closes
 * the scene's opening WindowL dialog before a test starts.
 */
using Xunit;

// Japari Bus: a part's build-up popup (level by the plus button, paid in gold), refused for too little gold or at the player's level.
[Collection("Player")]
public class JapariBusSceneTests
{
	/// <summary>
	/// This is the tap prefix for controls inside the build-up popup.
	/// </summary>
	const string PopUp = "tap UI Root/BuildUpPopUp/PopUp/";

	static PlayerRun AtBus(System.Action<System.Text.Json.Nodes.JsonObject> setUp = null)
	{
		PlayerRun run = HomeStart.Home(setUp);
		run.Open("JapariBusScene");
		run.Do("tap CommonDialog(Clone)/UI Popup Root/WindowL/SingleButton");
		return run;
	}

	[Fact]
	public void PartBuildUpRaisesItsLevelAndPaysGold()
	{
		using PlayerRun run = AtBus();
		// One tap on plus from level 0 asks 300 gold and enables LevelUpBtn; minus then takes the
		// step back and disables the button again.
		string popup = run.Do("tap UI Root/Panels/Body/BuildUpBtn", PopUp + "LevelUpControl/PlusBtn", "show");
		Assert.Contains("Label \"ボディ強化\"", popup);
		Assert.DoesNotContain("RightArrow", popup);	// this version shows only the bus in use (GameSettings.UPDATES_FUNCTIAON3)
		Assert.Contains("LevelUpBtn [enabled]", popup);
		// Removing carriage returns lets the indented, multi-line match hold whatever line endings
		// `show` uses.
		Assert.Contains("Need\n        Value\n          Label \"300\"", popup.Replace("\r", ""));
		Assert.Contains("LevelUpBtn [disabled]", run.Do(PopUp + "LevelUpControl/MinusBtn", "show"));
		// Plus and then LevelUpBtn; the wait lets the build-up finish before `show`. Body is
		// userBusLevel "2", now at level 1, and 3000 gold less 300 leaves 2700.
		string built = run.Do(PopUp + "LevelUpControl/PlusBtn", PopUp + "LevelUpBtn", "wait 5", "show");
		Assert.Equal(1, (int)run.Server.Player["userBusLevel"]["2"]["level"]);
		Assert.Equal(2700, (int)run.Server.Player["user"]["gold"]);
		Assert.Contains("Label \"LV1\"", built);
		Assert.Contains("Label \"+50%\"", built);
		Assert.Contains("Label \"2700\"", built);
		Assert.Contains("PartyScene", run.Do("tap UI Root/BackBtn"));
	}

	[Fact]
	public void TooLittleGoldIsRefused()
	{
		using PlayerRun run = AtBus(p => p["user"]["gold"] = 200);
		string popup = run.Do("tap UI Root/Panels/Eco/BuildUpBtn", PopUp + "LevelUpControl/PlusBtn", "show");
		Assert.Contains("LevelUpBtn [disabled]", popup);
		Assert.Contains("NextLevel\n        Value\n          Label \"0\"", popup.Replace("\r", ""));
		Assert.Equal("cannot tap UI Root/BuildUpPopUp/PopUp/LevelUpBtn\n", run.Do(PopUp + "LevelUpBtn").Replace("\r", ""));
		Assert.Equal(0, (int)run.Server.Player["userBusLevel"]["3"]["level"]);
	}

	[Fact]
	public void PartAtThePlayersLevelIsNotBuiltUp()
	{
		using PlayerRun run = AtBus(p => p["userBusLevel"]["1"]["level"] = 1);
		string refused = run.Do("tap UI Root/Panels/Interior/BuildUpBtn", "show");
		Assert.Contains("プレイヤーレベルが足りません。", refused);
		Assert.DoesNotContain("NowLevel", refused);
	}
}
