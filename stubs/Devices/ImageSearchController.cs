// Stand-in for the image-search service: the picture comes from the camera stand-in (Device.CameraImage) and goes to
// the server stand-in (a=imagesearch), which compares it with the brand's product pictures; its answer, "1*id-x$id-x"
// or "-1*message", goes to the callback.
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

public class ImageSearchController : MonoBehaviour
{
    public static void Show(UnityAction<string> CallBack)
    {
        if (string.IsNullOrEmpty(Device.CameraImage) || !File.Exists(Device.CameraImage))
        {
            Debug.Log("ImageSearchController: no picture from the camera");
            return;
        }
        var go = new GameObject("ImageSearchController");
        go.AddComponent<ImageSearchController>().StartCoroutine(Search(go, File.ReadAllBytes(Device.CameraImage), CallBack));
    }

    static IEnumerator Search(GameObject go, byte[] picture, UnityAction<string> CallBack)
    {
        var form = new WWWForm();
        form.AddField("a", "imagesearch");
        form.AddField("brandid", UserDataHelper.Brand);
        form.AddField("image", Convert.ToBase64String(picture));
        var www = new WWW(GlobalClass.NetworkApi, form);
        yield return www;
        Destroy(go);
        CallBack(string.IsNullOrEmpty(www.error) ? www.text : "-1*" + www.error);
    }
}
