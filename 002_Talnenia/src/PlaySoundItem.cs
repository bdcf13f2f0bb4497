/*
 * A thin wrapper over the AudioSource that RequireComponent keeps on the same object. It looks the
 * source up on each call to play with a chosen loop flag, to stop only if playing, or to report
 * playback.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]  
public class PlaySoundItem : MonoBehaviour 
{
    public void PlaySound(bool isLoop)
    { 
        AudioSource audio = gameObject.GetComponent<AudioSource>();
        audio.loop = isLoop;
        audio.Play();
    }

    public void StopSound()
    {
        AudioSource audio = gameObject.GetComponent<AudioSource>();
        if (audio.isPlaying)
            audio.Stop();
    }

    public bool IsPlaying()
    {
        AudioSource audio = gameObject.GetComponent<AudioSource>();
        return (audio.isPlaying);
    }
}
