// Stand-in for Unity's UnityEngine (not the engine): Debug, Application, Screen, Input, SystemInfo, Physics and the
// attributes src uses. The pointer, the screen and the paths come from the host (see Host).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public static class Debug
    {
        static void Write(string prefix, object message) { Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString())); }
        public static void Log(object message) { Write(string.Empty, message); }
        public static void LogError(object message) { Write("Error: ", message); Host.Errors.Add(message == null ? "Null" : message.ToString()); }
        public static void LogException(Exception exception) { LogError(exception.ToString()); }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static string persistentDataPath { get { return Host.persistentDataPath; } }
        public static RuntimePlatform platform { get { return Host.Platform; } }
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
    }

    public static class Screen
    {
        public static int width { get { return Host.ScreenWidth; } }
        public static int height { get { return Host.ScreenHeight; } }
    }

    /// <summary>Mouse input as the host gives it (Host.MousePosition, Host.PointerDown/Up).</summary>
    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly bool[] pendingDown = new bool[3], pendingUp = new bool[3];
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
        }
        public static Vector3 mousePosition { get { return Host.MousePosition; } }
        public static bool GetMouseButton(int button) { return held[button] || down[button]; }
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }
        /// <summary>
        /// Always 0 in this stub, unlike Unity, which gives the number of current touches on a
        /// touch screen.
        /// </summary>
        public static int touchCount { get { return 0; } }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Gives the machine name here, unlike Unity, which returns a device-specific identifier.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    public struct LayerMask
    {
        static readonly string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        /// <summary>Unity's built-in layers, then the project's own (House, Pinhua...) from 8 on, in the order first asked.</summary>
        static readonly List<string> user = new List<string>();
        /// <summary>
        /// Any name that is not built in gets a new number from 8 on, so this stub never returns
        /// -1, unlike Unity, which returns -1 for a layer that is not defined.
        /// </summary>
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
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    /// <summary>Nothing is drawn, so what lies under the pointer is the host's target (Host.SetPointerTarget).</summary>
    public static class Physics
    {
        /// <summary>
        /// Only the ray's origin is used, for the distance, and its direction is ignored, unlike
        /// Unity, which casts the ray against the scene's colliders.
        /// </summary>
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
            return hitInfo.distance <= maxDistance;
        }
    }

    public class Collider2D : Behaviour { }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    /// <summary>2-D hits: the host's pointer target when it has a 2-D collider.</summary>
    public static class Physics2D
    {
        /// <summary>
        /// Origin and direction are ignored here, unlike Unity, which casts the 2-D ray against 2-D
        /// colliders.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            GameObject target = Host.PointerTarget;
            Collider2D c = target != null && target.activeInHierarchy ? target.GetComponent<Collider2D>() : null;
            return new RaycastHit2D { collider = c != null && c.enabled ? c : null };
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }
    public sealed class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip) { }
    }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
