/*
 * Controls a one-shot effect made of the renderers, trails, legacy Animations and particle systems
 * under this GameObject. Awake turns particle looping and auto-play off, and Start either plays
 * the effect or hides every renderer. Play starts a coroutine that waits delay seconds, then
 * enables the renderers, starts their Animations and plays the particles. Each frame, Update may
 * detach the object from its parent once deleteParent seconds have passed, then either checks for
 * self-destruction or hides the parts whose playback has ended. Callers use IsFinshPlay to poll
 * for completion and StopEffect to cut the effect off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

    public class LoginEffectController : MonoBehaviour
    {
        /// <summary>
        /// Write-only alias for destroyWhenEnding, which Update reads every frame.
        /// </summary>
        public bool DestroyWhenEnding
        {
            set
            {
                destroyWhenEnding = value;
            }
        }

        public bool playOnStart;
        public bool destroyWhenEnding;
        public float delay;
        public float last;
        /// <summary>
        /// Seconds after which Update detaches this object from its parent; a value of zero or less
        /// turns the detach off.
        /// </summary>
        public float deleteParent;
        /// <summary>
        /// Time that Update accumulates toward deleteParent; Start resets it to zero.
        /// </summary>
        private float m_time;

        private void Awake()
        {
            // Covers this object and its active descendants; with loop turned off, each system
            // runs one cycle for each call to Play.
            ParticleSystem[] pss = gameObject.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem ps in pss)
            {
                ps.loop = false;
                ps.playOnAwake = false;
            }
        }

        // Use this for initialization
        void Start()
        {
            m_time = 0;
            if (playOnStart)
            {
                Play();
            }
            else
            {
                // Hides every mesh, skinned and trail renderer until Play enables them again;
                // particle systems are not touched here.
                DisableAll();
            }
        }

        void DisableAll()
        {
            MeshRenderer[] mrs = gameObject.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer mr in mrs)
            {
                mr.enabled = false;
            }

            SkinnedMeshRenderer[] smrs = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer smr in smrs)
            {
                smr.enabled = false;
            }

            TrailRenderer[] trs = gameObject.GetComponentsInChildren<TrailRenderer>();
            foreach (TrailRenderer tr in trs)
            {
                tr.enabled = false;
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (deleteParent > 0)
            {
                m_time += Time.deltaTime;
                // Example: with deleteParent 2, the detach happens on the first frame where the
                // accumulated time passes 2 seconds, and float.MaxValue then keeps it from
                // happening again.
                if (m_time > deleteParent)
                {
                    deleteParent = float.MaxValue;
                    transform.parent = null;
                }
            }
            // Each frame runs exactly one of these: it starts a new CheckDestroy coroutine or it
            // calls CheckDisable.
            if (destroyWhenEnding)
            {
                StartCoroutine(CheckDestroy());
            }
            else
            {
                CheckDisable();
            }
        }

        public void Play(float _delay, float _last)
        {
            // CheckDestroy also reads delay, so this value shifts the destruction check as well as
            // the start.
            delay = _delay;
            last = _last;
            StartCoroutine(DoPlay());
        }

        public void Play()
        {
            // last keeps whatever value the inspector or an earlier Play(delay, last) call gave
            // it.
            delay = 0;
            StartCoroutine(DoPlay());
        }

        IEnumerator DoPlay()
        {
            // Renderers, Animations and particles start only after this wait; with delay 0.5 they
            // begin half a second after Play.
            yield return new WaitForSeconds(delay);
            PlayAnimation();
            PlayParticles();
        }

        void PlayAnimation()
        {
            MeshRenderer[] mrs = gameObject.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer mr in mrs)
            {
                mr.enabled = true;
                // The legacy animation shortcut gives the Animation on the renderer's own
                // GameObject, or null; only objects that have one get their default clip played.
                Animation a = mr.gameObject.animation;
                if (a != null)
                {
                    a.Play();
                }
            }

            SkinnedMeshRenderer[] smrs = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer smr in smrs)
            {
                smr.enabled = true;
                Animation a = smr.gameObject.animation;
                if (a != null)
                {
                    a.Play();
                }
            }

            // Trails have no Animation handling; they are only switched on.
            TrailRenderer[] trs = gameObject.GetComponentsInChildren<TrailRenderer>();
            foreach (TrailRenderer tr in trs)
            {
                tr.enabled = true;
            }
        }

        void PlayParticles()
        {
            ParticleSystem[] pss = gameObject.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem ps in pss)
            {
                // A near-zero last keeps each system's own start lifetime; last 1.5 makes every
                // new particle live 1.5 seconds.
                if (NotZero(last))
                {
                    ps.startLifetime = last;
                }
                ps.Play();
            }
        }

        /// <summary>
        /// Hides renderers whose Animation has stopped; renderers without an Animation stay
        /// visible. Trails follow the same rule.
        /// </summary>
        public void CheckDisable()
        {
            MeshRenderer[] mrs = gameObject.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer mr in mrs)
            {
                if (mr.enabled)
                {
                    Animation a = mr.gameObject.animation;
                    if (a == null) continue;
                    if (!a.isPlaying)
                    {
                        mr.enabled = false;
                    }
                }
            }

            SkinnedMeshRenderer[] smrs = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer smr in smrs)
            {
                if (smr.enabled)
                {
                    Animation a = smr.gameObject.animation;
                    if (a == null) continue;
                    if (!a.isPlaying)
                    {
                        smr.enabled = false;
                    }
                }
            }

            TrailRenderer[] trs = gameObject.GetComponentsInChildren<TrailRenderer>();
            foreach (TrailRenderer tr in trs)
            {
                if (tr.enabled)
                {
                    Animation a = tr.gameObject.animation;
                    if (a == null) continue;
                    if (!a.isPlaying)
                    {
                        tr.enabled = false;
                    }
                }
            }

            // Particle systems that are no longer playing are stopped and cleared, so no leftover
            // particles stay on screen.
            ParticleSystem[] pss = gameObject.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem ps in pss)
            {
                if (!ps.isPlaying)
                {
                    ps.Stop();
                    ps.Clear();

                }
            }
        }

        /// <summary>
        /// Returns false at the first sign of playback: an enabled renderer whose Animation is
        /// playing, or any particle system still playing. Disabled renderers and renderers without
        /// an Animation are ignored, so an object with none of these children reports true.
        /// </summary>
        public bool IsFinshPlay()
        {
            MeshRenderer[] mrs = gameObject.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer mr in mrs)
            {
                if (mr.enabled)
                {
                    Animation a = mr.gameObject.animation;
                    if (a == null) continue;
                    if (a.isPlaying) return false;
                }
            }

            SkinnedMeshRenderer[] smrs = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer smr in smrs)
            {
                if (smr.enabled)
                {
                    Animation a = smr.gameObject.animation;
                    if (a == null) continue;
                    if (a.isPlaying)
                    {
                        return false;
                    }
                }
            }

            TrailRenderer[] trs = gameObject.GetComponentsInChildren<TrailRenderer>();
            foreach (TrailRenderer tr in trs)
            {
                if (tr.enabled)
                {
                    Animation a = tr.gameObject.animation;
                    if (a == null) continue;
                    if (a.isPlaying)
                    {
                        return false;
                    }
                }
            }

            ParticleSystem[] pss = gameObject.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem ps in pss)
            {
                if (ps.isPlaying)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Unlike CheckDisable, this hides every renderer and clears every particle system,
        /// whatever state each is in.
        /// </summary>
        public void StopEffect()
        {
            MeshRenderer[] mrs = gameObject.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer mr in mrs)
            {
                mr.enabled = false;
            }

            SkinnedMeshRenderer[] smrs = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer smr in smrs)
            {
                smr.enabled = false;
            }

            TrailRenderer[] trs = gameObject.GetComponentsInChildren<TrailRenderer>();
            foreach (TrailRenderer tr in trs)
            {
                tr.enabled = false;
            }

            ParticleSystem[] pss = gameObject.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem ps in pss)
            {
                ps.Stop();
                ps.Clear();
            }
        }

        /// <summary>
        /// Only particle systems decide the outcome; Animations that are still running do not hold
        /// off destruction.
        /// </summary>
        IEnumerator CheckDestroy()
        {
            // Example: with delay 0.5 the check runs 0.6 seconds after this coroutine starts, so
            // particles that start late have begun by then.
            yield return new WaitForSeconds(delay + 0.100f);
            bool stillPlaying = false;
            ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem p in particles)
            {
                if (p.isPlaying)
                {
                    stillPlaying = true;
                    break;
                }
            }

            // If any system is still playing, the coroutine just ends, and Update starts another
            // one on the next frame.
            if (!stillPlaying)
            {
                GameObject.Destroy(gameObject);
            }
        }

        public void Dispose()
        {

        }

        /// <summary>
        /// Values within 0.0001 of zero count as zero, so a last of 0.00005 is treated as unset.
        /// </summary>
        bool NotZero(float f)
        {
            return Mathf.Abs(f) > 0.0001;
        }
    }
