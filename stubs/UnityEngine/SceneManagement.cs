// Stand-in for Unity's UnityEngine.SceneManagement (not the engine): loaded scenes, their roots, loading and unloading.
// A scene comes from a loaded scene bundle (AssetBundle) or from a builder the host registered (Host.RegisterScene).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        static int nextHandle;
        internal readonly int handle = ++nextHandle;
        internal string name;
        internal bool loaded;
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal void AddRoot(GameObject go)
        {
            foreach (Transform t in go.transform.SelfAndDescendants()) t.go.sceneData = null;
            go.sceneData = this;
            roots.Add(go);
        }
    }

    public struct Scene
    {
        readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        internal SceneData Data { get { return data; } }
        public string name { get { return data == null ? null : data.name; } }
        public bool isLoaded { get { return data != null && data.loaded; } }
        public bool IsValid() { return data != null; }
        public GameObject[] GetRootGameObjects() { return data == null ? new GameObject[0] : data.roots.Where(g => !g.destroyed).ToArray(); }
        public override bool Equals(object o) { return o is Scene s && s.data == data; }
        public override int GetHashCode() { return data == null ? 0 : data.handle; }
    }

    public static class SceneManager
    {
        static readonly List<SceneData> scenes = new List<SceneData>();
        static SceneData active;
        static SceneData dontDestroy;
        static readonly List<Action> pending = new List<Action>();
        /// <summary>Scene builders registered by the host: each returns the scene's roots built as assets.</summary>
        internal static readonly Dictionary<string, Func<IEnumerable<GameObject>>> builders = new Dictionary<string, Func<IEnumerable<GameObject>>>();


        internal static SceneData DontDestroyScene
        {
            get { return dontDestroy ?? (dontDestroy = new SceneData { name = "DontDestroyOnLoad", loaded = true }); }
        }
        internal static SceneData TargetSceneForNewObjects()
        {
            if (active == null)
            {
                active = new SceneData { name = "Untitled", loaded = true };
                scenes.Add(active);
            }
            return active;
        }
        internal static IEnumerable<GameObject> AllLoadedRoots()
        {
            var all = scenes.ToList();
            if (dontDestroy != null) all.Add(dontDestroy);
            return all.SelectMany(s => s.roots.ToList()).Where(g => !g.destroyed);
        }
        internal static IEnumerable<GameObject> AllLoadedObjects()
        {
            return AllLoadedRoots().SelectMany(r => r.transform.SelfAndDescendants().Select(t => t.go));
        }
        internal static void MoveToScene(GameObject go, SceneData scene)
        {
            if (go.transform.parentTr != null) return;
            if (go.sceneData != null) go.sceneData.roots.Remove(go);
            scene.AddRoot(go);
        }

        public static Scene GetActiveScene() { return new Scene(TargetSceneForNewObjects()); }
        public static bool SetActiveScene(Scene scene)
        {
            if (scene.Data == null || !scene.Data.loaded) return false;
            active = scene.Data;
            return true;
        }
        public static Scene GetSceneByName(string name) { return new Scene(scenes.LastOrDefault(s => s.name == name)); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { pending.Add(() => Load(sceneName, mode)); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            pending.Add(() => { Load(sceneName, mode); op.Complete(); });
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        /// <summary>
        /// This stub queues the unload even when this is the only loaded scene, unlike Unity, which
        /// refuses to unload the last loaded scene and returns null.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            pending.Add(() => { Unload(scene.Data); op.Complete(); });
            return op;
        }
        [Obsolete] public static bool UnloadScene(Scene scene) { Unload(scene.Data); return true; }

        internal static void ProcessPending()
        {
            while (pending.Count > 0)
            {
                Action a = pending[0];
                pending.RemoveAt(0);
                a();
            }
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            IEnumerable<GameObject> roots = AssetBundle.SceneRoots(sceneName);
            if (roots == null && builders.TryGetValue(sceneName, out var build)) roots = PlayerLoop.Detached(() => build().ToList());
            if (roots == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            if (mode == LoadSceneMode.Single)
                foreach (SceneData s in scenes.ToList()) Unload(s);
            var data = new SceneData { name = sceneName, loaded = true };
            scenes.Add(data);
            if (mode == LoadSceneMode.Single || active == null) active = data;
            List<GameObject> created = Cloner.CloneDetached(roots.ToList());
            foreach (GameObject go in created) data.AddRoot(go);
            foreach (GameObject go in created) Cloner.Activate(go);
        }

        static void Unload(SceneData s)
        {
            if (s == null || !s.loaded) return;
            foreach (GameObject go in s.roots.ToList()) PlayerLoop.DestroyNow(go);
            s.loaded = false;
            scenes.Remove(s);
            if (active == s) active = scenes.LastOrDefault();
        }

        internal static void Reset()
        {
            pending.Clear();
            foreach (SceneData s in scenes.ToList()) Unload(s);
            if (dontDestroy != null) foreach (GameObject go in dontDestroy.roots.ToList()) PlayerLoop.DestroyNow(go);
            active = null;
        }
    }
}
