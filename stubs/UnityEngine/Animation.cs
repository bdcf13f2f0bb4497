// Stand-in for Unity's legacy Animation and AnimationState (UnityEngine); placeholders that track what plays, not the engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds clips by name; Play/CrossFade mark a state as playing from now; a state that does not loop stops
    /// after its clip's length (divided by its speed). Nothing is animated.
    /// </summary>
    public partial class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public AnimationCullingType cullingType { get; set; }

        public AnimationState this[string name]
        {
            get { return FindState(name); }
        }

        private AnimationState FindState(string name)
        {
            foreach (AnimationState s in m_States)
            {
                if (s.name == name) return s;
            }
            return null;
        }

        private AnimationState StateOrDefault(string name)
        {
            AnimationState s = FindState(name);
            if (s == null && clip != null && (name == null || name == clip.name))
            {
                AddClip(clip, clip.name);
                s = FindState(clip.name);
            }
            return s;
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_States)
                {
                    if (s.IsPlayingNow()) return true;
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = FindState(name);
            return s != null && s.IsPlayingNow();
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            AnimationState s = FindState(newName);
            if (s == null)
            {
                s = new AnimationState();
                m_States.Add(s);
            }
            s.m_Owner = this;
            s.clip = clip;
            s.name = newName;
            s.wrapMode = clip.wrapMode;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = FindState(name);
            return s == null ? null : s.clip;
        }

        public bool Play() { return Play(PlayMode.StopSameLayer); }

        public bool Play(PlayMode mode)
        {
            return clip != null && Play(clip.name, mode);
        }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = StateOrDefault(animation);
            if (s == null) return false;
            foreach (AnimationState o in m_States)
            {
                if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.m_Playing = false;
            }
            s.Start();
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }

        /// <summary>
        /// fadeLength is ignored in this stub: the state starts at once and others on its layer
        /// stop outright, unlike Unity, which fades their weights over fadeLength.
        /// </summary>
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

        public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }

        /// <summary>
        /// In this stub the queued state is the named state itself, flagged to start once nothing
        /// plays; Unity instead makes and returns a new copy of the state, so the original can keep
        /// playing meanwhile.
        /// </summary>
        public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
        {
            AnimationState s = StateOrDefault(animation);
            if (s == null) return null;
            if (queue == QueueMode.PlayNow || !isPlaying)
            {
                Play(animation, mode);
            }
            else
            {
                s.m_Queued = true;
            }
            return s;
        }

        public void Stop()
        {
            foreach (AnimationState s in m_States)
            {
                s.m_Playing = false;
                s.m_Queued = false;
            }
        }

        public void Stop(string name)
        {
            AnimationState s = FindState(name);
            if (s != null) s.m_Playing = false;
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which samples the current animation states at
        /// once.
        /// </summary>
        public void Sample() { }

        /// <summary>
        /// Empty in this stub; Unity makes the states of that layer play at a synchronized speed.
        /// </summary>
        public void SyncLayer(int layer) { }

        /// <summary>Starts a queued state once nothing else plays.</summary>
        internal void OnStateEnded()
        {
            if (isPlaying) return;
            foreach (AnimationState s in m_States)
            {
                if (s.m_Queued)
                {
                    s.m_Queued = false;
                    s.Start();
                    return;
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_States.ToArray().GetEnumerator();
        }
    }

    /// <summary>A clip's play state inside an Animation.</summary>
    public sealed partial class AnimationState
    {
        internal Animation m_Owner;
        internal bool m_Playing;
        internal bool m_Queued;
        private float m_StartTime;

        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public bool enabled { get { return m_Playing; } set { if (value) Start(); else m_Playing = false; } }
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; } = 1f;
        public int layer { get; set; }
        public float length { get { return clip == null ? 0f : clip.length; } }

        public float time
        {
            get { return m_Playing ? (Time.time - m_StartTime) * speed : 0f; }
            set { m_StartTime = Time.time - (speed == 0f ? 0f : value / speed); }
        }

        internal void Start()
        {
            m_Playing = true;
            m_Queued = false;
            m_StartTime = Time.time;
        }

        internal bool IsPlayingNow()
        {
            if (!m_Playing) return false;
            WrapMode w = wrapMode == WrapMode.Default && m_Owner != null ? m_Owner.wrapMode : wrapMode;
            if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
            if (speed != 0f && (Time.time - m_StartTime) * Mathf.Abs(speed) >= length)
            {
                m_Playing = false;
                if (m_Owner != null) m_Owner.OnStateEnded();
                return false;
            }
            return true;
        }
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public enum QueueMode
    {
        CompleteOthers = 0,
        PlayNow = 2
    }

    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1
    }
}
