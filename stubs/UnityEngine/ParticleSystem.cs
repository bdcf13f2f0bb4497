// Stand-in for Unity's ParticleSystem (UnityEngine); a placeholder that keeps its values and a play state, not the engine.
namespace UnityEngine
{
    /// <summary>Emits nothing; Play/Stop/Pause/Clear set its state; a non-looping system stops after its duration.</summary>
    public partial class ParticleSystem : Component
    {
        private bool m_Playing;
        private bool m_Paused;
        private float m_StartedAt;

        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float startLifetime { get; set; } = 5f;
        public float startDelay { get; set; }

        public float time
        {
            get { return m_Playing ? Time.time - m_StartedAt : 0f; }
            set { m_StartedAt = Time.time - value; }
        }

        public bool isPlaying
        {
            get
            {
                // A non-looping system stops here at duration plus startDelay; Unity keeps
                // isPlaying true until its last particles die.
                if (m_Playing && !loop && Time.time - m_StartedAt >= duration + startDelay) m_Playing = false;
                return m_Playing;
            }
        }

        public bool isPaused { get { return m_Paused; } }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            if (!m_Paused) m_StartedAt = Time.time;
            m_Playing = true;
            m_Paused = false;
            if (withChildren) ForChildren(p => p.Play(false));
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            m_Playing = false;
            m_Paused = false;
            if (withChildren) ForChildren(p => p.Stop(false));
        }

        public void Pause() { Pause(true); }

        public void Pause(bool withChildren)
        {
            if (m_Playing)
            {
                m_Paused = true;
                m_Playing = false;
            }
            if (withChildren) ForChildren(p => p.Pause(false));
        }

        public void Clear() { Clear(true); }

        /// <summary>
        /// Empty here since no particles exist; Unity's Clear removes live particles.
        /// </summary>
        public void Clear(bool withChildren) { }

        private void ForChildren(System.Action<ParticleSystem> action)
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
            {
                if (!ReferenceEquals(p, this)) action(p);
            }
        }
    }
}
