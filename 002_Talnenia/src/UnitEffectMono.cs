/*
 * Drives a visual effect made of the Animation, MeshRenderer, SkinnedMeshRenderer, TrailRenderer
 * and ParticleSystem components in its hierarchy. Awake runs Init, which detaches the object from
 * its parent, caches those components and leaves them disabled or stopped. Play enables and
 * restarts them; while playing and not paused, Update calls CheckDisable, which switches off
 * finished parts and, once nothing counts as active, calls Stop when destroyWhenEnding is set.
 * Stop destroys the GameObject only if DestroyBySelf was set true. PauseEffect and RegainEffect
 * freeze and resume in place, and DisableAll hides everything at once.
 */
using UnityEngine;

public class UnitEffectMono : MonoBehaviour
{
    public bool playOnStart = true;

    /// <summary>
    /// Set by Play from its argument, default 0.
    /// </summary>
    public int UnitId { get; private set; }

    /// <summary>
    /// True once Stop has run; Init, Play and DisableAll reset it.
    /// </summary>
    public bool IsStop { get; private set; }

    /// <summary>
    /// When false, CheckDisable never calls Stop and never advances lastTime, so the effect never
    /// ends on its own.
    /// </summary>
    public bool destroyWhenEnding = true;
    public bool DestroyWhenEnding { set { destroyWhenEnding = value; } }
    private bool mDestroyBySelf = false;
    /// <summary>
    /// Sets both flags: with true the effect ends automatically and Stop destroys the whole
    /// GameObject, while DestroyWhenEnding alone leaves the object in place.
    /// </summary>
    public bool DestroyBySelf { set { destroyWhenEnding = value; mDestroyBySelf = value; } }

    private bool IsPlaying = false;

    private bool IsPause = false;

    /// <summary>
    /// Set by DisableAll(true); while set, CheckDisable does not call Stop, and Play clears it.
    /// </summary>
    private bool IsWait = false;

    private MeshRenderer[] mMeshRenderers;

    private SkinnedMeshRenderer[] mSkinnedMeshRenderers;

    private TrailRenderer[] mTrailRenderers;

    private ParticleSystem[] mParticleSystems;

    private Animation[] mAnimations;

    /// <summary>
    /// Particle time seen on the last check that found the effect active, used to tell whether
    /// particles are still advancing.
    /// </summary>
    private float lastTime = 0.0f;

    /// <summary>
    /// Scratch copy of that time, committed to lastTime only when a check ends with the effect
    /// active.
    /// </summary>
    private float tempLastTime = 0.0f;

    private float playTime = 0.0f;

    private bool IsInit = false;

    void Awake()
    {
        Init();
    }

    void Update()
    {
        if (IsPlaying == true && this.IsPause == false)
        {
            CheckDisable();
        }
    }

    void OnDestroy()
    {
        // Marks the effect idle and drops every cached component reference so the arrays no longer
        // point at destroyed components.
        this.IsPlaying = false;
        this.IsPause = true;

        if (mMeshRenderers != null)
        {
            for (int i = 0; i < mMeshRenderers.Length; ++i)
            {
                mMeshRenderers[i] = null;
            }
        }

        if (mSkinnedMeshRenderers != null)
        {
            for (int i = 0; i < mSkinnedMeshRenderers.Length; ++i)
            {
                mSkinnedMeshRenderers[i] = null;
            }
        }

        if (mTrailRenderers != null)
        {
            for (int i = 0; i < mTrailRenderers.Length; ++i)
            {
                mTrailRenderers[i] = null;
            }
        }

        if (mParticleSystems != null)
        {
            for (int i = 0; i < mParticleSystems.Length; ++i)
            {
                mParticleSystems[i] = null;
            }
        }

        if (mAnimations != null)
        {
            for (int i = 0; i < mAnimations.Length; ++i)
            {
                mAnimations[i] = null;
            }
        }

        mMeshRenderers = null;
        mSkinnedMeshRenderers = null;
        mTrailRenderers = null;
        mParticleSystems = null;
        mAnimations = null;
    }

