/*
 * Reads paving.xml from a given folder and fills PavingList with one card per paving mode. Each
 * card gets a product tile for every listed id found in GlobalClass.Products. LoadPaving starts
 * the CreatPavingInformation coroutine, which clears the list, loads the XML through WWW and
 * groups its nodes by objectname. It then instantiates the PavingBase and PackageBase prefabs,
 * waiting on each product thumbnail load in turn. Clicking a tile's image calls ShowProduct, which
 * looks the product up again by the tile's name. When loading ends, the order window is hidden and
 * the package window shown; BackOrderWindows reverses that and empties the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class OrderPaving : MonoBehaviour
{
    public GameObject PackageWindows;
    public GameObject OrderWindows;
    /// <summary>
    /// Container for paving cards; ClearList destroys its children before each load and again when
    /// going back.
    /// </summary>
    public RectTransform PavingList;

    public void LoadPaving(string dirPath)
    {
        string xmlpath = dirPath + "/paving.xml";
        // Runs as a coroutine because the XML and each thumbnail are loaded through WWW and waited
        // on with yield.
        StartCoroutine(CreatPavingInformation(xmlpath));
    }

    IEnumerator CreatPavingInformation(string xmlpath)
    {
        ClearList(PavingList);

        // Resets the scroll content to its origin so a new list starts at the first card.
        PavingList.anchoredPosition = new Vector2(0, 0);

        WWW LoadXml = new WWW("file://" + GlobalClass.EscapeURL(xmlpath));
        yield return LoadXml;

        if (string.IsNullOrEmpty(LoadXml.error))
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(LoadXml.text);
            // Expects a root element named note whose children each carry objectname, pavingname,
            // pavingnum and productnames attributes; a missing root or attribute throws, which
            // ends the coroutine before the windows switch.
            XmlNodeList pavnodes = xmldoc.SelectSingleNode("note").ChildNodes;
            Hashtable PavingModes = new Hashtable();

            foreach (XmlNode item in pavnodes)
            {
                ArrayList product = new ArrayList();
                // productnames is a $-separated id list, so "A1$B2" gives two entries; an empty
                // value still gives one empty entry, which later fails the Products lookup and
                // adds no tile.
                for (int i = 0; i < item.Attributes["productnames"].Value.Split(new string[] { "$" }, StringSplitOptions.None).Length; i++)
                {
                    product.Add(item.Attributes["productnames"].Value.Split(new string[] { "$" }, StringSplitOptions.None)[i]);
                }
                // Keyed by objectname, so each objectname may appear only once: Hashtable.Add
                // throws on a repeated key.
                PavingModes.Add(item.Attributes["objectname"].Value, new ModePavingInformation(item.Attributes["pavingname"].Value, item.Attributes["pavingnum"].Value, product));
            }
            // Hashtable enumeration does not follow insertion order, so cards may appear in a
            // different order than in the file.
            foreach (DictionaryEntry temp in PavingModes)
            {
                ModePavingInformation paving = (ModePavingInformation)temp.Value;

                if (paving.ProductNames.Count > 0)
                {
                    GameObject pav = Instantiate(Resources.Load("Order/PavingBase")) as GameObject;
                    pav.transform.SetParent(PavingList, false);
                    // The card is named by its paving number, which also names its image file
                    // below.
                    pav.name = paving.PavingNum;
                    pav.transform.localScale = new Vector3(1, 1, 1);
                    pav.transform.Find("PavingText").GetComponent<Text>().text = paving.PavingName + "\n" + paving.PavingNum.ToUpper();

                    // The paving name picks the image folder and the file is that folder plus "/"
                    // plus PavingNum plus ".jpg"; a name matching none of the four cases leaves
                    // the prefab's image unchanged.
                    switch (paving.PavingName)
                    {
                        case "常规铺贴":
                            pav.transform.Find("PavingImage").GetComponent<RawImage>().texture = ImageTool.LoadTexture2DByPath(GlobalClass.GetConventionImage_Path() + "/" + paving.PavingNum + ".jpg", true);
                            break;
                        case "组合铺贴":
                            pav.transform.Find("PavingImage").GetComponent<RawImage>().texture = ImageTool.LoadTexture2DByPath(GlobalClass.GetHuapianImage_Path() + "/" + paving.PavingNum + ".jpg", true);
                            break;
                        case "不规则铺贴":
                            pav.transform.Find("PavingImage").GetComponent<RawImage>().texture = ImageTool.LoadTexture2DByPath(GlobalClass.GetIrregularImage_Path() + "/" + paving.PavingNum + ".jpg", true);
                            break;
                        case "拼花":
                            pav.transform.Find("PavingImage").GetComponent<RawImage>().texture = ImageTool.LoadTexture2DByPath(GlobalClass.GetPinhuaImage_Path() + "/" + paving.PavingNum + ".jpg", true);
                            break;
                    }

                    for (int i = 0; i < paving.ProductNames.Count; i++)
                    {
                        WWW LoadTexture = null;
                        string id = paving.ProductNames[i].ToString();

                        // Ids missing from GlobalClass.Products are skipped, so a card may end up
                        // with fewer tiles than listed ids.
                        if (GlobalClass.Products.ContainsKey(id))
                        {
                            ProductData data = GlobalClass.Products[id];
                            GameObject pack = Instantiate(Resources.Load("Order/PackageBase")) as GameObject;
                            // The tile is named by product id; ShowProduct reads this name back
                            // from the image button's parent.
                            pack.name = data.Id;
                            pack.transform.Find("ProductName").GetComponent<Text>().text = data.Name;
                            pack.transform.Find("ProductType").GetComponent<Text>().text = data.Ptitle;
                            pack.transform.Find("ProductSize").GetComponent<Text>().text = data.Size;

                            LoadTexture = new WWW("file://" + GlobalClass.EscapeURL(data.MinPath));
                            // Yielding here spreads the thumbnail loads over frames, one product
                            // at a time; the tile is parented only after its load finishes.
                            yield return LoadTexture;

                            // On a failed load the tile keeps the prefab's default sprite.
                            if (string.IsNullOrEmpty(LoadTexture.error))
                            {
                                pack.transform.Find("ProductImage").GetComponent<Image>().sprite = ImageTool.LoadSpritSelfZoomByPath(LoadTexture.texture, 80, 80, true, true, false);
                            }
                            // The WWW is disposed only after its texture has been passed to
                            // ImageTool.
                            LoadTexture.Dispose();

                            pack.transform.SetParent(pav.transform.Find("ProductList").transform, false);
                            pack.transform.localScale = new Vector3(1, 1, 1);
                            // Each image click is routed to ShowProduct with the clicked Button.
                            pack.transform.Find("ProductImage").GetComponent<ButtonClick>().ButtonOnClick += ShowProduct;

                            LoadTexture = null;
                        }
                    }

                    // SetParent takes effect immediately, so childCount counts the tiles added
                    // above; zero means none of the listed ids was found, and the card shows a
                    // fixed message instead.
                    if (pav.transform.Find("ProductList").transform.childCount == 0)
                    {
                        pav.transform.Find("Message").GetComponent<Text>().text = "该产品已经下架";
                        pav.transform.Find("Message").gameObject.SetActive(true);
                    }
                }
            }
        }
        else
        {
            Debug.Log(LoadXml.error);
        }

        // Reached after both a successful load and an XML load error, so the window switch below
        // happens in either case.
        Resources.UnloadUnusedAssets();

        OrderWindows.SetActive(false);
        PackageWindows.SetActive(true);
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount stays fixed during the loop;
    /// DetachChildren then empties the container at once, so new cards are not counted alongside
    /// the ones being destroyed.
    /// </summary>
    void ClearList(RectTransform List)
    {
        for (int i = 0; i < List.childCount; i++)
        {
            Destroy(List.GetChild(i).gameObject);
        }
        List.DetachChildren();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Walks up GlobalClass.ProductMenuNodes from the node whose tid equals parentid until it
    /// reaches a node whose own parentid is "6", and returns that node's title. For example, tid 15
    /// with parentid 9 leads to tid 9 with parentid 6, which returns the title of node 9. If no tid
    /// matches at some step, the result is an empty string.
    /// </summary>
    string GetTypeFromProduct(string parentid)
    {
        string type = string.Empty;

        foreach (XmlNode temp in GlobalClass.ProductMenuNodes)
        {
            if (temp.Attributes["tid"].Value == parentid)
            {
                if (temp.Attributes["parentid"].Value == "6")
                {
                    type = temp.Attributes["title"].Value;
                    break;
                }
                else
                {
                    type = GetTypeFromProduct(temp.Attributes["parentid"].Value);
                    break;
                }
            }
        }

        return type;
    }

    void ShowProduct(Button Btn)
    {
        // The clicked button sits on the ProductImage child, so its parent is the tile named with
        // the product id.
        string id = Btn.transform.parent.name;

        if (GlobalClass.Products.ContainsKey(id))
        {
            ProductData data = GlobalClass.Products[id];
            string path = "file://" + GlobalClass.EscapeURL(data.BigPath);
            string name = data.Name;
            string size = data.Size;
            string color = data.ColorName;
            string price = data.Price;
            string ptitle = data.Ptitle;
            string message = string.Empty;

            // Only non-empty fields are added, each labelled and followed by spacing; the price,
            // when present, comes last with no trailing spacing.
            if (!string.IsNullOrEmpty(name))
            {
                message = "品名：" + name + "        ";
            }
            if (!string.IsNullOrEmpty(ptitle))
            {
                message += "类别：" + ptitle + "        ";
            }
            if (!string.IsNullOrEmpty(color))
            {
                message += "色系：" + color + "        ";
            }
            if (!string.IsNullOrEmpty(size))
            {
                message += "尺寸：" + size + "        ";
            }
            if (!string.IsNullOrEmpty(price))
            {
                message += "单价：" + price;
            }

            // Passes the large image path as a file URL together with the assembled text.
            uguiShowProduct.Show(path, message);
        }
    }

    public void BackOrderWindows()
    {
        // Hides the package window before clearing the list, then shows the order window again.
        PackageWindows.SetActive(false);
        ClearList(PavingList);
        OrderWindows.SetActive(true);
        Resources.UnloadUnusedAssets();
    }
}
