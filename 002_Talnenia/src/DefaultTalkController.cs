/*
 * Acts as the talk controller. ShouldSend returns true only between a StartRecord call and the
 * next EndRecord call, and LocalUSpeakSender invokes OnVoiceDataIsReady with the audio bytes and
 * their duration.
 */
using UnityEngine;
using System;
using RalriVel.USpeak.Interface;

[AddComponentMenu("USpeak/Default Talk Controller")]
public class DefaultTalkController : MonoBehaviour, IUSpeakTalkController
{
    [HideInInspector]
    [SerializeField]
    public KeyCode TriggerKey;

    [HideInInspector]
    [SerializeField]
    public int ToggleMode = 0;

    private bool isStart = false;

    public Action<byte[], float> OnVoiceDataIsReady;
    public void StartRecord()
    {
        this.isStart = true;
    }

    public void EndRecord()
    {
        this.isStart = false;
    }

    public void OnInspectorGUI()
    {

    }

    public bool ShouldSend()
    {
        return this.isStart;
    }
}
