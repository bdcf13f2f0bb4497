/*
 * Controls one effect object made of the renderers, trails, particle systems, animations and audio
 * found under it. Awake collects these parts, and Start either plays them or hides them. Play
 * starts a coroutine that waits out the delay and then enables the renderers and starts the
 * animations, audio and particles. Each frame Update either switches off parts that have finished
 * or, when destroyWhenEnding is set, checks whether the object can be removed. EffectManager sets
 * delay, last, deleteParent and DestroyWhenEnding on the copies it makes, and calls Play and
 * StopEffect on them.
 */
using UnityEngine;
using System.Collections;

public class EffectController : MonoBehaviour
{
    public bool playOnStart = false;//是否启动时播放特效
    public bool destroyWhenEnding = false;//播放完删除
    public float delay = 0f;
    public float last = 0f;//维持时间
    /// <summary>
    /// Seconds after Start at which the object is detached from its parent (it is not destroyed); a
    /// value of 0 or less never detaches it.
    /// </summary>
    public float deleteParent = 0f;//删除父物体

    /// <summary>
    /// Seconds counted toward deleteParent; Start resets it, and it only counts while deleteParent
    /// is above zero.
    /// </summary>
    float m_time = 0f;
    public MeshRenderer[] renders;
    public SkinnedMeshRenderer[] skinRenders;
    public TrailRenderer[] traillRenderers;
    public ParticleSystem[] particles;
    public Animation[] animations;
    public AudioSource[] audiosources;

    /// <summary>
    /// Scratch fields reused by every loop in this class; after a loop they hold its last element
    /// and carry no meaning between calls.
    /// </summary>
    MeshRenderer mr;
    Animation anim;
    SkinnedMeshRenderer smr;
    TrailRenderer tr;
    ParticleSystem ps;
    AudioSource audios;

    public bool DestroyWhenEnding
    {
        set
        {
            destroyWhenEnding = value;
        }
    }

