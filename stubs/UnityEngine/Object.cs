// Stand-in for Unity's Object (engine stand-in): destroyed-is-null semantics, Instantiate, Destroy, Find; plus the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool dead;
		string _name = "";
		static int ids;
		int id = ++ids;

		public virtual string name { get { return _name; } set { _name = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o == null ? dead : ReferenceEquals(this, o); }
		public override int GetHashCode() { return id; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.dead; }
		/// <summary>A destroyed object equals null; two live or destroyed objects are equal only if the same.</summary>
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, null)) return ReferenceEquals(b, null) || b.dead;
			return ReferenceEquals(b, null) ? a.dead : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t)
		{
			if (obj) EngineHost.doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DestroyImmediate(Object obj) { Kill(obj); }

		internal static void Kill(Object o)
		{
			if (!o) return;
			if (o is GameObject go)
			{
				foreach (var c in go.comps.ToArray()) Kill(c);
				foreach (var ch in go.transform.children.ToArray()) Kill(ch.gameObject);
				go.transform.SetParentRaw(null);
				go.transform.dead = go.dead = true;
				EngineHost.comps.Remove(go.transform);
				EngineHost.objects.Remove(go);
			}
			else if (o is Component c)
			{
				// Destroying a Transform on its own is silently ignored here; Unity instead logs
				// an error and asks for the GameObject to be destroyed.
				if (c is Transform) return;
				if (c.on) { c.on = false; if (c is MonoBehaviour m) Magic.Call(m, "OnDisable"); }
				if (c.awoken && c is MonoBehaviour mb) Magic.Call(mb, "OnDestroy");
				c.dead = true;
				c.gameObject.comps.Remove(c);
				EngineHost.comps.Remove(c);
			}
			else o.dead = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// A child object marks its root as kept here; Unity applies DontDestroyOnLoad only to
			// root objects and warns for others.
			if (go) go.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			var a = FindObjectsOfType(type);
			return a.Length > 0 ? a[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var r = new List<Object>();
			if (typeof(GameObject).IsAssignableFrom(type))
				foreach (var g in EngineHost.objects) { if (g.active && !g.asset && !g.dead) r.Add(g); }
			else
				foreach (var c in EngineHost.comps)
					if (type.IsInstanceOfType(c) && !c.dead && c.gameObject.active && !c.gameObject.asset) r.Add(c);
			var a = (Object[])Array.CreateInstance(type, r.Count);
			r.CopyTo(a);
			return a;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var o = Clone(original);
			var t = (o as GameObject)?.transform ?? (o as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}

		internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.id = ++ids; return o; }

		static Object Clone(Object o)
		{
			if (!o) throw new ArgumentException("The Object you want to instantiate is null.");
			var root = o as GameObject ?? (o as Component)?.gameObject;
			if (root == null) { var c = o.ShallowCopy(); c.name = o.name + "(Clone)"; return c; }
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = CloneTree(root, null, map);
			copy.name = root.name + "(Clone)";
			foreach (var v in map.Values) if (v is Component c && !(c is Transform)) Remap(c, map);
			foreach (var v in map.Values) if (v is Component c) c.Sync();
			return o is Component oc ? (Object)map[oc] : copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name);
			g.tag = src.tag; g.layer = src.layer; g._active = src._active;
			var t = g.transform; var st = src.transform;
			map[src] = g; map[st] = t;
			t.SetParentRaw(parent);
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (var sc in src.comps)
			{
				if (sc is Transform) continue;
				// MemberwiseClone copies every field, private non-serialized ones included; Unity
				// copies only serialized fields, so the rest start at their initial values there.
				var c = (Component)sc.ShallowCopy();
				c.gameObject = g; c.awoken = c.on = c.dead = false;
				if (c is MonoBehaviour m) m.started = false;
				g.comps.Add(c); EngineHost.comps.Add(c);
				map[sc] = c;
			}
			foreach (var ch in st.children) CloneTree(ch.gameObject, t, map);
			return g;
		}

		const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static void Remap(Component c, Dictionary<object, object> map)
		{
			for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(F))
				{
					var v = f.GetValue(c);
					if (v == null) continue;
					if (v is Object ob) { if (map.TryGetValue(ob, out var m)) f.SetValue(c, m); }
					else if (v is Array a)
					{
						var b = (Array)a.Clone();
						for (int i = 0; i < b.Length; i++)
							if (b.GetValue(i) is Object e && map.TryGetValue(e, out var m)) b.SetValue(m, i);
						f.SetValue(c, b);
					}
					else if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						var n = (IList)Activator.CreateInstance(v.GetType(), v);
						for (int i = 0; i < n.Count; i++)
							if (n[i] is Object e && map.TryGetValue(e, out var m)) n[i] = m;
						f.SetValue(c, n);
					}
				}
		}
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only the constructor runs here; Unity's CreateInstance also calls Awake and OnEnable.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}
