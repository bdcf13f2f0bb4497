using System.Collections.Generic;
using RalriVel.USpeak.Codec;
using RalriVel.USpeak.Core;
using RalriVel.USpeak.Interface;
using UnityEngine;

/// <summary>
/// The voice-chat speaker of an object: it keeps the codec settings of its sender and plays one
/// voice message at a time. Every speaker made by Get is listed in USpeakerList. It records while
/// the object's talk controller says ShouldSend; the device has no microphone here, so what it
/// records is silence.
/// </summary>
public class USpeaker : MonoBehaviour
{
    /// <summary>
    /// The live speakers, first made first.
    /// </summary>
    public static List<USpeaker> USpeakerList = new List<USpeaker>();

    private ISpeechDataHandler m_Handler;
    private USpeakSettingsData m_Settings = new USpeakSettingsData();
    private ChatVoice m_Playing;
    private float m_Recorded = -1f;

    /// <summary>
    /// The speaker of the sender's object, made on first use.
    /// </summary>
    public static USpeaker Get(Component sender)
    {
        USpeaker speaker = sender.GetComponent<USpeaker>();
        if (speaker == null)
        {
            speaker = sender.gameObject.AddComponent<USpeaker>();
        }
        speaker.m_Handler = sender as ISpeechDataHandler;
        if (!USpeakerList.Contains(speaker))
        {
            USpeakerList.Add(speaker);
        }
        return speaker;
    }

    /// <summary>
    /// Once started, the speaker gives its sender the codec settings.
    /// </summary>
    private void Start()
    {
        if (m_Handler != null)
        {
            m_Handler.USpeakInitializeSettings(m_Settings.ToByte());
        }
    }

    /// <summary>
    /// While the talk controller says ShouldSend the clip grows by the frame's time; when it stops,
    /// the handler gets the clip, silent samples (one byte each at the band's rate, 8000 or 16000 a
    /// second), and its length in seconds.
    /// </summary>
    private void Update()
    {
        IUSpeakTalkController talk = GetComponent<IUSpeakTalkController>();
        if (talk != null && talk.ShouldSend())
        {
            m_Recorded = Mathf.Max(m_Recorded, 0f) + Time.deltaTime;
        }
        else if (m_Recorded >= 0f)
        {
            float duration = m_Recorded;
            m_Recorded = -1f;
            int rate = m_Settings.bandMode == BandMode.Narrow ? 8000 : 16000;
            if (m_Handler != null)
            {
                m_Handler.USpeakOnSerializeAudio(new byte[(int)(duration * rate)], duration);
            }
        }
    }

    /// <summary>
    /// Codec settings in use.
    /// </summary>
    public USpeakSettingsData Settings
    {
        get { return m_Settings; }
    }

    /// <summary>
    /// The voice message being played, or null.
    /// </summary>
    public ChatVoice Playing
    {
        get { return m_Playing; }
    }

    /// <summary>
    /// Takes the codec settings from their byte form (see USpeakSettingsData).
    /// </summary>
    public void InitializeSettings(int data)
    {
        m_Settings = new USpeakSettingsData((byte)data);
    }

    /// <summary>
    /// Plays the voice message (stopping the one before) and marks it as ChatVoice.CurrentPlaying;
    /// the device has no speaker here, so the log tells what plays.
    /// </summary>
    public void Play(ChatVoice voice)
    {
        StopAudio();
        Debuger.Log("USpeaker: plays " + voice.FileName + " (" + voice.GetDuration() + " s, " + voice.GetData().Length + " bytes)");
        m_Playing = voice;
        ChatVoice.CurrentPlaying = voice;
    }

    /// <summary>
    /// Stops the message being played.
    /// </summary>
    public void StopAudio()
    {
        if (m_Playing != null && ChatVoice.CurrentPlaying == m_Playing)
        {
            ChatVoice.CurrentPlaying = null;
        }
        m_Playing = null;
    }

    protected void OnDestroy()
    {
        USpeakerList.Remove(this);
    }
}
