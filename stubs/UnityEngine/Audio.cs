// Stand-in for Unity's AudioSource and AudioListener (UnityEngine); silent placeholders that keep their values, not the engine.
namespace UnityEngine
{
    /// <summary>Plays nothing; tracks its clip, settings and a playing flag (that ends after the clip's length).</summary>
    public partial class AudioSource : Behaviour
    {
        private bool m_Playing;
        private float m_StartedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float dopplerLevel { get; set; } = 1f;

        public bool isPlaying
        {
            get
            {
                if (!m_Playing) return false;
                if (!loop && clip != null && clip.length > 0f && Time.time - m_StartedAt >= clip.length) m_Playing = false;
                return m_Playing;
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_StartedAt = Time.time;
        }

        public void PlayOneShot(AudioClip clip) { }

        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        public void Stop() { m_Playing = false; }

        public void Pause() { m_Playing = false; }
    }

    /// <summary>The ear of the scene: keeps the global volume and pause flag.</summary>
    public partial class AudioListener : Behaviour
    {
    }
}
