// Stand-in for the unity-webview plugin's WebViewObject: OpenURL hands the address on to the
// engine's Application.OpenURL.
using UnityEngine;

public static class WebViewObject
{
	public static void OpenURL(string url)
	{
		Application.OpenURL(url);
	}
}
