// Stand-in for the Spine runtime (Spine, Spine.Unity): skeleton components that keep the animation
// state the code plays, advanced by the component's own Update. Skeleton data is not there, so every
// animation is a placeholder of duration 0: a non-looping one completes (Complete, then End, and the
// track is cleared) at the next frame's update. Nothing is drawn.
// Members the game calls only.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class ExposedList<T>
    {
        public T[] Items = new T[0];
        public int Count { get { return Items.Length; } }

        public void Add(T item)
        {
            System.Array.Resize(ref Items, Items.Length + 1);
            Items[Items.Length - 1] = item;
        }
    }

    public class Animation
    {
        public Animation(string name, float duration) { Name = name; Duration = duration; }
        public string Name { get; private set; }
        public float Duration { get; set; }
    }

    public class SkeletonData
    {
        public ExposedList<Animation> Animations { get; } = new ExposedList<Animation>();

        public Animation FindAnimation(string name)
        {
            for (int i = 0; i < Animations.Count; i++) if (Animations.Items[i].Name == name) return Animations.Items[i];
            return null;
        }

        internal Animation GetOrAddPlaceholder(string name)
        {
            var a = FindAnimation(name);
            if (a == null) { a = new Animation(name, 0f); Animations.Add(a); }
            return a;
        }
    }

    public class AnimationStateData
    {
        public AnimationStateData(SkeletonData skeletonData) { SkeletonData = skeletonData; }
        public SkeletonData SkeletonData { get; private set; }
    }

    public class Skin
    {
        public Skin(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public class Skeleton
    {
        public Skin Skin { get; private set; }
        public float A = 1f;

        /// <summary>
        /// In Spine, SetSkin(string) looks the skin up in the skeleton data and throws
        /// ArgumentException when it is not found; here any name makes a new Skin of that name.
        /// </summary>
        public void SetSkin(string skinName) { Skin = new Skin(skinName); }
    }

    public class TrackEntry
    {
        internal float trackTime;
        internal int setFrame = UnityEngine.Time.frameCount;
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float TimeScale { get; set; } = 1f;
        public event AnimationState.TrackEntryDelegate Complete;
        public event AnimationState.TrackEntryDelegate End;

        internal void OnComplete() { Complete?.Invoke(this); }
        internal void OnEnd() { End?.Invoke(this); }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        public AnimationState(AnimationStateData data) { Data = data; }
        public AnimationStateData Data { get; private set; }
        public float TimeScale { get; set; } = 1f;
        public event TrackEntryDelegate Complete;
        public event TrackEntryDelegate End;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // Spine throws ArgumentException for a name its skeleton data lacks; here an unknown
            // name adds a placeholder animation instead.
            return SetAnimation(trackIndex, Data.SkeletonData.GetOrAddPlaceholder(animationName), loop);
        }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            ClearTrack(trackIndex);
            while (tracks.Count <= trackIndex) tracks.Add(null);
            var entry = new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) { return trackIndex < tracks.Count ? tracks[trackIndex] : null; }

        public void ClearTrack(int trackIndex)
        {
            var entry = GetCurrent(trackIndex);
            if (entry == null) return;
            tracks[trackIndex] = null;
            entry.OnEnd();
            End?.Invoke(entry);
        }

        public void ClearTracks() { for (int i = 0; i < tracks.Count; i++) ClearTrack(i); }

        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                var entry = tracks[i];
                if (entry == null) continue;
                entry.trackTime += delta * TimeScale * entry.TimeScale;
                // A looping entry never raises Complete here, whereas Spine raises it at the end
                // of each loop.
                if (entry.Loop || entry.trackTime < entry.Animation.Duration || entry.setFrame == UnityEngine.Time.frameCount) continue;
                entry.OnComplete();
                Complete?.Invoke(entry);
                // Clearing the track after Complete happens only in this stub. In Spine a finished
                // non-looping entry stays current, holding its last pose, until it is replaced or
                // cleared.
                if (tracks[i] == entry) ClearTrack(i);
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        SkeletonData skeletonData;
        AnimationStateData stateData;

        public SkeletonData GetSkeletonData(bool quiet) { return skeletonData ?? (skeletonData = new SkeletonData()); }
        public AnimationStateData GetAnimationStateData() { return stateData ?? (stateData = new AnimationStateData(GetSkeletonData(true))); }
    }

    /// What the two skeleton components share: the data asset, the skeleton and its animation state, advanced by Update.
    public abstract class SkeletonComponent : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1f;
        Skeleton m_Skeleton;
        AnimationState m_State;

        public SkeletonDataAsset SkeletonDataAsset { get { return skeletonDataAsset; } }
        public Skeleton Skeleton { get { Initialize(); return m_Skeleton; } }
        public AnimationState AnimationState { get { Initialize(); return m_State; } }

        void Initialize()
        {
            if (m_Skeleton != null) return;
            if (skeletonDataAsset == null) skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            m_Skeleton = new Skeleton();
            m_State = new AnimationState(skeletonDataAsset.GetAnimationStateData());
        }

        public virtual void Update() { Update(Time.deltaTime); }
        public virtual void Update(float deltaTime) { AnimationState.Update(deltaTime * timeScale); }
    }

    public class SkeletonAnimation : SkeletonComponent
    {
        public bool loop;

        public Skeleton skeleton { get { return Skeleton; } }
        public AnimationState state { get { return AnimationState; } }
    }

    public class SkeletonGraphic : SkeletonComponent
    {
        public bool freeze;

        public override void Update()
        {
            if (freeze) return;
            base.Update();
        }
    }
}
