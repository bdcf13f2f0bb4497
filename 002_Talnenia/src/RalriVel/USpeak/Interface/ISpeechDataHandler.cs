namespace RalriVel.USpeak.Interface
{
    /// <summary>
    /// Receives what a USpeaker records: encoded audio with its length in seconds, and the settings
    /// byte (USpeakSettingsData) to pass on with it.
    /// </summary>
    public interface ISpeechDataHandler
    {
        void USpeakOnSerializeAudio(byte[] data, float duration);

        void USpeakInitializeSettings(int data);
    }
}
