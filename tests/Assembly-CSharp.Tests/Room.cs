using System.Collections.Generic;
using System.IO;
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
        UserDataHelper.CreatUserSceneDataBase();
        GlobalClass.ProductMenuNodes = null;
        GlobalClass.Products = null;
        Write("Files/3/xml/products_menu.xml", "<note><menu tid='61' parentid='1109' title='抛光砖' prodiy='0' protype='0'/></note>");
        Write("Files/3/xml/products_content.xml", "<note><item cid='1001' parentid='61' protype='0' title='雅白' ptitle='抛光砖' src='1001.jpg' " +
            "puthumb='1001p.jpg' bigthumb='1001b.jpg' size='800*800'/></note>");
        foreach (string image in new[] { "1001.jpg", "1001p.jpg", "1001b.jpg" }) Picture(DataPath + "/Files/3/uploadfile/" + image, 8, 8);
        Directory.CreateDirectory(DataPath + "/Files/scene");
        foreach (string number in new[] { "S001", "S002", "S003" })
            File.WriteAllBytes(DataPath + "/Files/scene/" + number + ".scene", SceneFile(number, "1.0"));
    }

    public override void Dispose()
    {
        UserDataHelper.Role = "4";
        Host.ScreenWidth = 1024;
        base.Dispose();
    }

    protected static void Picture(string path, int w, int h)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, new Texture2D(w, h).EncodeToJPG());
    }

    protected static void OpenRoom(string id)
    {
        OpenLibrary();
        Click("ScenePage/List/" + id);
        Host.StepUntil(() => UIController.UIObject != null && SceneManager.GetSceneByName(GlobalClass.OpenSceneName).isLoaded);
        Host.Step(3);
    }

    protected static GameObject Room(string path) { return Host.Find(path); }

    protected static string Message { get { return UguiMessageBox.MessageBox.GetComponent<UguiMessageBox>().Message.text; } }
}
