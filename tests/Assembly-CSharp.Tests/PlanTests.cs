/*
 * Drives a whole room through the host: room "1" is opened, product 1001 is chosen by its QR code,
 * surfaces and tile panels are paved by touch, and plans are saved and the room reopened to check
 * what comes back. PlacePanel opens the panel list, picks a type, touches a surface and returns
 * the last entry of HPController.Init.HPS. Save clicks Save, waits until either the order form or
 * the main UI is active, and builds the plan folder from the first row of the plan table. Some
 * tests instead write a plan folder and insert its row before opening the room, so opening
 * restores it. One test sets TZ, which Dispose clears again.
 */
using System;
using System.IO;
using System.Linq;
using DIY;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Tile panels (HP01-HP05), saving a plan, restoring it when the room opens, and the plan's order form.</summary>
public class PlanTests : RoomTest
{
    /// <summary>
    /// HPUI is joined with child names such as "WidthInput"; Order keeps its trailing slash for
    /// joining, and TrimEnd('/') gives the form object itself.
    /// </summary>
    const string HPUI = "Canvas(Clone)/UI/HPUIPanel/";
    const string Order = "Canvas(Clone)/Order/";
    /// <summary>
    /// Looked up on every use, so after Reopen it finds the floor of the room as it then stands.
    /// </summary>
    static GameObject Floor { get { return Room("S001/Floor"); } }

    public override void Dispose()
    {
        // The saving test sets TZ. Clearing it and the cached zone data makes TimeZoneInfo.Local
        // follow the real zone again for later tests.
        Environment.SetEnvironmentVariable("TZ", null);
        TimeZoneInfo.ClearCachedData();
        base.Dispose();
    }

    /// <summary>Product 1001 is chosen by its QR code (the room's product selection), for paving by a tap.</summary>
    static void ChooseProduct()
    {
        ScanQr(GlobalClass.NetworkUrl + "/front/?a=product&id=1001&brandid=3");
        Ok();
    }

    /// <summary>
    /// The order matters: the HP button opens the list, the type button arms placement, and the
    /// touch places the panel at the point with the given normal. One step lets the placement
    /// finish before the newest panel is read from the end of HPS.
    /// </summary>
    static HPBase PlacePanel(string type, GameObject surface, Vector3 point, Vector3 normal)
    {
        Host.Click(Room(Bottom + "HP"));
        Host.Click(Room("Canvas(Clone)/UI/HPPanel/List/" + type));
        Touch(surface, point, normal);
        Host.Step();
        return HPController.Init.HPS.Last();
    }

    /// <summary>
    /// Part objects carry the panel's layer after their name, so "R0" on layer 1 is found as "R01".
    /// A lookup after a layer change follows the new layer.
    /// </summary>
    static Transform Part(HPBase hp, string name) { return hp.transform.Find(name + hp.Layer); }

    /// <summary>
    /// Null when the material has no main texture, which is how an unpaved part is recognised.
    /// </summary>
    static string PavedWith(Transform t) { return t.GetComponent<MeshRenderer>().material.mainTexture?.name; }

    /// <summary>
    /// Sizes come from float arithmetic on millimetre inputs, so they are compared to three decimal
    /// places.
    /// </summary>
    static void Near(Vector2 expected, Vector2 actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
    }

    static void Input(string path, string text) { Host.Type(Room(HPUI + path).GetComponent<InputField>(), text); }

    /// <summary>
    /// A paying member gets the order form, while a free member (role 5) gets the main UI back, so
    /// the wait accepts either. Row 0 of the plan table is taken as the plan just saved.
    /// </summary>
    static string Save()
    {
        Host.Click(Room(Buttons + "Save"));
        Host.StepUntil(() => Room(Order.TrimEnd('/')).activeSelf || Room("Canvas(Clone)/UI").activeSelf);
        return DataPath + "/User/demo_user/Plan/" + UserDataHelper.GetPlan().Rows[0]["plan_name"];
    }

    /// <summary>
    /// The two steps let leaving the room finish before it is opened again. The wait ends once the
    /// waiting box is gone and no plan is still loading.
    /// </summary>
    static void Reopen()
    {
        Host.Click(Room(Buttons + "Back"));
        Host.Step(2);
        OpenRoom("1");
        Host.StepUntil(() => UguiWaitingBox.WaitingBox == null && !PlanController.IsLoadPlan);
    }

