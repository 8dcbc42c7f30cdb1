// Stand-in for UnityEngine's rendering data: Shader, Material (properties kept by name), Texture and its kinds, Sprite,
// Mesh, MeshFilter, the renderers, and ParticleSystem (play state and time advanced by a hidden runner; no particles).
// Data holders only: what is set is stored and read back, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly List<string> s_Ids = new List<string>();

        /// <summary>
        /// Any non-null name gives a shader in this stub, made and cached on first request, unlike
        /// Unity, where Find returns null for a shader it cannot locate.
        /// </summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            if (!s_Shaders.TryGetValue(name, out var s) || !s) s_Shaders[name] = s = new Shader { name = name };
            return s;
        }
        internal static string IdToName(int id) { return id > 0 && id <= s_Ids.Count ? s_Ids[id - 1] : "#" + id; }
    }

    public class Material : Object
    {
        [Serializable]
        internal class Property
        {
            public string name;
            public float number;
            public Color color;
            public Texture texture;
            public Vector2 offset;
            public Vector2 scale = Vector2.one;
        }

        public Shader shader;
        public int renderQueue = 2000;
        [SerializeField] List<Property> m_Properties = new List<Property>();
        [SerializeField] List<string> m_Keywords = new List<string>();

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            if (IsNull(source)) return;
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            m_Keywords = new List<string>(source.m_Keywords);
            m_Properties = source.m_Properties.Select(p => new Property { name = p.name, number = p.number, color = p.color, texture = p.texture, offset = p.offset, scale = p.scale }).ToList();
        }

        Property Find(string name) { return m_Properties.FirstOrDefault(p => p.name == name); }
        Property Get(string name)
        {
            var p = Find(name);
            if (p == null) m_Properties.Add(p = new Property { name = name });
            return p;
        }

        /// <summary>
        /// This stub always answers true, unlike Unity, where HasProperty is false when the
        /// material's shader does not declare the property.
        /// </summary>
        public bool HasProperty(string name) { return true; }
        public void SetFloat(string name, float value) { Get(name).number = value; }
        public float GetFloat(string name) { return Find(name)?.number ?? 0f; }
        public float GetFloat(int nameID) { return GetFloat(Shader.IdToName(nameID)); }
        public void SetColor(string name, Color value) { Get(name).color = value; }
        public Color GetColor(string name) { return Find(name)?.color ?? Color.white; }
        public void SetTextureOffset(string name, Vector2 value) { Get(name).offset = value; }
        public Vector2 GetTextureOffset(string name) { return Find(name)?.offset ?? Vector2.zero; }
        public void SetTextureScale(string name, Vector2 value) { Get(name).scale = value; }
        public Vector2 GetTextureScale(string name) { return Find(name)?.scale ?? Vector2.one; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
    }

    public class Texture : Object
    {
        [SerializeField] internal int m_Width = 1, m_Height = 1;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture() { }
    }

    public class MovieTexture : Texture
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
    }

    public class Mesh : Object
    {
        [SerializeField] Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] Vector3[] m_Normals = new Vector3[0];
        [SerializeField] Vector4[] m_Tangents = new Vector4[0];
        [SerializeField] Vector2[] m_Uv = new Vector2[0];
        [SerializeField] int[] m_Triangles = new int[0];

        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])(value ?? new Vector3[0]).Clone(); } }
        public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = (Vector3[])(value ?? new Vector3[0]).Clone(); } }
        public Vector4[] tangents { get { return (Vector4[])m_Tangents.Clone(); } set { m_Tangents = (Vector4[])(value ?? new Vector4[0]).Clone(); } }
        public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = (Vector2[])(value ?? new Vector2[0]).Clone(); } }
        public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = (int[])(value ?? new int[0]).Clone(); } }
        public int vertexCount { get { return m_Vertices.Length; } }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// When a mesh is already assigned, this getter returns that same shared mesh, unlike
        /// Unity, which duplicates the shared mesh the first time mesh is read; only a null
        /// sharedMesh is replaced by a new one here, as in Unity.
        /// </summary>
        public Mesh mesh
        {
            get { if (IsNull(sharedMesh)) sharedMesh = new Mesh { name = "Mesh" }; return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        public int sortingOrder;
        readonly HashSet<Material> m_Own = new HashSet<Material>();

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        Material[] Slots()
        {
            if (m_Materials == null || m_Materials.Length == 0) m_Materials = new[] { new Material { name = "Default-Material" } };
            return m_Materials;
        }
        Material Own(int i)
        {
            var slots = Slots();
            if (!m_Own.Contains(slots[i]))
            {
                var m = new Material(slots[i]);
                m.name = slots[i].name + " (Instance)";
                slots[i] = m;
                m_Own.Add(m);
            }
            return slots[i];
        }

        public Material sharedMaterial { get { return Slots()[0]; } set { Slots()[0] = value; } }
        public Material[] sharedMaterials { get { return (Material[])Slots().Clone(); } set { m_Materials = (Material[])(value ?? new Material[0]).Clone(); } }
        public Material material
        {
            get { return Own(0); }
            set { Slots()[0] = value; if (!IsNull(value)) m_Own.Add(value); }
        }
        public Material[] materials
        {
            get { var slots = Slots(); for (int i = 0; i < slots.Length; i++) Own(i); return (Material[])slots.Clone(); }
            set { m_Materials = (Material[])(value ?? new Material[0]).Clone(); foreach (var m in m_Materials) if (!IsNull(m)) m_Own.Add(m); }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones = new Transform[0];
        public bool updateWhenOffscreen;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
    }

    public sealed class ParticleSystem : Component
    {
        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
        }
        /// <summary>
        /// This module keeps nothing and exposes no members in this stub, unlike Unity's emission
        /// module with its rates and bursts.
        /// </summary>
        public struct EmissionModule
        {
            readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem system) { m_System = system; }
        }

        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Loop = true;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] float m_SimulationSpeed = 1f;
        [SerializeField] bool m_Emission = true;
        float m_Time;
        bool m_Playing, m_Paused, m_WasActive;

        public ParticleSystem() { ParticleRunner.Track(this); }

        public MainModule main { get { return new MainModule(this); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool enableEmission { get { return m_Emission; } set { m_Emission = value; } }
        public float playbackSpeed { get { return m_SimulationSpeed; } set { m_SimulationSpeed = value; } }
        public float time { get { return m_Time; } set { m_Time = Mathf.Max(0f, value); } }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
            {
                if (!ps.m_Playing && !ps.m_Paused) ps.m_Time = 0f;
                ps.m_Playing = true;
                ps.m_Paused = false;
            }
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (var ps in Systems(withChildren)) { ps.m_Playing = false; ps.m_Paused = false; } }
        public void Clear() { Clear(true); }
        /// <summary>
        /// The body is empty because the stub holds no particles, unlike Unity, where Clear removes
        /// all particles from the system and, by default, its children.
        /// </summary>
        public void Clear(bool withChildren) { }

        internal void Advance(float dt)
        {
            if (!m_Playing || m_Paused) return;
            m_Time += dt * m_SimulationSpeed;
            if (m_Time < m_Duration) return;
            if (m_Loop && m_Duration > 0f) m_Time %= m_Duration;
            else { m_Time = m_Duration; m_Playing = false; }
        }

        // Called each frame by the runner: play on activation (playOnAwake), stop on deactivation, advance time.
        internal void Tick(float dt)
        {
            bool active = gameObject.activeInHierarchy;
            if (active && !m_WasActive && m_PlayOnAwake) Play(false);
            if (!active && m_WasActive) { m_Playing = m_Paused = false; m_Time = 0f; }
            m_WasActive = active;
            if (active) Advance(dt);
        }
    }

    internal sealed class ParticleRunner : MonoBehaviour
    {
        static ParticleRunner s_Runner;
        static readonly List<ParticleSystem> s_Systems = new List<ParticleSystem>();

        internal static void Track(ParticleSystem ps)
        {
            s_Systems.Add(ps);
            if (s_Runner == null)
            {
                var go = new GameObject("[ParticleRunner]", false);
                DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<ParticleRunner>();
            }
        }

        void Update()
        {
            s_Systems.RemoveAll(ps => IsNull(ps) || IsNull(ps.gameObject) || ps.gameObject.m_IsAsset);
            foreach (var ps in s_Systems.ToArray()) ps.Tick(Time.deltaTime);
        }
    }
}
