/*
 * Turns text into a QR texture with ZXing, requested at 256x256. The int overload renders the
 * pixel data, reorders its channels and flips it vertically into a Texture2D named after the text.
 * The bool overload maps true to a one-module margin and false to none.
 */
using UnityEngine;
using ZXing;
using ZXing.QrCode;

public class QRTool
{
    /// <summary>
    /// 创建二维码图片
    /// </summary>
    /// <param name="Text">二维码内容</param>
    /// <param name="Margin">二维码四周留白(模块数)</param>
    public static Texture2D CreatQRTextureForString(string Text, int Margin)
    {
        BarcodeWriterPixelData Writer = new BarcodeWriterPixelData
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new QrCodeEncodingOptions { Width = 256, Height = 256, Margin = Margin }
        };
        ZXing.Rendering.PixelData Data = Writer.Write(Text);
        Texture2D QRTexture = new Texture2D(Data.Width, Data.Height, TextureFormat.RGBA32, false);
        Color32[] Pixels = new Color32[Data.Width * Data.Height];
        for (int y = 0; y < Data.Height; y++)
        {
            for (int x = 0; x < Data.Width; x++)
            {
                // The writer's buffer holds four bytes per pixel.
                int i = (y * Data.Width + x) * 4;
                // ZXing rows run top-down in BGRA byte order, while Unity's rows run bottom-up in
                // RGBA. So the row index is flipped and bytes 2 and 0 are swapped.
                Pixels[(Data.Height - 1 - y) * Data.Width + x] = new Color32(Data.Pixels[i + 2], Data.Pixels[i + 1], Data.Pixels[i], Data.Pixels[i + 3]);
            }
        }
        QRTexture.SetPixels32(Pixels);
        QRTexture.Apply();
        QRTexture.name = Text;
        return QRTexture;
    }

    /// <summary>
    /// 创建二维码图片
    /// </summary>
    /// <param name="Text">二维码内容</param>
    /// <param name="HasMargin">四周是否留白</param>
    public static Texture2D CreatQRTextureForString(string Text, bool HasMargin)
    {
        return CreatQRTextureForString(Text, HasMargin ? 1 : 0);
    }
}
