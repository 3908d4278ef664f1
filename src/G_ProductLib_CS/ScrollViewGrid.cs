using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 无限滚动：只加载滚动到可见区域的列表项的图片
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class ScrollViewGrid : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    void LateUpdate()
    {
        UpdateItems();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        UpdateItems();
    }

    public void OnDrag(PointerEventData eventData)
    {
        UpdateItems();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        UpdateItems();
    }

    /// <summary>
    /// 按网格位置找出可见的列表项，加载它们的图片
    /// </summary>
    void UpdateItems()
    {
        ScrollRect Scroll = GetComponent<ScrollRect>();
        RectTransform Content = Scroll.content;
        GridLayoutGroup Grid = Content.GetComponent<GridLayoutGroup>();
        RectTransform View = Scroll.viewport != null ? Scroll.viewport : (RectTransform)transform;
        float Top = Content.anchoredPosition.y;
        float Bottom = Top + View.rect.height;
        int Columns = Grid.constraint == GridLayoutGroup.Constraint.FixedColumnCount ? Grid.constraintCount
            : Mathf.Max(1, Mathf.FloorToInt((Content.rect.width - Grid.padding.horizontal + Grid.spacing.x) / (Grid.cellSize.x + Grid.spacing.x)));
        for (int i = 0; i < Content.childCount; i++)
        {
            float y = Grid.padding.top + (i / Columns) * (Grid.cellSize.y + Grid.spacing.y);
            ImageItem Item = Content.GetChild(i).GetComponent<ImageItem>();
            if (Item != null && y + Grid.cellSize.y >= Top && y <= Bottom)
            {
                Item.Load();
            }
        }
    }
}
