// Stand-in for Unity's Application, Screen, SystemInfo, Time, Resources, Debug, PlayerPrefs and Input (engine stand-in); host-settable where a device would answer.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7,
		IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>
		/// Unity's persistentDataPath is a fixed, read-only per-application folder; here it starts
		/// under the system temp path and the host may set it.
		/// </summary>
		static string dataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// Unity's platform is read-only and names the device actually running; here it can be set
		/// and defaults to Android.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>
		/// Always true in this stub, while Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static bool runInBackground { get; set; }
		/// <summary>Host-settable; created when first asked for.</summary>
		public static string persistentDataPath { get { Directory.CreateDirectory(dataPath); return dataPath; } set { dataPath = value; } }

		public static void LoadLevel(string name) { EngineHost.RequestLoad(name, null); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation();
			EngineHost.RequestLoad(name, op);
			return op;
		}

		/// <summary>
		/// The URL is only printed to the console, whereas Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		public static void Quit()
		{
			EngineHost.QuitRequested = true;
			foreach (var c in EngineHost.comps.ToArray()) if (c is MonoBehaviour m && !m.dead) Magic.Call(m, "OnApplicationQuit");
		}
	}

	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public static class Screen
	{
		/// <summary>
		/// Screen size can be set here and defaults to 800 by 480, where Unity reports the real
		/// display and offers no setter.
		/// </summary>
		public static int width { get; set; } = 800;
		public static int height { get; set; } = 480;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo
	{
		/// <summary>Defaults to a hash of the machine name, stable across runs like a device's.</summary>
		public static string deviceUniqueIdentifier { get; set; } =
			Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return EngineHost.resources.TryGetValue(path, out var o) ? o : null; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			var o = Load(path);
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + (message ?? "Null")); }
		public static void LogError(object message) { Console.WriteLine("Error: " + (message ?? "Null")); }
	}

	/// <summary>Kept in PlayerPrefs.json under persistentDataPath, written on each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string file;

		static Dictionary<string, string> Prefs()
		{
			var f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
			if (prefs == null || f != file)
			{
				file = f;
				prefs = File.Exists(f) ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(f)) : new Dictionary<string, string>();
			}
			return prefs;
		}
		public static string GetString(string key, string defaultValue = "") { return Prefs().TryGetValue(key, out var v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Prefs()[key] = value; Save(); }
		public static void Save() { var p = Prefs(); File.WriteAllText(file, System.Text.Json.JsonSerializer.Serialize(p)); }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, KeypadEnter = 271, Mouse0 = 323, Mouse1, Mouse2
	}

	/// <summary>Host-fed input: Down/Up are true during the first frame stepped after the change.</summary>
	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; set; }

		public static void SetKey(KeyCode key, bool isDown)
		{
			if (isDown ? !held.Add(key) : !held.Remove(key)) return;
			(isDown ? nextDown : nextUp).Add(key);
		}
		public static void SetMouseButton(int button, bool isDown) { SetKey(KeyCode.Mouse0 + button, isDown); }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		internal static void BeginFrame()
		{
			var d = down; down = nextDown; nextDown = d;
			var u = up; up = nextUp; nextUp = u;
		}
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Clear() { held.Clear(); down.Clear(); up.Clear(); nextDown.Clear(); nextUp.Clear(); mousePosition = Vector3.zero; }
	}
}
