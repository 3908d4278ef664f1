/*
 * Keeps a fixed pool of pageItems list-item objects under List and shows the ArrayList Items
 * through them one page at a time. Awake asks the subclass for pageItems through AdaptiveScreen
 * before it builds the pool, and SetItems starts again at page 0. A page turn slides List with a
 * DOTween move, then puts List back and refills the pool through ShowPage. Subclasses supply how a
 * slot is cleared, how a page is filled and how the page is refilled after a deletion. IsAnim
 * blocks a second turn while one is running.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 翻页动画完成后的回调
/// </summary>
public delegate void ChangePageAmimationOnCompleteEvent();

/// <summary>
/// 分页列表：固定数量的列表项对象，按页显示Items，翻页动画，删除一项后补齐当前页
/// </summary>
public abstract class PageListBase : MonoBehaviour
{
    [Header("列表项的父对象")]
    public RectTransform List;
    [Header("列表项预制体")]
    public GameObject Item;
    [Header("加载时的遮挡")]
    public GameObject ColliderGamgObject;
    public float AnimSpeed = 0.3f;
    [HideInInspector]
    public int pageItems;

    protected GameObject[] GameObjectItems;
    protected ArrayList Items = new ArrayList();
    protected int PageIndex;
    Vector3 ListPosition;
    bool IsAnim;

    void Awake()
    {
        // AdaptiveScreen must set pageItems here, because the pool size is read right after it; if
        // it is zero, no items are created.
        AdaptiveScreen();
        // Remembered so that each page turn can put List back after the slide has moved it off to
        // one side.
        ListPosition = List.localPosition;
        GameObjectItems = new GameObject[pageItems];
        for (int i = 0; i < pageItems; i++)
        {
            GameObject go = Instantiate(Item);
            go.transform.SetParent(List, false);
            ClearItem(go);
            GameObjectItems[i] = go;
        }
    }

    /// <summary>
    /// 设置列表的全部数据，显示第一页
    /// </summary>
    public void SetItems(ArrayList items)
    {
        Items = items;
        PageIndex = 0;
        ShowPage();
    }

    void ShowPage()
    {
        for (int i = 0; i < pageItems; i++)
        {
            // Reads the pool again from List's children in order, so slot i is always child i;
            // List must hold at least pageItems children.
            GameObjectItems[i] = List.GetChild(i).gameObject;
            ClearItem(GameObjectItems[i]);
        }
        // Example: pageItems 6, PageIndex 2 and 15 items give start 12, and the range below takes
        // min(6, 3) = 3 items.
        int start = PageIndex * pageItems;
        if (ColliderGamgObject != null)
        {
            // The blocker is turned on here, and nothing in this class turns it off again.
            ColliderGamgObject.SetActive(true);
        }
        SetPageOrItems(Items.GetRange(start, Mathf.Min(pageItems, Items.Count - start)));
    }

    /// <summary>
    /// 下一页
    /// </summary>
    public void NextPage()
    {
        // Stops on the last page. With pageItems 6 and 12 items on page 1, (1+1)*6 = 12 >= 12, so
        // nothing happens.
        if (IsAnim || (PageIndex + 1) * pageItems >= Items.Count)
            return;
        IsAnim = true;
        NextPageAnimation(List, () =>
        {
            // The index changes only after the slide has ended, so the old page stays visible
            // while it moves.
            PageIndex++;
            List.localPosition = ListPosition;
            ShowPage();
            IsAnim = false;
        });
    }

    /// <summary>
    /// 上一页
    /// </summary>
    public void ProPage()
    {
        if (IsAnim || PageIndex == 0)
            return;
        IsAnim = true;
        ProPageAnimation(List, () =>
        {
            PageIndex--;
            List.localPosition = ListPosition;
            ShowPage();
            IsAnim = false;
        });
    }

    /// <summary>
    /// 删除一项，后面的数据补到当前页
    /// </summary>
    public void DeleteItem(GameObject item)
    {
        int index = System.Array.IndexOf(GameObjectItems, item);
        // Maps the slot to its place in Items: slot 2 on page 1 with pageItems 6 is index 8.
        int ItemsIndex = PageIndex * pageItems + index;
        Items.RemoveAt(ItemsIndex);
        //当前页只剩这一项
        if (index == 0 && ItemsIndex >= Items.Count)
        {
            // The deleted item was first on its page and nothing follows it, so the slot is
            // cleared; on a later page the view also steps back one page.
            DeleteFirstItem(item);
            if (PageIndex > 0)
            {
                PageIndex--;
                ShowPage();
            }
        }
        else
        {
            // Otherwise the subclass fills the page again from ItemsIndex, which now holds the
            // item that came after the deleted one.
            DeleteUpdateItems(index, ItemsIndex);
        }
    }

    /// <summary>
    /// 根据屏幕计算每页数量
    /// </summary>
    public abstract void AdaptiveScreen();

    /// <summary>
    /// 清理列表项
    /// </summary>
    public abstract void ClearItem(GameObject Item);

    /// <summary>
    /// 下一页的动画：列表移到左边
    /// </summary>
    public virtual void NextPageAnimation(Transform transform, ChangePageAmimationOnCompleteEvent Complete)
    {
        // Slides List to local x -1000 over AnimSpeed seconds, then runs Complete, which moves
        // List back and shows the new page.
        List.DOLocalMoveX(-1000, AnimSpeed).OnComplete(() => { Complete(); });
    }

    /// <summary>
    /// 上一页的动画：列表移到右边
    /// </summary>
    public virtual void ProPageAnimation(Transform transform, ChangePageAmimationOnCompleteEvent Complete)
    {
        List.DOLocalMoveX(1000, AnimSpeed).OnComplete(() => { Complete(); });
    }

    /// <summary>
    /// 显示一页的数据
    /// </summary>
    public abstract void SetPageOrItems(ArrayList Items);

    /// <summary>
    /// 删除页中唯一的一项
    /// </summary>
    public virtual void DeleteFirstItem(GameObject Item)
    {
        // By default only the slot is cleared; the page index is not changed.
        ClearItem(Item);
    }

    /// <summary>
    /// 删除页中第index项，用ItemsIndex之后的数据补齐
    /// </summary>
    public abstract void DeleteUpdateItems(int index, int ItemsIndex);
}
