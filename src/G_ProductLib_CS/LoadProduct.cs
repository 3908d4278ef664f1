/*
 * Drives a product-library side panel. It builds a first-level menu and nested second-level menus
 * from the XML nodes in GlobalClass.ProductMenuNodes, fills a product list from
 * GlobalClass.Products or from image files saved on disk, and applies the chosen image to the
 * scene through TextureController and DIYProcess. Menu and product entries are Toggles whose
 * object name holds the node's tid or the product id, and every click handler reads that name back
 * as the id. Lists are built by coroutines that add one item per frame. The shared field XilieName
 * records which list is currently requested, and the builders stop adding items once it no longer
 * matches. User products can be deleted through a server request, after which the local XML
 * catalogues are rewritten.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using System.Xml;
using ZXing;
using ZXing.QrCode;
using UnityEngine.Events;

/// <summary>
/// XiLie1Pid is the parent id whose child nodes form the first-level menu; ChangeType switches it
/// between "1109", "1110", "6" and "User". XiLiePid is the menu node whose children the
/// second-level panel shows, and BackProXilie walks it up one level at a time.
/// </summary>
public class LoadProduct : MonoBehaviour
{
    public Text UserText;
    //一级菜单
    private string XiLie1Pid = "1109";
    public GameObject XiLie1;
    public RectTransform XiLie1List;
    //二级菜单
    private string XiLiePid = string.Empty;
    public GameObject XiLie2;
    public RectTransform XiLie2List;
    /// <summary>
    /// Id of the category whose products are being listed, or "ZDYHP"/"ZJBDX" while the
    /// saved-scheme lists load; running list coroutines compare against it to notice that the user
    /// has picked another list.
    /// </summary>
    [System.NonSerialized]
    public string XilieName = string.Empty;
    //产品列表
    public RectTransform ProductList;
    //返回
    public Text Xilie2BackText;
    //单例
    public static LoadProduct LoadProductObject;
    //产品类型
    public string ProductType = "public";
    /// <summary>
    /// Publishes this instance as the static LoadProductObject so other scripts can reach
    /// RefreshZDYHP, RefreshUserProduct and similar methods; a later instance would replace it.
    /// </summary>
    void Awake()
    {
        LoadProductObject = this;
    }
    /// <summary>
    /// Menu and product data are loaded before the first build because every builder below reads
    /// GlobalClass.ProductMenuNodes and GlobalClass.Products.
    /// </summary>
    void Start()
    {
        UserText.text = UserDataHelper.PeopleName;
        //获取菜单
        GlobalClass.SetProductMenuAndContent();
        //开始创建点击农产品精品之后的一级菜单
        CreatXiLie1();
    }
    //创建一级菜单
    private void CreatXiLie1()
    {
        // Stopping every coroutine first halts any half-built menu or product list, including the
        // scheme loaders started by name, so none of them keeps adding items after the rebuild
        // begins; the second-level pointer is then reset to the root.
        StopAllCoroutines();
        ClearList(ProductList);
        XiLiePid = XiLie1Pid;
        StartCoroutine(GetXiLie1());
    }
    /***
   * 根据菜单id查询子菜单
   * param string id产品id
   * return string产品id还是子菜单id
   */
    public string GetChildMenu(string id)
    {
        // Descends from id through the first child found at each level until it reaches a node
        // with no children, and returns that leaf's id; a node without children returns itself.
        // Example: if 1109's first child is A and A's first child is B, which has no children,
        // GetChildMenu("1109") returns B. Children are matched on parentid only, whatever their
        // prodiy value.
        string ParentId = string.Empty;
        foreach (XmlNode Node in GlobalClass.ProductMenuNodes)
        {
            if (Node.Attributes["parentid"].Value == id)
            {
                //菜单id查询子菜单
                ParentId = GetChildMenu(Node.Attributes["tid"].Value);
                break;
            }
        }
        //如果ParentId等于空，说明查询到产品了
        if (ParentId == string.Empty)
        {
            ParentId = id;
        }
        return ParentId;
    }
    //根据id类型
    private string GetTypeByID(string id)
    {
        // Returns the protype attribute of the first node whose tid equals id, or an empty string
        // when no node matches.
        string type = string.Empty;
        foreach (XmlNode Node in GlobalClass.ProductMenuNodes)
        {
            if (Node.Attributes["tid"].Value == id)
            {
                type = Node.Attributes["protype"].Value;
                break;
            }
        }
        return type;
    }
    //用户自定义产品点击事件
    public void ChangeType(Toggle Tog)
    {
        // The selected tab is made non-interactable so it cannot be clicked off, and becomes
        // clickable again when another tab in its group turns it off. A toggle name other than the
        // four listed leaves XiLie1Pid unchanged but still rebuilds the menu.
        Tog.interactable = !Tog.isOn;
        if (Tog.isOn)
        {
            if (Tog.name == "User")
            {
                XiLie1Pid = "User";
            }
            else if (Tog.name == "Product")
            {
                XiLie1Pid = "1109";
            }
            else if (Tog.name == "Spot")
            {
                XiLie1Pid = "1110";
            }
            else if (Tog.name == "Combination")
            {
                XiLie1Pid = "6";
            }
            // The second-level panel is hidden, its scroll stopped and rewound to the top before
            // the first level is shown again, so a later visit does not open mid-scroll.
            XiLie2.SetActive(false);
            XiLie2.transform.Find("ScrollView").GetComponent<ScrollRect>().velocity = Vector2.zero;
            XiLie2List.anchoredPosition = new Vector2(XiLie2List.anchoredPosition.x, 0);
            XiLie1.SetActive(true);
            //创建一级菜单
            CreatXiLie1();
        }
    }
    //创建一级栏目
    private IEnumerator GetXiLie1()
    {
        //清除一级栏目
        ClearList(XiLie1List);
        // ClearList has already detached the old entries, so childCount is zero from here; waiting
        // one frame lets the deferred Destroy calls finish before new entries appear.
        yield return null;
        // Only nodes directly under XiLie1Pid whose prodiy is "0" become entries.
        foreach (XmlNode node in GlobalClass.ProductMenuNodes)
        {
            //菜单父id等于一级菜单父id 且 菜单无产品id PS当初自己怎么想的脑子出问题了默认给0传的字符串
            if (node.Attributes["parentid"].Value == XiLie1Pid && node.Attributes["prodiy"].Value == "0")
            {
                //预设体
                GameObject product = Instantiate(Resources.Load("Prefabs/DIYProductXiLieBase")) as GameObject;
                // The entry's object name carries the node's tid; XiLie1_Click and IsHaveMenuTwo
                // use it as the menu id.
                product.name = node.Attributes["tid"].Value;
                //判断是否有二级菜单
                if (IsHaveMenuTwo(product.name))
                {
                    //设置菜单条右侧距离改为8
                    product.GetComponent<RectTransform>().Find("Label").GetComponent<RectTransform>().offsetMax = new Vector2(-8f, 0f);
                    //显示右侧菜单显示图
                    product.transform.Find("State").gameObject.SetActive(true);
                }
                else
                {
                    // Entries without children keep a smaller right inset (-2 instead of -8)
                    // because their State indicator stays hidden.
                    product.GetComponent<RectTransform>().Find("Label").GetComponent<RectTransform>().offsetMax = new Vector2(-2f, 0f);
                }
                //设置菜单条文字
                product.GetComponent<RectTransform>().Find("Label").GetComponent<Text>().text = node.Attributes["title"].Value;
                //Toggle组赋值
                product.GetComponent<Toggle>().group = XiLie1List.GetComponent<ToggleGroup>();
                //菜单父物体设为XiLie1List
                product.GetComponent<RectTransform>().SetParent(XiLie1List, false);
                // SetParent with worldPositionStays false keeps the prefab's local layout, and the
                // scale is reset to 1 explicitly.
                product.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                //初始化Ison为false
                product.GetComponent<Toggle>().isOn = false;
                //菜单条点击操作调用XiLie1_Click
                product.GetComponent<ToggleValueChange>().ValueChange += XiLie1_Click;
                // Yielding after each entry spreads the build over frames. When the loop ends, the
                // first entry's id is followed down with GetChildMenu and that leaf's products are
                // loaded, so the panel opens with a list already shown; the extra entries added
                // below for "User" and "6" come after this load and never take part in it.
                yield return null;
            }
        }
        //如果菜单列表大于0
        if (XiLie1List.childCount > 0)
        {
            //获取菜单条id
            string id = XiLie1List.GetChild(0).name;
            //查询子菜单
            XilieName = GetChildMenu(id);
            //获取产品方法
            yield return StartCoroutine(GetProduct(XilieName));
        }
        // The "User" root gets an Edit button placed first in the list; clicking it opens the
        // product editor through UserEdit.
        if (XiLie1Pid == "User")
        {
            GameObject product = Instantiate(Resources.Load("Prefabs/DIYUserProductEdit")) as GameObject;
            product.name = "Edit";
            product.GetComponent<RectTransform>().Find("Label").GetComponent<Text>().text = "编辑";
            product.GetComponent<RectTransform>().SetParent(XiLie1List, false);
            product.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            product.GetComponent<UIEvent>().OnClick += UserEdit;
            product.transform.SetAsFirstSibling();
        }
        else if (XiLie1Pid == "6")    //组合
        {

            // The custom-product entry appears only when the second character of Permissions is
            // "1" and Role is not "5"; Permissions must hold at least two characters, otherwise
            // Substring throws.
            if (UserDataHelper.Permissions.Substring(1, 1) == "1" && UserDataHelper.Role != "5")
            {
                // This entry is named GlobalClass.UserProductPid, so clicking it goes through
                // XiLie1_Click and GetProduct and lists the products whose ParentId is that id.
                GameObject UserProduct = Instantiate(Resources.Load("Prefabs/DIYProductXiLieBase")) as GameObject;
                UserProduct.name = GlobalClass.UserProductPid;
                UserProduct.GetComponent<RectTransform>().Find("Label").GetComponent<Text>().text = "自定义产品";
                UserProduct.GetComponent<Toggle>().group = XiLie1List.GetComponent<ToggleGroup>();
                UserProduct.GetComponent<RectTransform>().SetParent(XiLie1List, false);
                UserProduct.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                UserProduct.GetComponent<Toggle>().isOn = false;
                UserProduct.GetComponent<ToggleValueChange>().ValueChange += XiLie1_Click;
            }
            // The "ZDYHP" and "ZJBDX" entries list image files saved on disk rather than catalogue
            // products; their names are the values XilieName takes while those lists load.
            GameObject ZDYHP = Instantiate(Resources.Load("Prefabs/DIYProductXiLieBase")) as GameObject;
            ZDYHP.name = "ZDYHP";
            ZDYHP.GetComponent<RectTransform>().Find("Label").GetComponent<Text>().text = "组合";
            ZDYHP.GetComponent<Toggle>().group = XiLie1List.GetComponent<ToggleGroup>();
            ZDYHP.GetComponent<RectTransform>().SetParent(XiLie1List, false);
            ZDYHP.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            ZDYHP.GetComponent<Toggle>().isOn = false;
            ZDYHP.GetComponent<ToggleValueChange>().ValueChange += CreatZDYHP;
            GameObject ZJBDX = Instantiate(Resources.Load("Prefabs/DIYProductXiLieBase")) as GameObject;
            ZJBDX.name = "ZJBDX";
            ZJBDX.GetComponent<RectTransform>().Find("Label").GetComponent<Text>().text = "转角波导线";
            ZJBDX.GetComponent<Toggle>().group = XiLie1List.GetComponent<ToggleGroup>();
            ZJBDX.GetComponent<RectTransform>().SetParent(XiLie1List, false);
            ZJBDX.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            ZJBDX.GetComponent<Toggle>().isOn = false;
            ZJBDX.GetComponent<ToggleValueChange>().ValueChange += CreatZJBDX;
        }
    }
    //编辑产品库
    private void UserEdit(GameObject go)
    {
        // After the editor closes, the product catalogue is reloaded and the whole first-level
        // menu rebuilt, so added or removed user products show up.
        EditProductController.Show(() => {
            GlobalClass.ResetProductContent();
            CreatXiLie1();
        });
    }
    //一级菜单点击方法
    private void XiLie1_Click(Toggle Tog)
    {
        // A leaf entry loads its products and is locked so clicking it again cannot deselect it;
        // when another entry takes the group's selection it is turned off and unlocked in the else
        // branch. An entry with children opens the second-level panel and switches itself back
        // off, so it never stays highlighted.
        if (Tog.isOn)
        {
            //判断有无子栏目
            if (!IsHaveMenuTwo(Tog.name))
            {
                //没有子栏目直接调取产品数据
                Tog.interactable = false;
                XilieName = Tog.name;
                StartCoroutine(GetProduct(XilieName));
            }
            else
            {
                //有子栏目
                XiLiePid = Tog.name;
                //创建二级菜单
                CreatXiLie2(XiLiePid);
                Tog.isOn = false;
            }
        }
        else
        {
            Tog.interactable = true;
        }
    }
    //判断是否存在二级菜单
    bool IsHaveMenuTwo(string id)
    {
        // True when any menu node lists id as its parent. prodiy is not checked here, so a node
        // whose children all have a prodiy other than "0" still counts as having a submenu, while
        // GetXiLie2 builds no entries for it.
        bool IsMenu = false;
        foreach (XmlNode Node in GlobalClass.ProductMenuNodes)
        {
            //菜单父id等于id
            if (Node.Attributes["parentid"].Value == id)
            {
                IsMenu = true;
                break;
            }
        }
        return IsMenu;
    }
    //创建二级菜单
    private void CreatXiLie2(string id)
    {
        //设置返回文字内容
        foreach (XmlNode Node in GlobalClass.ProductMenuNodes)
        {
            //菜单id
            if (Node.Attributes["tid"].Value == id)
            {
                //返回中显示的文字
                Xilie2BackText.text = Node.Attributes["title"].Value;
                // Only the first node with this tid supplies the back label; with no match the
                // label keeps its previous text.
                break;
            }
        }
        //关闭一级菜单打开二级菜单
        XiLie1.gameObject.SetActive(false);
        // The same second-level panel serves every depth below the first; GetXiLie2 replaces its
        // entries each time.
        XiLie2.gameObject.SetActive(true);
        //开启加载二级菜单
        StartCoroutine(GetXiLie2(id));
    }
    //创建二级菜单列表
    private IEnumerator GetXiLie2(string id)
    {
        //清除菜单列表
        ClearList(XiLie2List);
        //异步
        yield return null;
        //将菜单列表显示在顶部
        XiLie2List.anchoredPosition = new Vector2(0f, 0f);
        //获取菜单列表
        foreach (XmlNode node in GlobalClass.ProductMenuNodes)
        {
            //菜单父id等于自己id并且菜单无产品id
            if (node.Attributes["parentid"].Value == id && node.Attributes["prodiy"].Value == "0")
            {
                //预设体
                GameObject product = Instantiate(Resources.Load("Prefabs/DIYProductXiLieBase")) as GameObject;
                // Builds entries like GetXiLie1 does, but nothing is loaded automatically here:
                // products appear only when a leaf entry is clicked.
                if (IsHaveMenuTwo(node.Attributes["tid"].Value))
                {
                    //设置菜单条右侧距离改为8
                    product.GetComponent<RectTransform>().Find("Label").GetComponent<RectTransform>().offsetMax = new Vector2(-8f, 0f);
                    //显示右侧菜单显示图
                    product.transform.Find("State").gameObject.SetActive(true);
                }
                else
                {
                    product.GetComponent<RectTransform>().Find("Label").GetComponent<RectTransform>().offsetMax = new Vector2(-2f, 0f);
                }
                //设置菜单条id
                product.name = node.Attributes["tid"].Value;
                //设置菜单条文字
                product.GetComponent<RectTransform>().Find("Label").GetComponent<Text>().text = node.Attributes["title"].Value;
                //Toogle组设值
                product.GetComponent<Toggle>().group = XiLie2List.GetComponent<ToggleGroup>();
                //菜单父物体设为XiLie2List
                product.GetComponent<RectTransform>().SetParent(XiLie2List, false);
                product.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                //菜单项点击用XiLie2_Click
                product.GetComponent<ToggleValueChange>().ValueChange += XiLie2_Click;
                // One entry per frame, as in the first level.
                yield return null;
            }
        }
    }
    //二级菜单点击方法
    private void XiLie2_Click(Toggle Tog)
    {
        //如果菜单项选中
        if (Tog.isOn)
        {
            //检查是否有子菜单
            if (!IsHaveMenuTwo(Tog.name))
            {
                //没有子菜单
                Tog.interactable = false;
                // Deeper levels work like the first: a leaf loads its products, and a node with
                // children replaces this panel's entries with its own children while XiLiePid
                // moves down one level.
                XilieName = Tog.name;
                //加载产品数据
                StartCoroutine(GetProduct(XilieName));
            }
            else
            {
                //有子菜单
                XiLiePid = Tog.name;
                //创建当前栏目的子栏目
                CreatXiLie2(XiLiePid);
                Tog.isOn = false;
            }
        }
        else
        {
            Tog.interactable = true;
        }
    }
    //返回查询子栏目获取产品方法
    private string GetXiliePid(string id)
    {
        // Returns the parentid of the node whose tid equals id; if no node matches, the root
        // XiLie1Pid is returned, so going back falls through to the first level.
        string ParentId = string.Empty;
        //默认为一级菜单父id
        ParentId = XiLie1Pid;
        foreach (XmlNode Node in GlobalClass.ProductMenuNodes)
        {
            if (Node.Attributes["tid"].Value == id)
            {
                ParentId = Node.Attributes["parentid"].Value;
                break;
            }
        }
        return ParentId;
    }
    //返回
    public void BackProXilie()
    {
        // Moves XiLiePid up one level. Example: with 1109 → A → B and the panel showing B's
        // children, Back rebuilds A's children; Back again yields 1109, which equals XiLie1Pid, so
        // the first-level panel is shown instead.
        string BackId = GetXiliePid(XiLiePid);
        XiLiePid = BackId;
        if (BackId == XiLie1Pid)
        {
            XiLie2.SetActive(false);
            XiLie2.transform.Find("ScrollView").GetComponent<ScrollRect>().velocity = Vector2.zero;
            XiLie2List.anchoredPosition = new Vector2(XiLie2List.anchoredPosition.x, 0);
            XiLie1.SetActive(true);
        }
        else
        {
            CreatXiLie2(BackId);
        }
    }
    //创建组合方法
    void CreatZDYHP(Toggle Tog)
    {
        if (Tog.isOn)
        {
            // As with leaf menu entries, the selected scheme entry is locked until another entry
            // deselects it. If the folder is missing, only a notice is shown and the product list
            // keeps its current content.
            Tog.interactable = false;
            XilieName = Tog.name;
            if (Directory.Exists(GlobalClass.GetZDYHP_Path()))
            {
                StartCoroutine("GetZDYHP");
            }
            else
            {
                UguiMessageBox.Show("提醒", "您还未保存组合方案");
            }
        }
        else
        {
            Tog.interactable = true;
        }
    }
    //刷新组合方案
    public void RefreshZDYHP()
    {
        // XilieName is set directly because the loader only adds items while it equals "ZDYHP";
        // the folder is then read again.
        XilieName = "ZDYHP";
        StartCoroutine("GetZDYHP");
    }
    //创建组合方法
    private IEnumerator GetZDYHP()
    {
        //禁用无限滚动
        ProductList.transform.parent.parent.GetComponent<ScrollViewGrid>().enabled = false;
        // The grid component on the scroll view two levels above ProductList is turned off while
        // thumbnails are added, and this coroutine leaves it off.
        yield return null;
        //加载组合方案
        DirectoryInfo dir = new DirectoryInfo(GlobalClass.GetZDYHP_Path());
        FileInfo[] images = dir.GetFiles();
        WWW LoadTexture = null;
        // Files are listed before the list is cleared. An empty folder shows a notice and an empty
        // list; a folder holding only other file types leaves the list cleared with no notice.
        if (images.Length > 0)
        {
            ClearList(ProductList);
            foreach (FileInfo temp in images)
            {
                // The extension test is case-sensitive: ".jpg" and ".png" qualify, ".JPG" does
                // not.
                if (temp.Extension == ".jpg" || temp.Extension == ".png")
                {
                    LoadTexture = new WWW("file://" + GlobalClass.EscapeURL(temp.FullName));
                    yield return LoadTexture;
                    if (string.IsNullOrEmpty(LoadTexture.error))
                    {
                        // If XilieName changed while the file was loading, another list has been
                        // requested, so loading stops without adding more items.
                        if (XilieName == "ZDYHP")
                        {
                            GameObject ProductObject = Instantiate(Resources.Load("Prefabs/ZDYHPProduct")) as GameObject;
                            // The item keeps the file name with its extension; DeleteZDYHP_Click
                            // and GetBigZDYHP rebuild the file path from it.
                            ProductObject.name = temp.Name;
                            Texture2D LoadSprite = LoadTexture.texture;
                            ProductObject.GetComponent<RectTransform>().Find("ProductImage").GetComponent<Image>().sprite = ImageTool.LoadSpritSelfZoomByPath(LoadSprite, 70, 70, true, true, false);
                            ProductObject.GetComponent<RectTransform>().SetParent(ProductList, false);
                            ProductObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                            ProductObject.GetComponent<Toggle>().isOn = false;
                            ProductObject.GetComponent<Toggle>().group = ProductList.GetComponent<ToggleGroup>();
                            ProductObject.GetComponent<ProductDrag>().ParentScrollRect = ProductList.transform.parent.parent.GetComponent<ScrollRect>();
                            ProductObject.GetComponent<ToggleValueChange>().ValueChange += ZDYHP_Click;
                            ProductObject.GetComponent<RectTransform>().Find("DeleteBtn").GetComponent<ButtonClick>().ButtonOnClick += DeleteZDYHP_Click;
                            LoadSprite = null;
                        }
                        else
                        {
                            // The WWW is disposed on every path, including this early exit.
                            LoadTexture.Dispose();
                            break;
                        }
                    }
                    LoadTexture.Dispose();
                }
                yield return 0;
            }
            LoadTexture = null;
            // Unused assets are released once the loop is over and every WWW has been disposed.
            Resources.UnloadUnusedAssets();
        }
        else
        {
            UguiMessageBox.Show("提醒", "您还未保存组合方案");
            ClearList(ProductList);
        }
    }
    //组合方案点击方法
    private void ZDYHP_Click(Toggle Tog)
    {
        if (Tog.isOn)
        {
            // Only a selection starts a load; deselection does nothing.
            StartCoroutine(GetBigZDYHP(Tog.name));
        }
    }
    IEnumerator GetBigZDYHP(string name)
    {
        // Any toggle UIController has recorded as selected is switched off before the texture
        // changes.
        if (UIController.UIObject.IsSelect != null)
        {
            UIController.UIObject.IsSelect.isOn = false;
        }
        // Saved schemes are always handled as "public", so IsPublic switches to the public
        // occlusion mode.
        ProductType = "public";
        IsPublic(true);
        // The key is "组合铺贴@" plus the file name up to its first dot, and the file is read again
        // only when a different key is active. Example: clicking "plan.png" twice reads it once;
        // the second click only reapplies the texture through ChangeTexture.
        if (TextureController.UserTexture.SelectTextureName != "组合铺贴@" + name.Split('.')[0])
        {
            WWW LoadTexture = new WWW("file://" + GlobalClass.EscapeURL(GlobalClass.GetZDYHP_Path() + "/" + name));
            yield return LoadTexture;
            if (string.IsNullOrEmpty(LoadTexture.error))
            {
                //原图的宽高
                int SourceWidth = LoadTexture.texture.width;
                int SourceHeight = LoadTexture.texture.height;
                TextureController.UserTexture.SelectTextureName = "组合铺贴@" + name.Split('.')[0];
                // The texture is registered at twice its pixel size. Example: a 300 by 200 image
                // is applied as 600 by 400.
                TextureController.UserTexture.SetSelectTexture(ImageTool.ApplyTextureByTexture(LoadTexture.texture), SourceWidth * 2, SourceHeight * 2);
            }
            LoadTexture = null;
            Resources.UnloadUnusedAssets();
        }
        // Runs even when the texture was already selected or failed to load, using the ProductType
        // set above.
        DIYProcess.Init.ChangeTexture(ProductType);
    }
    //删除组合方案
    private void DeleteZDYHP_Click(Button btn)
    {
        // The button's parent is the scheme item, whose name is the file name, so the file in the
        // scheme folder is deleted before the item is destroyed.
        string path = GlobalClass.GetZDYHP_Path() + "/" + btn.transform.parent.name;
        File.Delete(path);
        Destroy(btn.transform.parent.gameObject);
        Resources.UnloadUnusedAssets();
    }
    //判断铺装遮挡关系
    void IsPublic(bool Public)
    {
        // Forwards to DIYProcess.Init.AblePav; callers pass true for "public" products and false
        // otherwise.
        DIYProcess.Init.AblePav(Public);
    }

    //创建转角波导线方法
    void CreatZJBDX(Toggle Tog)
    {
        // Same flow as CreatZDYHP, for the ZJBDX folder and its own loader.
        if (Tog.isOn)
        {
            Tog.interactable = false;
            XilieName = Tog.name;
            if (Directory.Exists(GlobalClass.GetZJBDX_Path()))
            {
                StartCoroutine("GetZJBDX");
            }
            else
            {
                UguiMessageBox.Show("提醒", "您还未保存转角波导线方案");
            }
        }
        else
        {
            Tog.interactable = true;
        }
    }
    //创建转角波导线方法
    private IEnumerator GetZJBDX()
    {
        //禁用无限滚动
        ProductList.transform.parent.parent.GetComponent<ScrollViewGrid>().enabled = false;
        // From here the steps match GetZDYHP; the differences are the folder, the prefab, the
        // thumbnail built by ImageTool.CreatSprite and the click handlers.
        yield return null;
        //加载转角波导线方案
        DirectoryInfo dir = new DirectoryInfo(GlobalClass.GetZJBDX_Path());
        FileInfo[] images = dir.GetFiles();
        WWW LoadTexture = null;
        if (images.Length > 0)
        {
            ClearList(ProductList);
            foreach (FileInfo temp in images)
            {
                if (temp.Extension == ".jpg" || temp.Extension == ".png")
                {
                    LoadTexture = new WWW("file://" + GlobalClass.EscapeURL(temp.FullName));
                    yield return LoadTexture;
                    if (string.IsNullOrEmpty(LoadTexture.error))
                    {
                        if (XilieName == "ZJBDX")
                        {
                            GameObject ProductObject = Instantiate(Resources.Load("Prefabs/ZJBDXProduct")) as GameObject;
                            ProductObject.name = temp.Name;
                            // The thumbnail sprite is made from the loaded texture; ZJBDX_Click
                            // later reads the texture back from this sprite instead of opening the
                            // file again.
                            ProductObject.GetComponent<RectTransform>().Find("ProductImage").GetComponent<Image>().sprite = ImageTool.CreatSprite(LoadTexture.texture);
                            ProductObject.GetComponent<RectTransform>().SetParent(ProductList, false);
                            ProductObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                            ProductObject.GetComponent<Toggle>().isOn = false;
                            ProductObject.GetComponent<Toggle>().group = ProductList.GetComponent<ToggleGroup>();
                            ProductObject.GetComponent<ProductDrag>().ParentScrollRect = ProductList.transform.parent.parent.GetComponent<ScrollRect>();
                            ProductObject.GetComponent<ToggleValueChange>().ValueChange += ZJBDX_Click;
                            ProductObject.GetComponent<RectTransform>().Find("DeleteBtn").GetComponent<ButtonClick>().ButtonOnClick += DeleteZJBDX_Click;
                        }
                        else
                        {
                            LoadTexture.Dispose();
                            break;
                        }
                    }
                    LoadTexture.Dispose();
                }
                yield return null;
            }
            LoadTexture = null;
            Resources.UnloadUnusedAssets();
        }
        else
        {
            UguiMessageBox.Show("提醒", "您还未保存转角波导线方案");
            ClearList(ProductList);
        }
    }
    //转角波导线点击方法
    private void ZJBDX_Click(Toggle Tog)
    {
        if (Tog.isOn)
        {
            if (UIController.UIObject.IsSelect != null)
            {
                UIController.UIObject.IsSelect.isOn = false;
            }
            ProductType = "public";
            IsPublic(true);
            if (UIController.UIObject.IsSelect != null)
            {
                UIController.UIObject.IsSelect.isOn = false;
            }
            // The selection key is updated only when the file name contains "@". For other names
            // the key never matches, so each click sets the texture again.
            if (TextureController.UserTexture.SelectTextureName != "组合铺贴@" + Tog.name.Split('.')[0])
            {
                Texture2D SourceTexture = Tog.GetComponent<RectTransform>().Find("ProductImage").GetComponent<Image>().sprite.texture;
                if(Tog.name.Contains("@"))
                {
                    TextureController.UserTexture.SelectTextureName = "组合铺贴@" + Tog.name.Split('.')[0];
                }
                // Unlike combination schemes, the texture is applied at its own pixel size, not
                // doubled.
                TextureController.UserTexture.SetSelectTexture(ImageTool.ApplyTextureByTexture(SourceTexture), SourceTexture.width, SourceTexture.height);
            }
            DIYProcess.Init.ChangeTexture(ProductType);
        }
    }
    //删除转角波导线方法
    private void DeleteZJBDX_Click(Button btn)
    {
        // Deletes the file named by the item and then the item, as DeleteZDYHP_Click does for the
        // other folder.
        string path = GlobalClass.GetZJBDX_Path() + "/" + btn.transform.parent.name;
        File.Delete(path);
        Destroy(btn.transform.parent.gameObject);
        Resources.UnloadUnusedAssets();
    }
    public void RefreshZJBDX()
    {
        // XilieName is set first so GetZJBDX accepts the items it loads.
        XilieName = "ZJBDX";
        StartCoroutine("GetZJBDX");
    }
    //清除产品列表
    void ClearList(RectTransform List)
    {
        // Every child is destroyed, then DetachChildren empties the list at once. Destroy takes
        // effect later in the frame, so without detaching, childCount and GetChild in the builders
        // that run next would still see the old items.
        for (int i = 0; i < List.childCount; i++)
        {
            Destroy(List.GetChild(i).gameObject);
        }
        List.DetachChildren();
        Resources.UnloadUnusedAssets();
    }
    //加载产品方法
    private IEnumerator GetProduct(string parentid)
    {
        //父菜单
        Debug.Log(parentid);
        //清除产品列表
        ClearList(ProductList);
        //禁用无限滚动组件
        ProductList.transform.parent.parent.GetComponent<ScrollViewGrid>().enabled = false;
        //滚动条置为不滚动
        ProductList.transform.parent.parent.GetComponent<ScrollRect>().velocity = Vector2.zero;
        //加载产品库放置在顶部
        ProductList.anchoredPosition = new Vector2(ProductList.anchoredPosition.x, 0);
        // IsBreak records an early stop; an aborted run leaves the scroll grid off, a completed
        // run turns it on.
        bool IsBreak = false;
        // When the static ProductId names a known product, only that product is listed, whatever
        // parentid is.
        if (ProductId != string.Empty && GlobalClass.Products.ContainsKey(ProductId))
        {
            ProductData data = GlobalClass.Products[ProductId];
            string ImagePath = "file://" + data.MinPath;
            GameObject ProductObject = Instantiate(Resources.Load("Prefabs/DIYProductBase")) as GameObject;
            ProductObject.name = data.Id;
            ProductObject.transform.Find("MainPanel/ProductName").GetComponent<Text>().text = data.Name;
            ProductObject.GetComponent<ImageItem>().ImagePath = ImagePath;
            ProductObject.GetComponent<RectTransform>().SetParent(ProductList, false);
            ProductObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            ProductObject.GetComponent<Toggle>().isOn = false;
            ProductObject.GetComponent<ProductDrag>().ParentScrollRect = ProductList.transform.parent.parent.GetComponent<ScrollRect>();
            ProductObject.GetComponent<Toggle>().group = ProductList.GetComponent<ToggleGroup>();
            ProductObject.GetComponent<ToggleValueChange>().ValueChange += Product_Click;
        }
        else
        {
            //遍历产品字典
            foreach (string key in GlobalClass.Products.Keys)
            {
                //产品数据
                ProductData data = GlobalClass.Products[key];
                //父菜单属性相等且产品图路径不为空
                if (data.ParentId == parentid && !string.IsNullOrEmpty(data.PavPath))
                {
                    // Products match by ParentId and need a PavPath, the image GetBigProduct
                    // applies; the thumbnail comes from MinPath. At each match XilieName is
                    // compared with this run's parentid, and once another click has changed it the
                    // loop stops so two lists are not merged.
                    string ImagePath = "file://" + data.MinPath;
                    //点击子菜单加载该子菜单列表
                    if (parentid == XilieName)
                    {
                        //预设体
                        GameObject ProductObject = Instantiate(Resources.Load("Prefabs/DIYProductBase")) as GameObject;
                        //产品产品id
                        ProductObject.name = data.Id;
                        //文字
                        ProductObject.transform.Find("MainPanel/ProductName").GetComponent<Text>().text = data.Name;
                        //图片路径设为ProductBase的ImagePath
                        ProductObject.GetComponent<ImageItem>().ImagePath = ImagePath;
                        //父物体设为ProductList
                        ProductObject.GetComponent<RectTransform>().SetParent(ProductList, false);
                        ProductObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                        ProductObject.GetComponent<Toggle>().isOn = false;
                        ProductObject.GetComponent<ProductDrag>().ParentScrollRect = ProductList.transform.parent.parent.GetComponent<ScrollRect>();
                        ProductObject.GetComponent<Toggle>().group = ProductList.GetComponent<ToggleGroup>();
                        ProductObject.GetComponent<ToggleValueChange>().ValueChange += Product_Click;
                        //如果菜单列表子物体为10
                        if (ProductList.childCount == 10)
                        {
                            // The grid component is switched on as soon as ProductList.childCount
                            // reaches 10, and stays on while further items are added.
                            ProductList.transform.parent.parent.GetComponent<ScrollViewGrid>().enabled = true;
                        }
                        // One product per frame; only listed products cause a wait, so
                        // non-matching entries are skipped at once.
                        yield return null;
                    }
                    else
                    {
                        IsBreak = true;
                        break;
                    }
                }
            }
        }
        //由于无限滚动设为不滚动，如果循环结束之后依旧是不滚动设为滚动
        if (!ProductList.transform.parent.parent.GetComponent<ScrollViewGrid>().enabled && !IsBreak)
        {
            // Covers completed lists of fewer than ten items, where the grid was not yet switched
            // on.
            ProductList.transform.parent.parent.GetComponent<ScrollViewGrid>().enabled = true;
        }
        // ProductId acts as a one-shot filter: it is cleared after each run, including an aborted
        // one.
        ProductId = string.Empty;
    }
    //删除产品
    private void DeleteProduct(Toggle tog)
    {
        // Asks for confirmation with the product's displayed name and starts the server deletion
        // only on Ok; the Toggle's object name is the product id sent along.
        UguiMessageBox.Show("提示", "您确定要删除该产品" + tog.transform.Find("MainPanel/ProductName").GetComponent<Text>().text + "吗", UguiMessageButtonStyle.OkAndCanel, ubtn =>
        {
            if (ubtn == UguiMessageButton.Ok)
            {
                StartCoroutine(DeleteUserProductByNetwork(tog.name, tog.gameObject));
            }
        });
    }
    private IEnumerator DeleteUserProductByNetwork(string id,GameObject go)
    {
        yield return null;
        //用户自定义产品版本号
        string LocalVersion = string.Empty;
        // The version attribute on the root note element of the local catalogue is sent with the
        // request; it stays empty when the file or the attribute is missing.
        if (File.Exists(GlobalClass.GetUserProduct_Path() + "/products_content.xml"))
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(GlobalClass.GetUserProduct_Path() + "/products_content.xml");
            XmlNode node = xml.SelectSingleNode("note");
            if (node.Attributes["version"] != null)
            {
                LocalVersion = node.Attributes["version"].Value;
            }
        }
        //发起删除请求
        WWWForm message = new WWWForm();
        // Form fields: action delproduct, the product id, the user name and the local catalogue
        // version.
        message.AddField("a", "delproduct");
        message.AddField("id", id);
        message.AddField("name", UserDataHelper.User_Name);
        message.AddField("version", LocalVersion);
        WWW NetworkObject = new WWW(GlobalClass.NetworkApi, message);
        yield return NetworkObject;
        if (string.IsNullOrEmpty(NetworkObject.error))
        {
            //-1失败 1成功
            string[] backValue = NetworkObject.text.Split('*');
            Debug.Log(NetworkObject.text);
            // The reply is expected as code*payload. "-1" shows the payload as a message, "1"
            // carries the new catalogue version, and any other code does nothing.
            switch (backValue[0])
            {
                case "-1":
                    UguiMessageBox.Show("提示", backValue[1]);
                    break;
                case "1":
                    // On success the catalogue is read again from disk, its version set to the
                    // server's value (the attribute is created when absent), and the matching
                    // entry removed.
                    XmlDocument xml = new XmlDocument();
                    xml.Load(GlobalClass.GetUserProduct_Path() + "/products_content.xml");
                    XmlNodeList nodelist = xml.SelectSingleNode("note").ChildNodes;
                    XmlNode OldNode = xml.SelectSingleNode("note");
                    if (OldNode.Attributes["version"] != null)
                    {
                        OldNode.Attributes["version"].Value = backValue[1];
                    }
                    else
                    {
                        XmlElement xe = (XmlElement)OldNode;
                        xe.SetAttribute("version", backValue[1]);
                    }
                    
                    foreach (XmlNode node in nodelist)
                    {
                        // The entry whose cid equals the id loses its src and puthumb files in the
                        // user product folder.
                        if (node.Attributes["cid"].Value == id)
                        {
                            File.Delete(GlobalClass.GetUserProduct_Path() + "/" + node.Attributes["src"].Value);
                            File.Delete(GlobalClass.GetUserProduct_Path() + "/" + node.Attributes["puthumb"].Value);
                            try
                            {
                                // Any exception in this block is swallowed, so the catalogue entry
                                // below is still removed even if zips.xml cannot be read or saved.
                                string filepath = GlobalClass.GetBrand_FilePath() + "/zips.xml";
                                XmlDocument zipsxml = new XmlDocument();
                                zipsxml.Load(filepath);
                                XmlNodeList zipsnodelist = zipsxml.SelectNodes("note/xml");
                                XmlNode zipsnode = zipsxml.SelectSingleNode("note");
                                int num = 0;
                                for (int i = zipsnodelist.Count - 1; i >= 0; i--)
                                {
                                    if (zipsnodelist[i].Attributes["title"].Value == "user/" + UserDataHelper.User_Name + "/" + node.Attributes["src"].Value 
                                        || zipsnodelist[i].Attributes["title"].Value == "user/" + UserDataHelper.User_Name + "/" + node.Attributes["puthumb"].Value)
                                    {
                                        zipsnode.RemoveChild(zipsnodelist[i]);
                                        num++;
                                    }
                                    if (num == 2)
                                    {
                                        break;
                                    }
                                }
                                zipsxml.Save(GlobalClass.GetBrand_FilePath() + "/zips.xml");
                            }
                            catch
                            { }
                            // The node is removed while ChildNodes is being enumerated, but the
                            // break right after ends the loop; the list item is destroyed as well.
                            xml.SelectSingleNode("note").RemoveChild(node);
                            Destroy(go);
                            break;
                        }
                    }
                    // The catalogue is saved and the product data reloaded even when no entry
                    // matched the id.
                    xml.Save(GlobalClass.GetUserProduct_Path() + "/products_content.xml");
                    GlobalClass.ResetProductContent();
                    break;
            }
        }
        else
        {
            // A network error is only logged; the list item stays.
            Debug.Log(NetworkObject.error);
        }
    }
    //用户自定义产品刷新
    public void RefreshUserProduct(string ParentId)
    {
        // Reloads the catalogue, then adds first-level entries only for nodes under XiLie1Pid that
        // are not yet in XiLie1List (looked up by their tid name), leaving existing entries
        // untouched.
        GlobalClass.ResetProductContent();
        foreach (XmlNode node in GlobalClass.ProductMenuNodes)
        {
            //菜单父id等于一级菜单父id 且 菜单无产品id
            if (node.Attributes["parentid"].Value == XiLie1Pid && node.Attributes["prodiy"].Value == "0" && XiLie1List.Find(node.Attributes["tid"].Value) == null)
            {
                //预设体
                GameObject product = Instantiate(Resources.Load("Prefabs/DIYProductXiLieBase")) as GameObject;
                product.name = node.Attributes["tid"].Value;
                //判断是否有二级菜单
                if (IsHaveMenuTwo(product.name))
                {
                    //设置菜单条右侧距离改为8
                    product.GetComponent<RectTransform>().Find("Label").GetComponent<RectTransform>().offsetMax = new Vector2(-8f, 0f);
                    //显示右侧菜单显示图
                    product.transform.Find("State").gameObject.SetActive(true);
                }
                else
                {
                    product.GetComponent<RectTransform>().Find("Label").GetComponent<RectTransform>().offsetMax = new Vector2(-2f, 0f);
                }
                //设置菜单条文字
                product.GetComponent<RectTransform>().Find("Label").GetComponent<Text>().text = node.Attributes["title"].Value;
                //Toggle组赋值
                product.GetComponent<Toggle>().group = XiLie1List.GetComponent<ToggleGroup>();
                //菜单父物体设为XiLie1List
                product.GetComponent<RectTransform>().SetParent(XiLie1List, false);
                // New entries go to sibling index 1, right after the first child, such as the Edit
                // button that GetXiLie1 places first under the "User" root.
                product.GetComponent<RectTransform>().SetSiblingIndex(1);
                product.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                //初始化Ison为false
                product.GetComponent<Toggle>().isOn = false;
                //菜单条点击操作调用XiLie1_Click
                product.GetComponent<ToggleValueChange>().ValueChange += XiLie1_Click;
            }
        }
        // The product list is reloaded only when it currently shows ParentId, and it is reloaded
        // from GlobalClass.UserProductPid.
        if (XilieName == ParentId)
        {
            StartCoroutine(GetProduct(GlobalClass.UserProductPid));
        }
    }
    //产品点击方法
    private void Product_Click(Toggle Tog)
    {
        if (Tog.isOn)
        {
            // Only a selection starts a load; deselection does nothing.
            StartCoroutine(GetBigProduct(Tog.name));
        }
    }
    //获取大的图片
    private IEnumerator GetBigProduct(string id)
    {
        // UIController's recorded selection is switched off first.
        if (UIController.UIObject.IsSelect != null)
        {
            UIController.UIObject.IsSelect.isOn = false;
        }
        // The image is read only when a different product id is active; otherwise only
        // ChangeTexture runs below, with the current ProductType.
        if (TextureController.UserTexture.SelectTextureName != id)
        {
            WWW LoadTexture = null;
            if (GlobalClass.Products.ContainsKey(id))
            {
                ProductData data = GlobalClass.Products[id];
                // ProductType from the product data drives both the occlusion mode and
                // ChangeTexture; the mode is switched before the image has finished loading.
                ProductType = data.Type;
                LoadTexture = new WWW("file://" + data.PavPath);
                //遮罩关系
                if (ProductType == "public")
                {
                    IsPublic(true);
                }
                else
                {
                    IsPublic(false);
                }

                yield return LoadTexture;
                if (string.IsNullOrEmpty(LoadTexture.error))
                {
                    //原图的宽高
                    int SourceWidth = LoadTexture.texture.width;
                    int SourceHeight = LoadTexture.texture.height;
                    // Ids that do not start with "U" are reported through SendMessageToServer,
                    // unless the currently selected texture already carries this id as its name;
                    // Substring needs an Id of at least one character.
                    if (data.Id.Substring(0, 1) != "U")
                    {
                        if (TextureController.UserTexture.SelectTexture != null)
                        {
                            if (TextureController.UserTexture.SelectTexture.name != id)
                            {
                                SendMessageToServer.SendProductMessage(id);
                            }
                        }
                        else
                        {
                            SendMessageToServer.SendProductMessage(id);
                        }
                    }

                    TextureController.UserTexture.SelectTextureName = id;
                    // Products are applied at the image's own pixel size.
                    TextureController.UserTexture.SetSelectTexture(ImageTool.ApplyTextureByTexture(LoadTexture.texture), SourceWidth, SourceHeight);
                }
                else
                {
                    Debug.Log(LoadTexture.error);
                }
            }
            // Also reached when the id is not in GlobalClass.Products; ProductType then keeps its
            // previous value.
            LoadTexture = null;
            Resources.UnloadUnusedAssets();
        }
        DIYProcess.Init.ChangeTexture(ProductType);
    }
    public void SelectProduct(InputField SelectText)
    {
        // An empty search box starts nothing.
        if (SelectText.text != string.Empty)
        {
            StartCoroutine(GetSelectProduct(SelectText.text));
        }
    }
    private IEnumerator GetSelectProduct(string SelectText)
    {
        ClearList(ProductList);
        ProductList.transform.parent.parent.GetComponent<ScrollViewGrid>().enabled = false;
        ProductList.transform.parent.parent.GetComponent<ScrollRect>().velocity = Vector2.zero;
        ProductList.anchoredPosition = new Vector2(ProductList.anchoredPosition.x, 0);
        bool IsBreak = false;

        // The current XilieName is captured so the search stops if another list is opened
        // meanwhile.
        string parentid = XilieName;
        //遍历产品字典
        foreach (string key in GlobalClass.Products.Keys)
        {
            if (parentid == XilieName)
            {

                //产品数据
                ProductData data = GlobalClass.Products[key];
                // Case-insensitive substring match over all products, whatever their category; for
                // example "ab" matches "Cabinet". Products without PavPath are skipped.
                if (data.Name.ToUpper().Contains(SelectText.ToUpper()) && !string.IsNullOrEmpty(data.PavPath))
                {
                    string ImagePath = "file://" + GlobalClass.EscapeURL(data.MinPath);
                    //预设体
                    GameObject ProductObject = Instantiate(Resources.Load("Prefabs/DIYProductBase")) as GameObject;
                    // Long-press deletion is attached only when the search started from the
                    // user-product list.
                    if (parentid == GlobalClass.UserProductPid)
                    {
                        ProductObject.GetComponent<ToggleValueChange>().LongPress += DeleteProduct;
                    }
                    //产品产品id
                    ProductObject.name = data.Id;
                    //文字
                    ProductObject.GetComponent<RectTransform>().Find("MainPanel/ProductName").GetComponent<Text>().text = data.Name;
                    //图片路径设为ProductBase的ImagePath
                    ProductObject.GetComponent<ImageItem>().ImagePath = ImagePath;
                    //父物体设为ProductList
                    ProductObject.GetComponent<RectTransform>().SetParent(ProductList, false);
                    ProductObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    ProductObject.GetComponent<Toggle>().isOn = false;
                    ProductObject.GetComponent<ProductDrag>().ParentScrollRect = ProductList.transform.parent.parent.GetComponent<ScrollRect>();
                    ProductObject.GetComponent<Toggle>().group = ProductList.GetComponent<ToggleGroup>();
                    ProductObject.GetComponent<ToggleValueChange>().ValueChange += Product_Click;
                    //如果菜单列表子物体为10
                    if (ProductList.childCount == 10)
                    {
                        // Same grid rule as GetProduct: switched on at the tenth item.
                        ProductList.transform.parent.parent.GetComponent<ScrollViewGrid>().enabled = true;
                    }
                    yield return null;
                }
            }
            else
            {
                IsBreak = true;
                break;
            }
        }
        //由于无限滚动设为不滚动，如果循环结束之后依旧是不滚动设为滚动
        if (!ProductList.transform.parent.parent.GetComponent<ScrollViewGrid>().enabled && !IsBreak)
        {
            // Turns the grid on for completed searches with fewer than ten results.
            ProductList.transform.parent.parent.GetComponent<ScrollViewGrid>().enabled = true;
        }
    }
    /// <summary>
    /// 点击语音输入
    /// </summary>
    /// <param name="CallBackField">回掉的输入框</param>
    public void ASR(InputField CallBackField)
    {
        // Opens the speech-input controller, which writes its result into the given field.
        ASRController.Show(CallBackField);
    }
    /// <summary>
    /// One-shot filter read by GetProduct: when it names a known product, the next load lists only
    /// that product, and the load then clears it.
    /// </summary>
    public static string ProductId = string.Empty;
    //图片搜索
    public void ImageSearch()
    {
        // The result is expected as code*ids. "1" lists ids separated by '$', each optionally
        // followed by '-' and extra text that is dropped; "-1" shows an error; other codes are
        // ignored. Example: "1*12-a$34-b" lists products 12 and 34 in that order.
        ImageSearchController.Show((string Result) => {
            switch (Result.Split('*')[0])
            {
                case "1":
                    string[] productIds = Result.Split('*')[1].Split('$');
                    StartCoroutine(ISearchImage(productIds));
                    break;
                case "-1":
                    UguiMessageBox.Show("提示", "检索错误");
                    break;
                default:
                    break;
            }
        });
    }
    private IEnumerator ISearchImage(string[] productIds)
    {
        // The list is cleared and reset exactly as in GetProduct before the results are added.
        ClearList(ProductList);
        ProductList.transform.parent.parent.GetComponent<ScrollViewGrid>().enabled = false;
        ProductList.transform.parent.parent.GetComponent<ScrollRect>().velocity = Vector2.zero;
        ProductList.anchoredPosition = new Vector2(ProductList.anchoredPosition.x, 0);
        string parentid = XilieName;
        bool IsBreak = false;
        for (int i = 0; i < productIds.Length; i++)
        {
            if (parentid == XilieName)
            {

                // Only the part before the first '-' is the product id; unknown ids and products
                // without PavPath are skipped.
                string id = productIds[i].Split('-')[0];
                //产品数据
                if (GlobalClass.Products.ContainsKey(id))
                {
                    ProductData data = GlobalClass.Products[id];
                    if (!string.IsNullOrEmpty(data.PavPath))
                    {
                        string ImagePath = "file://" + GlobalClass.EscapeURL(data.MinPath);
                        //预设体
                        GameObject ProductObject = Instantiate(Resources.Load("Prefabs/DIYProductBase")) as GameObject;
                        if (parentid == GlobalClass.UserProductPid)
                        {
                            ProductObject.GetComponent<ToggleValueChange>().LongPress += DeleteProduct;
                        }
                        //产品产品id
                        ProductObject.name = data.Id;
                        //文字
                        ProductObject.GetComponent<RectTransform>().Find("MainPanel/ProductName").GetComponent<Text>().text = data.Name;
                        //图片路径设为ProductBase的ImagePath
                        ProductObject.GetComponent<ImageItem>().ImagePath = ImagePath;
                        //父物体设为ProductList
                        ProductObject.GetComponent<RectTransform>().SetParent(ProductList, false);
                        ProductObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                        ProductObject.GetComponent<Toggle>().isOn = false;
                        ProductObject.GetComponent<ProductDrag>().ParentScrollRect = ProductList.transform.parent.parent.GetComponent<ScrollRect>();
                        ProductObject.GetComponent<Toggle>().group = ProductList.GetComponent<ToggleGroup>();
                        ProductObject.GetComponent<ToggleValueChange>().ValueChange += Product_Click;
                        //如果菜单列表子物体为10
                        if (ProductList.childCount == 10)
                        {
                            ProductList.transform.parent.parent.GetComponent<ScrollViewGrid>().enabled = true;
                        }
                    }
                }
            }
            else
            {
                IsBreak = true;
                break;
            }
            // Unlike the other builders, this waits one frame per result, whether or not it was
            // listed.
            yield return null;
        }
        //由于无限滚动设为不滚动，如果循环结束之后依旧是不滚动设为滚动
        if (!ProductList.transform.parent.parent.GetComponent<ScrollViewGrid>().enabled && !IsBreak)
        {
            ProductList.transform.parent.parent.GetComponent<ScrollViewGrid>().enabled = true;
        }
    }
}
