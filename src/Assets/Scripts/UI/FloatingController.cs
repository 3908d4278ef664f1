/*
 * Static Hide and Show switch the GameObject of the most recently awoken instance, and do nothing
 * if no instance has awoken yet.
 */
using UnityEngine;

/// <summary>
/// 场景库的悬浮按钮，进入DIY场景时隐藏，返回时显示
/// </summary>
public class FloatingController : MonoBehaviour
{
    static FloatingController Init;

    void Awake()
    {
        Init = this;
    }

    public static void Hide()
    {
        if (Init != null)
        {
            Init.gameObject.SetActive(false);
        }
    }

    public static void Show()
    {
        if (Init != null)
        {
            Init.gameObject.SetActive(true);
        }
    }
}
