// Stand-in for the printer's list of printed labels: it shows (logs) the labels PrintProductController printed.
using System.IO;
using UnityEngine;

public static class PrintListController
{
    public static void Show()
    {
        string file = GlobalClass.GetUser_PrintPath() + "/PrintList.txt";
        string[] labels = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        Debug.Log("PrintListController.Show: " + labels.Length + " label(s)");
        foreach (string label in labels) Debug.Log("  " + label);
    }
}
