using UnityEngine;

// Keeps one of its child toggle buttons selected; selectedIndex follows the children's order.
public class MJUIRadioGroup : MonoBehaviour
{
	public int selectedIndex;

	protected MJUIToggleButton[] _buttons;

	void Start()
	{
		_buttons = GetComponentsInChildren<MJUIToggleButton>();
		foreach (MJUIToggleButton button in _buttons)
			button.OnRelease += HandleButtonOnRelease;
		Select(selectedIndex);
	}

	void HandleButtonOnRelease(MJUIButton target)
	{
		Select(System.Array.IndexOf(_buttons, target));
	}

	protected void Select(int pIndex)
	{
		selectedIndex = pIndex;
		for (int i = 0; i < _buttons.Length; i++)
			_buttons[i].selected = i == pIndex;
	}
}
