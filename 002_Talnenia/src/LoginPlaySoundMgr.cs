/*
 * Switches between two looping background tracks, one for login and one for role selection. Each
 * play call stops the other track first, so only one runs at a time, and both are muted at Awake
 * when the music option is off.
 */
using UnityEngine;

public class LoginPlaySoundMgr : MonoBehaviour
{
    /// <summary>
    /// 登录界面音效
    /// </summary>
    public PlaySoundItem mLoginAudio;

    /// <summary>
    /// 选择角色界面音效
    /// </summary>
    public PlaySoundItem mSelectRoleAudio;

    void Awake()
    {
        // Mute is set only here, so a later change to the music option does not reach these
        // sources through this class.
        mLoginAudio.audio.mute = !OptionsSystem.Option.Music;
        mSelectRoleAudio.audio.mute = !OptionsSystem.Option.Music;
    }

    public void PlayLoginSound()
    {
        if (mSelectRoleAudio != null)
        {
            mSelectRoleAudio.StopSound();
        }

        if (mLoginAudio != null)
        {
            //播放登录界面音效
            mLoginAudio.PlaySound(true);
        }
    }
    //是否播放登录界面音效
    public bool IsPlayLoginSound()
    {
        //播放登录界面音效
        return mLoginAudio.IsPlaying();
    }
    
    public void PlaySelectRoleSound()
    {
        if (mLoginAudio != null)
        {
            mLoginAudio.StopSound();
        }

        if (mSelectRoleAudio != null)
        {
            //播放角色选择界面音效
            mSelectRoleAudio.PlaySound(true);
        }
    }

    public void StopAllSound()
    {
        if (mLoginAudio != null)
        {
            mLoginAudio.StopSound();
        }

        if (mSelectRoleAudio != null)
        {
            mSelectRoleAudio.StopSound();
        }
    }

    /// <summary>
    /// Stops both tracks before the references are cleared.
    /// </summary>
    void OnDestroy()
    {
        StopAllSound();
        mLoginAudio = null;
        mSelectRoleAudio = null;
    }
}
