using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 变换：拖动照片上瓷砖的四个角把它拉正
/// </summary>
public class TransformImageMask : MonoBehaviour
{
    public RawImage OriginalImage;

    public bool SetOriginalImage(Texture2D Tex, bool KeepRatio)
    {
        return false;
    }
}
