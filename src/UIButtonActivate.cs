/*
 * On click, sets the target active or inactive to match state. Clicking again repeats the same
 * state rather than toggling it.
 */
using UnityEngine;

/// <summary>
/// Simple button script that activates or deactivates a target object when clicked.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick ()
	{
		if (target != null) NGUITools.SetActive(target, state);
	}
}
