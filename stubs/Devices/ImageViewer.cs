// Stand-in for the device's camera, photo album and gallery: the camera or album gives the picture file the host
// names (Device.CameraImage); a saved picture goes into the folder DCIM under persistentDataPath.
using System.IO;
using UnityEngine;
using UnityEngine.Events;

public static class ImageViewer
{
    public static void GetImageForCamera(UnityAction<Texture2D> CallBack)
    {
        CallBack(Load(Device.CameraImage));
    }

    public static void GetImageForPhoto(UnityAction<Texture2D> CallBack, GameObject Anchor)
    {
        CallBack(Load(Device.CameraImage));
    }

    /// <summary>The picture in an image file as a texture named after the file, or null when there is none (the user
    /// cancelled) or it is not a picture.</summary>
    internal static Texture2D Load(string file)
    {
        if (string.IsNullOrEmpty(file) || !File.Exists(file)) return null;
        var tex = new Texture2D(2, 2);
        if (!tex.LoadImage(File.ReadAllBytes(file))) return null;
        tex.name = Path.GetFileNameWithoutExtension(file);
        return tex;
    }

    public static bool SaveImage(byte[] Image, string Name)
    {
        string dir = GlobalClass.GetPath(Application.persistentDataPath + "/DCIM");
        File.WriteAllBytes(dir + "/" + Name + ".jpg", Image);
        Debug.Log("ImageViewer.SaveImage: " + dir + "/" + Name + ".jpg");
        return true;
    }
}
