using UnityEngine;

/// <summary>
/// 把生成的瓷砖图片保存为自定义产品
/// </summary>
public class UserProduct : MonoBehaviour
{
    public static UserProduct Init;

    void Awake()
    {
        Init = this;
    }

    public void Show(Texture2D Tex)
    {
    }
}
