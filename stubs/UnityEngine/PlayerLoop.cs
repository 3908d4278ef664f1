// Stand-in for Unity's UnityEngine (not the engine): the player loop (Awake/OnEnable/Start/Update/LateUpdate,
// coroutines, Invoke, deferred Destroy), the yield instructions and Time. The host steps the frames (see Host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        /// <summary>While true, new GameObjects are assets (prefabs, bundle content): no scene, no lifecycle.</summary>
        internal static bool BuildingAssets;
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static bool inEndOfFrame;

        class InvokeEntry { public MonoBehaviour Target; public string Method; public float Time; }

        internal static T Detached<T>(Func<T> build)
        {
            bool old = BuildingAssets;
            BuildingAssets = true;
            try { return build(); }
            finally { BuildingAssets = old; }
        }

        internal static void Awaken(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            c.OnAwakeInternal();
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                mb.CallMessage("Awake");
            }
            if (c is Behaviour b && !c.destroyed && b.enabled && c.go.activeInHierarchy) Enable(b);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToList())
            {
                if (c.destroyed || go.activeInHierarchy != active) continue;
                if (active)
                {
                    if (!c.awoken) Awaken(c);
                    else if (c is Behaviour b && b.enabled) Enable(b);
                }
                else if (c.awoken)
                {
                    if (c is Behaviour b && b.enabled) Disable(b);
                    if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (enabled) Enable(b); else Disable(b);
        }
        static void Enable(Behaviour b)
        {
            b.OnEnableInternal();
            if (b is MonoBehaviour mb) mb.CallMessage("OnEnable");
        }
        static void Disable(Behaviour b)
        {
            b.OnDisableInternal();
            if (b is MonoBehaviour mb) mb.CallMessage("OnDisable");
        }

        internal static void ScheduleDestroy(Object obj, float time)
        {
            // Objects that are neither GameObjects nor Components (materials, textures) are marked
            // destroyed at once here, and the delay is ignored. Unity delays every Destroy until
            // after the current Update loop, or until t seconds have passed.
            if (obj is Component || obj is GameObject) destroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
            else obj.destroyed = true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                // The callbacks of the whole hierarchy run while all of it still exists, as in Unity.
                List<GameObject> all = go.transform.SelfAndDescendants().Select(t => t.go).ToList();
                List<bool> active = all.Select(g => g.activeInHierarchy).ToList();
                for (int i = 0; i < all.Count; i++)
                    foreach (Component c in all[i].components.ToList()) DestroyCallbacks(c, active[i]);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components) Forget(c);
                    g.destroyed = true;
                }
                Transform tr = go.transform;
                if (tr.parentTr != null) tr.parentTr.children.Remove(tr);
                else if (go.sceneData != null) go.sceneData.roots.Remove(go);
                tr.parentTr = null;
            }
            else if (obj is Component comp)
            {
                if (comp is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
                DestroyComponent(comp, comp.go.activeInHierarchy);
                comp.go.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            DestroyCallbacks(c, active);
            Forget(c);
        }
        static void DestroyCallbacks(Component c, bool active)
        {
            if (c.destroyed || !c.awoken) return;
            if (active && c is Behaviour b && b.enabled) Disable(b);
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                CancelInvoke(mb);
                mb.CallMessage("OnDestroy");
            }
            c.OnDestroyInternal();
        }
        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour m) behaviours.Remove(m);
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time)
        {
            invokes.Add(new InvokeEntry { Target = target, Method = method, Time = Time.time + time });
        }
        static void CancelInvoke(MonoBehaviour target) { invokes.RemoveAll(i => i.Target == (object)target); }

        /// <summary>One frame, in Unity's order.</summary>
        internal static void Frame()
        {
            Time.Advance(Host.FrameTime);
            Input.BeginFrame();
            SceneManager.ProcessPending();
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                if (mb.destroyed || mb.started || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                mb.CallMessage("Start");
            }
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) mb.CallMessage("Update");
            foreach (Coroutine co in coroutines.ToList()) co.Tick(false);
            foreach (InvokeEntry e in invokes.ToList())
            {
                if (e.Time > Time.time || !invokes.Contains(e)) continue;
                invokes.Remove(e);
                if (!e.Target.destroyed) e.Target.CallMessage(e.Method);
            }
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) mb.CallMessage("LateUpdate");
            inEndOfFrame = true;
            try { foreach (Coroutine co in coroutines.ToList()) co.Tick(true); }
            finally { inEndOfFrame = false; }
            ProcessDestroys();
        }

        internal static void ProcessDestroys()
        {
            foreach (var e in destroyQueue.ToList())
            {
                if (e.Value > Time.time) continue;
                destroyQueue.Remove(e);
                DestroyNow(e.Key);
            }
        }

        internal static void Reset()
        {
            foreach (Coroutine c in coroutines.ToList()) c.Stop();
            destroyQueue.Clear();
            invokes.Clear();
            behaviours.Clear();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    /// <summary>
    /// Only isDone is given here. Unity's AsyncOperation also has progress, priority,
    /// allowSceneActivation and the completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone { get { return done; } }
        internal void Complete() { done = true; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal string MethodName;
        object wait;
        float resumeTime;
        int resumeFrame;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
            PlayerLoop.coroutines.Add(this);
        }

        /// <summary>Waiting on a download, a load or a worker thread that has not finished.</summary>
        internal bool WaitingOnWork
        {
            get
            {
                if (finished) return false;
                if (stack.Count > 0 && stack.Peek() is CustomYieldInstruction y) return y.keepWaiting;
                return wait is AsyncOperation a && !a.isDone;
            }
        }

        internal void Stop()
        {
            finished = true;
            PlayerLoop.coroutines.Remove(this);
            owner.coroutines.Remove(this);
        }

        internal void Tick(bool endOfFrame)
        {
            if (finished) return;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy) { Stop(); return; }
            bool ready;
            if (wait is WaitForEndOfFrame) ready = endOfFrame && Time.frameCount >= resumeFrame;
            else if (endOfFrame) ready = false;
            else if (wait is WaitForSeconds) ready = Time.time >= resumeTime;
            else if (wait is Coroutine c) ready = c.finished;
            else if (wait is AsyncOperation a) ready = a.isDone;
            else ready = Time.frameCount >= resumeFrame;
            if (ready) Run();
        }

        internal void Run()
        {
            while (!finished)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (finished) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is Coroutine)) { stack.Push(nested); continue; }
                wait = y;
                if (y is WaitForSeconds w) resumeTime = Time.time + w.seconds;
                resumeFrame = y is WaitForEndOfFrame && !PlayerLoop.inEndOfFrame ? Time.frameCount : Time.frameCount + 1;
                return;
            }
        }
    }

    public static class Time
    {
        static float t, dt;
        static int frames;
        public static float time { get { return t; } }
        public static float deltaTime { get { return dt; } }
        /// <summary>
        /// This value is fixed at 1 and read-only here. In Unity, timeScale can be set, and it then
        /// scales deltaTime, time and WaitForSeconds.
        /// </summary>
        public static float timeScale { get; } = 1f;
        public static int frameCount { get { return frames; } }
        /// <summary>
        /// Every frame advances by the same Host.FrameTime step. In Unity, deltaTime is the
        /// measured duration of the previous frame.
        /// </summary>
        internal static void Advance(float step) { dt = step * timeScale; t += dt; frames++; }
    }
}
