// Stand-in for Unity's Resources and AssetBundle (not the engine). Resources are files under Host.ResourcesPath: text files
// become TextAsset, png/jpg Texture2D or Sprite, .prefab files a GameObject read from the plain view format (PlainView).
// An asset bundle here is a file in the plain view format: named assets, or (after a "scene <Name>" line) a scene's roots.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        /// <summary>The file each path found (the folder does not change while the app runs).</summary>
        static readonly Dictionary<string, string> files = new Dictionary<string, string>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        /// <summary>
        /// The path may name the file with or without its extension here. Unity expects the path
        /// without an extension.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = FindFile(path);
            if (file == null) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            bool image = ext == ".png" || ext == ".jpg" || ext == ".jpeg";
            string key = file + "|" + (image && systemTypeInstance == typeof(Sprite) ? "sprite" : "main");
            if (cache.TryGetValue(key, out Object found) && found) return systemTypeInstance.IsInstanceOfType(found) ? found : null;
            Object asset;
            if (ext == ".prefab") asset = PlainView.Read(File.ReadAllText(file), Path.GetFileNameWithoutExtension(file), Path.GetDirectoryName(file)).Roots.FirstOrDefault();
            else if (image)
            {
                var tex = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(file) };
                tex.LoadImage(File.ReadAllBytes(file));
                asset = systemTypeInstance == typeof(Sprite) ? (Object)Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
            }
            else asset = new TextAsset(File.ReadAllBytes(file));
            if (asset == null) return null;
            asset.name = Path.GetFileNameWithoutExtension(file);
            cache[key] = asset;
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
        /// <summary>
        /// This completes at once and unloads nothing. In Unity it unloads, asynchronously, the
        /// assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(Host.ResourcesPath, path);
            if (files.TryGetValue(full, out string known)) return known;
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            return files[full] = !Directory.Exists(dir) ? null : Directory.GetFiles(dir)
                .FirstOrDefault(f => !f.EndsWith(".meta") && (Path.GetFileName(f) == name || Path.GetFileNameWithoutExtension(f) == name));
        }
        internal static void Reset() { cache.Clear(); files.Clear(); }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public sealed class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        string sceneName;
        List<GameObject> sceneRoots;
        string contentHash;


        public static AssetBundle LoadFromMemory(byte[] binary) { return LoadFromMemory(binary, 0); }
        /// <summary>
        /// The crc argument is ignored here. Unity checks a nonzero CRC against the bundle's data
        /// and fails to load on a mismatch.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary, uint crc) { return LoadFromMemory(binary, (string)null); }
        /// <summary>baseDir: where the bundle's image files lie (the folder of the bundle file).</summary>
        internal static AssetBundle LoadFromMemory(byte[] binary, string baseDir)
        {
            if (binary == null || binary.Length == 0) return null;
            string hash = Convert.ToBase64String(SHA1.HashData(binary));
            if (loaded.Any(b => b.contentHash == hash))
            {
                Debug.LogError("The AssetBundle can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            PlainView view;
            try { view = PlainView.Read(Encoding.UTF8.GetString(binary).TrimStart('\uFEFF'), "bundle", baseDir); }
            catch (Exception e)
            {
                Debug.LogError("Failed to read data for the AssetBundle: " + e.Message);
                return null;
            }
            var ab = new AssetBundle { contentHash = hash, name = string.Empty };
            if (view.SceneName != null)
            {
                ab.sceneName = view.SceneName;
                ab.sceneRoots = view.Roots.ToList();
            }
            else foreach (GameObject root in view.Roots) ab.assets[root.name] = root;
            foreach (var extra in view.Assets) ab.assets[extra.Key] = extra.Value;
            loaded.Add(ab);
            return ab;
        }
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            AssetBundle ab = LoadFromMemory(File.ReadAllBytes(path), Path.GetDirectoryName(path));
            if (ab != null) ab.name = Path.GetFileName(path);
            return ab;
        }
        /// <summary>
        /// The bundle is loaded synchronously and an already completed request is returned. Unity
        /// loads the bundle in the background.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var r = new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
            r.Complete();
            return r;
        }

        /// <summary>The roots of a scene of a loaded scene bundle, or null.</summary>
        internal static IEnumerable<GameObject> SceneRoots(string scene)
        {
            AssetBundle b = loaded.LastOrDefault(x => x.sceneName == scene);
            return b == null ? null : b.sceneRoots;
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public Object LoadAsset(string name, Type type)
        {
            if (sceneName != null) { Debug.LogError("This method cannot be used on a streamed scene AssetBundle."); return null; }
            Object a;
            if (!assets.TryGetValue(name, out a) && !assets.TryGetValue(Path.GetFileNameWithoutExtension(name), out a)) return null;
            if (a is GameObject go && type != typeof(Object) && type != typeof(GameObject) && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return type.IsInstanceOfType(a) ? a : null;
        }
        public Object[] LoadAllAssets() { return assets.Values.ToArray(); }
        /// <summary>
        /// unloadAllLoadedObjects is ignored, so objects taken from the bundle stay alive. In
        /// Unity, passing true also destroys them.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded.Remove(this);
            destroyed = true;
        }
        internal static void Reset() { loaded.Clear(); }
    }
}
