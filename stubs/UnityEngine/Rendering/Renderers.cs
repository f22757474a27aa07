// Stand-in for UnityEngine's renderers and render assets: Renderer, SpriteRenderer, MeshRenderer,
// SkinnedMeshRenderer, LineRenderer, TrailRenderer, MeshFilter, Material (properties kept in dictionaries by
// Shader.PropertyToID), Shader, Sprite, Texture/Texture2D/RenderTexture, Font and Mesh. Nothing is drawn;
// each holds the state the game sets and reads back (colour, sprite, sorting, bounds...).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Renderers hold their materials in one array, and the first read of material or materials
    /// swaps in per-renderer copies. World bounds come from a local box turned through the
    /// transform, taken from the MeshFilter's mesh, the sprite or the skinned mesh. Material
    /// properties are kept per id from Shader.PropertyToID, so string and int overloads share
    /// storage.
    /// </summary>
    public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }
    public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1, VisibleOutsideMask = 2 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }

    public class Renderer : Component
    {
        bool on = true;
        Material[] shared = new Material[0];
        bool instanced;

        public bool enabled { get { return on; } set { on = value; } }
        /// <summary>
        /// True whenever the renderer is enabled and its object is active in the hierarchy; Unity
        /// reports whether some camera actually renders it.
        /// </summary>
        public bool isVisible { get { return on && gameObject != null && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool receiveShadows { get; set; }
        public uint renderingLayerMask { get; set; } = 1;

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; instanced = false; }
        }
        public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = value == null ? new Material[0] : (Material[])value.Clone(); instanced = false; } }
        /// Like Unity, the first read makes this renderer's own copies of its shared materials.
        public Material material
        {
            get { Instance(); return shared.Length > 0 ? shared[0] : null; }
            set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; instanced = true; }
        }
        public Material[] materials
        {
            get { Instance(); return (Material[])shared.Clone(); }
            set { shared = value == null ? new Material[0] : (Material[])value.Clone(); instanced = true; }
        }
        void Instance()
        {
            if (instanced) return;
            instanced = true;
            for (int i = 0; i < shared.Length; i++) if (shared[i] != null) shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
        }

        /// World-space box of what this renderer draws (from LocalBounds through the transform).
        public Bounds bounds
        {
            get
            {
                var lb = LocalBounds();
                var t = transform;
                if (t == null) return lb;
                Vector3 c = lb.center, e = lb.extents;
                var b = new Bounds(t.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(t.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return b;
            }
        }
        internal virtual Bounds LocalBounds()
        {
            var mf = GetComponent<MeshFilter>();
            return mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public Vector2 size { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }
        internal override Bounds LocalBounds() { return sprite != null ? sprite.bounds : new Bounds(Vector3.zero, Vector3.zero); }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        Bounds local;
        bool localSet;
        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public Bounds localBounds { get { return localSet ? local : sharedMesh != null ? sharedMesh.bounds : new Bounds(); } set { local = value; localSet = true; } }
        public bool updateWhenOffscreen { get; set; }
        internal override Bounds LocalBounds() { return localBounds; }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// Returns the shared mesh itself; in Unity, reading mesh makes and assigns a copy of the
        /// shared mesh.
        /// </summary>
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, Math.Max(0, value)); } }
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
        public void SetPositions(Vector3[] positions) { points = (Vector3[])positions.Clone(); }
        public int GetPositions(Vector3[] positions) { int n = Math.Min(positions.Length, points.Length); Array.Copy(points, positions, n); return n; }
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool emitting { get; set; } = true;
        public bool autodestruct { get; set; }
        public float minVertexDistance { get; set; } = 0.1f;
        /// <summary>
        /// Does nothing here; Unity's Clear removes every point the trail has laid down.
        /// </summary>
        public void Clear() { }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();

        Shader() { }
        /// Shaders are named assets; any name answers a shader of that name (there is no GPU to compile for).
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            Shader s;
            if (!found.TryGetValue(name, out s) || s == null) found[name] = s = new Shader { name = name };
            return s;
        }
        public static int PropertyToID(string name)
        {
            lock (ids) { int id; if (!ids.TryGetValue(name, out id)) ids[name] = id = ids.Count + 1; return id; }
        }
        public int renderQueue { get; set; } = 2000;
        /// <summary>
        /// Always true in this stub; Unity reports whether the shader can run on the current
        /// graphics hardware.
        /// </summary>
        public bool isSupported { get { return true; } }
        public static void SetGlobalFloat(string name, float value) { globalFloats[name] = value; }
        public static float GetGlobalFloat(string name) { float v; return globalFloats.TryGetValue(name, out v) ? v : 0f; }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
        readonly Dictionary<int, Vector4> vectors = new Dictionary<int, Vector4>();
        readonly Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
        readonly Dictionary<int, Vector2> offsets = new Dictionary<int, Vector2>();
        readonly Dictionary<int, Vector2> scales = new Dictionary<int, Vector2>();
        readonly HashSet<string> keywords = new HashSet<string>();
        static readonly int ColorId = Shader.PropertyToID("_Color"), MainTexId = Shader.PropertyToID("_MainTex");

        Material() { }   // blank asset (Resources placeholder)
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            if (source == null) return;
            name = source.name; shader = source.shader; renderQueue = source.renderQueue;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;
        public Color color { get { return GetColor(ColorId); } set { SetColor(ColorId, value); } }
        public Texture mainTexture { get { return GetTexture(MainTexId); } set { SetTexture(MainTexId, value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset(MainTexId); } set { SetTextureOffset(MainTexId, value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale(MainTexId); } set { SetTextureScale(MainTexId, value); } }
        public string[] shaderKeywords { get { return keywords.ToArray(); } set { keywords.Clear(); if (value != null) foreach (var k in value) keywords.Add(k); } }

        /// <summary>
        /// Counts only floats, colors, vectors and textures that were set on this material (Unity
        /// asks the shader's declared properties instead), so a property the shader has but nobody
        /// set reads as missing here.
        /// </summary>
        public bool HasProperty(string name) { return HasProperty(Shader.PropertyToID(name)); }
        public bool HasProperty(int id) { return floats.ContainsKey(id) || colors.ContainsKey(id) || vectors.ContainsKey(id) || textures.ContainsKey(id); }

        public void SetFloat(string name, float value) { floats[Shader.PropertyToID(name)] = value; }
        public void SetFloat(int id, float value) { floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int id) { float v; return floats.TryGetValue(id, out v) ? v : 0f; }
        public void SetInt(string name, int value) { SetFloat(name, value); }
        public void SetInt(int id, int value) { SetFloat(id, value); }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public int GetInt(int id) { return (int)GetFloat(id); }
        public void SetColor(string name, Color value) { colors[Shader.PropertyToID(name)] = value; }
        public void SetColor(int id, Color value) { colors[id] = value; }
        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
        public Color GetColor(int id) { Color v; return colors.TryGetValue(id, out v) ? v : (id == ColorId ? Color.white : Color.clear); }
        public void SetVector(string name, Vector4 value) { vectors[Shader.PropertyToID(name)] = value; }
        public void SetVector(int id, Vector4 value) { vectors[id] = value; }
        public Vector4 GetVector(string name) { return GetVector(Shader.PropertyToID(name)); }
        public Vector4 GetVector(int id) { Vector4 v; return vectors.TryGetValue(id, out v) ? v : Vector4.zero; }
        public void SetTexture(string name, Texture value) { textures[Shader.PropertyToID(name)] = value; }
        public void SetTexture(int id, Texture value) { textures[id] = value; }
        public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }
        public Texture GetTexture(int id) { Texture v; return textures.TryGetValue(id, out v) ? v : null; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[Shader.PropertyToID(name)] = value; }
        public void SetTextureOffset(int id, Vector2 value) { offsets[id] = value; }
        public Vector2 GetTextureOffset(string name) { return GetTextureOffset(Shader.PropertyToID(name)); }
        public Vector2 GetTextureOffset(int id) { Vector2 v; return offsets.TryGetValue(id, out v) ? v : Vector2.zero; }
        public void SetTextureScale(string name, Vector2 value) { scales[Shader.PropertyToID(name)] = value; }
        public void SetTextureScale(int id, Vector2 value) { scales[id] = value; }
        public Vector2 GetTextureScale(string name) { return GetTextureScale(Shader.PropertyToID(name)); }
        public Vector2 GetTextureScale(int id) { Vector2 v; return scales.TryGetValue(id, out v) ? v : Vector2.one; }
        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }

        public void CopyPropertiesFromMaterial(Material m)
        {
            foreach (var kv in m.floats) floats[kv.Key] = kv.Value;
            foreach (var kv in m.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in m.vectors) vectors[kv.Key] = kv.Value;
            foreach (var kv in m.textures) textures[kv.Key] = kv.Value;
            foreach (var kv in m.offsets) offsets[kv.Key] = kv.Value;
            foreach (var kv in m.scales) scales[kv.Key] = kv.Value;
            foreach (var k in m.keywords) keywords.Add(k);
        }
    }

    public class Texture : Object
    {
        protected int w, h;
        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
        public Vector2 texelSize { get { return new Vector2(w == 0 ? 0f : 1f / w, h == 0 ? 0f : 1f / h); } }
    }

    public sealed class Texture2D : Texture
    {
        Color32[] pixels;
        Texture2D() { }   // blank asset (Resources placeholder)
        public Texture2D(int width, int height) { w = width; h = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { w = width; h = height; this.format = format; }
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); var c = new Color32(255, 255, 255, 255); for (int i = 0; i < 16; i++) t.Pixels()[i] = c; return t; } }
        public static Texture2D blackTexture { get { var t = new Texture2D(4, 4); var c = new Color32(0, 0, 0, 255); for (int i = 0; i < 16; i++) t.Pixels()[i] = c; return t; } }
        Color32[] Pixels() { if (pixels == null || pixels.Length != w * h) pixels = new Color32[Math.Max(0, w * h)]; return pixels; }
        /// <summary>
        /// Out-of-range coordinates are always clamped to the edge; Unity clamps or repeats them
        /// according to wrapMode, which this stub ignores.
        /// </summary>
        public Color GetPixel(int x, int y) { var p = Pixels(); if (p.Length == 0) return Color.clear; x = Mathf.Clamp(x, 0, w - 1); y = Mathf.Clamp(y, 0, h - 1); return p[y * w + x]; }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) Pixels()[y * w + x] = c; }
        public Color[] GetPixels() { return Pixels().Select(c => (Color)c).ToArray(); }
        public void SetPixels(Color[] colors) { var p = Pixels(); for (int i = 0; i < p.Length && i < colors.Length; i++) p[i] = colors[i]; }
        public Color32[] GetPixels32() { return (Color32[])Pixels().Clone(); }
        public void SetPixels32(Color32[] colors) { var p = Pixels(); Array.Copy(colors, p, Math.Min(colors.Length, p.Length)); }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public bool Resize(int width, int height) { w = width; h = height; pixels = null; return true; }
    }

    public class RenderTexture : Texture
    {
        protected RenderTexture() { }   // blank asset (Resources placeholder)
        public RenderTexture(int width, int height, int depth) { w = width; h = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; } = RenderTextureFormat.Default;
        public static RenderTexture active { get; set; }
        bool created;
        public bool Create() { created = true; return true; }
        public void Release() { created = false; }
        public bool IsCreated() { return created; }
        public void DiscardContents() { }
        /// <summary>
        /// Each call makes a new texture and ReleaseTemporary only marks it released; Unity pools
        /// temporary textures and may hand back one released earlier.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer, format); }
        public static void ReleaseTemporary(RenderTexture temp) { if (temp != null) temp.Release(); }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        /// Pivot in pixels from the rect's bottom-left corner.
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border { get; private set; }
        public bool packed { get { return false; } }
        public Bounds bounds
        {
            get
            {
                float ppu = pixelsPerUnit <= 0f ? 100f : pixelsPerUnit;
                var size = new Vector3(rect.width / ppu, rect.height / ppu, 0.2f);
                var center = new Vector3((rect.width * 0.5f - pivot.x) / ppu, (rect.height * 0.5f - pivot.y) / ppu, 0f);
                return new Bounds(center, size);
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot, pixelsPerUnit, 0, 0, Vector4.zero); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, int meshType, Vector4 border)
        {
            return new Sprite
            {
                texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, border = border,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture != null ? texture.name : ""
            };
        }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
        public int fontSize { get; set; }
        public int lineHeight { get; set; }
        public bool dynamic { get { return true; } }
        public string[] fontNames { get; set; } = new string[0];
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font(fontname) { fontSize = size }; }
        /// <summary>
        /// True for any character in this stub; Unity checks whether the font has a glyph for it.
        /// </summary>
        public bool HasCharacter(char c) { return true; }
    }

    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
        public int vertexCount { get { return verts.Length; } }
        /// <summary>
        /// Assigning triangles stores the array as given, with no check against vertexCount, and
        /// leaves bounds alone; Unity rejects out-of-range indices and recalculates bounds when
        /// triangles are assigned.
        /// </summary>
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Bounds bounds { get; set; }
        public void Clear() { verts = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; normals = new Vector3[0]; bounds = new Bounds(); }
        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(verts[0], Vector3.zero);
            foreach (var v in verts) b.Encapsulate(v);
            bounds = b;
        }
        /// <summary>
        /// Leaves normals unchanged; Unity computes them from the triangles and vertices.
        /// </summary>
        public void RecalculateNormals() { }
        public void SetVertices(List<Vector3> v) { vertices = v.ToArray(); }
        /// <summary>
        /// The submesh index is ignored and the array replaces all triangles.
        /// </summary>
        public void SetTriangles(int[] t, int submesh) { triangles = t; }
    }
}
