using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 生成场景分享卡片(场景二维码和文字)
/// </summary>
public class CreatPrint
{
    public static void CreatSceneShare(string Name, string Number, string Style, string Type, UnityAction<Texture2D> CallBack)
    {
    }
}
