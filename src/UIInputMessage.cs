/*
 * Forwards the input's select or submit event to a method on target, depending on trigger. Select
 * passes the selected flag and submit passes this object.
 */
using UnityEngine;

[RequireComponent(typeof(UIInput))]
public class UIInputMessage : MonoBehaviour {
	
	public enum Trigger {
		OnSelect,OnSubmit,
	}
	
	public GameObject target;
	public string functionName;
	public Trigger trigger;
	
	void OnSelect (bool isSelected) {
		if (trigger == Trigger.OnSelect) target.SendMessage(functionName, isSelected, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnSubmit() {
		if (trigger == Trigger.OnSubmit) target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
