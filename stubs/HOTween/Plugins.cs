// Stand-in for HOTween's plugins (Holoville.HOTween.Plugins): tween one axis of a Vector3 (PlugVector3X/Y) or move it along a path of points (PlugVector3Path, from the start value through each point at even speed).
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
	public abstract class ABSTweenPlugin
	{
		// The value at eased time t, from the tween's start value and the property's current value.
		internal abstract object Value(object start, object current, float t);
	}

	public class PlugVector3X : ABSTweenPlugin
	{
		readonly float end;
		public PlugVector3X(float p_endVal) { end = p_endVal; }

		internal override object Value(object start, object current, float t)
		{
			Vector3 v = (Vector3)current;
			v.x = Tweener.Lerp(((Vector3)start).x, end, t);
			return v;
		}
	}

	public class PlugVector3Y : ABSTweenPlugin
	{
		readonly float end;
		public PlugVector3Y(float p_endVal) { end = p_endVal; }

		internal override object Value(object start, object current, float t)
		{
			Vector3 v = (Vector3)current;
			v.y = Tweener.Lerp(((Vector3)start).y, end, t);
			return v;
		}
	}

	public class PlugVector3Path : ABSTweenPlugin
	{
		readonly Vector3[] path;
		public PlugVector3Path(Vector3[] p_path) { path = p_path; }

		internal override object Value(object start, object current, float t)
		{
			Vector3 a = (Vector3)start;
			float total = 0f;
			Vector3 prev = a;
			foreach (Vector3 p in path) { total += Vector3.Distance(prev, p); prev = p; }
			float left = t * total;
			foreach (Vector3 p in path)
			{
				float d = Vector3.Distance(a, p);
				if (left <= d && d > 0f) return Vector3.Lerp(a, p, left / d);
				left -= d;
				a = p;
			}
			return a;
		}
	}
}
