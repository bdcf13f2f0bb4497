/*
 * Drives a set of effect groups under this object; each group pairs effect prefabs, an audio
 * prefab and an animation clip. On first use, Init clones any prefab not already found under this
 * object and gives each effect clone a LoginEffectController. Lookups go by name through a path
 * that starts with the parent's name when there is a parent. PlayEffect(type) starts the effects
 * and sound of the first group with that type. Auto-play plays each group's clip on the parent's
 * Animation and, once it stops, moves to the next index from m_Indexs or array order.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class LoginEffectManager : MonoBehaviour
{
	/// <summary>
	/// When true, Init starts the delayed StartPlay coroutine, Update calls AutoPlay every frame,
	/// and InitAutoPlayData records group types.
	/// </summary>
	public bool m_AutoPlay = false;
    public bool m_Loop = true;
    /// <summary>
    /// Optional auto-play order of group indices; its first entry is the start index after ReSet.
    /// Entries index m_EffectGroup directly, so an entry must be below m_EffectGroup.Length for its
    /// group to play.
    /// </summary>
    public int[] m_Indexs;
    /// <summary>
    /// Position within m_Indexs of the next entry to use; it keeps growing past m_Indexs.Length
    /// when m_Loop is false.
    /// </summary>
    public int m_SpecialEffectIndex = 0;
	/// <summary>
	/// Initial delay in seconds; AutoPlay does nothing until m_TimeElipse reaches this plus 0.1,
	/// for example 1.1 s with the default.
	/// </summary>
	private float m_WaitForSeconds = 1f;
	/// <summary>
	/// Seconds accumulated by AutoPlay since the last ReSet; AutoPlay never resets it, so once past
	/// the threshold every later frame goes on to the animation check.
	/// </summary>
	private float m_TimeElipse = 0f;
	/// <summary>
	/// Index into m_EffectGroup of the group whose animation auto-play is currently watching.
	/// </summary>
	public int m_CurrentAniamtionEffectIndex = 0;
	[SerializeField]
	public LoginEffectGroup[] m_EffectGroup;
    /// <summary>
    /// Set by IsInit after Init has run, so Init and its prefab cloning happen once per component.
    /// </summary>
    private bool m_init = false;
    /// <summary>
    /// Maps group index to effect type; filled only when m_AutoPlay is true, and used to turn away
    /// a second group with the same type.
    /// </summary>
    private Hashtable m_EffectsTable;
    /// <summary>
    /// Parent of this object as found by GetEffectParent; when set, its name becomes the first
    /// segment of every Find path.
    /// </summary>
    private GameObject m_ParentObject;
	string str = string.Empty;
	
	/// <summary>
	/// Turns the component back on and restarts the auto-play sequence from its first index; Init
	/// is not run again.
	/// </summary>
	public void EnableMgr()
	{
		this.enabled = true;
		ReSet();
	}
	
	/// <summary>
	/// Stops every group's effects and sounds, cancels the StartPlay coroutine, and disables the
	/// component so Update no longer drives AutoPlay.
	/// </summary>
	public void DisableMgr()
	{
		StopAllEffect();
		this.StopAllCoroutines();
		this.enabled = false;
	}
	
    /// <summary>
    /// Initialises lazily, then tries groups in array order and stops at the first whose type
    /// matches, so a duplicated type only ever plays its earliest group. A warning is logged when
    /// no group matches or m_EffectGroup is null.
    /// </summary>
    void PlayEffect(LoginEffectType type)
    {
        bool flag = false;
        IsInit();
        if (m_EffectGroup != null)
        {
            for (int i = 0; i < m_EffectGroup.Length; i++)
            {
                flag = PlayEffectGroup(type, i);
                if (flag)
                {
                    break;
                }
            }
        }
        if (!flag)
        {
            Debuger.LogWarning("Effect does not exist! " + type);
        }
    }
	
    /// <summary>
    /// Makes sure each effect prefab of group i, and its audio prefab, has an instance under this
    /// object, creating any that are missing; a group without effects or audio only logs a warning.
    /// </summary>
    void InitEffectGroup(int i)
    {
        LoginEffectGroup eg = m_EffectGroup[i];
        if (eg.m_Effects != null)
        {
            for (int j = 0; j < eg.m_Effects.Length; j++)
            {
                InitEffectElement(eg, j);
            }
        }
        else
        {
            Debuger.LogWarning("Effect: " + eg.m_EffectType + " has no effects !");
        }
        if (eg.m_GoAudio != null)
        {
            InitAudioElement(eg);
        }
        else
        {
            Debuger.LogWarning("Effect: " + eg.m_GoAudio + " has no m_GoAudio !");
        }
    }
	
    /// <summary>
    /// Stops this group's sound before comparing types, so every group checked on the way to the
    /// match, the match included, has its sound stopped. A matching group then restarts all its
    /// effects and its sound, and the method returns true.
    /// </summary>
    bool PlayEffectGroup(LoginEffectType type, int i)
    {
        LoginEffectGroup eg = m_EffectGroup[i];
        StopAudioElement(eg);
        bool flag = false;
        if (eg.m_EffectType == type)
        {
            flag = true;
            if (eg.m_Effects != null)
            {
                for (int j = 0; j < eg.m_Effects.Length; j++)
                {
                    PlayEffectElement(eg, j);
                }
            }
            PlayAudioElement(eg);
        }
        return flag;
    }
    /// <summary>
    /// Stops each effect instance of group i and then its sound; instances that cannot be found are
    /// skipped.
    /// </summary>
    void StopEffectGroup(int i)
    {
        LoginEffectGroup eg = m_EffectGroup[i];
        if (eg.m_Effects != null)
        {
            for (int j = 0; j < eg.m_Effects.Length; j++)
            {
                StopEffectElement(eg, j);
            }
        }
        StopAudioElement(eg);
    }
    /// <summary>
    /// Clones the prefab under this object and renames the clone to the prefab's name, so later
    /// Find paths ending in the prefab name reach it instead of a name with Unity's clone suffix.
    /// </summary>
    void InstantiateElement(LoginEffect e, ref GameObject effectObject)
    {
        effectObject = (GameObject)UnityEngine.Object.Instantiate(e.m_EffectObject);
        effectObject.name = e.m_EffectObject.name;
        effectObject.transform.parent = this.gameObject.transform;
        effectObject.layer = this.gameObject.layer;
        // Copies this object's layer to every transform now under it, including the new clone and
        // its children.
        Transform[] trans = this.gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform tran in trans)
        {
            tran.gameObject.layer = this.gameObject.layer;
        }

        // Places the clone at this object's origin with this object's world rotation.
        effectObject.transform.localPosition = Vector3.zero;
        effectObject.transform.rotation = this.gameObject.transform.rotation;
        // PlayEffectElement and StopEffectElement look this controller up on the clone later.
        effectObject.AddComponent<LoginEffectController>();
    }
    /// <summary>
    /// Reuses an instance already at the expected path, so effects placed in the scene or cloned
    /// earlier are not duplicated; entries without a prefab are skipped.
    /// </summary>
    void InitEffectElement(LoginEffectGroup eg, int j)
    {
        LoginEffect e = eg.m_Effects[j];
        if (e.m_EffectObject != null)
        {
            GameObject effectObject = null;
            if (m_ParentObject != null)
            {
                effectObject = GameObject.Find(string.Format("{0}/{1}/{2}", m_ParentObject.name, this.gameObject.name, e.m_EffectObject.name));
            }
            else
            {
                effectObject = GameObject.Find(string.Format("{0}/{1}", this.gameObject.name, e.m_EffectObject.name));
            }
            if (effectObject == null)
            {
                InstantiateElement(e, ref effectObject);
            }
        }
    }
	
    /// <summary>
    /// Finds the instance by path and asks its controller to play with the entry's delay and
    /// duration; a missing instance or controller is skipped without a warning.
    /// </summary>
    void PlayEffectElement(LoginEffectGroup eg, int j)
    {
        LoginEffect e = eg.m_Effects[j];
        GameObject effectObject = null;
        if (m_ParentObject != null)
        {
            effectObject = GameObject.Find(string.Format("{0}/{1}/{2}", m_ParentObject.name, this.gameObject.name, e.m_EffectObject.name));
        }
        else
        {
            effectObject = GameObject.Find(string.Format("{0}/{1}", this.gameObject.name, e.m_EffectObject.name));
        }
        if (effectObject)
        {
            LoginEffectController lec = effectObject.GetComponent<LoginEffectController>();
            if (lec)
            {
                lec.Play(e.m_Delay, e.m_Last);
            }
            lec = null;
        }
    }
    void StopEffectElement(LoginEffectGroup eg, int j)
    {
        LoginEffect e = eg.m_Effects[j];
        GameObject effectObject = null;
        if (m_ParentObject != null)
        {
            effectObject = GameObject.Find(string.Format("{0}/{1}/{2}", m_ParentObject.name, this.gameObject.name, e.m_EffectObject.name));
        }
        else
        {
            effectObject = GameObject.Find(string.Format("{0}/{1}", this.gameObject.name, e.m_EffectObject.name));
        }
        if (effectObject)
        {
            LoginEffectController lec = effectObject.GetComponent<LoginEffectController>();
            if (lec)
            {
                lec.StopEffect();
            }
            lec = null;
        }
    }
    /// <summary>
    /// Clones and places the audio prefab the same way as InstantiateElement but adds no
    /// controller, so the LoginSoundController that PlayAudioElement looks for has to come from the
    /// prefab.
    /// </summary>
    void InstantiateAudioElement(LoginEffectGroup eg, ref GameObject effectObject)
    {
        if (eg.m_GoAudio == null)
        {
            return;
        }

        effectObject = (GameObject)UnityEngine.Object.Instantiate(eg.m_GoAudio);
        effectObject.name = eg.m_GoAudio.name;
        effectObject.gameObject.name = eg.m_GoAudio.name;
        effectObject.transform.parent = this.gameObject.transform;
        effectObject.layer = this.gameObject.layer;
        Transform[] trans = this.gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform tran in trans)
        {
            tran.gameObject.layer = this.gameObject.layer;
        }

        effectObject.transform.localPosition = Vector3.zero;
        effectObject.transform.rotation = this.gameObject.transform.rotation;
    }

    /// <summary>
    /// Finds or creates the audio instance and activates it; InitEffectGroup calls this only for
    /// groups whose m_GoAudio is set.
    /// </summary>
    void InitAudioElement(LoginEffectGroup eg)
    {
        GameObject effectObject = null;
        if (m_ParentObject != null)
        {
            effectObject = GameObject.Find(string.Format("{0}/{1}/{2}", m_ParentObject.name, this.gameObject.name, eg.m_GoAudio.name));
        }
        else
        {
            effectObject = GameObject.Find(string.Format("{0}/{1}", this.gameObject.name, eg.m_GoAudio.name));
        }
        if (effectObject == null)
        {
            InstantiateAudioElement(eg, ref effectObject);
        }

        effectObject.SetActive(true);
    }

    /// <summary>
    /// Plays the group's sound through the LoginSoundController on its instance; nothing happens
    /// when the group has no audio prefab or when the instance or controller is not found.
    /// </summary>
    void PlayAudioElement(LoginEffectGroup eg)
    {
        if (eg.m_GoAudio)
        {
            GameObject effectObject = null;
            LoginSoundController lsc = null;
            if (m_ParentObject != null)
            {
                effectObject = GameObject.Find(string.Format("{0}/{1}/{2}", m_ParentObject.name, this.gameObject.name, eg.m_GoAudio.name));
            }
            else
            {
                effectObject = GameObject.Find(string.Format("{0}/{1}", this.gameObject.name, eg.m_GoAudio.name));
            }
            if (effectObject != null)
            {
                lsc = effectObject.GetComponent<LoginSoundController>();
            }
            if (lsc != null)
            {
                lsc.PlaySound();
            }
        }
    }
    void StopAudioElement(LoginEffectGroup eg)
    {
        GameObject effectObject = null;
        if (eg.m_GoAudio == null)
        {
            return;
        }
        if (m_ParentObject != null)
        {
            effectObject = GameObject.Find(string.Format("{0}/{1}/{2}", m_ParentObject.name, this.gameObject.name, eg.m_GoAudio.name));
        }
        else
        {
            effectObject = GameObject.Find(string.Format("{0}/{1}", this.gameObject.name, eg.m_GoAudio.name));
        }
        if (effectObject != null)
        {
            LoginSoundController lsc = effectObject.GetComponent<LoginSoundController>();
            if (lsc != null)
            {
                lsc.StopSound();
            }
        }
    }
    /// <summary>
    /// Disposes the sound controller and destroys the audio instance immediately, with asset
    /// destruction allowed.
    /// </summary>
    void DisposeAudioElement(LoginEffectGroup eg)
    {
        GameObject effectObject = null;
        if (eg.m_GoAudio == null)
        {
            return;
        }

        if (m_ParentObject != null)
        {
            effectObject = GameObject.Find(string.Format("{0}/{1}/{2}", m_ParentObject.name, this.gameObject.name, eg.m_GoAudio.name));
        }
        else
        {
            effectObject = GameObject.Find(string.Format("{0}/{1}", this.gameObject.name, eg.m_GoAudio.name));
        }
        if (effectObject != null)
        {
            LoginSoundController lsc = effectObject.GetComponent<LoginSoundController>();
            if (lsc != null)
            {
                lsc.Dispose();
            }

            lsc = null;
            GameObject.DestroyImmediate(effectObject, true);
            effectObject = null;
        }
    }

    /// <summary>
    /// Resolves the parent before any Find path is built, then for each group records its type and
    /// ensures its instances exist. m_EffectGroup must be non-null here. The auto-play coroutine
    /// starts only after every group is set up.
    /// </summary>
    void Init()
    {
        m_EffectsTable = new Hashtable();
        GetEffectParent();
        for (int i = 0; i < m_EffectGroup.Length; i++)
        {
            LoginEffectGroup eg = m_EffectGroup[i];
            InitAutoPlayData(i, eg);
            InitEffectGroup(i);
        }
        if (m_AutoPlay)
        {
            StartCoroutine(StartPlay());
        }
    }

    /// <summary>
    /// Uses the transform's parent when there is one; otherwise any earlier m_ParentObject is kept,
    /// and a warning is logged only when none was stored.
    /// </summary>
    void GetEffectParent()
    {
        if (this.gameObject.transform.parent != null)
        {

            m_ParentObject = this.gameObject.transform.parent.gameObject;
        }
        else if (m_ParentObject == null )
        {
            Debuger.LogWarning("Can not find parent game object!");
        }
    }

    void StopAllEffect()
    {
        if (m_EffectGroup != null)
        {
            for (int i = 0; i < m_EffectGroup.Length; i++)
            {
                StopEffectGroup(i);
            }
        }
    }

    /// <summary>
    /// Records index to type only for the first group of each type; later groups with the same type
    /// are logged and left out.
    /// </summary>
    void InitAutoPlayData(int i, LoginEffectGroup eg)
    {
        if (m_AutoPlay)
        {
            if (m_EffectsTable.ContainsValue(eg.m_EffectType))
            {
                Debuger.LogWarning("Effect: " + eg.m_EffectType + " already exist !");
            }
            else
            {
                m_EffectsTable.Add(i, eg.m_EffectType);
            }
        }
    }

    /// <summary>
    /// Called at the start of the play paths so that setup happens on first use without a separate
    /// call.
    /// </summary>
    void IsInit()
    {
        if (!m_init)
        {
            Init();
            m_init = true;
        }
    }

    /// <summary>
    /// The next group becomes m_Indexs[0] when that list is non-empty, or group 0 otherwise, and
    /// the initial 1-second delay gate is armed again.
    /// </summary>
    void ReSet()
    {
        m_SpecialEffectIndex = 0;
        m_TimeElipse = 0f;
        m_WaitForSeconds = 1f;
        int effectIndex = 0;
        if (m_Indexs != null && m_Indexs.Length > 0)
        {
            effectIndex = m_Indexs[0];
        }
        m_CurrentAniamtionEffectIndex = effectIndex;
    }

    /// <summary>
    /// Waits the initial delay once and runs one AutoPlay step; further steps come from Update
    /// while m_AutoPlay is true.
    /// </summary>
    IEnumerator StartPlay()
    {
        yield return new WaitForSeconds(m_WaitForSeconds);
        AutoPlay();
    }
	
    /// <summary>
    /// Advances only when the current group has a clip and that clip is not playing on the parent's
    /// Animation.
    /// </summary>
    void AutoPlay()
    {
        IsInit();
        m_TimeElipse += UnityEngine.Time.deltaTime;
        if (m_TimeElipse < m_WaitForSeconds + 0.1f)
        {
            return;
        }

        // Without looping the index can reach m_EffectGroup.Length, and after that auto-play stops
        // here.
        if (m_CurrentAniamtionEffectIndex >= m_EffectGroup.Length)
        {
            return;
        }

        Animation animation = this.gameObject.transform.parent.gameObject.animation;
        LoginEffectGroup eg = m_EffectGroup[m_CurrentAniamtionEffectIndex];
        if (eg.m_Animation != null && !animation.IsPlaying(eg.m_Animation.name))
        {
            // Example with m_Indexs = {2, 0} and m_Loop on: the special index runs 0, 1, 2 and
            // wraps as 2 % 2 = 0, giving groups 2, 0, 2, 0 and so on. With m_Loop off, once the
            // special index reaches 2 the current index stays unchanged, so that group is played
            // again.
            if (m_Indexs != null && m_Indexs.Length > 0)
            {
                if (m_Loop)
                {
                    m_SpecialEffectIndex = m_SpecialEffectIndex % m_Indexs.Length;
                }
                if (m_SpecialEffectIndex < m_Indexs.Length)
                {
                    m_CurrentAniamtionEffectIndex = m_Indexs[m_SpecialEffectIndex];
                }
                m_SpecialEffectIndex++;
            }
            else
            {
                // Example with three groups and m_Loop on: index 2 becomes 3 and wraps to 0. With
                // m_Loop off it stays 3, and the range check above ends auto-play.
                m_CurrentAniamtionEffectIndex++;
                if (m_Loop)
                {
                    m_CurrentAniamtionEffectIndex = m_CurrentAniamtionEffectIndex % m_EffectGroup.Length;
                }
            }
            if (m_CurrentAniamtionEffectIndex < m_EffectGroup.Length)
            {
                PlayEffect();
            }
        }

    }
    /// <summary>
    /// Plays the current group's clip on the parent's Animation, then its effects by type; a group
    /// without a clip plays nothing.
    /// </summary>
    void PlayEffect()
    {
        IsInit();
        if (m_CurrentAniamtionEffectIndex < m_EffectGroup.Length)
        {
            Animation animation = this.gameObject.transform.parent.gameObject.animation;
            LoginEffectGroup eg = m_EffectGroup[m_CurrentAniamtionEffectIndex];
            if (eg.m_Animation != null)
            {
                animation.Play(eg.m_Animation.name);
                // The lookup is by type, so if an earlier group has the same type, that earlier
                // group's effects and sound play instead.
                PlayEffect(eg.m_EffectType);
            }
        }
    }

    void start()
    {
        IsInit();
    }

    /// <summary>
    /// Drives auto-play every frame; the m_TimeElipse gate makes the first frames return early
    /// until the initial delay has passed.
    /// </summary>
    void Update()
    {
        if (m_AutoPlay)
        {
            AutoPlay();
        }
    }

    /// <summary>
    /// Formats the current group's animation name into str; with looping the index is taken modulo
    /// the group count before use.
    /// </summary>
    void OnGUI()
    {
        if (m_AutoPlay)
        {
            if (m_Loop)
            {
                str = "Playing animation name: [ " + m_EffectGroup[m_CurrentAniamtionEffectIndex % m_EffectGroup.Length].m_Animation.name + " ]";
            }
            else
            {
                if (m_CurrentAniamtionEffectIndex < m_EffectGroup.Length)
                {
                    str = "Playing animation name: [ " + m_EffectGroup[m_CurrentAniamtionEffectIndex % m_EffectGroup.Length].m_Animation.name + " ]";
                }
            }
        }
    }

    /// <summary>
    /// Disposes each group and drops the references to the groups, the type table and the parent.
    /// </summary>
    void OnDestroy()
    {
        if (m_EffectGroup != null)
        {
            for (int i = 0; i < m_EffectGroup.Length; i++)
            {
                m_EffectGroup[i].Dispose();
                m_EffectGroup[i] = null;
            }
        }
        m_EffectGroup = null;
        if (m_EffectsTable != null)
        {
            m_EffectsTable.Clear();
        }
        m_ParentObject = null;
    }

}
