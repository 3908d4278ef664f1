/*
 * Saves a generated tile image as a user product. Show reads the categories from products_menu.xml
 * and opens the window only if at least one category exists, filling in the size fields with the
 * image's pixel dimensions. Save checks the inputs and rejects a duplicate number. It then writes
 * three JPEGs (full size, a thumbnail within 336 and a copy within 1024) and appends an entry to
 * products_content.xml, whose root index attribute supplies the entry id and then advances. Show
 * must run before Save, because Save uses the texture and categories that Show stores.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 把生成的瓷砖图片保存为自定义产品：选择分类，输入编号和尺寸，像EditProduct添加产品一样保存图片和产品xml
/// </summary>
public class UserProduct : MonoBehaviour
{
    public static UserProduct Init;
    public GameObject Window;
    public InputField ProductName;
    public InputField Width;
    public InputField Height;
    [Header("用户产品分类")]
    public Dropdown MenuDropdown;
    private List<ProductMenuData> Menus = new List<ProductMenuData>();
    private Texture2D Tex;

    void Awake()
    {
        Init = this;
    }

    public void Show(Texture2D Tex)
    {
        Menus.Clear();
        MenuDropdown.ClearOptions();
        string MenuXmlPath = GlobalClass.GetUserProduct_Path() + "/products_menu.xml";
        if (File.Exists(MenuXmlPath))
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(MenuXmlPath);
            List<string> Options = new List<string>();
            // Each node needs tid, title, parentid and protype attributes, or this line throws.
            // Options are added in the same order as Menus, so the dropdown index selects the
            // matching category.
            foreach (XmlNode node in xmldoc.SelectNodes("note/xml"))
            {
                Menus.Add(new ProductMenuData(node.Attributes["tid"].Value, node.Attributes["title"].Value, node.Attributes["parentid"].Value, node.Attributes["protype"].Value));
                Options.Add(node.Attributes["title"].Value);
            }
            MenuDropdown.AddOptions(Options);
        }
        if (Menus.Count == 0)
        {
            UguiMessageBox.Show("提示", "请先在编辑产品库中添加分类");
            return;
        }
        this.Tex = Tex;
        ProductName.text = string.Empty;
        Width.text = Tex.width.ToString();
        Height.text = Tex.height.ToString();
        Window.SetActive(true);
    }

    /// <summary>
    /// 保存为自定义产品
    /// </summary>
    public void Save()
    {
        if (ProductName.text == string.Empty)
        {
            UguiMessageBox.Show("提示", "请输入产品编号");
            return;
        }
        if (Width.text == string.Empty || Height.text == string.Empty)
        {
            UguiMessageBox.Show("提示", "请输入产品尺寸");
            return;
        }
        string ProductXmlPath = GlobalClass.GetUserProduct_Path() + "/products_content.xml";
        if (!File.Exists(ProductXmlPath))
        {
            // On the first save this creates an empty catalogue whose index starts at 0.
            File.WriteAllText(ProductXmlPath, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><note index='0'></note>");
        }
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.Load(ProductXmlPath);
        XmlNode rootNode = xmldoc.SelectSingleNode("note");
        foreach (XmlNode node in rootNode.ChildNodes)
        {
            // Product numbers are compared exactly as typed, and each existing entry must carry a
            // title attribute.
            if (node.Attributes["title"].Value == ProductName.text)
            {
                UguiMessageBox.Show("提示", "产品编号已经存在");
                return;
            }
        }
        ProductMenuData Menu = Menus[MenuDropdown.value];
        // The size fields must hold whole numbers for int.Parse.
        int width = int.Parse(Width.text);
        int height = int.Parse(Height.text);
        // The file name is a random prefix from 0 to 999 followed by the current time; the
        // thumbnail and the big copy reuse it with a leading 0 or 1.
        string name = UnityEngine.Random.Range(0, 1000) + DateTime.Now.ToString("yyyyMMddhhmmss") + ".jpg";
        string puttname = "0" + name;
        string bigtname = "1" + name;
        //基础大图
        File.WriteAllBytes(GlobalClass.GetUserProduct_Path() + "/" + name, ImageTool.ZoomTextureByTexture(Tex, width, height, false, false).EncodeToJPG(100));
        //基础缩略图
        float putscale = Mathf.Max(width / 336f, height / 336f);
        // For 600x300 mm, putscale is 600/336≈1.79, which gives a 336x168 thumbnail.
        File.WriteAllBytes(GlobalClass.GetUserProduct_Path() + "/" + puttname, ImageTool.ZoomTextureByTexture(Tex, Mathf.FloorToInt(width / putscale), Mathf.FloorToInt(height / putscale), false, false).EncodeToJPG(100));
        //大的缩略图
        float bigscale = Mathf.Max(Tex.width / 1024f, Tex.height / 1024f);
        // An image already within 1024 on both sides is written unscaled; otherwise its longer
        // side becomes 1024.
        Texture2D BigTexture = bigscale > 1 ? ImageTool.ZoomTextureByTexture(Tex, Mathf.FloorToInt(Tex.width / bigscale), Mathf.FloorToInt(Tex.height / bigscale), false, false) : Tex;
        File.WriteAllBytes(GlobalClass.GetUserProduct_Path() + "/" + bigtname, BigTexture.EncodeToJPG(100));

        int Index = int.Parse(rootNode.Attributes["index"].Value);
        XmlElement Product = xmldoc.CreateElement("xml");
        Product.SetAttribute("cid", Index.ToString());
        Product.SetAttribute("title", ProductName.text);
        Product.SetAttribute("src", puttname);
        // "src" holds the thumbnail file name and "puthumb" holds the full-size one.
        Product.SetAttribute("puthumb", name);
        Product.SetAttribute("bigthumb", bigtname);
        Product.SetAttribute("parentid", Menu.Id);
        Product.SetAttribute("ptitle", Menu.Name);
        Product.SetAttribute("protype", Menu.Type);
        Product.SetAttribute("size", width.ToString() + "X" + height.ToString() + "mm");
        rootNode.AppendChild(Product);
        // The index advances with each added entry, so the next product gets the next cid.
        rootNode.Attributes["index"].Value = (Index + 1).ToString();
        xmldoc.Save(ProductXmlPath);
        EditProduct.IsAllDefault = false;
        GlobalClass.ResetProductContent();
        Close();
        UguiNoticeBox.Show("保存成功");
    }

    public void Close()
    {
        Window.SetActive(false);
        Tex = null;
    }
}
