/*
 * Runs after layout each frame, when it uses the grid's cell size, spacing and padding to find the
 * content children that fall inside the viewport and asks their ImageItem to load. Each item loads
 * only once, so repeated calls cost just the position check.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 无限滚动：只加载滚动到可见区域的列表项的图片
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class ScrollViewGrid : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    ScrollRect Scroll;
    GridLayoutGroup Grid;

    void Awake()
    {
        Scroll = GetComponent<ScrollRect>();
        Grid = Scroll.content.GetComponent<GridLayoutGroup>();
    }

    void LateUpdate()
    {
        UpdateItems();
    }

    //拖动时不用另外加载：同一帧的LateUpdate会加载可见的列表项
    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    /// <summary>
    /// 按网格位置找出可见的列表项，加载它们的图片
    /// </summary>
    void UpdateItems()
    {
        RectTransform Content = Scroll.content;
        RectTransform View = Scroll.viewport != null ? Scroll.viewport : (RectTransform)transform;
        // With the content anchored at its top, its y equals how far it has scrolled down, which
        // gives the visible band from Top to Bottom.
        float Top = Content.anchoredPosition.y;
        float Bottom = Top + View.rect.height;
        int Columns = Grid.constraint == GridLayoutGroup.Constraint.FixedColumnCount ? Grid.constraintCount
            : Mathf.Max(1, Mathf.FloorToInt((Content.rect.width - Grid.padding.horizontal + Grid.spacing.x) / (Grid.cellSize.x + Grid.spacing.x)));
        for (int i = 0; i < Content.childCount; i++)
        {
            // The row index is multiplied by the row pitch; with cell height 200, spacing 10 and 4
            // columns, child 9 is in row 2 at padding.top + 420.
            float y = Grid.padding.top + (i / Columns) * (Grid.cellSize.y + Grid.spacing.y);
            ImageItem Item = Content.GetChild(i).GetComponent<ImageItem>();
            if (Item != null && y + Grid.cellSize.y >= Top && y <= Bottom)
            {
                Item.Load();
            }
        }
    }
}
