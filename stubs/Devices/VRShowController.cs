// Stand-in for the VR headset view (split screen and gyroscope) of panoramic rooms: it keeps the UI and camera it is
// given and switches the VR view on and off.
using UnityEngine;
using UnityEngine.UI;

public class VRShowController : MonoBehaviour
{
    public GameObject UI;
    public GameObject MainCamera;
    public bool IsVR;

    public void ShowVR(Button Btn)
    {
        IsVR = !IsVR;
        UI.SetActive(!IsVR);
        Debug.Log("VRShowController: VR " + (IsVR ? "on" : "off"));
    }
}
