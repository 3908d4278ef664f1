/*
 * Manages a user's product catalogue that is stored as two XML files in the user product folder: a
 * menu file of categories and a content file of products with their image files. Start loads both
 * files into in-memory lists, builds a toggle for each category and subscribes to the grid views'
 * delete, change and edit events. Category add, rename and delete, and product add, edit and
 * delete, each reload the relevant XML file, change it, save it and then patch the in-memory lists
 * and UI to match. Several deletes and renames find their entry by position, so the XML child
 * order, the lists and the MenuList children must stay in step. The Old* fields switch AddProduct
 * between creating a new product and overwriting the one opened by EditItemProduct.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Both XML files have a root "note" whose "index" attribute is a running counter for new ids, with
/// one "xml" child element per record.
/// </summary>
public class EditProduct : MonoBehaviour
{
    /// <summary>
    /// Set in Start before any load; every menu operation reloads the file from this path instead
    /// of keeping the document open.
    /// </summary>
    private string ProductMenuXmlPath;
    private string ProductXmlPath;
    /// <summary>
    /// Holds one entry per "xml" node of the menu file in document order; DeleteProductMenu and
    /// ChangeProductMenu index it with the XML child position, so appends and removals must mirror
    /// the file.
    /// </summary>
    private List<ProductMenuData> MenuDataList = new List<ProductMenuData>();
    /// <summary>
    /// Same order as the product file's "xml" nodes; DeleteProduct and DeleteProductsByMenuId call
    /// RemoveAt with the XML position, which only hits the right entry while the two orders match.
    /// </summary>
    private List<EditProductData> Products = new List<EditProductData>();
    [Header("左侧菜单滑动空间")]
    public ToggleGroup MenuToggleGroup;
    public ScrollRect SR;
    public RectTransform MenuList;
    [NonSerialized]
    public bool EditMenu = true;

    [Header("菜单编辑面板")]
    public GameObject EditList;
    public GameObject EditMenuPanel;
    public EditMenuGridView MenuGridView;
    public InputField MenuNameInputField;
    public Dropdown MenuTypeDropdown;
    [Header("产品编辑面板")]
    public GameObject EditProductPanel;
    /// <summary>
    /// The category whose products are listed; AddProduct copies its Id and Name into the new
    /// product's parentid and ptitle.
    /// </summary>
    private ProductMenuData SelectMenuData;
    public Text MenuNameText;
    public Text TypeText;
    public Text ProdiyText;
    [Header("创建产品")]
    public GameObject CreatProductPanel;
    public CutImageMask CutMask;
    public TransformImageMask TransMask;
    public InputField Width;
    public InputField Height;
    public InputField ProductName;
    public Dropdown ProductType;
    public Image ShowImage;
    public GameObject OpneCutBtn;
    public GameObject CutPanel;
    public GameObject TransBtn;
    public GameObject TransPanel;
    public Text SizeText;
    [Header("产品列表")]
    public GameObject ProductPanel;
    public EditProductGridView ProductGridView;
    public Text NavigationText;


    /// <summary>
    /// Holds the first instance to run Awake; later instances leave it unchanged.
    /// </summary>
    public static EditProduct Init;
    /// <summary>
    /// Invoked by Close just before this object is destroyed.
    /// </summary>
    public UnityAction CallBack;

    /// <summary>
    /// Empty string means AddProduct creates a new product; a product id (set by EditItemProduct)
    /// means it overwrites that product. ShowCreatProduct and HideCreatProduct reset it to empty.
    /// </summary>
    private string OldId;
    /// <summary>
    /// Texture loaded from the edited product's puthumb file; AddProduct compares the displayed
    /// texture object with it to detect an unchanged image.
    /// </summary>
    private Texture2D OldTexture;
    private string OldName;
    private string OldType;
    /// <summary>
    /// Kept in the stored "WxHmm" form, for example "600X300mm", so it can be compared directly
    /// with the size string AddProduct rebuilds.
    /// </summary>
    private string OldSize;

    /// <summary>
    /// Returns false and sets IsAllDefault to false as soon as any product node lacks a "type"
    /// attribute or has type "0"; nodes written by AddProduct carry no "type" attribute, so any
    /// user-added product makes this false. An empty product list yields true.
    /// </summary>
    public static bool IsDefault()
    {
        string xmlPath = GlobalClass.GetUserProduct_Path() + "/products_content.xml";
        XmlDocument xmldoc = new XmlDocument();
        // XmlDocument.Load throws when the file does not exist; unlike the loaders below, this
        // method does not create it first.
        xmldoc.Load(xmlPath);
        XmlNodeList nodelist = xmldoc.SelectNodes("note/xml");
        for (int i = 0; i < nodelist.Count; i++)
        {
            XmlNode node = nodelist[i];
            if (node.Attributes["type"] == null)
            {
                IsAllDefault = false;
                return false;
            }
            if (node.Attributes["type"].Value == "0")
            {
                IsAllDefault = false;
                return false;
            }
        }
        IsAllDefault = true;
        return true;

    }
    /// <summary>
    /// Also cleared by AddProduct after a create or an edit, so it can turn false without IsDefault
    /// being called.
    /// </summary>
    public static bool IsAllDefault = true;

    #region 创建

    void Awake()
    {
        if (Init == null)
        {
            // The first instance registers itself, and a second instance does not replace it.
            Init = this;
        }
    }
    public void Close()
    {
        if (CallBack != null)
        {
            // The callback runs before Destroy, while this component and its fields are still
            // usable.
            CallBack();
        }
        GameObject.Destroy(this.gameObject);

    }
    void Start()
    {
        // Paths must be assigned before the loaders run, because both build their file access from
        // these fields.
        ProductMenuXmlPath = GlobalClass.GetUserProduct_Path() + "/products_menu.xml";
        if (EditMenu) {
            EditList.gameObject.SetActive(false);

        }
        ProductXmlPath = GlobalClass.GetUserProduct_Path() + "/products_content.xml";
        LoadUserProductMenu();
        LoadProducts();
        // Subscribed only after the loads, so the handlers see filled lists; the handlers' bool
        // results tell the grid views whether the change succeeded.
        MenuGridView.DeleteItem += DeleteProductMenu;
        MenuGridView.ChangeItem += ChangeProductMenu;
        ProductGridView.DeleteItem += DeleteProduct;
        ProductGridView.EditItem += EditItemProduct;
        OpneCutBtn.SetActive(false);
        TransBtn.SetActive(false);
        CutPanel.SetActive(false);
        TransPanel.SetActive(false);
        EditProductPanel.SetActive(false);
        // Starts on the category management view; no category is selected yet, so SelectMenuData
        // is still unset.
        ShowEditMenu();
    }
    /// <summary>
    /// Rebuilds both MenuDataList and the MenuList toggles from the file in a single pass, which
    /// keeps list index, XML position and toggle child index equal.
    /// </summary>
    public void LoadUserProductMenu()
    {
        MenuDataList.Clear();
        GlobalClass.ClearList(MenuList);
        if (!File.Exists(ProductMenuXmlPath))
        {
            // A fresh file has an empty root with counter 0, so the first category added gets id
            // "U0".
            string NewStyleXmlDoc = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                "<note index='0'></note>";
            File.WriteAllText(ProductMenuXmlPath, NewStyleXmlDoc);
        }

        XmlDocument xmldoc = new XmlDocument();
        xmldoc.Load(ProductMenuXmlPath);
        UnityEngine.Object o = Resources.Load("MenuBase");
        XmlNodeList nodelist = xmldoc.SelectNodes("note/xml");
        for (int i = 0; i < nodelist.Count; i++)
        {
            XmlNode node = nodelist[i];
            // Each node must carry tid, title, parentid and protype; a missing attribute gives a
            // null Attributes entry and the read throws.
            string tid = node.Attributes["tid"].Value;
            string title = node.Attributes["title"].Value;
            string parentid = node.Attributes["parentid"].Value;
            string protype = node.Attributes["protype"].Value;
            MenuDataList.Add(new ProductMenuData(tid, title, parentid, protype));
            GameObject mb = Instantiate(o) as GameObject;
            // The toggle is named after the category id, and MenuChangeValue passes that name to
            // ShowEditProduct as the id to look up.
            mb.name = tid;
            mb.transform.Find("Text").GetComponent<Text>().text = title;
            mb.transform.SetParent(MenuList, false);
            mb.GetComponent<Toggle>().group = MenuToggleGroup;
            mb.GetComponent<UIEvent>().OnToggleValueChange += MenuChangeValue;
        }
    }
    /// <summary>
    /// Reads every product into Products without building UI; ShowEditProduct filters this list
    /// later by category.
    /// </summary>
    void LoadProducts()
    {
        Products.Clear();
        if (!File.Exists(ProductXmlPath))
        {
            string NewStyleXmlDoc = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                "<note index='0'></note>";
            File.WriteAllText(ProductXmlPath, NewStyleXmlDoc);
        }

        XmlDocument xmldoc = new XmlDocument();
        xmldoc.Load(ProductXmlPath);
        XmlNodeList nodelist = xmldoc.SelectNodes("note/xml");
        for (int i = 0; i < nodelist.Count; i++)
        {
            XmlNode node = nodelist[i];
            string cid = node.Attributes["cid"].Value;
            string title = node.Attributes["title"].Value;
            string parentid = node.Attributes["parentid"].Value;
            string protype = node.Attributes["protype"].Value;
            string src = node.Attributes["src"].Value;
            string puthumb = node.Attributes["puthumb"].Value;
            string bigthumb = node.Attributes["bigthumb"].Value;
            // Every listed attribute is required here, including size and ptitle, which AddProduct
            // always writes.
            string size = node.Attributes["size"].Value;
            string pTitle = node.Attributes["ptitle"].Value;
            Products.Add(new EditProductData(cid, title, src, puthumb, bigthumb, protype, parentid, pTitle, size));
        }
    }
    /// <summary>
    /// Switches to the category editor and hands the full category list to the menu grid, clearing
    /// the product grid so only one view is filled.
    /// </summary>
    private void ShowEditMenu()
    {
        NavigationText.text = "--  分类管理";
        EditMenuPanel.SetActive(true);
        ProductGridView.ClearGridView();
        EditProductPanel.SetActive(false);
        MenuGridView.Items = MenuDataList;
    }
    /// <summary>
    /// The toggle that is on is made non-interactable, so clicking it again cannot switch it off,
    /// and it becomes clickable once another toggle in the group takes over.
    /// </summary>
    public void MenuChangeValue(Toggle Tog)
    {
        Tog.interactable = !Tog.isOn;
        if (Tog.isOn)
        {
            // "EditMenuToggle" opens the category editor; any other name is a category id, because
            // the menu toggles are named after their tid.
            if (Tog.name == "EditMenuToggle")
            {
                ShowEditMenu();
            }
            else
            {
                ShowEditProduct(Tog.name);
            }
        }

    }
    /// <summary>
    /// Waits one frame so the layout can include the newly added toggle, then scrolls to the bottom
    /// (normalized position 0) where it was appended.
    /// </summary>
    IEnumerator UpdateSR()
    {
        yield return null;
        SR.verticalNormalizedPosition = 0;
    }
    /// <summary>
    /// Rejects empty or already used names (exact, case-sensitive match against MenuDataList), then
    /// appends a node to the menu file and mirrors it in the list, the grid and a new toggle.
    /// </summary>
    public void AddProudctMenu()
    {
        if (MenuNameInputField.text != string.Empty)
        {
            if (!ExistsMenuName(MenuNameInputField.text))
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(ProductMenuXmlPath);
                XmlNode rootNode = xmldoc.SelectSingleNode("note");
                // The root counter gives the id: with index="3" the new category gets tid "U3" and
                // index becomes "4", so ids are not reused after deletions.
                int Index = int.Parse(rootNode.Attributes["index"].Value);

                string id = "U" + Index;
                string menuname = MenuNameInputField.text;
                string parentid = "User";
                string type = GetTypeValue(MenuTypeDropdown.captionText.text);


                XmlElement node = xmldoc.CreateElement("xml");
                node.SetAttribute("tid", id);
                node.SetAttribute("title", menuname);
                node.SetAttribute("parentid", parentid);
                // prodiy is written as "0" here, but ProductMenuData is not given it and
                // ChangeProductMenu never updates it.
                node.SetAttribute("prodiy", "0");
                node.SetAttribute("protype", type);
                rootNode.AppendChild(node);


                Index++;
                rootNode.Attributes["index"].Value = Index.ToString();

                xmldoc.Save(ProductMenuXmlPath);
                // Appended to the list and the XML in the same step so the positional match used
                // by delete and rename still holds.
                MenuDataList.Add(new ProductMenuData(id, menuname, parentid, type));
                MenuGridView.AddItem(new ProductMenuData(id, menuname, parentid, type));

                UnityEngine.Object o = Resources.Load("MenuBase");
                GameObject mb = Instantiate(o) as GameObject;
                mb.name = id;
                mb.transform.Find("Text").GetComponent<Text>().text = menuname;
                mb.transform.SetParent(MenuList, false);
                mb.GetComponent<Toggle>().group = MenuToggleGroup;
                mb.GetComponent<UIEvent>().OnToggleValueChange += MenuChangeValue;

                StartCoroutine(UpdateSR());
            }
            else
            {
                UguiMessageBox.Show("提示", "分类名称已经存在");
            }
        }
        else
        {
            UguiMessageBox.Show("提示", "请输入分类名称");

        }
    }
    /// <summary>
    /// Deletes the category's products and their image files first; the category node, list entry
    /// and toggle are removed only if that succeeds. If no node has the id, the unchanged file is
    /// saved and true is returned. Any exception returns false.
    /// </summary>
    public bool DeleteProductMenu(string Id)
    {
        try
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(ProductMenuXmlPath);
            XmlNode rootNode = xmldoc.SelectSingleNode("note");
            XmlNodeList nodelist = rootNode.ChildNodes;
            for (int i = 0; i < nodelist.Count; i++)
            {
                XmlNode node = nodelist[i];
                if (node.Attributes["tid"].Value == Id)
                {
                    if (DeleteProductsByMenuId(Id))
                    {
                        rootNode.RemoveChild(node);
                        // The XML child index i is reused for MenuDataList and for the MenuList
                        // child, which is correct only while all three share the same order.
                        MenuDataList.RemoveAt(i);
                        Destroy(MenuList.GetChild(i).gameObject);
                    }
                    else
                    {
                        return false;
                    }

                    break;
                }

            }
            xmldoc.Save(ProductMenuXmlPath);
            return true;
        }
        catch
        {
            return false;
        }

    }

    /// <summary>
    /// Walks the product nodes from last to first so each RemoveAt(i) on Products removes the
    /// matching entry without shifting entries still to be visited; image delete errors are
    /// ignored, so a missing file does not stop the record's removal.
    /// </summary>
    private bool DeleteProductsByMenuId(string ParentId)
    {
        try
        {
            XmlDocument xmldoc = new XmlDocument();
            string path = ProductXmlPath;
            xmldoc.Load(path);
            XmlNode rootNode = xmldoc.SelectSingleNode("note");
            XmlNodeList nodelist = xmldoc.SelectNodes("note/xml");
            for (int i = nodelist.Count - 1; i >= 0; i--)
            {
                XmlNode node = nodelist[i];
                if (node.Attributes["parentid"].Value == ParentId)
                {
                    try
                    {
                        File.Delete(GlobalClass.GetUserProduct_Path() + "/" + node.Attributes["src"].Value);
                        File.Delete(GlobalClass.GetUserProduct_Path() + "/" + node.Attributes["puthumb"].Value);
                        File.Delete(GlobalClass.GetUserProduct_Path() + "/" + node.Attributes["bigthumb"].Value);
                    }
                    catch { }
                    Products.RemoveAt(i);
                    rootNode.RemoveChild(node);
                }

            }
            xmldoc.Save(path);
            return true;
        }
        catch
        {
            return false;
        }




    }


    /// <summary>
    /// Finds the node by tid and overwrites title, parentid and protype; the list entry at the same
    /// index is replaced and the toggle label at that child index is updated. Returns false only if
    /// an exception is thrown.
    /// </summary>
    public bool ChangeProductMenu(ProductMenuData pmdata)
    {
        try
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(ProductMenuXmlPath);
            XmlNode rootNode = xmldoc.SelectSingleNode("note");
            XmlNodeList nodelist = rootNode.ChildNodes;
            for (int i = 0; i < nodelist.Count; i++)
            {
                XmlNode node = nodelist[i];
                if (node.Attributes["tid"].Value == pmdata.Id)
                {
                    node.Attributes["title"].Value = pmdata.Name;
                    node.Attributes["parentid"].Value = pmdata.ParentId;
                    node.Attributes["protype"].Value = pmdata.Type;
                    MenuDataList[i] = pmdata;
                    MenuList.GetChild(i).Find("Text").GetComponent<Text>().text = pmdata.Name;
                    break;
                }

            }
            xmldoc.Save(ProductMenuXmlPath);
            return true;
        }
        catch
        {
            return false;
        }


    }





    /// <summary>
    /// Exact comparison against the loaded categories, not the file, so a name is only seen as
    /// taken if it is in MenuDataList.
    /// </summary>
    private bool ExistsMenuName(string MenuName)
    {
        for (int i = 0; i < MenuDataList.Count; i++)
        {
            if (MenuDataList[i].Name == MenuName)

            {
                return true;
            }
        }



        return false;
    }

    /// <summary>
    /// Maps a dropdown label to the stored protype; any label other than the two listed cases,
    /// including the general one, becomes "public".
    /// </summary>
    public static string GetTypeValue(string TypeText)
    {
        string val = "public";
        switch (TypeText)
        {
            case "背景墙":
                val = "beijingqiang";
                break;
            case "腰线":
                val = "yaoxian";
                break;

        }
        return val;
    }
    /// <summary>
    /// Reverse of GetTypeValue: "beijingqiang" and "yaoxian" get their labels and every other
    /// value, such as "public", gets "通用类型", so a round trip through both keeps the three values
    /// stable.
    /// </summary>
    public static string GetTextType(string Value)
    {
        string val = "通用类型";
        switch (Value)
        {
            case "beijingqiang":
                val = "背景墙";
                break;
            case "yaoxian":
                val = "腰线";
                break;

        }
        return val;
    }
    /// <summary>
    /// Returns the position of the first option whose text matches exactly, or -1 when none
    /// matches.
    /// </summary>
    public static int GetTypeDropdownValue(List<Dropdown.OptionData> options, string Value)
    {
        for (int i = 0; i < options.Count; i++)
        {
            if (options[i].text == Value)
            {
                return i;
            }
        }
        return -1;
    }

    //查看产品列表
    private void ShowEditProduct(string MenuId)
    {
        NavigationText.text = "--  产品管理";
        if (CreatProductPanel.activeSelf)
        {
            HideCreatProduct();
        }
        ProductMenuData pmd = SearchTool.SearchData<ProductMenuData>(MenuDataList, MenuId);
        // The view only switches when the search result's Id equals the requested id; otherwise
        // the current panels stay as they are.
        if (pmd.Id == MenuId)
        {
            
            SelectMenuData = pmd;
            MenuGridView.ClearGridView();
            MenuNameText.text = pmd.Name;
            TypeText.text = GetTextType(pmd.Type);
            EditMenuPanel.SetActive(false);
            CreatProductPanel.SetActive(false);
            EditProductPanel.SetActive(true);
            ProductPanel.SetActive(true);
            List<EditProductData> Ps = new List<EditProductData>();
            // Shows only products whose ParentId is this category's id, keeping Products itself
            // unfiltered.
            for (int i = 0; i < Products.Count; i++)
            {
                if (Products[i].ParentId == pmd.Id)
                {
                    Ps.Add(Products[i]);
                }

            }
            ProductGridView.Items = Ps;
        }
    }

    //创建产品
    public void ShowCreatProduct()
    {
        NavigationText.text = "--  添加产品";
        // OldId starts out null, which also differs from string.Empty, so the first call clears
        // the form too; afterwards this leaves the form in create mode for AddProduct.
        if (OldId != string.Empty)
        {
            OldId = OldName = OldSize = OldType = string.Empty;
            OldTexture = null;
            ShowImage.sprite = null;
            ShowImage.gameObject.SetActive(false);
            SizeText.text = string.Empty;
            OpneCutBtn.SetActive(false);
            TransBtn.SetActive(false);
            Width.text = string.Empty;
            Height.text = string.Empty;
            ProductName.text = string.Empty;
            Resources.UnloadUnusedAssets();
        }
        ProductPanel.SetActive(false);
        CreatProductPanel.SetActive(true);
        
        // Preselects the product type from the selected category's protype by turning it into a
        // label and finding that label among the dropdown options.
        ProductType.value =GetTypeDropdownValue(ProductType.options, GetTextType(SelectMenuData.Type));
    }
    /// <summary>
    /// Closes the form and clears image, inputs and edit state; resetting OldId to empty means the
    /// next AddProduct call creates rather than edits.
    /// </summary>
    public void HideCreatProduct()
    {
        ProductPanel.SetActive(true);
        CreatProductPanel.SetActive(false);
        CutMask.OriginalImage.texture = null;
        TransPanel.SetActive(false);
        TransMask.OriginalImage.texture = null;
        SizeText.text = string.Empty;
        ShowImage.sprite = null;
        ShowImage.gameObject.SetActive(false);
        Height.text = Width.text = ProductName.text = string.Empty;
        OldId = OldName = OldSize = OldType = string.Empty;
        OldTexture = null;
        Width.text = string.Empty;
        Height.text = string.Empty;
        ProductName.text = string.Empty;
        OpneCutBtn.SetActive(false);
        TransBtn.SetActive(false);
        // Run after the texture references are dropped, so the textures shown in the form can be
        // unloaded.
        Resources.UnloadUnusedAssets();
    }
    //选择图片
    public void OpenImage(GameObject Btn)
    {
        // The picked texture arrives through the callback, which may run later than this method
        // returns.
        ImageViewer.GetImageForPhoto((tex) => {
            SetShowImageSprite(tex);
        }, Btn);
    }

    /// <summary>
    /// Displays the texture and enables the cut and transform buttons; the size label shows the
    /// pixel dimensions, not the millimetre size typed into Width and Height.
    /// </summary>
    private void SetShowImageSprite(Texture2D Tex)
    {
        ShowImage.sprite = ImageTool.CreatSprite(Tex);
        ShowImage.gameObject.SetActive(true);
        OpneCutBtn.SetActive(true);
        TransBtn.SetActive(true);
        SizeText.text = "尺寸：" + ShowImage.sprite.texture.width + "x" + ShowImage.sprite.texture.height;


    }
    //打开切割对话框
    public void OpenCut()
    {
        CutPanel.SetActive(true);
        // When the mask rejects the image, the panel is closed again and a message is shown, so no
        // half-open cut panel is left.
        if (!CutMask.SetOriginalImage(ShowImage.sprite.texture))
        {
            CutPanel.SetActive(false);
            UguiMessageBox.Show("提示", "图片尺寸不满足切割需求");
        }
    }
    //保存切割
    public void SaveCut()
    {
        // The cut result replaces the displayed image, then the mask's reference is dropped so the
        // old texture can be unloaded.
        SetShowImageSprite(CutMask.GetCutTex());
        CancelCut();
        Resources.UnloadUnusedAssets();
    }
    //关闭切割
    public void CancelCut()
    {
        CutPanel.SetActive(false);
        CutMask.OriginalImage.texture = null;
    }
    //打开变换
    public void OpenTrans()
    {
        TransPanel.SetActive(true);
        // Same pattern as OpenCut: the panel opens first and is closed again with a message when
        // the image is rejected.
        if (!TransMask.SetOriginalImage(ShowImage.sprite.texture, false))
        {
            TransPanel.SetActive(false);
            UguiMessageBox.Show("提示", "图片尺寸不满足变换需求");
        }
    }
    //保存变换
    public void SaveTrans()
    {
        // The transformed image is read back from the mask's RawImage; the as-cast yields null if
        // that texture is not a Texture2D.
        Texture2D cuttex = TransMask.OriginalImage.texture as Texture2D;
        SetShowImageSprite(cuttex);
        CancelTrans();
        Resources.UnloadUnusedAssets();
    }
    //取消变换
    public void CancelTrans()
    {
        TransPanel.SetActive(false);
        TransMask.OriginalImage.texture = null;
    }
    //确定添加产品
    public void AddProduct()
    {
        if (ProductName.text != string.Empty)
        {
            if (Width.text != string.Empty)
            {
                if (Height.text != string.Empty)
                {
                    if (OldId == string.Empty)
                    {

                        // Product names must be unique across all categories, not only within the
                        // selected one.
                        for (int i = 0; i < Products.Count; i++)
                        {
                            if (Products[i].Name == ProductName.text)
                            {
                                UguiMessageBox.Show("提示", "产品编号已经存在");
                                return;
                            }
                        }
                        if (ShowImage.sprite == null)
                        {
                            UguiMessageBox.Show("提示", "请选择产品图片");
                            return;
                        }


                        //保持图片
                        int width = int.Parse(Width.text);
                        int height = int.Parse(Height.text);
                        Texture2D tex = ShowImage.sprite.texture;
                        // A random 0–999 prefix plus a timestamp forms the base file name; "0" and
                        // "1" prefixes derive the other two names from it.
                        string name = UnityEngine.Random.Range(0, 1000) + DateTime.Now.ToString("yyyyMMddhhmmss") + ".jpg";
                        string puttname = "0" + name;
                        string bigtname = "1" + name;
                        //基础大图
                        Texture2D SrcTexture = ImageTool.ZoomTextureByTexture(tex, width, height, false, false);
                        File.WriteAllBytes(GlobalClass.GetUserProduct_Path() + "/" + name, SrcTexture.EncodeToJPG(100));
                        //基础缩略图
                        float putscale = Mathf.Max(width / 336f, height / 336f);
                        Texture2D PutTexture = ImageTool.ZoomTextureByTexture(tex, Mathf.FloorToInt(width / putscale), Mathf.FloorToInt(height / putscale), false, false);
                        File.WriteAllBytes(GlobalClass.GetUserProduct_Path() + "/" + puttname, PutTexture.EncodeToJPG(100));

                        //大的缩略图
                        float bigscale = Mathf.Max(tex.width / 1024f, tex.height / 1024f);
                        if (bigscale > 1)
                        {
                            Texture2D BigTexture = ImageTool.ZoomTextureByTexture(tex, Mathf.FloorToInt(tex.width / bigscale), Mathf.FloorToInt(tex.height / bigscale), false, false);
                            File.WriteAllBytes(GlobalClass.GetUserProduct_Path() + "/" + bigtname, BigTexture.EncodeToJPG(100));
                        }
                        else
                        {
                            File.WriteAllBytes(GlobalClass.GetUserProduct_Path() + "/" + bigtname, tex.EncodeToJPG(100));
                        }


                        XmlDocument xmldoc = new XmlDocument();
                        xmldoc.Load(ProductXmlPath);
                        XmlNode rootNode = xmldoc.SelectSingleNode("note");
                        // The product id is the counter's current value, for example "5", and the
                        // counter is raised to "6" so ids are not reused after deletions.
                        int Index = int.Parse(rootNode.Attributes["index"].Value);

                        string id = Index.ToString();
                        string title = ProductName.text;
                        // src records the 336-bounded thumbnail file ("0" prefix) and puthumb the
                        // width × height image; EditItemProduct reloads the image from puthumb.
                        string src = puttname;
                        string puthumb = name;
                        string bigthumb = bigtname;
                        string parentid = SelectMenuData.Id;
                        string ptitle = SelectMenuData.Name;
                        string size = width.ToString() + "X" + height.ToString() + "mm";
                        string protype = GetTypeValue(ProductType.captionText.text);



                        XmlElement node = xmldoc.CreateElement("xml");
                        node.SetAttribute("cid", id);
                        node.SetAttribute("title", title);
                        node.SetAttribute("src", src);
                        node.SetAttribute("puthumb", puthumb);
                        node.SetAttribute("bigthumb", bigthumb);
                        node.SetAttribute("parentid", parentid);
                        node.SetAttribute("ptitle", ptitle);
                        node.SetAttribute("protype", protype);
                        node.SetAttribute("size", size);
                        rootNode.AppendChild(node);


                        Index++;
                        rootNode.Attributes["index"].Value = Index.ToString();

                        xmldoc.Save(ProductXmlPath);
                        EditProductData productData = new EditProductData(id, title, src, puthumb, bigthumb, protype, parentid, ptitle, size);
                        // The new product is appended after the XML save, so Products stays in
                        // step with the file order.
                        Products.Add(productData);
                        HideCreatProduct();
                        ProductGridView.AddItem(productData);
                        IsAllDefault = false;
                    }
                    else
                    {
                        int width = int.Parse(Width.text);
                        int height = int.Parse(Height.text);
                        Texture2D tex = ShowImage.sprite.texture;
                        string size = width.ToString() + "X" + height.ToString() + "mm";
                        string protype = GetTypeValue(ProductType.captionText.text);
                        string proname = ProductName.text;
                        // When name, type, size and texture object are all unchanged, the form is
                        // just closed and nothing is written.
                        if (proname==OldName&&protype==OldType&&tex==OldTexture&&size==OldSize)
                        {
                            HideCreatProduct();
                            return;
                        }
                        for (int i = 0; i < Products.Count; i++)
                        {
                            // A duplicate name is only rejected when the name was changed; keeping
                            // the current name passes even though it matches this product's own
                            // entry.
                            if (proname != OldName && Products[i].Name == proname)
                            {
                                UguiMessageBox.Show("提示", "产品编号已经存在");
                                return;
                            }
                        }
                        //保持图片
                        
                        string name = UnityEngine.Random.Range(0, 1000) + DateTime.Now.ToString("yyyyMMddhhmmss") + ".jpg";
                        string puttname = "0" + name;
                        string bigtname = "1" + name;
                        //基础大图
                        Texture2D SrcTexture = ImageTool.ZoomTextureByTexture(tex, width, height, false, false);
                        File.WriteAllBytes(GlobalClass.GetUserProduct_Path() + "/" + name, SrcTexture.EncodeToJPG(100));
                        //基础缩略图
                        float putscale = Mathf.Max(width / 336f, height / 336f);
                        Texture2D PutTexture = ImageTool.ZoomTextureByTexture(tex, Mathf.FloorToInt(width / putscale), Mathf.FloorToInt(height / putscale), false, false);
                        File.WriteAllBytes(GlobalClass.GetUserProduct_Path() + "/" + puttname, PutTexture.EncodeToJPG(100));

                        //大的缩略图
                        float bigscale = Mathf.Max(tex.width / 1024f, tex.height / 1024f);
                        if (bigscale > 1)
                        {
                            Texture2D BigTexture = ImageTool.ZoomTextureByTexture(tex, Mathf.FloorToInt(tex.width / bigscale), Mathf.FloorToInt(tex.height / bigscale), false, false);
                            File.WriteAllBytes(GlobalClass.GetUserProduct_Path() + "/" + bigtname, BigTexture.EncodeToJPG(100));
                        }
                        else
                        {
                            File.WriteAllBytes(GlobalClass.GetUserProduct_Path() + "/" + bigtname, tex.EncodeToJPG(100));
                        }

                        XmlDocument xmldoc = new XmlDocument();
                        xmldoc.Load(ProductXmlPath);
                        XmlNode rootNode = xmldoc.SelectSingleNode("note");
                        XmlNodeList nodelist = rootNode.ChildNodes;
                        string src = puttname;
                        string puthumb = name;
                        string bigthumb = bigtname;
                        string parentid = SelectMenuData.Id;
                        string ptitle = SelectMenuData.Name;
                        string id = OldId;
                        for (int i = 0; i < nodelist.Count; i++)
                        {
                            XmlNode node = nodelist[i];
                            if (node.Attributes["cid"].Value == OldId)
                            {
                                try
                                {
                                    // The old files are deleted only after the new ones are
                                    // written, and delete errors are ignored.
                                    File.Delete(GlobalClass.GetUserProduct_Path() + "/" + node.Attributes["src"].Value);
                                    File.Delete(GlobalClass.GetUserProduct_Path() + "/" + node.Attributes["puthumb"].Value);
                                    File.Delete(GlobalClass.GetUserProduct_Path() + "/" + node.Attributes["bigthumb"].Value);
                                }
                                catch { }


                                // cid, parentid and ptitle are kept; the rest is overwritten from
                                // the form.
                                node.Attributes["title"].Value = proname;
                                node.Attributes["src"].Value = src;
                                node.Attributes["puthumb"].Value = puthumb;
                                node.Attributes["bigthumb"].Value = bigthumb;
                                node.Attributes["protype"].Value = protype;
                                node.Attributes["size"].Value = size;
                                EditProductData productData = new EditProductData(id, proname, src, puthumb, bigthumb, protype, parentid, ptitle, size);
                                // The in-memory entry is found by id, not position, and replaced
                                // with the new data.
                                for (int j = 0; j < Products.Count; j++)
                                {
                                    if (Products[j].Id == productData.Id)
                                    {
                                        Products[j] = productData;
                                        break;
                                    }
                                   
                                }
                                HideCreatProduct();
                                ProductGridView.UpdateItem(productData);
                                break;

                            }
                        }


                        // If no node matched OldId, the file is saved unchanged while the new
                        // image files stay on disk.
                        xmldoc.Save(ProductXmlPath);
                        IsAllDefault = false;
                    }
                }
                else
                {
                    UguiMessageBox.Show("提示", "请输入产品高度");
                }

            }
            else
            {
                UguiMessageBox.Show("提示", "请输入产品宽度");
            }
        }
        else
        {
            UguiMessageBox.Show("提示", "请输入产品编号");
        }
    }
    /// <summary>
    /// Removes the product with this cid, its three image files (ignoring delete errors) and its
    /// Products entry at the same position, then saves. Returns false without saving when no node
    /// matches.
    /// </summary>
    public bool DeleteProduct(string ProductId)
    {
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.Load(ProductXmlPath);
        XmlNode rootNode = xmldoc.SelectSingleNode("note");

        XmlNodeList nodelist = xmldoc.SelectNodes("note/xml");
        for (int i = 0; i < nodelist.Count; i++)
        {
            XmlNode node = nodelist[i];
            if (node.Attributes["cid"].Value == ProductId)
            {
                try
                {
                    File.Delete(GlobalClass.GetUserProduct_Path() + "/" + node.Attributes["src"].Value);
                    File.Delete(GlobalClass.GetUserProduct_Path() + "/" + node.Attributes["puthumb"].Value);
                    File.Delete(GlobalClass.GetUserProduct_Path() + "/" + node.Attributes["bigthumb"].Value);
                }
                catch { }
                Products.RemoveAt(i);
                rootNode.RemoveChild(node);

                xmldoc.Save(ProductXmlPath);
                return true;
            }

        }
        return false;
    }
    /// <summary>
    /// Fills the creation form from the stored product and sets the Old* fields, which puts
    /// AddProduct into edit mode for this id.
    /// </summary>
    public void EditItemProduct(string ProductId)
    {
        NavigationText.text = "--  修改产品信息";
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.Load(ProductXmlPath);
        XmlNode rootNode = xmldoc.SelectSingleNode("note");

        XmlNodeList nodelist = xmldoc.SelectNodes("note/xml");
        for (int i = 0; i < nodelist.Count; i++)
        {

            XmlNode node = nodelist[i];
            if (node.Attributes["cid"].Value == ProductId)
            {
                string puthumbPath = GlobalClass.GetUserProduct_Path() + "/" + node.Attributes["puthumb"].Value;
                OldId = ProductId;
                // Loads the puthumb file, which holds the width × height image, as both the
                // reference for change detection and the image to display.
                OldTexture =ImageTool.LoadTexture2DByPath(puthumbPath, false);
                OldName = node.Attributes["title"].Value;
                OldType = node.Attributes["protype"].Value;
                OldSize = node.Attributes["size"].Value;
                CreatProductPanel.SetActive(true);
                try
                {
                    ProductType.value = GetTypeDropdownValue(ProductType.options, GetTextType(OldType));
                    ProductName.text = OldName;
                    // Parses the stored size: "600X300mm" gives Width "600" and Height "300".
                    // Errors from a malformed size are swallowed by the empty catch, so some
                    // fields may stay unfilled.
                    Width.text = OldSize.Split('X')[0];
                    Height.text = OldSize.Replace("mm", string.Empty).Split('X')[1];
                }
                catch
                {

                }
               
                // Shown after the fields so the cut and transform buttons are enabled for the
                // loaded image as well.
                SetShowImageSprite(OldTexture);

            }
        }
    }
    #endregion
}
