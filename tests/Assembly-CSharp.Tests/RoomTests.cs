/*
 * Drives the room scene end to end through the test host: each test opens a room from the library,
 * clicks its controls by hierarchy path and steps frames until the expected state appears.
 * Assertions read the program's static singletons, the loaded scenes, the scene database and the
 * files the program writes under DataPath and the server data folder. The frame steps after a
 * click matter, because several effects only appear once those frames have run.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The room scene: opened from the library, its start, toolbars, QR and going back.</summary>
public class RoomTests : RoomTest
{
    [Fact]
    public void ARoomOpensFromTheLibraryAndFromAFloorPlansHotspot()
    {
        OpenRoom("1");
        Assert.Equal("S001", SceneManager.GetActiveScene().name);
        Assert.False(Find("ScenePage").activeInHierarchy);
        Assert.Null(UguiWaitingBox.WaitingBox);
        // After a single open, the click counter stored for scene 1 reads back as 13.
        Assert.Equal("13", DataHelper.SelectSceneBySceneId("1").Rows[0]["scene_clicksum"].ToString());
        // Waiting for the trailing newline means the log line is complete before it is read.
        Host.StepUntil(() => File.Exists(ServerData + "/clicks.log") && File.ReadAllText(ServerData + "/clicks.log").EndsWith("\n"));
        Assert.Contains("scene_click 1 demo_user", File.ReadAllLines(ServerData + "/clicks.log"));

        Host.Click(Room(Buttons + "Back"));
        Host.Step();
        // The floor plan has a 60 by 40 image, a stored size of 600 by 400 and one hotspot, P1, at
        // (150, 200).
        var plan = new HXFile(new Texture2D(60, 40).EncodeToPNG(), new Vector2(600, 400),
            new List<HXFPointInformation> { new HXFPointInformation(new Vector2(150, 200), "P1", "客餐厅") });
        Write("Files/scene/H001.scene", PressData.StructToByte(new MySceneFile(PressData.Serialization(plan), "1.0")));
        Click("Tabs/HuXing");
        Click("ScenePage/List/5");
        Host.StepUntil(() => Host.Find("PeiShi/5/P1") != null);
        // The panel takes the plan's stored size of 600 by 400, not the 60 by 40 size of its
        // image.
        Assert.Equal(new Vector2(600, 400), Find("5").GetComponent<RectTransform>().sizeDelta);
        // Clicking the hotspot opens a room, and here that room is S003.
        Host.Click(Find("5/P1"));
        Host.StepUntil(() => UIController.UIObject != null && SceneManager.GetSceneByName("S003").isLoaded);
        Assert.Equal("S003", GlobalClass.OpenSceneName);
    }

    [Fact]
    public void AFreeMemberIsRefusedVipScenesAndAMissingFileIsReported()
    {
        UserDataHelper.Role = "5";
        new DataHelper().InsertScene("7", "S007", "img/S007.jpg", "1.0", "VIP", "1", "11", "21", "u", "scene/S007.scene", "0", "0", "40", "0", "0", "1");
        // The scene file exists, so the refusal can only come from the VIP check and not from a
        // missing file.
        Write("Files/scene/S007.scene", SceneFile("S001", "1.0"));
        OpenLibrary();
        Click("ScenePage/List/7");
        Host.Step(2);
        Assert.Equal("这个场景是VIP场景，暂未向免费用户开放使用", Message);
        Assert.False(SceneManager.GetSceneByName("S007").isLoaded);

        // The message box is dismissed first so that the next message can be read on its own.
        Ok();
        // The setup writes only S001 to S003, so this item is expected to find no scene file.
        Click("ScenePage/List/4");
        Host.Step(2);
        Assert.StartsWith("文件不存在", Message);
        // The waiting box must be closed on the failure path too.
        Assert.Null(UguiWaitingBox.WaitingBox);
    }

    [Fact]
    public void TheRoomStartsWithItsShadersCamerasUiQrAndReflection()
    {
        // The logo is written 220 wide, and the room shows it as a sprite 110 wide.
        Picture(DataPath + "/Files/3/DIYLogo.png", 220, 80);
        OpenRoom("1");
        Assert.Equal("MyShader/ZhuanDiffuse", Room("S001/Floor").GetComponent<MeshRenderer>().material.shader.name);
        Assert.NotNull(PublicModeClass.UserMode);
        Assert.Null(Host.Find("VRShowController(Clone)"));
        Assert.False(Room("Canvas(Clone)/UI/VRButton").activeSelf);
        // The QR image in the room encodes the scene name, which is checked by saving it as a PNG
        // and decoding it.
        Assert.Equal("S001", QRViewer.Decode(SavePng(Room("Canvas(Clone)/UI/QRWindows/QRImage").GetComponent<RawImage>().texture)));
        Assert.Equal(110, Room("Canvas(Clone)/UI/Logo").GetComponent<Image>().sprite.texture.width);
        Assert.Equal(0.4f, Room("Canvas(Clone)/UI/RejectWindows/FloorSlider").GetComponent<Slider>().value);
        Assert.Equal(new Color(1, 1, 1, 0.2f), Room("S001/SceneCanvas/WallReflection").GetComponent<RawImage>().color);

        Host.Click(Room(Buttons + "Back"));
        // The wider screen is set before the panoramic room opens, and that room creates a VR
        // controller and shows the VR button.
        Host.ScreenWidth = 1600;
        OpenRoom("2");
        Assert.Equal("MyShader/Zhuan", Room("S002/Floor").GetComponent<MeshRenderer>().material.shader.name);
        Assert.Equal("Unlit/Transparent", Room("S002/Panorama/Sphere").GetComponent<MeshRenderer>().material.shader.name);
        Assert.Equal("Sprites/Default", Room("S002/Panorama/Shadow").GetComponent<MeshRenderer>().material.shader.name);
        GameObject vr = Host.Find("VRShowController(Clone)");
        Assert.True(Room("Canvas(Clone)/UI/VRButton").activeSelf);
        Host.Click(Room("Canvas(Clone)/UI/VRButton"));
        Assert.True(vr.GetComponent<VRShowController>().IsVR);
        Assert.True(ModeStaticClass.ModeClass.CameraOrbitController.IsMove);
    }

    [Fact]
    public void ASecondModeStaticClassIsDestroyedWithoutStartingTheRoomAgain()
    {
        OpenRoom("1");
        // A second ModeStaticClass is added inside the open room, and the three steps that follow
        // let it start.
        new GameObject("Second", typeof(ModeStaticClass)).transform.SetParent(Room("S001").transform);
        Host.Step(3);
        Assert.Null(Room("S001/Second"));
        // Exactly one Canvas(Clone) root remains, so the room UI was not built a second time.
        Assert.Single(Host.Roots(), root => root.name == "Canvas(Clone)");
    }

    static string SavePng(Texture texture)
    {
        // The cast throws for any texture that is not a Texture2D; Write returns the path that the
        // decoder reads.
        return Write("qr.png", ((Texture2D)texture).EncodeToPNG());
    }

    [Fact]
    public void TheToolbarsOpenOneWindowAtATimeAndTheLeftButtonsSetTheModes()
    {
        OpenRoom("1");
        Host.Click(Room(Bottom + "QRCode"));
        // Twenty frames pass after each toolbar click before the windows are checked, and each
        // check shows that opening a window closes the one before it.
        Host.Step(20);
        Assert.True(Room("Canvas(Clone)/UI/QRWindows").activeSelf);
        Host.Click(Room(Bottom + "RejectButton"));
        Host.Step(20);
        Assert.False(Room("Canvas(Clone)/UI/QRWindows").activeSelf);
        Assert.True(Room("Canvas(Clone)/UI/RejectWindows").activeSelf);
        Host.Click(Room(Bottom + "CutButton"));
        Host.Step(20);
        Assert.True(CutController.UserCut.IsCut);
        Assert.False(Room("Canvas(Clone)/UI/RejectWindows").activeSelf);
        Host.Click(Room(Bottom + "ZFButton"));
        Host.Step(20);
        // Opening the ZF window also turns cut mode off.
        Assert.False(CutController.UserCut.IsCut);
        Assert.True(Room("Canvas(Clone)/UI/ZFWindows").activeSelf);
        Host.Click(Room(Bottom + "Process"));
        Host.Step(20);
        Assert.True(Room("Canvas(Clone)/UI/ProcessWindows").activeSelf);
        Host.Click(Room(Bottom + "HP"));
        Host.Step(20);
        Assert.False(Room("Canvas(Clone)/UI/ProcessWindows").activeSelf);
        Assert.Equal(5, Room("Canvas(Clone)/UI/HPPanel/List").transform.childCount);
        // No frames are stepped here, so this window switch must take effect within the click
        // itself.
        Host.Click(Room(Bottom + "Convention"));
        Assert.False(Room("Canvas(Clone)/UI/HPPanel").activeSelf);
        Assert.True(Room("Canvas(Clone)/UI/ConventionPanel").activeSelf);

        Host.Click(Room(Buttons + "ChangeModel"));
        Assert.Equal(ProductModel.Creat, TextureController.UserTexture.PM);
        // Choosing rotate after move leaves only rotate on.
        Host.Click(Room(Buttons + "MoveButton"));
        Host.Click(Room(Buttons + "RotateButton"));
        Assert.True(TextureController.UserTexture.IsRotate);
        Assert.False(TextureController.UserTexture.IsMove);
        Host.Click(Room(Buttons + "Location"));
        Assert.True(Room("S001/Location").activeSelf);
        Host.Click(Room(Buttons + "JiaJu"));
        Assert.True(Room("S001/SceneCanvas/ImageList").activeSelf);
        Assert.False(Room("S001/JiaJu").activeSelf);
        // The Controller button hides the bottom middle bar and collapses the left panel to a
        // height of 0.
        Host.Click(Room("Canvas(Clone)/UI/Controller"));
        Host.Step(20);
        Assert.False(Room("Canvas(Clone)/UI/Bottom/BottomMiddle").activeSelf);
        Assert.Equal(0, Room("Canvas(Clone)/UI/Left").GetComponent<RectTransform>().sizeDelta.y);
    }

    [Fact]
    public void TheScenesQrIsSavedAndPrinted()
    {
        OpenRoom("1");
        Host.Click(Room(Bottom + "QRCode"));
        Host.Click(Room("Canvas(Clone)/UI/QRWindows/Save"));
        Host.StepUntil(() => UguiNoticeBox.NoticeBox != null);
        Assert.Equal("二维码保存成功", Notice);
        // The saved image is named after the open scene.
        Assert.True(File.Exists(DataPath + "/DCIM/S001.jpg"));
        Host.Click(Room("Canvas(Clone)/UI/QRWindows/Print"));
        Host.StepUntil(() => Directory.Exists(DataPath + "/Print"));
        // LoadImage replaces the 2 by 2 size, so the width and height checked below are those of
        // the printed file; Single also requires exactly one file in Print.
        var printed = new Texture2D(2, 2);
        printed.LoadImage(File.ReadAllBytes(Directory.GetFiles(DataPath + "/Print").Single()));
        Assert.Equal(384, printed.width);
        Assert.Equal(384, printed.height);
    }

    [Fact]
    public void AScannedProductQrSelectsTheProductAndShowsItsInformation()
    {
        OpenRoom("1");
        ScanQr(GlobalClass.NetworkUrl + "/front/?a=product&id=1001&brandid=3");
        Assert.Equal("1001", TextureController.UserTexture.SelectTexture.name);
        // The convention texture name ends in the scanned product id.
        Assert.Equal("常规铺贴@cg01@1001", ConventionController.UserConvention.ConventionTexture.name);
        Assert.Equal("产品加载完毕，您可以直接点击铺贴位置进行铺贴！", Message);

        Host.Click(Room(Buttons + "ProductInfo"));
        Assert.Equal("品名：雅白        类别：抛光砖        尺寸：800*800        ", Host.Find("ShowProductCanvas/Message").GetComponent<Text>().text);

        // Product 9009 exists only in the server's folder for brand 3, so a width of 30 proves
        // that the selected texture was downloaded.
        Picture(ServerData + "/product/3/9009.jpg", 30, 20);
        ScanQr(GlobalClass.NetworkUrl + "/front/?a=product&id=9009&brandid=3");
        Assert.Equal("9009", TextureController.UserTexture.SelectTexture.name);
        Assert.Equal(30, TextureController.UserTexture.SelectTexture.width);

        // The server has no file for 9010, so the download fails.
        ScanQr(GlobalClass.NetworkUrl + "/front/?a=product&id=9010&brandid=3");
        Assert.Equal("下载失败，文件可能不存在", Message);
        // A link that is not a product is handed to the host to open as a URL.
        ScanQr(GlobalClass.NetworkUrl + "/front/?a=about");
        Assert.Equal(GlobalClass.NetworkUrl + "/front/?a=about", Host.OpenedUrls.Last());
    }

    [Fact]
    public void BackGoesToTheLibraryAndUnloadsTheRoom()
    {
        OpenRoom("1");
        // The Floating object is hidden while a room is open and shown again after Back.
        Assert.False(Host.Find("Floating").activeSelf);
        Host.Click(Room(Buttons + "Back"));
        Host.Step();
        Assert.False(SceneManager.GetSceneByName("S001").isLoaded);
        Assert.Null(Host.Find("Canvas(Clone)"));
        Assert.True(Find("ScenePage").activeInHierarchy);
        Assert.True(Host.Find("Floating").activeSelf);

        OpenRoom("1");
        // Even when HideSceneName names no scene, Back still leaves PeiShi active and S001
        // unloaded.
        GlobalClass.HideSceneName = "Gone";
        Host.Click(Room(Buttons + "Back"));
        Host.Step(2);
        Assert.Equal("PeiShi", SceneManager.GetActiveScene().name);
        Assert.False(SceneManager.GetSceneByName("S001").isLoaded);
    }
}
