// Stand-in for UnityEngine's display side: Screen, Resolution, Cursor, SystemInfo, Camera (real projection math for the
// stored settings), immediate-mode GUI/GUILayout/GUIStyle, Gizmos and GL (no-ops), UnityEngine.Profiling.Profiler, and
// the imported-only namespaces UnityEngine.Rendering and UnityEngine.Networking. Nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }
    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        static readonly Resolution[] s_Modes =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1366, height = 768, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };
        static int s_Refresh = 60;

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        public static bool fullScreen
        {
            get { return fullScreenMode != FullScreenMode.Windowed; }
            set { fullScreenMode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed; }
        }
        /// <summary>
        /// A copy of a fixed list of four 60 Hz modes, unlike Unity, which lists the modes the
        /// display reports.
        /// </summary>
        public static Resolution[] resolutions { get { return (Resolution[])s_Modes.Clone(); } }
        /// <summary>
        /// Only stores the values in the stub's static state; nothing is resized, whereas Unity
        /// applies the change to the window.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.fullScreen = fullscreen;
            if (preferredRefreshRate > 0) s_Refresh = preferredRefreshRate;
        }

        internal static void ResetState()
        {
            width = 1920; height = 1080; s_Refresh = 60;
            fullScreenMode = FullScreenMode.FullScreenWindow;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Derived from the .NET GC's available-memory figure, unlike Unity, which reports the
        /// machine's physical RAM in megabytes.
        /// </summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture;
        [SerializeField] float m_Aspect = -1f;

        public static Camera main
        {
            get { return EngineLoop.FindObjects(typeof(Camera), false).Cast<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
        }
        public float aspect
        {
            get { Rect r = pixelRect; return m_Aspect > 0f ? m_Aspect : (r.height > 0f ? r.width / r.height : 1f); }
            set { m_Aspect = value; }
        }

        // Half extents of the view at distance z in front of the camera.
        Vector2 HalfSize(float z)
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfSize(local.z);
            if (half.x == 0f || half.y == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + local.x / half.x * 0.5f, 0.5f + local.y / half.y * 0.5f, local.z);
        }
    }

    [Serializable]
    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    [Serializable]
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public TextAnchor alignment;
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        /// <summary>
        /// Always false in this stub, unlike Unity, which returns true on the frame the button is
        /// clicked.
        /// </summary>
        public static bool Button(Rect position, string text) { return false; }
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void Label(string text) { }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name) { }
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static bool enabled;
        public static uint usedHeapSize { get { return (uint)Math.Min(uint.MaxValue, GC.GetTotalMemory(false)); } }
        public static long GetMonoUsedSize() { return GC.GetTotalMemory(false); }
        public static long GetMonoHeapSize() { return GC.GetGCMemoryInfo().HeapSizeBytes; }
        public static long GetTotalAllocatedMemory() { return GC.GetTotalAllocatedBytes(); }
    }
}

namespace UnityEngine.Rendering { }
namespace UnityEngine.Networking { }
