using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// One engine (one player loop) serves the whole test run, so tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with a clean engine, an empty persistentDataPath, the default screen and user and no product
/// catalogue. The folder is the same for the whole run, as GlobalClass keeps the first one it reads.
/// </summary>
public abstract class EngineTest : IDisposable
{
    /// <summary>
    /// One folder per test process, reused by every test in it.
    /// </summary>
    protected static readonly string DataPath = Path.Combine(Path.GetTempPath(), "acs-tests-" + Environment.ProcessId);

    protected EngineTest()
    {
        Host.Reset();
        // Deleted and recreated so each test starts with an empty folder.
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        Directory.CreateDirectory(DataPath);
        Host.SetPaths(DataPath);
        Host.ScreenWidth = 1024;
        Host.ScreenHeight = 768;
        UserDataHelper.Role = "4";
        UserDataHelper.Loginway = "1";
        UserDataHelper.Permissions = "1111";
        GlobalClass.ProductMenuNodes = null;
        GlobalClass.Products = null;
    }

    /// <summary>Reads a plain view and puts it in the scene, as Instantiate does with a prefab.</summary>
    protected static GameObject Spawn(string view)
    {
        GameObject clone = (GameObject)UnityEngine.Object.Instantiate(Host.ReadView(view)[0]);
        // The "(Clone)" suffix is stripped so paths match the view's own names.
        clone.name = clone.name.Replace("(Clone)", string.Empty);
        return clone;
    }

    /// <summary>Writes a file under persistentDataPath (a full path is kept as it is), making its folder.</summary>
    protected static string Write(string relative, byte[] bytes)
    {
        // Path.Combine returns relative itself when it is rooted, so callers may pass DataPath +
        // "...".
        string path = Path.Combine(DataPath, relative);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, bytes);
        return path;
    }

    protected static string Write(string relative, string text) { return Write(relative, Encoding.UTF8.GetBytes(text)); }

    /// <summary>A w x h JPG picture, blank or of one colour.</summary>
    protected static void Picture(string path, int w, int h) { Write(path, new Texture2D(w, h).EncodeToJPG()); }

    protected static void Picture(string path, int w, int h, Color32 c)
    {
        var tex = new Texture2D(w, h);
        // Every one of the w * h pixels gets the same colour.
        tex.SetPixels32(Enumerable.Repeat(c, w * h).ToArray());
        Write(path, tex.EncodeToJPG(90));
    }

    /// <summary>The camera's picture is a QR code of the text, as QRTool draws it.</summary>
    protected static void CameraQr(string text) { Device.CameraImage = Write("qr.png", QRTool.CreatQRTextureForString(text, 1).EncodeToPNG()); }

    /// <summary>Lets a step's downloads and coroutines finish, also a download that one finished download starts, however
    /// long a slow machine takes.</summary>
    protected static void Settle()
    {
        // The first steps let newly started work show as busy before the wait.
        Host.Step(2);
        do
        {
            Host.StepUntil(() => !Host.Busy);
            // A finished download may start another, so the loop waits again until nothing is
            // busy.
            Host.Step(3);
        }
        while (Host.Busy);
    }

    protected static string Message { get { return UguiMessageBox.MessageBox.GetComponent<UguiMessageBox>().Message.text; } }

    protected static string Notice { get { return UguiNoticeBox.NoticeBox.GetComponent<UguiNoticeBox>().Message.text; } }

    /// <summary>Clicks the message box's OK.</summary>
    protected static void Ok() { Host.Click(UguiMessageBox.MessageBox.transform.Find("Box/OkBtn").gameObject); }

    /// <summary>An error the program logged (an exception in a frame, a coroutine, an event) fails the test.</summary>
    public virtual void Dispose()
    {
        // The errors are copied before Reset clears them; the assertion runs after Reset so a
        // failing test still leaves a clean engine.
        string[] errors = Host.Errors.ToArray();
        Host.Reset();
        Assert.Empty(errors);
    }
}
