/*
 * Lets the user mark a tile's four corners on a photo and turns that area into a rectangular
 * texture. Show instantiates the prefab, fits the photo into the display area and puts the handles
 * at its corners. Ok maps the handles back to pixel coordinates, straightens the quadrilateral
 * through ImageTool, destroys the window and hands the result to the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 变换窗口：拖动照片上瓷砖的四个角，把四角围成的区域拉成矩形
/// </summary>
public class TransFormController : MonoBehaviour
{
    public RawImage OriginalImage;
    [Header("左下、左上、右上、右下四个角")]
    public RectTransform[] Corners;
    Texture2D OriginalTexture;
    UnityAction<Texture2D> CallBack;

    public static void Show(Texture2D Tex, UnityAction<Texture2D> CallBack)
    {
        TransFormController Trans = (Instantiate(Resources.Load("TransFormController")) as GameObject).GetComponent<TransFormController>();
        Trans.OriginalTexture = Tex;
        Trans.CallBack = CallBack;
        //照片按显示区域缩放，四个角放在照片的四角
        RectTransform Area = Trans.OriginalImage.rectTransform;
        // The larger ratio makes the photo fit inside the area; for example, 2000x1000 shown in
        // 500x500 gives 4, so the photo is displayed at 500x250.
        float Scale = Mathf.Max(Tex.width / Area.sizeDelta.x, Tex.height / Area.sizeDelta.y);
        Area.sizeDelta = new Vector2(Tex.width / Scale, Tex.height / Scale);
        Trans.OriginalImage.texture = Tex;
        Vector2 Half = Area.sizeDelta * 0.5f;
        Trans.Corners[0].anchoredPosition = new Vector2(-Half.x, -Half.y);
        Trans.Corners[1].anchoredPosition = new Vector2(-Half.x, Half.y);
        Trans.Corners[2].anchoredPosition = new Vector2(Half.x, Half.y);
        Trans.Corners[3].anchoredPosition = new Vector2(Half.x, -Half.y);
    }

    public void Ok()
    {
        Vector2 Size = OriginalImage.rectTransform.sizeDelta;
        // The width ratio is enough because the shown size keeps the photo's aspect ratio.
        float Scale = OriginalTexture.width / Size.x;
        Vector2[] P = new Vector2[4];
        for (int i = 0; i < 4; i++)
        {
            // Handle positions are relative to the centre; adding half the size moves the origin
            // to the bottom-left corner before scaling to pixels.
            P[i] = (Corners[i].anchoredPosition + Size * 0.5f) * Scale;
        }
        // The output size averages opposite edges: bottom and top give the width, left and right
        // give the height.
        int Width = Mathf.RoundToInt((Vector2.Distance(P[0], P[3]) + Vector2.Distance(P[1], P[2])) * 0.5f);
        int Height = Mathf.RoundToInt((Vector2.Distance(P[0], P[1]) + Vector2.Distance(P[3], P[2])) * 0.5f);
        Color32[] Pixels = ImageTool.StraightenPixels(OriginalTexture.GetPixels32(), OriginalTexture.width, OriginalTexture.height,
            new Vector2[] { P[0], P[3], P[2], P[1] }, Width, Height);
        Texture2D Result = new Texture2D(Width, Height, TextureFormat.RGB24, false);
        Result.SetPixels32(Pixels);
        Result.Apply();
        Cancel();
        CallBack(Result);
    }

    public void Cancel()
    {
        Destroy(gameObject);
    }
}
