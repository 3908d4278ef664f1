// Stand-in for the UniWebView plug-in (a native in-app web view), which no package registry serves: only what src calls.
// No page is drawn: Load reads the page (file:// or http://), prints its address, then its text (or the error), and reports
// the load as the plug-in does.
using System.Collections;
using UnityEngine;

public struct UniWebViewMessage
{
}

public class UniWebViewEdgeInsets
{
    public int top, left, bottom, right;
    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop; left = aLeft; bottom = aBottom; right = aRight;
    }
}

public static class UniWebViewHelper
{
    public static int screenHeight { get { return Screen.height; } }
    public static int screenWidth { get { return Screen.width; } }
}

public class UniWebView : MonoBehaviour
{
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

    public event ReceivedMessageDelegate OnReceivedMessage;
    public event LoadCompleteDelegate OnLoadComplete;
    public event WebViewShouldCloseDelegate OnWebViewShouldClose;

    public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
    public string url;

    // No page is drawn, so there is nothing to colour or label.
    public void SetBackgroundColor(Color color) { }
    public void SetSpinnerLabelText(string text) { }

    public void Load(string aUrl)
    {
        url = aUrl;
        Debug.Log("UniWebView.Load: " + aUrl);
        StartCoroutine(LoadPage(aUrl));
    }

    IEnumerator LoadPage(string aUrl)
    {
        WWW page = new WWW(aUrl);
        yield return page;
        Debug.Log(string.IsNullOrEmpty(page.error) ? "UniWebView shows:\n" + page.text : "UniWebView: " + page.error);
        if (OnLoadComplete != null) OnLoadComplete(this, string.IsNullOrEmpty(page.error), page.error);
    }
}
