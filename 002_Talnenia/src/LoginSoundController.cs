/*
 * Plays a timed sequence of clips after PlaySound is called. Start replaces this object's
 * AudioSources with one source per entry of audioClip. Update counts seconds since PlaySound and
 * fires clip i once when the count passes timeTriggerSound[i], at soundVolume[i] percent.
 * timeTriggerSound and soundVolume are read with the same indices as audioClip, so they need at
 * least as many entries.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class LoginSoundController : MonoBehaviour
{
    public AudioClip[] audioClip = new AudioClip[1];
    public float[] timeTriggerSound = new float[1];
    public float[] soundVolume = new float[1];

    AudioSource[] audioSourceTemp;
    float timer = 0;
    bool[] playSound;
    int audioClipIndex = 0;
    bool bSpecifyClipToggle = false;

    /// <summary>
    /// GetComponents runs in ClearAudioSource before the new sources are added, and Destroy takes
    /// effect later, so only the earlier sources are removed.
    /// </summary>
    void InitSound()
    {
        UnInitSound();
        audioSourceTemp = new AudioSource[audioClip.Length];
        playSound = new bool[audioClip.Length];
        ClearAudioSource();

        for (int i = 0; i < audioClip.Length; ++i)
        {
            AudioSource audioSource = this.gameObject.AddComponent<AudioSource>();
            audioSource.clip = audioClip[i];
            audioSource.playOnAwake = false;
            audioSourceTemp[i] = audioSource;
            audioClipIndex++;
        }
        timer = 0;
        bSpecifyClipToggle = false;
    }

    void ClearAudioSource()
    {
        AudioSource[] audioSources = this.gameObject.GetComponents<AudioSource>();
        for (int i = audioSources.Length - 1; i >= 0; --i)
        {
            AudioSource source = audioSources[i];
            Destroy(source);
        }
    }

    void UnInitSound()
    {
        audioSourceTemp = null;
        timer = 0;
        playSound = null;
        audioClipIndex = 0;
        bSpecifyClipToggle = false;
    }

    void Start()
    {
        InitSound();
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    void Update()
    {
        if (bSpecifyClipToggle == false)
        {
            return;
        }
        timer += Time.deltaTime; //实际播放时间

        for (int i = 0; i < audioClipIndex; i++)
        {
            if (timer >= timeTriggerSound[i] && playSound[i] != true)
            {
                playSound[i] = true;
                // soundVolume is a percentage: a value of 50 gives PlayOneShot a volume scale of
                // 0.5.
                audioSourceTemp[i].PlayOneShot(audioClip[i], soundVolume[i] / 100);
            }
        }
    }

    /// <summary>
    /// Re-arms every clip and restarts the clock; playSound is created in Start, so Start must have
    /// run first.
    /// </summary>
    public void PlaySound()
    {
        bSpecifyClipToggle = true;
        timer = 0;
        for (int i = playSound.Length - 1; i >= 0; --i)
        {
            playSound[i] = false;
        }
    }

    /// <summary>
    /// Stops the sources and resets the clock but leaves the clips marked as played, so nothing
    /// fires again until the next PlaySound.
    /// </summary>
    public void StopSound()
    {
        if (audioSourceTemp != null)
        {
            foreach (AudioSource temp in audioSourceTemp)
            {
                if (temp.isPlaying == true)
                {
                    temp.Stop();
                }
            }
        }
        timer = 0;
    }

    public void Dispose()
    {

    }

    void OnDestroy()
    {
        StopSound();
        audioSourceTemp = null;
        audioClip = null;
        timeTriggerSound = null;
        soundVolume = null;
        playSound = null;
    }
}
