using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;

/// <summary>
/// Tests whose program talks to the server stand-in. The server runs in the test process on a free port of this
/// machine, and GlobalClass is pointed there (the shipped Url resource names the default port, which a running
/// example server may hold).
/// </summary>
public abstract class ServerTest : EngineTest
{
    /// <summary>
    /// One folder per test process, so test runs in parallel never share server files.
    /// </summary>
    protected static readonly string ServerData = Path.Combine(Path.GetTempPath(), "acs-server-" + Environment.ProcessId);
    static HttpListener listener;
    static int port;

    protected ServerTest()
    {
        // Wiped before every test so files written by an earlier test are never served to the
        // next.
        if (Directory.Exists(ServerData)) Directory.Delete(ServerData, true);
        Directory.CreateDirectory(ServerData);
        if (port == 0)
        {
            // Port 0 asks the system for a free port. The probe is released at once so the
            // listener can bind it. The static port keeps it for the whole process.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        if (listener == null) listener = BrandServer.Start(port, ServerData);
        // This overwrites the private static "_url" field by name, so renaming that field breaks
        // every server test.
        typeof(GlobalClass).GetField("_url", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "http://127.0.0.1:" + port);
    }

    protected static void StopServer()
    {
        listener.Stop();
        // Clearing the field lets the next test's constructor start a new listener on the same
        // port.
        listener = null;
    }

    /// <summary>Writes a file into the server's data folder.</summary>
    protected static string WriteServer(string relative, string text) { return Write(Path.Combine(ServerData, relative), text); }

    protected static string WriteServer(string relative, byte[] bytes) { return Write(Path.Combine(ServerData, relative), bytes); }
}
