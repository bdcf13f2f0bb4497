/*
 * Plays someSound as a one-shot on the required AudioSource after a delay, with muting decided by
 * two static flags shared by every instance. Awake caches the source, applies Mute with those
 * flags, and starts PlaySound when isStartAwake is set.
 */
using UnityEngine;

[RequireComponent( typeof( AudioSource))]
public class EffectSoundController : MonoBehaviour
{
    public AudioClip someSound;
    private AudioSource audio1;
    public bool isStartAwake;
    public float timeTriggerSound = 1f;
    public float soundVolume = 100f;

    public static bool SysConfigSound = true;
    public static bool IsFirstLogin = true;

    public void Awake( )
    {
        audio1 = this.GetComponent<AudioSource>( );
        Mute( SysConfigSound, IsFirstLogin );
        if ( isStartAwake )
        {
            PlaySound( );
        }
    }

    public void PlaySound( )
    {
        audio1.clip = someSound;
        // Invoke finds the method by its name, so renaming PlaySoundTrigger means changing this
        // string too.
        Invoke( "PlaySoundTrigger", timeTriggerSound );
    }

    private void PlaySoundTrigger( )
    {
        if ( someSound != null )
        {
            // soundVolume is a percentage: 100 plays at volume scale 1.0 and 50 plays at 0.5.
            audio1.PlayOneShot( someSound, soundVolume / 100f );
        }
    }

    public void Mute( bool flag, bool isFirstLogin )
    {
        // A true flag means sound is on, but even then a clip named "zimu" stays muted once the
        // first login is over.
        audio1.mute = !flag;
        if ( flag && !isFirstLogin && someSound != null && someSound.name == "zimu" )
        {
            audio1.mute = true;
        }
    }

    public void StopSound( )
    {
        if ( audio1 != null )
        {
            audio1.Stop( );
        }
    }

    void OnDestroy( )
    {
        StopSound( );
        someSound = null;
        audio1 = null;
    }
}
