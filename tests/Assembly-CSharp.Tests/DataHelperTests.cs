/*
 * Exercises DataHelper's scene queries and its user and login records on the app database that
 * CreateAllSceneDataBase makes. Each test builds on the empty data folder EngineTest prepares.
 * Scenes are inserted through a DataHelper instance that is closed before the static queries run.
 */
using System.Data;
using System.Linq;
using Xunit;

public class DataHelperTests : EngineTest
{
    /// <summary>
    /// Ids keeps row order, so each assertion also checks how a query sorts.
    /// </summary>
    static string[] Ids(DataTable t) { return t.Rows.Cast<DataRow>().Select(r => r["id"].ToString()).ToArray(); }

    [Fact]
    public void TheAppDatabaseHoldsTheScenesAndAnswersTheLibrarysQueries()
    {
        DataHelper.CreateAllSceneDataBase();
        var db = new DataHelper();
        // id, number, image, version, text, function space, style, product category, url, path, tour, clicks, area, layout, free, vip
        db.InsertScene("1", "S001", "1.jpg", "1.0", "客厅", "1,2", "11", "21", "u1", "p1", "1", "5", "80", "0", "0", "0");
        db.InsertScene("2", "S002", "2.jpg", "1.0", "餐厅", "2", "12", "21,22", "u2", "p2", "0", "9", "120", "0", "0", "0");
        db.InsertScene("3", "H001", "3.jpg", "1.0", "户型", "1", "11", "22", "u3", "p3", "0", "1", "60", "1", "0", "0");
        // Scene 3 is inserted again with version 2.0, yet lookup by id still returns the 1.0 row.
        db.InsertScene("3", "H001", "3.jpg", "2.0", "户型", "1", "11", "22", "u3", "p3", "0", "1", "60", "1", "0", "0");
        db.Close();

        // With every filter at "all", "New" order gives 2 then 1; scene 3 appears only when the
        // sixth argument is "1", which matches its layout value.
        Assert.Equal(new[] { "2", "1" }, Ids(DataHelper.SelectSceneByTypeAndStyle("all", "all", "all", false, "New", "0", "0")));
        Assert.Equal(new[] { "1" }, Ids(DataHelper.SelectSceneByTypeAndStyle("1", "all", "all", false, "New", "0", "0")));
        Assert.Equal(new[] { "2" }, Ids(DataHelper.SelectSceneByTypeAndStyle("all", "12", "22", false, "New", "0", "0")));
        // With the true flag only scene 1 remains, the only scene whose tour is "1".
        Assert.Equal(new[] { "1" }, Ids(DataHelper.SelectSceneByTypeAndStyle("all", "all", "all", true, "New", "0", "0")));
        Assert.Equal(new[] { "3" }, Ids(DataHelper.SelectSceneByTypeAndStyle("all", "all", "all", false, "New", "1", "0")));
        // "S0" matches S001 and S002; by area, 120 comes before 80.
        Assert.Equal(new[] { "2", "1" }, Ids(DataHelper.SelectSceneByText("S0", "Area", "0")));
        // By clicks 9, 5 and 1, the order is 2, 1, 3.
        Assert.Equal(new[] { "2", "1", "3" }, Ids(DataHelper.GetAllScene("Popularity")));
        Assert.Equal("1.0", DataHelper.SelectSceneBySceneId("3").Rows[0]["scene_version"].ToString());
        Assert.Equal("3", DataHelper.SelectSceneBySceneNumber("H001").Rows[0]["id"].ToString());
        Assert.Equal("2", DataHelper.SceneNumberToId("S002"));
        // H001 has no id here; the result is empty rather than null.
        Assert.Equal(string.Empty, DataHelper.SceneNumberToId("H001"));

        DataHelper.AddSceneClick("1");
        // Scene 1's click count goes from 5 to 6.
        Assert.Equal("6", DataHelper.GetSceneClick().Rows.Cast<DataRow>().Single(r => r["id"].ToString() == "1")["scene_clicksum"].ToString());

        Write("Files/3/xml/typeclass.xml", "<note><type id='1' parentid='0' name='客厅'/><type id='2' parentid='0' name='餐厅'/>" +
            "<type id='11' parentid='1' name='现代'/><type id='12' parentid='1' name='欧式'/></note>");
        // Clearing the cached nodes makes typeclass.xml be read; S001's style 11 and type 1 come
        // back as the style name, then the type name.
        GlobalClass.SceneTypeNodes = null;
        Assert.Equal(new[] { "现代", "客厅" }, DataHelper.GetSceneStyleAndType("S001"));
        Assert.Equal("欧式", DataHelper.GetSceneStyle("S002"));

        DataHelper.DeleteAllScene();
        Assert.Empty(Ids(DataHelper.GetAllScene("New")));
    }

    [Fact]
    public void TheAppDatabaseKeepsUsersAndTheLastLogin()
    {
        DataHelper.CreateAllSceneDataBase();
        DataHelper.SetUserInformation("li", "pw", "3", "示例品牌", "1111", "2027-01-01", "4", "3");
        // A second record under the same name replaces the first, so role and permissions come
        // from it.
        DataHelper.SetUserInformation("li", "pw2", "3", "示例品牌", "1011", "2027-01-01", "5", "3");
        Assert.Equal("5", DataHelper.GetRole("li"));
        Assert.Equal("1011", DataHelper.GetPermissions("li"));
        Assert.Equal(string.Empty, DataHelper.GetRole("nobody"));
        DataHelper.SetOfflineNum("li", "2");
        // Fields come back in write order without the name, and the last field is the offline
        // count just set.
        Assert.Equal(new[] { "pw2", "3", "示例品牌", "1011", "2027-01-01", "5", "2" }, DataHelper.GetUserInformation("li"));

        // With no login saved yet, the result is two empty strings.
        Assert.Equal(new[] { string.Empty, string.Empty }, DataHelper.GetLoginUser());
        DataHelper.SetLoginUser("li", "pw2");
        Assert.Equal(new[] { "li", "pw2" }, DataHelper.GetLoginUser());
    }
}
