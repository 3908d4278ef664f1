using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 生成带说明文字的二维码图片
/// </summary>
public class CreateImageView
{
    public static void Creat(Texture2D QRTexture, string Text, UnityAction<Texture2D> CallBack)
    {
    }
}
