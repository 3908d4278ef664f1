// Stand-in for the image-search service: the picture comes from the camera stand-in and the server stand-in finds the
// products whose picture it is.
using UnityEngine.Events;

public static class ImageSearchController
{
    public static void Show(UnityAction<string> CallBack)
    {
    }
}
