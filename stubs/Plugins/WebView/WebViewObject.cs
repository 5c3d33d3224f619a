// Stand-in for the web view component: there is no browser and no page, so script has nothing to run in.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	// The page would send its messages here; with no page, none comes.
	private System.Action<string> mCallback;
	private string mUrl;

	public void Init(System.Action<string> cb)
	{
		mCallback = cb;
	}

	public void LoadURL(string url)
	{
		mUrl = url;
	}

	public void EvaluateJS(string js)
	{
	}
}
