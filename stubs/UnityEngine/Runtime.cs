// Stand-in for Unity's runtime services: Time, Application, Debug, PlayerPrefs (kept in a file under
// persistentDataPath), JsonUtility (public and [SerializeField] fields through System.Text.Json), the
// SceneManager (scenes by name; a scene is empty but for what the code or the host's builder puts in it)
// and the script attributes. Own plain code for running the game's scripts without Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float maximumDeltaTime = 0.3333333f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Here this is the frame-stepped unscaled time, so it stays fixed within a frame; in Unity
        /// it is real elapsed time and keeps moving during a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        static float s_LevelLoad;

        internal static void ResetClock() { timeScale = 1f; deltaTime = unscaledDeltaTime = time = unscaledTime = 0f; frameCount = 0; s_LevelLoad = 0f; }
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = Math.Min(dt, maximumDeltaTime) * timeScale;
            time += deltaTime;
        }
        internal static void LevelLoaded() { s_LevelLoad = time; }
    }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        static string s_PersistentDataPath;
        static string s_DataPath;
        public static int targetFrameRate = -1;
        public static bool isPlaying { get { return true; } }
        public static bool isWebPlayer { get { return false; } }
        /// Set once Application.Quit was called; the host ends then.
        public static bool IsQuitRequested { get; private set; }

        /// The repo's Assets folder: found by walking up from the working and the program's folder (or GAME_ASSETS).
        public static string dataPath
        {
            get
            {
                if (s_DataPath != null) return s_DataPath;
                string env = Environment.GetEnvironmentVariable("GAME_ASSETS");
                if (!string.IsNullOrEmpty(env)) return s_DataPath = env;
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (Directory.Exists(Path.Combine(d.FullName, "Assets")) && File.Exists(Path.Combine(d.FullName, "Game.csproj")))
                            return s_DataPath = Path.Combine(d.FullName, "Assets");
                return s_DataPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
            }
        }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        /// From the GAME_DATA_PATH setting, else a folder under the user's home (or the temp dir).
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    s_PersistentDataPath = !string.IsNullOrEmpty(env) ? env
                        : Path.Combine(string.IsNullOrEmpty(home) ? Path.GetTempPath() : home, ".local", "share", "GameScripts");
                }
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
        }

        internal static void Reset(string persistentPath) { s_PersistentDataPath = persistentPath; IsQuitRequested = false; }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static readonly List<LogCallback> s_Legacy = new List<LogCallback>();
        public static void RegisterLogCallback(LogCallback handler) { s_Legacy.Clear(); if (handler != null) s_Legacy.Add(handler); }
        internal static void Log(string message, string stack, LogType type)
        {
            logMessageReceived?.Invoke(message, stack, type);
            foreach (var h in s_Legacy.ToArray()) h(message, stack, type);
        }

        /// <summary>
        /// In Unity, Quit ends the player and is ignored in the Editor; here it only saves the
        /// prefs and raises IsQuitRequested for the host to stop on.
        /// </summary>
        public static void Quit() { PlayerPrefs.Save(); IsQuitRequested = true; }
        /// <summary>
        /// The exit code is ignored here, while Unity hands it to the process on exit.
        /// </summary>
        public static void Quit(int exitCode) { Quit(); }
        /// <summary>
        /// Always true here, even for a name never added to the build, whereas Unity answers false
        /// for a scene it cannot load.
        /// </summary>
        public static bool CanStreamedLevelBeLoaded(string levelName) { return true; }
        /// <summary>
        /// Only logs the address here; Unity opens it with the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.Log(message?.ToString() ?? "Null", "", LogType.Log); }
        public static void LogWarning(object message) { Application.Log(message?.ToString() ?? "Null", "", LogType.Warning); }
        public static void LogError(object message) { Application.Log(message?.ToString() ?? "Null", "", LogType.Error); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception); }
        /// <summary>
        /// Draws nothing here; in Unity the line shows in the Scene view, and in the Game view when
        /// gizmos are on.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonNode> s_Values;
        static string s_File;

        static Dictionary<string, JsonNode> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (s_Values == null || s_File != file)
                {
                    s_File = file;
                    s_Values = new Dictionary<string, JsonNode>();
                    if (File.Exists(file) && JsonNode.Parse(File.ReadAllText(file)) is JsonObject o)
                        foreach (var kv in o) s_Values[kv.Key] = kv.Value?.DeepClone();
                }
                return s_Values;
            }
        }
        internal static void Reload() { s_Values = null; }

        public static void SetString(string key, string value) { Values[key] = JsonValue.Create(value ?? ""); }
        public static void SetInt(string key, int value) { Values[key] = JsonValue.Create(value); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out var v) && v is JsonValue jv && jv.TryGetValue(out string s) ? s : defaultValue;
        }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out var v) && v is JsonValue jv && v.GetValueKind() == JsonValueKind.Number && jv.TryGetValue(out int i) ? i : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out var v) && v is JsonValue jv && v.GetValueKind() == JsonValueKind.Number && jv.TryGetValue(out float f) ? f : defaultValue;
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save()
        {
            var o = new JsonObject();
            foreach (var kv in Values) o[kv.Key] = kv.Value?.DeepClone();
            File.WriteAllText(s_File, o.ToJsonString());
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_Options = MakeOptions(false);
        static readonly JsonSerializerOptions s_Pretty = MakeOptions(true);

        static JsonSerializerOptions MakeOptions(bool pretty)
        {
            var resolver = new System.Text.Json.Serialization.Metadata.DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(info =>
            {
                if (info.Kind != System.Text.Json.Serialization.Metadata.JsonTypeInfoKind.Object) return;
                info.Properties.Clear();
                if (info.Type.IsPrimitive || info.Type == typeof(string)) return;
                foreach (var f in Serialized.Fields(info.Type))
                {
                    if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    var field = f;
                    p.Get = o => field.GetValue(o);
                    p.Set = (o, v) => field.SetValue(o, v);
                    info.Properties.Add(p);
                }
            });
            return new JsonSerializerOptions
            {
                TypeInfoResolver = resolver,
                WriteIndented = pretty,
                NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals,
                Converters = { new EnumAsNumber() }
            };
        }

        class EnumAsNumber : System.Text.Json.Serialization.JsonConverterFactory
        {
            public override bool CanConvert(Type t) { return t.IsEnum; }
            public override System.Text.Json.Serialization.JsonConverter CreateConverter(Type t, JsonSerializerOptions o)
            {
                return (System.Text.Json.Serialization.JsonConverter)Activator.CreateInstance(typeof(Conv<>).MakeGenericType(t));
            }
            class Conv<T> : System.Text.Json.Serialization.JsonConverter<T> where T : struct, Enum
            {
                public override T Read(ref Utf8JsonReader r, Type t, JsonSerializerOptions o)
                {
                    if (r.TokenType == JsonTokenType.String) return Enum.Parse<T>(r.GetString(), true);
                    return (T)Enum.ToObject(typeof(T), r.GetInt64());
                }
                public override void Write(Utf8JsonWriter w, T v, JsonSerializerOptions o) { w.WriteNumberValue(Convert.ToInt64(v)); }
            }
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? s_Pretty : s_Options);
        }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(ScriptableObject).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object o = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, o);
            return o;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            if (!(JsonNode.Parse(json) is JsonObject node)) return;
            foreach (var f in Serialized.Fields(objectToOverwrite.GetType()))
            {
                if (!node.TryGetPropertyValue(f.Name, out var value) || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                f.SetValue(objectToOverwrite, value == null ? null : value.Deserialize(f.FieldType, s_Options));
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)] public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    /// <summary>
    /// Only the parameterless form exists here, always 8 high; Unity also takes a height argument.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute() { height = 8f; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MinAttribute : Attribute { public readonly float min; public MinAttribute(float min) { this.min = min; } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class SelectionBaseAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { public RuntimeInitializeOnLoadMethodAttribute() { } public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { } }
    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }
}

