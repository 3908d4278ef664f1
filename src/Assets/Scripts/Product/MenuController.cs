/*
 * Switches the main menu between the scene library and the product catalogue through one static
 * instance. The product panel shows only while the product toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主菜单：在场景库(配砖)和产品目录之间切换，产品目录显示在场景库之上
/// </summary>
public class MenuController : MonoBehaviour
{
    public static MenuController Init;
    public Toggle PeiZhuanToggle;
    public Toggle ProductToggle;
    [Header("产品目录")]
    public GameObject ProductPanel;

    void Awake()
    {
        Init = this;
    }

    /// <summary>
    /// 菜单选中发生变化
    /// </summary>
    public void Menu_ValueChange(Toggle Tog)
    {
        // A selected toggle is made non-interactable, so it cannot be clicked off again.
        Tog.interactable = !Tog.isOn;
        if (Tog.isOn)
        {
            ProductPanel.SetActive(Tog == ProductToggle);
        }
    }

    /// <summary>
    /// 切换到场景库
    /// </summary>
    public void SelectPeiZhuan()
    {
        PeiZhuanToggle.isOn = true;
    }
}
