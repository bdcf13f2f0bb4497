/*
 * Inspector data for EffectManager: each group ties an EffectType and an animation clip to effect
 * prefabs, each with its own delay and lifetime.
 */
using System;
using UnityEngine;

[Serializable]
public class Effect
{
    public GameObject m_EffectObject;
    public float m_Delay;
    public float m_Last;
}

[Serializable]
public class EffectGroup
{
    public EffectManager.EffectType m_EffectType = 0;
    public AnimationClip m_Animation;
    public Effect[] m_Effects;
}
