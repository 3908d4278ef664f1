/*
 * Exercises the update prompt. Each test serves a version.xml whose android entry carries the
 * given version and force flag, adds an AppUpdate component, and lets it settle. It then checks
 * the message box and the host's opened URLs, quit request and errors.
 */
using UnityEngine;
using Xunit;

public class AppUpdateTests : ServerTest
{
    // The app is version GlobalClass.AppVersion = "1.0.7".
    void Check(string version, string force = "0")
    {
        // The ios entry's 9.9.9 is served next to the android entry, so the no-box cases show that
        // only the android entry's version is compared with 1.0.7.
        WriteServer("version.xml", "<note><xml type='ios' version='9.9.9' link='http://127.0.0.1/ios'/>" +
            "<xml type='android' version='" + version + "' link='http://127.0.0.1/app.apk' content='修复问题' force='" + force + "'/></note>");
        new GameObject("AppUpdate").AddComponent<AppUpdate>();
        Settle();
    }

    static UguiMessageBox Box { get { return UguiMessageBox.MessageBox == null ? null : UguiMessageBox.MessageBox.GetComponent<UguiMessageBox>(); } }

    [Fact]
    public void ANewerVersionOffersTheUpdateAndOkOpensTheLinkAndQuits()
    {
        Check("1.0.8");
        Assert.Contains("最新版本：1.0.8", Message);
        Assert.Equal("更新", Box.OkText.text);
        Assert.Equal("暂不更新", Box.CancelText.text);
        Assert.True(Box.CancelBtn.activeSelf);

        Ok();
        Assert.Equal(new[] { "http://127.0.0.1/app.apk" }, Host.OpenedUrls);
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void AForcedUpdateOffersOnlyOk()
    {
        Check("1.0.8", "1");
        Assert.False(Box.CancelBtn.activeSelf);
    }

    [Theory]
    [InlineData("1.0.10")]
    [InlineData("1.1")]
    [InlineData("1.0.7.1")]
    public void VersionsAreComparedPartByPart(string newer)
    {
        Check(newer);
        Assert.True(UguiMessageBox.IsShow);
    }

    [Theory]
    [InlineData("1.0.7")]
    [InlineData("1.0.6")]
    [InlineData("1.0")]
    public void AnEqualOrOlderVersionShowsNoBox(string version)
    {
        Check(version);
        Assert.False(UguiMessageBox.IsShow);
    }

    [Fact]
    public void AServerThatIsDownShowsNoBoxAndTheProgramGoesOn()
    {
        StopServer();
        Check("1.0.8");
        Assert.False(UguiMessageBox.IsShow);
        Assert.Empty(Host.Errors);
    }
}
