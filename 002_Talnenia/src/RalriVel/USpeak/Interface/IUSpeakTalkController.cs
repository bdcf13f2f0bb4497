namespace RalriVel.USpeak.Interface
{
    /// <summary>
    /// Decides when a USpeaker records and sends: only while ShouldSend is true.
    /// </summary>
    public interface IUSpeakTalkController
    {
        void OnInspectorGUI();

        bool ShouldSend();
    }
}
