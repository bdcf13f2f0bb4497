/*
 * Plays region sounds through two lazily created 2D AudioSources, one for effects and one for
 * background music. Clips are loaded asynchronously from the RegionResContainer by name plus
 * ProjectSystem.SoundPrefix. Each new clip replaces the previous one on its source, and
 * SoundUnload destroys both sources and drops the container.
 */
using System;
using UnityEngine;
public class RRegionSound
{
    AudioSource mASource;
    private RegionResContainer mRegionResContainer;

    public RRegionSound(RegionResContainer res)
    {
        mRegionResContainer = res;
    }

    public void PlaySound(string name)
    {
        // Returns before playback; SoundDone runs once the container delivers the clip.
        mRegionResContainer.GetSoundObjectRes(name + ProjectSystem.SoundPrefix, new RegionResContainer.Done(SoundDone));
    }
    public void SoundDone(UnityEngine.Object res)
    {
        AudioClip clip = (AudioClip)res;
        if (mASource == null)
        {
            // The source is created on the first delivered clip and named after the container's
            // GameObject.
            mASource = SoundUtility.Get2DAudioSource(mRegionResContainer.gameObject.name);
        }
        mASource.clip = clip;
        mASource.loop = false;
        mASource.Play();
    }

    public void StopSound()
    {
        if (mASource == null)
        {
            return;
        }
        mASource.Stop();
    }

    public void SoundUnload()
    {
        if (mASource != null)
        {
            mASource.clip = null;
            UnityEngine.Object.Destroy(mASource);
            mASource = null;
        }
        if (mAsGgm != null)
        {
            mAsGgm.clip = null;
            UnityEngine.Object.Destroy(mAsGgm);
            mAsGgm = null;
        }
        mRegionResContainer = null;
    }

    private AudioSource mAsGgm;

    public void PlayBgm(string bgmname)
    {
        // An empty BGM name is ignored instead of requesting a resource.
        if (string.IsNullOrEmpty(bgmname))
        {
            return;
        }
        mRegionResContainer.GetSoundObjectRes(bgmname + ProjectSystem.SoundPrefix, new RegionResContainer.Done(OnBgmDone));
    }
    private void OnBgmDone(UnityEngine.Object res)
    {
        AudioClip clip = (AudioClip)res;
        if (mAsGgm == null)
        {
            mAsGgm = SoundUtility.Get2DAudioSource(mRegionResContainer.gameObject.name);
        }
        mAsGgm.clip = clip;
        // Loop is off, so the BGM clip plays once, like an effect.
        mAsGgm.loop = false;
        mAsGgm.Play();
    }
}
