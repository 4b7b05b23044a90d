// Stand-in for Unity's player loop (engine stand-in): the host API that builds scenes, registers resources and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Holds the simulated engine's shared state and steps it. Step advances the clocks and calls
	/// Start, FixedUpdate, physics, Update, due invokes, ready coroutines, LateUpdate and OnGUI
	/// over a snapshot of the components. It then kills objects whose destroy time has come and
	/// runs queued scene loads. Load kills scene roots that are neither kept nor assets, builds the
	/// registered scene, syncs every component and sends the survivors OnLevelWasLoaded. Magic
	/// finds and calls script methods by name through reflection.
	/// </summary>
	public static class EngineHost
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> comps = new List<Component>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Inv> invokes = new List<Inv>();
		internal static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		internal static List<Action> scenes = new List<Action>();
		internal static List<string> sceneNames = new List<string>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static List<(string name, AsyncOperation op, int frame)> loads = new List<(string, AsyncOperation, int)>();
		internal static bool building, inFrame;
		/// <summary>Exceptions thrown by scripts (logged and swallowed, as Unity does).</summary>
		public static List<Exception> Exceptions = new List<Exception>();
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;

		internal class Inv { public MonoBehaviour mb; public string method; public float time, rate; }

		public static void RegisterScene(string name, Action build)
		{
			int i = sceneNames.IndexOf(name);
			if (i >= 0) scenes[i] = build; else { sceneNames.Add(name); scenes.Add(build); }
		}

		/// <summary>Registers an asset; a GameObject tree becomes a prefab (outside the scene: it neither runs nor is found).</summary>
		public static void RegisterResource(string path, Object asset)
		{
			resources[path] = asset;
			if (asset is GameObject go)
			{
				go.asset = true;
				foreach (var c in go.GetComponentsInChildren(typeof(Component), true)) c.on = false;
			}
		}

		public static void Step(float deltaTime)
		{
			Time.frameCount++;
			Input.BeginFrame();
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			inFrame = true;
			try
			{
				var list = comps.ToArray();
				foreach (var c in list)
					if (c is MonoBehaviour m && m.on && !m.started) { m.started = true; Magic.Call(m, "Start"); }
				// FixedUpdate runs exactly once per Step, unlike Unity, which calls it zero or
				// more times a frame on a fixed timestep.
				foreach (var c in list) if (c is MonoBehaviour m && m.on && m.started) Magic.Call(m, "FixedUpdate");
				Rigidbody.StepAll(list);
				foreach (var c in list) if (c is MonoBehaviour m && m.on && m.started) Magic.Call(m, "Update");
				RunInvokes();
				RunCoroutines();
				foreach (var c in list) if (c is MonoBehaviour m && m.on && m.started) Magic.Call(m, "LateUpdate");
				// OnGUI runs once per Step here; Unity calls it once per GUI event, often several
				// times a frame.
				foreach (var c in list) if (c is MonoBehaviour m && m.on && m.started) Magic.Call(m, "OnGUI");
				foreach (var d in doomed.ToArray())
					if (d.Value <= Time.time) { doomed.Remove(d); Object.Kill(d.Key); }
				foreach (var l in loads.ToArray())
					if (l.frame <= Time.frameCount) { loads.Remove(l); Load(l.name, l.op); }
			}
			finally { inFrame = false; Input.EndFrame(); }
		}

		/// <summary>Steps seconds/frame frames, no faster than real time (a network answer needs that time).</summary>
		public static void Run(float seconds, float frame = 1f / 30f)
		{
			var sw = System.Diagnostics.Stopwatch.StartNew();
			int frames = Math.Max(1, (int)Math.Round(seconds / frame));
			for (int n = 1; n <= frames; n++)
			{
				Step(frame);
				int wait = (int)((n * frame - sw.Elapsed.TotalSeconds) * 1000);
				if (wait > 0) System.Threading.Thread.Sleep(wait);
			}
		}

		public static void Reset()
		{
			foreach (var go in objects.ToArray()) if (go.transform.parent == null) Object.Kill(go);
			objects.Clear(); comps.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear(); loads.Clear();
			scenes.Clear(); sceneNames.Clear(); resources.Clear(); Exceptions.Clear();
			building = inFrame = QuitRequested = false;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0; Time.timeScale = 1; Time.frameCount = 0;
			Application.loadedLevel = 0; Application.loadedLevelName = "";
			Input.Clear();
		}

		/// <summary>Collision between two colliders: OnCollisionEnter(Collision) on both sides, each seeing the other.</summary>
		public static void ReportCollision(Collider a, Collider b)
		{
			Physics.Send(a, "OnCollisionEnter", new Collision(b));
			Physics.Send(b, "OnCollisionEnter", new Collision(a));
		}

		internal static void RequestLoad(string name, AsyncOperation op)
		{
			if (op == null && !inFrame) Load(name, null);
			else loads.Add((name, op, Time.frameCount + (op == null ? 0 : 1)));
		}

		static void Load(string name, AsyncOperation op)
		{
			int idx = sceneNames.IndexOf(name);
			if (idx < 0) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered"); return; }
			foreach (var go in objects.ToArray())
				if (!go.dead && go.transform.parent == null && !go.keep && !go.asset) Object.Kill(go);
			var survivors = comps.ToArray();
			Application.loadedLevel = idx;
			Application.loadedLevelName = name;
			building = true;
			try { scenes[idx](); } finally { building = false; }
			foreach (var c in comps.ToArray()) c.Sync();
			foreach (var c in survivors)
				if (c is MonoBehaviour m && !m.dead && m.gameObject.active && !m.gameObject.asset) Magic.Call(m, "OnLevelWasLoaded", idx, true);
			if (op != null) { op.progress = 1; op.isDone = true; }
		}

		static void RunInvokes()
		{
			foreach (var v in invokes.ToArray())
			{
				if (!invokes.Contains(v) || v.time > Time.time) continue;
				if (v.mb.dead) { invokes.Remove(v); continue; }
				if (v.rate > 0) v.time += v.rate; else invokes.Remove(v);
				if (!Magic.Call(v.mb, v.method)) Debug.LogError("Trying to Invoke method: " + v.mb.GetType().Name + "." + v.method + " couldn't be called.");
			}
		}

		static void RunCoroutines()
		{
			foreach (var r in routines.ToArray())
			{
				if (r.done) continue;
				if (r.owner.dead || !r.owner.gameObject.active) { r.Stop(); continue; }
				if (r.frame < Time.frameCount && r.Ready()) r.Advance();
			}
		}

		internal static void Fail(Exception e)
		{
			if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
			Exceptions.Add(e);
			Console.Error.WriteLine("Exception: " + e);
		}
	}

	/// <summary>Finds and calls methods by name on the runtime type (private and hiding ones too, the most derived first).</summary>
	internal static class Magic
	{
		static Dictionary<(Type, string), MethodInfo[][]> cache = new Dictionary<(Type, string), MethodInfo[][]>();
		const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static MethodInfo Find(object target, string name, object arg, bool hasArg)
		{
			var key = (target.GetType(), name);
			if (!cache.TryGetValue(key, out var levels))
			{
				var l = new List<MethodInfo[]>();
				for (var t = key.Item1; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					var ms = Array.FindAll(t.GetMethods(F), m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition);
					if (ms.Length > 0) l.Add(ms);
				}
				cache[key] = levels = l.ToArray();
			}
			foreach (var ms in levels)
			{
				MethodInfo none = null;
				foreach (var m in ms)
				{
					var ps = m.GetParameters();
					if (ps.Length == 0) none = m;
					else if (hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
				}
				if (none != null) return none;
			}
			return null;
		}

		/// <summary>Calls the method if found (an IEnumerator result runs as a coroutine); returns whether one was found.</summary>
		internal static bool Call(MonoBehaviour target, string name, object arg = null, bool hasArg = false)
		{
			var m = Find(target, name, arg, hasArg);
			if (m == null) return false;
			try
			{
				var r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e) target.StartCoroutine(e);
			}
			catch (Exception e) { EngineHost.Fail(e); }
			return true;
		}
	}
}
