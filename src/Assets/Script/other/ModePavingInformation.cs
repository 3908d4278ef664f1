/*
 * Value type pairing a paving's name and number with the list of product ids parsed for it from
 * paving.xml.
 */
using System.Collections;

public struct ModePavingInformation
{
    public ModePavingInformation(string pavingName, string pavingNum, ArrayList productNames)
    {
        PavingName = pavingName;
        PavingNum = pavingNum;
        ProductNames = productNames;
    }
    public string PavingName;
    public string PavingNum;
    public ArrayList ProductNames;
}
