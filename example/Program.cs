// The start. Unity's player is the host of these scripts and it is not here, so this program does the host's part and
// no more: it sets the paths (the data folder from its command line), builds the scenes from Scenes/*.scene when the code
// loads them (the first is "PeiShi"), runs the player loop, and reads the user's actions from standard input, one a line:
//
//   call <path> <Component>.<Method> [arg ...]  call a public method as a UI control wired to it would; an argument is a
//                                             scene object's path (its component of the parameter's type is passed) or a literal
//   click <path>                  click a Button, Toggle or other control
//   toggle <path> on|off          click a Toggle until it is on (or off)
//   type <path> <text>            type into an InputField and leave it
//   drag <path> <x1> <y1> <x2> <y2>  drag over a UI object, in screen points
//   pointer <path> [x y z]        put the 3-D object under the pointer (hit at its position or x y z)
//   pointer ui <path> | pointer none   the pointer is over a UI object, or over nothing
//   tap                           press and release the mouse button in the 3-D view
//   down | up                     press the mouse button in the 3-D view and hold it (pointer and step move it), release it
//   choose <path> <option>        choose a Dropdown's option by its text or index
//   camera <file>                 the picture the camera or album gives (a JPEG or PNG file)
//   speak <text>                  what the user says to the microphone
//   step [n] | wait <seconds>     let frames pass
//   show [<path>]                 print what the screen shows of an object (or of every scene root)
//   quit
//
// A path names an object from its scene root, e.g. Canvas/Panel/OkBtn. Debug.Log goes to standard output, and so does
// each message box, notice, waiting box and product picture viewer as it appears or changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static readonly string[] Boxes = { "MessageBoxCanvas", "NoticeBoxCanvas", "WaitingBoxCanvas", "ShowProductCanvas" };
    static readonly Dictionary<string, string> shown = new Dictionary<string, string>();

    static int Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Console.OutputEncoding = Encoding.UTF8;
        Host.SetPaths(Path.GetFullPath(args.Length > 0 ? args[0] : "example/data"));
        string scenes = Path.Combine(AppContext.BaseDirectory, "Scenes");
        foreach (string file in Directory.GetFiles(scenes, "*.scene"))
        {
            string text = File.ReadAllText(file);
            Host.RegisterScene(Path.GetFileNameWithoutExtension(file), () => Host.ReadView(text, scenes));
        }
        SceneManager.LoadScene("PeiShi");
        Settle(1f);
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try
            {
                if (!Execute(line)) break;
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + (e is TargetInvocationException ? e.InnerException : e).Message);
            }
            Settle(0.5f);
        }
        return 0;
    }

    /// <summary>Lets frames pass for a while, and on while downloads and loads are running.</summary>
    static void Settle(float seconds)
    {
        int frames = Mathf.CeilToInt(seconds / Host.FrameTime), idle = 0;
        for (int i = 0; (i < frames || idle < 2) && i < 100000 && !Host.QuitRequested; i++)
        {
            bool busy = Host.Busy;
            Host.Step();
            WatchBoxes();
            idle = busy ? 0 : idle + 1;
            if (busy) System.Threading.Thread.Sleep(2);
        }
    }

    static void WatchBoxes()
    {
        foreach (string box in Boxes)
        {
            GameObject go = Host.Find(box);
            string now = go == null ? null : Describe(go);
            shown.TryGetValue(box, out string before);
            if (now != before && now != null) Console.Write(now);
            shown[box] = now;
        }
    }

    static bool Execute(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "quit":
                return false;
            case "step":
                for (int i = 0; i < (w.Length > 1 ? int.Parse(w[1]) : 1); i++) { Host.Step(); WatchBoxes(); }
                break;
            case "wait":
                Settle(float.Parse(w[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                foreach (GameObject go in w.Length > 1 ? new[] { Find(w[1]) } : Host.Roots().ToArray()) Console.Write(Describe(go));
                break;
            case "click":
                Host.Click(Find(w[1]));
                break;
            case "toggle":
                Toggle t = Find(w[1]).GetComponent<Toggle>();
                bool on = w[2] == "on";
                for (int i = 0; i < 2 && t.isOn != on; i++) Host.Click(t.gameObject);
                break;
            case "type":
                Host.Type(Find(w[1]).GetComponent<InputField>(), Rest(line, 2));
                break;
            case "drag":
                Host.Drag(Find(w[1]), new Vector2(F(w[2]), F(w[3])), new Vector2(F(w[4]), F(w[5])));
                break;
            case "press":
                GameObject pressed = Find(w[1]);
                Host.Press(pressed);
                Settle(float.Parse(w[2], CultureInfo.InvariantCulture));
                Host.Release(pressed);
                break;
            case "pointer":
                Pointer(w);
                break;
            case "tap":
                for (int i = 0; i < (w.Length > 1 ? int.Parse(w[1]) : 1); i++)
                {
                    if (i > 0) Host.Step();
                    Host.PointerDown();
                    Host.Step();
                    Host.PointerUp();
                }
                break;
            case "down":
                Host.PointerDown();
                break;
            case "up":
                Host.PointerUp();
                break;
            case "choose":
                Dropdown d = Find(w[1]).GetComponent<Dropdown>();
                int index = d.options.FindIndex(o => o.text == Rest(line, 2));
                d.value = index >= 0 ? index : int.Parse(w[2]);
                break;
            case "camera":
                Device.CameraImage = Path.GetFullPath(w[1]);
                break;
            case "speak":
                Device.Speech = Rest(line, 1);
                break;
            case "call":
                Call(Find(w[1]), w[2], w.Skip(3).ToArray());
                break;
            default:
                Console.WriteLine("! unknown action " + w[0]);
                break;
        }
        return true;
    }

    static string Rest(string line, int words)
    {
        string rest = line;
        for (int i = 0; i < words; i++) rest = rest.Substring(rest.IndexOf(' ') + 1).TrimStart();
        return line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Length > words ? rest : string.Empty;
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static GameObject Find(string path)
    {
        GameObject go = Host.Find(path);
        if (go == null) throw new ArgumentException("no object " + path);
        return go;
    }

    static void Pointer(string[] w)
    {
        Host.PointerOverUI = false;
        Host.PointerUITarget = null;
        if (w[1] == "none") { Host.PointerTarget = null; return; }
        if (w[1] == "ui") { Host.PointerOverUI = true; Host.PointerUITarget = Find(w[2]); return; }
        GameObject target = Find(w[1]);
        Vector3 point = w.Length >= 5 ? new Vector3(F(w[2]), F(w[3]), F(w[4])) : target.transform.position;
        Host.SetPointerTarget(target, point, target.transform.up);
    }

    static void Call(GameObject go, string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
        string compName = target.Substring(0, dot), method = target.Substring(dot + 1);
        Component comp = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == compName || c.GetType().FullName == compName);
        if (comp == null) throw new ArgumentException(go.name + " has no " + compName);
        MethodInfo m = comp.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
            .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
        if (m == null) throw new ArgumentException(compName + " has no public " + method + " with " + args.Length + " argument(s)");
        object[] values = m.GetParameters().Select((p, i) => Argument(args[i], p.ParameterType)).ToArray();
        m.Invoke(comp, values);
    }

    static object Argument(string text, Type type)
    {
        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            GameObject go = Find(text);
            return type == typeof(GameObject) ? (object)go : go.GetComponent(type);
        }
        if (type.IsEnum) return Enum.Parse(type, text);
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>What the screen shows of an object: its active subtree with texts, inputs and states.</summary>
    static string Describe(GameObject root)
    {
        var sb = new StringBuilder();
        Describe(root, 0, sb);
        return sb.ToString();
    }

    static void Describe(GameObject go, int depth, StringBuilder sb)
    {
        sb.Append(new string(' ', depth * 2)).Append(go.name);
        if (!go.activeSelf) { sb.AppendLine(" (hidden)"); return; }
        foreach (Component c in go.GetComponents<Component>())
        {
            switch (c)
            {
                case Text t: if (t.text.Length > 0) sb.Append(" \"").Append(t.text.Replace("\n", "\\n")).Append('"'); break;
                case InputField f: sb.Append(" [input \"").Append(f.text).Append("\"]"); break;
                case Toggle g: sb.Append(g.isOn ? " [on]" : " [off]").Append(g.interactable ? string.Empty : " [disabled]"); break;
                case Button b: sb.Append(" [button]").Append(b.interactable ? string.Empty : " [disabled]"); break;
                case Slider s: sb.Append(" [slider ").Append(s.value.ToString(CultureInfo.InvariantCulture)).Append(']'); break;
                case Dropdown d: sb.Append(" [dropdown ").Append(d.value).Append(']'); break;
                case Image i: if (i.sprite != null) sb.Append(" [image ").Append(i.sprite.name).Append(']'); break;
                case MeshRenderer m: if (m.sharedMaterial != null && m.sharedMaterial.mainTexture != null) sb.Append(" [texture ").Append(m.sharedMaterial.mainTexture.name).Append(" tiling ").Append(m.sharedMaterial.mainTextureScale).Append(" offset ").Append(m.sharedMaterial.mainTextureOffset).Append(']'); break;
                case RawImage r: if (r.texture != null) sb.Append(" [picture ").Append(r.texture.name).Append(' ').Append(r.texture.width).Append('x').Append(r.texture.height).Append(']'); break;
            }
        }
        sb.AppendLine();
        foreach (Transform child in go.transform) Describe(child.gameObject, depth + 1, sb);
    }
}