    public void Init()
    {
        if (IsInit == false)
        {
            IsPlaying = false;
            IsPause = false;
            IsStop = false;
            lastTime = 0.0f;
            playTime = 0.0f;

            // Detaching keeps the world position but lets the effect move on its own and outlive
            // whatever object spawned it.
            gameObject.transform.parent = null;

            // 播放动画的组件
            mAnimations = this.gameObject.GetComponentsInChildren<Animation>();
            // GetComponentsInChildren collects only components on active objects, this one
            // included, and returns an empty array when none exist.
            if (mAnimations != null)
            {
                for (int i = 0; i < mAnimations.Length; ++i)
                {
                    mAnimations[i].enabled = false;
                    // With playAutomatically off and the component disabled, clips cannot start on
                    // their own; Play enables and starts them.
                    mAnimations[i].playAutomatically = false;
                }
            }

            mMeshRenderers = this.gameObject.GetComponentsInChildren<MeshRenderer>();
            if (mMeshRenderers != null)
            {
                for (int i = 0; i < mMeshRenderers.Length; ++i)
                {
                    // Renderers stay hidden until Play, so the effect is invisible right after
                    // spawning.
                    mMeshRenderers[i].enabled = false;
                }
            }

            mSkinnedMeshRenderers = this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
            if (mSkinnedMeshRenderers != null)
            {
                for (int i = 0; i < mSkinnedMeshRenderers.Length; ++i)
                {
                    mSkinnedMeshRenderers[i].enabled = false;
                }
            }

            mTrailRenderers = this.gameObject.GetComponentsInChildren<TrailRenderer>();
            if (mTrailRenderers != null)
            {
                for (int i = 0; i < mTrailRenderers.Length; ++i)
                {
                    mTrailRenderers[i].enabled = false;
                }
            }

            mParticleSystems = this.gameObject.GetComponentsInChildren<ParticleSystem>();
            if (mParticleSystems != null)
            {
                for (int i = 0; i < mParticleSystems.Length; ++i)
                {
                    // Each cached system is stopped; its object stays active until DisableAll
                    // deactivates it.
                    mParticleSystems[i].Stop();
                }
            }
        }
    }

    public void Play(int id = 0)
    {
        IsPlaying = true;
        IsPause = false;
        IsStop = false;
        IsWait = false;

        UnitId = id;

        // Resetting lastTime makes CheckDisable's particle test start from zero, so any playing
        // system with time above 0 counts as running on the first checks.
        lastTime = 0.0f;
        tempLastTime = 0.0f;

        PlayAnimation();

        PlayParticles();
    }

    private void PlayAnimation()
    {
        if (mAnimations != null)
        {
            for (int i = 0; i < mAnimations.Length; ++i)
            {
                // The component is enabled before playing because Init and DisableAll disable it
                // and CheckDisable inspects only enabled ones.
                mAnimations[i].enabled = true;
                Animation animation = mAnimations[i];
                if (animation != null)
                {
                    animation.Play();
                }
            }
        }

        if (mMeshRenderers != null)
        {
            for (int i = 0; i < mMeshRenderers.Length; ++i)
            {
                mMeshRenderers[i].enabled = true;
                // A renderer's object may carry its own Animation; playing it lets CheckDisable
                // use it to decide when that renderer is done.
                Animation animation = mMeshRenderers[i].gameObject.animation;
                if (animation != null)
                {
                    animation.Play();
                }
            }
        }

        if (mSkinnedMeshRenderers != null)
        {
            for (int i = 0; i < mSkinnedMeshRenderers.Length; ++i)
            {
                mSkinnedMeshRenderers[i].enabled = true;
                Animation animation = mSkinnedMeshRenderers[i].gameObject.animation;
                if (animation != null)
                {
                    animation.Play();
                }
            }
        }

        if (mTrailRenderers != null)
        {
            for (int i = 0; i < mTrailRenderers.Length; ++i)
            {
                mTrailRenderers[i].enabled = true;
            }
        }
    }

    private void PlayParticles()
    {
        if (mParticleSystems != null)
        {
            for (int i = 0; i < mParticleSystems.Length; ++i)
            {
                // Reactivation is needed because DisableAll deactivates each particle object; time
                // is reset to 0 so playback restarts from the beginning.
                mParticleSystems[i].gameObject.SetActive(true);
                mParticleSystems[i].time = 0.0f;
                mParticleSystems[i].Play();
            }
        }
    }

