using System;
using System.IO;
using System.Net;

/// <summary>Tests whose program talks to the server stand-in, started where the shipped Url resource points.</summary>
public abstract class ServerTest : EngineTest
{
    protected static readonly string ServerData = Path.Combine(Path.GetTempPath(), "acs-server-" + Environment.ProcessId);
    static HttpListener listener;

    protected ServerTest()
    {
        if (Directory.Exists(ServerData)) Directory.Delete(ServerData, true);
        Directory.CreateDirectory(ServerData);
        if (listener == null) listener = BrandServer.Start(new Uri(GlobalClass.NetworkUrl).Port, ServerData);
    }

    protected static void StopServer()
    {
        listener.Stop();
        listener = null;
    }

    /// <summary>Writes a file into the server's data folder.</summary>
    protected static string WriteServer(string relative, string text)
    {
        string path = Path.Combine(ServerData, relative);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
        return path;
    }
}
