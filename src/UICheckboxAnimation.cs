/*
 * Makes the sprite on this checkbox object transparent when checked and white when unchecked, once
 * Start has found it.
 */
using UnityEngine;

[RequireComponent(typeof(UICheckbox))]
public class UICheckboxAnimation : MonoBehaviour {
	
	private UISprite sprContent;
	
	void Start () {
		sprContent = GetComponent<UISprite>();
	}
	
	void OnCheck (bool state) {
		if(sprContent) {
			sprContent.color = (state) ? Color.clear : Color.white;
		}
	}
}