    /// <summary>
    /// Hides and stops everything at once without calling Stop, so this call never destroys the
    /// object. With wait true the object stays under its current parent and IsWait blocks Stop in
    /// later CheckDisable calls until Play runs again.
    /// </summary>
    public void DisableAll(bool wait)
    {
        this.IsPlaying = false;
        this.IsPause = false;
        this.IsStop = false;

        IsWait = wait;

        this.lastTime = 0.0f;

        if (!IsWait)
        {
            gameObject.transform.parent = null;
        }

        if (mAnimations != null)
        {
            for (int i = 0; i < mAnimations.Length; ++i)
            {
                mAnimations[i].enabled = false;
            }
        }
        if (mMeshRenderers != null)
        {
            for (int i = 0; i < mMeshRenderers.Length; ++i)
            {
                mMeshRenderers[i].enabled = false;
            }
        }
        if (mSkinnedMeshRenderers != null)
        {
            for (int i = 0; i < mSkinnedMeshRenderers.Length; ++i)
            {
                mSkinnedMeshRenderers[i].enabled = false;
            }
        }
        if (mTrailRenderers != null)
        {
            for (int i = 0; i < mTrailRenderers.Length; ++i)
            {
                mTrailRenderers[i].enabled = false;
            }
        }
        if (mParticleSystems != null)
        {
            for (int i = 0; i < mParticleSystems.Length; ++i)
            {
                mParticleSystems[i].Stop();
                mParticleSystems[i].gameObject.SetActive(false);
            }
        }
    }

    private Animation mAnimatTemp;
    /// <summary>
    /// Decides whether any part is still running, in order: cached Animations, Animations on mesh
    /// renderer objects, Animations on skinned mesh renderer objects, then particle systems. The
    /// first running part found sets isActive and every later group is skipped. Finished Animation
    /// components and renderers whose Animation stopped are disabled on the way; renderers without
    /// an Animation stay enabled and do not count. Trails never count and are switched off once no
    /// Animation is playing.
    /// </summary>
    public void CheckDisable()
    {
        bool isActive = false;

        if (mAnimations != null)
        {
            for (int i = 0; i < mAnimations.Length; ++i)
            {
                if (mAnimations[i].enabled == true)
                {
                    mAnimatTemp = mAnimations[i];

                    if (mAnimatTemp != null)
                    {
                        if (mAnimatTemp.isPlaying == true)
                        {
                            isActive = true;
                            mAnimatTemp = null;
                            break;
                        }
                        else
                        {
                            mAnimations[i].enabled = false;
                        }
                    }

                    mAnimatTemp = null;
                }
            }
        }

        if (isActive == false)
        {
            if (mMeshRenderers != null)
            {
                for (int i = 0; i < mMeshRenderers.Length; ++i)
                {
                    if (mMeshRenderers[i].enabled == true)
                    {
                        mAnimatTemp = mMeshRenderers[i].gameObject.animation;

                        if (mAnimatTemp != null)
                        {
                            if (mAnimatTemp.isPlaying == true)
                            {
                                isActive = true;
                                mAnimatTemp = null;
                                break;
                            }
                            else
                            {
                                mMeshRenderers[i].enabled = false;
                            }
                        }

                        mAnimatTemp = null;
                    }
                }
            }
        }

        if (isActive == false)
        {
            if (mSkinnedMeshRenderers != null)
            {
                for (int i = 0; i < mSkinnedMeshRenderers.Length; ++i)
                {
                    if (mSkinnedMeshRenderers[i].enabled == true)
                    {
                        mAnimatTemp = mSkinnedMeshRenderers[i].gameObject.animation;

                        if (mAnimatTemp != null)
                        {
                            if (mAnimatTemp.isPlaying == true)
                            {
                                isActive = true;
                                mAnimatTemp = null;
                                break;
                            }
                            else
                            {
                                mSkinnedMeshRenderers[i].enabled = false;
                            }
                        }

                        mAnimatTemp = null;
                    }
                }
            }
        }

        if (isActive == false)
        {
            if (mTrailRenderers != null)
            {
                for (int i = 0; i < mTrailRenderers.Length; ++i)
                {
                    if (mTrailRenderers[i].enabled == true)
                    {
                        mTrailRenderers[i].enabled = false;
                    }
                }
            }
        }

        if (isActive == false)
        {
            if (mParticleSystems != null)
            {
                for (int i = 0; i < mParticleSystems.Length; ++i)
                {
                    if (mParticleSystems[i].isPlaying == true)
                    {
                        // A playing system counts as running when its time is 0 or has moved past
                        // lastTime. Example: lastTime 0.50 and time 0.52 give active, and with
                        // destroyWhenEnding set lastTime becomes 0.52; if time is still 0.52 on
                        // the next check, this system no longer counts. Only the first running
                        // system found is tracked.
                        if (mParticleSystems[i].time == 0.0f || lastTime < mParticleSystems[i].time)
                        {
                            isActive = true;
                            tempLastTime = mParticleSystems[i].time;
                            break;
                        }
                    }
                }
            }
        }


        // Only with destroyWhenEnding: if nothing is running and no wait is pending, Stop ends the
        // effect; while running, lastTime advances for the next check.
        if (destroyWhenEnding == true)
        {
            if (isActive == false)
            {
                if (IsWait == false)
                {
                    Stop();
                }
            }
            else
            {
                lastTime = tempLastTime;
            }
        }
    }