    [Fact]
    public void ATilePanelIsPlacedPavedSizedLayeredAndDeleted()
    {
        OpenRoom("1");
        ChooseProduct();
        HPBase hp = PlacePanel("HP01", Floor, new Vector3(0.5f, 0, 0.5f), Vector3.up);
        // The name is the panel type, then "*", then its layer.
        Assert.Equal("HP01*0", hp.name);
        Assert.Equal(new Vector3(0.5f, 0, 0.5f), hp.transform.position);
        Assert.NotNull(Part(hp, "R2").GetComponent<HPRect>());
        Assert.False(Room("Canvas(Clone)/UI/HPPanel").activeSelf);
        // Placing a panel switches the user texture to paving mode, so the touches below pave the
        // parts instead of moving anything.
        Assert.Equal(ProductModel.Paving, TextureController.UserTexture.PM);
        Touch(Part(hp, "R0").gameObject);
        Touch(Part(hp, "Center").gameObject);
        // A paved texture is named paving name@paving number@product id.
        Assert.Equal("常规铺贴@cg01@1001", PavedWith(Part(hp, "R0")));
        Material center = Part(hp, "Center").GetComponent<MeshRenderer>().material;
        Assert.Equal(new Vector2(75, 75), center.mainTextureScale);

        Host.Click(Room(Buttons + "MoveButton"));
        Touch(hp.gameObject);
        // The editing UI shows sizes in millimetres, so a new 1 m panel reads "1000".
        Assert.Equal("1000", Room(HPUI + "WidthInput").GetComponent<InputField>().text);
        Room(HPUI + "WidthSlider").GetComponent<Slider>().value = 2000;
        // Typing 950 and pressing Add gives 1000 mm, so Add steps by 50 mm and the height becomes
        // 1 m.
        Input("HeightInput", "950");
        Host.Click(Room(HPUI + "Height/Add"));
        Assert.Equal(new Vector2(2, 1), new Vector2(hp.Width, hp.Height));
        Host.Click(Room(HPUI + "Lock"));
        // With Lock on, the 2:1 ratio is kept: Width/Add gives 2 + 0.05 = 2.05, and the height
        // follows to 2.05 / 2 = 1.025.
        Host.Click(Room(HPUI + "Width/Add"));
        Near(new Vector2(2.05f, 1.025f), new Vector2(hp.Width, hp.Height));
        Input("RectPanel/R0/Input", "100");
        Host.Click(Room(HPUI + "RectPanel/R2/Add"));
        // After R0 is typed to 100 and R2 is raised, the centre is 0.6 smaller than the panel on
        // each axis.
        Near(new Vector2(2.05f - 0.6f, 1.025f - 0.6f), Part(hp, "Center").GetComponent<HPCenter>().Size);
        // Single lays one copy of the texture over the centre instead of tiling it, so its scale
        // drops from 75 to 1.
        Host.Click(Room(HPUI + "Single"));
        Assert.Equal(Vector2.one, center.mainTextureScale);
        // PlayAnim scales the Top part to 1.5 at once, and it is back at 1 after 40 steps.
        Host.Click(Room(HPUI + "PlayAnim"));
        Assert.Equal(Vector3.one * 1.5f, hp.transform.Find("Top").localScale);
        Host.Step(40);
        Assert.Equal(Vector3.one, hp.transform.Find("Top").localScale);

        // dragging the right guide area a quarter metre widens the panel by half a metre and unlocks the ratio
        Host.SetPointerTarget(hp.transform.Find("Right").gameObject, new Vector3(1.525f, 0, 0.5f), Vector3.up);
        // The Right area is grabbed at the panel's right edge, 0.5 + 2.05 / 2 = 1.525. It is then
        // dragged 0.25 m out to 1.775, and the width becomes 2.05 + 0.5 = 2.55.
        Host.PointerDown(); Host.Step();
        Host.SetPointerTarget(Floor, new Vector3(1.775f, 0, 0.5f), Vector3.up);
        Host.Step(); Host.PointerUp(); Host.Step();
        Assert.Equal(2.55f, hp.Width, 2);
        // The slider follows the dragged width in millimetres.
        Assert.Equal(2550, Room(HPUI + "WidthSlider").GetComponent<Slider>().value);
        Assert.False(Room(HPUI + "Lock").GetComponent<Toggle>().isOn);

        HPBase second = PlacePanel("HP04", Floor, new Vector3(-1, 0, -1), Vector3.up);
        // Placing a second panel leaves move mode off, so MoveButton has to be clicked again
        // before the first panel can be selected.
        Assert.False(TextureController.UserTexture.IsMove);
        Host.Click(Room(Buttons + "MoveButton"));
        Touch(hp.gameObject);
        // First moves the selected panel to the top layer. Both panels are renamed by their new
        // layers, and parts on layer 1 sit 0.001 above the surface.
        Host.Click(Room(HPUI + "First"));
        Assert.Equal(new[] { "HP04*0", "HP01*1" }, HPController.Init.HPS.Select(h => h.name));
        Assert.Equal(0.001f, Part(hp, "R0").localPosition.y);
        Host.Click(Room(HPUI + "Last"));
        // Last puts it back under the other panel, swapping their layers to 0 and 1.
        Assert.Equal(new[] { 0, 1 }, new[] { hp.Layer, second.Layer });
        Host.Click(Room(HPUI + "Delete"));
        Host.Step();
        // The panel is destroyed after a step, and Unity's == reports a destroyed object as null.
        // The editing UI closes with it.
        Assert.True(hp == null);
        Assert.Equal("HP04*0", HPController.Init.HPS.Single().name);
        Assert.False(Room(HPUI.TrimEnd('/')).activeSelf);
    }

