/*
 * Shows a photo scaled to fit this panel and turns the positions of two dragged corners back into
 * pixel coordinates, so GetCutTex can copy that rectangle into a new texture. SetOriginalImage
 * must succeed first, because it sets the scale that GetCutTex divides by.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 切割：在照片上拖动切割框的两个角，取出框中的图片
/// </summary>
public class CutImageMask : MonoBehaviour
{
    public RawImage OriginalImage;
    [Header("切割框的左下角和右上角")]
    public RectTransform LeftBottom;
    public RectTransform RightTop;
    [Header("图片的最小尺寸")]
    public int MinSize = 64;
    float Scale;

    public bool SetOriginalImage(Texture2D Tex)
    {
        // Returns false and changes nothing when either side is below MinSize.
        if (Tex.width < MinSize || Tex.height < MinSize)
        {
            return false;
        }
        Vector2 Area = GetComponent<RectTransform>().rect.size;
        // The fit keeps the photo's aspect ratio. Example: a 400×300 panel and an 800×400 photo
        // give min(0.5, 0.75) = 0.5, shown as 400×200.
        Scale = Mathf.Min(Area.x / Tex.width, Area.y / Tex.height);
        OriginalImage.texture = Tex;
        OriginalImage.rectTransform.sizeDelta = new Vector2(Tex.width * Scale, Tex.height * Scale);
        //切割框为整张图片
        LeftBottom.anchoredPosition = Vector2.zero;
        RightTop.anchoredPosition = OriginalImage.rectTransform.sizeDelta;
        return true;
    }

    public Texture2D GetCutTex()
    {
        Texture2D Tex = OriginalImage.texture as Texture2D;
        // Min and Max let the corners be dragged past each other. Example: corners (0,0) and
        // (100,50) at scale 0.5 give a 200×100 pixel cut at 0,0.
        Vector2 Min = Vector2.Min(LeftBottom.anchoredPosition, RightTop.anchoredPosition) / Scale;
        Vector2 Max = Vector2.Max(LeftBottom.anchoredPosition, RightTop.anchoredPosition) / Scale;
        // The clamps keep the cut inside the texture and at least 1×1 pixel.
        int x = Mathf.Clamp(Mathf.RoundToInt(Min.x), 0, Tex.width - 1);
        int y = Mathf.Clamp(Mathf.RoundToInt(Min.y), 0, Tex.height - 1);
        int Width = Mathf.Clamp(Mathf.RoundToInt(Max.x), x + 1, Tex.width) - x;
        int Height = Mathf.Clamp(Mathf.RoundToInt(Max.y), y + 1, Tex.height) - y;
        Texture2D CutTex = new Texture2D(Width, Height, TextureFormat.RGBA32, false);
        CutTex.SetPixels(Tex.GetPixels(x, y, Width, Height));
        CutTex.Apply();
        CutTex.name = Tex.name;
        return CutTex;
    }
}
