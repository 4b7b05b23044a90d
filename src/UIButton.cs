/*
 * Ties a button's enabled state to its collider. While disabled, the button ignores hover and
 * press and shows disabledColor; enabling it fades back to defaultColor.
 */
using UnityEngine;

/// <summary>
/// This script makes it possible for a collider to respond to hover, press, and click events.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.grey;

	/// <summary>
	/// Apply the enabled or disabled color when the component becomes active.
	/// </summary>

	protected override void OnEnable ()
	{
		if (isEnabled)
		{
			base.OnEnable();
		}
		else
		{
			// A disabled button takes its disabled color at once instead of fading to it.
			UpdateColor(false, true);
		}
	}

	/// <summary>
	/// Call the OnHover event.
	/// </summary>

	protected override void OnHover (bool isOver)
	{
		if (isEnabled) base.OnHover(isOver);
	}

	/// <summary>
	/// Call the OnPress event.
	/// </summary>

	protected override void OnPress (bool isPressed)
	{
		if (isEnabled) base.OnPress(isPressed);
	}

	/// <summary>
	/// Is the button currently enabled?
	/// </summary>

	public bool isEnabled
	{
		get
		{
			Collider col = collider;
			// A missing collider counts as disabled, and the setter then does nothing.
			return col && col.enabled;
		}
		set
		{
			Collider col = collider;
			if (!col) return;

			// The color changes only when the state really changes, so setting the same value
			// again starts no tween.
			if (col.enabled != value)
			{
				col.enabled = value;
				UpdateColor(value, false);
			}
		}
	}

	/// <summary>
	/// Update the button's color to match its enabled state.
	/// </summary>

	public void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		if (tweenTarget)
		{
			Color c = shouldBeEnabled ? defaultColor : disabledColor;
			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);
			// For an immediate change the final color is applied and the tween stopped, so nothing
			// animates.
			if (immediate) { tc.color = c; tc.enabled = false; }
		}
	}
}
