/*
 * Fills the popup with the names of the loaded language assets, skipping null entries. The chosen
 * name is written back to Localization as the current language.
 */
using UnityEngine;

/// <summary>
/// Simple script that lets the player pick the current language from a popup list.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();
		UpdateList();
		mList.eventReceiver = gameObject;
		// The popup calls its receiver by this method name, so the string must match
		// OnLanguageSelection exactly.
		mList.functionName = "OnLanguageSelection";
	}

	void UpdateList ()
	{
		// Without a Localization instance or language list, the popup keeps its existing items.
		if (Localization.instance != null && Localization.instance.languages != null)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i)
			{
				TextAsset asset = Localization.instance.languages[i];
				if (asset != null) mList.items.Add(asset.name);
			}

			mList.selection = Localization.instance.currentLanguage;
		}
	}

	void OnLanguageSelection (string language)
	{
		if (Localization.instance != null)
			Localization.instance.currentLanguage = language;
	}
}
