/*
 * Sizes a list's RectTransform to its LayoutGroup: a horizontal group sets the preferred width,
 * and any other group sets the preferred height, keeping the other dimension.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListSwitch
{
    /// <summary>
    /// 列表大小适应其中的子对象
    /// </summary>
    public static void AdjustSize(RectTransform List)
    {
        LayoutGroup Group = List.GetComponent<LayoutGroup>();
        if (Group is HorizontalLayoutGroup)
        {
            List.sizeDelta = new Vector2(Group.preferredWidth, List.sizeDelta.y);
        }
        else
        {
            List.sizeDelta = new Vector2(List.sizeDelta.x, Group.preferredHeight);
        }
    }
}
