// Stand-in for the phone's share sheet (social SDKs).
public static class ShareController
{
    public static void CreatShare(string Url, string ImagePath)
    {
    }
}
