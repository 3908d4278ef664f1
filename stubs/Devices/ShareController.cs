// Stand-in for the phone's share sheet (social SDKs): what would be shared, the link and the picture, is written to
// Share/share.txt under persistentDataPath, one share a line.
using System.IO;
using UnityEngine;

public static class ShareController
{
    public static void CreatShare(string Url, string ImagePath)
    {
        string dir = GlobalClass.GetPath(Application.persistentDataPath + "/Share");
        File.AppendAllText(dir + "/share.txt", Url + "\t" + ImagePath + "\n");
        Debug.Log("ShareController.CreatShare: " + Url + " " + ImagePath);
    }
}
