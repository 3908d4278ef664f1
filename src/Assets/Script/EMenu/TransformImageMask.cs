/*
 * Shows a photo scaled to fit this panel. Each frame it checks whether any of the four corner
 * handles has moved; if one has, it maps the quadrilateral they enclose onto a rectangle with
 * ImageTool.StraightenPixels. The result replaces the picture in OriginalImage, and the cached
 * original pixels stay the source for every pass.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 变换：拖动照片上瓷砖的四个角把它拉正，拉正后的图片显示在OriginalImage上
/// </summary>
public class TransformImageMask : MonoBehaviour
{
    public RawImage OriginalImage;
    [Header("四个角：左下、右下、右上、左上")]
    public RectTransform[] Corners;
    [Header("图片的最小尺寸")]
    public int MinSize = 64;
    Texture2D Original;
    Color32[] OriginalPixels;
    bool KeepRatio;
    float Scale;
    Vector2[] Positions = new Vector2[4];

    /// <summary>
    /// 设置照片，KeepRatio为true时拉正后的图片保持照片的尺寸，否则按四条边的长度
    /// </summary>
    public bool SetOriginalImage(Texture2D Tex, bool KeepRatio)
    {
        if (Tex.width < MinSize || Tex.height < MinSize)
        {
            return false;
        }
        Original = Tex;
        // The pixels are read once here, so each new straightening pass does not read them from
        // the texture again.
        OriginalPixels = Tex.GetPixels32();
        this.KeepRatio = KeepRatio;
        Vector2 Area = GetComponent<RectTransform>().rect.size;
        Scale = Mathf.Min(Area.x / Tex.width, Area.y / Tex.height);
        OriginalImage.texture = Tex;
        OriginalImage.rectTransform.sizeDelta = new Vector2(Tex.width * Scale, Tex.height * Scale);
        Vector2 Size = OriginalImage.rectTransform.sizeDelta;
        // The handles start on the corners of the shown photo, so the first pass covers the whole
        // picture.
        Corners[0].anchoredPosition = Vector2.zero;
        Corners[1].anchoredPosition = new Vector2(Size.x, 0);
        Corners[2].anchoredPosition = Size;
        Corners[3].anchoredPosition = new Vector2(0, Size.y);
        for (int i = 0; i < 4; i++)
        {
            // This copy lets Update notice when a handle has moved.
            Positions[i] = Corners[i].anchoredPosition;
        }
        return true;
    }

    void Update()
    {
        if (Original == null || OriginalImage.texture == null)
        {
            return;
        }
        // A straightening pass runs only on frames where at least one handle has moved.
        bool Changed = false;
        for (int i = 0; i < 4; i++)
        {
            if (Positions[i] != Corners[i].anchoredPosition)
            {
                Positions[i] = Corners[i].anchoredPosition;
                Changed = true;
            }
        }
        if (Changed)
        {
            //上一次拉正的结果不再使用
            if (OriginalImage.texture != Original)
            {
                // The previous result is freed before it is replaced; the original photo itself is
                // never destroyed.
                Destroy(OriginalImage.texture);
            }
            OriginalImage.texture = Straighten();
        }
    }

    /// <summary>
    /// 把四个角围成的区域拉成矩形
    /// </summary>
    Texture2D Straighten()
    {
        Vector2[] P = new Vector2[4];
        for (int i = 0; i < 4; i++)
        {
            // Screen positions are turned back into photo pixels.
            P[i] = Positions[i] / Scale;
        }
        int Width = Original.width;
        int Height = Original.height;
        if (!KeepRatio)
        {
            // Each side's length is the average of its two opposite edges. Example: bottom 200 and
            // top 180 give a width of 190. Max(1, …) keeps the size above zero when corners
            // overlap.
            Width = Mathf.Max(1, Mathf.RoundToInt((Vector2.Distance(P[0], P[1]) + Vector2.Distance(P[3], P[2])) / 2));
            Height = Mathf.Max(1, Mathf.RoundToInt((Vector2.Distance(P[0], P[3]) + Vector2.Distance(P[1], P[2])) / 2));
        }
        Texture2D Tex = new Texture2D(Width, Height, TextureFormat.RGBA32, false);
        Tex.SetPixels32(ImageTool.StraightenPixels(OriginalPixels, Original.width, Original.height, P, Width, Height));
        Tex.Apply();
        Tex.name = Original.name;
        return Tex;
    }
}
