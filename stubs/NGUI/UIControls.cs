// Stand-in for NGUI's controls (UIInput, UIImageButton, UICheckbox, UIPopupList): text, sprite swap, check state and selection, with the messages NGUI sends.
using System.Collections.Generic;
using UnityEngine;

// A text field; the host types by setting text. While selected (tapped), Return sends OnSubmit to its object and deselects it.
public class UIInput : MonoBehaviour
{
	public string text = "";

	public bool selected
	{
		get { return UICamera.selectedObject == gameObject; }
		set { if (value) UICamera.selectedObject = gameObject; else if (selected) UICamera.selectedObject = null; }
	}

	void Update()
	{
		if (!selected || !(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))) return;
		gameObject.SendMessage("OnSubmit", SendMessageOptions.DontRequireReceiver);
		selected = false;
	}
}

// Shows pressedSprite on its target sprite while pressed, normalSprite otherwise.
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string pressedSprite;

	void OnPress(bool isPressed)
	{
		if (enabled && target != null) target.spriteName = isPressed ? pressedSprite : normalSprite;
	}
}

// Toggles on click; every change of isChecked sends OnCheck(state) to its object.
public class UICheckbox : MonoBehaviour
{
	bool mChecked;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value) return;
			mChecked = value;
			gameObject.SendMessage("OnCheck", value, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}
}

// The host picks an item by setting selection; a change calls eventReceiver's functionName with it.
public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	string mSelection;

	public string selection
	{
		get { return mSelection; }
		set
		{
			if (mSelection == value) return;
			mSelection = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