namespace UnityEngine.Serialization
{
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal SceneData m_Data;
        public string name { get { return m_Data?.name; } }
        public int buildIndex { get { return m_Data == null ? -1 : m_Data.buildIndex; } }
        public int handle { get { return m_Data == null ? 0 : m_Data.handle; } }
        public static bool operator ==(Scene a, Scene b) { return a.m_Data == b.m_Data; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Data != b.m_Data; }
        public override bool Equals(object o) { return o is Scene s && s == this; }
        public override int GetHashCode() { return handle; }
    }

    internal class SceneData { public string name; public int buildIndex; public int handle; public bool loaded; }

    public static class SceneManager
    {
        static readonly List<string> s_BuildList = new List<string>();
        static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        static readonly List<SceneData> s_Loaded = new List<SceneData>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_Pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        static SceneData s_Active;
        static SceneData s_Creating;
        static int s_NextHandle;

        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityEngine.Events.UnityAction<Scene> sceneUnloaded;
        public static event UnityEngine.Events.UnityAction<Scene, Scene> activeSceneChanged;

        /// The host's part of the build settings: a scene by name, and what the scene holds (null: empty).
        public static void AddToBuild(string sceneName, Action populate)
        {
            if (!s_BuildList.Contains(sceneName)) s_BuildList.Add(sceneName);
            s_Builders[sceneName] = populate;
        }

        internal static Scene CreatingScene { get { return new Scene { m_Data = s_Creating ?? Active() }; } }
        static SceneData Active()
        {
            if (s_Active == null) { s_Active = new SceneData { name = "Untitled", buildIndex = -1, handle = ++s_NextHandle, loaded = true }; s_Loaded.Add(s_Active); }
            return s_Active;
        }
        internal static void ResetScenes() { s_Loaded.Clear(); s_Pending.Clear(); s_Active = null; s_Creating = null; sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }
        public static Scene GetActiveScene() { return new Scene { m_Data = Active() }; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            s_Pending.Add((sceneName, mode, new AsyncOperation()));
            if (!EngineLoop.InFrame && Time.frameCount == 0) ProcessPending();
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // Progress starts at 0.9 here, the value Unity reports only once loading is done and
            // the scene waits for activation; nothing loads until the next ProcessPending.
            var op = new AsyncOperation { m_Progress = 0.9f };
            s_Pending.Add((sceneName, mode, op));
            return op;
        }
        /// <summary>
        /// Here the last loaded scene can be unloaded too, leaving no active scene until Active
        /// makes an Untitled one; Unity does not unload the last loaded scene.
        /// </summary>
        public static bool UnloadScene(string sceneName) { return Unload(s_Loaded.FirstOrDefault(s => s.name == sceneName)); }

        static bool Unload(SceneData d)
        {
            if (d == null) return false;
            EngineLoop.DestroySceneObjects(s => s.m_Data == d);
            d.loaded = false;
            s_Loaded.Remove(d);
            if (s_Active == d) s_Active = s_Loaded.FirstOrDefault();
            sceneUnloaded?.Invoke(new Scene { m_Data = d });
            return true;
        }

        /// Runs the loads asked for since the last frame (Unity finishes a load at the next frame).
        internal static void ProcessPending()
        {
            while (s_Pending.Count > 0)
            {
                var p = s_Pending[0];
                if (!p.op.allowSceneActivation) return;
                s_Pending.RemoveAt(0);
                if (p.mode == LoadSceneMode.Single)
                {
                    EngineLoop.DestroySceneObjects(s => true);
                    foreach (var old in s_Loaded.ToArray()) { s_Loaded.Remove(old); old.loaded = false; sceneUnloaded?.Invoke(new Scene { m_Data = old }); }
                }
                // A name never given to AddToBuild still loads here, as an empty scene with build
                // index -1; Unity refuses a scene that is not in the build settings and logs an
                // error.
                var data = new SceneData { name = p.name, buildIndex = s_BuildList.IndexOf(p.name), handle = ++s_NextHandle, loaded = true };
                s_Loaded.Add(data);
                var previous = s_Active;
                if (p.mode == LoadSceneMode.Single) s_Active = data;
                s_Creating = data;
                try { if (s_Builders.TryGetValue(p.name, out var build)) build?.Invoke(); }
                finally { s_Creating = null; }
                if (p.mode == LoadSceneMode.Single)
                {
                    Time.LevelLoaded();
                    if (previous != data) activeSceneChanged?.Invoke(new Scene { m_Data = previous }, new Scene { m_Data = data });
                }
                p.op.Complete();
                sceneLoaded?.Invoke(new Scene { m_Data = data }, p.mode);
            }
        }
    }
}
