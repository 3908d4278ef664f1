/*
 * Checks the user scene database helper against a freshly created database. Plans are stored per
 * scene number, looked up by latest time, listed newest first and deleted; template modes are then
 * stored, counted by type, fetched and removed.
 */
using System.Data;
using System.Linq;
using Xunit;

public class UserDataHelperTests : EngineTest
{
    [Fact]
    public void TheUserDatabaseKeepsPlansAndChosenTemplates()
    {
        UserDataHelper.CreatUserSceneDataBase();

        Assert.True(UserDataHelper.InsertPlan("方案一", "S001", "2026-12-10 09:00:00"));
        Assert.True(UserDataHelper.InsertPlan("方案二", "S001", "2026-12-10 15:00:00"));
        Assert.True(UserDataHelper.InsertPlan("方案三", "S002", "2026-12-10 16:00:00"));
        // For S001 the 15:00 plan is newer than the 09:00 one, so it is the last; a scene with no
        // plans gives an empty string.
        Assert.Equal("方案二", UserDataHelper.GetLastPlanName("S001"));
        Assert.Equal(string.Empty, UserDataHelper.GetLastPlanName("S009"));
        Assert.True(UserDataHelper.SelectPlanByName("方案一"));
        // Passes even though no plan has exactly "S00" as its scene number.
        Assert.True(UserDataHelper.ExistsSceneNumber("S00"));
        Assert.Equal(new[] { "方案三", "方案二", "方案一" }, UserDataHelper.GetPlan().Rows.Cast<DataRow>().Select(r => r["plan_name"].ToString()));
        UserDataHelper.DeletePlan("方案二");
        // With 方案二 gone, S001 falls back to its earlier plan.
        Assert.Equal("方案一", UserDataHelper.GetLastPlanName("S001"));

        UserDataHelper.InsertMode("cg01", "Convention");
        UserDataHelper.InsertMode("cg01", "Convention");
        UserDataHelper.InsertMode("ph01", "Pinhua");
        // cg01 was inserted twice yet counts once.
        Assert.Equal(1, UserDataHelper.GetModeSumByType("Convention"));
        Assert.Equal("ph01", UserDataHelper.SelectModeByType("Pinhua").Rows[0]["mode_name"].ToString());
        UserDataHelper.DeleteModeByName("cg01");
        Assert.False(UserDataHelper.ExistsModeByName("cg01"));
    }
}
