// Stand-in for the device's QR scanner (camera + decoder SDK): the camera's picture is the file the host names
// (Device.CameraImage), decoded with ZXing.Net; the text goes to the callback.
using UnityEngine;
using UnityEngine.Events;
using ZXing;

public static class QRViewer
{
    public static void Show(UnityAction<string> CallBack)
    {
        string text = Decode(Device.CameraImage);
        if (text == null)
        {
            Debug.Log("QRViewer: no QR code in the camera's picture");
            return;
        }
        CallBack(text);
    }

    /// <summary>The text of the QR code in an image file, or null.</summary>
    public static string Decode(string file)
    {
        Texture2D tex = ImageViewer.Load(file);
        if (tex == null) return null;
        Color32[] pixels = tex.GetPixels32();
        var rgba = new byte[pixels.Length * 4];
        for (int y = 0; y < tex.height; y++)
            for (int x = 0; x < tex.width; x++)
            {
                Color32 c = pixels[(tex.height - 1 - y) * tex.width + x];
                int i = (y * tex.width + x) * 4;
                rgba[i] = c.r; rgba[i + 1] = c.g; rgba[i + 2] = c.b; rgba[i + 3] = c.a;
            }
        var source = new RGBLuminanceSource(rgba, tex.width, tex.height, RGBLuminanceSource.BitmapFormat.RGBA32);
        // A picture that is only the code (as QRTool draws it) is also read as such: the detector misses a few of those.
        Result result = new BarcodeReaderGeneric().Decode(source) ?? new BarcodeReaderGeneric { Options = { PureBarcode = true } }.Decode(source);
        return result == null ? null : result.Text;
    }
}
