/*
 * Drive the waiting box one host frame at a time. They cover showing its message while a download
 * runs, calling back with the finished request, and closing and destroying the box. They also
 * check that a close button appears after a timeout and that two overlapping downloads stay apart.
 * A last test shows a vertical text component putting each character on its own line.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WaitingBoxTests : EngineTest
{
    [Fact]
    public void TheBoxShowsItsMessageWaitsOnTheDownloadCallsBackAndCloses()
    {
        string file = Write("scene.txt", "内容");
        string got = null;

        UguiWaitingBox.Show("下载中...", new WWW("file://" + file), www => got = www.text);
        Assert.Equal("下载中...", UguiWaitingBox.WaitingBox.GetComponent<UguiWaitingBox>().Message.text);
        Assert.True(Host.StepUntil(() => got != null));
        Assert.Equal("内容", got);

        GameObject box = UguiWaitingBox.WaitingBox;
        UguiWaitingBox.Close();
        // The box object only compares equal to null after a frame has passed.
        Host.Step();
        Assert.True(box == null);
        Assert.Null(UguiWaitingBox.WaitingBox);
    }

    [Fact]
    public void AfterTheTimeOutTheCloseButtonClosesTheBoxAndTellsTheCaller()
    {
        bool closed = false;
        // The file does not exist, so the box stays open until it is closed by hand.
        UguiWaitingBox.Show("加载中", new WWW("file://" + Path.Combine(DataPath, "none")), www => { }, () => closed = true);
        GameObject closeBtn = UguiWaitingBox.WaitingBox.GetComponent<UguiWaitingBox>().CloseBtn;
        // Twenty frames fall short of the timeout, so the button is still hidden.
        Host.Step(20);
        Assert.False(closeBtn.activeSelf);
        // Steps enough frames to cover 30 seconds of host time, rounded up; at a 0.02 s frame time
        // that is 1500 frames.
        Host.Step(Mathf.CeilToInt(30 / Host.FrameTime));
        Assert.True(closeBtn.activeSelf);

        Host.Click(closeBtn);
        Assert.True(closed);
        Assert.Null(UguiWaitingBox.WaitingBox);
    }

    [Fact]
    public void ASecondDownloadShownWhileTheFirstWaitsLeavesEachCallerItsOwnDownload()
    {
        string first = Write("a.txt", "甲"), second = Write("b.txt", "乙");
        string gotFirst = null, gotSecond = null;
        UguiWaitingBox.Show("下载中...", new WWW("file://" + first), www => gotFirst = www.text);
        UguiWaitingBox.Show("下载中...", new WWW("file://" + second), www => gotSecond = www.text);
        // Both callbacks must fire, and each must get the text of its own file.
        Assert.True(Host.StepUntil(() => gotFirst != null && gotSecond != null, 200));
        Assert.Equal(new[] { "甲", "乙" }, new[] { gotFirst, gotSecond });
    }

    [Fact]
    public void AVerticalTextShowsTheStringItIsGivenOneCharacterALine()
    {
        Text text = new GameObject("Title").AddComponent<Text>();
        text.text = "瓷砖";
        TextVertical vertical = text.gameObject.AddComponent<TextVertical>();
        // The text becomes vertical only after a frame has run, not when the component is added.
        Host.Step();
        Assert.Equal("瓷\n砖", text.text);
        // Unlike the first layout, this call rewrites the text at once, with no frame step.
        vertical.SetVerticalText("地砖");
        Assert.Equal("地\n砖", text.text);
    }
}
