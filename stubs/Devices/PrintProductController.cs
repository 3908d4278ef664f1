// Stand-in for the product label printer.
public static class PrintProductController
{
    public static void Show(string Url, string ProductName, string BrandName, string Size)
    {
    }
}
