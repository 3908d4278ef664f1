// Stand-in for the product label printer: each label it would print (brand, product, size and the link of its QR code)
// goes into the printer's list, PrintList.txt in the user's Print folder, one label a line.
using System.IO;
using UnityEngine;

public static class PrintProductController
{
    public static void Show(string Url, string ProductName, string BrandName, string Size)
    {
        string line = BrandName + "\t" + ProductName + "\t" + Size + "\t" + Url;
        File.AppendAllText(PrintListController.ListFile(), line + "\n");
        Debug.Log("PrintProductController.Show: " + line);
    }
}
