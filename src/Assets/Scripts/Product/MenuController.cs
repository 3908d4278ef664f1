using UnityEngine;

/// <summary>
/// 主菜单：在产品目录和场景库(配砖)之间切换
/// </summary>
public class MenuController : MonoBehaviour
{
    public static MenuController Init;

    void Awake()
    {
        Init = this;
    }

    public void SelectPeiZhuan()
    {
    }
}
