/*
 * Drives the room scene end to end. The constructor writes menu and product XML, with matching
 * pictures, into the data folder. Each test opens room 1, taps or drags products from the panel
 * onto surfaces, and asserts the material textures, tiling scales and saved plan files that
 * result. Texture names join the paving kind, its number and the product id with @. On each axis
 * the expected tiling scale is 1000 over the paving picture's side: 80 x 40 gives 12.5 by 25.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Paving in the room: the product panel, laying tiles, grout, reflection, cut, border lines, free pieces.</summary>
public class PavingTests : RoomTest
{
    const string Panel = "Canvas(Clone)/UI/ProductPanel/Product/";
    const string List = Panel + "ScrollView/Viewport/ProductList";
    /// <summary>
    /// Item writes the pictures of ids starting with U into this user folder and all others into
    /// Files/3/uploadfile.
    /// </summary>
    const string UserProducts = "User/demo_user/3/Product/";

    /// <summary>
    /// Builds two catalogues. In the shared one, 61 and 62 hang under 1109 and 71 under 1110, with
    /// 611 a sub-menu of 61. The user one is at version 3. U7 and U8 name udemo_user as their
    /// parent instead of a menu, and the combination tests reach them through that entry.
    /// </summary>
    public PavingTests()
    {
        Write("Files/3/xml/products_menu.xml", "<note><menu tid='61' parentid='1109' title='抛光砖' prodiy='0' protype='public'/>" +
            "<menu tid='611' parentid='61' title='雅白系列' prodiy='0' protype='public'/><menu tid='62' parentid='1109' title='腰线背景墙' prodiy='0' protype='0'/>" +
            "<menu tid='71' parentid='1110' title='现货' prodiy='0' protype='public'/></note>");
        Write("Files/3/xml/products_content.xml", "<note>" + Item("1001", "611", "public", "雅白", 80, 40) + Item("1004", "611", "public", "雅灰", 50, 50) +
            Item("1002", "62", "yaoxian", "花腰线", 60, 10) + Item("1003", "62", "beijingqiang", "山水背景墙", 30, 20) + Item("3001", "71", "public", "现货白", 60, 60) + "</note>");
        Write(UserProducts + "products_menu.xml", "<note><menu tid='U1' parentid='User' title='我的瓷砖' prodiy='0' protype='public'/></note>");
        Write(UserProducts + "products_content.xml", "<note version='3'>" + Item("U2", "U1", "public", "我的砖", 40, 40) +
            Item("U7", "udemo_user", "public", "云纹", 40, 40) + Item("U8", "udemo_user", "public", "云石", 40, 40) + "</note>");
    }

    /// <summary>A product line of products_content.xml and its pictures (the paving picture is w x h, 1 pixel a millimetre).</summary>
    static string Item(string id, string menu, string type, string name, int w, int h)
    {
        // The U prefix alone picks the folder, so user and shared pictures go to different places.
        string folder = DataPath + (id.StartsWith("U") ? "/" + UserProducts : "/Files/3/uploadfile/");
        // The 8 x 8 picture is the list thumbnail the panel test checks. The w x h picture is the
        // one tiling is measured from.
        Picture(folder + id + ".jpg", 8, 8);
        Picture(folder + id + "p.jpg", w, h);
        return "<item cid='" + id + "' parentid='" + menu + "' protype='" + type + "' title='" + name + "' src='" + id + ".jpg' puthumb='" + id + "p.jpg' bigthumb='" + id + "b.jpg'/>";
    }

    /// <summary>
    /// Lists only direct children, in hierarchy order, so the assertions also check the order of
    /// the list.
    /// </summary>
    static string[] Names(string path) { return Room(path).transform.Cast<Transform>().Select(t => t.name).ToArray(); }

    static void Choose(string id) { Tap(List + "/" + id); }

    /// <summary>
    /// In Unity, reading material gives the renderer its own instance, which is what the paving
    /// code changes.
    /// </summary>
    static Material Mat(string surface) { return Room(surface).GetComponent<MeshRenderer>().material; }

    /// <summary>
    /// Settles after opening so the panel is filled before any test reads it.
    /// </summary>
    static void OpenPavingRoom()
    {
        OpenRoom("1");
        Settle();
    }

    [Fact]
    public void ThePanelListsTheSeriesSpotAndUserMenusTheirProductsAndSearches()
    {
        OpenPavingRoom();
        // The series list holds the two menus under 1109. Menu 71 belongs to 1110 and appears only
        // under Spot.
        Assert.Equal(new[] { "61", "62" }, Names(Panel + "XiLie1/ScrollView/Viewport/XiLie1List"));
        // Before any choice, the list shows the products of 611, the sub-menu of the first series.
        Assert.Equal(new[] { "1001", "1004" }, Names(List));
        Tap(Panel + "XiLie1/ScrollView/Viewport/XiLie1List/62");
        // Menu 62 has no sub-menu, so tapping it lists its products at once. Tapping 61 instead
        // opens the second level, titled with 61's name.
        Assert.Equal(new[] { "1002", "1003" }, Names(List));
        Assert.Equal("花腰线", Room(List + "/1002/MainPanel/ProductName").GetComponent<Text>().text);
        Assert.Equal(8, Room(List + "/1002/ProductImage").GetComponent<Image>().sprite.texture.width);
        Tap(Panel + "XiLie1/ScrollView/Viewport/XiLie1List/61");
        Assert.True(Room(Panel + "XiLie2").activeSelf);
        Assert.Equal("抛光砖", Room(Panel + "XiLie2/Back/Text").GetComponent<Text>().text);
        Tap(Panel + "XiLie2/ScrollView/Viewport/XiLie2List/611");
        Assert.Equal(new[] { "1001", "1004" }, Names(List));

        Tap(Panel + "Types/Spot");
        Assert.Equal(new[] { "71" }, Names(Panel + "XiLie1/ScrollView/Viewport/XiLie1List"));
        Assert.Equal(new[] { "3001" }, Names(List));
        Tap(Panel + "Types/User");
        // The user type puts an Edit entry before the user's own menus.
        Assert.Equal(new[] { "Edit", "U1" }, Names(Panel + "XiLie1/ScrollView/Viewport/XiLie1List"));
        Assert.Equal(new[] { "U2" }, Names(List));

        // Search matches title text across menus, so 雅 finds 雅白 and 雅灰.
        Host.Type(Room(Panel + "SearchInput").GetComponent<InputField>(), "雅");
        Settle();
        Assert.Equal(new[] { "1001", "1004" }, Names(List));
        // Speech feeds the same search. 云 finds U7 and U8 even though neither hangs under a menu.
        Device.Speech = "云";
        Tap(Panel + "ASR");
        Assert.Equal(new[] { "U7", "U8" }, Names(List));
        // With a server picture for 3001 and a camera photo in place, image search is expected to
        // list 3001 alone.
        Picture(ServerData + "/product/3/3001.jpg", 8, 8);
        Picture(Device.CameraImage = DataPath + "/photo.jpg", 8, 8);
        Tap(Panel + "ImageSearch");
        Assert.Equal(new[] { "3001" }, Names(List));

        // Opening and closing the edit window leaves the user menu list as it was.
        Tap(Panel + "XiLie1/ScrollView/Viewport/XiLie1List/Edit");
        Tap("EditProduct/CloseBtn");
        Assert.Null(Host.Find("EditProduct"));
        Assert.Equal(new[] { "Edit", "U1" }, Names(Panel + "XiLie1/ScrollView/Viewport/XiLie1List"));
    }

    [Fact]
    public void SavedCombinationsAndCornerBorderPicturesAreListedAppliedAndDeleted()
    {
        // Saved pictures are named combination@product. hp01@1001 is 40 x 30 pixels.
        Picture(DataPath + "/User/demo_user/3/ZDYHP/hp01@1001.jpg", 40, 30);
        Picture(DataPath + "/User/demo_user/3/ZJBDX/zj01@1001.jpg", 20, 20);
        OpenPavingRoom();
        Tap(Panel + "Types/Combination");
        Assert.Equal(new[] { "udemo_user", "ZDYHP", "ZJBDX" }, Names(Panel + "XiLie1/ScrollView/Viewport/XiLie1List"));
        Tap(Panel + "XiLie1/ScrollView/Viewport/XiLie1List/ZDYHP");
        Choose("hp01@1001.jpg");
        // Choosing a combination records its file name, without .jpg, behind the 组合铺贴 prefix.
        Assert.Equal("组合铺贴@hp01@1001", TextureController.UserTexture.SelectTextureName);
        Touch("S001/Floor");
        // Laying it wraps that name in the regular paving name. Since 1000/12.5 = 80 and
        // 1000/(1000/60) = 60, the 40 x 30 picture is tiled as 80 by 60.
        Assert.Equal("常规铺贴@cg01@组合铺贴@hp01@1001", Mat("S001/Floor").mainTexture.name);
        Assert.Equal(new Vector2(12.5f, 1000f / 60), Mat("S001/Floor").mainTextureScale);
        // Delete removes both the list entry and the file on disk.
        Tap(List + "/hp01@1001.jpg/DeleteBtn");
        Assert.Empty(Names(List));
        Assert.False(File.Exists(DataPath + "/User/demo_user/3/ZDYHP/hp01@1001.jpg"));

        Tap(Panel + "XiLie1/ScrollView/Viewport/XiLie1List/ZJBDX");
        Choose("zj01@1001.jpg");
        // For corner border pictures the test checks the name of SelectTexture itself rather than
        // SelectTextureName.
        Assert.Equal("组合铺贴@zj01@1001", TextureController.UserTexture.SelectTexture.name);
        Tap(List + "/zj01@1001.jpg/DeleteBtn");
        Assert.Empty(Names(List));
        Assert.False(File.Exists(DataPath + "/User/demo_user/3/ZJBDX/zj01@1001.jpg"));
    }

    [Fact]
    public void AUserProductIsDeletedThroughTheServerAndARefusalIsShown()
    {
        // The server copy is at version 3, the same as the local file, so this delete is accepted.
        WriteServer("users/demo_user/products_content.xml", "<note version='3'><item cid='U7'/><item cid='U8'/></note>");
        OpenPavingRoom();
        Tap(Panel + "Types/Combination");
        Tap(Panel + "XiLie1/ScrollView/Viewport/XiLie1List/udemo_user");
        Assert.Equal(new[] { "U7", "U8" }, Names(List));
        // Typing 云纹 narrows the list to U7 before the long press.
        Host.Type(Room(Panel + "SearchInput").GetComponent<InputField>(), "云纹");
        Settle();
        LongPress(List + "/U7");
        // The confirmation names the product by its title.
        Assert.Equal("您确定要删除该产品云纹吗", Message);
        Ok();
        Settle();
        Assert.Empty(Names(List));
        string local = File.ReadAllText(DataPath + "/" + UserProducts + "products_content.xml");
        // Both local and server copies go from version 3 to 4 and lose U7. Its two pictures and
        // its GlobalClass.Products entry go as well.
        Assert.Contains("version=\"4\"", local);
        Assert.DoesNotContain("U7", local);
        Assert.False(File.Exists(DataPath + "/" + UserProducts + "U7.jpg"));
        Assert.False(File.Exists(DataPath + "/" + UserProducts + "U7p.jpg"));
        Assert.False(GlobalClass.Products.ContainsKey("U7"));
        string server = File.ReadAllText(ServerData + "/users/demo_user/products_content.xml");
        Assert.Contains("version=\"4\"", server);
        Assert.DoesNotContain("U7", server);

        // The server is now at 5 while the local file is at 4. The delete of U8 is refused with a
        // message, and U8 stays in the file and in the list.
        WriteServer("users/demo_user/products_content.xml", "<note version='5'><item cid='U8'/></note>");
        Host.Type(Room(Panel + "SearchInput").GetComponent<InputField>(), "云石");
        Settle();
        LongPress(List + "/U8");
        Ok();
        Settle();
        Assert.Equal("产品库已在其他设备上修改，请先同步产品库", Message);
        Assert.Contains("U8", File.ReadAllText(DataPath + "/" + UserProducts + "products_content.xml"));
        Assert.Equal(new[] { "U8" }, Names(List));
    }

    /// <summary>
    /// Holds the press for 40 steps before releasing, so it is handled as a long press and not a
    /// tap.
    /// </summary>
    static void LongPress(string path)
    {
        Host.Press(Room(path));
        Host.Step(40);
        Host.Release(Room(path));
    }

    [Fact]
    public void AClickOrADragLaysTheProductNamedAndTiledByItsSizeOnTheSurfaceOrItsGroup()
    {
        OpenPavingRoom();
        Choose("1001");
        // Choosing 1001 prepares the regular paving texture before any surface is touched.
        Assert.Equal("常规铺贴@cg01@1001", ConventionController.UserConvention.ConventionTexture.name);
        Touch("S001/Floor");
        Assert.Equal("常规铺贴@cg01@1001", Mat("S001/Floor").mainTexture.name);
        Assert.Equal(new Vector2(12.5f, 25f), Mat("S001/Floor").mainTextureScale);
        // Touching WallA paints WallB too, because the walls act as one group until BreakUp is
        // clicked.
        Touch("S001/WallA");
        Assert.Equal("常规铺贴@cg01@1001", Mat("S001/WallB").mainTexture.name);

        Host.Click(Room(Buttons + "BreakUp"));
        Choose("1004");
        Touch("S001/WallA");
        Assert.Equal("常规铺贴@cg01@1004", Mat("S001/WallA").mainTexture.name);
        // 1004 is 50 x 50, so both axes get 1000/50 = 20. WallB keeps 1001 after the break-up.
        Assert.Equal(new Vector2(20f, 20f), Mat("S001/WallA").mainTextureScale);
        Assert.Equal("常规铺贴@cg01@1001", Mat("S001/WallB").mainTexture.name);

        // A drag of 1001 ending over WallB is checked only for leaving 1001 selected.
        Host.SetPointerTarget(Room("S001/WallB"), Vector3.zero, Vector3.back);
        Host.Drag(Room(List + "/1001"), new Vector2(100, 300), new Vector2(500, 320));
        Settle();
        Assert.Equal("1001", TextureController.UserTexture.SelectTexture.name);
        Host.SetPointerTarget(Room("S001/Floor"), Vector3.zero, Vector3.up);
        Host.Drag(Room(List + "/1004"), new Vector2(100, 300), new Vector2(500, 320));
        Settle();
        // Dropping 1004 on the floor lays it, keeps the material white and leaves no drag icon
        // behind.
        Assert.Equal("常规铺贴@cg01@1004", Mat("S001/Floor").mainTexture.name);
        Assert.Equal(Color.white, Mat("S001/Floor").color);
        Assert.Null(Host.Find("Canvas(Clone)/icon"));
        // With no surface under the pointer, the drop changes nothing on the floor.
        Host.SetPointerTarget(null, Vector3.zero, Vector3.up);
        Host.Drag(Room(List + "/1001"), new Vector2(100, 300), new Vector2(500, 320));
        Settle();
        Assert.Equal("常规铺贴@cg01@1004", Mat("S001/Floor").mainTexture.name);
    }

    [Fact]
    public void WaistLinesAndBackgroundWallsGoOnlyOnTheirSurfacesAndTilesOnBackgroundWallsByItsSize()
    {
        OpenPavingRoom();
        // The tags decide which surfaces accept waist lines and background walls. The untagged
        // floor accepts neither.
        Room("S001/WallA").tag = "yaoxian";
        Room("S001/WallB").tag = "beijingqiang";
        Tap(Panel + "XiLie1/ScrollView/Viewport/XiLie1List/62");
        Choose("1002");
        Touch("S001/Floor");
        // Placing a waist line on the floor is refused with a notice, and no texture is laid.
        Assert.Equal("当前产品不可用于所选位置", Notice);
        Assert.Null(Mat("S001/Floor").mainTexture);
        Touch("S001/WallA");
        // Waist line names leave the number between the @ signs empty. The 60 x 10 picture repeats
        // 1000/60 times along the wall and once across it, and the wall's height scale becomes
        // 0.1.
        Assert.Equal("腰线@@1002", Mat("S001/WallA").mainTexture.name);
        Assert.Equal(new Vector2(1000f / 60, 1), Mat("S001/WallA").mainTextureScale);
        Assert.Equal(0.1f, Room("S001/WallA").transform.localScale.y, 4);

        Choose("1003");
        // Touching WallA with a background wall keeps WallA's waist line and puts 1003 on WallB,
        // the surface tagged for it.
        Touch("S001/WallA");
        Assert.Equal("腰线@@1002", Mat("S001/WallA").mainTexture.name);
        Assert.Equal("背景墙@@1003", Mat("S001/WallB").mainTexture.name);
        Touch("S001/WallB");
        Assert.Equal("背景墙@@1003", Mat("S001/WallB").mainTexture.name);
        // A background wall covers its surface once, at scale 1 by 1.
        Assert.Equal(Vector2.one, Mat("S001/WallB").mainTextureScale);

        Tap(Panel + "XiLie1/ScrollView/Viewport/XiLie1List/61");
        Tap(Panel + "XiLie2/ScrollView/Viewport/XiLie2List/611");
        Choose("1001");
        Touch("S001/WallB");
        Assert.Equal("常规铺贴@cg01@1001", Mat("S001/WallB").mainTexture.name);
        // A regular tile on the background wall gets 50 by 70, not the floor's 12.5 by 25. Tiling
        // there therefore depends on the surface and not only on the picture.
        Assert.Equal(50f, Mat("S001/WallB").mainTextureScale.x, 3);
        Assert.Equal(70f, Mat("S001/WallB").mainTextureScale.y, 3);
    }

    [Fact]
    public void TheTextureMovesAndRotatesAndTheLastPavingIsUndoneAndRedone()
    {
        OpenPavingRoom();
        Choose("1001");
        Touch("S001/Floor");
        Choose("1004");
        Touch("S001/Floor");
        // Chexiao undoes the last paving and restores 1001 with its scale. Huanyuan then becomes
        // clickable, and clicking it brings 1004 back.
        Host.Click(Room(Buttons + "Chexiao"));
        Assert.Equal("常规铺贴@cg01@1001", Mat("S001/Floor").mainTexture.name);
        Assert.Equal(new Vector2(12.5f, 25f), Mat("S001/Floor").mainTextureScale);
        Assert.True(Room(Buttons + "Huanyuan").GetComponent<Button>().interactable);
        Host.Click(Room(Buttons + "Huanyuan"));
        Assert.Equal("常规铺贴@cg01@1004", Mat("S001/Floor").mainTexture.name);

        // In move mode the pointer is pressed, moved 0.5 along x and released. This shifts the
        // floor's offset by 10 on x and keeps the texture.
        Host.Click(Room(Buttons + "MoveButton"));
        Host.SetPointerTarget(Room("S001/Floor"), new Vector3(0.1f, 0, 0), Vector3.up);
        Host.PointerDown();
        Host.Step(2);
        Host.SetPointerTarget(Room("S001/Floor"), new Vector3(0.6f, 0, 0), Vector3.up);
        Host.Step();
        Host.PointerUp();
        Host.Step();
        Assert.Equal(new Vector2(10f, 0), Mat("S001/Floor").mainTextureOffset);
        Assert.Equal("常规铺贴@cg01@1004", Mat("S001/Floor").mainTexture.name);

        // Each touch in rotate mode adds π/4: 0.7854 after one touch, 1.571 after two.
        Host.Click(Room(Buttons + "RotateButton"));
        Touch("S001/Floor");
        Assert.Equal(0.7854f, Mat("S001/Floor").GetFloat("_Angle"));
        Touch("S001/Floor");
        Assert.Equal(1.571f, Mat("S001/Floor").GetFloat("_Angle"));
    }

    [Fact]
    public void AfterTilingADragMovesThePlanesTextureByTheTilesItShows()
    {
        // A bare 2 x 2 plane with a 4 x 4 texture, built without the room.
        GameObject plane = Spawn("texture t = 4x4\nPlane: MeshFilter, MeshRenderer, PlaneUVOperation\n  MeshFilter.mesh = plane 2x2\n  MeshRenderer.sharedMaterials = [M:t]\n");
        var uv = plane.GetComponent<PlaneUVOperation>();
        // After Tiling(4) the plane shows 4 tiles a side. A drag of 0.5 is a quarter of the
        // plane's 2 units, so the offset moves a quarter of 4 tiles, that is 1.
        uv.Tiling(4);
        // The drag handlers are called directly. pointerEnter names the plane, and the current
        // raycast supplies the new world position.
        var drag = new UnityEngine.EventSystems.PointerEventData(null) { pointerEnter = plane };
        ((UnityEngine.EventSystems.IBeginDragHandler)uv).OnBeginDrag(drag);
        drag.pointerCurrentRaycast = new UnityEngine.EventSystems.RaycastResult { worldPosition = new Vector3(0.5f, 0, 0) };
        ((UnityEngine.EventSystems.IDragHandler)uv).OnDrag(drag);
        Assert.Equal(new Vector2(1, 0), plane.GetComponent<MeshRenderer>().material.mainTextureOffset);
    }

    [Fact]
    public void GroutWidthColourAndChamferAreAppliedToTheChosenSurfaceAndKeptThere()
    {
        // One chamfer c1 is written, and the cached chamfer list is set to null before the room
        // opens, so the window lists this file's entry.
        Write("Files/3/xml/zf.xml", "<note><xml id='c1' title='圆边' src='c1' bigimage='c1.jpg'/></note>");
        GlobalClass.ChamferZFList = null;
        OpenPavingRoom();
        Host.Click(Room(Bottom + "ZFButton"));
        Host.Step(20);
        Host.Click(Room("Canvas(Clone)/UI/ZFWindows/Apply"));
        // Apply before any surface has been touched only shows a notice.
        Assert.Equal("请先点击要设置砖缝的位置", Notice);
        Choose("1001");
        Touch("S001/Floor");
        // Width 3, colour index 2 and chamfer c1 are stored under the surface name and set on the
        // material. _ZhuanFeng carries the same 12.5 by 25 as the tiling.
        Room("Canvas(Clone)/UI/ZFWindows/WidthSlider").GetComponent<Slider>().value = 3;
        Host.Click(Room("Canvas(Clone)/UI/ZFWindows/Colors/2"));
        Host.Click(Room("Canvas(Clone)/UI/ZFWindows/ChamferList/c1"));
        Host.Click(Room("Canvas(Clone)/UI/ZFWindows/Apply"));
        Assert.Equal(new ZhuanFeng(3, 2, "c1"), ModeStaticClass.ModeClass.HaveZhuanFeng["Floor"]);
        Assert.Equal(3, Mat("S001/Floor").GetFloat("_ZFWidth"));
        Assert.Equal(ZFController.Init.ZhuanfengColor[2], Mat("S001/Floor").GetColor("_ZFColor"));
        Assert.Equal(1, Mat("S001/Floor").GetFloat("_OpenZF"));
        Assert.Equal(new Vector4(12.5f, 25f), Mat("S001/Floor").GetVector("_ZhuanFeng"));

        // The slider now reads 1, but Apply is not clicked again. Repaving with 1004 keeps the
        // floor at width 3 and moves _ZhuanFeng to 20 by 20. WallA, never given grout, has width 0
        // and no entry.
        Room("Canvas(Clone)/UI/ZFWindows/WidthSlider").GetComponent<Slider>().value = 1;
        Choose("1004");
        Touch("S001/Floor");
        Touch("S001/WallA");
        Assert.Equal(3, Mat("S001/Floor").GetFloat("_ZFWidth"));
        Assert.Equal(new Vector4(20f, 20f), Mat("S001/Floor").GetVector("_ZhuanFeng"));
        Assert.Equal(0, Mat("S001/WallA").GetFloat("_ZFWidth"));
        Assert.False(ModeStaticClass.ModeClass.HaveZhuanFeng.Contains("WallA"));
    }

    [Fact]
    public void ReflectionAndShadowChangeTheSceneAndAreSavedInThePlan()
    {
        OpenPavingRoom();
        // The floor and wall slider values become the alpha of the two reflection images, and
        // Shadow hides the shadow object. All three are saved in plan.xml as one reject entry.
        Host.Click(Room(Bottom + "RejectButton"));
        Host.Step(20);
        Room("Canvas(Clone)/UI/RejectWindows/FloorSlider").GetComponent<Slider>().value = 0.8f;
        Room("Canvas(Clone)/UI/RejectWindows/WallSlider").GetComponent<Slider>().value = 0.6f;
        Host.Click(Room("Canvas(Clone)/UI/RejectWindows/Shadow"));
        Assert.Equal(new Color(1, 1, 1, 0.8f), Room("S001/SceneCanvas/Reflection").GetComponent<RawImage>().color);
        Assert.Equal(new Color(1, 1, 1, 0.6f), Room("S001/SceneCanvas/WallReflection").GetComponent<RawImage>().color);
        Assert.False(Room("S001/SceneCanvas/Shadow").activeSelf);
        Assert.Contains("<xml type='reject' floorReflection='0.8' wallReflection='0.6' isEnableShadow='False' />", File.ReadAllText(SavePlan() + "/plan.xml"));
    }

    /// <summary>Makes the plan's XML files in a folder and returns the folder.</summary>
    static string SavePlan()
    {
        // CreatPlanXml writes into this folder, so it is created first.
        string dir = Path.Combine(DataPath, "plan");
        Directory.CreateDirectory(dir);
        PlanController.UserPlan.CreatPlanXml(dir);
        return dir;
    }

    [Fact]
    public void TheCutWindowCutsTheSelectedTileAndLaysItOnTheFloorOrLeavesIt()
    {
        OpenPavingRoom();
        Choose("1001");
        Host.Click(Room(Bottom + "CutButton"));
        Host.Step(20);
        // The cut window shows the selected texture object itself, not a copy.
        Assert.Same(TextureController.UserTexture.SelectTexture, Room("Canvas(Clone)/UI/CutWindows/ProductImage").GetComponent<RawImage>().texture);
        InputField width = Room("Canvas(Clone)/UI/CutWindows/WidthInput").GetComponent<InputField>();
        InputField height = Room("Canvas(Clone)/UI/CutWindows/HeightInput").GetComponent<InputField>();
        // Width starts at the product's 80, and a typed height of 99 is capped at its 40.
        Assert.Equal("80", width.text);
        Host.Type(height, "99");
        Assert.Equal("40", height.text);
        Host.Type(width, "30");
        // Cancel lays nothing and leaves cut mode off.
        Host.Click(Room("Canvas(Clone)/UI/CutWindows/Cancel"));
        Host.Step(20);
        Assert.Null(Mat("S001/Floor").mainTexture);
        Assert.False(CutController.UserCut.IsCut);
        Assert.False(Room("Canvas(Clone)/UI/CutWindows").activeSelf);

        Host.Click(Room(Bottom + "CutButton"));
        Host.Step(20);
        Host.Type(width, "30");
        Host.Type(height, "20");
        // Applying 30 x 20 lays a 30-pixel-wide cut texture on the floor only, its name ending in
        // @. Its scale is 1000/30 by 1000/20 = 50.
        Host.Click(Room("Canvas(Clone)/UI/CutWindows/Apply"));
        Host.Step(20);
        Assert.Equal("常规铺贴@cg01@1001@", Mat("S001/Floor").mainTexture.name);
        Assert.Equal(30, Mat("S001/Floor").mainTexture.width);
        Assert.Equal(new Vector2(1000f / 30, 50f), Mat("S001/Floor").mainTextureScale);
        Assert.Null(Mat("S001/WallA").mainTexture);
        Assert.False(CutController.UserCut.IsCut);
    }

    [Fact]
    public void ABorderLineIsMadeWithAProductListedRepavedAndGivenToThePlan()
    {
        OpenPavingRoom();
        Choose("1001");
        Host.Click(Room(Buttons + "Bodaxian"));
        // Creat adds Bodaxian0 under the floor, tagged bodaxian. It has a 4 x 4 mesh carrying the
        // chosen product at 1001's scale of 12.5 by 25.
        Host.Click(Room("Canvas(Clone)/UI/BodaxianWindows/Creat"));
        GameObject line = Room("S001/Floor/Bodaxian0");
        Assert.Equal("bodaxian", line.tag);
        Assert.Equal(new Vector3(4, 0, 4), line.GetComponent<MeshFilter>().mesh.bounds.size);
        Assert.Equal(new Vector3(-1.96f, 0, -1.96f), line.GetComponent<MeshFilter>().mesh.vertices[7]);
        Assert.Equal("1001", line.GetComponent<MeshRenderer>().material.mainTexture.name);
        Assert.Equal(new Vector2(12.5f, 25f), line.GetComponent<MeshRenderer>().material.mainTextureScale);
        // The list label joins the line's name and the product title.
        Assert.Equal("Bodaxian0 雅白", Room("Canvas(Clone)/UI/BodaxianWindows/List/Bodaxian0/Label").GetComponent<Text>().text);

        Choose("1004");
        // Touching the line repaves it with 1004 and relabels it, while the floor itself stays
        // untextured.
        Touch("S001/Floor/Bodaxian0");
        Assert.Equal("1004", BodaxianController.Init.BodaxianList.Single().LineTexture.name);
        Assert.Null(Mat("S001/Floor").mainTexture);
        Assert.Equal("Bodaxian0 雅灰", Room("Canvas(Clone)/UI/BodaxianWindows/List/Bodaxian0/Label").GetComponent<Text>().text);
        // The saved plan records the line in plan.xml and its paving in paving.xml, and stores its
        // picture as bodaxian0.jpg.
        string plan = SavePlan();
        Assert.Contains("<xml type='bodaxian' texturename='bodaxian0.jpg' productname='1004' name='Bodaxian0' />", File.ReadAllText(plan + "/plan.xml"));
        Assert.Contains("<xml objectname='Bodaxian0' pavingname='常规铺贴' pavingnum='cg01' productnames='1004' />", File.ReadAllText(plan + "/paving.xml"));
        Assert.True(File.Exists(plan + "/bodaxian0.jpg"));
    }

    [Fact]
    public void AFreePieceIsDraggedOutAndItsPanelSetsSizesGroutLocksAndDeletesIt()
    {
        OpenPavingRoom();
        // After ChangeModel, a drop creates the free piece Product0 at the pointer's hit point
        // instead of paving WallA.
        Host.Click(Room(Buttons + "ChangeModel"));
        Host.SetPointerTarget(Room("S001/WallA"), new Vector3(0.5f, 1.2f, 2), Vector3.back);
        Host.Drag(Room(List + "/1001"), new Vector2(100, 300), new Vector2(500, 320));
        Settle();
        GameObject piece = Room("S001/Product0");
        Assert.Equal(new Vector3(0.5f, 1.2f, 2), piece.transform.position);
        // A scale of 0.08 by 0.04 is the 80 x 40 picture in metres. Index counts the pieces made,
        // and the tile starts with a grout width of 2.
        Assert.Equal(new Vector3(0.08f, 1, 0.04f), piece.transform.localScale);
        Assert.Equal(1, TextureController.UserTexture.Index);
        Material tile = Mat("S001/Product0/Zhuan");
        Assert.Equal(2, tile.GetFloat("_ZFWidth"));
        Assert.Null(Mat("S001/WallA").mainTexture);

        // Two touches on the piece open its settings panel.
        Touch("S001/Product0/Zhuan", piece.transform.position);
        Touch("S001/Product0/Zhuan", piece.transform.position);
        Host.Step(20);
        const string Set = "Canvas(Clone)/UI/SetCreatWindows/ProductSet/";
        Assert.True(Room("Canvas(Clone)/UI/SetCreatWindows").activeSelf);
        Assert.Equal("0.08", Room(Set + "WidthInputField").GetComponent<InputField>().text);
        // The typed width 0.5 and the slider's 0.3 go straight into x and z of the scale.
        Host.Type(Room(Set + "WidthInputField").GetComponent<InputField>(), "0.5");
        Room(Set + "HeightSlider").GetComponent<Slider>().value = 0.3f;
        Assert.Equal(new Vector3(0.5f, 1, 0.3f), piece.transform.localScale);
        // Turning grout off sets _OpenZF to 0 and changes the width to about 0.473.
        Host.Click(Room(Set + "IsZhuanFeng"));
        Assert.Equal(0, tile.GetFloat("_OpenZF"));
        Assert.Equal(0.473f, piece.transform.localScale.x, 2);
        // Lock UV sets tiling to 1, Lock position sets the flag on DragMode.ModeBase, and
        // ResetWidth puts 0.08 back in the field.
        Host.Click(Room(Set + "IsLockUV"));
        Assert.Equal(Vector2.one, tile.mainTextureScale);
        Host.Click(Room(Set + "IsLockPosition"));
        Assert.True(DragMode.ModeBase.IsLockPosition);
        Host.Click(Room(Set + "ResetWidth"));
        Assert.Equal("0.08", Room(Set + "WidthInputField").GetComponent<InputField>().text);

        // Delete asks for confirmation first, and after Ok the piece is removed.
        Host.Click(Room(Set + "Delete"));
        Assert.Equal("是否要删除该产品？", Message);
        Ok();
        Settle();
        Assert.Null(Host.Find("S001/Product0"));
    }
}
