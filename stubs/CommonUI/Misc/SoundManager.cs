// Stand-in for CommonUI's SoundManager (CommonUI.Sound): the UI sound player the game subclasses; the base plays nothing.
namespace CommonUI.Sound
{
    public partial class SoundManager
    {
        private static SoundManager sInstance;

        protected SoundManager()
        {
            sInstance = this;
        }

        /// <summary>The last one made (the game makes its own subclass at start); a silent one before that.</summary>
        public static SoundManager GetInstance()
        {
            if (sInstance == null)
            {
                new SoundManager();
            }
            return sInstance;
        }

        /// <summary>The last sound asked for (the console can show it).</summary>
        public string LastSound { get; protected set; }

        public virtual void PlaySound(string name)
        {
            LastSound = name;
        }

        public virtual string GetDefaultBtnSound()
        {
            return string.Empty;
        }
    }
}
