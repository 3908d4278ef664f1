/*
 * Builds Unity textures and sprites from files, other textures and render textures. Files go
 * through LoadTexture2DByPath, and the result either becomes a sprite directly through CreatSprite
 * or is first shrunk by ZoomTextureByTexture, a nearest-neighbour resampler that the pinhua helper
 * also uses. Texture copies are made in RGBA32 and keep the source name. StraightenPixels works on
 * raw pixel arrays and leaves texture creation to the caller.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 图片工具：加载、复制、缩放图片，创建精灵
/// </summary>
public class ImageTool
{
    /// <summary>
    /// 复制出可读写的图片
    /// </summary>
    public static Texture2D ApplyTextureByTexture(Texture2D Tex)
    {
        Texture2D NewTex = new Texture2D(Tex.width, Tex.height, TextureFormat.RGBA32, false);
        // GetPixels32 needs a CPU-readable source. The result is a new readable RGBA32 texture
        // with no mipmaps.
        NewTex.SetPixels32(Tex.GetPixels32());
        NewTex.Apply();
        NewTex.name = Tex.name;
        return NewTex;
    }

    /// <summary>
    /// 复制出带Mipmap的图片
    /// </summary>
    public static Texture2D ApplyTextureOfMips(Texture2D Tex)
    {
        Texture2D NewTex = new Texture2D(Tex.width, Tex.height, TextureFormat.RGBA32, true);
        NewTex.SetPixels32(Tex.GetPixels32());
        // Apply(true) regenerates the mip levels from the copied base level.
        NewTex.Apply(true);
        NewTex.name = Tex.name;
        return NewTex;
    }

    /// <summary>
    /// 从文件加载图片
    /// </summary>
    /// <param name="Path">文件路径</param>
    /// <param name="MipChain">是否生成Mipmap</param>
    public static Texture2D LoadTexture2DByPath(string Path, bool MipChain)
    {
        Texture2D Tex = new Texture2D(2, 2, TextureFormat.RGBA32, MipChain);
        // LoadImage resizes the texture to the decoded PNG or JPG image.
        Tex.LoadImage(File.ReadAllBytes(Path));
        // The name is the bare file name, so tiles/A01.png gives A01.
        Tex.name = System.IO.Path.GetFileNameWithoutExtension(Path);
        return Tex;
    }

    /// <summary>
    /// 从文件加载精灵
    /// </summary>
    public static Sprite LoadSpritByPath(string Path, bool MipChain = false)
    {
        return CreatSprite(LoadTexture2DByPath(Path, MipChain));
    }

    /// <summary>
    /// 从文件加载精灵，并缩放到指定大小内
    /// </summary>
    public static Sprite LoadSpritByPath(string Path, int Width, int Height, bool MipChain)
    {
        // Zoom and KeepRatio are fixed on, so the sprite fits inside Width x Height and keeps its
        // aspect ratio.
        return LoadSpritSelfZoomByPath(LoadTexture2DByPath(Path, MipChain), Width, Height, true, true, MipChain);
    }

    /// <summary>
    /// 把图片缩放到指定大小内再创建精灵
    /// </summary>
    /// <param name="Tex">图片</param>
    /// <param name="Width">最大宽度</param>
    /// <param name="Height">最大高度</param>
    /// <param name="Zoom">是否缩放</param>
    /// <param name="KeepRatio">是否保持宽高比</param>
    /// <param name="MipChain">是否生成Mipmap</param>
    public static Sprite LoadSpritSelfZoomByPath(Texture2D Tex, int Width, int Height, bool Zoom = true, bool KeepRatio = true, bool MipChain = false)
    {
        if (Zoom)
        {
            Tex = ZoomTextureByTexture(Tex, Width, Height, KeepRatio, MipChain);
        }
        return CreatSprite(Tex);
    }

    /// <summary>
    /// 把图片上四个角围成的区域拉成矩形，返回矩形的像素(从下往上逐行)
    /// </summary>
    /// <param name="Source">原图的像素(GetPixels32)</param>
    /// <param name="SourceWidth">原图宽度</param>
    /// <param name="SourceHeight">原图高度</param>
    /// <param name="Corners">四个角在原图上的像素坐标：左下、右下、右上、左上</param>
    /// <param name="Width">结果宽度</param>
    /// <param name="Height">结果高度</param>
    public static Color32[] StraightenPixels(Color32[] Source, int SourceWidth, int SourceHeight, Vector2[] Corners, int Width, int Height)
    {
        Color32[] Pixels = new Color32[Width * Height];
        for (int y = 0; y < Height; y++)
        {
            float v = (y + 0.5f) / Height;
            for (int x = 0; x < Width; x++)
            {
                float u = (x + 0.5f) / Width;
                // Blends the corners bilinearly: u moves along the bottom edge (0 to 1) and the
                // top edge (3 to 2), then v moves between those two edges. With corners (0,0),
                // (100,0), (100,50), (0,50) and a 10x5 result, pixel (0,0) samples (5,5).
                Vector2 S = Vector2.Lerp(Vector2.Lerp(Corners[0], Corners[1], u), Vector2.Lerp(Corners[3], Corners[2], u), v);
                // Clamping keeps corners that sit on or beyond the image border inside the source
                // array.
                int sx = Mathf.Clamp(Mathf.FloorToInt(S.x), 0, SourceWidth - 1);
                int sy = Mathf.Clamp(Mathf.FloorToInt(S.y), 0, SourceHeight - 1);
                // Both arrays run row by row from the bottom row up, matching the GetPixels32
                // order.
                Pixels[y * Width + x] = Source[sy * SourceWidth + sx];
            }
        }
        return Pixels;
    }

    /// <summary>
    /// 读出渲染贴图的全部像素(RGB24，无Mipmap)
    /// </summary>
    public static Texture2D ReadRenderTexture(RenderTexture RT)
    {
        // ReadPixels copies from the active render target, so RT is made active here and reset
        // afterwards.
        RenderTexture.active = RT;
        Texture2D Tex = new Texture2D(RT.width, RT.height, TextureFormat.RGB24, false);
        Tex.ReadPixels(new Rect(0, 0, RT.width, RT.height), 0, 0);
        RenderTexture.active = null;
        Tex.Apply();
        return Tex;
    }

    /// <summary>
    /// 以整张图片创建精灵
    /// </summary>
    public static Sprite CreatSprite(Texture2D Tex)
    {
        // A pivot of Vector2.zero puts the sprite's origin at its bottom-left corner.
        return Sprite.Create(Tex, new Rect(0, 0, Tex.width, Tex.height), Vector2.zero);
    }

    /// <summary>
    /// 缩放图片
    /// </summary>
    /// <param name="Tex">原图</param>
    /// <param name="Width">宽度</param>
    /// <param name="Height">高度</param>
    /// <param name="KeepRatio">是否保持宽高比（在指定大小内）</param>
    /// <param name="MipChain">是否生成Mipmap</param>
    public static Texture2D ZoomTextureByTexture(Texture2D Tex, int Width, int Height, bool KeepRatio = false, bool MipChain = false)
    {
        if (KeepRatio)
        {
            // The smaller ratio makes both sides fit. For example, 2000x1000 into 500x500 gives a
            // Scale of 0.25 and a size of 500x250.
            float Scale = Mathf.Min((float)Width / Tex.width, (float)Height / Tex.height);
            // Max(1) stops a very thin image from rounding one side down to zero.
            Width = Mathf.Max(1, Mathf.RoundToInt(Tex.width * Scale));
            Height = Mathf.Max(1, Mathf.RoundToInt(Tex.height * Scale));
        }
        Texture2D NewTex = new Texture2D(Width, Height, TextureFormat.RGBA32, MipChain);
        Color32[] Source = Tex.GetPixels32();
        Color32[] Pixels = new Color32[Width * Height];
        for (int y = 0; y < Height; y++)
        {
            // Picks the nearest source row by integer division. Shrinking 1000 rows to 250, y =
            // 249 reads row 996. Min guards the last row.
            int sy = Mathf.Min(Tex.height - 1, y * Tex.height / Height);
            for (int x = 0; x < Width; x++)
            {
                Pixels[y * Width + x] = Source[sy * Tex.width + Mathf.Min(Tex.width - 1, x * Tex.width / Width)];
            }
        }
        NewTex.SetPixels32(Pixels);
        NewTex.Apply();
        NewTex.name = Tex.name;
        return NewTex;
    }

    /// <summary>
    /// 拼花、腰线贴图：复制为宽高都是2的幂的带Mipmap贴图(保留名称)
    /// </summary>
    public static Texture ZoomPinHuaTexture(Texture2D Tex)
    {
        // ClosestPowerOfTwo rounds either way, for example 600 to 512 and 800 to 1024, so the
        // aspect ratio can change.
        return ZoomTextureByTexture(Tex, Mathf.ClosestPowerOfTwo(Tex.width), Mathf.ClosestPowerOfTwo(Tex.height), false, true);
    }

    /// <summary>
    /// 拼花贴图的尺寸比例：每个像素的毫米数(与铺贴一样，1像素为1毫米)
    /// </summary>
    public static float PinhuaScale()
    {
        // At 1 mm per pixel, a 600-pixel-wide pinhua image covers 600 mm.
        return 1f;
    }

    /// <summary>
    /// 不规则铺贴的尺寸比例：每毫米的渲染像素(与铺贴一样，1像素为1毫米)
    /// </summary>
    public static float IrregularScale()
    {
        return 1f;
    }
}
