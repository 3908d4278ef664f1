/*
 * Exercises the scene library window. Each test opens it and then clicks filters, tabs, search,
 * favourite and download buttons. It reads back the scene numbers shown, the title, the per-id
 * states and the download list. Scene files under Files/scene and server copies under upload
 * decide those states through their version. Downloads run over several steps, so tests step the
 * host until the states stop changing.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PeiZhuanTests : LibraryTest
{
    /// <summary>
    /// The title is three filter labels joined by -, with 全部 standing for each all choice.
    /// </summary>
    static string Title { get { return Find("Title").GetComponent<Text>().text; } }

    [Fact]
    public void TheLibraryShowsTheFiltersOfTypeclassAndTheScenesOfTheDatabase()
    {
        OpenLibrary();
        Assert.Equal(new[] { "all", "1", "2" }, Find("SceneTypePanel1/FunctionList").transform.Cast<Transform>().Select(t => t.name));
        Assert.Equal("欧式", Find("SceneTypePanel1/SpaceStyleList/12/Label").GetComponent<Text>().text);
        Assert.Equal(new[] { "all", "711", "721" }, Find("SceneTypePanel1/HouseList").transform.Cast<Transform>().Select(t => t.name));
        // With no filter, all four scenes show in this order.
        Assert.Equal(new[] { "S004", "S003", "S002", "S001" }, Shown());
        Assert.Equal("全部-全部-全部", Title);
    }

    [Fact]
    public void EachFilterAndSortNarrowsOrOrdersTheListAndTheTitleNamesIt()
    {
        OpenLibrary();
        // Function 1 keeps S003 and S001, and adding product category 22 keeps only S003. The
        // title then names the function, style and category.
        Click("SceneTypePanel1/FunctionList/1");
        Assert.Equal(new[] { "S003", "S001" }, Shown());
        Click("SceneTypePanel1/ProductCateList/22");
        Assert.Equal(new[] { "S003" }, Shown());
        Assert.Equal("客厅-全部-仿古砖", Title);
        Click("SceneTypePanel1/ProductCateList/all");
        Click("SceneTypePanel1/SpaceStyleList/11");
        // With style 11 and the area sort, S003 comes before S001. VR narrows the list to S001,
        // and a second click removes that filter.
        Click("ExtraList/Area");
        Assert.Equal(new[] { "S003", "S001" }, Shown());
        Click("VRToggle");
        Assert.Equal(new[] { "S001" }, Shown());
        Click("VRToggle");
        Click("SceneTypePanel1/FunctionList/all");
        Click("SceneTypePanel1/SpaceStyleList/all");
        // Popularity orders all four scenes differently from the default order.
        Click("ExtraList/Popularity");
        Assert.Equal(new[] { "S002", "S001", "S003", "S004" }, Shown());
    }

    [Fact]
    public void TheHouseTabsShowHouseLayoutsByCityAndHouse()
    {
        OpenLibrary();
        // The LouPan tab lists house layouts. City 72 leaves only 721 in the house list and shows
        // no layout; city 71 with house 711 shows H001 and titles the city and house.
        Click("Tabs/LouPan");
        Assert.Equal(new[] { "H001" }, Shown());
        Click("SceneTypePanel1/CityList/72");
        Assert.Equal(new[] { "all", "721" }, Find("SceneTypePanel1/HouseList").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
        Assert.Empty(Shown());
        Click("SceneTypePanel1/CityList/71");
        // A step lets the house list update for city 71 before 711 is clicked.
        Host.Step();
        Click("SceneTypePanel1/HouseList/711");
        Assert.Equal(new[] { "H001" }, Shown());
        Assert.Equal("广州-保利花园", Title);
        Click("SceneTypePanel1/CityList/72");
        Click("Tabs/HuXing");
        Assert.Equal(new[] { "H001" }, Shown());
        // Single returns to the four scenes.
        Click("Tabs/Single");
        Assert.Equal(4, Shown().Length);
    }

    [Fact]
    public void TheStatesSplitDownloadedFromNotDownloadedAndShowOutOfDateFiles()
    {
        // Local files for S001 and S002 at version 1.0 make id 1 downloaded, id 2 out of date and
        // id 3 not downloaded.
        Write("Files/scene/S001.scene", SceneFile("S001", "1.0"));
        Write("Files/scene/S002.scene", SceneFile("S002", "1.0"));
        OpenLibrary();
        Assert.Equal("已下载", State("1"));
        Assert.Equal("有更新", State("2"));
        Assert.Equal("未下载", State("3"));
        // The downloaded filter includes the out-of-date S002.
        Click("StateList/DownLoad");
        Assert.Equal(new[] { "S002", "S001" }, Shown());
        Click("StateList/NoDownLoad");
        Assert.Equal(new[] { "S004", "S003" }, Shown());
    }

    [Fact]
    public void SearchMapsKeywordsToFiltersOrMatchesNumbersAndTakesQrAndVoice()
    {
        OpenLibrary();
        InputField box = Find("SelectTextBox").GetComponent<InputField>();
        // A sentence is mapped onto style and function keywords and gives S004 and S002. Text such
        // as S00 is matched against scene numbers, S0011 matches none, and empty text shows all
        // four.
        Host.Type(box, "欧式的餐厅");
        Assert.Equal(new[] { "S004", "S002" }, Shown());
        Host.Type(box, "S00");
        Assert.Equal(4, Shown().Length);
        Host.Type(box, "S0011");
        Assert.Empty(Shown());
        Host.Type(box, "");
        Assert.Equal(4, Shown().Length);
        Host.Type(box, "S0011");
        Click("SceneTypePanel1/FunctionList/1");
        Host.Type(box, "S0011");
        Assert.Empty(Shown());

        // Voice and QR results are written into the box and searched like typed text.
        Device.Speech = "现代";
        Click("ASRBtn");
        Assert.Equal("现代", box.text);
        Assert.Equal(new[] { "S003", "S001" }, Shown());

        CameraQr("S002");
        Click("QRBtn");
        Assert.Equal("S002", box.text);
        Assert.Equal(new[] { "S002" }, Shown());
    }

    [Fact]
    public void DownloadAllFetchesNewAndOutOfDateScenesAndShowsWhatFailed()
    {
        // S001 is 1.0 on the server against 0.9 locally, and S002 is 1.1 on both sides. S003 and
        // H001 exist only on the server, and S004 exists nowhere.
        WriteServer("upload/S001.scene", SceneFile("S001", "1.0"));
        WriteServer("upload/S002.scene", SceneFile("S002", "1.1"));
        WriteServer("upload/S003.scene", SceneFile("S003", "1.0"));
        WriteServer("upload/H001.scene", SceneFile("H001", "1.0"));
        Write("Files/scene/S001.scene", SceneFile("S001", "0.9"));
        Write("Files/scene/S002.scene", SceneFile("S002", "1.1"));
        // An unchanged write time shows that S002 is not fetched again.
        DateTime untouched = File.GetLastWriteTimeUtc(DataPath + "/Files/scene/S002.scene");
        OpenLibrary();

        Click("DownAllBtn");
        // Steps until the waiting box is gone and none of ids 1, 3, 4 and 5 reports state 2, then
        // takes two more steps.
        Host.StepUntil(() => UguiWaitingBox.WaitingBox == null && new[] { "1", "3", "4", "5" }.All(id => DownSceneController.Init.GetState(id) != 2));
        Host.Step(2);

        Assert.Equal("1.0", PressData.ByteToStruct(File.ReadAllBytes(DataPath + "/Files/scene/S001.scene")).Version);
        Assert.Equal(untouched, File.GetLastWriteTimeUtc(DataPath + "/Files/scene/S002.scene"));
        Assert.True(File.Exists(DataPath + "/Files/scene/S003.scene"));
        Assert.True(File.Exists(DataPath + "/Files/scene/H001.scene"));
        // S004 fails because the server has no file for it.
        Assert.Equal(new[] { "已下载", "已下载", "已下载", "下载失败" }, new[] { "1", "2", "3", "4" }.Select(State));
        Assert.Null(UguiWaitingBox.WaitingBox);

        Click("DownListBtn");
        var lines = Find("DownListWindow/DownList").transform.Cast<Transform>()
            .Select(t => t.Find("Number").GetComponent<Text>().text + ":" + t.Find("State").GetComponent<Text>().text);
        // The download list holds only the scenes it tried, so S002 is missing. Sorting makes the
        // check independent of completion order.
        Assert.Equal(new[] { "H001:下载成功", "S001:下载成功", "S003:下载成功", "S004:下载失败" }, lines.OrderBy(l => l));
    }

    [Fact]
    public void AFailedSceneQueuedAgainWhileAnotherDownloadsIsDownloadedAgain()
    {
        WriteServer("upload/S003.scene", SceneFile("S003", "1.0"));
        OpenLibrary();
        // S004 is queued to fail and S003 to succeed. Once S004 reaches state 1 it is queued again
        // while S003 may still be running, and it is expected to end in state 1 again rather than
        // be dropped.
        DownSceneController.Init.AddThreadDown("4", "S004");
        DownSceneController.Init.AddThreadDown("3", "S003");
        DownSceneController.Init.DownLoad();
        Host.StepUntil(() => DownSceneController.Init.GetState("4") == 1);
        DownSceneController.Init.AddThreadDown("4", "S004");
        Host.StepUntil(() => DownSceneController.Init.GetState("3") == 0 && DownSceneController.Init.GetState("4") != 2);
        Assert.Equal(1, DownSceneController.Init.GetState("4"));
    }

    [Fact]
    public void TheDownloadListIsShownWhileAThreadQueuesScenes()
    {
        OpenLibrary();
        // A second thread adds 300 entries while this thread keeps rebuilding the list. The test
        // passes when ShowDownSceneList does not throw while the queue grows.
        var queue = new System.Threading.Thread(() => { for (int i = 0; i < 300; i++) DownSceneController.Init.AddThreadDown("x" + i, "S" + i); });
        queue.Start();
        while (queue.IsAlive) DownSceneController.Init.ShowDownSceneList();
    }

    [Fact]
    public void FavouritesAreKeptListedByTheirFilterAndRemembered()
    {
        OpenLibrary();
        // Each Favorite click toggles its scene, so the second click on 3 removes it. Reopening
        // the library still lists only S001.
        Host.Click(Find("ScenePage/List/3/Favorite"));
        Assert.Equal("收藏成功", Notice);
        Host.Click(Find("ScenePage/List/1/Favorite"));
        Click("StateList/Favorites");
        Assert.Equal(new[] { "S003", "S001" }, Shown());
        Host.Click(Find("ScenePage/List/3/Favorite"));
        Assert.Equal(new[] { "S001" }, Shown());

        OpenLibrary();
        Click("StateList/Favorites");
        Assert.Equal(new[] { "S001" }, Shown());
    }

    [Fact]
    public void DrawHomeOpensOnTopOfTheLibrary()
    {
        OpenLibrary();
        // PlanId is set first so the test can show that opening DrawHome clears it. The library
        // scene PeiShi stays loaded and is recorded as hidden.
        DrawHome.UIController.PlanId = "plan";
        Click("DrawHomeBtn");
        Host.Step();
        Assert.Equal(string.Empty, DrawHome.UIController.PlanId);
        Assert.Equal("PeiShi", GlobalClass.HideSceneName);
        Assert.True(SceneManager.GetSceneByName("DrawHome").isLoaded);
        Assert.True(SceneManager.GetSceneByName("PeiShi").isLoaded);
        Assert.True(DrawHome.UIController.Init != null);
    }

    [Fact]
    public void HelpAndTheCalculatorOpenFromTheLibrary()
    {
        OpenLibrary();
        // Help opens the local HTML file in a web view, and the close button removes that web
        // view.
        Write("Files/help/PeizhuanHelp.html", "<html>帮助</html>");
        Click("HelpBtn");
        Host.StepUntil(() => !Host.Busy);
        Assert.Equal("file://" + DataPath + "/Files/help/PeizhuanHelp.html", Host.Find("UniWebViewObject(Clone)").GetComponent<UniWebView>().url);
        Host.Click(Host.Find("HelpCanvas/CloseBtn"));
        Host.Step();
        Assert.Null(Host.Find("UniWebViewObject(Clone)"));

        Click("JSQBtn");
        // 20 m² divided by 0.8 x 0.8 = 0.64 m² gives 31.25, shown rounded up as 32 tiles. A
        // negative area gives the input prompt instead.
        Host.Type(Host.Find("JSQView/Box/Area").GetComponent<InputField>(), "20");
        Host.Type(Host.Find("JSQView/Box/TileWidth").GetComponent<InputField>(), "800");
        Host.Type(Host.Find("JSQView/Box/TileHeight").GetComponent<InputField>(), "800");
        Host.Click(Host.Find("JSQView/Box/CalcBtn"));
        Assert.Equal("需要瓷砖32片", Host.Find("JSQView/Box/Result").GetComponent<Text>().text);
        Host.Type(Host.Find("JSQView/Box/Area").GetComponent<InputField>(), "-3");
        Host.Click(Host.Find("JSQView/Box/CalcBtn"));
        Assert.Equal("请输入面积和瓷砖尺寸", Host.Find("JSQView/Box/Result").GetComponent<Text>().text);
    }
}
