// Stand-in for the printer's list of printed labels: it shows (logs) the labels PrintProductController printed.
using System.IO;
using UnityEngine;

public static class PrintListController
{
    /// <summary>The printer's list of printed labels, in the user's Print folder.</summary>
    internal static string ListFile()
    {
        return GlobalClass.GetUser_PrintPath() + "/PrintList.txt";
    }

    public static void Show()
    {
        string file = ListFile();
        string[] labels = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        Debug.Log("PrintListController.Show: " + labels.Length + " label(s)");
        foreach (string label in labels) Debug.Log("  " + label);
    }
}
