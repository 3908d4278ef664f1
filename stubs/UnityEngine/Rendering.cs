// Stand-in for Unity's UnityEngine (not the engine): textures with real pixels (JPEG/PNG through SkiaSharp), sprites,
// materials, shaders, meshes, renderers, colliders and cameras. Nothing is drawn: a camera leaves its target blank.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SkiaSharp;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
    public enum TextureWrapMode { Repeat }
    public enum FilterMode { Bilinear = 1, Trilinear = 2 }
    public enum RenderTextureFormat { ARGB32 = 0 }

    public class Texture : Object
    {
        internal int w, h;
        public int width { get { return w; } }
        public int height { get { return h; } }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
    }

    public class Texture2D : Texture
    {
        /// <summary>Pixels row by row from the bottom, as Unity's GetPixels gives them.</summary>
        internal Color32[] pixels;
        readonly TextureFormat fmt;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            w = width; h = height; fmt = textureFormat;
            pixels = new Color32[Math.Max(0, w * h)];
        }

        public TextureFormat format { get { return fmt; } }

        internal void Fill(Color32 c) { for (int i = 0; i < pixels.Length; i++) pixels[i] = c; }
        internal override Object CloneAsset()
        {
            var t = (Texture2D)MemberwiseClone();
            t.pixels = (Color32[])pixels.Clone();
            return t;
        }

        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates are always clamped here, unlike Unity, which clamps or
            // repeats them according to wrapMode (Repeat by default).
            x = Mathf.Clamp(x, 0, w - 1); y = Mathf.Clamp(y, 0, h - 1);
            return pixels[y * w + x];
        }
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= w || y >= h) return;
            pixels[y * w + x] = color;
        }
        public Color[] GetPixels() { return pixels.Select(p => (Color)p).ToArray(); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
            return r;
        }
        public void SetPixels(Color[] colors) { for (int i = 0; i < pixels.Length && i < colors.Length; i++) pixels[i] = colors[i]; }
        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
        public void SetPixels32(Color32[] colors) { for (int i = 0; i < pixels.Length && i < colors.Length; i++) pixels[i] = colors[i]; }
        /// <summary>
        /// Both Apply overloads have empty bodies, unlike Unity, where Apply uploads changed pixels
        /// to the GPU; encoding here reads the pixel array whether or not Apply was called.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }

        /// <summary>Copies from the active RenderTexture, which stays blank (nothing is drawn).</summary>
        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++) SetPixel(destX + i, destY + j, new Color32(0, 0, 0, 0));
        }

        public bool LoadImage(byte[] data) { return LoadImage(data, false); }
        /// <summary>
        /// markNonReadable is ignored here, unlike Unity, where true leaves the texture unreadable
        /// from script after loading.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            Color32[] decoded; int dw, dh;
            if (!ImageCodec.Decode(data, out decoded, out dw, out dh)) return false;
            w = dw; h = dh; pixels = decoded;
            return true;
        }
        public byte[] EncodeToJPG() { return EncodeToJPG(75); }
        public byte[] EncodeToJPG(int quality) { return ImageCodec.Encode(this, SKEncodedImageFormat.Jpeg, quality); }
        public byte[] EncodeToPNG() { return ImageCodec.Encode(this, SKEncodedImageFormat.Png, 100); }
    }

    /// <summary>JPEG/PNG through SkiaSharp; rows are flipped because Unity keeps the bottom row first.</summary>
    internal static class ImageCodec
    {
        internal static bool Decode(byte[] data, out Color32[] pixels, out int width, out int height)
        {
            pixels = null; width = height = 0;
            if (data == null || data.Length == 0) return false;
            using (SKImage image = SKImage.FromEncodedData(data))
            {
                if (image == null) return false;
                width = image.Width; height = image.Height;
                var buf = new byte[width * height * 4];
                GCHandle pin = GCHandle.Alloc(buf, GCHandleType.Pinned);
                try
                {
                    var info = new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Unpremul);
                    using (var pm = new SKPixmap(info, pin.AddrOfPinnedObject(), width * 4))
                        if (!image.ReadPixels(pm, 0, 0)) return false;
                }
                finally { pin.Free(); }
                pixels = new Color32[width * height];
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        int s = ((height - 1 - y) * width + x) * 4;
                        pixels[y * width + x] = new Color32(buf[s], buf[s + 1], buf[s + 2], buf[s + 3]);
                    }
                return true;
            }
        }

        internal static byte[] Encode(Texture2D tex, SKEncodedImageFormat format, int quality)
        {
            int width = Math.Max(1, tex.w), height = Math.Max(1, tex.h);
            var buf = new byte[width * height * 4];
            for (int y = 0; y < tex.h; y++)
                for (int x = 0; x < tex.w; x++)
                {
                    Color32 c = tex.pixels[y * tex.w + x];
                    int d = ((tex.h - 1 - y) * width + x) * 4;
                    buf[d] = c.r; buf[d + 1] = c.g; buf[d + 2] = c.b; buf[d + 3] = format == SKEncodedImageFormat.Jpeg ? (byte)255 : c.a;
                }
            var info = new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Unpremul);
            using (SKImage image = SKImage.FromPixelCopy(info, buf, width * 4))
            using (SKData encoded = image.Encode(format, Mathf.Clamp(quality, 1, 100)))
                return encoded.ToArray();
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { w = width; h = height; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
        public int antiAliasing { get; set; } = 1;
        public void Release() { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        /// <summary>
        /// Rect, pivot and pixelsPerUnit are ignored here, unlike Unity, where they set the
        /// sprite's area, pivot and size.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, name = texture == null ? string.Empty : texture.name };
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        /// <summary>Every shader name is known here (no shader is compiled).</summary>
        public static Shader Find(string name)
        {
            // Unlike Unity, which returns null for a shader it cannot find, an unknown name here
            // makes and caches a new shader, so one name gives one Shader object.
            lock (shaders)
            {
                if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
                return s;
            }
        }
    }

    public class Material : Object
    {
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>(), offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader) { this.shader = shader; name = string.Empty; }
        public Material(Material source)
        {
            CopyPropertiesFromMaterial(source);
            shader = source.shader;
            name = source.name;
        }

        public Shader shader { get; set; }
        internal override Object CloneAsset() { return new Material(this); }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }
        public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
        public Vector2 GetTextureScale(string name) { Vector2 v; return scales.TryGetValue(name, out v) ? v : Vector2.one; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : Vector2.zero; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float f; return floats.TryGetValue(name, out f) ? f : 0f; }
        public void SetColor(string name, Color value) { vectors[name] = value; }
        public Color GetColor(string name) { Vector4 v; return vectors.TryGetValue(name, out v) ? (Color)v : (name == "_Color" ? Color.white : Color.clear); }
        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
        public Vector4 GetVector(string name) { Vector4 v; return vectors.TryGetValue(name, out v) ? v : Vector4.zero; }
        public void CopyPropertiesFromMaterial(Material mat)
        {
            textures = new Dictionary<string, Texture>(mat.textures);
            vectors = new Dictionary<string, Vector4>(mat.vectors);
            floats = new Dictionary<string, float>(mat.floats);
            scales = new Dictionary<string, Vector2>(mat.scales);
            offsets = new Dictionary<string, Vector2>(mat.offsets);
        }
    }

    public sealed class Mesh : Object
    {
        public Mesh() { name = string.Empty; }
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }
        public void Clear() { Clear(true); }
        public void Clear(bool keepVertexLayout)
        {
            vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; uv2 = new Vector2[0];
            triangles = new int[0];
        }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            int[] t = triangles;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                Vector3 f = Vector3.Cross(vertices[t[i + 1]] - vertices[t[i]], vertices[t[i + 2]] - vertices[t[i]]);
                n[t[i]] += f; n[t[i + 1]] += f; n[t[i + 2]] += f;
            }
            normals = n.Select(v => v.normalized).ToArray();
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public class Renderer : Component
    {
        bool enabledFlag = true;
        Material[] shared = new Material[0];
        [NonSerialized] bool instanced;
        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; }
        }
        public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); } }
        /// <summary>As in Unity, the first use gives this renderer its own copies of the shared materials.</summary>
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { sharedMaterial = value; instanced = true; }
        }
        public Material[] materials { get { Instance(); return (Material[])shared.Clone(); } }
        void Instance()
        {
            if (instanced) return;
            instanced = true;
            for (int i = 0; i < shared.Length; i++)
                if (shared[i] != null) shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
        }
        public Bounds bounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                if (f == null || f.mesh == null || f.mesh.vertices.Length == 0) return new Bounds(transform.position, Vector3.zero);
                Matrix4x4 m = transform.localToWorldMatrix;
                var b = new Bounds(m.MultiplyPoint3x4(f.mesh.vertices[0]), Vector3.zero);
                foreach (Vector3 v in f.mesh.vertices) b.Encapsulate(m.MultiplyPoint3x4(v));
                return b;
            }
        }
    }
    public class MeshRenderer : Renderer { }

    public class Collider : Component
    {
        bool enabledFlag = true;
        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
    }
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                return SceneManagement.SceneManager.AllLoadedObjects()
                    .Where(g => g.CompareTag("MainCamera") && g.activeInHierarchy)
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }
        public RenderTexture targetTexture { get; set; }
        /// <summary>
        /// The field of view is fixed at 60 with no setter here, unlike Unity, where fieldOfView
        /// can be set.
        /// </summary>
        public float fieldOfView { get; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return (float)pixelWidth / Math.Max(1, pixelHeight); } }
        /// <summary>No renderer: the target keeps its (blank) pixels.</summary>
        public void Render() { }
        /// <summary>The distance of the view plane whose height is 1.</summary>
        float Focal { get { return 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
        public Ray ScreenPointToRay(Vector3 p)
        {
            // The ray starts at the camera's position here, unlike Unity, where it starts on the
            // near clip plane.
            Vector3 d = new Vector3((p.x / pixelWidth - 0.5f) * aspect, p.y / pixelHeight - 0.5f, Focal);
            return new Ray(transform.position, transform.TransformDirection(d));
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = transform.InverseTransformPoint(p);
            float f = Focal;
            if (l.z == 0) return new Vector3(pixelWidth / 2f, pixelHeight / 2f, 0);
            return new Vector3((l.x * f / l.z / aspect + 0.5f) * pixelWidth, (l.y * f / l.z + 0.5f) * pixelHeight, l.z);
        }
    }

    public static class RenderSettings
    {
        /// <summary>A scene's skybox material (the default one of a new scene).</summary>
        public static Material skybox { get; } = new Material(Shader.Find("Skybox/Procedural")) { name = "Default-Skybox" };
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }
}
