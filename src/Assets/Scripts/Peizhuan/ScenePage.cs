/*
 * Keeps a paged grid of scene items on top of PageListBase, reusing a fixed set of item objects
 * for each page. AdaptiveScreen decides how many items fit on one page. SetPageOrItems binds a
 * page of SceneData to the pooled objects. DeleteUpdateItems closes the gap a removed item leaves
 * by recycling its object to the end of the page. Type records which filter the list is showing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 场景库的分页列表
/// </summary>
public class ScenePage : PageListBase
{
    /// <summary>
    /// 当前列表的状态(AllScene,DownLoad,NoDownLoad,Favorites)
    /// </summary>
    [HideInInspector]
    public string Type = "AllScene";

    public override void AdaptiveScreen()
    {
        GridLayoutGroup GridLGroup = List.GetComponent<GridLayoutGroup>();
        RectTransform RT = GetComponent<RectTransform>();
        //计算出可以显示的行数(一行高度+间距)
        float height = GlobalClass.GetScaleSceneHeight() - Mathf.Abs(RT.offsetMax.y) - Mathf.Abs(RT.offsetMin.y);
        // Adding one spacing works because n rows have only n-1 gaps between them. For example,
        // with a height of 700, a cell of 200 and a spacing of 20, (700+20)/(200+20) = 3.27 floors
        // to 3 rows. The result is never below 1.
        int Row = Mathf.Max(1, Mathf.FloorToInt((height + GridLGroup.spacing.y) / (GridLGroup.cellSize.y + GridLGroup.spacing.y)));
        // A page holds the row count times the column count set by constraintCount.
        pageItems = Row * GridLGroup.constraintCount;
    }

    public override void ClearItem(GameObject Item)
    {
        Item.SetActive(false);
        Item.name = "object";
        Item.GetComponent<SceneItem>().Clear();
    }

    public override void SetPageOrItems(ArrayList Items)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            // Items here is the argument (the page's data), not the inherited list, and it must
            // not hold more entries than GameObjectItems.
            GameObjectItems[i].GetComponent<SceneItem>().SetData((SceneData)Items[i], this);
            GameObjectItems[i].SetActive(true);
        }
        if (ColliderGamgObject != null)
        {
            ColliderGamgObject.SetActive(false);
        }
    }

    public override void DeleteUpdateItems(int index, int ItemsIndex)
    {
        ClearItem(GameObjectItems[index]);
        // Moving the cleared object to the end shifts every later item up one slot. The loop then
        // rebuilds GameObjectItems from the child order, so it must run after SetAsLastSibling.
        GameObjectItems[index].transform.SetAsLastSibling();
        for (int i = 0; i < pageItems; i++)
        {
            GameObjectItems[i] = List.GetChild(i).gameObject;
        }
        // The freed last slot takes the item that follows the page. For example, with 6 per page,
        // slot 2 removed and ItemsIndex 10, it gets Items[13]. When that index is past the end,
        // the slot stays cleared and hidden.
        if (ItemsIndex + (pageItems - index - 1) < Items.Count)
        {
            GameObjectItems[pageItems - 1].GetComponent<SceneItem>().SetData((SceneData)Items[ItemsIndex + (pageItems - index - 1)], this);
            GameObjectItems[pageItems - 1].SetActive(true);
        }
    }

    /// <summary>
    /// 更新当前页各场景的下载状态
    /// </summary>
    public void UpdateItemState()
    {
        // Only active items are refreshed, so the empty hidden slots at the end of a short page
        // are skipped.
        for (int i = 0; i < GameObjectItems.Length; i++)
        {
            if (GameObjectItems[i].activeSelf)
            {
                GameObjectItems[i].GetComponent<SceneItem>().UpdateState();
            }
        }
    }
}
