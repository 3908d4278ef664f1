using System.Collections;
using UnityEngine.Events;

/// <summary>
/// 选择多个产品(组合、不规则模板的各个位置)
/// </summary>
public class ProductViewer
{
    public static void Show(int MaxCount, UnityAction<ArrayList> CallBack)
    {
    }
}
