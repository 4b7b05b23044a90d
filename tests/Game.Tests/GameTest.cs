// Shared set-up of the tests: each test gets a fresh engine, the game's static state as a new
// process has it, a new data folder and device, and the example's scenes; the account service
// stand-in answers on a loopback port for the whole run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
	static readonly string serviceUrl = StartService();
	// Static collections that start empty are emptied again; every other field gets its first value back.
	static readonly HashSet<FieldInfo> emptyAtStart = new HashSet<FieldInfo>();
	static readonly Dictionary<FieldInfo, object> statics = Snapshot();

	protected GameTest()
	{
		Fresh();
		Application.persistentDataPath = Directory.CreateTempSubdirectory("game-test").FullName;
		SystemInfo.deviceUniqueIdentifier = Guid.NewGuid().ToString("N");
		Application.platform = RuntimePlatform.Android;
		Screen.width = 800;
		Screen.height = 480;
	}

	static void Fresh()
	{
		EngineHost.Reset();
		foreach (KeyValuePair<FieldInfo, object> s in statics)
		{
			if (!emptyAtStart.Contains(s.Key)) s.Key.SetValue(null, s.Value);
			else if (s.Value is IList list) list.Clear();
			else ((IDictionary)s.Value).Clear();
		}
		ExitGames.Client.Photon.LoadBalancing.RoomServer.Reset();
		Environment.SetEnvironmentVariable("EVLEVIO_SERVICE_URL", serviceUrl);
		Scenes.RegisterAll();
	}

	// The game started again, as a new process on the same device and data folder (and maybe another service).
	protected static void Restart(string service = null)
	{
		Fresh();
		if (service != null) Environment.SetEnvironmentVariable("EVLEVIO_SERVICE_URL", service);
		StartGame();
	}

	// The game as it starts: the menu scene, with time for the account panel to connect.
	protected static void StartGame()
	{
		Application.LoadLevel(Scenes.Menu);
		Wait(2f);
	}

	protected static void Wait(float seconds)
	{
		EngineHost.Run(seconds, Play.Frame);
	}

	// Every writable static field of the game and its stand-ins (the engine resets its own).
	static Dictionary<FieldInfo, object> Snapshot()
	{
		Dictionary<FieldInfo, object> values = new Dictionary<FieldInfo, object>();
		foreach (Assembly assembly in new[] { typeof(GameController).Assembly, typeof(UILabel).Assembly })
			foreach (Type type in assembly.GetTypes())
			{
				if (type.IsGenericTypeDefinition || type.Namespace == "UnityEngine") continue;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly)
					{
						values[f] = f.GetValue(null);
						if (values[f] is ICollection c && c.Count == 0 && !(c is Array) && (c is IList || c is IDictionary)) emptyAtStart.Add(f);
					}
			}
		return values;
	}

	static string StartService()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string port = ((IPEndPoint)probe.LocalEndpoint).Port.ToString();
		probe.Stop();
		MethodInfo main = Assembly.Load("EvleVioServer").EntryPoint;
		new Thread(() => main.Invoke(null, new object[] { new[] { port } })) { IsBackground = true }.Start();
		Thread.Sleep(300);
		return "http://127.0.0.1:" + port + "/";
	}
}