    [Fact]
    public void SavingNeedsAProductThenWritesThePlanAndItsRowAndOpensTheOrderFormOrTellsAFreeMember()
    {
        // the plan's time is local time: in a zone where it is now afternoon a 12-hour clock would show
        int shift = (15 - DateTime.UtcNow.Hour + 24) % 24;
        // The zone is chosen so that local time reads 15:00 now, which tells a 24-hour hour apart
        // from a 12-hour one. At 10 UTC, shift is (15 - 10 + 24) % 24 = 5, giving Etc/GMT-5, which
        // is UTC+5 because Etc names invert the sign. At 19 UTC, shift is 20, giving Etc/GMT+4,
        // which is UTC-4.
        Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (shift > 12 ? "+" + (24 - shift) : "-" + shift));
        TimeZoneInfo.ClearCachedData();
        OpenRoom("1");
        Host.Click(Room(Buttons + "Save"));
        // Without a chosen product, saving is refused with a message and no plan folder is
        // created.
        Assert.Equal("必须使用一种产品才可以保存方案", Message);
        Assert.False(Directory.Exists(DataPath + "/User/demo_user/Plan") && Directory.GetDirectories(DataPath + "/User/demo_user/Plan").Any());

        ChooseProduct();
        Touch(Floor);
        string dir = Save();
        Assert.StartsWith("S001", Path.GetFileName(dir));
        // Ordinal sorting makes the expected order independent of the culture.
        Assert.Equal(new[] { "Floor.jpg", "SceneImage.jpg", "paving.xml", "plan.xml" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
        // The floor is saved as a tile surface with its texture copied into the plan folder and a
        // tiling of 125.
        Assert.Contains("<xml modename='Floor' type='zhuan' texturename='Floor.jpg' productname='常规铺贴@cg01@1001' tiling='(125.000, 125.000)'", File.ReadAllText(dir + "/plan.xml"));
        Assert.Contains("<xml objectname='Floor' pavingname='常规铺贴' pavingnum='cg01' productnames='1001'/>", File.ReadAllText(dir + "/paving.xml"));
        var row = UserDataHelper.GetPlan().Rows[0];
        Assert.Equal(new[] { Path.GetFileName(dir), "S001" }, new[] { row["plan_name"].ToString(), row["scene_number"].ToString() });
        // "yyyy-MM-dd HH" is 13 characters, so the stored time is compared down to the hour in
        // 24-hour form.
        Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd HH"), row["plan_time"].ToString().Substring(0, 13));
        Assert.True(Room(Order.TrimEnd('/')).activeSelf);
        Assert.False(Room("Canvas(Clone)/UI").activeSelf);

        Host.Click(Room(Order + "OrderWindows/Close"));
        // Role 5 is a free member. Saving then only gives the notice that the plan is stored
        // locally, and no order form is shown.
        UserDataHelper.Role = "5";
        Save();
        Assert.Equal("方案已经保存到本地，请前往个人中心查看", Notice);
        Assert.True(Room("Canvas(Clone)/UI").activeSelf);
        Assert.False(Room(Order.TrimEnd('/')).activeSelf);
    }

    [Fact]
    public void OpeningTheRoomRestoresItsLastPlan()
    {
        OpenRoom("1");
        ChooseProduct();
        Touch(Floor);
        HPBase first = PlacePanel("HP01", Floor, new Vector3(-1, 0, -1), Vector3.up);
        // The second panel goes on WallA, facing back into the room.
        HPBase hp = PlacePanel("HP05", Room("S001/WallA"), new Vector3(0.5f, 1.4f, 2), Vector3.back);
        Touch(Part(hp, "R0").gameObject);
        // the first panel deleted, the second is renumbered with its parts, which the plan saves by name
        Host.Click(Room(Buttons + "MoveButton"));
        Touch(first.gameObject);
        Host.Click(Room(HPUI + "Delete"));
        // The reject window's floor slider sets the floor reflection depth, which the plan saves
        // and restores.
        Host.Click(Room(Bottom + "RejectButton"));
        Room("Canvas(Clone)/UI/RejectWindows/FloorSlider").GetComponent<Slider>().value = 0.7f;
        Save();
        Host.Click(Room(Order + "OrderWindows/Close"));

        Reopen();
        Assert.Equal("常规铺贴@cg01@1001", PavedWith(Floor.transform));
        Assert.Equal(new Vector2(125, 125), Floor.GetComponent<MeshRenderer>().material.mainTextureScale);
        hp = HPController.Init.HPS.Single();
        // The surviving panel was on layer 1 and comes back renumbered as layer 0.
        Assert.Equal("HP05*0", hp.name);
        Assert.Equal(new Vector3(0.5f, 1.4f, 2), hp.transform.position);
        Assert.Equal("常规铺贴@cg01@1001", PavedWith(Part(hp, "R0")));
        Assert.Equal(0.7f, RejectController.Init.FloorReflectionDepth);
        Assert.Equal(0.7f, Room("Canvas(Clone)/UI/RejectWindows/FloorSlider").GetComponent<Slider>().value);
        Assert.Null(UguiWaitingBox.WaitingBox);
    }

    [Fact]
    public void APanelWithoutPavingIsKeptInThePlan()
    {
        OpenRoom("1");
        ChooseProduct();
        Touch(Floor);
        HPBase hp = PlacePanel("HP04", Floor, new Vector3(-1, 0, -1), Vector3.up);
        // The width is set directly on the panel, without the editing UI, and must survive the
        // round trip.
        hp.Width = 0.6f;
        Save();
        Host.Click(Room(Order + "OrderWindows/Close"));

        Reopen();
        hp = HPController.Init.HPS.Single();
        Assert.Equal("HP04*0", hp.name);
        Assert.Equal(new Vector3(-1, 0, -1), hp.transform.position);
        Assert.Equal(0.6f, hp.Width);
        // The unpaved centre comes back with no texture.
        Assert.Null(PavedWith(Part(hp, "Center")));
    }

    [Fact]
    public void TheGroutOfASurfaceComesBackWithItsPlan()
    {
        // One chamfer, c1, is offered to the grout window, and the cached chamfer list is cleared
        // before the room opens.
        Write("Files/3/xml/zf.xml", "<note><xml id='c1' title='圆边' src='c1' bigimage='c1.jpg'/></note>");
        GlobalClass.ChamferZFList = null;
        OpenRoom("1");
        ChooseProduct();
        Touch(Floor);
        Host.Click(Room(Bottom + "ZFButton"));
        Host.Step(20);
        // Grout width 3, colour index 2 and chamfer c1 are applied to the floor, which was touched
        // last.
        Room("Canvas(Clone)/UI/ZFWindows/WidthSlider").GetComponent<Slider>().value = 3;
        Host.Click(Room("Canvas(Clone)/UI/ZFWindows/Colors/2"));
        Host.Click(Room("Canvas(Clone)/UI/ZFWindows/ChamferList/c1"));
        Host.Click(Room("Canvas(Clone)/UI/ZFWindows/Apply"));
        Save();
        Host.Click(Room(Order + "OrderWindows/Close"));

        Reopen();
        // Restored grout is kept by surface name. WallA, which had no grout, gets no entry.
        Assert.Equal(new ZhuanFeng(3, 2, "c1"), ModeStaticClass.ModeClass.HaveZhuanFeng["Floor"]);
        Assert.False(ModeStaticClass.ModeClass.HaveZhuanFeng.Contains("WallA"));
        Material floor = Floor.GetComponent<MeshRenderer>().material;
        // The restored grout is written into the floor material's _ZFWidth and _ZFColor
        // properties.
        Assert.Equal(3, floor.GetFloat("_ZFWidth"));
        Assert.Equal(ZFController.Init.ZhuanfengColor[2], floor.GetColor("_ZFColor"));
    }

    [Fact]
    public void ASurfaceOfAPlanThatTheRoomDoesNotHaveIsSkipped()
    {
        // a background wall model of the plan whose product file is gone
        Write("User/demo_user/Plan/S001bjk/plan.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><note><scenenumber psbparent='S001'>S001</scenenumber>" +
            "<version content='5.0'/><xml modename='BJK01_BJK' type='zhuan' texturename='BJK01_BJK.jpg' productname='1001' tiling='(1.000, 1.000)' " +
            "offset='(0.000, 0.000)' angle='0.000' openzf='0' zftiling='(1.000, 1.000)' zfwidth='0' zfcolorindex='-1' chamferzfid=''/><xml type='index' value='3'/></note>");
        // The texture named by the plan exists, but the room has no surface BJK01_BJK.
        Picture(DataPath + "/User/demo_user/Plan/S001bjk/BJK01_BJK.jpg", 8, 8);
        UserDataHelper.InsertPlan("S001bjk", "S001", "2020-01-02 15:04");
        OpenRoom("1");
        Host.StepUntil(() => !PlanController.IsLoadPlan);
        // Restoring still goes on past the missing surface: the index element's value 3 is applied
        // and the waiting box closes.
        Assert.Equal(3, TextureController.UserTexture.Index);
        Assert.Null(UguiWaitingBox.WaitingBox);
    }

    [Fact]
    public void AProductWhoseIdHasAnApostropheIsSavedAndRestored()
    {
        // The catalogue's only product has an apostrophe in its id, which appears in tile names,
        // XML attributes and object names.
        Write("Files/3/xml/products_content.xml", "<note><item cid=\"D'1001\" parentid='61' protype='public' title='雅白' src='1001.jpg' puthumb='1001p.jpg'/></note>");
        OpenRoom("1");
        Tap("Canvas(Clone)/UI/ProductPanel/Product/ScrollView/Viewport/ProductList/D'1001");
        Touch(Floor);
        foreach (string type in new[] { "HP01", "HP03", "HP04", "HP05" })
        {
            // Along turns the fourth character of the type into a position: "HP03" gives -1 + 0.5
            // * 2 = 0, so the four panels sit half a metre apart.
            HPBase hp = PlacePanel(type, Floor, new Vector3(Along(type), 0, 0), Vector3.up);
            // HP04 has no rings (its ring width is 0 in the sizing test), so its centre is paved
            // instead of R0.
            Touch(Part(hp, type == "HP04" ? "Center" : "R0").gameObject);
        }
        Save();
        // The order form lists the product under its full id.
        Assert.NotNull(Room(Order + "OrderWindows/ProductList/D'1001"));
        Host.Click(Room(Order + "OrderWindows/Close"));

        Reopen();
        Assert.Equal("常规铺贴@cg01@D'1001", PavedWith(Floor.transform));
        Assert.Equal(4, HPController.Init.HPS.Count);
        Assert.All(HPController.Init.HPS, hp => Assert.Equal("常规铺贴@cg01@D'1001", PavedWith(Part(hp, hp.name.StartsWith("HP04") ? "Center" : "R0"))));
    }

    /// <summary>A ph01 medallion template as its bundle holds it: the border, corner and centre pieces.</summary>
    static GameObject Medallion()
    {
        // The text describes a bundle with an 8x8 texture and the ph01 object, its components, its
        // child pieces and its layer. Unload(false) frees the bundle but keeps the instance that
        // has already been made.
        string bundle = Write("Files/3/assetbunldes/ph01", "texture Default = 8x8\nph01: BoxCollider, PinhuaChildPosition, PinhuaTypeObject\n  layer = Pinhua\n" +
            string.Concat(new[] { "Zhuanjiao", "Bodaxian", "Huapian" }.Select(f => "  PinhuaChildPosition." + f + " = Default\n")) +
            string.Concat(new[] { "leftup", "rightup", "leftbottom", "rightbottom", "centen", "centenup", "centenbottom", "centenleft", "centenright" }
                .Select(c => "  " + c + ": MeshRenderer\n    MeshRenderer.sharedMaterials = [m]\n")));
        AssetBundle ab = AssetBundle.LoadFromFile(bundle);
        GameObject ph = (GameObject)UnityEngine.Object.Instantiate(ab.LoadAsset("ph01"));
        ab.Unload(false);
        return ph;
    }

    [Fact]
    public void EveryElementOfAPlanComesBackAsItWasSaved()
    {
        OpenRoom("1");
        ChooseProduct();
        Touch(Room("S001/WallA"));
        Host.Click(Room(Bottom + "RejectButton"));
        // Clicking Shadow turns shadows off, and the restored plan must keep them off.
        Host.Click(Room("Canvas(Clone)/UI/RejectWindows/Shadow"));
        Host.Click(Room(Buttons + "Bodaxian"));
        // Creat adds a border line with the current product's texture, and the restore checks this
        // as Bodaxian0 under the floor.
        Host.Click(Room("Canvas(Clone)/UI/BodaxianWindows/Creat"));
        GameObject ph = Medallion();
        ph.name = "ph01*A1";
        ph.transform.position = new Vector3(-1, 0.01f, 1);
        PinhuaChildPosition parts = ph.GetComponent<PinhuaChildPosition>();
        parts.w = 0.8f;
        parts.h = 0.6f;
        parts.Huapian = new Texture2D(8, 8) { name = "1001" };
        parts.Initialize();
        // The medallion is added to the controller's list directly, with a 16x16 picture, so the
        // plan saves it with its 0.8 x 0.6 size.
        PinhuaController.UserController.PinhuaList.Add(new PinhuaData(new Texture2D(16, 16), ph));
        foreach (string type in new[] { "HP01", "HP02", "HP03", "HP04", "HP05" })
        {
            HPBase hp = PlacePanel(type, Room("S001/WallB"), new Vector3(-2, 1.4f, Along(type)), Vector3.right);
            Touch(Part(hp, type == "HP04" ? "Center" : "R0").gameObject);
        }
        string first = Save();
        // Both files of the first save are kept, after dropping the sign of rounded zeros, so they
        // can be compared with a save made after restoring.
        string[] saved = new[] { "/plan.xml", "/paving.xml" }.Select(x => Unsigned(File.ReadAllText(first + x))).ToArray();
        Host.Click(Room(Order + "OrderWindows/Close"));

        Reopen();
        Assert.False(RejectController.Init.IsEnableShadow);
        Assert.Equal("1001", BodaxianController.Init.BodaxianList.Single().LineTexture.name);
        Assert.Equal("1001", PavedWith(Room("S001/Floor/Bodaxian0").transform));
        PinhuaChildPosition restored = PinhuaController.UserController.PinhuaList.Single().PinhuaObject.GetComponent<PinhuaChildPosition>();
        Assert.Equal(new Vector2(0.8f, 0.6f), new Vector2(restored.w, restored.h));
        Assert.Equal(5, HPController.Init.HPS.Count);
        string second = Save();
        // Saving the restored plan must reproduce both files exactly, which checks that every
        // element round-trips unchanged.
        Assert.Equal(saved, new[] { "/plan.xml", "/paving.xml" }.Select(x => Unsigned(File.ReadAllText(second + x))));
    }

    /// <summary>Without the sign of a rounded zero ("-0.0000").</summary>
    static string Unsigned(string xml) { return System.Text.RegularExpressions.Regex.Replace(xml, @"-(0\.0+)\b", "$1"); }

    /// <summary>Panels of the five types side by side, half a metre apart.</summary>
    static float Along(string type) { return -1 + 0.5f * (type[3] - '1'); }

    [Fact]
    public void APlanOfAnotherVersionIsRefusedAndTheWaitingBoxClosesAlsoWithoutItsXml()
    {
        // The plan says version 4.0 and has no surfaces, only an index.
        Write("User/demo_user/Plan/S001old/plan.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><note><scenenumber psbparent='S001'>S001</scenenumber>" +
            "<version content='4.0'/><xml type='index' value='3'/></note>");
        UserDataHelper.InsertPlan("S001old", "S001", "2020-01-02 15:04");
        OpenRoom("1");
        Host.StepUntil(() => !PlanController.IsLoadPlan);
        Assert.Equal("由于系统功能更新，您当前的方案已经不可用！", Message);
        // A refused plan applies nothing, so the index stays 0 and the waiting box is closed.
        Assert.Equal(0, TextureController.UserTexture.Index);
        Assert.Null(UguiWaitingBox.WaitingBox);

        Ok();
        // Restoring a folder with no plan.xml still shows the waiting box, closes it within three
        // steps and shows no message box.
        PlanController.UserPlan.RestorePlan("S001gone");
        Assert.NotNull(UguiWaitingBox.WaitingBox);
        Host.Step(3);
        Assert.Null(UguiWaitingBox.WaitingBox);
        Assert.Null(UguiMessageBox.MessageBox);
    }

    [Fact]
    public void AFreePieceOfAPlanComesBackWithItsTexturePlaceSizeAndLocks()
    {
        // A free piece is stored with its position, rotation and scale, its grout flag and its UV
        // lock.
        Write("User/demo_user/Plan/S001free/plan.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><note><scenenumber psbparent='S001'>S001</scenenumber>" +
            "<version content='5.0'/><xml modename='Product0' type='housepinhua' texturename='Product0.jpg' productname='常规铺贴@cg01@1001' iszhuanfeng='True' " +
            "position='(1.0, 0.0, 2.0)' rotation='(0.0, 90.0, 0.0)' scale='(600.0, 1.0, 300.0)' islockuv='True'/></note>");
        Picture(DataPath + "/User/demo_user/Plan/S001free/Product0.jpg", 8, 8);
        UserDataHelper.InsertPlan("S001free", "S001", "2020-01-02 15:04");
        OpenRoom("1");
        Host.StepUntil(() => !PlanController.IsLoadPlan);
        // The two extra steps let the restored piece finish setting itself up after loading ends.
        Host.Step(2);
        DragMode piece = Room("S001/Product0").GetComponent<DragMode>();
        Assert.Equal("常规铺贴@cg01@1001", PavedWith(piece.transform.Find("Zhuan")));
        Assert.Equal(new Vector3(1, 0, 2), piece.transform.localPosition);
        Assert.Equal(new Vector3(600, 1, 300), piece.DefaultScale);
        // Position locking is not set by the XML, so it stays off.
        Assert.True(piece.IsLockUV && piece.IsZhuanFeng && !piece.IsLockPosition);

        // The floor is paved so the plan can be saved again. Reopening then checks that the piece
        // survives a save of its own.
        ChooseProduct();
        Touch(Floor);
        Save();
        Host.Click(Room(Order + "OrderWindows/Close"));
        Reopen();
        piece = Room("S001/Product0").GetComponent<DragMode>();
        Assert.Equal("常规铺贴@cg01@1001", PavedWith(piece.transform.Find("Zhuan")));
        Assert.Equal(new Vector3(600, 1, 300), piece.DefaultScale);
        Assert.True(piece.IsLockUV);
    }

    [Fact]
    public void EachPanelTypeInsetsItsRingsAndKeepsItsMinimumSize()
    {
        OpenRoom("1");
        foreach (string type in new[] { "HP01", "HP02", "HP03", "HP04", "HP05" })
        {
            HPBase hp = PlacePanel(type, Floor, new Vector3(Along(type), 0, 0), Vector3.up);
            Host.Step();
            // Ring widths per type in metres: HP01 0.4, HP02 0.4, HP03 0.2, HP04 0, HP05 0.4. A 1
            // m panel's centre is 1 minus that, and the minimum size equals it except for HP04,
            // which keeps 0.1.
            float rings = new[] { 0.4f, 0.4f, 0.2f, 0, 0.4f }[type[3] - '1'];
            Assert.Equal(type == "HP04" ? 0.1f : rings, hp.MinSize.x, 4);
            Near(new Vector2(1 - rings, 1 - rings), Part(hp, "Center").GetComponent<HPCenter>().Size);
        }
        HPBase hp1 = HPController.Init.HPS[0];
        // On HP01, each ring inward is 0.1 smaller on both sides, so R1 is 0.9 and R2 is 0.7.
        Near(new Vector2(0.9f, 0.9f), Part(hp1, "R1").GetComponent<HPRect>().Size);
        Near(new Vector2(0.7f, 0.7f), Part(hp1, "R2").GetComponent<HPRect>().Size);

        Host.Click(Room(Buttons + "MoveButton"));
        Touch(hp1.gameObject);
        // A width below the minimum is raised to it: 100 mm becomes 400 mm, HP01's 0.4 m.
        Input("WidthInput", "100");
        Assert.Equal("400", Room(HPUI + "WidthInput").GetComponent<InputField>().text);
        Assert.Equal(0.4f, hp1.Width, 4);
        // A ring width of 5000 mm is lowered to 1000 mm.
        Input("RectPanel/R1/Input", "5000");
        Assert.Equal("1000", Room(HPUI + "RectPanel/R1/Input").GetComponent<InputField>().text);
        // R0 cannot go below 50 mm. The wider rings raise the panel's minimum size to 2.2 m.
        Input("RectPanel/R0/Input", "10");
        Assert.Equal(50, ((HP01)hp1).R0Width);
        Assert.Equal(2.2f, hp1.MinSize.x, 4);
        // Minuse cannot take the height below the new minimum, so it ends at 2.2.
        Host.Click(Room(HPUI + "Height/Minuse"));
        Assert.Equal(2.2f, hp1.Height, 4);
    }

    [Fact]
    public void TheOrderFormTotalsThePlansProductsAndListsItsPackages()
    {
        // The picture for paving cg01 is what the package list shows for each paving.
        Picture(DataPath + "/Files/3/assetbunldeimages/Convention/cg01.jpg", 8, 8);
        OpenRoom("1");
        ChooseProduct();
        Touch(Floor);
        // A border line textured with 9009 is added, a product the catalogue does not have, so one
        // package ends up with no products.
        BodaxianController.Init.BodaxianList.Add(new BodaxianData("Bodaxian0", new Texture2D(8, 8) { name = "9009" }));
        string dir = Save();
        Host.Step();
        Assert.Equal("S001  " + Path.GetFileName(dir), Room(Order + "OrderWindows/PlanName").GetComponent<Text>().text);
        Assert.Equal(1024, Room(Order + "OrderWindows/SceneImage").GetComponent<RawImage>().texture.width);
        Transform line = Room(Order + "OrderWindows/ProductList").transform.Cast<Transform>().Single();
        Assert.Equal("雅白", line.Find("ProductName").GetComponent<Text>().text);
        // The total is 0.00 until a price is entered. With price 12.5, Add raises the count to 2,
        // giving 12.5 × 2 = 25.00.
        Assert.Equal("0.00", Room(Order + "OrderWindows/Total").GetComponent<Text>().text);
        Host.Type(line.Find("PriceInputField").GetComponent<InputField>(), "12.5");
        Host.Click(line.Find("Add").gameObject);
        Host.Type(line.Find("NoteInputField").GetComponent<InputField>(), "客厅");
        Assert.Equal("25.00", Room(Order + "OrderWindows/Total").GetComponent<Text>().text);
        Assert.Equal("客厅", line.GetComponent<OrderProduct>().Note);

        Host.Click(Room(Order + "OrderWindows/Package"));
        Host.StepUntil(() => Room(Order + "PackageWindows").activeSelf);
        Assert.False(Room(Order + "OrderWindows").activeSelf);
        Transform[] pavings = Room(Order + "PackageWindows/PavingList").transform.Cast<Transform>().ToArray();
        // Every package shows the paving name and its number in upper case, with a picture.
        Assert.All(pavings, p => Assert.Equal("常规铺贴\nCG01", p.Find("PavingText").GetComponent<Text>().text));
        Assert.All(pavings, p => Assert.NotNull(p.Find("PavingImage").GetComponent<RawImage>().texture));
        // The floor's package holds product 1001 with its name, type and size from the catalogue.
        Transform floor = pavings.Single(p => p.Find("ProductList").childCount == 1).Find("ProductList/1001");
        Assert.Equal(new[] { "雅白", "抛光砖", "800*800" }, new[] { "ProductName", "ProductType", "ProductSize" }.Select(t => floor.Find(t).GetComponent<Text>().text));
        Transform gone = pavings.Single(p => p.Find("ProductList").childCount == 0);
        Assert.True(gone.Find("Message").gameObject.activeSelf);
        // The package of the missing product shows the off-the-shelf message instead of a list.
        Assert.Equal("该产品已经下架", gone.Find("Message").GetComponent<Text>().text);
        Host.Click(floor.Find("ProductImage").gameObject);
        Host.Step();
        Assert.StartsWith("品名：雅白", Host.Find("ShowProductCanvas/Message").GetComponent<Text>().text);

        Host.Click(Room(Order + "PackageWindows/Back"));
        Host.Step();
        Assert.True(Room(Order + "OrderWindows").activeSelf);
        // Going back empties the package list, so opening it again builds it fresh.
        Assert.Equal(0, Room(Order + "PackageWindows/PavingList").transform.childCount);
        Host.Click(Room(Order + "OrderWindows/Close"));
        Assert.False(Room(Order.TrimEnd('/')).activeSelf);
        Assert.True(Room("Canvas(Clone)/UI").activeSelf);
    }
}
