/*
 * Gets a USpeaker for this handler once in Start. Each audio chunk passed to
 * USpeakOnSerializeAudio, with its duration, is forwarded to OnVoiceDataIsReady of the
 * DefaultTalkController on the same object, when that callback is set.
 */
using UnityEngine;
using RalriVel.USpeak.Interface;
using RalriVel.USpeak.Core;

public class LocalUSpeakSender : MonoBehaviour, ISpeechDataHandler
{
    private bool IsHaveMusicBk;
    byte[] yeild_date;
    public USpeaker uspeak;
    private void Start()
    {

        if (!IsHaveMusicBk)
        {
            this.uspeak = USpeaker.Get(this);
            this.IsHaveMusicBk = true;
        }
    }
    public void USpeakOnSerializeAudio(byte[] data, float duration)
    {
        var controller = this.GetComponent<DefaultTalkController>();
        if (controller != null && controller.OnVoiceDataIsReady != null)
        {
            controller.OnVoiceDataIsReady(data, duration);
        }
    }

    public void USpeakInitializeSettings(int data)
    {
        // Relies on uspeak already being set, which Start does.
        this.uspeak.InitializeSettings(data);
    }
}
