// Stand-in for NGUI's UICamera (event camera): Click(go) does what a tap on go's collider does: OnPress(true), selection (OnSelect), OnPress(false), OnClick.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static GameObject mSelected;

	// Changing it sends OnSelect(false) to the old object and OnSelect(true) to the new one.
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null) old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			if (value != null) value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	// A tap reaches only an active object whose collider (if any) is enabled, as a raycast would.
	public static void Click(GameObject go)
	{
		if (go == null || !go.active || (go.collider != null && !go.collider.enabled)) return;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		selectedObject = go;
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}
