using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A room as the program opens it: the library's scene item opens a room of example/bundles (S001 a room, S002 a
/// panoramic room, S003 a small room); the brand has product 1001 in the room's product panel (menu 61 under 1109).
/// </summary>
public abstract class RoomTest : LibraryTest
{
    protected const string Buttons = "Canvas(Clone)/UI/Left/ScrollView/Viewport/ButtonList/";
    protected const string Bottom = "Canvas(Clone)/UI/Bottom/BottomList/";

    protected RoomTest()
    {
        // The user scene database has to exist before the library lists rooms.
        UserDataHelper.CreatUserSceneDataBase();
        Write("Files/3/xml/products_menu.xml", "<note><menu tid='61' parentid='1109' title='抛光砖' prodiy='0' protype='0'/></note>");
        Write("Files/3/xml/products_content.xml", "<note><item cid='1001' parentid='61' protype='0' title='雅白' ptitle='抛光砖' src='1001.jpg' " +
            "puthumb='1001p.jpg' bigthumb='1001b.jpg' size='800*800'/></note>");
        foreach (string image in new[] { "1001.jpg", "1001p.jpg", "1001b.jpg" }) Picture(DataPath + "/Files/3/uploadfile/" + image, 8, 8);
        // Each scene file wraps its bundle name and version 1.0, the way the library reads them.
        foreach (string number in new[] { "S001", "S002", "S003" }) Write("Files/scene/" + number + ".scene", SceneFile(number, "1.0"));
    }

    protected static void OpenRoom(string id)
    {
        OpenLibrary();
        Click("ScenePage/List/" + id);
        // The room is open only once its UI exists and the scene named in OpenSceneName has
        // loaded. The extra steps let its start run.
        Host.StepUntil(() => UIController.UIObject != null && SceneManager.GetSceneByName(GlobalClass.OpenSceneName).isLoaded);
        Host.Step(3);
    }

    protected static GameObject Room(string path) { return Host.Find(path); }

    /// <summary>Clicks a control of the room and lets what it starts finish.</summary>
    protected static void Tap(string path) { Host.Click(Room(path)); Settle(); }

    /// <summary>The pointer goes down and up on a point of a surface (of the named one, facing up).</summary>
    protected static void Touch(GameObject target, Vector3 point, Vector3 normal)
    {
        Host.SetPointerTarget(target, point, normal);
        // Each of down and up is followed by a frame step, so handlers see them in separate
        // frames.
        Host.PointerDown(); Host.Step(); Host.PointerUp(); Host.Step();
    }

    protected static void Touch(GameObject target) { Touch(target, target.transform.position, target.transform.up); }

    /// <summary>
    /// The point defaults to the origin of the named surface.
    /// </summary>
    protected static void Touch(string surface, Vector3 point = default(Vector3)) { Touch(Room(surface), point, Vector3.up); }

    /// <summary>Scans a QR code of the text with the room's ScanQR button and waits for what it loads.</summary>
    protected static void ScanQr(string text)
    {
        CameraQr(text);
        Host.Click(Room(Buttons + "ScanQR"));
        Settle();
    }
}
