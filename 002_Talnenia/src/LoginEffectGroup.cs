/*
 * Serializable inspector data: a LoginEffect holds an object with delay and last values, and a
 * LoginEffectGroup bundles several of them with a type, a clip and an audio object.
 */
using UnityEngine;
using System;

 
[Serializable]
public class LoginEffect
{
public GameObject m_EffectObject;
public float m_Delay;
public float m_Last;
}



[Serializable]

public class LoginEffectGroup
{
    public LoginEffectType m_EffectType;
    public AnimationClip m_Animation;
    public LoginEffect[] m_Effects;
    public GameObject m_GoAudio;
    /// <summary>
    /// Releases references; the array elements remain but lose their objects.
    /// </summary>
    public void Dispose()
    {
        m_EffectType = LoginEffectType.et_NONE;
        m_Animation = null;
        if (m_Effects != null)
        {
            for (int i = 0; i < m_Effects.Length; ++i)
            {
                m_Effects[i].m_EffectObject = null;
            }
        }
        m_GoAudio = null;
    }
}
