// Stand-in for HOTween's Tweener: one running tween; moves each named property or field of its target from its start value to the end value with the ease, then calls OnComplete.
using System;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween
{
	public class Tweener
	{
		internal readonly object target;
		readonly float duration;
		readonly EaseType ease;
		readonly Action onComplete;
		readonly MemberInfo[] members;
		readonly object[] starts, ends;
		float elapsed;

		internal Tweener(object target, float duration, TweenParms p)
		{
			this.target = target;
			this.duration = duration;
			ease = p.ease;
			onComplete = p.onComplete;
			int n = p.props.Count;
			members = new MemberInfo[n];
			starts = new object[n];
			ends = new object[n];
			Type type = target.GetType();
			for (int i = 0; i < n; i++)
			{
				string name = p.props[i].Key;
				members[i] = (MemberInfo)type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance) ?? type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
				if (members[i] == null) throw new ArgumentException("HOTween: " + type.Name + " has no property " + name);
				starts[i] = Get(members[i]);
				ends[i] = p.props[i].Value;
			}
		}

		internal void Step(float dt)
		{
			if (target is UnityEngine.Object o && o == null) { HOTween.tweens.Remove(this); return; }
			elapsed = Math.Min(elapsed + dt, duration);
			float f = duration > 0f ? Ease(ease, elapsed / duration) : 1f;
			for (int i = 0; i < members.Length; i++)
			{
				object v = ends[i] is ABSTweenPlugin plug ? plug.Value(starts[i], Get(members[i]), f) : Lerp(starts[i], ends[i], f);
				if (members[i] is PropertyInfo pi) pi.SetValue(target, v); else ((FieldInfo)members[i]).SetValue(target, v);
			}
			if (elapsed < duration) return;
			HOTween.tweens.Remove(this);
			if (onComplete != null) onComplete();
		}

		object Get(MemberInfo m)
		{
			return m is PropertyInfo pi ? pi.GetValue(target) : ((FieldInfo)m).GetValue(target);
		}

		internal static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

		static object Lerp(object a, object b, float t)
		{
			switch (b)
			{
				case float f: return Lerp((float)a, f, t);
				case Vector3 v: Vector3 s = (Vector3)a; return new Vector3(Lerp(s.x, v.x, t), Lerp(s.y, v.y, t), Lerp(s.z, v.z, t));
				case Vector2 v2: Vector2 s2 = (Vector2)a; return new Vector2(Lerp(s2.x, v2.x, t), Lerp(s2.y, v2.y, t));
				case Color c: Color sc = (Color)a; return new Color(Lerp(sc.r, c.r, t), Lerp(sc.g, c.g, t), Lerp(sc.b, c.b, t), Lerp(sc.a, c.a, t));
			}
			// In this stub, values of types other than float, Vector3, Vector2 and Color keep
			// their start value until the tween ends and then jump to the end value. HOTween
			// itself eases further types, such as int and Quaternion.
			return t < 1f ? a : b;
		}

		// Sine or power curve (Quad = 2 ... Quint = 5), used as in, out or in-out.
		static float Ease(EaseType e, float t)
		{
			if (e == EaseType.Linear) return t;
			int family = ((int)e - 1) / 3, kind = ((int)e - 1) % 3;
			Func<float, float> f = x => family == 0 ? 1f - (float)Math.Cos(x * Math.PI / 2) : (float)Math.Pow(x, family + 1);
			if (kind == 0) return f(t);
			if (kind == 1) return 1f - f(1f - t);
			return t < 0.5f ? f(2f * t) / 2f : 1f - f(2f - 2f * t) / 2f;
		}
	}
}
