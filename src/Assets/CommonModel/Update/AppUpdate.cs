/*
 * Asks the server for the latest app version once at start, and again when the app resumes after
 * being paused for more than an hour. The POST reply is read as XML: the note/xml node gives the
 * version, download link, update text and force flag. If the server version is newer than
 * GlobalClass.AppVersion, a message box is shown at once when no waiting box, message box or
 * active download is present. Otherwise IWaitingMessage polls every two seconds until it can show
 * the box. Choosing update opens the link and quits.
 */
using System.Collections;
using System;
using System.Xml;
using System.Diagnostics;
using UnityEngine;

public class AppUpdate : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake, which is also kept across scene loads. Later instances
    /// leave it unchanged.
    /// </summary>
    public static AppUpdate Init;

    private string Url = string.Empty;

    private string serverVersion = string.Empty;

    private string updateText = string.Empty;

    private bool IsStart;

    /// <summary>
    /// Until the first pause it holds DateTime's default value, so an early resume always passes
    /// the one-hour test.
    /// </summary>
    private DateTime PauseTime;

    private bool Mandatory;

    void Awake()
    {
        if (Init == null)
        {
            Init = this;
            DontDestroyOnLoad(gameObject);
        }
    }
    void Start()
    {
        StartCoroutine(IGetServerVersion());
    }

    /// <summary>
    /// 获取服务器的版本
    /// </summary>
    /// <returns></returns>
    IEnumerator IGetServerVersion()
    {
        //等待1帧,防止程序运行报错，防止提示框不显示
        yield return null;

        //创建一个表单用于存储发送到服务器的数据
        WWWForm Message = new WWWForm();

        //向表单中加入数据
        Message.AddField("a", "version_ncheck");

        //向表单中加入数据=手机型号
        Message.AddField("type", GetAppPlatform());

        //加载服务器文件
        WWW NetworkObject = new WWW(GlobalClass.NetworkApi, Message);

        //等待加载完成
        yield return NetworkObject;

        // Records whether the prompt was shown directly. If not, the polling coroutine takes over.
        bool IsMessage = false;
        //判断如果没有网络错误信息,则进行执行
        if (string.IsNullOrEmpty(NetworkObject.error))
        {
            UnityEngine.Debug.Log(NetworkObject.text);
            // Any failure here, such as a missing node, a missing attribute or a non-numeric
            // version segment, is swallowed and no prompt appears.
            try
            {
                //创建XMLDocument对象
                XmlDocument Doc = new XmlDocument();
                // With no resolver, external entities and DTDs referenced by the reply are not
                // fetched.
                Doc.XmlResolver = null;

                //设置Doc对象
                Doc.LoadXml(NetworkObject.text);

                //获得数据中存储的信息
                XmlNode node = Doc.SelectSingleNode("note/xml");

                //获取版本
                serverVersion = node.Attributes["version"].Value;

                //获取下载地址
                Url = node.Attributes["link"].Value;

                updateText = node.Attributes["content"] != null ? node.Attributes["content"].Value : string.Empty;

                // A force value of "1" means mandatory and any other value means optional. A
                // missing attribute counts as mandatory.
                Mandatory = node.Attributes["force"] != null ? node.Attributes["force"].Value == "1" ? true : false : true;

                //当前App需要更新
                if (NeedUpdate(serverVersion))
                {
                    //获得正在活动的对象来检索是否有提示框对象
                    if (UguiWaitingBox.WaitingBox == null && !UguiMessageBox.IsShow)
                    {
                        // If a FileDownloaded instance exists, the prompt is shown directly only
                        // when GetDownState returns false.
                        if (FileDownloaded.Init == null)
                        {
                            IsMessage = true;
                            ShowUpdateText();
                        }
                        else
                        {
                            if (!FileDownloaded.Init.GetDownState())
                            {
                                IsMessage = true;
                                ShowUpdateText();
                            }
                        }
                    }
                    //获得不到提示框对象
                    if (!IsMessage)
                    {
                        StartCoroutine(IWaitingMessage());
                    }
                }
            }
            catch
            {
                
            }
        }
        // Set whether or not the check succeeded. OnApplicationPause ignores pauses until then.
        IsStart = true;
    }

    /// <summary>
    /// Unlike the direct path, this loop needs FileDownloaded.Init to be null, not just idle. It
    /// keeps polling every two seconds until the prompt has been shown.
    /// </summary>
    IEnumerator IWaitingMessage()
    {
        bool Message = false;
        //延迟2.0秒
        yield return new WaitForSeconds(2.0f);
        while (!Message)
        {
            if (UguiWaitingBox.WaitingBox == null && !UguiMessageBox.IsShow && FileDownloaded.Init == null)
            {
                Message = true;
                ShowUpdateText();
            }
            UnityEngine.Debug.Log("WaitingMessage");
            yield return new WaitForSeconds(2.0f); 
        }
    }

    /// <summary>
    /// Both branches show the same text and open Url and quit on Ok. They differ only in the button
    /// style passed.
    /// </summary>
    private void ShowUpdateText()
    {
        if (Mandatory)
        {
            //弹出提示框，提示文本：确定更新版本？
            UguiMessageBox.Show("提示", "检测到可用的版本更新，请更新\n<color=red>最新版本：" + serverVersion + "\n" + updateText + "</color>", new string[] { "更新", "暂不更新" }, UguiMessageButtonStyle.Ok,
                (e) =>
                {
                    if (e == UguiMessageButton.Ok)
                    {
                        Application.OpenURL(Url);
                        Application.Quit();
                    }
                }
            );
        }
        else
        {
            //弹出提示框，提示文本：确定更新版本？
            UguiMessageBox.Show("提示", "检测到可用的版本更新，请更新\n<color=red>最新版本：" + serverVersion + "\n" + updateText + "</color>", new string[] { "更新", "暂不更新" }, UguiMessageButtonStyle.OkAndCanel,
                (e) =>
                {
                    if (e == UguiMessageButton.Ok)
                    {
                        Application.OpenURL(Url);
                        Application.Quit();
                    }
                }
            );
        }
    }
    /// <summary>
    /// 获取手机系统的方法
    /// </summary>
    /// <returns></returns>
    string GetAppPlatform()
    {
        return "android";
    }

    /// <summary>
    /// 判断方法
    /// </summary>
    /// <param name="ServerVersion"></param>
    /// <returns></returns>
    bool NeedUpdate(string ServerVersion)
    {
        string[] Server = ServerVersion.Split('.');
        string[] Local = GlobalClass.AppVersion.Split('.');

        int i = 0;

        for (; i < Local.Length; i++)
        {
            if (i > Server.Length - 1)
            {
                return false;
            }
            //判断是否小于
            if (int.Parse(Local[i]) < int.Parse(Server[i]))
            {
                return true;
            }
            //判断是否大于
            if (int.Parse(Local[i]) > int.Parse(Server[i]))
            {
                return false;
            }
        }
        //多出的段不为0时才是新版本
        for (; i < Server.Length; i++)
        {
            // Extra server segments count only when non-empty and above zero, so 1.2 against 1.2.0
            // is not an update.
            if (!string.IsNullOrEmpty(Server[i]) && int.Parse(Server[i]) > 0)
            {
                return true;
            }
        }
        return false;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        UnityEngine.Debug.Log("OnapplicationPause:" + pauseStatus + ":" + IsStart);
        if (IsStart)
        {
            UnityEngine.Debug.Log("OnapplicationPause:" + pauseStatus);
            if (!pauseStatus)
            {
                // Checks again only if the pause began more than an hour ago.
                if (System.DateTime.Now.AddHours(-1.0) > PauseTime)
                {
                    StartCoroutine(IGetServerVersion());
                }
            }
            else
            {
                PauseTime = System.DateTime.Now;
            }
        } 
    }
}
