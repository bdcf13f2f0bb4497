// Stand-in for Unity's animation events (UnityEngine); added by the start: Unity sends a clip's events to the object's scripts as the clip plays.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animation
    {
        /// <summary>
        /// Sends the due events of every playing clip in the scene (AnimationEvent.functionName to
        /// the scripts of the animation's object), once per play: those whose time has come, and
        /// all that are left when a clip ends. The start calls it once a frame after Engine.RunFrame.
        /// </summary>
        public static void SendEvents()
        {
            foreach (Object o in Engine.AllSceneObjectsOfType(typeof(Animation), false))
            {
                Animation a = (Animation)o;
                if (a.gameObject == null || !a.gameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (AnimationState s in a.m_States.ToArray())
                {
                    s.SendDueEvents(a.gameObject);
                }
            }
        }
    }

    public sealed partial class AnimationState
    {
        private readonly List<AnimationEvent> m_Sent = new List<AnimationEvent>();
        private bool m_WasPlaying;
        private float m_PlayStart;

        internal void SendDueEvents(GameObject target)
        {
            if (clip == null)
            {
                return;
            }
            bool playing = m_Playing;
            if (m_StartTime != m_PlayStart && (playing || m_StartTime != 0f))
            {
                // A new play (maybe one that already ended): its events go out again.
                m_PlayStart = m_StartTime;
                m_Sent.Clear();
                m_WasPlaying = true;
            }
            if (!m_WasPlaying)
            {
                return;
            }
            float t = playing ? time : float.MaxValue;
            bool ended = !IsPlayingNow();
            foreach (AnimationEvent e in clip.events)
            {
                if (m_Sent.Contains(e) || (!ended && e.time > t))
                {
                    continue;
                }
                m_Sent.Add(e);
                if (!string.IsNullOrEmpty(e.functionName))
                {
                    target.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
                }
            }
            m_WasPlaying = !ended;
        }
    }
}
