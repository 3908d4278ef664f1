// The stand-in's own host hooks (not a Unity API): Unity's player is the host, and it is not here. Whoever runs the
// project's code (example/, tests) sets the paths, steps the frames, registers the scenes it builds, sets what lies under
// the pointer and acts on the UI as the user would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "persistent");
        /// <summary>Where Resources.Load looks: src/Assets/Resources, copied beside the build output.</summary>
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
        public static int ScreenWidth = 1024, ScreenHeight = 768;
        public static float FrameTime = 1f / 30f;

        public static readonly List<string> Errors = new List<string>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;

        public static Vector3 MousePosition;
        public static GameObject PointerTarget;
        public static Vector3 PointerHitPoint, PointerHitNormal = Vector3.up;
        public static bool PointerOverUI;
        public static GameObject PointerUITarget;

        public static void SetPaths(string persistent) { persistentDataPath = persistent.Replace('\\', '/').TrimEnd('/'); }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) PlayerLoop.Frame();
        }

        /// <summary>Steps frames until the condition holds (downloads run on their own threads meanwhile).</summary>
        public static bool StepUntil(Func<bool> condition, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Step();
                System.Threading.Thread.Sleep(1);
            }
            return condition();
        }

        /// <summary>True while a coroutine waits on a download, a load or a worker thread.</summary>
        public static bool Busy { get { return PlayerLoop.coroutines.Any(c => c.WaitingOnWork); } }

        /// <summary>A scene the host builds: the builder returns its roots (built as assets, e.g. with ReadView).</summary>
        public static void RegisterScene(string name, Func<IEnumerable<GameObject>> build) { SceneManager.builders[name] = build; }

        /// <summary>Reads the plain view format (see PlainView) into asset roots; image files are looked for in baseDir.</summary>
        public static GameObject[] ReadView(string text, string baseDir = null) { return PlainView.Read(text, "view", baseDir).Roots.ToArray(); }

        /// <summary>An object of a loaded scene by its path from a root, active or not.</summary>
        public static GameObject Find(string path) { return Transform.FindFromRoots(SceneManager.AllLoadedRoots(), path.Trim('/')); }
        public static IEnumerable<GameObject> Roots() { return SceneManager.AllLoadedRoots(); }

        public static void SetPointerTarget(GameObject target, Vector3 point, Vector3 normal)
        {
            PointerTarget = target; PointerHitPoint = point; PointerHitNormal = normal;
        }
        public static void PointerDown(int button = 0) { Input.Press(button); }
        public static void PointerUp(int button = 0) { Input.Release(button); }

        static PointerEventData Pointer(GameObject target)
        {
            return new PointerEventData(EventSystem.current) { position = MousePosition, pointerPress = target, pointerEnter = target };
        }
        /// <summary>The user clicks a UI control (Button, Toggle, InputField...), as the event system would pass it on.</summary>
        public static void Click(GameObject target)
        {
            if (!target.activeInHierarchy) throw new InvalidOperationException(target.name + " is not shown");
            foreach (IPointerClickHandler h in target.GetComponents<IPointerClickHandler>())
                if (!(h is Behaviour b) || b.enabled) h.OnPointerClick(Pointer(target));
        }
        /// <summary>The user drags from one screen point to another over a UI object. Frames pass while the button is
        /// held at the end point (until what the drag started has loaded), so the scene sees what lies under the pointer
        /// there; then the drag ends and the button is released.</summary>
        public static void Drag(GameObject target, Vector2 from, Vector2 to)
        {
            PointerEventData e = Pointer(target);
            e.position = from; e.delta = to - from;
            foreach (IBeginDragHandler h in target.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(e);
            e.position = to; MousePosition = to;
            foreach (IDragHandler h in target.GetComponents<IDragHandler>()) h.OnDrag(e);
            Input.Hold(0);
            Step();
            StepUntil(() => !Busy);
            foreach (IEndDragHandler h in target.GetComponents<IEndDragHandler>()) h.OnEndDrag(e);
            Input.Release(0);
        }
        /// <summary>The user puts a finger down on a UI object and keeps it there (a long press ends with Release).</summary>
        public static void Press(GameObject target)
        {
            foreach (IPointerDownHandler h in target.GetComponents<IPointerDownHandler>()) h.OnPointerDown(Pointer(target));
        }
        public static void Release(GameObject target)
        {
            foreach (IPointerUpHandler h in target.GetComponents<IPointerUpHandler>()) h.OnPointerUp(Pointer(target));
        }
        /// <summary>The user types into an InputField and leaves it (onValueChanged per character, then onEndEdit).</summary>
        public static void Type(InputField field, string text)
        {
            if (!field.gameObject.activeInHierarchy) throw new InvalidOperationException(field.name + " is not shown");
            field.TypeText(text);
        }

        /// <summary>Unloads everything and forgets the engine's state (between tests).</summary>
        public static void Reset()
        {
            SceneManager.Reset();
            PlayerLoop.Reset();
            Resources.Reset();
            AssetBundle.Reset();
            Errors.Clear();
            OpenedUrls.Clear();
            QuitRequested = false;
            PointerTarget = null; PointerOverUI = false; PointerUITarget = null;
        }
    }
}
