/*
 * Checks that GlobalClass builds one product catalogue from the brand's menu and content XML under
 * Files/3/xml, together with the user's own XML under User/demo_user/3/Product. It also checks the
 * URL helpers. The constructor writes the brand files before each test, and
 * SetProductMenuAndContent fills ProductMenuNodes and Products from them.
 */
using System.Linq;
using System.Xml;
using Xunit;

public class GlobalClassTests : EngineTest
{
    const string BrandMenu = "<note><menu tid='6' parentid='0' title='产品'/><menu tid='61' parentid='6' title='瓷砖'/></note>";
    /// <summary>
    /// Product 102 has no price or picture attributes; its Price comes back as "0".
    /// </summary>
    const string BrandContent = "<note>" +
        "<item cid='101' parentid='61' protype='0' title='雅白' ptitle='瓷砖' src='101.jpg' bigthumb='101b.jpg' puthumb='101p.jpg' color='白' price='88' size='600*600' " +
        "xiaoguo1='x1.jpg' xiaoguo2='x2.jpg' peijian1='p1.jpg' pn1='腰线' ps1='300*80'/>" +
        "<item cid='102' parentid='61' title='雅灰'/></note>";

    public GlobalClassTests()
    {
        Write("Files/3/xml/products_menu.xml", BrandMenu);
        Write("Files/3/xml/products_content.xml", BrandContent);
    }

    [Fact]
    public void TheCatalogueJoinsTheUsersProductsBeforeTheBrandsWithTheirPaths()
    {
        Write("User/demo_user/3/Product/products_menu.xml", "<note><menu tid='U1' parentid='6' title='我的'/><menu tid='U2' parentid='6' title='我的2'/></note>");
        Write("User/demo_user/3/Product/products_content.xml", "<note><item cid='U7' parentid='U1' title='自拍' src='U7.jpg'/></note>");

        GlobalClass.SetProductMenuAndContent();

        // User menus come first in file order, then the brand's, whatever their parent ids.
        Assert.Equal(new[] { "U1", "U2", "6", "61" }, GlobalClass.ProductMenuNodes.Cast<XmlNode>().Select(n => n.Attributes["tid"].Value));
        Assert.Equal(new[] { "U7", "101", "102" }, GlobalClass.Products.Keys);
        ProductData p = GlobalClass.Products["101"];
        string files = DataPath + "/Files/3/uploadfile/";
        // A brand product's paths point into Files/3/uploadfile, and a user product's picture
        // points into the user's Product folder.
        Assert.Equal(files + "101.jpg", p.MinPath);
        Assert.Equal(files + "101b.jpg", p.BigPath);
        Assert.Equal(new[] { files + "x1.jpg", files + "x2.jpg" }, p.Xiaoguo);
        Assert.Equal("腰线", p.Peijian.Single().Name);
        Assert.Equal("0", GlobalClass.Products["102"].Price);
        Assert.Equal(DataPath + "/User/demo_user/3/Product/U7.jpg", GlobalClass.Products["U7"].MinPath);
    }

    [Fact]
    public void AMissingOrEmptyUserFileLeavesTheBrandsCatalogue()
    {
        Write("User/demo_user/3/Product/products_content.xml", "<note></note>");
        GlobalClass.SetProductMenuAndContent();
        // With no user menu file and empty user content, only the brand's two menus and two
        // products remain.
        Assert.Equal(2, GlobalClass.ProductMenuNodes.Count);
        Assert.Equal(new[] { "101", "102" }, GlobalClass.Products.Keys);
    }

    [Fact]
    public void TheShippedUrlNamesTheServerStandIn()
    {
        // Clearing the private static _url makes NetworkUrl be read afresh, returning the default
        // port address.
        typeof(GlobalClass).GetField("_url", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        Assert.Equal("http://127.0.0.1:" + BrandServer.DefaultPort, GlobalClass.NetworkUrl);
        Assert.Equal(GlobalClass.NetworkUrl + "/front/?m=interface", GlobalClass.NetworkApi);
    }

    [Fact]
    public void TheUpdateLinkNamesTheUserLoggedInNow()
    {
        UserDataHelper.User_Name = "li";
        try
        {
            Assert.Equal(GlobalClass.NetworkUrl + "/front/?m=api&a=updatepermissions&username=li", GlobalClass.UpdateUrl);
        }
        finally
        {
            // EngineTest's constructor does not reset User_Name, so it is put back here for the
            // tests that follow.
            UserDataHelper.User_Name = "demo_user";
        }
    }

    [Fact]
    public void AUrlParameterIsFoundByItsWholeNameWithItsValueAsWritten()
    {
        // The name must match whole: "cid=9" is not taken for "id", and a parameter right after
        // '?' is found as well.
        Assert.Equal("U7", GlobalClass.GetUrlParameter("http://127.0.0.1/front/?m=interface&a=product&cid=9&id=U7", "id"));
        Assert.Equal("1002", GlobalClass.GetUrlParameter("http://127.0.0.1/front/?id=1002&a=product", "id"));
    }
}
