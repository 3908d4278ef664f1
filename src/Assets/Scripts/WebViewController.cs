/*
 * Static helpers that create, reuse and destroy UniWebView popups. The two creating LoadNetUrl
 * overloads instantiate the UniWebViewObject prefab, use all-zero insets when none are given,
 * subscribe only the non-null callbacks, set a clear background, place the object at the origin
 * and load the URL; the second overload also sets the spinner label. If any step throws, the new
 * object is destroyed and the exception rethrown, so the caller receives a configured object or
 * nothing. The GameObject overload loads a new URL into an existing view, and Close destroys both
 * the component and its object.
 */
using UnityEngine;
using System;
using static UniWebView;

public class WebViewController : MonoBehaviour {
    /// <summary>
    /// UniWebView弹出窗口
    /// </summary>
    /// <param name="Url">要打开的网页</param>
    /// <param name="Insets">距离屏幕边缘的位置，可以为null</param>
    /// <param name="ReceivedMessage">获取UReact回传的委托事件，可以为null</param>
    /// <param name="LoadComplete">加载完毕的委托事件，可以为null</param>
    /// <param name="WebViewShouldClose">关闭时要做的事件，可以为null</param>
    /// <returns>返回WebView的本身，可调用其中的方法，用来关闭</returns>
    public static GameObject LoadNetUrl(string Url, UniWebViewEdgeInsets Insets, ReceivedMessageDelegate ReceivedMessage, LoadCompleteDelegate LoadComplete, WebViewShouldCloseDelegate WebViewShouldClose)
    {
        GameObject WebviewObject = Instantiate(Resources.Load("UniWebViewObject")) as GameObject;
        try
        {
            // A null argument gives zero distance from every screen edge.
            WebviewObject.GetComponent<UniWebView>().insets = Insets == null ? new UniWebViewEdgeInsets(0, 0, 0, 0) : Insets;
            if (ReceivedMessage != null)
            {
                // Null delegates are skipped, so only the callbacks the caller supplied get
                // subscribed.
                WebviewObject.GetComponent<UniWebView>().OnReceivedMessage += ReceivedMessage;
            }
            if (LoadComplete != null)
            {
                WebviewObject.GetComponent<UniWebView>().OnLoadComplete += LoadComplete;
            }
            if (WebViewShouldClose != null)
            {
                WebviewObject.GetComponent<UniWebView>().OnWebViewShouldClose += WebViewShouldClose;
            }
            WebviewObject.GetComponent<UniWebView>().SetBackgroundColor(Color.clear);
            WebviewObject.transform.position = new Vector3(0, 0, 0);
            if (Url.Contains("http"))
            {
                // Only spaces are escaped as %20; all other characters pass through unchanged.
                WebviewObject.GetComponent<UniWebView>().Load(Url.Replace(" ", "%20"));
            }
            else
            {
                WebviewObject.GetComponent<UniWebView>().Load("file://" + Url.Replace(" ", "%20"));
            }
        }
        catch { Destroy(WebviewObject); throw; }
        // The caller owns the returned object and later passes it to Close.
        return WebviewObject;
    }



    /// <summary>
    /// UniWebView弹出窗口
    /// </summary>
    /// <param name="webview">UniWebView组件</param>
    /// <param name="Url">要打开的网页</param>
    public static void LoadNetUrl(GameObject webview, string Url)
    {
        // This uses the same scheme rule and space escaping as the creating overloads; the object
        // passed in must carry a UniWebView component.
        if (Url.Contains("http"))
        {
            webview.GetComponent<UniWebView>().Load(Url.Replace(" ", "%20"));
        }
        else
        {
            webview.GetComponent<UniWebView>().Load("file://" + Url.Replace(" ", "%20"));
        }
    }

    /// <summary>
    /// UniWebView弹出窗口
    /// </summary>
    /// <param name="Url">要打开的网页</param>
    /// <param name="Insets">距离屏幕边缘的位置，可以为null</param>
    /// <param name="SpinnerLabelText">加载时的提示文字</param>
    /// <param name="ReceivedMessage">获取UReact回传的委托事件，可以为null</param>
    /// <param name="LoadComplete">加载完毕的委托事件，可以为null</param>
    /// <param name="WebViewShouldClose">关闭时要做的事件，可以为null</param>
    /// <returns>返回WebView的本身，可调用其中的方法，用来关闭</returns>
    public static GameObject LoadNetUrl(string Url, UniWebViewEdgeInsets Insets, string SpinnerLabelText, ReceivedMessageDelegate ReceivedMessage, LoadCompleteDelegate LoadComplete, WebViewShouldCloseDelegate WebViewShouldClose)
    {
        GameObject WebviewObject = Instantiate(Resources.Load("UniWebViewObject")) as GameObject;
        try
        {
            WebviewObject.GetComponent<UniWebView>().insets = Insets == null ? new UniWebViewEdgeInsets(0, 0, 0, 0) : Insets;
            if (ReceivedMessage != null)
            {
                WebviewObject.GetComponent<UniWebView>().OnReceivedMessage += ReceivedMessage;
            }
            if (LoadComplete != null)
            {
                WebviewObject.GetComponent<UniWebView>().OnLoadComplete += LoadComplete;
            }
            if (WebViewShouldClose != null)
            {
                WebviewObject.GetComponent<UniWebView>().OnWebViewShouldClose += WebViewShouldClose;
            }
            // The spinner text is set before Load is called.
            WebviewObject.GetComponent<UniWebView>().SetSpinnerLabelText(SpinnerLabelText);
            WebviewObject.GetComponent<UniWebView>().SetBackgroundColor(Color.clear);
            WebviewObject.transform.position = new Vector3(0, 0, 0);
            if (Url.Contains("http"))
            {
                WebviewObject.GetComponent<UniWebView>().Load(Url.Replace(" ", "%20"));
            }
            else
            {
                WebviewObject.GetComponent<UniWebView>().Load("file://" + Url.Replace(" ", "%20"));
            }
        }
        catch { Destroy(WebviewObject); throw; }
        return WebviewObject;
    }

    /// <summary>
    /// 关闭UniWebView
    /// </summary>
    /// <param name="WebviewObject">要关闭的UniiWebView对象</param>
    public static void Close(GameObject WebviewObject)
    {
        if (WebviewObject!=null)
        {
            // The component and then its GameObject are destroyed; Unity defers both until the end
            // of the frame.
            Destroy(WebviewObject.GetComponent<UniWebView>());
            Destroy(WebviewObject);
        }
    }
}
