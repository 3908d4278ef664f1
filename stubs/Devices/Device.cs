// The device stand-ins' own hooks (not an SDK's API): there is no camera, album or microphone here, so the host says what
// they would give: the picture file the camera or album gives, and the words the microphone hears.
public static class Device
{
    /// <summary>The picture (a JPEG or PNG file) the camera or the album gives.</summary>
    public static string CameraImage;
    /// <summary>What the user says to the microphone.</summary>
    public static string Speech = string.Empty;
}
