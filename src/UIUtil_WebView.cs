using System;
using UnityEngine;

/// <summary>
/// Webview表示: shows the page at a URL in a WebViewObject on this object and hands each
/// message of the page to Callback. The page is opened by the message ViewSelectScreen(url);
/// removing this component removes the web view with it.
/// </summary>
public class UIUtil_WebView : MonoBehaviour
{
	public Action<string> Callback;

	private WebViewObject mWebViewObject;

	private void ViewSelectScreen(string url)
	{
		if (mWebViewObject == null)
		{
			mWebViewObject = gameObject.AddComponent<WebViewObject>();
			mWebViewObject.Init(OnMessage);
		}
		mWebViewObject.LoadURL(url);
	}

	private void OnMessage(string msg)
	{
		if (Callback != null)
		{
			Callback(msg);
		}
	}

	private void OnDestroy()
	{
		if (mWebViewObject != null)
		{
			Destroy(mWebViewObject);
			mWebViewObject = null;
		}
	}
}
