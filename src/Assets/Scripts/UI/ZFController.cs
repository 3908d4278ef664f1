using UnityEngine;
using DG.Tweening;

/// <summary>
/// 砖缝设置：宽度、颜色、凸凹线条，应用到材质
/// </summary>
public class ZFController : MonoBehaviour
{
    public static ZFController Init;
    [Header("砖缝颜色")]
    public Color[] ZhuanfengColor;
    [Header("砖缝窗口")]
    public RectTransform Windows;

    void Awake()
    {
        Init = this;
    }

    public RectTransform Show()
    {
        Windows.gameObject.SetActive(true);
        Windows.DOAnchorPos(new Vector2(0, UIController.GetPanelPosY()), UIController.UIObject.AnimSpeed);
        return Windows;
    }

    public void SetZhuanFeng(GameObject Target)
    {
    }

    public void SetZhuanFeng(Material Mat, ref float ZFWidth, ref int ZFColorIndex, ref string ChamferId)
    {
    }

    public void SetZhuanFeng(Material Mat, float ZFWidth, int ZFColorIndex, string ChamferId)
    {
    }
}
