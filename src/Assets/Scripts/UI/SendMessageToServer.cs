/*
 * Posts a click event as a form with the action, id, brand and user name to
 * GlobalClass.NetworkApi. The WWW request starts when it is constructed, and its response is never
 * read.
 */
using UnityEngine;

/// <summary>
/// 向服务器报告产品和场景的使用(点击量)
/// </summary>
public class SendMessageToServer
{
    public static void SendProductMessage(string ProductId)
    {
        Send("product_click", ProductId);
    }

    public static void SendSceneMessage(string SceneId)
    {
        Send("scene_click", SceneId);
    }

    static void Send(string Action, string Id)
    {
        WWWForm Message = new WWWForm();
        Message.AddField("a", Action);
        Message.AddField("id", Id);
        Message.AddField("brandid", UserDataHelper.Brand);
        Message.AddField("username", UserDataHelper.User_Name);
        new WWW(GlobalClass.NetworkApi, Message);
    }
}
