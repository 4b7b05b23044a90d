// Stand-in for HOTween (Holoville.HOTween): To starts a tween that a hidden runner object advances every frame by Time.deltaTime; Kill stops a target's tweens.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		public static bool showPathGizmos;

		internal static readonly List<Tweener> tweens = new List<Tweener>();
		static HOTweenRunner runner;

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			if (target == null) return null;
			if (runner == null)
			{
				tweens.Clear();
				GameObject go = new GameObject("HOTween");
				Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<HOTweenRunner>();
			}
			Tweener t = new Tweener(target, duration, parms);
			tweens.Add(t);
			return t;
		}

		public static int Kill(object target)
		{
			return tweens.RemoveAll(t => t.target == target);
		}
	}

	internal class HOTweenRunner : MonoBehaviour
	{
		void Update()
		{
			foreach (Tweener t in HOTween.tweens.ToArray())
				if (HOTween.tweens.Contains(t)) t.Step(Time.deltaTime);
		}
	}
}
