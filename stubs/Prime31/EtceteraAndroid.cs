// Stand-in for Prime31's Etcetera plugin (Android): the web view is the host's browser, opened with Application.OpenURL.
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showWebView(string url)
	{
		Application.OpenURL(url);
	}
}