    /// <summary>
    /// Flags IsStop; the GameObject is destroyed, at the end of the frame as Unity defers Destroy,
    /// only when DestroyBySelf set mDestroyBySelf.
    /// </summary>
    public void Stop()
    {
        IsStop = true;

        if (mDestroyBySelf == true)
        {
            Destroy(this.gameObject);
        }
        else
        {
        }
    }

    public void PauseEffect()
    {
        // IsPause also keeps Update from calling CheckDisable, so a paused effect is never judged
        // finished.
        IsPause = true;

        if (mAnimations != null)
        {
            for (int i = 0; i < mAnimations.Length; ++i)
            {
                Animation animation = mAnimations[i];
                if (animation != null && animation.clip != null)
                {
                    // Speed 0 freezes only the state of the default clip; other clips on the same
                    // Animation keep their speed.
                    animation[animation.clip.name].speed = 0;
                }
            }
        }

        if (mMeshRenderers != null)
        {
            for (int i = 0; i < mMeshRenderers.Length; ++i)
            {
                Animation animation = mMeshRenderers[i].gameObject.animation;
                if (animation != null && animation.clip != null)
                {
                    animation[animation.clip.name].speed = 0;
                }
            }
        }

        if (mSkinnedMeshRenderers != null)
        {
            for (int i = 0; i < mSkinnedMeshRenderers.Length; ++i)
            {
                Animation animation = mSkinnedMeshRenderers[i].gameObject.animation;
                if (animation != null && animation.clip != null)
                {
                    animation[animation.clip.name].speed = 0;
                }
            }
        }

        if (mParticleSystems != null)
        {
            for (int i = 0; i < mParticleSystems.Length; ++i)
            {
                mParticleSystems[i].Pause();
            }
        }
    }

    public void RegainEffect()
    {
        IsPause = false;

        if (mAnimations != null)
        {
            for (int i = 0; i < mAnimations.Length; ++i)
            {
                Animation animation = mAnimations[i];
                if (animation != null && animation.clip != null)
                {
                    // Speed is set to 1, not to a saved value, so a speed other than 1 before
                    // PauseEffect is not restored.
                    animation[animation.clip.name].speed = 1;
                }
            }
        }

        if (mMeshRenderers != null)
        {
            for (int i = 0; i < mMeshRenderers.Length; ++i)
            {
                Animation animation = mMeshRenderers[i].gameObject.animation;
                if (animation != null && animation.clip != null)
                {
                    animation[animation.clip.name].speed = 1;
                }
            }
        }
        if (mSkinnedMeshRenderers != null)
        {
            for (int i = 0; i < mSkinnedMeshRenderers.Length; ++i)
            {
                Animation animation = mSkinnedMeshRenderers[i].gameObject.animation;
                if (animation != null && animation.clip != null)
                {
                    animation[animation.clip.name].speed = 1;
                }
            }
        }
        if (mParticleSystems != null)
        {
            for (int i = 0; i < mParticleSystems.Length; ++i)
            {
                // Only paused systems resume, and with withChildren false, because each child
                // system is cached and handled on its own; stopped systems stay stopped.
                if (mParticleSystems[i].isPaused) mParticleSystems[i].Play(false);
            }
        }
    }
}
