// Stand-in for the unity-webview plugin: logs the page the web view would show over the game.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public void Init(Action<string> cb, bool transparent, string ua, Action<string> err, Action<string> ld, bool enableWKWebView)
	{
		UnityEngine.Debug.Log("[WebView] web view created");
	}

	public void LoadURL(string url)
	{
		UnityEngine.Debug.Log("[WebView] loading " + url);
	}

	public void SetVisibility(bool v)
	{
		UnityEngine.Debug.Log(v ? "[WebView] shown over the game" : "[WebView] hidden");
	}

	void OnDestroy()
	{
		UnityEngine.Debug.Log("[WebView] closed");
	}
}
