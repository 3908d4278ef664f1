using System;
using System.IO;
using UnityEngine;
using Xunit;

// One engine (one player loop) serves the whole test run, so tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts with a clean engine and its own persistentDataPath.</summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string DataPath;

    protected EngineTest()
    {
        Host.Reset();
        DataPath = Path.Combine(Path.GetTempPath(), "acs-tests", Guid.NewGuid().ToString("N"));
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

    public virtual void Dispose()
    {
        Host.Reset();
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
