/*
 * Builds a two-level picker for the products of the current scene and swaps the chosen product
 * into the scene. LoadStyle builds the menu toggles once, from the XML entry keyed by
 * GlobalClass.OpenSceneName. Switching a menu toggle on starts LoadProduct, which rebuilds
 * ProductList from the model nodes whose parentid equals the menu's name. Switching a product on
 * starts LoadMode, which opens an asset bundle and puts each object in it in place of the scene
 * object with the same BJQType. LoadMenu sets PSBProductNodes, which LoadProduct reads, so the
 * menu must be built before any product list is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 载入凹槽型号
/// </summary>
public class PSBLoadProduct : MonoBehaviour {

    /// <summary>
    /// Holds the "model" children of the scene's XML entry, set in LoadMenu; LoadProduct filters
    /// them by parentid.
    /// </summary>
    public XmlNodeList PSBProductNodes;  //商品的集合
    public RectTransform MenuList;
    public RectTransform ProductList;
    /// <summary>
    /// Start sets this only for the first instance; any later instance leaves it unchanged.
    /// </summary>
    public static PSBLoadProduct Init;

	/// Use this for initialization  初始化方法
	void Start () {
        if (Init == null)
        {
            Init = this;
        }
        
	}

    /// <summary>  
    /// 载入风格  
    /// </summary>  
    public void LoadStyle()
    {
        // The menus are built once; later calls do nothing, so they don't reselect the first menu
        // either.
        if (MenuList.childCount == 0)
        {
            LoadMenu();
        }
    }
    
    /// <summary>
    /// 加载菜单种类
    /// </summary>
    private void LoadMenu()
    {
        GlobalClass.GetPSBProducts();
        // A scene with no entry builds no menus and leaves PSBProductNodes as it was.
        if (GlobalClass.PSBProducts.Contains(GlobalClass.OpenSceneName))
        {
            XmlNode PSBContentNode = (XmlNode)GlobalClass.PSBProducts[GlobalClass.OpenSceneName];
            PSBProductNodes = PSBContentNode.SelectNodes("model");

            // The first "menu" node's ids attribute is a comma list; for example "a,b" gives
            // ["a","b"]. The order of this list sets the order of the toggles, and ids missing
            // from PSBMenus are skipped.
            string[] MenusSplit = PSBContentNode.SelectNodes("menu")[0].Attributes["ids"].Value.Split(','); //所有对应模型的菜单

            if (MenuList.childCount == 0)
            {
                for (int i = 0; i < MenusSplit.Length; i++)
                {
                    if (GlobalClass.PSBMenus.Contains(MenusSplit[i]))
                    {
                        XmlNode node = (XmlNode)GlobalClass.PSBMenus[MenusSplit[i]];
                        GameObject MenuGameObject = Instantiate(Resources.Load("Prefabs/DIYProductXiLieBase")) as GameObject;  //加载风格
                        // The toggle name must stay equal to the menu id, because LoadProduct
                        // compares parentid with it and finds the toggle again through
                        // MenuList.Find.
                        MenuGameObject.name = node.Attributes["id"].Value;
                        MenuGameObject.transform.Find("Label").GetComponent<UnityEngine.UI.Text>().text = node.Attributes["title"].Value;  //显示标题
                        MenuGameObject.GetComponent<UnityEngine.UI.Toggle>().group = MenuList.GetComponent<ToggleGroup>();
                        MenuGameObject.GetComponent<RectTransform>().SetParent(MenuList, false);
                        // The toggle is set off before Menu_Click is subscribed, so building the
                        // menus does not load any products.
                        MenuGameObject.GetComponent<Toggle>().isOn = false;
                        MenuGameObject.GetComponent<ToggleValueChange>().ValueChange += new ToggleValueChange.ToggleValueChangeEventHandler(Menu_Click);
                    }
                }
            }
        }
        if(MenuList.childCount > 0)
        {
            // Selects the first menu. The ToggleValueChange handler subscribed above is what
            // reacts to this change.
            MenuList.GetChild(0).GetComponent<Toggle>().isOn = true;
        }
    }

    /// <summary>
    /// 菜单点击方法
    /// </summary>
    private void Menu_Click(Toggle Tog)
    {
        if (Tog.isOn)
        {
            // While a menu is on it can't be clicked again. It becomes interactable once another
            // toggle in the group switches it off.
            Tog.interactable = false;
            StartCoroutine(LoadProduct(Tog.name));
        }
        else
        {
            Tog.interactable = true;
        }
    }
    private IEnumerator LoadProduct(string ParentId)
    {
        yield return null;

        // Clears the old buttons, stops any scrolling still in motion on the grandparent
        // ScrollRect, and moves the list back to x = 0 while keeping y.
        ClearList(ProductList);
        ProductList.transform.parent.parent.GetComponent<ScrollRect>().velocity = Vector2.zero;
        ProductList.anchoredPosition = new Vector2(0, ProductList.anchoredPosition.y);

        foreach (XmlNode node in PSBProductNodes)
        {
            if (node.Attributes["parentid"].Value == ParentId)
            {
                GameObject go = Instantiate(Resources.Load("Prefabs/DIYPSBBase")) as GameObject;  //生成凹式缩版按钮
                // The name is number plus "_" plus type; for example "a1" and "x" give "a1_x".
                // IsModeExists checks this name in upper case, and Product_Click uses it as the
                // bundle file name.
                go.name = node.Attributes["number"].Value +"_"+ node.Attributes["type"].Value;  //给商品名称赋值
                go.transform.Find("ProductName").GetComponent<Text>().text = node.Attributes["number"].Value.ToUpper();  //给商品值赋值

                // A model already in the scheme starts on and locked. This happens before
                // Product_Click is subscribed, so it doesn't trigger a load.
                if (IsModeExists(go.name.ToUpper()))  //当前方案中已有该模型则选中
                {
                    go.GetComponent<Toggle>().isOn = true;
                    go.GetComponent<Toggle>().interactable = false;
                }
                go.GetComponent<Toggle>().group = ProductList.GetComponent<ToggleGroup>();  //给它赋组
                using (WWW LoadTexture = new WWW("file://" + GlobalClass.EscapeURL(GlobalClass.GetProduct_Path() + "/" + node.Attributes["thumb"].Value)))  //缩略图
                {
                    yield return LoadTexture;  //产品编号下的产品缩略图
                    // If the user switched to another menu during the download, the current button
                    // is destroyed and the whole coroutine stops, so no stale buttons are added.
                    if (!MenuList.Find(ParentId).GetComponent<Toggle>().isOn)  //已切换到其他菜单
                    {
                        Destroy(go);
                        yield break;
                    }
                    // If the thumbnail fails to load, the button is kept without an image.
                    if (string.IsNullOrEmpty(LoadTexture.error))
                    {
                        go.transform.Find("ProductImage").GetComponent<Image>().sprite = ImageTool.LoadSpritSelfZoomByPath(LoadTexture.texture, 100, 100);
                    }
                }
                // Each button is parented only after its thumbnail has been awaited, so buttons
                // appear one by one in XML order.
                go.transform.SetParent(ProductList, false);
                go.GetComponent<ToggleValueChange>().ValueChange += new ToggleValueChange.ToggleValueChangeEventHandler(Product_Click);

            }
        }
    }
    private void Product_Click(Toggle Tog)  //商品的方法
    {
        if (Tog.isOn)
        {
            Tog.interactable = false;
            string FilePath = GlobalClass.GetProduct_Path() + "/" + Tog.name;

            StartCoroutine(LoadMode(FilePath));
        }
        else
        {
            Tog.interactable = true;
        }
    }
    /// <summary>
    /// 替换模型
    /// </summary>
    /// <param name="FilePath"></param>
    /// <returns></returns>
    private IEnumerator LoadMode(string FilePath)
    {
        // The waiting box covers only the asynchronous bundle load.
        UguiWaitingBox.Show("更换中...");
        AssetBundleCreateRequest ABWWW = AssetBundle.LoadFromFileAsync(FilePath);
        yield return ABWWW;
        UguiWaitingBox.Close();
        AssetBundle ModeAB = ABWWW.assetBundle;
        // Every asset in the bundle is instantiated, and each one is expected to carry a BJQType.
        UnityEngine.Object[] objs = ModeAB.LoadAllAssets();
        for (int i = 0; i < objs.Length; i++)
        {
            GameObject Product = Instantiate(objs[i]) as GameObject;
            BJQType CurrentBJQType = Product.GetComponent<BJQType>();
            // Looks up the scene object with the same type, and its companion whose type string
            // ends in "QB"; for example HQB pairs with HQBQB.
            GameObject oldproduct = ModeStaticClass.ModeClass.GetGameObjectByBJQType(CurrentBJQType.Type.ToString());
            //是否有嵌板
            GameObject oldQBproduct = ModeStaticClass.ModeClass.GetGameObjectByBJQType(CurrentBJQType.Type.ToString() + "QB");
            //设置图片
            if (CurrentBJQType.Image != null)
            {
                ModeStaticClass.ModeClass.SetBJQTypeImage(CurrentBJQType.Image, CurrentBJQType.Type.ToString());
            }
            if (oldproduct != null)
            {
                // Only when there is an object to replace: a House-layer product gets the
                // MyShader/Zhuan shader and takes over the old object's main texture.
                if (Product.layer == LayerMask.NameToLayer("House"))
                {
                    Product.GetComponent<MeshRenderer>().material.shader = Shader.Find("MyShader/Zhuan");
                }
                Product.GetComponent<MeshRenderer>().material.mainTexture = oldproduct.GetComponent<MeshRenderer>().material.mainTexture;
                Destroy(oldproduct);
            }
            if (oldQBproduct != null)
            {
                Destroy(oldQBproduct);
            }
            // References to the replaced object in ModeClass.Group are pointed at the new product.
            for (int y = 0; y < ModeStaticClass.ModeClass.Group.Count; y++)
            {
                if (ModeStaticClass.ModeClass.Group[y] == oldproduct)
                {
                    ModeStaticClass.ModeClass.Group[y] = Product;
                }
            }
            Product.transform.SetParent(ModeStaticClass.ModeClass.transform.parent);
            Product.SetActive(true);
        }
        // Unloading with false frees the bundle while keeping the objects already instantiated
        // from it.
        ModeAB.Unload(false);
    }

    /// <summary>
    /// 获取路径文件名
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    string GetAssetBundleName(string path)
    {
        string[] splits = path.Split('/');
        // For example "a/b/c.prefab" gives "c".
        return splits[splits.Length - 1].Replace(".prefab", string.Empty);
    }
    
    /// <summary>
    /// 检测模型是否存在当前的方案中
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private bool IsModeExists(string name)
    {
        // Uses Unity's implicit bool conversion, so the result is true only for an existing, not
        // destroyed object.
        if (ModeStaticClass.ModeClass.GetGameObject(name))
        {
            return true;
        }
        return false;
    }

    private void ClearList(RectTransform List)
    {
        // Destroy takes effect at the end of the frame, so childCount stays the same during the
        // loop. DetachChildren empties the list at once, so new buttons don't mix with the dying
        // ones.
        for(int i = 0; i < List.childCount; i++)
        {
            Destroy(List.GetChild(i).gameObject);
        }
        List.DetachChildren();
        Resources.UnloadUnusedAssets();
    }

}
