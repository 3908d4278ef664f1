// Stand-in for Unity's UnityEngine (not the engine): Debug, Application, Screen, Input, SystemInfo, Physics and the
// attributes src uses. The pointer, the screen and the paths come from the host (see Host).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(string prefix, object message) { Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString())); }
        public static void Log(object message) { Write(string.Empty, message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write("Error: ", message); Host.Errors.Add(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { LogError(exception.ToString()); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f) { }
        public static void Assert(bool condition, object message = null) { if (!condition) LogError("Assertion failed: " + message); }
        public static bool isDebugBuild { get { return true; } }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
    }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath { get { return Host.persistentDataPath; } }
        public static string dataPath { get { return Host.dataPath; } }
        public static string streamingAssetsPath { get { return Host.dataPath + "/StreamingAssets"; } }
        public static string temporaryCachePath { get { return Host.persistentDataPath + "/Cache"; } }
        public static RuntimePlatform platform { get { return Host.Platform; } }
        public static bool isMobilePlatform { get { return Host.Platform == RuntimePlatform.Android || Host.Platform == RuntimePlatform.IPhonePlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get { return "1.0"; } }
        public static string productName { get { return "Assembly-CSharp"; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        /// <summary>No browser here: the host prints the address and keeps it.</summary>
        public static void OpenURL(string url)
        {
            Host.OpenedUrls.Add(url);
            Console.Out.WriteLine("Application.OpenURL: " + url);
        }
        public static void Quit()
        {
            Host.QuitRequested = true;
            Console.Out.WriteLine("Application.Quit");
        }
        public static void Quit(int exitCode) { Quit(); }
    }

    public static class Screen
    {
        public static int width { get { return Host.ScreenWidth; } }
        public static int height { get { return Host.ScreenHeight; } }
        public static float dpi { get { return 96f; } }
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; }
    }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

    /// <summary>Mouse input as the host gives it (Host.MousePosition, Host.PointerDown/Up).</summary>
    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly bool[] pendingDown = new bool[3], pendingUp = new bool[3];
        static Vector3 lastPosition;
        static Vector2 delta;
        internal static void Press(int button) { pendingDown[button] = true; }
        internal static void Release(int button) { pendingUp[button] = true; }
        /// <summary>The button is held from the next frame on, without a press in it (it went down on the UI).</summary>
        internal static void Hold(int button) { held[button] = true; }
        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                down[i] = pendingDown[i]; up[i] = pendingUp[i];
                if (pendingDown[i]) held[i] = true;
                if (pendingUp[i] && !pendingDown[i]) held[i] = false;
                pendingDown[i] = pendingUp[i] = false;
            }
            Vector3 p = Host.MousePosition;
            delta = new Vector2(p.x - lastPosition.x, p.y - lastPosition.y);
            lastPosition = p;
        }
        public static Vector3 mousePosition { get { return Host.MousePosition; } }
        public static bool GetMouseButton(int button) { return held[button] || down[button]; }
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }
        public static int touchCount { get { return 0; } }
        public static bool touchSupported { get { return false; } }
        public static bool multiTouchEnabled { get; set; }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse X") return delta.x * 0.1f;
            if (axisName == "Mouse Y") return delta.y * 0.1f;
            return 0f;
        }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool anyKeyDown { get { return down.Any(b => b); } }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
        public static string deviceModel { get { return "Host"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public struct LayerMask
    {
        int mask;
        public int value { get { return mask; } set { mask = value; } }
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }
        static readonly string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        /// <summary>Unity's built-in layers, then the project's own (House, Pinhua...) from 8 on, in the order first asked.</summary>
        static readonly List<string> user = new List<string>();
        public static int NameToLayer(string layerName)
        {
            int i = Array.IndexOf(builtin, layerName);
            if (i >= 0 && layerName.Length > 0) return i;
            lock (user)
            {
                if (!user.Contains(layerName)) user.Add(layerName);
                return 8 + user.IndexOf(layerName);
            }
        }
        public static string LayerToName(int layer)
        {
            if (layer < builtin.Length) return builtin[layer];
            return layer - 8 < user.Count ? user[layer - 8] : string.Empty;
        }
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames) m |= 1 << NameToLayer(n);
            return m;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return null; } }
        public Vector2 textureCoord { get; set; }
        public int triangleIndex { get; set; }
    }

    /// <summary>Nothing is drawn, so what lies under the pointer is the host's target (Host.SetPointerTarget).</summary>
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            GameObject target = Host.PointerTarget;
            if (target == null || !target.activeInHierarchy || (layerMask & (1 << target.layer)) == 0) return false;
            Collider c = target.GetComponent<Collider>();
            if (c == null || !c.enabled) return false;
            hitInfo.collider = c;
            hitInfo.point = Host.PointerHitPoint;
            hitInfo.normal = Host.PointerHitNormal;
            hitInfo.distance = Vector3.Distance(ray.origin, Host.PointerHitPoint);
            hitInfo.textureCoord = Host.PointerTextureCoord;
            return hitInfo.distance <= maxDistance;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, layerMask);
        }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, layerMask) ? new[] { hit } : new RaycastHit[0];
        }
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    /// <summary>2-D hits: the host's pointer target when it has a 2-D collider.</summary>
    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            GameObject target = Host.PointerTarget;
            Collider2D c = target != null && target.activeInHierarchy ? target.GetComponent<Collider2D>() : null;
            return new RaycastHit2D { collider = c != null && c.enabled ? c : null, point = origin };
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
    public sealed class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }
    public sealed class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute() { }
        public SpaceAttribute(float height) { }
    }
    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }
    public sealed class TextAreaAttribute : PropertyAttribute
    {
        public TextAreaAttribute() { }
        public TextAreaAttribute(int minLines, int maxLines) { }
    }
    public sealed class MultilineAttribute : PropertyAttribute
    {
        public MultilineAttribute() { }
        public MultilineAttribute(int lines) { }
    }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
}
