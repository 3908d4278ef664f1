/*
 * Drives a room's DIY process window only through taps, typing and drags on scene paths, then
 * checks the tab tools' shared static state, the scene objects under the tool cameras, and the
 * files written under User/demo_user/3. The constructor seeds three catalogue products, pictures
 * for two of them, and every file of the Templates folder beside the test binary. Most tests start
 * with OpenTab, pick a template and a product, then press Apply, Cancel or Delete. Window paths
 * are built from the W root, and paving is checked through the floor's material texture name,
 * which joins the method, the template and the product with '@'.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The DIY process window of a room and the tools behind its tabs, on the sample data's templates (example/data's
/// assetbunldes and assetbunldeimages): products 1001 and 1002 are public, 1003 a waist line.
/// </summary>
public class DIYModeTests : RoomTest
{
    /// <summary>
    /// Root of every window path; Ui prepends it to a path given relative to the window.
    /// </summary>
    const string W = "Canvas(Clone)/UI/ProcessWindows/Windows/";

    /// <summary>
    /// xUnit builds a new instance for each test, so this seeding runs once per test on the data
    /// folder EngineTest has just emptied.
    /// </summary>
    public DIYModeTests()
    {
        // Product 1003's protype is not 'public'; this is the product that raises PavBlock in the
        // first test.
        Write("Files/3/xml/products_content.xml", "<note><item cid='1001' parentid='61' protype='public' title='雅白' src='1001.jpg' puthumb='1001p.jpg'/>" +
            "<item cid='1002' parentid='61' protype='public' title='雅灰' src='1002.jpg' puthumb='1002p.jpg'/>" +
            "<item cid='1003' parentid='61' protype='yaoxian' title='腰线' src='1003.jpg' puthumb='1003p.jpg'/></note>");
        // The 16 x 8 size shows up later: after the Alignment save, the user product window's
        // width reads "16" and the selected texture is 16 x 8.
        foreach (string image in new[] { "1002.jpg", "1002p.jpg", "1003.jpg", "1003p.jpg" }) Picture(DataPath + "/Files/3/uploadfile/" + image, 16, 8);
        string templates = Path.Combine(AppContext.BaseDirectory, "Templates");
        // Relative paths are kept, so template bundles and thumbnails land in the same subfolders
        // under Files/3, such as assetbunldes.
        foreach (string file in Directory.GetFiles(templates, "*", SearchOption.AllDirectories))
            Write(Path.Combine("Files/3", Path.GetRelativePath(templates, file)), File.ReadAllBytes(file));
    }

    /// <summary>
    /// Resolves a path below the process window in the open room.
    /// </summary>
    static GameObject Ui(string path) { return Room(W + path); }

    /// <summary>Opens room S001 and the DIY window on a tab.</summary>
    static void OpenTab(string tab)
    {
        OpenRoom("1");
        Tap(Bottom + "Process");
        Tap(W + "Tabs/" + tab);
    }

    /// <summary>Chooses a product of the product panel.</summary>
    static void Pick(string id) { Tap("Canvas(Clone)/UI/ProductPanel/Product/ScrollView/Viewport/ProductList/" + id); }

    /// <summary>
    /// Checks that leaving a tab undoes its template and paving, and that a non-public product
    /// blocks the window differently on tab 0 and on the Pinhua tab (index 5).
    /// </summary>
    [Fact]
    public void TheWindowOpensClosesCleansUpTheTabInUseAndANonPublicProductBlocksIt()
    {
        OpenTab("Irregular");
        Assert.True(Ui("Irregular").activeSelf);
        Assert.False(Ui("Alignment").activeSelf);
        // Choosing template bgz01 shows its content, switches paving to Irregular and puts a child
        // of that name under IrregularCamera.
        Tap(W + "Irregular/List/bgz01");
        Assert.True(Ui("Irregular/Content").activeSelf);
        Assert.Equal(PavingMethod.Irregular, TextureController.UserTexture.PavingType);
        Assert.Equal("bgz01", PublicModeClass.UserMode.IrregularCamera.GetChild(0).name);

        // Switching tabs turns the toggle off, empties the camera and puts paving back to
        // Convention.
        Tap(W + "Tabs/Combination");
        Assert.False(Ui("Irregular/Content").activeSelf);
        Assert.False(Ui("Irregular/List/bgz01").GetComponent<Toggle>().isOn);
        Assert.Equal(0, PublicModeClass.UserMode.IrregularCamera.childCount);
        Assert.Equal(PavingMethod.Convention, TextureController.UserTexture.PavingType);

        Toggle products = Room("Canvas(Clone)/UI/ProductButtonPanel/ProductToggle").GetComponent<Toggle>();
        Assert.False(products.interactable);
        // On tab 0 the yaoxian product shows the block and closes the whole window, which makes
        // the product toggle usable again.
        Pick("1003");
        Assert.True(Ui("PavBlock").activeSelf);
        Assert.Equal(0, DIYProcess.Init.Tabs.Index);
        Assert.False(Room("Canvas(Clone)/UI/ProcessWindows").activeSelf);
        Assert.True(products.interactable);

        Tap(Bottom + "Process");
        Pick("1001");
        Assert.False(Ui("PavBlock").activeSelf);
        // On the Pinhua tab the same product shows the block, but the window stays open at index
        // 5.
        Tap(W + "Tabs/Pinhua");
        Pick("1003");
        Assert.True(Ui("PavBlock").activeSelf);
        Assert.Equal(5, DIYProcess.Init.Tabs.Index);
        Assert.True(Room("Canvas(Clone)/UI/ProcessWindows").activeSelf);
    }

    /// <summary>
    /// Touches the floor to pave it with the current selection and returns the texture that
    /// results.
    /// </summary>
    static Texture PaveFloor()
    {
        Touch("S001/Floor");
        return Room("S001/Floor").GetComponent<MeshRenderer>().material.mainTexture;
    }

    /// <summary>
    /// Slot 0 holds the product texture and slot 1 the grout colour, as the Convention test reads
    /// them.
    /// </summary>
    static Material[] Materials(Transform template) { return template.GetComponent<MeshRenderer>().materials; }

    [Fact]
    public void ConventionLaysTheProductInTheChosenTemplateWithGroutAndPaves()
    {
        OpenTab("Convention");
        // Exactly two convention templates come from the Templates folder, so the sort makes the
        // check independent of list order.
        Assert.Equal(new[] { "cg01", "cg02" }, Ui("Convention/List").transform.Cast<Transform>().Select(t => t.name).OrderBy(n => n));
        Pick("1001");
        Tap(W + "Convention/List/cg02");
        Tap(W + "Convention/ZFColor/0");
        Material[] zhuan = Materials(PublicModeClass.UserMode.ConventionCamera.Find("cg02/Zhuan"));
        Assert.Equal("1001", zhuan[0].mainTexture.name);
        Assert.Equal(Color.white, zhuan[1].color);

        Tap(Bottom + "Process");
        // The paved name is label@template@product, and the texture is 300 pixels wide.
        Texture floor = PaveFloor();
        Assert.Equal("常规铺贴@cg02@1001", floor.name);
        Assert.Equal(300, floor.width);
    }

    /// <summary>
    /// Ends with the floor's tiling scale, then shows that Cancel undoes everything a template
    /// choice set up.
    /// </summary>
    [Fact]
    public void AnIrregularTemplateWithTheProductIsAppliedAsThePavingTextureOrCancelled()
    {
        OpenTab("Irregular");
        Tap(W + "Irregular/List/bgz01");
        Pick("1001");
        Assert.Equal("1001", Materials(PublicModeClass.UserMode.IrregularCamera.Find("bgz01/Zhuan"))[0].mainTexture.name);
        Assert.Equal("1001", Ui("Irregular/Content/ButtonList/0/ProductImage").GetComponent<RawImage>().texture.name);
        Tap(W + "Irregular/Content/Apply");
        Assert.False(Room("Canvas(Clone)/UI/ProcessWindows").activeSelf);
        Texture floor = PaveFloor();
        Assert.Equal("不规则铺贴@bgz01@1001", floor.name);
        // Expected tiling is 1000/1200 ≈ 0.833 across and 1000/900 ≈ 1.111 down.
        Assert.Equal(new Vector2(1000f / 1200, 1000f / 900), Room("S001/Floor").GetComponent<MeshRenderer>().material.mainTextureScale);

        Tap(Bottom + "Process");
        Tap(W + "Irregular/List/bgz02");
        Pick("1002");
        // With bgz02 and product 1002, whose picture is 16 x 8, the width is 32 and the overlay
        // render texture is 32 x 24.
        Assert.Equal(32, IrregularController.UserIrregular.Width);
        Assert.Equal(new Vector2(32, 24), new Vector2(IrregularController.UserIrregular.OverRenderTexture.width, IrregularController.UserIrregular.OverRenderTexture.height));
        // Cancel empties IrregularCamera, returns paving to Convention and clears
        // IrregularTexture.
        Tap(W + "Irregular/Content/Cancel");
        Assert.Equal(0, PublicModeClass.UserMode.IrregularCamera.childCount);
        Assert.Equal(PavingMethod.Convention, TextureController.UserTexture.PavingType);
        Assert.Null(IrregularController.UserIrregular.IrregularTexture);
    }

    [Fact]
    public void ACombinationIsRetexturedAtRandomOrWithSeveralProductsSavedAndPaved()
    {
        OpenTab("Combination");
        Tap(W + "Combination/List/zh01");
        Transform huapian = PublicModeClass.UserMode.CombinationCamera.Find("zh01");
        Pick("1001");
        // After Random, slot 0 keeps the template's own Default_zh01b texture and slot 1 takes the
        // picked product.
        Tap(W + "Combination/Content/Random");
        Assert.Equal(new[] { "Default_zh01b", "1001" }, Materials(huapian).Take(2).Select(m => m.mainTexture.name));
        Tap(W + "Combination/Content/Select");
        // The viewer assigns materials in tap order, so tapping 1002 and then 1001 fills slot 0
        // with 1002 and slot 1 with 1001.
        Tap("ProductViewer(Clone)/List/1002");
        Tap("ProductViewer(Clone)/List/1001");
        Tap("ProductViewer(Clone)/Ok");
        Assert.Equal(new[] { "1002", "1001" }, Materials(huapian).Take(2).Select(m => m.mainTexture.name));

        Tap(W + "Combination/Content/Apply");
        // The saved file name is the template, then '@', then the products joined with '$'. The
        // selected texture carries the same text after the combination label and is 400 pixels
        // wide.
        Assert.True(File.Exists(DataPath + "/User/demo_user/3/ZDYHP/zh01@1002$1001.jpg"));
        Assert.Equal("组合铺贴@zh01@1002$1001", TextureController.UserTexture.SelectTexture.name);
        Assert.Equal(400, TextureController.UserTexture.SelectTexture.width);
    }

    [Fact]
    public void ACornerAndBorderLineTemplateIsChosenAloneRetexturedAndSaved()
    {
        string bundles = DataPath + "/Files/3/assetbunldes/";
        // A second corner and border-line template is made by copying zjbdx01 with every "01"
        // replaced by "02". Its 8 x 8 thumbnail lets it appear in the list.
        File.WriteAllText(bundles + "zjbdx02", File.ReadAllText(bundles + "zjbdx01").Replace("01", "02"));
        Picture(DataPath + "/Files/3/assetbunldeimages/ZjBdx/zjbdx02.jpg", 8, 8);
        OpenTab("ZJBDX");
        Tap(W + "ZJBDX/List/zjbdx02");
        // Choosing zjbdx01 after zjbdx02 switches zjbdx02 off, so only one template is chosen at a
        // time; the corner part is zj01.
        Tap(W + "ZJBDX/List/zjbdx01");
        Assert.False(Ui("ZJBDX/List/zjbdx02").GetComponent<Toggle>().isOn);
        Assert.Equal("zj01", PublicModeClass.UserMode.ZhuanjiaoCamera.GetChild(0).name);
        Pick("1002");
        // The picked product goes onto the border-line part under BodaxianCamera.
        Assert.Equal("1002", Materials(PublicModeClass.UserMode.BodaxianCamera.GetChild(0))[0].mainTexture.name);

        Tap(W + "ZJBDX/Content/Apply");
        Assert.Equal(new[] { "bdx01@1002.jpg", "zj01@1002.jpg" }, Directory.GetFiles(DataPath + "/User/demo_user/3/ZJBDX").Select(Path.GetFileName).OrderBy(n => n));
    }

    [Fact]
    public void SavingACombinationIsRefusedAtTheCodesFileLimits()
    {
        // Twenty saved combinations already reach the limit in the message, so Apply is refused.
        for (int i = 0; i < 20; i++) Picture(DataPath + "/User/demo_user/3/ZDYHP/" + i + ".jpg", 2, 2);
        // Here 19 files are already enough for a refusal, even though the message names 20; the
        // previous test shows that one Apply in this tab writes two files.
        for (int i = 0; i < 19; i++) Picture(DataPath + "/User/demo_user/3/ZJBDX/" + i + ".jpg", 2, 2);
        OpenTab("Combination");
        Tap(W + "Combination/List/zh01");
        Pick("1001");
        Tap(W + "Combination/Content/Apply");
        Assert.Equal("您只能保存20张组合图片，请您删除一部分组合图片，并重新保存", Message);
        // After the refusal the selection stays the plain product and no file is added.
        Assert.Equal("1001", TextureController.UserTexture.SelectTexture.name);
        Assert.Equal(20, Directory.GetFiles(DataPath + "/User/demo_user/3/ZDYHP").Length);

        Tap(Bottom + "Process");
        Tap(W + "Tabs/ZJBDX");
        Tap(W + "ZJBDX/List/zjbdx01");
        Tap(W + "ZJBDX/Content/Apply");
        Assert.Equal("您只能保存20张转角波导线组合图片，请您删除一部分图片，并重新保存", Message);
        Assert.Equal(19, Directory.GetFiles(DataPath + "/User/demo_user/3/ZJBDX").Length);
    }

    /// <summary>
    /// Two touches in a row at the object's own position, with an upward normal, followed by Settle
    /// so the coroutines the double click starts can finish.
    /// </summary>
    static void DoubleClick(GameObject target)
    {
        for (int i = 0; i < 2; i++) Touch(target, target.transform.position, Vector3.up);
        Settle();
    }

    [Fact]
    public void AMedallionIsPlacedRetexturedSizedManagedAndDeleted()
    {
        OpenTab("Pinhua");
        Tap(W + "Pinhua/List/ph01");
        // The ButtonList entry chooses which part of the medallion the next picked product
        // textures; here it is the centre, "centen".
        Tap(W + "Pinhua/Content/ButtonList/Huapian");
        Pick("1001");
        // A width of 1500 gives the centre a scale of 1.5 and a horizontal tiling of 1500/8 =
        // 187.5. Host.Step lets the input take effect before the checks.
        Host.Type(Ui("Pinhua/Content/Default/WidthInput").GetComponent<InputField>(), "1500");
        Host.Step();
        Transform centen = PublicModeClass.UserMode.PinhuaCamera.GetChild(0).Find("centen");
        Assert.Equal("1001", centen.GetComponent<MeshRenderer>().material.mainTexture.name);
        Assert.Equal(1.5f, centen.localScale.x);
        Assert.Equal(1500f / 8, centen.GetComponent<MeshRenderer>().material.mainTextureScale.x);
        Tap(W + "Pinhua/Content/Apply");
        Assert.Equal("请点击地面放置拼花", Notice);
        // The touch places the medallion 0.001 above the floor point (1, 0, 1), gives it a name
        // starting "ph01*", and leaves the floor without a texture.
        Touch("S001/Floor", new Vector3(1, 0, 1));
        GameObject medallion = PinhuaController.UserController.PinhuaList.Single().PinhuaObject;
        Assert.StartsWith("ph01*", medallion.name);
        Assert.True(medallion.activeInHierarchy);
        Assert.Equal(new Vector3(1, 0.001f, 1), medallion.transform.position);
        Assert.Null(Room("S001/Floor").GetComponent<MeshRenderer>().material.mainTexture);

        // Double-clicking a placed medallion reopens the window on the Pinhua tab with that
        // medallion's manage toggle on.
        DoubleClick(medallion);
        Assert.Equal(5, DIYProcess.Init.Tabs.Index);
        Assert.True(Ui("Pinhua/ManageList/" + medallion.name).GetComponent<Toggle>().isOn);
        Tap(W + "Pinhua/Content/ButtonList/Bodaxian");
        Pick("1002");
        // Apply on a managed medallion replaces its object: the new one keeps the position and the
        // 1.5 width, and the old one is destroyed, which Unity's == null reports.
        Tap(W + "Pinhua/Content/Apply");
        GameObject changed = PinhuaController.UserController.PinhuaList.Single().PinhuaObject;
        Assert.Equal("1002", changed.GetComponent<PinhuaChildPosition>().Bodaxian.name);
        Assert.Equal(1.5f, changed.GetComponent<PinhuaChildPosition>().w);
        Assert.Equal(medallion.transform.position, changed.transform.position);
        Assert.True(medallion == null);

        Tap(Bottom + "Process");
        Tap(W + "Pinhua/ManageList/" + changed.name);
        // Delete clears the controller's list, destroys the object and removes its manage toggle.
        Tap(W + "Pinhua/Content/Delete");
        Assert.Empty(PinhuaController.UserController.PinhuaList);
        Assert.True(changed == null);
        Assert.Equal(0, Ui("Pinhua/ManageList").transform.childCount);

        // a one-piece medallion keeps its diameter when placed and managed (Instantiate does not copy it); a bad size is put back
        Tap(Bottom + "Process");
        Tap(W + "Pinhua/Tabs/List");
        Tap(W + "Pinhua/List/phzh01");
        InputField width = Ui("Pinhua/Content/Default/WidthInput").GetComponent<InputField>();
        // Clearing the field after 800 restores "800", so an empty size is rejected.
        Host.Type(width, "800");
        Host.Type(width, "");
        Assert.Equal("800", width.text);
        Tap(W + "Pinhua/Content/Apply");
        Touch("S001/Floor", new Vector3(1, 0, 1));
        GameObject monomer = PinhuaController.UserController.PinhuaList.Single().PinhuaObject;
        // The 800 input becomes a diameter and a scale of 0.8, and double-clicking later writes
        // 800 back into the field.
        Assert.Equal(0.8f, monomer.GetComponent<PinhuaMonomer>().Diameter);
        Assert.Equal(0.8f, monomer.transform.localScale.x);
        DoubleClick(monomer);
        Assert.Equal("800", width.text);
    }

    [Fact]
    public void ATwoRingMedallionsMiddleSeamsTileByTheirLengthWhenLoadedAndResized()
    {
        OpenTab("Pinhua");
        Tap(W + "Pinhua/List/ph02");
        Transform medallion = PublicModeClass.UserMode.PinhuaCamera.GetChild(0);
        // The null pass checks the seams straight after loading; then the width and the height are
        // each set to 3000. After every pass each middle seam's tiling must equal its x scale
        // divided by 0.8.
        foreach (string input in new[] { null, "WidthInput", "HeightInput" })
        {
            if (input != null) Host.Type(Ui("Pinhua/Content/Default/" + input).GetComponent<InputField>(), "3000");
            Host.Step();
            foreach (string seam in new[] { "centenupcenten", "centenbottomcenten", "centenleftcenten", "centenrightcenten" })
            {
                Transform t = medallion.Find(seam);
                Assert.Equal(t.localScale.x / 0.8f, t.GetComponent<MeshRenderer>().material.mainTextureScale.x, 4);
            }
        }
    }

    [Fact]
    public void APhotoIsStraightenedCutWithGroutAndAProductMirroredForPaving()
    {
        OpenTab("Cut");
        // The cut width is typed before the photo and again after it, and the column count is
        // checked only after the second entry.
        Host.Type(Ui("Cut/CutWidth").GetComponent<InputField>(), "20");
        Device.CameraImage = DataPath + "/photo.jpg";
        // The camera is given a 40 x 30 photo.
        Picture(Device.CameraImage, 40, 30);
        Tap(W + "Cut/Camera");
        foreach (string corner in new[] { "LeftTop", "RightTop" })
            Host.Drag(Host.Find("TransFormController(Clone)/OriginalImage/" + corner), Vector2.zero, new Vector2(0, -150));
        Tap("TransFormController(Clone)/Ok");
        Assert.Equal("40X20", Ui("Cut/OriginalSize").GetComponent<Text>().text);
        Host.Type(Ui("Cut/CutWidth").GetComponent<InputField>(), "20");
        // A cut width of 20 across 40 pixels gives two columns.
        Assert.Equal(2, Ui("Cut/Area/ProductImage/CutArea").GetComponent<ZFType>().Column);
        Tap(W + "Cut/ZFTypeList/ZF");
        Tap(W + "Cut/ZFDirectionList/All");
        Tap(W + "Cut/ZFColor/2");
        // Grout type ZF, width 3, direction All and colour 2 give the name suffix "@ZF3All2", in
        // that order.
        Ui("Cut/ZFWidthSlider").GetComponent<Slider>().value = 3;
        Host.Click(Ui("Cut/Apply"));
        // The apply camera's target is read before Settle; after Settle it is null, so the render
        // target is released once the cut is made.
        RenderTexture target = Host.Find("DIYProcessApplyTexture").GetComponent<Camera>().targetTexture;
        Settle();
        Assert.True(target == null);
        Texture2D cut = ConventionController.UserConvention.ConventionTexture;
        Assert.EndsWith("@ZF3All2", cut.name);
        Assert.Equal(new Vector2(40, 20), new Vector2(cut.width, cut.height));

        Tap(Bottom + "Process");
        Tap(W + "Tabs/Alignment");
        Pick("1001");
        Tap(W + "Alignment/TypePanel/All");
        // Layout type All splits the alignment area into four pieces.
        Assert.Equal(4, Ui("Alignment/Area").transform.childCount);
        // A drag from y 100 to y 25 sets the vertical slider to 0.5 and the height field to 8.
        Host.Drag(Ui("Alignment/Area"), new Vector2(100, 100), new Vector2(100, 25));
        Assert.Equal(0.5f, Ui("Alignment/VerticalSlider").GetComponent<Slider>().value, 3);
        Assert.Equal("8", Ui("Alignment/HeightInputField").GetComponent<InputField>().text);
        // A user product menu with a single entry, U1, is written before Save.
        Write("User/demo_user/3/Product/products_menu.xml", "<note><xml tid='U1' parentid='User' title='我的瓷砖' protype='public'/></note>");
        Tap(W + "Alignment/Save");
        Assert.Equal("16", Room("Canvas(Clone)/UI/UserProductWindow/Width").GetComponent<InputField>().text);
        Assert.Equal(new Vector2(16, 8), new Vector2(TextureController.UserTexture.SelectTexture.width, TextureController.UserTexture.SelectTexture.height));
        // After saving, the Convention texture is back to template cg01 with product 1001.
        Assert.Equal("常规铺贴@cg01@1001", ConventionController.UserConvention.ConventionTexture.name);
    }

    [Fact]
    public void TheChosenTemplatesAreWrittenToModelistAndTheListIsRebuilt()
    {
        OpenTab("Convention");
        Tap(W + "Convention/Mode");
        // The mode view lists nine templates across all tabs from the Templates folder.
        Assert.Equal(9, Host.Find("DIYModeView(Clone)/List").transform.childCount);
        Tap("DIYModeView(Clone)/List/cg02");
        Tap("DIYModeView(Clone)/List/ph01");
        // Save stores one Convention row (cg02) and one Pinhua row, rebuilds the Convention list
        // to only cg02, and closes the view.
        Tap("DIYModeView(Clone)/Save");
        Assert.Equal("cg02", UserDataHelper.SelectModeByType("Convention").Rows.Cast<System.Data.DataRow>().Single()["mode_name"]);
        Assert.Equal(1, UserDataHelper.GetModeSumByType("Pinhua"));
        Assert.Equal("cg02", Ui("Convention/List").transform.Cast<Transform>().Single().name);
        Assert.Null(Host.Find("DIYModeView(Clone)"));
    }

    [Fact]
    public void TheTemplateListIsTheUsersChoiceOnlyWithTheTemplatePermission()
    {
        UserDataHelper.InsertMode("bgz01", "Irregular");
        // "gone" is saved as a choice alongside bgz01.
        UserDataHelper.InsertMode("gone", "Irregular");
        UserDataHelper.Permissions = "1101";
        OpenTab("Irregular");
        // With permissions "1101" the saved choice is ignored and two templates are listed.
        Assert.Equal(2, Ui("Irregular/List").transform.childCount);
        // Back leaves the room so that OpenTab can open it again under the new permissions.
        Tap(Buttons + "Back");
        UserDataHelper.Permissions = "1111";
        OpenTab("Irregular");
        // With "1111" the list holds the saved choice only, and "gone" is dropped.
        Assert.Equal("bgz01", Ui("Irregular/List").transform.Cast<Transform>().Single().name);
    }

    [Fact]
    public void APermissionDigitOfZeroRefusesWithTheUpgradeLink()
    {
        UserDataHelper.Permissions = "1001";
        OpenTab("Cut");
        // The first segment of each path is the tab that must be open before its button is
        // clicked.
        foreach (string button in new[] { "Cut/Camera", "Cut/Album", "Alignment/Camera", "Convention/Mode" })
        {
            Tap(W + "Tabs/" + button.Split('/')[0]);
            Host.Click(Ui(button));
            Assert.Equal("您的账号没有该功能权限，是否获取权限？", Message);
            Tap("MessageBoxCanvas/Box/OkBtn");
            // OK on the refusal opens UpdateUrl; the list is cleared so the next button's link is
            // checked on its own.
            Assert.Equal(GlobalClass.UpdateUrl, Host.OpenedUrls.Last());
            Host.OpenedUrls.Clear();
        }
        Tap(Bottom + "Convention");
        Host.Click(Room("Canvas(Clone)/UI/ConventionPanel/Mode"));
        Assert.Equal("您的账号没有该功能权限，是否获取权限？", Message);
        // Neither the cut tool nor the mode view may have been spawned after the refusal.
        Assert.Null(Host.Find("TransFormController(Clone)") ?? Host.Find("DIYModeView(Clone)"));
    }

    [Fact]
    public void AChosenBackgroundWallModelReplacesThePartOfItsTypeKeepingItsTexture()
    {
        // Clearing the cached menus and models makes the two XML files below be read.
        GlobalClass.PSBMenus = GlobalClass.PSBProducts = null;
        Write("Files/3/xml/psbmenu.xml", "<note><menu id='1' title='欧式背景墙'/></note>");
        Write("Files/3/xml/psb.xml", "<note><scene name='S003'><menu ids='1'/><model parentid='1' number='bjk01' type='BJK' thumb='bjk01.jpg'/>" +
            "<model parentid='1' number='bjk02' type='BJK' thumb='bjk02.jpg'/></scene></note>");
        // A plain-text view of model bjk02_BJK, whose BJQType.Image of 64 x 64 is checked at the
        // end.
        Write("Files/3/uploadfile/bjk02_BJK", "bjk02_BJK: MeshFilter, MeshRenderer, BJQType\n  layer = House\n  MeshRenderer.sharedMaterials = [bjk02]\n" +
            "  BJQType.Type = BJK\n  BJQType.Image = 64x64\n");
        Picture(DataPath + "/Files/3/uploadfile/bjk02.jpg", 8, 8);
        OpenRoom("3");
        // The texture already on the room's BJK part must carry over to the part that replaces it.
        Texture paved = Room("S003/BJK01_BJK").GetComponent<MeshRenderer>().material.mainTexture;
        Tap("Canvas(Clone)/UI/ProductPanel/Switch/Style");
        Host.Step(20);
        const string Style = "Canvas(Clone)/UI/ProductPanel/Style/";
        Assert.Equal("欧式背景墙", Room(Style + "MenuList/1/Label").GetComponent<Text>().text);
        // bjk01 cannot be chosen; bjk02's name is shown in upper case.
        Assert.False(Room(Style + "ScrollView/Viewport/ProductList/bjk01_BJK").GetComponent<Toggle>().interactable);
        Assert.Equal("BJK02", Room(Style + "ScrollView/Viewport/ProductList/bjk02_BJK/ProductName").GetComponent<Text>().text);

        Tap(Style + "ScrollView/Viewport/ProductList/bjk02_BJK");
        Assert.Null(Room("S003/BJK01_BJK"));
        GameObject part = ModeStaticClass.ModeClass.GetGameObjectByBJQType("BJK");
        // The new part is found by its type, reuses the same texture object, uses shader
        // MyShader/Zhuan, and the scene canvas shows its 64-pixel-wide image.
        Assert.Same(paved, part.GetComponent<MeshRenderer>().material.mainTexture);
        Assert.Equal("MyShader/Zhuan", part.GetComponent<MeshRenderer>().material.shader.name);
        Assert.Equal(64, Room("S003/SceneCanvas/BJK").GetComponent<RawImage>().texture.width);
    }

    [Fact]
    public void BackgroundWallPartTypesMapFromTheirCodesAndNames()
    {
        Assert.Equal(BMType.BJKQB, BJQType.StringToBMType("背景嵌板"));
        Assert.Equal(BMType.QXZSB, BJQType.StringToBMType("QXZSB"));
        // A string that matches no name or code falls back to DJX.
        Assert.Equal(BMType.DJX, BJQType.StringToBMType("未知"));
        Assert.Equal("踢脚线", BJQType.GetTypeString(BMType.TJX));
    }
}
