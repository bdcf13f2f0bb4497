/*
 * Lazily finds the LoginPlaySoundMgr on the GoAudioMgr object and caches it in a static field; a
 * failed lookup is retried on the next call.
 */
using UnityEngine;

public class LoginAPI
{
    static LoginPlaySoundMgr mLoginPlaySoundMgr = null;
    public static LoginPlaySoundMgr GetLoginPlaySoundMgr()
    {
        if (null == mLoginPlaySoundMgr)
        {
            GameObject GoAudioMgr = GameObject.Find("GoAudioMgr");
            if (GoAudioMgr != null)
            {
                mLoginPlaySoundMgr = GoAudioMgr.GetComponent<LoginPlaySoundMgr>();
            }
            
        }
        return mLoginPlaySoundMgr;
    }
}
