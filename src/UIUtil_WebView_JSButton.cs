/*
 * When clicked, runs the serialized JavaScript string in the assigned web view, and does nothing
 * if none is set.
 */
using UnityEngine;

public class UIUtil_WebView_JSButton : MonoBehaviour
{
    [SerializeField]
    protected WebViewObject webViewObject;

    [SerializeField]
    protected string js;

    private void OnClick()
    {
        if (webViewObject != null)
        {
            webViewObject.EvaluateJS(js);
        }
    }
}
