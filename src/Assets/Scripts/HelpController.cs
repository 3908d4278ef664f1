/*
 * Opens a page from the help folder in a web view on a new HelpCanvas; Close shuts that view and
 * removes the canvas.
 */
using UnityEngine;

/// <summary>
/// 帮助：显示帮助文件夹中当前界面的帮助页
/// </summary>
public class HelpController : MonoBehaviour
{
    GameObject WebView;

    public static void HelpShow(string Name)
    {
        GameObject Help = Instantiate(Resources.Load("Help/HelpCanvas")) as GameObject;
        Help.name = "HelpCanvas";
        // The view is stored on the new canvas's own controller so that Close can pass it back to
        // WebViewController.
        Help.GetComponent<HelpController>().WebView = WebViewController.LoadNetUrl(GlobalClass.GetHelp_Path() + "/" + Name + ".html", null, null, null, null);
    }

    public void Close()
    {
        WebViewController.Close(WebView);
        Destroy(gameObject);
    }
}
