using UnityEngine.Events;

/// <summary>
/// 模板管理：选择DIY中显示的模板，保存到用户数据库的modelist
/// </summary>
public class DIYModeView
{
    public static void Show(UnityAction CallBack)
    {
    }
}
