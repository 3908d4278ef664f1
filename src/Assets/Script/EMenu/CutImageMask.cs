using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 切割：在照片上拖动切割框，取出框中的图片
/// </summary>
public class CutImageMask : MonoBehaviour
{
    public RawImage OriginalImage;

    public bool SetOriginalImage(Texture2D Tex)
    {
        return false;
    }

    public Texture2D GetCutTex()
    {
        return null;
    }
}
