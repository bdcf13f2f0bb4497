/*
 * Controls one effect object. Awake caches the particle systems, mesh, skinned and trail renderers
 * and Animations found under it, and Start hides its active direct children until playback. Each
 * Play overload starts DoPlay, which waits the delay, runs an optional one-shot callback and the
 * sound, reactivates those children, enables the renderers with their Animations and starts the
 * particles. When destroyWhenEnding is set, CheckDestroy polls until nothing is playing and then
 * destroys the object; otherwise CheckDisable runs once in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginUnitEffect : MonoBehaviour
{
    public EffectSoundController mEffectSoundController;
    /// <summary>
    /// 游戏开始立刻播放特效吗？
    /// </summary>
	public bool playOnStart = true;
    /// <summary>
    /// 特效播放完毕销毁特效物体吗？
    /// </summary>
    public bool destroyWhenEnding = true;
	
	/// <summary>
	/// Write-only; Start reads the field to choose between CheckDestroy and a single CheckDisable.
	/// </summary>
	public bool DestroyWhenEnding {
		set {destroyWhenEnding = value;}
	}
    /// <summary>
    /// 控制播放延迟
    /// </summary>
    float delay = 0;
    /// <summary>
    /// Particle lifetime override set by Play(delay, last); a value at or near zero leaves particle
    /// lifetimes unchanged.
    /// </summary>
    float last;
    float deleteParent = 0;

    float m_time = 0f;
    /// <summary>
    /// 用来检查特效播放完成
    /// </summary>
    float timeCount = 0;
    /// <summary>
    /// 存放有Particle组件的物体
    /// </summary>
    public ParticleSystem[] particles;
    public MeshRenderer[] renders;
    public SkinnedMeshRenderer[] skinRenders;
    public TrailRenderer[] trailRenders;
    public Animation[] anis;
	
	void Awake()
	{
		// GetComponentsInChildren includes this object and skips inactive children, so only
		// objects active at Awake are cached.
		particles = this.gameObject.GetComponentsInChildren<ParticleSystem>();
		renders = this.gameObject.GetComponentsInChildren<MeshRenderer>();
		skinRenders = this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		trailRenders = this.gameObject.GetComponentsInChildren<TrailRenderer>();
		anis = this.gameObject.GetComponentsInChildren<Animation>();
		//遍历所有ps，设置一些通用的属性
        if (particles != null)
		{
            foreach (ParticleSystem ps in particles)
            {
				// Turning looping off lets the particles finish so CheckDestroy can see them stop,
				// and turning playOnAwake off leaves starting them to DoPlay.
				ps.loop = false;
				ps.playOnAwake = false;
            }
		}
		list = new List<int>();
	}
	
    void Start()
    {

        // Only direct children that are active now are switched off, and their indices are stored
        // so DoPlay turns back on exactly these.
        for (int i = 0; i < this.transform.childCount; i++)
		{
			if (this.gameObject.transform.GetChild(i).gameObject.activeSelf)
			{
				this.gameObject.transform.GetChild(i).gameObject.SetActive(false);
				list.Add(i);
			}
		}
		
        m_time = 0f;
		timeCount = 0;
		// Without playOnStart the renderers are disabled until an explicit Play call; either way
		// the stored children stay inactive until DoPlay runs.
		if (playOnStart)
		{
			Play();
		}
		else
		{
			//取消所有Renderer的激活状态
            DisableAll();
		}
        //如果设置为销毁对象，则启动对象检查的携程
        if (destroyWhenEnding)
            StartCoroutine(CheckDestroy());
        else
            CheckDisable();
    }
	
    /// <summary>
    /// Stops DoPlay and CheckDestroy, clears the cached references, and removes the sound component
    /// from its object.
    /// </summary>
    void OnDestroy()
    {
        this.StopAllCoroutines();

        playOnStart = false;
 
 
        if (renders != null)
        {
            for (int i = 0; i < renders.Length; ++i)
            {
                renders[i] = null;
            }
        }

        if (skinRenders != null)
        {
            for (int i = 0; i < skinRenders.Length; ++i)
            {
                skinRenders[i] = null;
            }
        }

        if (trailRenders != null)
        {
            for (int i = 0; i < trailRenders.Length; ++i)
            {
                trailRenders[i] = null;
            }
        }

        if (particles != null)
        {
            for (int i = 0; i < particles.Length; ++i)
            {
                particles[i] = null;
            }
        }

        if (anis != null)
        {
            for (int i = 0; i < anis.Length; ++i)
            {
                anis[i] = null;
            }
        }
 

        renders = null;
        skinRenders = null;
        trailRenders = null;
        particles = null;
	    anis = null;

        if (mEffectSoundController != null)
        {
            Destroy(mEffectSoundController);
            mEffectSoundController = null;
        }
        list.Clear();
        list = null;
    }
	
    void DisableAll()
    {
        //只处理MeshRenderer和SkinnedMeshRenderer,Animation会自动隐藏自己的
        if (renders != null)
        {
            foreach (MeshRenderer mr in renders)
            {
                mr.enabled = false;
            }
        }
        if (skinRenders != null)
        {
            foreach (SkinnedMeshRenderer smr in skinRenders)
            {
                smr.enabled = false;
            }
        }
        if (trailRenders != null)
        {
            foreach (TrailRenderer tr in trailRenders)
            {
                tr.enabled = false;
            }
        }
        //不需要检查粒子状态，因为自己会自动隐藏
    }
	
    /// <summary>
    /// timeCount counts from the first frame, not from the start of playback, so it includes any
    /// play delay when CheckDestroy compares it with particle durations.
    /// </summary>
    void Update()
    {   //记录总时间
        timeCount += Time.deltaTime;
        //检查自动卸载挂载
        if (deleteParent > 0)
        {
            m_time += Time.deltaTime;
            if (m_time > deleteParent)
            {
                // Setting MaxValue makes the detach happen only once.
                deleteParent = float.MaxValue;
                this.transform.parent = null;
            }
        }
    }
    /// <summary>
    /// 提供一个公共的接口供其他脚本控制起始时间
    /// </summary>
    /// <param name="_delay"></param>
    public void Play(float _delay, float _last)
    {
        //赋值
        delay = _delay;
        // last keeps its value, so the other Play overloads reuse the lifetime most recently
        // passed here.
        last = _last;
        //开启播放携程
        StartCoroutine(DoPlay());
    }
    /// <summary>
    /// 提供一个公共的接口供其他脚本控制起始时间
    /// </summary>
    /// <param name="_delay"></param>
    public void Play(float _delay)
    {
        //赋值
        delay = _delay;
        //开启播放携程
        StartCoroutine(DoPlay());
    }

    /// <summary>
    /// Each Play call starts another DoPlay coroutine; earlier ones are not cancelled.
    /// </summary>
    public void Play()
    {
        //赋值
        delay = 0;
        //开启播放携程
        StartCoroutine(DoPlay());
    }

	/// <summary>
	/// The callback runs once, after the delay and before the sound and visuals start; DoPlay then
	/// clears it so a later Play without a callback does not repeat it.
	/// </summary>
	public void Play(float _playdelay, LoginUnitEffectCallBack lueCB)
	{
        mLoginUnitEffectCallBack = lueCB;
		Play(_playdelay);
	}

    LoginUnitEffectCallBack mLoginUnitEffectCallBack;

    List<int> list;
    /// <summary>
    /// 播放特效的携程
    /// </summary>
    /// <returns></returns>
    IEnumerator DoPlay()
    {
        // The wait length is read when the coroutine starts, so changing delay during the wait
        // does not shorten or lengthen it.
        yield return new WaitForSeconds(delay);
        
        if (mLoginUnitEffectCallBack != null)
        {
            mLoginUnitEffectCallBack();
            mLoginUnitEffectCallBack = null;
        }

        if (mEffectSoundController != null)
        {
            mEffectSoundController.PlaySound();
        }
	
		for (int i = 0; i < list.Count; i++)
		{
			this.gameObject.transform.GetChild(list[i]).gameObject.SetActive(true);
		}
        //播放lagacy动画，galagacy睡眠状态下无法直接激活，只能通过动画系统激活
        PlayAnimation();
        //播放粒子动画，粒子播放状态会自动激活
        PlayParticles();
    }
    /// <summary>
    /// 播放Animation动画
    /// </summary>
    void PlayAnimation()
    {
        //不只处理Animation还要处理MeshRenderer，因为MeshRender有可能没有Animation动画
        if (renders != null)
        {
            foreach (MeshRenderer mr in renders)
            {
                // Enabled even when its object has no Animation, so static meshes show too; only
                // an Animation on the renderer's own object is played.
                mr.enabled = true;
                Animation ani = mr.gameObject.GetComponent<Animation>();
                if (ani != null)
                    ani.Play();
            }
        }
        if (skinRenders != null)
        {
            foreach (SkinnedMeshRenderer smr in skinRenders)
            {
                smr.enabled = true;
                Animation ani = smr.gameObject.GetComponent<Animation>();
                if (ani != null)
                    ani.Play();
            }
        }
        if (trailRenders != null)
        {
            foreach (TrailRenderer tr in trailRenders)
            {
                tr.enabled = true;
            }
        }
    }
    /// <summary>
    /// 播放粒子动画
    /// </summary>
    void PlayParticles()
    {
        if (particles != null)
		{
            foreach (ParticleSystem ps in particles)
            {
				// Example: Play(0.5f, 2f) sets every particle system's start lifetime to 2
				// seconds, while Play(0.5f) with last still 0 keeps the prefab values.
				if (NotZero(last))
				{
					ps.startLifetime = last;
				}
                ps.Play();
            }
		}
    }
    /// <summary>
    /// 检查是否需要隐藏实体
    /// </summary>
    public void CheckDisable()
    {
        //检查所有组件的状态，如果播放完毕，且设置了需要自动隐藏，则取消实体的激活状态
        if (renders != null)
        {
            // A renderer is hidden only when an Animation on its own object has stopped; renderers
            // without an Animation stay visible.
            foreach (MeshRenderer mr in renders)
            {
                if (mr.enabled)
                {
                    Animation ani = mr.gameObject.GetComponent<Animation>();
                    if (ani != null && !ani.isPlaying)
                        mr.enabled = false;
                }
            }
        }
        if (skinRenders != null)//因为角色可能不可以自动隐藏，所以不使用destroywhenEnding属性
        {
            foreach (SkinnedMeshRenderer smr in skinRenders)
            {
                if (smr.enabled)
                {
                    Animation ani = smr.gameObject.GetComponent<Animation>();
                    if (ani != null && !ani.isPlaying)
                        smr.enabled = false;
                }
            }
        }
        if (trailRenders != null)
        {
            foreach (TrailRenderer tr in trailRenders)
            {
                if (tr.enabled)
                {
                    Animation ani = tr.gameObject.GetComponent<Animation>();
                    if (ani != null && !ani.isPlaying)
                        tr.enabled = false;
                }
            }
        }
        if (particles != null)
        {
            foreach (ParticleSystem ps in particles)
            {
                // Particle systems that have finished are stopped and cleared; systems still
                // playing are left alone.
                if (!ps.isPlaying)
                {
					ps.Stop();
					ps.Clear();
                }
            }
        }

    }

    /// <summary>
    /// Hides every cached renderer and stops and clears every particle system at once; children,
    /// Animations and running coroutines are left as they are.
    /// </summary>
    public void StopEffect()
    {
        if (renders != null)
        {
            foreach (MeshRenderer mr in renders)
            {
                mr.enabled = false;
            }
        }
        if (skinRenders != null)
        {
            foreach (SkinnedMeshRenderer smr in skinRenders)
            {
                smr.enabled = false;
            }
        }
        if (trailRenders != null)
        {
            foreach (TrailRenderer tr in trailRenders)
            {
                tr.enabled = false;
            }
        }
        if (particles != null)
        {
            foreach (ParticleSystem ps in particles)
            {
                ps.Stop();
				ps.Clear();
            }
        }
    }
    /// <summary>
    /// 检查本体是否符合销毁条件的协程
    /// </summary>
    /// <returns></returns>
    IEnumerator CheckDestroy()
    {
        // Starts true so the loop runs at least once; each pass resets it and the checks below
        // set it again while anything is still playing.
        bool stillPlaying = true;
        while (stillPlaying)
        {
            // Each pass waits delay plus 0.1 s, then one more second and a frame after the checks,
            // so a pass lasts about delay + 1.1 s.
            yield return new WaitForSeconds(delay + 0.1f);
            stillPlaying = false;
            //检查粒子，当然这里计算粒子时间没必要一直检查，比如只需要检查最久时间一次就可以了
            if (particles.Length != 0)
            {
                foreach (ParticleSystem ps in particles)
                {
                    if (ps.isPlaying)
                    {
                        // Example: a duration of 2 and a start lifetime of 1.5 keep the object
                        // alive until timeCount passes 3.5 s. Systems that are no longer playing
                        // are not counted.
                        if (timeCount > ps.duration + ps.startLifetime)
                            stillPlaying = false;
                        else//只要有一个粒子没播放完毕就继续下一个检查周期
                        {
                            stillPlaying = true;
                            break;
                        }
                    }
                }
            }
            else if (anis.Length != 0)
            {
                // Animations are checked only when there are no particle systems at all.
                foreach (Animation ani in anis)
                {
                    if (ani.isPlaying)
                    {
                        stillPlaying = true;
                        break;
                    }
                }
            }
            yield return new WaitForSeconds(1);
            // Hides renderers whose Animations finished since the last pass.
            CheckDisable();
            yield return 1;
        }
        //当没有播放的时候要卸载实体
        if (!stillPlaying)
            Destroy(this.gameObject);

    }

    /// <summary>
    /// Treats magnitudes up to 0.0001 as zero.
    /// </summary>
    bool NotZero(float f)
    {
        return Mathf.Abs(f) > 0.0001;
    }
}
