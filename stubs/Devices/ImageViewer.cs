// Stand-in for the device's camera, photo album and gallery: the camera or album gives the picture file the host
// names (Device.CameraImage); a saved picture goes into the folder DCIM under persistentDataPath.
using System.IO;
using UnityEngine;
using UnityEngine.Events;

public static class ImageViewer
{
    public static void GetImageForCamera(UnityAction<Texture2D> CallBack)
    {
        CallBack(Picture());
    }

    public static void GetImageForPhoto(UnityAction<Texture2D> CallBack, GameObject Anchor)
    {
        CallBack(Picture());
    }

    /// <summary>The picture as a texture, or null when there is none (the user cancelled).</summary>
    static Texture2D Picture()
    {
        if (string.IsNullOrEmpty(Device.CameraImage) || !File.Exists(Device.CameraImage)) return null;
        var tex = new Texture2D(2, 2);
        if (!tex.LoadImage(File.ReadAllBytes(Device.CameraImage))) return null;
        tex.name = Path.GetFileNameWithoutExtension(Device.CameraImage);
        return tex;
    }

    public static bool SaveImage(byte[] Image, string Name)
    {
        string dir = Application.persistentDataPath + "/DCIM";
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(dir + "/" + Name + ".jpg", Image);
        Debug.Log("ImageViewer.SaveImage: " + dir + "/" + Name + ".jpg");
        return true;
    }
}
