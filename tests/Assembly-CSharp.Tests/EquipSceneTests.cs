using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// A player logged in to a fresh server stand-in (saved uuid, title, update, login, home). The party screen that leads to
// the bus and equipment screens belongs to another job, so a test loads them as the party screen's buttons do.
sealed class EquipSession : IDisposable
{
	public readonly GameServer.Server Server = new GameServer.Server();
	readonly Player _player = new Player();

	public EquipSession(Action<JsonObject> setUp = null)
	{
		setUp?.Invoke(Server.Player);
		string dir = Path.Combine(Path.GetTempPath(), "equip-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), "{\"uuid\":\"" + Server.Player["uuid"] + "\"}");
		_player.Start(Server.Start(), dir);
		Assert.Contains("HomeScene", Do("wait 3", "tap UI Root/TitleBg"));
	}

	public JsonNode User => Server.Player["user"];

	public string Do(params string[] commands) => string.Concat(commands.Select(_player.Command));

	public string Load(string scene, EquipButton.equipType equip = EquipButton.equipType.ALL)
	{
		PartyData.SelectEquip = equip;
		PartyData.equipPreScene = string.Empty;
		Application.LoadLevel(scene);
		return Do("wait 0.1");
	}

	public void Dispose() { Server.Stop(); }
}

[Collection("Player")]
public class EquipSceneTests
{
	const string Dialog = "CommonDialog(Clone)/UI Popup Root/Window/";

	[Fact]
	public void AccessoryIsEquippedAndTakenOffFromTheListedCharacter()
	{
		using EquipSession s = new EquipSession();
		s.Load("EquipListScene", EquipButton.equipType.Accessory);
		Assert.Contains("EquipAccessoryScene", s.Do("tap UI Root/ScrollView/1"));
		string dialog = s.Do("tap UI Root/Tabs/2/mask", "tap UI Root/EquipListRoot/ScrollView/1", "show");
		Assert.Contains("_accessoryName \"ぼうし\"", dialog);
		Assert.Contains("_upAfter \"110\"", dialog);
		string equipped = s.Do("tap UI Root/DialogParent/EquipAccessoryDialog/_doneButton", "show");
		Assert.Equal(4, (int)s.Server.Player["userCharacter"]["1"]["equipAccessoryId"]);
		Assert.Equal(1, (int)s.Server.Player["userAccessory"]["4"]["equipCharacterId"]);
		Assert.Contains("_freeNum \"0\"", equipped);
		Assert.Contains("RemoveBtn [enabled]", equipped);
		Assert.Contains("_freeNum \"1\"", s.Do("tap UI Root/RemoveBtn", "show"));
		Assert.Equal(0, (int)s.Server.Player["userAccessory"]["4"]["equipCharacterId"]);
	}
}
