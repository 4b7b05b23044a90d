using UnityEngine;

// A button pressed through MJInput: its GameObject needs a collider on a layer that MJInput looks at.
public class MJUIButton : MonoBehaviour
{
	public delegate void ButtonHandler(MJUIButton target);
	public event ButtonHandler OnRelease;

	public virtual void Release()
	{
		if (OnRelease != null) OnRelease(this);
	}
}
