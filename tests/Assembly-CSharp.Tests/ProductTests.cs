/*
 * Checks the product catalogue end to end against XML and pictures that the constructor writes.
 * These are six tiles 1001-1006 in series 611 and 612 and one accessory 2001 in menu 62, with
 * pictures in the brand folder and the server folder. Tests open the catalogue from the library
 * menu and click paths under "Product/", stepping 20 frames after a click so lists can load. Free
 * members (role 5) need the brand pictures copied into the user folder. The editor writes user
 * menus and products as XML there, and the tests read that XML back.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The product catalogue (Product) as the start adds it beside the scene library, on brand and user XML with pictures.
/// </summary>
public class ProductTests : LibraryTest
{
    /// <summary>
    /// Product 100i takes Names[i - 1]. When i % 3 == 2, that is for 1002 and 1005, the product is
    /// grey in both its colour attribute and its pictures.
    /// </summary>
    static readonly string[] Names = { "雅白", "雅灰", "雅米", "云白", "云灰", "云米" };
    static readonly Color32 White = new Color32(240, 240, 240, 255), Grey = new Color32(128, 128, 128, 255);
    static string UserDir { get { return DataPath + "/User/demo_user/3/Product"; } }

    public ProductTests()
    {
        // These statics are changed by the tests (the scene button sets ProductId, searches set
        // CameraImage, the user product dialog clears IsAllDefault), so each test starts from the
        // same state.
        EditProduct.IsAllDefault = true;
        LoadProduct.ProductId = string.Empty;
        Device.CameraImage = null;
        // Menus 61, 62 and User hang under 6, with series 611 and 612 under 61. C1 and C2 are the
        // colour filters, whose titles match the products' colour attribute.
        Write("Files/3/xml/products_menu.xml", "<note><xml tid='61' parentid='6' title='抛光砖' prodiy='0'/><xml tid='62' parentid='6' title='配件' prodiy='1'/>" +
            "<xml tid='611' parentid='61' title='雅白系列' prodiy='0'/><xml tid='612' parentid='61' title='云石系列' prodiy='0'/>" +
            "<xml tid='User' parentid='6' title='自定义产品' prodiy='0'/><xml tid='C1' parentid='Color' title='白色' color='RGBA(1,1,1,1)'/>" +
            "<xml tid='C2' parentid='Color' title='灰色' color='RGBA(0.5,0.5,0.5,1)'/></note>");
        string items = string.Empty;
        for (int i = 1; i <= 6; i++)
        {
            string id = "100" + i;
            // Products 1001-1003 go into series 611 and 1004-1006 into 612.
            items += "<xml cid='" + id + "' parentid='" + (i <= 3 ? "611" : "612") + "' title='" + Names[i - 1] + "' ptitle='抛光砖' src='" + id + ".jpg' bigthumb='" + id +
                "b.jpg' puthumb='" + id + ".jpg' color='" + (i % 3 == 2 ? "灰色" : "白色") + "' size='600*600'/>";
            Color32 c = i % 3 == 2 ? Grey : White;
            Picture(DataPath + "/Files/3/uploadfile/" + id + ".jpg", 32, 32, c);
            Picture(DataPath + "/Files/3/uploadfile/" + id + "b.jpg", 64, 64, c);
            // Each product picture is written in three places: the small and big brand pictures
            // and the server copy.
            Picture(ServerData + "/product/3/" + id + ".jpg", 32, 32, c);
        }
        // The accessory has one effect picture (48 wide) and one part (60 wide) with its own name
        // and size, so the widths tell which picture is being shown.
        items += "<xml cid='2001' parentid='62' title='古韵' ptitle='配件' src='1001.jpg' bigthumb='1001b.jpg' xiaoguo1='x.jpg' peijian1='j.jpg' pn1='腰线' ps1='300*80' size='600*600'/>";
        Picture(DataPath + "/Files/3/uploadfile/x.jpg", 48, 32, Grey);
        Picture(DataPath + "/Files/3/uploadfile/j.jpg", 60, 16, Grey);
        Write("Files/3/xml/products_content.xml", "<note>" + items + "</note>");
    }

    /// <summary>A free member's product pictures are in the user's folder (GlobalClass.GetProduct_Path).</summary>
    static void BrandPicturesForFreeMembers()
    {
        Directory.CreateDirectory(UserDir);
        // File.Copy without overwrite throws if the file already exists, so each test calls this
        // once.
        foreach (string f in Directory.GetFiles(DataPath + "/Files/3/uploadfile")) File.Copy(f, UserDir + "/" + Path.GetFileName(f));
    }

    static GameObject P(string path) { return Host.Find("Product/" + path); }

    static void ClickP(string path)
    {
        Host.Click(P(path));
        // The 20 steps give the catalogue time to rebuild its list after a click.
        Host.Step(20);
    }

    static void OpenCatalogue()
    {
        OpenLibrary();
        Host.Click(Host.Find("Menu/Product"));
        Host.Step(20);
    }

    static string[] Children(string path)
    {
        // Only active children count: the page keeps slots that are hidden when unused.
        return P(path).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
    }

    static string[] Listed() { return Children("ProductPanel/ProductPage/List"); }

    static string Text(string path) { return P(path).GetComponent<Text>().text; }

    static string[] Favourites()
    {
        var doc = new XmlDocument();
        doc.Load(UserDir + "/ProductCollection.xml");
        // Returns the favourite ids in file order.
        return doc.SelectNodes("note/xml").Cast<XmlElement>().Select(e => e.GetAttribute("id")).ToArray();
    }

    [Fact]
    public void BrowseShowsTheMenusUnder6TheirProductsInPagesOfFiveAndTheColourFilter()
    {
        OpenCatalogue();
        // Only menus whose parent is 6 are shown, and only series of the first menu appear in
        // navigation.
        Assert.Equal(new[] { "61", "62", "User" }, Children("ProductPanel/Menu/MenuList"));
        Assert.Equal(new[] { "611", "612" }, Children("ProductPanel/Menu/NavigationList"));
        Assert.Equal(new[] { "1001", "1002", "1003", "1004", "1005" }, Listed());
        Assert.Equal("雅灰", P("ProductPanel/ProductPage/List/1002/ProductName").GetComponent<Text>().text);
        ClickP("ProductPanel/ProductPage/NextBtn");
        Assert.Equal(new[] { "1006" }, Listed());
        // Next on the last page stays on that page.
        ClickP("ProductPanel/ProductPage/NextBtn");
        Assert.Equal(new[] { "1006" }, Listed());
        ClickP("ProductPanel/ProductPage/ProBtn");
        Assert.Equal(5, Listed().Length);
        ClickP("ProductPanel/Menu/NavigationList/612");
        Assert.Equal(new[] { "1004", "1005", "1006" }, Listed());
        ClickP("ProductPanel/ColorBtn");
        // C2 is grey, so series 612 narrows to 1005. Clicking C2 again drops the filter.
        ClickP("ProductPanel/ColorPanel/ColorList/C2");
        Assert.Equal(new[] { "1005" }, Listed());
        ClickP("ProductPanel/ColorPanel/ColorList/C2");
        Assert.Equal(new[] { "1004", "1005", "1006" }, Listed());
        // Clicking the selected series again clears it and returns to the whole first page.
        ClickP("ProductPanel/Menu/NavigationList/612");
        Assert.Equal(5, Listed().Length);
        ClickP("ProductPanel/Menu/MenuList/62");
        Assert.Equal(new[] { "2001" }, Listed());
        // Menu 62 has no series, so navigation is empty.
        Assert.Empty(Children("ProductPanel/Menu/NavigationList"));
    }

    [Fact]
    public void ThePageHoldsFiveProductsARowAndAsManyRowsAsTheScreenHasRoomFor()
    {
        Host.ScreenHeight = 1024;
        OpenCatalogue();
        // At a screen height of 1024 there is room for two rows of five, that is ten slots, and
        // six of them are used.
        Assert.Equal(10, P("ProductPanel/ProductPage/List").transform.childCount);
        Assert.Equal(6, Listed().Length);
    }

    [Fact]
    public void SearchFindsByNameByVoiceByPictureAndByTheQrCodeOfAProductLink()
    {
        OpenCatalogue();
        InputField box = P("ProductPanel/SelectInputField").GetComponent<InputField>();
        // A name search on "云" finds the three products whose names contain it.
        Host.Type(box, "云");
        Host.Step(20);
        Assert.Equal(new[] { "1004", "1005", "1006" }, Listed());
        Host.Type(box, "大理石");
        Host.Step(20);
        Assert.Equal("没有搜索到符合条件的产品！", Notice);

        // The spoken word is searched like a typed one, finding the two grey products.
        Device.Speech = "灰";
        ClickP("ProductPanel/ASRBtn");
        Assert.Equal(new[] { "1002", "1005" }, Listed());

        Device.CameraImage = DataPath + "/photo.jpg";
        // A near-white photo matches the four white products. They are sorted because the order of
        // matches is not fixed.
        Picture(Device.CameraImage, 120, 90, new Color32(250, 250, 250, 255));
        ClickP("ProductPanel/ImageSearchBtn");
        Host.StepUntil(() => !Host.Busy);
        Host.Step(20);
        Assert.Equal(new[] { "1001", "1003", "1004", "1006" }, Listed().OrderBy(s => s));
        Picture(Device.CameraImage, 120, 90, new Color32(20, 20, 200, 255));
        ClickP("ProductPanel/ImageSearchBtn");
        Host.StepUntil(() => !Host.Busy);
        Host.Step();
        Assert.Equal("没有搜索到符合条件的产品！", Message);

        // A product link read from the camera QR fills the search box with that product's name.
        CameraQr(GlobalClass.NetworkUrl + "/front/?a=product&id=1006&brandid=3");
        ClickP("ProductPanel/QRBtn");
        Assert.Equal("云米", box.text);
        Assert.Equal(new[] { "1006" }, Listed());
    }

    [Fact]
    public void DetailsShowTheProductItsEffectPicturesAndPartsAndTheBigPicture()
    {
        OpenCatalogue();
        ClickP("ProductPanel/Menu/MenuList/62");
        ClickP("ProductPanel/ProductPage/List/2001");
        Assert.False(P("ProductPanel").activeSelf);
        // The detail view shows the series title (ptitle), the product name and its size.
        Assert.Equal(new[] { "配件", "古韵", "600*600" }, new[] { "XilieName", "ProducnName", "ProductSize" }.Select(t => Text("ProductContent/ProductText/" + t)));
        // One button for the product, then one for each picture attribute present (xiaoguo1,
        // peijian1).
        Assert.Equal(new[] { "product", "xiaoguo1", "peijian1" }, Children("ProductContent/ButtonList/List"));
        // 64 is the big picture's width, and clicking xiaoguo1 shows the 48-wide effect picture
        // instead.
        Assert.Equal(64, P("ProductContent/Image").GetComponent<Image>().sprite.texture.width);
        Assert.Equal(GlobalClass.NetworkUrl + "/front/?a=product&id=2001&brandid=3", P("ProductContent/QrCodeImage").GetComponent<RawImage>().texture.name);
        ClickP("ProductContent/ButtonList/List/xiaoguo1");
        Assert.Equal(48, P("ProductContent/Image").GetComponent<Image>().sprite.texture.width);
        ClickP("ProductContent/ButtonList/List/peijian1");
        // A part button replaces the name and size with the part's pn1 and ps1.
        Assert.Equal("腰线", Text("ProductContent/ProductText/ProducnName"));
        Assert.Equal("300*80", Text("ProductContent/ProductText/ProductSize"));
        ClickP("ProductContent/Image");
        Assert.Equal("品名：腰线        类别：配件        尺寸：300*80        ", Host.Find("ShowProductCanvas/Message").GetComponent<Text>().text);
        // The big picture view shows the 60-wide part picture.
        Assert.Equal(60, Host.Find("ShowProductCanvas/ProductImage").GetComponent<Image>().sprite.texture.width);
        ClickP("ProductContent/BackBtn");
        Assert.True(P("ProductPanel").activeSelf);
        // Going back clears the detail texts.
        Assert.Equal(string.Empty, Text("ProductContent/ProductText/ProducnName"));
    }

    [Fact]
    public void FavouritesAreWrittenListedAndDroppedAndHiddenForFreeMembersAndLoginWay0()
    {
        OpenCatalogue();
        // Each Collection toggle writes or removes the product in ProductCollection.xml.
        ClickP("ProductPanel/ProductPage/List/1002/Collection");
        ClickP("ProductPanel/ProductPage/List/1005/Collection");
        Assert.Equal(new[] { "1002", "1005" }, Favourites());
        ClickP("ProductPanel/Collection");
        Assert.Equal(new[] { "1002", "1005" }, Listed());
        ClickP("ProductPanel/ProductPage/List/1002/Collection");
        Assert.Equal(new[] { "1005" }, Listed());
        Assert.Equal(new[] { "1005" }, Favourites());
        ClickP("ProductPanel/Collection");
        Assert.Equal(5, Listed().Length);

        OpenCatalogue();
        // A favourite stays marked when the catalogue is opened again.
        Assert.True(P("ProductPanel/ProductPage/List/1005/Collection").GetComponent<Toggle>().isOn);
        // With login way "0" the per-product toggles are hidden but the favourites list button
        // stays.
        UserDataHelper.Loginway = "0";
        OpenCatalogue();
        Assert.False(P("ProductPanel/ProductPage/List/1005/Collection").activeSelf);
        Assert.True(P("ProductPanel/Collection").activeSelf);
        UserDataHelper.Loginway = "1";
        // A free member sees neither the favourites nor the QR and print buttons.
        UserDataHelper.Role = "5";
        BrandPicturesForFreeMembers();
        OpenCatalogue();
        Assert.False(P("ProductPanel/ProductPage/List/1005/Collection").activeSelf);
        Assert.False(P("ProductPanel/Collection").activeSelf);
        Assert.False(P("ProductPanel/QRBtn").activeSelf);
        Assert.False(P("PrintListBtn").activeSelf);
    }

    [Fact]
    public void TheQrIsSavedWithItsCaptionSharedAndItsLabelPrinted()
    {
        OpenCatalogue();
        ClickP("ProductPanel/ProductPage/List/1003");
        string url = GlobalClass.NetworkUrl + "/front/?a=product&id=1003&brandid=3";
        ClickP("ProductContent/ShareBtn");
        // Sharing appends the link and the product picture path, separated by a tab.
        Assert.Equal(url + "\t" + DataPath + "/Files/3/uploadfile/1003.jpg\n", File.ReadAllText(DataPath + "/Share/share.txt"));
        ClickP("ProductContent/SaveQRBtn");
        var saved = new Texture2D(2, 2);
        // The QR image is saved as a 400 x 460 JPEG named after the product, and the view used to
        // draw it is gone afterwards.
        Assert.True(saved.LoadImage(File.ReadAllBytes(DataPath + "/DCIM/雅米.jpg")));
        Assert.Equal(new[] { 400, 460 }, new[] { saved.width, saved.height });
        Assert.Null(Host.Find("CreateImageView(Clone)"));
        ClickP("ProductContent/PrintBtn");
        // Printing appends a line of brand, name, size and link, separated by tabs.
        Assert.Equal("示例品牌\t雅米\t600*600\t" + url + "\n", File.ReadAllText(DataPath + "/User/demo_user/Print/PrintList.txt"));
    }

    [Fact]
    public void TryInASceneRemembersTheProductAndSwitchesToTheLibraryUnlessTheMenuIsNotForPaving()
    {
        OpenCatalogue();
        ClickP("ProductPanel/ProductPage/List/1004");
        ClickP("ProductContent/SceneBtn");
        // The product id is kept for the scene, and the library page is shown with the PeiZhuan
        // menu selected.
        Assert.Equal("1004", LoadProduct.ProductId);
        Assert.False(P("").activeSelf);
        Assert.True(Find("ScenePage").activeInHierarchy);
        Assert.True(Host.Find("Menu/PeiZhuan").GetComponent<Toggle>().isOn);

        Host.Click(Host.Find("Menu/Product"));
        Host.Step(20);
        ClickP("ProductContent/BackBtn");
        ClickP("ProductPanel/Menu/MenuList/62");
        ClickP("ProductPanel/ProductPage/List/2001");
        // Menu 62 has prodiy 1, and there the scene button is hidden.
        Assert.False(P("ProductContent/SceneBtn").activeSelf);
    }

    static void Type(string path, string text) { Host.Type(P("EditProductWindows/" + path).GetComponent<InputField>(), text); }

    static void ClickE(string path) { ClickP("EditProductWindows/" + path); }

    static XmlElement[] UserXml(string file)
    {
        var doc = new XmlDocument();
        doc.Load(UserDir + "/" + file);
        return doc.SelectNodes("note/xml").Cast<XmlElement>().ToArray();
    }

    static int[] Size(string file)
    {
        var tex = new Texture2D(2, 2);
        // The 2x2 texture is only a placeholder: LoadImage resizes it to the stored picture.
        tex.LoadImage(File.ReadAllBytes(UserDir + "/" + file));
        return new[] { tex.width, tex.height };
    }

    [Fact]
    public void AFreeMemberAddsRenamesAndDeletesCategoriesAndProductsFromPhotosAndTheCatalogueReloads()
    {
        UserDataHelper.Role = "5";
        // The user already has one category, U0.
        Write("User/demo_user/3/Product/products_menu.xml", "<note index='1'><xml tid='U0' title='我的瓷砖' parentid='User' prodiy='0' protype='public'/></note>");
        BrandPicturesForFreeMembers();
        OpenCatalogue();
        Host.Step(20);
        Assert.Equal("您是免费用户，请点击右上角《添加产品》按钮先来添加一款属于您自己的产品吧", Message);
        ClickP("EditProductBtn");
        Assert.Equal(new[] { "U0" }, Children("EditProductWindows/EditMenuPanel/Grid"));

        Type("EditMenuPanel/MenuName", "背景");
        // Menu type 1 stores the category's protype as beijingqiang.
        P("EditProductWindows/EditMenuPanel/MenuType").GetComponent<Dropdown>().value = 1;
        ClickE("EditMenuPanel/AddMenuBtn");
        // Typing into a category's name field renames it in the XML and in the left list.
        Type("EditMenuPanel/Grid/U1/Name", "我的背景墙");
        Assert.Equal(new[] { "U0:我的瓷砖:public", "U1:我的背景墙:beijingqiang" }, UserXml("products_menu.xml").Select(e => e.GetAttribute("tid") + ":" + e.GetAttribute("title") + ":" + e.GetAttribute("protype")));
        Assert.Equal("我的背景墙", P("EditProductWindows/Left/MenuList/U1/Text").GetComponent<Text>().text);

        // a 1200x900 photo with a dark tile in 300..900 x 150..750
        var photo = new Texture2D(1200, 900);
        // Pixel i lies at x = i % 1200 and y = i / 1200, so the dark area is 600 x 600.
        photo.SetPixels32(Enumerable.Range(0, 1200 * 900).Select(i => i % 1200 >= 300 && i % 1200 < 900 && i / 1200 >= 150 && i / 1200 < 750 ? new Color32(90, 60, 30, 255) : White).ToArray());
        Device.CameraImage = Write("photo.jpg", photo.EncodeToJPG(90));
        ClickE("Left/MenuList/U1");
        Assert.Equal("背景墙", Text("EditProductWindows/EditProductPanel/Type"));
        ClickE("EditProductPanel/ProductPanel/AddProductBtn");
        Assert.Equal("背景墙", P("EditProductWindows/EditProductPanel/CreatProductPanel/ProductType/Label").GetComponent<Text>().text);
        ClickE("EditProductPanel/CreatProductPanel/OpenImageBtn");
        ClickE("EditProductPanel/CreatProductPanel/CutBtn");
        string mask = "EditProductWindows/EditProductPanel/CreatProductPanel/CutPanel/Mask/Image/";
        Host.Drag(P(mask + "LeftBottom"), Vector2.zero, new Vector2(100, 50));
        Host.Drag(P(mask + "RightTop"), Vector2.zero, new Vector2(-100, -50));
        ClickE("EditProductPanel/CreatProductPanel/CutPanel/SaveBtn");
        // The cut keeps the 600 x 600 dark tile.
        Assert.Equal("尺寸：600x600", Text("EditProductWindows/EditProductPanel/CreatProductPanel/SizeText"));
        Type("EditProductPanel/CreatProductPanel/ProductName", "BJ-01");
        Type("EditProductPanel/CreatProductPanel/Width", "600");
        Type("EditProductPanel/CreatProductPanel/Height", "300");
        ClickE("EditProductPanel/CreatProductPanel/OkBtn");
        XmlElement added = UserXml("products_content.xml").Single();
        // The first user product gets cid 0, and its size attribute is built from the typed width
        // and height in millimetres.
        Assert.Equal("0:BJ-01:U1:我的背景墙:beijingqiang:600X300mm", string.Join(":", new[] { "cid", "title", "parentid", "ptitle", "protype", "size" }.Select(added.GetAttribute)));
        // The small picture is 336 wide and keeps the 600:300 ratio, giving 168. The thumbnail
        // takes the typed size, and the big picture keeps the cut size.
        Assert.Equal(new[] { 336, 168 }, Size(added.GetAttribute("src")));
        Assert.Equal(new[] { 600, 300 }, Size(added.GetAttribute("puthumb")));
        Assert.Equal(new[] { 600, 600 }, Size(added.GetAttribute("bigthumb")));
        Assert.Equal("BJ-01", Text("EditProductWindows/EditProductPanel/ProductPanel/Grid/0/Name"));

        // edit: the whole photo, straightened, shown big within 1024
        ClickE("EditProductPanel/ProductPanel/Grid/0/EditBtn");
        ClickE("EditProductPanel/CreatProductPanel/OpenImageBtn");
        ClickE("EditProductPanel/CreatProductPanel/TransBtn");
        string corners = "EditProductWindows/EditProductPanel/CreatProductPanel/TransPanel/Mask/Image/";
        Host.Drag(P(corners + "LeftTop"), Vector2.zero, new Vector2(50, 0));
        Host.Drag(P(corners + "RightTop"), Vector2.zero, new Vector2(-50, 0));
        Host.Step(2);
        ClickE("EditProductPanel/CreatProductPanel/TransPanel/SaveBtn");
        // Straightening the whole photo gives 1050 x 912.
        Assert.Equal("尺寸：1050x912", Text("EditProductWindows/EditProductPanel/CreatProductPanel/SizeText"));
        Type("EditProductPanel/CreatProductPanel/ProductName", "BJ-02");
        ClickE("EditProductPanel/CreatProductPanel/OkBtn");
        XmlElement edited = UserXml("products_content.xml").Single();
        Assert.Equal("BJ-02", edited.GetAttribute("title"));
        // The big picture is scaled to fit 1024: 912 × 1024 / 1050 ≈ 889.
        Assert.Equal(new[] { 1024, 889 }, Size(edited.GetAttribute("bigthumb")));
        // Saving the edit removes the old big picture.
        Assert.False(File.Exists(UserDir + "/" + added.GetAttribute("bigthumb")));

        ClickE("EditProductPanel/ProductPanel/Grid/0/DeleteBtn");
        Ok();
        Host.Step();
        Assert.Empty(UserXml("products_content.xml"));
        // Deleting the product removes its XML entry and every picture file ending in its
        // thumbnail name.
        Assert.Empty(Directory.GetFiles(UserDir, "*" + edited.GetAttribute("puthumb")));
        ClickE("Left/EditMenuToggle");
        // Deleting U0 leaves U1 in both the XML and the editor's list.
        ClickE("EditMenuPanel/Grid/U0/DeleteBtn");
        Ok();
        Host.Step();
        Assert.Equal(new[] { "U1" }, UserXml("products_menu.xml").Select(e => e.GetAttribute("tid")));
        Assert.Equal(new[] { "U1" }, Children("EditProductWindows/Left/MenuList"));

        ClickE("CloseBtn");
        Assert.False(P("EditProductWindows").activeSelf);
        ClickP("ProductPanel/Menu/MenuList/User");
        // After closing the editor, the catalogue's User menu shows the user's categories.
        Assert.Equal(new[] { "U1" }, Children("ProductPanel/Menu/NavigationList"));
    }

    [Fact]
    public void AProductWithoutAPictureIsRefusedAndNothingIsAdded()
    {
        UserDataHelper.Role = "5";
        Write("User/demo_user/3/Product/products_menu.xml", "<note index='1'><xml tid='U0' title='我的瓷砖' parentid='User' prodiy='0' protype='public'/></note>");
        BrandPicturesForFreeMembers();
        OpenCatalogue();
        ClickP("EditProductBtn");
        ClickE("Left/MenuList/U0");
        ClickE("EditProductPanel/ProductPanel/AddProductBtn");
        Type("EditProductPanel/CreatProductPanel/ProductName", "T-01");
        Type("EditProductPanel/CreatProductPanel/Width", "600");
        Type("EditProductPanel/CreatProductPanel/Height", "600");
        ClickE("EditProductPanel/CreatProductPanel/OkBtn");
        // Without a picture the product is refused, and nothing is written to
        // products_content.xml.
        Assert.Equal("请选择产品图片", Message);
        Assert.Empty(UserXml("products_content.xml"));
    }

    [Fact]
    public void TheEditorOfTheRoomCallsBackOnClosingAndRefusesPicturesTooSmallToCutOrStraighten()
    {
        bool closed = false;
        OpenCatalogue();
        // The callback passed to Show is run when the editor is closed.
        EditProductController.Show(() => { closed = true; GlobalClass.ResetProductContent(); }); // as the room's Types/User/Edit does
        Host.Step(2);
        Host.Type(Host.Find("EditProduct/EditMenuPanel/MenuName").GetComponent<InputField>(), "腰线");
        // Type 2 stores yaoxian, and a second category with the same name is refused.
        Host.Find("EditProduct/EditMenuPanel/MenuType").GetComponent<Dropdown>().value = 2;
        Host.Click(Host.Find("EditProduct/EditMenuPanel/AddMenuBtn"));
        Host.Click(Host.Find("EditProduct/EditMenuPanel/AddMenuBtn"));
        Assert.Equal("分类名称已经存在", Message);
        Assert.Equal("U0:腰线:yaoxian", string.Join(":", new[] { "tid", "title", "protype" }.Select(UserXml("products_menu.xml").Single().GetAttribute)));
        Assert.Equal("腰线", Host.Find("EditProduct/EditMenuPanel/Grid/U0/Type").GetComponent<Text>().text);

        Host.Click(Host.Find("EditProduct/Left/MenuList/U0"));
        Host.Click(Host.Find("EditProduct/EditProductPanel/ProductPanel/AddProductBtn"));
        // A 40 x 40 picture is too small for either cutting or straightening, and the straighten
        // panel is not opened.
        Picture(Device.CameraImage = DataPath + "/small.jpg", 40, 40, Grey);
        Host.Click(Host.Find("EditProduct/EditProductPanel/CreatProductPanel/OpenImageBtn"));
        Host.Click(Host.Find("EditProduct/EditProductPanel/CreatProductPanel/CutBtn"));
        Assert.Equal("图片尺寸不满足切割需求", Message);
        Host.Click(Host.Find("EditProduct/EditProductPanel/CreatProductPanel/TransBtn"));
        Assert.Equal("图片尺寸不满足变换需求", Message);
        Assert.False(Host.Find("EditProduct/EditProductPanel/CreatProductPanel/TransPanel").activeSelf);

        Host.Click(Host.Find("EditProduct/CloseBtn"));
        Host.Step();
        Assert.True(closed);
        // Closing the editor destroys it after the callback runs, and the reset content shows the
        // new category in the catalogue.
        Assert.Null(Host.Find("EditProduct"));
        ClickP("ProductPanel/Menu/MenuList/User");
        Assert.Equal(new[] { "U0" }, Children("ProductPanel/Menu/NavigationList"));
    }

    [Fact]
    public void UserProductSavesAGeneratedTextureInTheChosenCategory()
    {
        // The text describes the dialog object: its fields are bound to the window's name, size
        // and menu controls, and the window starts hidden.
        GameObject dialog = Spawn("UserProduct: UserProduct\n  UserProduct.Window = UserProduct/Window\n  UserProduct.ProductName = UserProduct/Window/Name\n" +
            "  UserProduct.Width = UserProduct/Window/Width\n  UserProduct.Height = UserProduct/Window/Height\n  UserProduct.MenuDropdown = UserProduct/Window/Menu\n" +
            "  Window: RectTransform\n    active = false\n    Name: InputField\n    Width: InputField\n    Height: InputField\n    Menu: Dropdown");
        var tex = new Texture2D(400, 200);
        UserProduct.Init.Show(tex);
        // With no user categories the dialog refuses to open.
        Assert.Equal("请先在编辑产品库中添加分类", Message);
        Write("User/demo_user/3/Product/products_menu.xml", "<note index='2'><xml tid='U0' title='地面' parentid='User' protype='public'/><xml tid='U1' title='腰线' parentid='User' protype='yaoxian'/></note>");
        UserProduct.Init.Show(tex);
        Assert.True(dialog.transform.Find("Window").gameObject.activeSelf);
        // The size fields are filled from the texture, here 200 for the height.
        Assert.Equal("200", dialog.transform.Find("Window/Height").GetComponent<InputField>().text);
        dialog.transform.Find("Window/Menu").GetComponent<Dropdown>().value = 1;
        dialog.transform.Find("Window/Name").GetComponent<InputField>().text = "YX-1";
        UserProduct.Init.Save();
        XmlElement saved = UserXml("products_content.xml").Single();
        // Dropdown entry 1 is U1, so the product takes its title and protype, and the size comes
        // from the 400 x 200 texture.
        Assert.Equal("0:YX-1:U1:腰线:yaoxian:400X200mm", string.Join(":", new[] { "cid", "title", "parentid", "ptitle", "protype", "size" }.Select(saved.GetAttribute)));
        // As in the editor, the small picture is 336 x 168, while the big picture keeps the
        // texture's size.
        Assert.Equal(new[] { 336, 168 }, Size(saved.GetAttribute("src")));
        Assert.Equal(new[] { 400, 200 }, Size(saved.GetAttribute("bigthumb")));
        Assert.False(dialog.transform.Find("Window").gameObject.activeSelf);
        // Saving clears IsAllDefault, which the constructor sets back for each test.
        Assert.False(EditProduct.IsAllDefault);
    }
}
