// Stand-in for NGUI's NGUITools and Localization: SetActive on a whole object tree; the language list and the current language (kept in PlayerPrefs).
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActiveRecursively(state);
	}
}

public class Localization : MonoBehaviour
{
	static Localization mInst;

	public static Localization instance
	{
		get
		{
			if (mInst == null) mInst = FindObjectOfType(typeof(Localization)) as Localization;
			return mInst;
		}
	}

	public TextAsset[] languages;
	string mLanguage;

	// The saved choice, else the first language; setting it keeps only a name found in languages.
	public string currentLanguage
	{
		get
		{
			if (mLanguage == null)
				mLanguage = PlayerPrefs.GetString("Language", languages != null && languages.Length > 0 && languages[0] != null ? languages[0].name : "");
			return mLanguage;
		}
		set
		{
			if (languages == null) return;
			foreach (TextAsset asset in languages)
			{
				if (asset == null || asset.name != value) continue;
				mLanguage = value;
				PlayerPrefs.SetString("Language", value);
			}
		}
	}
}
