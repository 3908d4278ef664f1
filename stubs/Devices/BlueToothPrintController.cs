// Stand-in for the Bluetooth label printer: the picture it would print is written to the folder Print under
// persistentDataPath.
using System;
using System.IO;
using UnityEngine;

public static class BlueToothPrintController
{
    public static void Show(Texture2D Image)
    {
        string dir = GlobalClass.GetPath(Application.persistentDataPath + "/Print");
        string file = dir + "/" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".png";
        File.WriteAllBytes(file, Image.EncodeToPNG());
        Debug.Log("BlueToothPrintController.Show: " + Image.width + "x" + Image.height + " -> " + file);
    }
}
