using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Choosing and starting a quest on the quest map (AreaMapScene) and the raid on it, through the Player and the server stand-in.
[Collection("Player")]
public class QuestSceneTests : IDisposable
{
	const string Popup = "UI Root/Popup/Main/";
	readonly GameServer.Server _server = new GameServer.Server();
	readonly Player _player = new Player();
	readonly string _data = Path.Combine(Path.GetTempPath(), "quest-tests-" + Guid.NewGuid().ToString("N"));

	JsonNode User => _server.Player["user"];

	// Logs in as the server's player (its uuid saved, the tutorial over) and opens the quest map, as the footer does.
	string OpenAreaMap()
	{
		User["tutorialProgress"] = TutorialData.TutorialEnd;
		Directory.CreateDirectory(_data);
		File.WriteAllText(Path.Combine(_data, "PlayerPrefs.json"), "{\"uuid\":\"" + _server.Player["uuid"] + "\"}");
		AreaMapPopupControl.selectSupporterId = 0;
		_player.Start(_server.Start(), _data);
		_player.Command("wait 3");
		_player.Command("tap UI Root/TitleBg");
		return Reopen();
	}

	string Reopen()
	{
		SceneTransitionManager.LoadLevel("AreaMapScene", false, true, true);
		return _player.Command("wait 1");
	}

	string Tap(string path)
	{
		string printed = _player.Command("tap " + path);
		Assert.DoesNotContain("cannot tap", printed);
		return printed;
	}

	// The map's first symbol, its first quest and the normal difficulty: the popup's next step is shown.
	void ChooseQuest(string quest = "10101")
	{
		Tap("UI Root/Map/Objects/1");
		_player.Command("wait 1");
		Tap("UI Root/Panels/ScrollView/" + quest);
		Tap(Popup + "Difficulty/Buttons/SelectNormalButton");
	}

	string Show() => _player.Command("show");

	public void Dispose()
	{
		_server.Stop();
		Directory.Delete(_data, true);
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
}
