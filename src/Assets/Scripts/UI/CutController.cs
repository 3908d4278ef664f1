using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 切割：把选中的产品切割后铺到地面
/// </summary>
public class CutController : MonoBehaviour
{
    public static CutController UserCut;
    [Header("切割窗口中的产品图")]
    public RawImage ProductImage;
    [System.NonSerialized]
    public bool IsCut;
    Texture2D ProductTexture;

    void Awake()
    {
        UserCut = this;
    }

    /// <summary>
    /// 在切割窗口显示选中的产品
    /// </summary>
    public void GetProduct(Texture2D Tex)
    {
        ProductTexture = Tex;
        ProductImage.texture = Tex;
    }

    public void DisMemory()
    {
    }

    public void SetFoorTex()
    {
    }
}
