// The start: does the host's part. It registers the scenes, starts on the menu scene, runs the
// player loop in frames of 1/30 s and reads typed commands, one a line, until `quit` or the end
// of the input. `set` lines typed before any other command apply before the game starts.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Printed for an unknown command and for an unknown set key; Peer.Help is folded in so the
	/// peer sub-commands are listed too.
	/// </summary>
	const string Help = "commands: press <object>, hold <player>, release <player>, type <field> <text>, key <KeyCode>, "
		+ "wait <seconds>, hit <objectA> <objectB>, show, set platform|server|data|photon|screen <value>, "
		+ "peer <command> (a second online player: " + Peer.Help + "), quit";

	public static int Main(string[] args)
	{
		Scenes.RegisterAll();
		bool started = false;
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// At most three parts: the third keeps the rest of the line, spaces included, so "type
			// Email a b" gives the field Email the text "a b".
			string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			if (w[0] == "quit") break;
			// Only lines other than set trigger the start, so set lines placed first change
			// platform, paths or screen size before the menu scene is built.
			if (!started && w[0] != "set")
			{
				Start();
				started = true;
			}
			// A failing command, such as one with a missing argument or naming an unknown object,
			// is reported and reading goes on.
			try
			{
				Do(w);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
			if (EngineHost.QuitRequested) break;
		}
		// With no command besides set, quit or the end of input, the game is still started once.
		if (!started) Start();
		return 0;
	}

	static void Start()
	{
		Application.LoadLevel(Scenes.Menu);
		EngineHost.Run(2f, Play.Frame);
	}

	static void Do(string[] w)
	{
		string arg = w.Length > 1 ? w[1] : null;
		switch (w[0])
		{
			case "press": Play.Press(Rest(w)); break;
			case "hold": Play.Hold(int.Parse(arg)); break;
			case "release": Play.Release(); break;
			case "type": Play.Type(arg, w.Length > 2 ? w[2] : ""); break;
			case "key": Play.Key((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
			// wait, show, set and unknown commands return here; every other command is followed by
			// half a second of frames so the game reacts before the next line is read.
			case "wait": EngineHost.Run(float.Parse(arg, CultureInfo.InvariantCulture), Play.Frame); return;
			case "hit": Play.Hit(arg, w[2]); break;
			case "peer": Console.WriteLine(Peer.Command(Rest(w))); break;
			case "show": Console.Write(Scenes.Describe()); return;
			case "set": Set(arg, w[2]); return;
			default: Console.WriteLine(Help); return;
		}
		EngineHost.Run(0.5f, Play.Frame);
	}

	static string Rest(string[] w)
	{
		return string.Join(" ", w, 1, w.Length - 1);
	}

	static void Set(string what, string value)
	{
		switch (what)
		{
			case "platform": Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), value, true); break;
			case "server":
				Environment.SetEnvironmentVariable("EVLEVIO_SERVICE_URL", value);
				if (EvleVioManager.instance != null) EvleVioManager.instance.serviceAddress = value;
				break;
			case "data": Application.persistentDataPath = value; break;
			case "photon": ExitGames.Client.Photon.LoadBalancing.RoomServer.Address = value; break;
			case "screen":
				string[] size = value.Split('x');
				Screen.width = int.Parse(size[0]);
				Screen.height = int.Parse(size[1]);
				break;
			default: Console.WriteLine(Help); break;
		}
	}
}
