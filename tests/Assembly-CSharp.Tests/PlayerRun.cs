using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The Player tests share the engine's static state: one at a time.
[CollectionDefinition("Player", DisableParallelization = true)]
public class PlayerCollection { }

// A start of the program as `dotnet run --project stubs/Player` makes it: the server stand-in in-process, a new data folder,
// and, when a uuid is given, that player's uuid already kept in PlayerPrefs.
public sealed class PlayerRun : IDisposable
{
	public readonly GameServer.Server Server = new GameServer.Server();
	public readonly Player Player = new Player();
	public readonly string Data = Path.Combine(Path.GetTempPath(), "kemono-test-" + Guid.NewGuid().ToString("N"));
	public readonly string Output;

	/// <summary>
	/// Taken once, when the class is first used, as copies, so the game emptying its own
	/// dictionaries never touches this snapshot.
	/// </summary>
	static readonly Dictionary<FieldInfo, Dictionary<int, SenarioControl>> Scenarios = typeof(TutorialData).GetFields()
		.Where(f => f.FieldType == typeof(Dictionary<int, SenarioControl>)).ToDictionary(f => f, f => new Dictionary<int, SenarioControl>((Dictionary<int, SenarioControl>)f.GetValue(null)));

	public PlayerRun(string uuid = null)
	{
		// The server is started first: the Player needs its url.
		string url = Server.Start();
		// a new device: the resource versions the game keeps in a static singleton are read again from the new data folder
		typeof(ResourceVersionManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		PartyData.Scene = string.Empty;	// and the party screen's mode, which the game keeps in a static,
		// and the tutorial's scenarios, which TutorialManager.setSenarioData empties as it goes from one to the next
		foreach (FieldInfo f in Scenarios.Keys) f.SetValue(null, new Dictionary<int, SenarioControl>(Scenarios[f]));
		// and no tutorial battle waiting (a new player's test may stop before it)
		foreach (string f in new[] { "_type", "_wave" }) typeof(BattleManager).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1);
		BattleManager._tutorialEndCB = null;
		BattleResultControl._dropCharacterID.Clear();	// and no friend of a result left unshown
		UserData.mapId = UserData.areaId = UserData.questId = -1;	// and no quest of the last start for the map to come back to
		// Set before the Player starts, so the game reads and writes only this run's folder.
		Application.persistentDataPath = Data;
		// Kept before the start, so the title finds the uuid as on a device that has played
		// before.
		if (uuid != null) PlayerPrefs.SetString("uuid", uuid);
		Output = Player.Start(url, Data);
	}

	// The uuid of the player the server stand-in holds.
	public static string KnownUuid => (string)new GameServer.Server().Player["uuid"];

	// Plays the command lines and returns what the Player printed.
	public string Do(params string[] lines) => string.Concat(lines.Select(Player.Command));

	public void Dispose()
	{
		Server.Stop();
		// The data folder is removed with everything in it.
		Directory.Delete(Data, true);
	}
}
