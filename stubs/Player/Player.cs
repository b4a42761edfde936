// The start (stands in for the Unity player, which is not rebuilt): names the server (ConnectData.urlApp; the server stand-in
// runs in-process unless --server URL is given) and the data folder (Application.persistentDataPath), registers the scene
// list (Scenes), loads LogoScene and plays typed commands, one a line:
// tap PATH, drag PATH DX DY, touch X Y, type PATH TEXT, wait SECONDS, show, back, quit. After each it runs frames until nothing
// waits (EngineLoop, a request of WWWClientObject, a tween, iTween or Spine animation) or 30 game seconds pass, and prints each
// new scene name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

public class Player
{
	const float MAX_SECONDS = 30f;
	const int IDLE_FRAMES = 3;
	string _scene = string.Empty;

	public static void Main(string[] args)
	{
		string server = Arg(args, "--server") ?? new GameServer.Server().Start();
		string data = Arg(args, "--data") ?? Path.Combine(Path.GetTempPath(), "kemono-player");
		Player player = new Player();
		Console.Write(player.Start(server, data));
		for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
			Console.Write(player.Command(line));
	}

	static string Arg(string[] args, string name)
	{
		int i = Array.IndexOf(args, name);
		return 0 <= i && i + 1 < args.Length ? args[i + 1] : null;
	}

	/// <summary>Sets the server and data folder, loads LogoScene and runs it until idle; returns the printed text.</summary>
	public string Start(string serverUrl, string dataDir)
	{
		ConnectData.urlApp = serverUrl.TrimEnd('/') + "/";
		Application.persistentDataPath = dataDir;
		EngineLoop.Reset();
		Scenes.Register();
		EngineLoop.LoadScene("LogoScene");
		return Run(MAX_SECONDS, true);
	}

	/// <summary>Plays one command line; returns the printed text.</summary>
	public string Command(string line)
	{
		string[] words = line.Trim().Split(' ', 2);
		string arg = 1 < words.Length ? words[1].Trim() : string.Empty;
		switch (words[0])
		{
			case "tap":
				GameObject target = Existing(arg);
				return target != null && UICamera.Tap(target) ? Run(MAX_SECONDS, true) : "cannot tap " + arg + "\n";
			case "drag":
				// PATH DX DY: a flick on the object by that many pixels (up is positive)
				string[] move = arg.Split(' ');
				GameObject dragged = 2 < move.Length ? Existing(string.Join(" ", move, 0, move.Length - 2)) : null;
				Vector2 delta = 2 < move.Length ? new Vector2(float.Parse(move[^2], CultureInfo.InvariantCulture), float.Parse(move[^1], CultureInfo.InvariantCulture)) : Vector2.zero;
				return dragged != null && UICamera.Drag(dragged, delta) ? Run(MAX_SECONDS, true) : "cannot drag " + arg + "\n";
			case "touch":
				// X Y: a touch on that screen point, polled by the game in Update (the button is down for a frame, then up)
				string[] point = arg.Split(' ');
				Input.mousePosition = new Vector3(float.Parse(point[0], CultureInfo.InvariantCulture), float.Parse(point[^1], CultureInfo.InvariantCulture), 0f);
				Input.mouseDown = true;
				return Run(MAX_SECONDS, true);
			case "type":
				// PATH is the shortest prefix that names an active object; the rest is the text
				for (int i = arg.IndexOf(' '); 0 < i; i = arg.IndexOf(' ', i + 1))
				{
					GameObject field = Existing(arg.Substring(0, i));
					if (field == null) continue;
					TouchScreenKeyboard.lastOpened = null;
					string text = UICamera.Tap(field) ? Run(MAX_SECONDS, true) : string.Empty;
					TouchScreenKeyboard keyboard = TouchScreenKeyboard.lastOpened;
					if (keyboard == null) return text + "no keyboard opened by " + arg.Substring(0, i) + "\n";
					keyboard.text = arg.Substring(i + 1);
					keyboard.done = true;
					return text + Run(MAX_SECONDS, true);
				}
				return "cannot type into " + arg + "\n";
			case "wait":
				return Run(float.Parse(arg, CultureInfo.InvariantCulture), false) + Run(MAX_SECONDS, true);
			case "show":
				StringBuilder screen = new StringBuilder();
				foreach (GameObject root in EngineLoop.Roots()) Print(root.transform, 0, screen);
				return screen.ToString();
			case "back":
				Input.heldKey = KeyCode.Escape;
				return Run(MAX_SECONDS, true);
			case "quit":
				return string.Empty;
		}
		return "unknown command " + words[0] + "\n";
	}

	// Frames for `seconds` of unscaled time (a paused game, Time.timeScale 0, still runs frames), or until nothing waits for
	// IDLE_FRAMES frames (code polling in Update or with `yield return null` goes on a frame after what it polls ends); a
	// request in flight takes real time, as on the device.
	string Run(float seconds, bool untilIdle)
	{
		StringBuilder printed = new StringBuilder();
		for (float end = Time.realtimeSinceStartup + seconds, idle = 0; Time.realtimeSinceStartup < end;)
		{
			EngineLoop.Frame();
			if (Application.loadedLevelName != _scene) printed.AppendLine(_scene = Application.loadedLevelName);
			bool connecting = Live<WWWClientObject>().Any();
			if (connecting) Thread.Sleep((int)(EngineLoop.FrameTime * 1000));
			idle = connecting || EngineLoop.IsWaiting || Moving() ? 0 : idle + 1;
			if (untilIdle && IDLE_FRAMES <= idle) break;
		}
		return printed.ToString();
	}

	static IEnumerable<T> Live<T>() => EngineLoop.Roots().SelectMany(r => r.GetComponentsInChildren<T>());

	static bool Moving() =>
		Live<UITweener>().Any(t => t.enabled) || Live<iTween>().Any() ||
		Live<SkeletonAnimation>().Any(s => s.state?.GetCurrent(0) is Spine.TrackEntry e && !e.Loop && e.Time < e.EndTime);

	// The active object at a root-first path, as `show` prints it (nothing is made).
	static GameObject Existing(string path)
	{
		string[] names = path.Split('/');
		foreach (GameObject root in EngineLoop.Roots())
		{
			Transform t = root.name == names[0] ? root.transform : null;
			for (int i = 1; t != null && i < names.Length; i++) t = t.Cast<Transform>().FirstOrDefault(c => c.name == names[i]);
			if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
		}
		return null;
	}

	// An active object and its active children, indented, with each label's text, sprite's name and button's state.
	static void Print(Transform t, int depth, StringBuilder screen)
	{
		if (!t.gameObject.activeSelf) return;
		screen.Append(' ', depth * 2).Append(t.name);
		foreach (Component c in t.GetComponents<Component>())
		{
			if (c is UILabel label) screen.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
			else if (c is UI2DSprite sprite && sprite.sprite2D != null) screen.Append(" <").Append(sprite.sprite2D.name).Append('>');
			else if (c is UIButton button)
				screen.Append(button.enabled && UICamera.Hit(t.gameObject) == t.gameObject ? " [enabled]" : " [disabled]");
		}
		screen.AppendLine();
		foreach (Transform child in t) Print(child, depth + 1, screen);
	}
}
