// Stand-in for Unity's animation types: Animator (parameters by name or hash, the state the code played per
// layer, a nominal state length of 1 second), AnimatorStateInfo, StateMachineBehaviour, the controller and
// clip assets, and the legacy Animation. Own plain code: nothing is animated; state is held and read back.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    public class AnimationClip : Object
    {
        /// <summary>
        /// Length is a plain field here, 1 second unless something sets it, where Unity's clip
        /// length is read-only and comes from the clip's keys.
        /// </summary>
        public float length = 1f;
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath, m_ShortName;
        internal float m_NormalizedTime;
        public float normalizedTime { get { return m_NormalizedTime; } }
        /// <summary>
        /// Both loop and IsTag give a fixed false in this stub, unlike Unity, which reads them from
        /// the state that is playing.
        /// </summary>
        public bool loop { get { return false; } }
        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h != 0 && (h == m_FullPath || h == m_ShortName);
        }
        public bool IsTag(string tag) { return false; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        // The controller's layers are not there; the game's layer names are known by name.
        static readonly string[] s_Layers = { "Base Layer", "Event" };
        static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();

        sealed class LayerState
        {
            public string name;
            public int fullPath, shortName;
            public float start, elapsed;
        }

        [SerializeField] RuntimeAnimatorController m_Controller;
        [SerializeField] AnimatorUpdateMode m_UpdateMode;
        float m_Speed = 1f;
        public bool applyRootMotion;
        readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        readonly HashSet<int> m_Triggers = new HashSet<int>();
        readonly LayerState[] m_States = new LayerState[s_Layers.Length];

        public static int StringToHash(string name)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            uint h = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(name)) { h ^= b; h *= 16777619; }
            int hash = (int)h;
            s_Names[hash] = name;
            return hash;
        }

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }
        public float speed { get { return m_Speed; } set { Rebase(); m_Speed = value; } }
        static string NameOf(int hash) { return s_Names.TryGetValue(hash, out var n) ? n : hash.ToString(); }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { m_Floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { return m_Floats.TryGetValue(id, out var v) ? v : 0f; }
        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { m_Ints[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { return m_Ints.TryGetValue(id, out var v) ? v : 0; }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { m_Bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { return m_Bools.TryGetValue(id, out var v) && v; }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { m_Triggers.Add(id); m_Bools[id] = true; }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { m_Triggers.Add(id); m_Bools[id] = false; }

        public int GetLayerIndex(string layerName) { return Array.IndexOf(s_Layers, layerName); }
        static bool ValidLayer(int layer) { return layer >= 0 && layer < s_Layers.Length; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { Enter(stateName, layer, normalizedTime, false); }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { Enter(NameOf(stateNameHash), layer, normalizedTime, false); }
        /// <summary>
        /// The transition duration and transition time are ignored here. The state switches at
        /// once, and it restarts even if it is already playing, where Unity blends over the given
        /// duration.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity, float normalizedTransitionTime = 0f) { Enter(stateName, layer, normalizedTimeOffset, true); }

        // "Layer.State" names pick their layer; a bare name plays on the given layer (-1: the base layer).
        void Enter(string stateName, int layer, float time, bool restart)
        {
            if (string.IsNullOrEmpty(stateName)) return;
            string shortName = stateName;
            int dot = stateName.LastIndexOf('.');
            if (dot > 0 && GetLayerIndex(stateName.Substring(0, dot)) >= 0)
            {
                layer = GetLayerIndex(stateName.Substring(0, dot));
                shortName = stateName.Substring(dot + 1);
            }
            if (layer < 0) layer = 0;
            if (!ValidLayer(layer)) return;
            var old = m_States[layer];
            if (old != null && old.name == shortName && float.IsNegativeInfinity(time) && !restart) return;
            m_States[layer] = new LayerState
            {
                name = shortName,
                shortName = StringToHash(shortName),
                fullPath = StringToHash(s_Layers[layer] + "." + shortName),
                start = Clock,
                elapsed = float.IsNegativeInfinity(time) ? 0f : time
            };
        }

        float Clock { get { return m_UpdateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time; } }
        void Rebase()
        {
            float now = Clock;
            foreach (var s in m_States)
                if (s != null) { s.elapsed += (now - s.start) * m_Speed; s.start = now; }
        }

        public void Update(float deltaTime) { foreach (var s in m_States) if (s != null) s.elapsed += deltaTime * m_Speed; }
        public void Rebind()
        {
            m_Floats.Clear(); m_Ints.Clear(); m_Bools.Clear(); m_Triggers.Clear();
            Array.Clear(m_States, 0, m_States.Length);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var s = ValidLayer(layerIndex) ? m_States[layerIndex] : null;
            if (s == null) return new AnimatorStateInfo();
            // Before any Play on a layer, or for a layer index outside the two known layers, the
            // stub returns an empty info for which IsName is false. Unity reports the layer's
            // default state instead.
            return new AnimatorStateInfo { m_FullPath = s.fullPath, m_ShortName = s.shortName, m_NormalizedTime = s.elapsed + (Clock - s.start) * m_Speed };
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        string m_Playing;
        float m_Until;
        public bool Play() { return clip != null ? Play(clip.name) : Play(""); }
        /// <summary>
        /// Play returns true for any name in this stub, even when no clip has that name, where
        /// Unity's Animation returns false when there is nothing to play.
        /// </summary>
        public bool Play(string animation)
        {
            m_Playing = animation;
            m_Until = Time.time + (clip != null && clip.name == animation ? clip.length : 1f);
            return true;
        }
        public void Stop() { m_Playing = null; }
    }
}
