/*
 * Shows a paged grid of product tiles. AdaptiveScreen sizes a five-column GridLayoutGroup to the
 * screen height, which fixes how many items a page holds, and then loads the favourites set from
 * an XML file. SetPageOrItems fills the tiles one per frame, writing each tile's image, name,
 * favourite toggle and product id, which is stored as the GameObject name. Toggling a favourite
 * updates both the in-memory CollectionTable and the XML file. IsSetItems keeps those toggle
 * callbacks quiet while tiles are being filled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.IO;
using UnityEngine.UI;
using DG.Tweening;

public class ProductPage : PageListBase
{
    public delegate void ItemClickEventHandler(Button Btn);

    public event ItemClickEventHandler Item_Click;

    /// <summary>
    /// Keys are favourited product ids and the values are always null. The table is rebuilt from
    /// the XML file by LoadCollectionTable and kept in step with it by Collection_ValueChange.
    /// </summary>
    public Dictionary<string, string> CollectionTable;
    public float MaxSpacingY = 40.0f;

    /// <summary>
    /// Set only while ISetProduct runs. It stops toggle changes made in code from being treated as
    /// user favourites.
    /// </summary>
    private bool IsSetItems;

    /// <summary>
    /// Example: an available height of 740 with cellSize.y 200 gives Row 3. With zero padding the
    /// spacing is (740-600)/2 = 70, clamped to MaxSpacingY 40, so pageItems is 15.
    /// </summary>
    public override void AdaptiveScreen()
    {
        GridLayoutGroup GridLGroup = List.GetComponent<GridLayoutGroup>();
        //计算出可以显示的行数(一行高度+间距)
        float height = UICanvesScaler.GetScaleHeight() - Mathf.Abs(GetComponent<RectTransform>().offsetMax.y) - Mathf.Abs(GetComponent<RectTransform>().offsetMin.y) - 140.0f;
        // Clamping to one cell height keeps Row at least 1 when the screen is too short.
        if (height < GridLGroup.cellSize.y)
        {
            height = GridLGroup.cellSize.y;
        }

        int Row = Mathf.FloorToInt(height / GridLGroup.cellSize.y);

        float spacing = 0;
        // With a single row there is no gap to spread, and skipping it avoids dividing by zero.
        if (Row > 1)
        {
            spacing = (height - Row * GridLGroup.cellSize.y - GridLGroup.padding.top - GridLGroup.padding.bottom) / (Row - 1);
        }
        if (spacing > MaxSpacingY)
        {
            spacing = MaxSpacingY;
        }
        GridLGroup.spacing = new Vector2(GridLGroup.spacing.x, spacing);

        // The column count is fixed at five, matching the five cells and four gaps in the width
        // below.
        pageItems = Row * 5;

        float width = 5 * GridLGroup.cellSize.x + 4 * GridLGroup.spacing.x + GridLGroup.padding.left + GridLGroup.padding.right;

        // Uses the clamped spacing just assigned, so the list's height matches the layout the grid
        // will produce.
        float Height = Row * GridLGroup.cellSize.y + (Row - 1) * GridLGroup.spacing.y + GridLGroup.padding.top + GridLGroup.padding.bottom;

        List.sizeDelta = new Vector2(width, Height);

        // CollectionTable must exist before ISetProduct or DeleteUpdateItems reads it.
        LoadCollectionTable();
    }

    /// <summary>
    /// 清理预制体
    /// </summary>
    /// <param name="Item"></param>
    public override void ClearItem(GameObject Item)
    {
        // Resetting the name matters because the favourite handler reads a tile's name as its
        // product id.
        Item.SetActive(false);
        Item.name = "object";
        Item.transform.Find("ProductName").GetComponent<Text>().text = string.Empty;
        Item.transform.Find("ProductImage").GetComponent<Image>().sprite = null;
    }

    public override void NextPageAnimation(Transform transform, ChangePageAmimationOnCompleteEvent Complete)
    {
        // Slides the list 1000 units left and calls Complete only after the tween finishes;
        // ProPageAnimation mirrors this to the right.
        List.GetComponent<RectTransform>().DOLocalMoveX(-1000, AnimSpeed).OnComplete(() => { Complete(); });
    }

    public override void ProPageAnimation(Transform transform, ChangePageAmimationOnCompleteEvent Complete)
    {
        List.GetComponent<RectTransform>().DOLocalMoveX(1000, AnimSpeed).OnComplete(() => { Complete(); });
    }

    /// <summary>
    /// 设置界面显示
    /// </summary>
    /// <param name="Items"></param>
    public override void SetPageOrItems(ArrayList Items)
    {
        // Stopping by name cancels a fill that is still running, so two fills never write the same
        // tiles. Stopping by name needs the string-based StartCoroutine.
        StopCoroutine("ISetProduct");
        StartCoroutine("ISetProduct", Items);
    }

    /// <summary>
    /// 单个资源展示加载
    /// </summary>
    /// <param name="Items"></param>
    /// <returns></returns>
    private IEnumerator ISetProduct(ArrayList Items)
    {
        IsSetItems = true;
        // Expects GameObjectItems to hold at least Items.Count tiles, one per data entry in order.
        for (int i = 0; i < Items.Count; i++)
        {
            ProductData data = (ProductData)Items[i];
            GameObjectItems[i].transform.Find("ProductImage").GetComponent<Image>().sprite = ImageTool.LoadSpritByPath(data.MinPath, true);

            // The favourite toggle is hidden for this login way or role. Otherwise its isOn
            // reflects whether the id is in CollectionTable.
            if (UserDataHelper.Loginway == "0" || UserDataHelper.Role == "5")
            {
                GameObjectItems[i].transform.Find("Collection").gameObject.SetActive(false);
            }
            else
            {
                GameObjectItems[i].transform.Find("Collection").gameObject.SetActive(true);
                GameObjectItems[i].transform.Find("Collection").GetComponent<Toggle>().isOn = CollectionTable.ContainsKey(data.Id);
            }

            // The toggle handler later reads this name through the toggle's parent, so Collection
            // must be a direct child of the tile.
            GameObjectItems[i].name = data.Id;
            GameObjectItems[i].transform.Find("ProductName").GetComponent<Text>().text = data.Name;
            GameObjectItems[i].SetActive(true);
            // Yields after each tile, so a full page appears over several frames instead of
            // stalling one frame.
            yield return null;
        }

        if (ColliderGamgObject != null)
        {
            ColliderGamgObject.SetActive(false);
        }
        // Cleared only after every tile is set, so toggle events fired while filling are ignored.
        IsSetItems = false;
        // Frees assets left unreferenced, such as sprites replaced on the tiles.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 展示单个资源点击事件
    /// </summary>
    /// <param name="Btn"></param>
    public void ItemClick(Button Btn)
    {
        if (Item_Click != null)
        {
            Item_Click(Btn);
        }
    }

    /// <summary>
    /// 删除第一个
    /// </summary>
    /// <param name="Item"></param>
    public override void DeleteFirstItem(GameObject Item)
    {
        ClearItem(Item);
    }

    /// <summary>
    /// 更新删除
    /// </summary>
    /// <param name="index"></param>
    /// <param name="ItemsIndex"></param>
    public override void DeleteUpdateItems(int index, int ItemsIndex)
    {
        // The cleared tile becomes the last sibling. GameObjectItems is then rebuilt from child
        // order so the array matches what is on screen, and the freed last slot is refilled with
        // the next item.
        ClearItem(GameObjectItems[index]);
        GameObjectItems[index].transform.SetAsLastSibling();

        // Expects List to have at least pageItems children.
        for (int i = 0; i < pageItems; i++)
        {
            GameObjectItems[i] = List.GetChild(i).gameObject;
        }

        // The next item's data index is ItemsIndex plus the number of tiles that followed the
        // removed one. Example: pageItems 15, index 3 and ItemsIndex 40 give 40 + 11 = 51. If that
        // index is past the end of Items, the last slot stays cleared and hidden.
        if (ItemsIndex + (pageItems - index - 1) < Items.Count)
        {
            ProductData data = (ProductData)Items[ItemsIndex + (pageItems - index - 1)];
            //判断是否我的文件夹
            if (data.ParentId == GlobalClass.UserProductPid)
            {
                GameObjectItems[pageItems - 1].transform.Find("Collection").gameObject.SetActive(false);
            }
            else
            {
                GameObjectItems[pageItems - 1].transform.Find("Collection").gameObject.SetActive(true);
                GameObjectItems[pageItems - 1].transform.Find("Collection").GetComponent<Toggle>().isOn = CollectionTable.ContainsKey(data.Id);
            }

            GameObjectItems[pageItems - 1].transform.Find("ProductImage").GetComponent<Image>().sprite = ImageTool.LoadSpritByPath(data.MinPath, true);
            GameObjectItems[pageItems - 1].name = data.Id;
            GameObjectItems[pageItems - 1].transform.Find("ProductName").GetComponent<Text>().text = data.Name;
            GameObjectItems[pageItems - 1].SetActive(true);
        }
    }

    /// <summary>
    /// 收藏文件路径
    /// </summary>
    /// <returns></returns>
    private string GetXmlPath()
    {
       return GlobalClass.GetUserProduct_Path() + "/ProductCollection.xml";
    }
    private void LoadCollectionTable()
    {
        string path = GetXmlPath();
        // A missing file is created with an empty note root, so the Load below always has a
        // document to read.
        if (!File.Exists(path))
        {
            string oFile = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><note></note>";
            File.WriteAllText(path, oFile); //创建文件  
        }
        XmlDocument Doc = new XmlDocument();
        Doc.Load(path);
        // Each child of note must carry an id attribute. Repeated ids are added to the table once.
        XmlNodeList XmlNodes = Doc.SelectSingleNode("note").ChildNodes;
        CollectionTable = new Dictionary<string, string>();
        foreach (XmlNode xn in XmlNodes)
        {
            if (!CollectionTable.ContainsKey(xn.Attributes["id"].Value))
            {
                CollectionTable.Add(xn.Attributes["id"].Value, null);
            }
        }
    }

    public void Collection_ValueChange(Toggle Tog)
    {
        if (!IsSetItems)
        {
            // The product id is the tile's name, which ISetProduct or DeleteUpdateItems set.
            string ItemId = Tog.transform.parent.name;
            if (Tog.isOn)
            {
                // Checking the table first means a repeated on-event never appends a second XML
                // element for the same id.
                if (!CollectionTable.ContainsKey(ItemId))
                {
                    CollectionTable.Add(ItemId, null);
                    AddElement(ItemId);
                    UguiNoticeBox.Show("收藏成功");
                }
            }
            else
            {
                if (CollectionTable.ContainsKey(ItemId))
                {
                    Debug.Log(ItemId);
                    // While the favourites view is shown, the tile is removed from the page before
                    // its id is dropped from the table and the file.
                    if (Product.Init.ShowCollection)
                    {
                        DeleteItem(Tog.transform.parent.gameObject);
                    }
                    CollectionTable.Remove(ItemId);
                    DeleteElement(ItemId);
                    UguiNoticeBox.Show("取消收藏成功");
                }
            }
        }
    }

    /// <summary>
    /// Reloads the file on each call, appends an element named xml with the id under note, and
    /// saves it back.
    /// </summary>
    public void AddElement(string Id)
    {
        string path = GetXmlPath();
        XmlDocument xml = new XmlDocument();
        xml.Load(path);
        XmlNode root = xml.SelectSingleNode("note");
        XmlElement element = xml.CreateElement("xml");
        element.SetAttribute("id", Id);
        root.AppendChild(element);
        xml.Save(path);
    }

    public void DeleteElement(string Id)
    {
        string path = GetXmlPath();
        XmlDocument xml = new XmlDocument();
        xml.Load(path);
        XmlNode root = xml.SelectSingleNode("note");
        XmlNodeList XmlNodes = root.ChildNodes;
        // Only the first matching element is removed. The break also ends the loop right after the
        // collection being iterated is changed.
        foreach (XmlNode xn in XmlNodes)
        {
            if (xn.Attributes["id"].Value == Id)
            {
                root.RemoveChild(xn);
                break;
            }
        }
        xml.Save(path);
    }
}
