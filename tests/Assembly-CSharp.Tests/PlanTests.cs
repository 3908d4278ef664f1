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
    const string HPUI = "Canvas(Clone)/UI/HPUIPanel/";
    const string Order = "Canvas(Clone)/Order/";
    static GameObject Floor { get { return Room("S001/Floor"); } }

    public override void Dispose()
    {
        Environment.SetEnvironmentVariable("TZ", null);
        TimeZoneInfo.ClearCachedData();
        base.Dispose();
    }

    static void Tap(GameObject target, Vector3 point, Vector3 normal)
    {
        Host.SetPointerTarget(target, point, normal);
        Host.PointerDown(); Host.Step(); Host.PointerUp(); Host.Step();
    }

    static void Tap(GameObject target) { Tap(target, target.transform.position, target.transform.up); }

    /// <summary>Product 1001 is chosen by its QR code (the room's product selection), for paving by a tap.</summary>
    static void ChooseProduct()
    {
        Device.CameraImage = Path.Combine(DataPath, "scan.png");
        File.WriteAllBytes(Device.CameraImage, QRTool.CreatQRTextureForString(GlobalClass.NetworkUrl + "/front/?a=product&id=1001&brandid=3", 1).EncodeToPNG());
        Host.Click(Room(Buttons + "ScanQR"));
        Host.Step(2);
        Host.StepUntil(() => !Host.Busy && UguiWaitingBox.WaitingBox == null);
        Host.Click(UguiMessageBox.MessageBox.transform.Find("Box/OkBtn").gameObject);
    }

    static HPBase PlacePanel(string type, GameObject surface, Vector3 point, Vector3 normal)
    {
        Host.Click(Room(Bottom + "HP"));
        Host.Click(Room("Canvas(Clone)/UI/HPPanel/List/" + type));
        Tap(surface, point, normal);
        Host.Step();
        return HPController.Init.HPS.Last();
    }

    static Transform Part(HPBase hp, string name) { return hp.transform.Find(name + hp.Layer); }

    static string PavedWith(Transform t) { return t.GetComponent<MeshRenderer>().material.mainTexture?.name; }

    static void Near(Vector2 expected, Vector2 actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
    }

    static void Input(string path, string text) { Host.Type(Room(HPUI + path).GetComponent<InputField>(), text); }

    static string Save()
    {
        Host.Click(Room(Buttons + "Save"));
        Host.StepUntil(() => Room(Order.TrimEnd('/')).activeSelf || UguiNoticeBox.NoticeBox != null);
        return Directory.GetDirectories(DataPath + "/User/demo_user/Plan").OrderBy(Directory.GetCreationTimeUtc).Last();
    }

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
        Assert.Equal("HP01*0", hp.name);
        Assert.Equal(new Vector3(0.5f, 0, 0.5f), hp.transform.position);
        Assert.NotNull(Part(hp, "R2").GetComponent<HPRect>());
        Assert.False(Room("Canvas(Clone)/UI/HPPanel").activeSelf);
        Assert.Equal(ProductModel.Paving, TextureController.UserTexture.PM);
        Tap(Part(hp, "R0").gameObject);
        Tap(Part(hp, "Center").gameObject);
        Assert.Equal("常规铺贴@cg01@1001", PavedWith(Part(hp, "R0")));
        Material center = Part(hp, "Center").GetComponent<MeshRenderer>().material;
        Assert.Equal(new Vector2(75, 75), center.mainTextureScale);

        Host.Click(Room(Buttons + "MoveButton"));
        Tap(hp.gameObject);
        Assert.Equal("1000", Room(HPUI + "WidthInput").GetComponent<InputField>().text);
        Room(HPUI + "WidthSlider").GetComponent<Slider>().value = 2000;
        Input("HeightInput", "950");
        Host.Click(Room(HPUI + "Height/Add"));
        Assert.Equal(new Vector2(2, 1), new Vector2(hp.Width, hp.Height));
        Host.Click(Room(HPUI + "Lock"));
        Host.Click(Room(HPUI + "Width/Add"));
        Near(new Vector2(2.05f, 1.025f), new Vector2(hp.Width, hp.Height));
        Input("RectPanel/R0/Input", "100");
        Host.Click(Room(HPUI + "RectPanel/R2/Add"));
        Near(new Vector2(2.05f - 0.6f, 1.025f - 0.6f), Part(hp, "Center").GetComponent<HPCenter>().Size);
        Host.Click(Room(HPUI + "Single"));
        Assert.Equal(Vector2.one, center.mainTextureScale);
        Host.Click(Room(HPUI + "PlayAnim"));
        Assert.Equal(Vector3.one * 1.5f, hp.transform.Find("Top").localScale);
        Host.Step(40);
        Assert.Equal(Vector3.one, hp.transform.Find("Top").localScale);

        // dragging the right guide area a quarter metre widens the panel by half a metre and unlocks the ratio
        Host.SetPointerTarget(hp.transform.Find("Right").gameObject, new Vector3(1.525f, 0, 0.5f), Vector3.up);
        Host.PointerDown(); Host.Step();
        Host.SetPointerTarget(Floor, new Vector3(1.775f, 0, 0.5f), Vector3.up);
        Host.Step(); Host.PointerUp(); Host.Step();
        Assert.Equal(2.55f, hp.Width, 2);
        Assert.Equal(2550, Room(HPUI + "WidthSlider").GetComponent<Slider>().value);
        Assert.False(Room(HPUI + "Lock").GetComponent<Toggle>().isOn);

        HPBase second = PlacePanel("HP04", Floor, new Vector3(-1, 0, -1), Vector3.up);
        Assert.False(TextureController.UserTexture.IsMove);
        Host.Click(Room(Buttons + "MoveButton"));
        Tap(hp.gameObject);
        Host.Click(Room(HPUI + "First"));
        Assert.Equal(new[] { "HP04*0", "HP01*1" }, HPController.Init.HPS.Select(h => h.name));
        Assert.Equal(0.001f, hp.transform.Find("R00").localPosition.y);
        Host.Click(Room(HPUI + "Last"));
        Assert.Equal(new[] { 0, 1 }, new[] { hp.Layer, second.Layer });
        Host.Click(Room(HPUI + "Delete"));
        Host.Step();
        Assert.True(hp == null);
        Assert.Equal("HP04*0", HPController.Init.HPS.Single().name);
        Assert.False(Room(HPUI.TrimEnd('/')).activeSelf);
    }
}
