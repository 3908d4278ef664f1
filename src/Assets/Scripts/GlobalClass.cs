/*
 * Holds app-wide static state and helpers. It lazily fills caches of product, layout, chamfer and
 * brand data parsed from XML files. It builds folder paths under the persistent data directory
 * from the user name and brand, and offers small parsing, screen-scaling, hashing and time
 * conversions. Each loader fills its cache only while that cache is null, so ClearMemory, which
 * nulls most of them, or ResetProductContent is how data gets rebuilt. Most paths read
 * UserDataHelper.User_Name, Brand and Role, so those must be set before any path or XML load is
 * used. Every path getter creates its folder as a side effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using UnityEngine;

public class GlobalClass
{
    public static string HideSceneName = string.Empty;
    public static string OpenSceneName = "WFBJQ-008A";
    public static string UnLoadSceneName = string.Empty;
    public static float AnimSpeed = 0.3f;
    public static bool IsTouch = false;
    /// <summary>
    /// ClearMemory sets this to null rather than emptying it, so code that uses it afterwards must
    /// handle null until it is reassigned.
    /// </summary>
    public static Hashtable SceneClicks = new Hashtable();
    public static Color SelectModeColor = Color.green;
    public static FileDownloaded.AppPlatform App_Type = FileDownloaded.AppPlatform.Ios;
    /// <summary>
    /// Rebuilt on every read from NetworkUrl and the current user name, so it follows a change of
    /// user without any reset.
    /// </summary>
    public static string UpdateUrl { get { return GlobalClass.NetworkUrl + "/front/?m=api&a=updatepermissions&username=" + UserDataHelper.User_Name; } }
    public static string AppVersion = "1.0.7";
    /// <summary>
    /// Cache for Application.persistentDataPath, filled on the first read of persistentDataPath.
    /// </summary>
    private static string _persistentDataPath;
    /// <summary>
    /// Cache for the decoded server host, filled on the first read of NetworkUrl.
    /// </summary>
    private static string _url;
    /// <summary>
    /// Child nodes of the merged products_menu.xml root. Null until SetProductMenuAndContent runs,
    /// and null again after ClearMemory.
    /// </summary>
    public static XmlNodeList ProductMenuNodes = null;
    /// <summary>
    /// Products keyed by cid. The first node seen for a cid wins, and user nodes are placed ahead
    /// of shipped ones, so a user entry overrides a shipped entry with the same cid.
    /// </summary>
    public static Dictionary<string, ProductData> Products = null;
    public static XmlNodeList SceneTypeNodes = null;
    public static List<ChamferZFData> ChamferZFList = null;
    /// <summary>
    /// Nodes from layout.xml keyed by their id attribute, filled by GetHXLayout.
    /// </summary>
    public static Hashtable HXLayout = null;
    public static List<LayoutMoveData> LayoutMoves = null;
    /// <summary>
    /// Nodes from psbmenu.xml keyed by id. The next table holds nodes from psb.xml keyed by name;
    /// both are filled by GetPSBProducts.
    /// </summary>
    public static Hashtable PSBMenus;
    public static Hashtable PSBProducts;

    public static string persistentDataPath
    {
        get
        {
            // An empty cache counts as not yet loaded, so Unity's path is read only once and then
            // reused.
            if (string.IsNullOrEmpty(_persistentDataPath))
            {
                _persistentDataPath = Application.persistentDataPath;
            }
            return _persistentDataPath;
        }
    }

    public static string UserProductPid
    {
        // For example, user name abc gives uabc.
        get { return "u" + UserDataHelper.User_Name; }
    }

    public static string NetworkUrl
    {
        get
        {
            if (string.IsNullOrEmpty(_url))
            {
                _url = "http://" + DESTool.DESUNCodePHP(Resources.Load<TextAsset>("TextAssets/Url").text, "YOUR_KEY");
            }
            return _url;
        }
    }

    public static string NetworkApi
    {
        get { return GlobalClass.NetworkUrl + "/front/?m=interface"; }
    }

    /// <summary>
    /// Builds ProductMenuNodes and Products from the brand XML folder, each only while it is still
    /// null, so repeat calls cost nothing. Any exception is logged and ends the load at that point,
    /// which can leave Products holding only the nodes read so far.
    /// </summary>
    public static void SetProductMenuAndContent()
    {
        XmlDocument doc = new XmlDocument();


        try
        {
            if (ProductMenuNodes == null)
            {
                //先加载原来的
                doc.Load(GetXml_Path() + "/products_menu.xml");
                //如果用户文件夹存在，则加载用户的
                if (File.Exists(GetUserProduct_Path() + "/products_menu.xml"))
                {
                    XmlDocument userdoc = new XmlDocument();
                    userdoc.Load(GetUserProduct_Path() + "/products_menu.xml");
                    XmlNodeList list = userdoc.SelectSingleNode("note").ChildNodes;
                    // Walks the user nodes backward and prepends each one, so they end up ahead of
                    // the shipped nodes in their own order. For user nodes A, B, prepending B and
                    // then A gives A, B followed by the shipped nodes.
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        // ImportNode is needed because a node owned by userdoc cannot be inserted
                        // into doc directly.
                        XmlNode node = doc.ImportNode(list[i], true);
                        doc.SelectSingleNode("note").PrependChild(node);
                    }
                }
                ProductMenuNodes = doc.SelectSingleNode("note").ChildNodes;
            }

            if (Products == null)
            {
                Products = new Dictionary<string, ProductData>();
                doc.Load(GetXml_Path() + "/products_content.xml");
                //如果用户文件夹存在，则加载用户的
                if (File.Exists(GetUserProduct_Path() + "/products_content.xml"))
                {
                    XmlDocument userdoc = new XmlDocument();
                    userdoc.Load(GetUserProduct_Path() + "/products_content.xml");
                    XmlNodeList list = userdoc.SelectSingleNode("note").ChildNodes;
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        XmlNode node = doc.ImportNode(list[i], true);
                        doc.SelectSingleNode("note").PrependChild(node);
                    }
                }
                XmlNodeList listNode = doc.SelectSingleNode("note").ChildNodes;

                foreach (XmlNode node in listNode)
                {
                    // Each missing attribute falls back to an empty string, and price falls back
                    // to "0". A node without cid is therefore stored under the empty key.
                    string cid = node.Attributes["cid"] != null ? node.Attributes["cid"].Value : string.Empty;
                    string title = node.Attributes["title"] != null ? node.Attributes["title"].Value : string.Empty;
                    string protype = node.Attributes["protype"] != null ? node.Attributes["protype"].Value : string.Empty;
                    string ptitle = node.Attributes["ptitle"] != null ? node.Attributes["ptitle"].Value : string.Empty;
                    string parentid = node.Attributes["parentid"] != null ? node.Attributes["parentid"].Value : string.Empty;
                    // Nodes whose parentid starts with "U" resolve their files against the user
                    // product folder, and all others against GetProduct_Path. For example,
                    // parentid U12 with src a.png gives .../User/<name>/<brand>/Product/a.png.
                    string src = node.Attributes["src"] != null ? (parentid.StartsWith("U") ? GetUserProduct_Path() : GetProduct_Path()) + "/" + node.Attributes["src"].Value : string.Empty;
                    string bigthumb = node.Attributes["bigthumb"] != null ? (parentid.StartsWith("U") ? GetUserProduct_Path() : GetProduct_Path()) + "/" + node.Attributes["bigthumb"].Value : string.Empty;
                    string puthumb = node.Attributes["puthumb"] != null ? (parentid.StartsWith("U") ? GetUserProduct_Path() : GetProduct_Path()) + "/" + node.Attributes["puthumb"].Value : string.Empty;
                    string color = node.Attributes["color"] != null ? node.Attributes["color"].Value : string.Empty;
                    string price = node.Attributes["price"] != null ? node.Attributes["price"].Value : "0";
                    string size = node.Attributes["size"] != null ? node.Attributes["size"].Value : string.Empty;
                    List<string> xiaoguo = new List<string>();
                    // Collects xiaoguo1, xiaoguo2 and so on up to the first missing or empty one,
                    // so a gap ends the list: xiaoguo1 plus xiaoguo3 yields only the first. These
                    // files always resolve against GetProduct_Path, even for user nodes.
                    int i = 1;
                    while (i > 0)
                    {
                        if (node.Attributes["xiaoguo" + i.ToString()] != null && node.Attributes["xiaoguo" + i.ToString()].Value != string.Empty)
                        {
                            xiaoguo.Add(GetProduct_Path() + "/" + node.Attributes["xiaoguo" + i.ToString()].Value);
                            i++;
                        }
                        else
                        {
                            break;
                        }
                    }
                    List<PeiJian> peijians = new List<PeiJian>();
                    // Accessories use the same numbered scheme. peijianN gives the file, and pnN
                    // and psN are read as its matching fields, each empty when absent; collection
                    // stops at the first missing or empty peijianN.
                    i = 1;
                    while (i > 0)
                    {
                        if (node.Attributes["peijian" + i.ToString()] != null && node.Attributes["peijian" + i.ToString()].Value != string.Empty)
                        {
                            string psrc = GetProduct_Path() + "/" + node.Attributes["peijian" + i.ToString()].Value;
                            string pn = node.Attributes["pn" + i.ToString()] != null ? node.Attributes["pn" + i.ToString()].Value : string.Empty;
                            string ps = node.Attributes["ps" + i.ToString()] != null ? node.Attributes["ps" + i.ToString()].Value : string.Empty;
                            peijians.Add(new PeiJian(psrc, pn, ps));
                            i++;
                        }
                        else
                        {
                            break;
                        }
                    }
                    // A repeated cid is skipped and the first entry is kept, which after the merge
                    // is the user's entry.
                    if (!Products.ContainsKey(cid))
                    {
                        Products.Add(cid, new ProductData(cid, parentid, protype, title, src, puthumb, bigthumb, color, price, size, ptitle, xiaoguo, peijians));
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

    /// <summary>
    /// Rebuilds ProductMenuNodes and Products every time it is called, with the same merge and
    /// parsing as SetProductMenuAndContent. It reuses the existing Products dictionary, so Products
    /// must already exist. Any exception is swallowed without logging.
    /// </summary>
    public static void ResetProductContent()
    {
        try
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(GetXml_Path() + "/products_menu.xml");
            //如果用户文件夹存在，则加载用户的
            if (File.Exists(GetUserProduct_Path() + "/products_menu.xml"))
            {
                XmlDocument userdoc = new XmlDocument();
                userdoc.Load(GetUserProduct_Path() + "/products_menu.xml");
                XmlNodeList list = userdoc.SelectSingleNode("note").ChildNodes;
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    XmlNode node = doc.ImportNode(list[i], true);
                    doc.SelectSingleNode("note").PrependChild(node);
                }
            }
            ProductMenuNodes = doc.SelectSingleNode("note").ChildNodes;

            doc.Load(GetXml_Path() + "/products_content.xml");
            // The dictionary is cleared only after the content file has loaded, so a missing
            // products_content.xml throws before the old entries are dropped.
            Products.Clear();
            //如果用户文件夹存在，则加载用户的
            if (File.Exists(GetUserProduct_Path() + "/products_content.xml"))
            {
                XmlDocument userdoc = new XmlDocument();
                userdoc.Load(GetUserProduct_Path() + "/products_content.xml");
                XmlNodeList list = userdoc.SelectSingleNode("note").ChildNodes;
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    XmlNode node = doc.ImportNode(list[i], true);
                    doc.SelectSingleNode("note").PrependChild(node);
                }
            }
            XmlNodeList listNode = doc.SelectSingleNode("note").ChildNodes;

            foreach (XmlNode node in listNode)
            {
                string cid = node.Attributes["cid"] != null ? node.Attributes["cid"].Value : string.Empty;
                string title = node.Attributes["title"] != null ? node.Attributes["title"].Value : string.Empty;
                string protype = node.Attributes["protype"] != null ? node.Attributes["protype"].Value : string.Empty;
                string ptitle = node.Attributes["ptitle"] != null ? node.Attributes["ptitle"].Value : string.Empty;
                string parentid = node.Attributes["parentid"] != null ? node.Attributes["parentid"].Value : string.Empty;
                string src = node.Attributes["src"] != null ? (parentid.StartsWith("U") ? GetUserProduct_Path() : GetProduct_Path()) + "/" + node.Attributes["src"].Value : string.Empty;
                string bigthumb = node.Attributes["bigthumb"] != null ? (parentid.StartsWith("U") ? GetUserProduct_Path() : GetProduct_Path()) + "/" + node.Attributes["bigthumb"].Value : string.Empty;
                string puthumb = node.Attributes["puthumb"] != null ? (parentid.StartsWith("U") ? GetUserProduct_Path() : GetProduct_Path()) + "/" + node.Attributes["puthumb"].Value : string.Empty;
                string color = node.Attributes["color"] != null ? node.Attributes["color"].Value : string.Empty;
                string price = node.Attributes["price"] != null ? node.Attributes["price"].Value : "0";
                string size = node.Attributes["size"] != null ? node.Attributes["size"].Value : string.Empty;
                List<string> xiaoguo = new List<string>();
                int i = 1;
                while (i > 0)
                {
                    if (node.Attributes["xiaoguo" + i.ToString()] != null && node.Attributes["xiaoguo" + i.ToString()].Value != string.Empty)
                    {
                        xiaoguo.Add(GetProduct_Path() + "/" + node.Attributes["xiaoguo" + i.ToString()].Value);
                        i++;
                    }
                    else
                    {
                        break;
                    }
                }
                List<PeiJian> peijians = new List<PeiJian>();
                i = 1;
                while (i > 0)
                {
                    if (node.Attributes["peijian" + i.ToString()] != null && node.Attributes["peijian" + i.ToString()].Value != string.Empty)
                    {
                        string psrc = GetProduct_Path() + "/" + node.Attributes["peijian" + i.ToString()].Value;
                        string pn = node.Attributes["pn" + i.ToString()] != null ? node.Attributes["pn" + i.ToString()].Value : string.Empty;
                        string ps = node.Attributes["ps" + i.ToString()] != null ? node.Attributes["ps" + i.ToString()].Value : string.Empty;
                        peijians.Add(new PeiJian(psrc, pn, ps));
                        i++;
                    }
                    else
                    {
                        break;
                    }
                }
                if (!Products.ContainsKey(cid))
                {
                    Products.Add(cid, new ProductData(cid, parentid, protype, title, src, puthumb, bigthumb, color, price, size, ptitle, xiaoguo, peijians));
                }
            }
        }
        catch
        { }
    }

    /// <summary>
    /// Runs only while ChamferZFList is null. Every zf.xml child must have id, title, src and
    /// bigimage, and a missing one throws. On any failure the list is replaced with an empty one,
    /// so a bad file yields no entries instead of part of them. The list then stays non-null, so no
    /// retry happens until ClearMemory nulls it.
    /// </summary>
    public static void LoadChamferZFData()
    {
        if (ChamferZFList == null)
        {
            ChamferZFList = new List<ChamferZFData>();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(GetXml_Path() + "/zf.xml");
                XmlNodeList listNode = doc.SelectSingleNode("note").ChildNodes;
                foreach (XmlNode node in listNode)
                {
                    string id = node.Attributes["id"].Value;
                    string title = node.Attributes["title"].Value;
                    string src = GetZF_Path() + "/" + node.Attributes["src"].Value;
                    string bigimage = GetZF_Path() + "/" + node.Attributes["bigimage"].Value;
                    ChamferZFList.Add(new ChamferZFData(id, title, src, bigimage));
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
                ChamferZFList = new List<ChamferZFData>();
            }
        }
    }

    /// <summary>
    /// Indexes the children of layout.xml by id and keeps the first node for a repeated id. A
    /// failure leaves an empty table, which also stops later calls from retrying until ClearMemory
    /// nulls it.
    /// </summary>
    public static void GetHXLayout()
    {
        if (HXLayout == null)
        {
            HXLayout = new Hashtable();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(GetXml_Path() + "/layout.xml");
                XmlNodeList listNode = doc.SelectSingleNode("note").ChildNodes;
                foreach (XmlNode node in listNode)
                {
                    string id = node.Attributes["id"].Value;
                    if (!HXLayout.Contains(id))
                    {
                        HXLayout.Add(node.Attributes["id"].Value, node);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
                HXLayout = new Hashtable();
            }
        }
    }

    /// <summary>
    /// Each child of layout_move.xml is a layout with a title, and its own children are anchors
    /// giving a title, an "(x, y, z)" position and a target scene. Any failure, such as a malformed
    /// position, discards everything loaded so far and leaves an empty list.
    /// </summary>
    public static void GetLayoutMove()
    {
        if (LayoutMoves == null)
        {
            LayoutMoves = new List<LayoutMoveData>();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(GetXml_Path() + "/layout_move.xml");
                XmlNodeList listNode = doc.SelectSingleNode("note").ChildNodes;
                for (int i = 0; i < listNode.Count; i++)
                {
                    XmlNode node = listNode[i];
                    string title = node.Attributes["title"].Value;
                    XmlNodeList listanchor = node.ChildNodes;
                    List<LMoveData> latelist = new List<LMoveData>();
                    for (int j = 0; j < listanchor.Count; j++)
                    {
                        XmlNode anchornode = listanchor[j];
                        string anchortitle = anchornode.Attributes["title"].Value;
                        Vector3 position = StringToVector3(anchornode.Attributes["position"].Value);
                        string movescene = anchornode.Attributes["movescene"].Value;
                        latelist.Add(new LMoveData(anchortitle, position, movescene));
                    }
                    LayoutMoves.Add(new LayoutMoveData(title, latelist));
                }
            }
            catch (Exception)
            {
                LayoutMoves = new List<LayoutMoveData>();
            }
        }
    }

    /// <summary>
    /// Each table is loaded only while it is null, and the first node wins for a repeated key. Load
    /// exceptions reach the caller. Because the table was created before loading, a later call will
    /// not retry it.
    /// </summary>
    public static void GetPSBProducts()
    {
        if (PSBMenus == null)
        {
            PSBMenus = new Hashtable();
            XmlDocument doc = new XmlDocument();
            doc.Load(GetBrand_FilePath() + "/xml/psbmenu.xml");
            XmlNodeList listNode = doc.SelectSingleNode("note").ChildNodes;
            foreach (XmlNode node in listNode)
            {
                string id = node.Attributes["id"].Value;
                    
                if (!PSBMenus.Contains(id))
                {
                    PSBMenus.Add(id, node);
                }
            }
        }

        if (PSBProducts == null)
        {
            PSBProducts = new Hashtable();
            XmlDocument doc = new XmlDocument();
            doc.Load(GetBrand_FilePath() + "/xml/psb.xml");
            XmlNodeList listNode = doc.SelectSingleNode("note").ChildNodes;
            foreach (XmlNode node in listNode)
            {
                string name = node.Attributes["name"].Value;
                if (!PSBProducts.Contains(name))
                {
                    PSBProducts.Add(name, node);
                }
            }
        }
    }

    /// <summary>
    /// Screen height scaled to a 1024-wide reference. A 2048x1536 screen gives 1536 * (1024 / 2048)
    /// = 768. The float cast keeps the division from truncating to an integer.
    /// </summary>
    public static float GetScaleSceneHeight()
    {
        return Screen.height * (1024 / (float)Screen.width);
    }

    /// <summary>
    /// Accepts "(x, y, z)" or "x,y,z". The parentheses are stripped, the text is split on commas
    /// and each part is parsed with the invariant culture, so "(1.5, 2, 0)" gives (1.5, 2, 0)
    /// whatever the device locale. Fewer than three parts or a non-number throws, and extra parts
    /// are ignored.
    /// </summary>
    public static Vector3 StringToVector3(string text)
    {
        string[] t = text.Replace("(", string.Empty).Replace(")", string.Empty).Split(',');
        return new Vector3(float.Parse(t[0], CultureInfo.InvariantCulture), float.Parse(t[1], CultureInfo.InvariantCulture), float.Parse(t[2], CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Same format as StringToVector3 with two components; parts beyond the second are ignored.
    /// </summary>
    public static Vector2 StringToVector2(string text)
    {
        string[] t = text.Replace("(", string.Empty).Replace(")", string.Empty).Split(',');
        return new Vector2(float.Parse(t[0], CultureInfo.InvariantCulture), float.Parse(t[1], CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Parses the four numbers between the first "(" and the first ")". A Unity colour string such
    /// as "RGBA(1.000, 0.500, 0.000, 1.000)" therefore parses back to that colour. All four values
    /// must be present.
    /// </summary>
    public static Color StringToColor(string text)
    {
        int start = text.IndexOf("(") + 1;
        int end = text.IndexOf(")");
        string[] numColor = text.Substring(start, end - start).Split(',');
        return new Color(float.Parse(numColor[0], CultureInfo.InvariantCulture), float.Parse(numColor[1], CultureInfo.InvariantCulture), float.Parse(numColor[2], CultureInfo.InvariantCulture), float.Parse(numColor[3], CultureInfo.InvariantCulture));
    }

    public static string GetZF_Path()
    {
        //用于存放展废的文件夹路径
        string path = persistentDataPath + "/Files/" + UserDataHelper.Brand + "/uploadfile";
        return GetPath(path);
    }

    public static string GetUserProduct_Path()
    {
        // Per-user, per-brand product folder. User-defined product XML and files live here.
        string path = persistentDataPath + "/User/" + UserDataHelper.User_Name + "/" + UserDataHelper.Brand + "/Product";
        return GetPath(path);
    }

    public static string GetHelp_Path()
    {
        string path = persistentDataPath + "/Files/help";
        return GetPath(path);
    }

    public static string GetZDYHP_Path()
    {
        string path = persistentDataPath + "/User/" + UserDataHelper.User_Name + "/" + UserDataHelper.Brand + "/ZDYHP";
        return GetPath(path);
    }

    public static string GetZJBDX_Path()
    {
        string path = persistentDataPath + "/User/" + UserDataHelper.User_Name + "/" + UserDataHelper.Brand + "/ZJBDX";
        return GetPath(path);
    }

    public static string GetUserPlan_Path()
    {
        string path = persistentDataPath + "/User/" + UserDataHelper.User_Name + "/Plan";
        return GetPath(path);
    }

    public static string GetScene_Path()
    {
        //用于存放场景的Baseline文件夹路径
        string path = persistentDataPath + "/Files/scene";
        return GetPath(path);
    }

    /// <summary>
    /// Users with Role "5" read products from their own folder instead of the brand upload folder.
    /// This also changes where xiaoguo and peijian files resolve.
    /// </summary>
    public static string GetProduct_Path()
    {
        if (UserDataHelper.Role == "5")
        {
            return GetUserProduct_Path();
        }
        else
        {
            //用于存放展废的文件夹路径
            string path = persistentDataPath + "/Files/" + UserDataHelper.Brand + "/uploadfile";
            return GetPath(path);
        }
    }

    public static string GetXml_Path()
    {
        //用于存放XML的文件夹路径
        string path = persistentDataPath + "/Files/" + UserDataHelper.Brand + "/xml";
        return GetPath(path);
    }

    public static string GetApp_FilePath()
    {
        string path = persistentDataPath + "/Files";
        return GetPath(path);
    }

    public static string GetApp_Temp()
    {
        string path = persistentDataPath + "/Files/Temp";
        return GetPath(path);
    }

    public static string GetBrand_TempPath()
    {
        string path = persistentDataPath + "/Files/" + UserDataHelper.Brand + "/temp";
        return GetPath(path);
    }

    public static string GetBrand_FilePath()
    {
        string path = persistentDataPath + "/Files/" + UserDataHelper.Brand;
        return GetPath(path);
    }

    public static string GetUser_FilePath()
    {
        string path = persistentDataPath + "/User/" + UserDataHelper.User_Name;
        return GetPath(path);
    }

    public static string GetUser_VRPath()
    {
        string path = persistentDataPath + "/User/" + UserDataHelper.User_Name + "/VR";
        return GetPath(path);
    }

    public static string GetUser_PrintPath()
    {
        string path = persistentDataPath + "/User/" + UserDataHelper.User_Name + "/Print";
        return GetPath(path);
    }

    /// <summary>
    /// Creates the folder, including any missing parents, when it is absent, and returns the path
    /// unchanged. Every Get..._Path call therefore touches the file system and throws if the folder
    /// cannot be created.
    /// </summary>
    public static string GetPath(string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        return path;
    }

    public static string GetPinhuaImage_Path()
    {
        string path = persistentDataPath + "/Files/" + UserDataHelper.Brand + "/assetbunldeimages/Pinhua";
        return GetPath(path);
    }

    public static string GetHuapianImage_Path()
    {
        string path = persistentDataPath + "/Files/" + UserDataHelper.Brand + "/assetbunldeimages/Huapian";
        return GetPath(path);
    }

    public static string GetZjbdxImage_Path()
    {
        string path = persistentDataPath + "/Files/" + UserDataHelper.Brand + "/assetbunldeimages/ZjBdx";
        return GetPath(path);
    }

    public static string GetIrregularImage_Path()
    {
        string path = persistentDataPath + "/Files/" + UserDataHelper.Brand + "/assetbunldeimages/Irregular";
        return GetPath(path);
    }

    public static string GetConventionImage_Path()
    {
        string path = persistentDataPath + "/Files/" + UserDataHelper.Brand + "/assetbunldeimages/Convention";
        return GetPath(path);
    }

    public static string GetAssetBunlde_Path()
    {
        string path = persistentDataPath + "/Files/" + UserDataHelper.Brand + "/assetbunldes";
        return GetPath(path);
    }

    /// <summary>
    /// Reloads typeclass.xml on every call, with no caching and no catch. A missing file or a
    /// missing note root throws to the caller.
    /// </summary>
    public static void GetSceneType()
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(GetBrand_FilePath() + "/xml/typeclass.xml");
        SceneTypeNodes = doc.SelectSingleNode("note").ChildNodes;
    }

    /// <summary>
    /// Scales insets designed for a 1024x768 layout by the screen height reported by
    /// UniWebViewHelper, then adds the side letterbox to left and right. On a 2048x1152 screen the
    /// scale is 1.5 and the layout is 1536 wide, so (2048 - 1536) / 2 = 256 is added to each side.
    /// All results are floored.
    /// </summary>
    public static UniWebViewEdgeInsets GetInsetsByHeight(UniWebViewEdgeInsets insets)
    {
        float scale = UniWebViewHelper.screenHeight / 768f;
        UniWebViewEdgeInsets newInsets = new UniWebViewEdgeInsets(Mathf.FloorToInt(insets.top * scale), Mathf.FloorToInt((UniWebViewHelper.screenWidth - 1024 * scale) / 2 + insets.left * scale), Mathf.FloorToInt(insets.bottom * scale), Mathf.FloorToInt((UniWebViewHelper.screenWidth - 1024 * scale) / 2 + insets.right * scale));
        return newInsets;
    }

    /// <summary>
    /// Scales by width instead and centres the layout vertically. On a 1024x1024 screen the scale
    /// is 1, so (1024 - 768) / 2 = 128 is added to top and bottom.
    /// </summary>
    public static UniWebViewEdgeInsets GetInsetByWidth(UniWebViewEdgeInsets insets)
    {
        float scale = UniWebViewHelper.screenWidth / 1024f;
        UniWebViewEdgeInsets newInsets = new UniWebViewEdgeInsets(Mathf.FloorToInt((UniWebViewHelper.screenHeight - 768 * scale) / 2 + insets.top * scale), Mathf.FloorToInt(insets.left * scale), Mathf.FloorToInt((UniWebViewHelper.screenHeight - 768 * scale) / 2 + insets.bottom * scale), Mathf.FloorToInt(insets.right * scale));
        return newInsets;
    }

    /// <summary>
    /// Returns the MD5 of the string's ASCII bytes as 32 lowercase hex characters. ASCII encoding
    /// turns each non-ASCII character into '?' before hashing.
    /// </summary>
    public static string MD5Encrypt(string EncryptString)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        string result = BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(EncryptString))).Replace("-", string.Empty);
        return result.ToLower();
    }

    /// <summary>
    /// Matches name=value at the start of the text or after ? or &amp;, ignoring case, and returns
    /// the raw value up to the next &amp;. For example, "a.php?id=7&amp;x=1" with id gives "7".
    /// ParameterName goes into the pattern as is, so regex characters in it act as pattern syntax.
    /// A missing parameter gives an empty string.
    /// </summary>
    public static string GetUrlParameter(string Url, string ParameterName)
    {
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("(?:^|\\?|&)" + ParameterName + "=([^&]*)(?:&|$)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        System.Text.RegularExpressions.Match m = regex.Match(Url);
        if (m.Success)
        {
            return m.Groups[1].Value;
        }
        return string.Empty;
    }

    public static string EscapeURL(string path)
    {
        return path;
    }

    /// <summary>
    /// True only for screens wider than 3:2. For example, 1920x1080 (1.78) gives true, while
    /// 1024x768 (1.33) and exactly 1.5 give false.
    /// </summary>
    public static bool IsEnableVR()
    {
        if (((float)Screen.width / Screen.height > 1.5f))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Adds the seconds to the Unix epoch converted to local time, so the result is a local time.
    /// Unparsable text returns DateTime.MinValue instead of throwing.
    /// </summary>
    public static DateTime UnixToDateTime(string Unix)
    {
        try
        {
            long unix = long.Parse(Unix);
            DateTime dt = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            return dt.AddSeconds(unix);
        }
        catch
        {
            return DateTime.MinValue;
        }
    }

    /// <summary>
    /// Inverse of UnixToDateTime. It expects a local time, and the cast drops fractional seconds.
    /// </summary>
    public static string DateTimeToUnix(DateTime datetime)
    {
        DateTime dt = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long timestamp = (long)(datetime - dt).TotalSeconds;
        return timestamp.ToString();
    }

    /// <summary>
    /// Gives the rect's width and height; the Bounds round trip drops z when converted back to
    /// Vector2.
    /// </summary>
    public static Vector2 GetRectSize(RectTransform RT)
    {
        return new Bounds(RT.rect.center, RT.rect.size).size;
    }

    /// <summary>
    /// Drops cached data so the loaders rebuild it on next use, and destroys the download
    /// controller's object. DownSceneController.Init must still exist when this is called.
    /// </summary>
    public static void ClearMemory()
    {
        //销毁下载场景模块
        UnityEngine.Object.Destroy(DownSceneController.Init.gameObject);
        //产品目录
        ProductMenuNodes = null;
        //产品内容
        Products = null;
        //立面图目录
        SceneTypeNodes = null;
        HXLayout = null;
        ChamferZFList = null;
        //封面图资废内容
        SceneClicks = null;
        //当前显示场景
        OpenSceneName = string.Empty;
        //当前预备隐藏场景
        HideSceneName = string.Empty;
        FloatingController.Hide();
    }

    /// <summary>
    /// Reads an id stored in DeviceId.txt. When the file is missing or empty, it writes
    /// SystemInfo.deviceUniqueIdentifier there, so the id first used on a device stays the same for
    /// every later call.
    /// </summary>
    public static string GetDeviceId()
    {
        string deviceid = string.Empty;
        string filepath = persistentDataPath + "/DeviceId.txt";
        if (File.Exists(filepath))
        {
            deviceid = File.ReadAllText(filepath);
        }
        if (deviceid == string.Empty)
        {
            deviceid = SystemInfo.deviceUniqueIdentifier;
            Debug.Log(deviceid);
            File.WriteAllText(filepath, deviceid);
        }
        return deviceid;
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame. DetachChildren makes childCount 0 at
    /// once, so the list can be refilled in the same frame. Unused assets are unloaded afterwards.
    /// </summary>
    public static void ClearList(RectTransform List)
    {
        for (int i = 0; i < List.childCount; i++)
        {
            UnityEngine.Object.Destroy(List.GetChild(i).gameObject);
        }
        List.DetachChildren();
        Resources.UnloadUnusedAssets();
    }
}
