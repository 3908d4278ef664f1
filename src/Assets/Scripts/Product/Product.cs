/*
 * Drives the product catalogue screen: a menu or navigation click runs GetProduct, which gathers
 * the products filed under the leaf menus below the chosen node, keeps them in AllItems and hands
 * them to PPage. The color, collection, text, QR and image searches then show a filtered list, and
 * clearing a filter puts AllItems back. Clicking an item opens a detail panel with one toggle per
 * image (main, effect images, accessories), and ChangeImage swaps the picture and captions. The
 * shared IsLoadMenu flag stops the toggle handlers from reacting while the code switches toggles
 * itself. AllItems stays null until a menu selection or text search has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Product : MonoBehaviour
{
    public GameObject ProductPanelObjcet;
    public ProductPage PPage;
    public GameObject ProductContent;
    public RectTransform ContentBtnList;
    [Tooltip("菜单脚本")]
    public NavigationMenu Menu;
    /// <summary>
    /// Product shown in the detail panel; set to null by Back, which makes ShareProduct and
    /// SaveQRImage do nothing.
    /// </summary>
    private ProductData ContentData;
    /// <summary>
    /// Id of the last opened product; SceneBtn_Click passes it on to LoadProduct.
    /// </summary>
    public static string ProductId;
    public InputField SelectInputField;
    /// <summary>
    /// List from the last menu selection or successful text search; the color filter narrows it,
    /// and turning the color or collection filter off restores it.
    /// </summary>
    private ArrayList AllItems;
    private ArrayList CollectionItems;
    [NonSerialized]
    public bool ShowCollection = false;
    public Toggle Collection;
    public GameObject PrintListBtn;
    [Header("免费用户功能")]
    public GameObject EditProductBtn;
    public RectTransform EditProductPanel;
    public GameObject FavoritesBtn;
    public GameObject EditProductWindows;
    public GameObject QRButton;

    /// <summary>
    /// Set by the first instance to run Awake; later instances do not replace it.
    /// </summary>
    public static Product Init;

    /// <summary>
    /// 商品链接地址
    /// </summary>
    string ProductShareUrl = string.Empty;

    [Header("色系")]
    public GameObject ColorPanel;
    public RectTransform ColorList;
    string ColorName;

    private void Awake()
    {
        // Only the first instance registers itself, so a second Product leaves Init pointing at
        // the first.
        if (Init == null)
        {
            Init = this;
        }
    }
    void Start()
    {
        Resources.UnloadUnusedAssets();
        // Subscribed before any list is shown, so every product button click opens the detail
        // panel.
        PPage.Item_Click += Product_Click;
        ProductContent.SetActive(false);
        GlobalClass.SetProductMenuAndContent();
        Menu.Initialize(GlobalClass.ProductMenuNodes, "6");
        EditProductWindows.SetActive(false);
        if (UserDataHelper.Role == "5")//为免费会员
        {
            EditProductBtn.SetActive(true);
            ProductContent.transform.Find("QrCodeImage").gameObject.SetActive(false);
            QRButton.SetActive(false);
            FavoritesBtn.SetActive(false);
            // Invoke finds Message by name after half a second, so renaming that method silently
            // stops the prompt.
            Invoke("Message", 0.5f);
            PrintListBtn.SetActive(false);
        }
        else
        {
            EditProductBtn.SetActive(false);
        }    

        // The color toggles are built once here; UpdateData rebuilds the menu but not this list.
        InitializeColorList();
    }
    /// <summary>
    /// 显示色系列表
    /// </summary>
    public void ShowColorList()
    {
        ColorPanel.SetActive(true);
    }
    /// <summary>
    /// 隐藏色系列表
    /// </summary>
    public void HideColorList()
    {
        ColorPanel.SetActive(false);
    }
    /// <summary>
    /// 初始化色系列表
    /// </summary>
    void InitializeColorList()
    {
        // Each menu node whose parentid is "Color" becomes a toggle named by its tid, labelled
        // with its title and tinted with its color attribute. All toggles share ColorList's
        // ToggleGroup, so at most one is on.
        GameObject ColorBase = Resources.Load("Product/ColorBase") as GameObject;
        foreach (XmlNode item in GlobalClass.ProductMenuNodes)
        {
            if (item.Attributes["parentid"].Value == "Color")
            {
                GameObject ColorC = Instantiate(ColorBase) as GameObject;
                ColorC.name = item.Attributes["tid"].Value;
                ColorC.transform.Find("Label").GetComponent<Text>().text = item.Attributes["title"].Value;
                ColorC.transform.Find("Background").GetComponent<Image>().color = GlobalClass.StringToColor(item.Attributes["color"].Value);
                ColorC.GetComponent<UIEvent>().OnToggleValueChange += ColorValueChang;
                ColorC.GetComponent<Toggle>().group = ColorList.GetComponent<ToggleGroup>();
                // SetParent with false keeps the prefab's local layout values under the list.
                ColorC.transform.SetParent(ColorList, false);
            }
        }
    }
    /// <summary>
    /// 当色系选中发生变化
    /// </summary>
    /// <param name="Tog"></param>
    void ColorValueChang(Toggle Tog)
    {
        // GetProduct and Collection_ValueChange switch every color toggle off while this flag is
        // set; returning here stops those switches from rewriting the list.
        if (IsLoadMenu) { return; }
        if (Tog.isOn)
        {
            // Raised so that clearing Collection below is ignored by Collection_ValueChange rather
            // than reloading the list.
            IsLoadMenu = true;
            Collection.isOn = false;
            ShowCollection = false;
            ColorName = Tog.transform.Find("Label").GetComponent<Text>().text;
            ArrayList products = new ArrayList();
            // Filters AllItems, not every product, so a color only narrows the current menu or
            // search result.
            for (int i = 0; i < AllItems.Count; i++)
            {
                ProductData pdata = (ProductData)AllItems[i];
                if (pdata.ColorName == ColorName)
                {
                    products.Add(pdata);
                }
            }
            PPage.SetItems(products);
            if (products.Count == 0)
            {
                UguiNoticeBox.Show("该系列暂无这个色系的产品");
            }
            IsLoadMenu = false;
        }
        else
        {
            // A toggle switching off brings back the unfiltered menu or search result.
            PPage.SetItems(AllItems);
        }
    }
    void Message()
    {
        if (EditProduct.IsAllDefault)
        {
            UguiMessageBox.Show("提示", "您是免费用户，请点击右上角《添加产品》按钮先来添加一款属于您自己的产品吧");
        }
    }
    public void MenuClick(NavigationMenu Navigation)
    {
        StartCoroutine(GetProduct(Navigation.SelectMenuId));
    }
    public void NavigationClick(NavigationMenu Navigation)
    {
        StartCoroutine(GetProduct(Navigation.SelectNavigationId));
    }
    public void Help_Click()
    {
        HelpController.HelpShow("ProductHelp");
    }
    /// <summary>
    /// Closes the edit window and reloads product data and menu nodes before rebuilding the menu.
    /// The color list and the list on screen are not refreshed here.
    /// </summary>
    public void UpdateData()
    {
        EditProductWindows.SetActive(false);
        //重新加载数据
        GlobalClass.Products = null;
        GlobalClass.ProductMenuNodes = null;
        GlobalClass.SetProductMenuAndContent();
        Menu.Initialize(GlobalClass.ProductMenuNodes, "6");
    }
    /// <summary>
    /// Destroy only takes effect at the end of the frame, so DetachChildren is what empties the
    /// list at once. New buttons added in the same frame are then the only children counted.
    /// </summary>
    void ClearList(RectTransform List)
    {
        //清空产品
        for (int i = 0; i < List.childCount; i++)
        {
            Destroy(List.GetChild(i).gameObject);
        }
        List.DetachChildren();//分离
        Resources.UnloadUnusedAssets();
    }
    /// <summary>
    /// Shared guard: true while a list is being rebuilt, so toggle handlers triggered by that work
    /// return early.
    /// </summary>
    bool IsLoadMenu = false;
    IEnumerator GetProduct(string parentid)//获取产品
    {
        IsLoadMenu = true;
        // These switches fire ColorValueChang with isOn false; the flag set above makes it return
        // instead of restoring the old AllItems.
        for (int i = 0; i < ColorList.childCount; i++)//取消色系选中
        {
            ColorList.GetChild(i).GetComponent<Toggle>().isOn = false;
        }
        // Shows SceneBtn only when the chosen menu node has prodiy "0". If no node has this tid,
        // the button keeps its last state.
        for (int i = 0; i < GlobalClass.ProductMenuNodes.Count; i++)
        {
            XmlNode Xn = GlobalClass.ProductMenuNodes[i];
            if (Xn.Attributes["tid"].Value == parentid)
            {
                if (Xn.Attributes["prodiy"].Value == "0")
                {
                    RectTransform Content = ProductContent.GetComponent<RectTransform>();
                    Content.Find("SceneBtn").gameObject.SetActive(true);
                }
                else
                {
                    RectTransform Content = ProductContent.GetComponent<RectTransform>();
                    Content.Find("SceneBtn").gameObject.SetActive(false);
                }
                break;
            }
        }
        // Only leaf ids come back, so products are matched against the lowest menu level under the
        // selection.
        ArrayList MenuIds = GetAllChildMenu(parentid);
        ArrayList products = new ArrayList();
        foreach (string Id in GlobalClass.Products.Keys)
        {
            ProductData pdata = GlobalClass.Products[Id];
            if (ToCompareParendId(MenuIds, pdata.ParentId))
            {
                products.Add(pdata);
            }
        }
        AllItems = products;
        PPage.SetItems(products);
        // Waits a frame after filling the page before any empty-result notice is shown.
        yield return null;
        if (products.Count == 0)
        {
            UguiNoticeBox.Show("该系列暂无产品");
        }
        IsLoadMenu = false;
    }
    /// <summary>
    /// Linear match of Id against each entry's string form; returns at the first hit and false for
    /// an empty list.
    /// </summary>
    bool ToCompareParendId(ArrayList Ids, string Id)
    {
        for (int j = 0; j < Ids.Count; j++)
        {
            if (Id == Ids[j].ToString())
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 获取所有菜单的末级ID
    /// </summary>
    /// <param name="Parentid"></param>
    /// <returns></returns>
    public ArrayList GetAllChildMenu(string Parentid)
    {
        ArrayList MenuIds = new ArrayList();
        foreach (XmlNode ChileNode in GlobalClass.ProductMenuNodes)
        {
            if (ChileNode.Attributes["parentid"].Value == Parentid)
            {
                ArrayList ChildId = GetAllChildMenu(ChileNode.Attributes["tid"].Value);
                for (int i = 0; i < ChildId.Count; i++)
                {
                    MenuIds.Add(ChildId[i]);
                }
            }
        }
        if (MenuIds.Count == 0)
        {
            MenuIds.Add(Parentid);
        }
        return MenuIds;
    }
    /// <summary>
    /// The clicked button's name is the product id.
    /// </summary>
    private void Product_Click(Button Btn)
    {
        ProductPanelObjcet.gameObject.SetActive(false);
        ProductContent.SetActive(true);

        StartCoroutine(CreatProductContent(Btn.name));
    }
    /// <summary>
    /// 搜索产品
    /// </summary>
    /// <param name="SelectText"></param>
    public void SelectProduct(InputField SelectText)
    {
        // Empty text is ignored and the current list stays.
        if (SelectText.text != string.Empty)
        {
            StartCoroutine(GetSelectProduct(SelectText.text));
        }
    }
    /// <summary>
    /// Searches every product, not just AllItems, matching the text against the name or color name
    /// without regard to case, so "oak" finds "Dark Oak". With no hits, AllItems and the page keep
    /// their old content and only a notice appears. Color and collection toggles are left as they
    /// are.
    /// </summary>
    IEnumerator GetSelectProduct(string SelectText)
    {
        IsLoadMenu = true;
        yield return null;
        ArrayList products = new ArrayList();
        foreach (string Id in GlobalClass.Products.Keys)
        {
            ProductData pdata = GlobalClass.Products[Id];
            if (pdata.Name.ToUpper().Contains(SelectText.ToUpper())||pdata.ColorName.ToUpper().Contains(SelectText.ToUpper()))
            {
                products.Add(pdata);
            }
        }
        if (products.Count == 0)
        {
            UguiNoticeBox.Show("没有搜索到符合条件的产品！");
        }
        else
        {
            AllItems = products;
            PPage.SetItems(products);
        }
        IsLoadMenu = false;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Clears the old buttons, turns off horizontal scrolling and resets the list position, waits a
    /// frame, then fills the text, QR code and image buttons. The order of buttons is main image,
    /// effect images, then accessories. An unknown id leaves the panel empty, though ProductId is
    /// still set.
    /// </summary>
    IEnumerator CreatProductContent(string id)//显示一个产品的详细内容
    {
        ProductId = id;
        RectTransform Content = ProductContent.GetComponent<RectTransform>();
        //清空产品详细内容
        ClearList(ContentBtnList);
        Content.Find("ButtonList").GetComponent<ScrollRect>().horizontal = false;
        ContentBtnList.anchoredPosition = new Vector2(0, 0);
        yield return null;
        if (GlobalClass.Products.ContainsKey(id))
        {
            ContentData = GlobalClass.Products[id];
            Content.Find("ProductText/XilieName").GetComponent<Text>().text = ContentData.Ptitle;
            Content.Find("ProductText/ProducnName").GetComponent<Text>().text = ContentData.Name;
            Content.Find("ProductText/ProductSize").GetComponent<Text>().text = ContentData.Size;
            ProductShareUrl = GlobalClass.NetworkUrl + "/front/?a=product&id=" + id + "&brandid=" + UserDataHelper.Brand;
            Content.Find("QrCodeImage").GetComponent<RawImage>().texture = QRTool.CreatQRTextureForString(ProductShareUrl, true);//创建二维码

            // Button names carry meaning: ChangeImage matches "product" exactly and reads the
            // number after "xiaoguo" or "peijian" as a 1-based index.
            GameObject ProductBtn = Instantiate(Resources.Load("Product/ProductContentBtn")) as GameObject;
            ProductBtn.name = "product";
            ProductBtn.transform.Find("Label").GetComponent<Text>().text = "产品主图";
            ProductBtn.transform.SetParent(ContentBtnList, false);
            ProductBtn.transform.localScale = new Vector3(1, 1, 1);
            ProductBtn.GetComponent<Toggle>().group = ContentBtnList.GetComponent<ToggleGroup>();
            ProductBtn.GetComponent<ToggleValueChange>().ValueChange += ChangeImage;
            for (int i = 0; i < ContentData.Xiaoguo.Count; i++)
            {
                GameObject Btn = Instantiate(Resources.Load("Product/ProductContentBtn")) as GameObject;
                Btn.name = "xiaoguo" + (i + 1).ToString();
                Btn.transform.Find("Label").GetComponent<Text>().text = "效果图" + (i + 1).ToString();
                Btn.transform.SetParent(ContentBtnList, false);
                Btn.transform.localScale = new Vector3(1, 1, 1);
                Btn.GetComponent<Toggle>().group = ContentBtnList.GetComponent<ToggleGroup>();
                Btn.GetComponent<ToggleValueChange>().ValueChange += ChangeImage;
            }
            for (int i = 0; i < ContentData.Peijian.Count; i++)
            {
                GameObject Btn = Instantiate(Resources.Load("Product/ProductContentBtn")) as GameObject;
                Btn.name = "peijian" + (i + 1).ToString();
                Btn.transform.Find("Label").GetComponent<Text>().text = "配件" + (i + 1).ToString();
                Btn.transform.SetParent(ContentBtnList, false);
                Btn.transform.localScale = new Vector3(1, 1, 1);
                Btn.GetComponent<Toggle>().group = ContentBtnList.GetComponent<ToggleGroup>();
                Btn.GetComponent<ToggleValueChange>().ValueChange += ChangeImage;
            }
            // Horizontal scrolling is only turned on once there are more than two buttons.
            if (ContentBtnList.childCount > 2)
            {
                Content.Find("ButtonList").GetComponent<ScrollRect>().horizontal = true;
            }
            // Switching the main button on makes ChangeImage, subscribed to ValueChange above,
            // load the main image first.
            ProductBtn.GetComponent<Toggle>().isOn = true; //显示产品主图
        }
    }
    #region 效果图按钮事件
    public void SceneBtn_Click()
    {
        LoadProduct.ProductId = ProductId;
        MenuController.Init.SelectPeiZhuan();
    }

    /// <summary>
    /// Builds the caption from the labels on screen, skipping empty ones, and puts wide spacing
    /// after each part.
    /// </summary>
    public void XiaoGuoShow_Click(Image XG)
    {
        RectTransform Content = ProductContent.GetComponent<RectTransform>();
        string ProductName = Content.Find("ProductText/ProducnName").GetComponent<Text>().text;
        string ProductSize = Content.Find("ProductText/ProductSize").GetComponent<Text>().text;
        string ProductXilie = Content.Find("ProductText/XilieName").GetComponent<Text>().text;
        string ShowProductText = string.Empty;
        if(!string.IsNullOrEmpty(ProductName))
        {
            ShowProductText = "品名：" + ProductName + "        ";
        }
        if (!string.IsNullOrEmpty(ProductXilie))
        {
            ShowProductText += "类别：" + ProductXilie + "        ";
        }
        if (!string.IsNullOrEmpty(ProductSize))
        {
            ShowProductText += "尺寸：" + ProductSize + "        ";
        }
        uguiShowProduct.Show(XG.sprite, ShowProductText);
    }
    public void ChangeImage(Toggle Tog)
    {
        if (Tog.isOn)
        {
            RectTransform Content = ProductContent.GetComponent<RectTransform>();
            // A toggle that is on can't be clicked again while selected; it becomes clickable once
            // another toggle in the group turns it off.
            Tog.interactable = false;
            Sprite ProductSprite = null;
            switch (Tog.name)
            {
                case "product":
                    Content.Find("ProductText/ProducnName").GetComponent<Text>().text = ContentData.Name;
                    Content.Find("ProductText/ProductSize").GetComponent<Text>().text = ContentData.Size;
                    ProductSprite = ImageTool.LoadSpritByPath(ContentData.BigPath);
                    break;
                default:
                    string Num = string.Empty;
                    if (Tog.name.Contains("xiaoguo"))
                    {
                        Num = Tog.name.Replace("xiaoguo", string.Empty);
                        Content.Find("ProductText/ProducnName").GetComponent<Text>().text = ContentData.Name;
                        Content.Find("ProductText/ProductSize").GetComponent<Text>().text = ContentData.Size;
                        // "xiaoguo2" leaves "2", which reads index 1 of Xiaoguo.
                        ProductSprite = ImageTool.LoadSpritByPath(ContentData.Xiaoguo[int.Parse(Num) - 1]);
                    }
                    else if (Tog.name.Contains("peijian"))
                    {
                        Num = Tog.name.Replace("peijian", string.Empty);
                        // Accessory images show the accessory's own name and size in place of the
                        // product's.
                        Content.Find("ProductText/ProducnName").GetComponent<Text>().text = ContentData.Peijian[int.Parse(Num) - 1].Name;
                        Content.Find("ProductText/ProductSize").GetComponent<Text>().text = ContentData.Peijian[int.Parse(Num) - 1].Size;
                        ProductSprite = ImageTool.LoadSpritByPath(ContentData.Peijian[int.Parse(Num) - 1].Image);
                    }
                    break;
            }
            // A name matching none of the cases leaves ProductSprite null and clears the image.
            Content.Find("Image").GetComponent<Image>().sprite = ProductSprite;
            Resources.UnloadUnusedAssets();
        }
        else
        {
            Tog.interactable = true;
        }
    }
    #endregion
    /// <summary>
    /// Does nothing unless the detail panel is open. Otherwise it clears every field it filled,
    /// drops ContentData and the QR texture, and returns to the list.
    /// </summary>
    public void Back()
    {
        if (ProductContent.gameObject.activeSelf)
        {
            ProductShareUrl = string.Empty;
            ProductContent.transform.Find("Image").GetComponent<Image>().sprite = null;
            ContentData = null;
            ProductContent.transform.Find("ProductText/XilieName").GetComponent<Text>().text = string.Empty;
            ProductContent.transform.Find("ProductText/ProducnName").GetComponent<Text>().text = string.Empty;
            ProductContent.transform.Find("ProductText/ProductSize").GetComponent<Text>().text = string.Empty;
            ProductContent.transform.Find("QrCodeImage").GetComponent<RawImage>().texture = null;
            ProductPanelObjcet.gameObject.SetActive(true);
            ProductContent.SetActive(false);
            Resources.UnloadUnusedAssets();
        }
    }
    public void ShowJSQ()
    {
        JSQView.Show();
    }
    /// <summary>
    /// 收藏产品
    /// </summary>
    /// <param name="Tog"></param>
    public void Collection_ValueChange(Toggle Tog)
    {
        // Ignored while a list is being rebuilt, including when ColorValueChang clears this
        // toggle.
        if (IsLoadMenu) { return; }
        ShowCollection = Tog.isOn;
        IsLoadMenu = true;
        if (ShowCollection)
        {
            // Switching colors off under the raised flag keeps ColorValueChang from restoring
            // AllItems over the collection list.
            for (int i = 0; i < ColorList.childCount; i++)//取消色系选中
            {
                ColorList.GetChild(i).GetComponent<Toggle>().isOn = false;
            }
            CollectionItems = new ArrayList();
            foreach (string Id in GlobalClass.Products.Keys)
            {
                ProductData pdata = GlobalClass.Products[Id];
                // The collection is taken from all products, whichever menu is selected, by
                // checking each id in PPage.CollectionTable.
                if (PPage.CollectionTable.ContainsKey(pdata.Id))
                {
                    CollectionItems.Add(pdata);
                }
            }
            PPage.SetItems(CollectionItems);
        }
        else
        {
            PPage.SetItems(AllItems);
        }
        IsLoadMenu = false;
    }
    /// <summary>
    /// 分享产品
    /// </summary>
    public void ShareProduct()
    {
        // Shares the page url with the small image path; nothing happens while no product is open.
        if (ContentData != null)
        {
            string imageUrl = ContentData.MinPath;
            ShareController.CreatShare(ProductShareUrl, imageUrl);
        }
    }
    /// <summary>
    /// 保存产品二维码
    /// </summary>
    public void SaveQRImage()
    {
        if (ContentData != null)
        {     
            string ProductName = ContentData.Name;
            // Makes a QR texture of the share url and passes it with a brand and product caption
            // to CreateImageView. The callback saves the result as a quality-100 JPG named after
            // the product and shows a message if saving fails.
            CreateImageView.Creat(QRTool.CreatQRTextureForString(ProductShareUrl, 0)
                , UserDataHelper.Brand_Name + "--" + ProductName
                , delegate (Texture2D texture)
                {
                    byte[] d = texture.EncodeToJPG(100);
                    if (!ImageViewer.SaveImage(d, ProductName))
                    {
                        UguiMessageBox.Show("提示", "二维码保存失败");
                    }
                });
        }
    }
    /// <summary>
    /// 显示扫码界面
    /// </summary>
    public void QRShow()
    {
        // Only scans containing NetworkUrl are used. The id parameter is looked up, and its
        // product name goes into the search box and starts a name search, which can also list
        // other products whose names contain it.
        QRViewer.Show(delegate (string ResultText){
            if (ResultText.Contains(GlobalClass.NetworkUrl))
            {
                string ProductId = GlobalClass.GetUrlParameter(ResultText, "id");
                string ProductName = string.Empty;
                if (ProductId != string.Empty)
                {
                    if (GlobalClass.Products.ContainsKey(ProductId))
                    {
                        ProductName = GlobalClass.Products[ProductId].Name;
                    }
                    if (ProductName != string.Empty)
                    {
                        SelectInputField.text = ProductName;
                        StartCoroutine(GetSelectProduct(ProductName));
                    }
                }
            }
        });
    }
    /// <summary>
    /// 语音搜索
    /// </summary>
    /// <param name="CallBackField"></param>
    public void ASR(InputField CallBackField)
    {
        ASRController.Show(CallBackField);
    }
    /// <summary>
    /// 图搜索
    /// </summary>
    public void ImageSearch()
    {
        ImageSearchController.Show(delegate (string Result)
        {
            // The result is "status*list". Status "1" splits the list on '$' and takes the part
            // before '-' as a product id, so "1*12-x$15-y" gives ids 12 and 15. Unknown ids are
            // skipped. Status "-1" reports an error and any other status is ignored. AllItems is
            // not updated here.
            switch (Result.Split('*')[0])
            {
                case "1":
                    string[] ProductLIst = Result.Split('*')[1].Split('$');
                    ArrayList ProductData = new ArrayList();
                    for (int i = 0; i < ProductLIst.Length; i++)
                    {
                        string Id = ProductLIst[i].Split('-')[0];
                        if (GlobalClass.Products.ContainsKey(Id))
                        {
                            ProductData pdata = GlobalClass.Products[Id];
                            ProductData.Add(pdata);
                        }
                    }
                    if (ProductData.Count == 0)
                    {
                        UguiMessageBox.Show("提示", "没有搜索到符合条件的产品！", UguiMessageButtonStyle.Ok);
                    }
                    else
                    {
                        PPage.SetItems(ProductData);
                    }
                    break;
                case "-1":
                    UguiMessageBox.Show("提示", "检索错误");
                    break;
            }

        });
    }
    /// <summary>
    /// 打印标签
    /// </summary>
    public void PrintQR()
    {
        // Prints a label from the open product's share url, name and size with the brand name.
        PrintProductController.Show(ProductShareUrl, ContentData.Name, UserDataHelper.Brand_Name,ContentData.Size);
    }
    public void PrintListShow()
    {
        PrintListController.Show();
    }
}
