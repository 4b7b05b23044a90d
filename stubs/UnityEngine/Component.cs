// Stand-in for Unity's Component, Behaviour and MonoBehaviour (engine stand-in): lifecycle, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Runs each component's lifecycle and a MonoBehaviour's timed calls and coroutines; the calls
	/// and coroutines sit in EngineHost's shared lists, which its Step works through each frame.
	/// Sync sends Awake once the object is active, is not an asset and no scene is being built,
	/// then OnEnable or OnDisable whenever the active flag and enabled state change their combined
	/// value. A coroutine keeps a stack of enumerators, so a yielded IEnumerator runs nested inside
	/// it.
	/// </summary>
	public class Component : Object
	{
		internal bool awoken, on;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal virtual bool IsOn { get { return true; } }

		/// <summary>Brings the lifecycle up to date: Awake once live, then OnEnable/OnDisable on each change of effective state.</summary>
		internal void Sync()
		{
			if (dead) return;
			var go = gameObject;
			if (!awoken)
			{
				if (!go._active || go.asset || EngineHost.building) return;
				awoken = true;
				if (this is MonoBehaviour m) { Magic.Call(m, "Awake"); if (dead) return; }
			}
			bool want = go._active && !go.asset && IsOn;
			if (want == on) return;
			on = want;
			if (this is MonoBehaviour mb) Magic.Call(mb, want ? "OnEnable" : "OnDisable");
		}

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Animation animation { get { return gameObject.animation; } }
		public HingeJoint hingeJoint { get { return gameObject.hingeJoint; } }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled { get { return _enabled; } set { if (_enabled == value) return; _enabled = value; Sync(); } }
		internal override bool IsOn { get { return _enabled; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.invokes.Add(new EngineHost.Inv { mb = this, method = methodName, time = Time.time + time, rate = repeatRate });
		}
		public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(v => ReferenceEquals(v.mb, this) && v.method == methodName); }
		public bool IsInvoking(string methodName) { return EngineHost.invokes.Exists(v => ReferenceEquals(v.mb, this) && v.method == methodName); }

		/// <summary>Runs the routine to its first yield now, then each frame while its object is active.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject._active) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
			var c = new Coroutine { owner = this };
			c.stack.Push(routine);
			EngineHost.routines.Add(c);
			c.Advance();
			return c;
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;

		internal bool Ready()
		{
			switch (wait)
			{
				case WaitForSeconds _: return Time.time >= until;
				case AsyncOperation a: return a.isDone;
				case WWW w: return w.isDone;
				case Coroutine c: return c.done;
				default: return true;
			}
		}

		internal void Advance()
		{
			frame = Time.frameCount;
			while (!done)
			{
				var top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { EngineHost.Fail(e); Stop(); return; }
				if (!more)
				{
					stack.Pop();
					if (stack.Count > 0) continue;
					Stop();
					foreach (var r in EngineHost.routines.ToArray()) if (r.wait == this && r.frame < Time.frameCount) r.Advance();
					return;
				}
				wait = top.Current;
				if (wait is IEnumerator e2) { stack.Push(e2); continue; }
				if (wait is WaitForSeconds w) until = Time.time + w.seconds;
				return;
			}
		}

		internal void Stop() { done = true; EngineHost.routines.Remove(this); }
	}
}