    void Awake()
    {
        // Particle systems are stopped from starting on their own, so they only start through
        // Play.
        particles = gameObject.GetComponentsInChildren<ParticleSystem>();
        if (particles != null)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                ps = particles[i];
                ps.playOnAwake = false;
            }
        }
        // These arrays replace whatever the inspector held, and only components on objects that
        // are active at Awake are found.
        renders = gameObject.GetComponentsInChildren<MeshRenderer>();
        skinRenders = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        traillRenderers = gameObject.GetComponentsInChildren<TrailRenderer>();
        animations = gameObject.GetComponentsInChildren<Animation>();
        audiosources = gameObject.GetComponentsInChildren<AudioSource>();
    }

    // Use this for initialization
    void Start()
    {
        m_time = 0;
        // Without playOnStart everything is hidden and stopped, so the effect stays invisible
        // until Play is called.
        if (playOnStart)
        {
            Play();
        }
        else
        {
            StopEffect();
        }
    }

    void Update()
    {
        if (deleteParent > 0)
        {
            // With deleteParent 2, m_time passes 2 after about two seconds of frames. The object
            // is then detached and keeps its world pose, and deleteParent becomes float.MaxValue
            // so m_time can never pass it again.
            m_time += Time.deltaTime;
            if (m_time > deleteParent)
            {
                deleteParent = float.MaxValue;
                gameObject.transform.parent = null;
            }
        }
        // While destroyWhenEnding is set, each frame starts another CheckDestroy coroutine;
        // otherwise parts that have finished are switched off.
        if (destroyWhenEnding)
        {
            StartCoroutine(CheckDestroy());
        }
        else
        {
            CheckDisable();
        }
    }

    /// <summary>
    /// The delay and lifetime are stored first because DoPlay, PlayParticles and CheckDestroy read
    /// the fields rather than the arguments.
    /// </summary>
    public void Play(float _delay, float _last)
    {
        delay = _delay;
        last = _last;
        StartCoroutine(DoPlay());
    }

    public void Play()
    {
        // This overload resets delay to 0 but leaves last unchanged, so a lifetime set earlier
        // still applies to the particles.
        delay = 0;
        StartCoroutine(DoPlay());
    }

    IEnumerator DoPlay()
    {
        // Animations, renderers and audio start first, then particles, both after the same wait.
        yield return new WaitForSeconds(delay);
        PlayAnimation();
        PlayParticles();
    }

    void PlayAnimation()
    {
        for (int i = 0; i < animations.Length; i++)
        {
            anim = animations[i];
            if (anim != null)
            {
                anim.Play();
            }
        }

        // Renderers and trails are enabled again here because StopEffect and CheckDisable switch
        // them off; an Animation on a renderer's own object is replayed as well.
        for (int i = 0; i < renders.Length; i++)
        {
            mr = renders[i];
            mr.enabled = true;
            anim = mr.gameObject.animation;
            if (anim != null)
            {
                anim.Play();
            }
        }
        for (int i = 0; i < skinRenders.Length; i++)
        {
            smr = skinRenders[i];
            smr.enabled = true;
            anim = smr.gameObject.animation;
            if (anim != null)
            {
                anim.Play();
            }
        }
        for (int i = 0; i < traillRenderers.Length; i++)
        {
            tr = traillRenderers[i];
            tr.enabled = true;
        }
        for (int i = 0; i < audiosources.Length; i++)
        {
            audios = audiosources[i];
            audios.enabled = true;
            // An audio source without a clip is enabled but not played.
            if (audios.clip != null)
            {
                audios.Play();
            }
        }
    }

    void PlayParticles()
    {
        if (particles != null)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                ps = particles[i];
                // A last below 0.0001 in magnitude keeps each system's own start lifetime;
                // otherwise every system gets it, so last 1.5 gives every particle system a start
                // lifetime of 1.5 seconds.
                if (NotZero(last))
                {
                    ps.startLifetime = last;
                }
                ps.Play();
            }
        }
    }

    public void CheckDisable()
    {
        // This checks the renders array.
        if (renders != null)
        {
            for (int i = 0; i < renders.Length; i++)
            {
                mr = renders[i];
                // A mesh is hidden only once an Animation on its own object has stopped; a mesh
                // with no Animation stays visible until StopEffect runs.
                if (mr.enabled)
                {
                    anim = mr.gameObject.animation;
                    if (anim != null && !anim.isPlaying)
                    {
                        mr.enabled = false;
                    }
                }
            }
        }
        if (skinRenders != null)
        {
            for (int i = 0; i < skinRenders.Length; i++)
            {
                smr = skinRenders[i];
                if (smr.enabled)
                {
                    anim = smr.gameObject.animation;
                    // Skinned renderers without an Animation are left as they are, like the mesh loop.
                    if (anim != null && !anim.isPlaying)
                    {
                        smr.enabled = false;
                    }
                }
            }
        }

        if (traillRenderers != null)
        {
            for (int i = 0; i < traillRenderers.Length; i++)
            {
                tr = traillRenderers[i];
                if (tr.enabled)
                {
                    // Trails are turned off once the animation on their object has stopped.
                    anim = tr.gameObject.animation;
                    if (anim != null && !anim.isPlaying)
                    {
                        tr.enabled = false;
                    }
                }
            }
        }
        if (particles != null)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                ps = particles[i];
                // A particle system that is no longer playing is stopped and cleared, so no
                // leftover particles remain on screen.
                if (ps != null && !ps.isPlaying)
                {
                    ps.Stop();
                    ps.Clear();
                }
            }
        }
        if (audiosources != null)
        {
            for (int i = 0; i < audiosources.Length; i++)
            {
                audios = audiosources[i];
                if (audios != null && !audios.isPlaying)
                {
                    audios.Stop();
                }
            }
        }
    }

	/// <summary>
	/// 完成播放
	/// </summary>
	/// <returns></returns>
    public bool IsFinshPlay()
	{
		// Returns false at the first enabled renderer or trail whose Animation is still playing,
		// or at the first particle system still playing. Audio is not checked, and empty arrays
		// count as finished.
		if (renders != null)
        {
            for (int i = 0; i < renders.Length; i++)
            {
                mr = renders[i];
                if (mr.enabled)
                {
                    anim = mr.gameObject.animation;
                    if (anim != null && anim.isPlaying)
                    {
                        return false;
                    }
                }
            }
        }
        if (skinRenders != null)
        {
            for (int i = 0; i < skinRenders.Length; i++)
            {
                smr = skinRenders[i];
                if (smr.enabled)
                {
                    Animation a =smr.gameObject.animation;
                    if (a != null && a.isPlaying)
                    {
                        return false;
                    }
                }
            }
        }

        if (traillRenderers != null)
        {
            for (int i = 0; i < traillRenderers.Length; i++)
            {
                tr = traillRenderers[i];
                if (tr.enabled)
                {
                    anim = tr.gameObject.animation;
                    if (anim != null && anim.isPlaying)
                    {
                        return false;
                    }
                }
            }
        }
        if (particles != null)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                ps = particles[i];
                if (ps.isPlaying)
                {
                    return false;
                }
            }
        }
        return true;
    }

	/// <summary>
	/// 关闭特效
	/// </summary>
    public void StopEffect()
    {
        // Everything visible is switched off, particles are cleared at once and audio is stopped,
        // but Animation components keep running.
        if (renders != null)
        {
            for (int i = 0; i < renders.Length; i++)
            {
                mr = renders[i];
                mr.enabled = false;
            }
        }
        if (skinRenders != null)
        {
            for (int i = 0; i < skinRenders.Length; i++)
            {
                smr = skinRenders[i];
                smr.enabled = false;
            }
        }
        if (traillRenderers != null)
        {
            for (int i = 0; i < traillRenderers.Length; i++)
            {
                tr = traillRenderers[i];
                tr.enabled = false;
            }
        }
        if (particles != null)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                ps = particles[i];
                ps.Stop();
                ps.Clear();
            }
        }
        if (audiosources != null)
        {
            for (int i = 0; i < audiosources.Length; i++)
            {
                audios = audiosources[i];
                audios.Stop();
            }
        }
    }

    IEnumerator CheckDestroy()
    {
        // Waits the delay plus 0.1 seconds, for example 0.6 s for a 0.5 s delay, so particles
        // started by DoPlay are already playing when the check runs.
        yield return new WaitForSeconds(delay + 0.1f);
        bool stillPlaying = false;
        if (particles != null)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                ps = particles[i];
                if (ps.isPlaying)
                {
                    stillPlaying = true;
                    break;
                }
            }
        }
        // Only particle systems decide this: a running animation or audio source does not keep the
        // object alive.
        if (!stillPlaying)
            Destroy(gameObject);
    }

    private bool NotZero(float f)
    {
        // The 0.0001 margin treats tiny float remainders as zero.
        return Mathf.Abs(f) > 0.0001;
    }
}
