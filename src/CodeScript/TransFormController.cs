using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 变换窗口：把拍摄的瓷砖照片拉正
/// </summary>
public class TransFormController
{
    public static void Show(Texture2D Tex, UnityAction<Texture2D> CallBack)
    {
    }
}
