// Stand-in for the printer's list of printed labels.
public static class PrintListController
{
    public static void Show()
    {
    }
}
