/*
 * Searches the list in order and returns the first item whose ToString equals Id, or default(T) if
 * none matches. A null item throws.
 */
using System.Collections.Generic;

public class SearchTool
{
    /// <summary>
    /// 按Id查找列表中的数据(数据的ToString为Id)，找不到返回默认值
    /// </summary>
    public static T SearchData<T>(List<T> List, string Id)
    {
        foreach (T Data in List)
        {
            if (Data.ToString() == Id)
            {
                return Data;
            }
        }
        return default(T);
    }
}
