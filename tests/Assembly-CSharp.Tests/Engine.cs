using System;
using System.IO;
using UnityEngine;
using Xunit;

// One engine (one player loop) serves the whole test run, so tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with a clean engine and an empty persistentDataPath. The folder is the same for the whole run,
/// as GlobalClass keeps the first one it reads.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected static readonly string DataPath = Path.Combine(Path.GetTempPath(), "acs-tests-" + Environment.ProcessId);

    protected EngineTest()
    {
        Host.Reset();
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        Directory.CreateDirectory(DataPath);
        Host.SetPaths(DataPath);
    }

    /// <summary>Reads a plain view and puts it in the scene, as Instantiate does with a prefab.</summary>
    protected static GameObject Spawn(string view)
    {
        GameObject clone = (GameObject)UnityEngine.Object.Instantiate(Host.ReadView(view)[0]);
        clone.name = clone.name.Replace("(Clone)", string.Empty);
        return clone;
    }

    /// <summary>Writes a file under persistentDataPath.</summary>
    protected static string Write(string relative, string text)
    {
        string path = Path.Combine(DataPath, relative);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
        return path;
    }

    /// <summary>An error the program logged (an exception in a frame, a coroutine, an event) fails the test.</summary>
    public virtual void Dispose()
    {
        string[] errors = Host.Errors.ToArray();
        Host.Reset();
        Assert.Empty(errors);
    }
}
