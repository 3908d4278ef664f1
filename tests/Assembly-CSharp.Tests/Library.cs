using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scene library "PeiShi" as the start builds it, on data made with the program's own code: the brand's
/// typeclass.xml and layout.xml, the scene list in the app database, scene files in PressData's format on the server.
/// </summary>
public abstract class LibraryTest : ServerTest
{
    /// <summary>
    /// Parents 5, 6 and 7 have no type of their own. 71-711 and 72-721 give two-level chains that
    /// the scenes' categories can name.
    /// </summary>
    protected const string Typeclass = "<note><type id='1' parentid='0' name='客厅'/><type id='2' parentid='0' name='餐厅'/>" +
        "<type id='11' parentid='1' name='现代'/><type id='12' parentid='1' name='欧式'/><type id='21' parentid='2' name='抛光砖'/>" +
        "<type id='22' parentid='2' name='仿古砖'/><type id='51' parentid='5' name='两室'/><type id='61' parentid='6' name='简约'/>" +
        "<type id='71' parentid='7' name='广州'/><type id='72' parentid='7' name='佛山'/><type id='711' parentid='71' name='保利花园'/>" +
        "<type id='721' parentid='72' name='万科城'/></note>";

    protected LibraryTest()
    {
        // Both are static caches. Clearing them makes the files written next be read, not an
        // earlier test's data.
        GlobalClass.SceneTypeNodes = null;
        GlobalClass.HXLayout = null;
        Write("Files/3/xml/typeclass.xml", Typeclass);
        Write("Files/3/xml/layout.xml", "<note><layout id='5'><point title='客餐厅' scene='S003'/></layout></note>");
        DataHelper.CreateAllSceneDataBase();
        var db = new DataHelper();
        string url = GlobalClass.NetworkUrl + "/upload/";
        // id, number, image, version, text, function, style, category, url, path, tour, clicks, area, layout, free, vip
        db.InsertScene("1", "S001", "img/S001.jpg", "1.0", "客厅", "1", "11", "21", url + "S001.scene", "scene/S001.scene", "1", "12", "35", "0", "0", "0");
        db.InsertScene("2", "S002", "img/S002.jpg", "1.1", "餐厅", "2", "12", "22", url + "S002.scene", "scene/S002.scene", "0", "30", "18", "0", "0", "0");
        // S003 lists two functions and two categories, comma-separated, so one scene can match
        // several filters.
        db.InsertScene("3", "S003", "img/S003.jpg", "1.0", "客餐厅", "1,2", "11", "21,22", url + "S003.scene", "scene/S003.scene", "0", "5", "50", "0", "0", "0");
        db.InsertScene("4", "S004", "img/S004.jpg", "1.0", "缺失", "2", "12", "22", url + "S004.scene", "scene/S004.scene", "0", "1", "10", "0", "0", "0");
        // H001's category is written parent-child as 71-711, and its layout flag is 1, unlike the
        // other rows.
        db.InsertScene("5", "H001", "img/H001.jpg", "1.0", "两室", "51", "61", "71-711", url + "H001.scene", "scene/H001.scene", "0", "3", "90", "1", "0", "0");
        db.Close();
        Host.RegisterScene("PeiShi", SceneFromFile("PeiShi"));
        Host.RegisterScene("DrawHome", SceneFromFile("DrawHome"));
    }

    static Func<System.Collections.Generic.IEnumerable<GameObject>> SceneFromFile(string name)
    {
        string dir = Path.Combine(AppContext.BaseDirectory, "Scenes");
        // The file is read once. The returned function parses it on every load, so each load
        // builds new objects.
        string text = File.ReadAllText(Path.Combine(dir, name + ".scene"));
        return () => Host.ReadView(text, dir);
    }

    /// <summary>A scene file as the server gives it: a scene bundle in PressData's format (a room of example/bundles, or an empty one).</summary>
    protected static byte[] SceneFile(string number, string version)
    {
        string bundle = Path.Combine(AppContext.BaseDirectory, "Bundles", number + ".scene");
        // A number with no bundle gets an empty room, so any number can be served.
        string text = File.Exists(bundle) ? File.ReadAllText(bundle) : "scene " + number + "\nRoom: RectTransform\n";
        return PressData.StructToByte(new MySceneFile(Encoding.UTF8.GetBytes(text), version));
    }

    protected static void OpenLibrary()
    {
        SceneManager.LoadScene("PeiShi");
        // Steps three frames so the loaded scene's objects have started before the list is read.
        Host.Step(3);
    }

    protected static GameObject Find(string path) { return Host.Find("PeiShi/" + path); }

    protected static void Click(string path) { Host.Click(Find(path)); }

    /// <summary>The scene numbers the list shows, in order.</summary>
    protected static string[] Shown()
    {
        // Hidden rows stay in the list but are filtered out here, and the order follows the
        // children.
        return Find("ScenePage/List").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf)
            .Select(t => t.Find("Number").GetComponent<Text>().text).ToArray();
    }

    protected static string State(string id) { return Find("ScenePage/List/" + id + "/State").GetComponent<Text>().text; }
}
