using System.Collections.Generic;
using RalriVel.USpeak.Core;
using RalriVel.USpeak.Interface;
using UnityEngine;

/// <summary>
/// The voice-chat speaker of an object: it keeps the codec settings of its sender and plays one
/// voice message at a time. Every speaker made by Get is listed in USpeakerList. Recording needs a
/// microphone, which the client reaches only through the native plug-in; without it nothing is
/// recorded and the speaker only plays.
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
    /// Plays the voice message (stopping the one before) and marks it as ChatVoice.CurrentPlaying.
    /// </summary>
    public void Play(ChatVoice voice)
    {
        StopAudio();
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
