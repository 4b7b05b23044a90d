// Stand-in for NGUI's tweeners (UITweener, TweenColor, TweenTransform): a factor runs 0..1 over duration each frame, forward or back by Play, and stops at its end.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	protected float mFactor;
	float mDir = 1f;

	public void Play(bool forward)
	{
		mDir = forward ? 1f : -1f;
		enabled = true;
	}

	protected void Update()
	{
		mFactor = Math.Clamp(mFactor + mDir * (duration > 0f ? Time.deltaTime / duration : 1f), 0f, 1f);
		OnUpdate(mFactor);
		if (mFactor == (mDir > 0f ? 1f : 0f)) enabled = false;
	}

	protected abstract void OnUpdate(float factor);
}

// Tweens the colour of the widget on its object from `from` to `to`.
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color color
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : Color.white; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
	}

	protected override void OnUpdate(float factor) { color = Color.Lerp(from, to, factor); }

	// Starts (or restarts) a tween on go from its current colour to `color`.
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tc = go.GetComponent<TweenColor>();
		if (tc == null) tc = go.AddComponent<TweenColor>();
		tc.from = tc.color;
		tc.to = color;
		tc.duration = duration;
		tc.mFactor = 0f;
		tc.Play(true);
		return tc;
	}
}

// Moves, turns and scales its object between the transforms `from` and `to`.
public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	protected override void OnUpdate(float factor)
	{
		if (from == null || to == null) return;
		transform.position = Vector3.Lerp(from.position, to.position, factor);
		transform.rotation = Quaternion.Slerp(from.rotation, to.rotation, factor);
		transform.localScale = Vector3.Lerp(from.localScale, to.localScale, factor);
	}
}
