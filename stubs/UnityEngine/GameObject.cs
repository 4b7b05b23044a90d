// Stand-in for Unity's GameObject (engine stand-in): Unity 3.x per-object `active`, components, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Models a scene object with its own Unity 3.x active flag, a component list that is also
	/// registered in EngineHost, and tree lookups through its Transform. Deactivating it stops its
	/// coroutines, and any change of the flag re-syncs each component's lifecycle; AddComponent
	/// first adds the RequireComponent types. Lookups skip destroyed components, Find and
	/// SendMessage also skip inactive objects, and Find skips assets.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool _active = true, isAsset, keep;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name)
		{
			this.name = name;
			EngineHost.objects.Add(this);
			transform = new Transform();
			Attach(transform);
		}

		/// <summary>A prefab registered as a resource (or a child of one): outside the running scene.</summary>
		internal bool asset { get { return transform.root.gameObject.isAsset; } set { isAsset = value; } }

		/// <summary>Unity 3.x: this object's own flag; changing it sends OnEnable/OnDisable and stops its coroutines.</summary>
		public bool active
		{
			get { return _active; }
			set
			{
				if (_active == value) return;
				_active = value;
				if (!value) foreach (var r in EngineHost.routines.ToArray()) if (ReferenceEquals(r.owner.gameObject, this)) r.Stop();
				foreach (var c in comps.ToArray()) c.Sync();
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (var c in transform.children.ToArray()) c.gameObject.SetActiveRecursively(state);
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			comps.Add(c);
			EngineHost.comps.Add(c);
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { rc.m_Type0, rc.m_Type1 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			c.Sync();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.dead) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var r = new List<Component>();
			Collect(type, includeInactive, r);
			return r.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}
		void Collect(Type type, bool inactive, List<Component> r)
		{
			if (_active || inactive) foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.dead) r.Add(c);
			foreach (var ch in transform.children) ch.gameObject.Collect(type, inactive, r);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		internal bool Deliver(string methodName, object value)
		{
			bool found = false;
			if (_active && !dead)
				foreach (var c in comps.ToArray()) if (c is MonoBehaviour m && !m.dead) found |= Magic.Call(m, methodName, value, true);
			return found;
		}

		/// <summary>An active object by name, or by path `a/b/c` (a leading `/` means from a root).</summary>
		public static GameObject Find(string name)
		{
			var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (var g in EngineHost.objects.ToArray())
			{
				if (!g._active || g.dead || g.asset) continue;
				if (g.name != parts[0] || (name.StartsWith("/") && g.transform.parent != null)) continue;
				if (parts.Length == 1) return g;
				var t = g.transform.Find(parts[1]);
				if (t != null && t.gameObject._active) return t.gameObject;
			}
			return null;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }
	}
}
