// Stand-in for the speech-recognition SDK: the words it hears are the host's (Device.Speech), and they go into the
// field as if typed there.
using UnityEngine;
using UnityEngine.UI;

public static class ASRController
{
    public static void Show(InputField CallBackField)
    {
        if (!string.IsNullOrEmpty(Device.Speech))
        {
            Host.Type(CallBackField, Device.Speech);
        }
    }
}
