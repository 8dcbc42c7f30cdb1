// Stand-in for UnityEngine's audio: AudioSource and AudioClip as data holders. Nothing is heard; a source counts as
// playing from Play() until Stop() or, when not looping, until its clip's length has passed in unscaled time
// (placeholder clips have length 0, so they are done at once).
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public sealed class AudioClip : Object
    {
        [SerializeField] int m_Samples;
        [SerializeField] int m_Frequency = 44100;
        public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public float spatialBlend;
        public AudioRolloffMode rolloffMode;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        bool m_Playing, m_Paused;
        float m_Start, m_PausedAt, m_OneShotEnd = float.NegativeInfinity;

        float Now { get { return m_Paused ? m_PausedAt : Time.unscaledTime; } }
        float Elapsed { get { return Mathf.Max(0f, Now - m_Start) * Mathf.Abs(pitch); } }
        float ClipLength { get { return clip != null ? clip.length : 0f; } }

        public bool isPlaying
        {
            get
            {
                if (m_Paused || !isActiveAndEnabled) return false;
                if (m_Playing && !loop && Elapsed >= ClipLength) m_Playing = false;
                return m_Playing || Time.unscaledTime < m_OneShotEnd;
            }
        }

        public void Play() { PlayDelayed(0f); }
        public void PlayDelayed(float delay)
        {
            if (clip == null) return;
            m_Playing = true;
            m_Paused = false;
            m_Start = Time.unscaledTime + delay;
        }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            m_OneShotEnd = Mathf.Max(m_OneShotEnd, Time.unscaledTime + clip.length / Mathf.Max(Mathf.Abs(pitch), 0.0001f));
        }
        public void Stop() { m_Playing = false; m_Paused = false; m_OneShotEnd = float.NegativeInfinity; }
    }
}
