/*
 * Manages the effects of one object by type. On first use, Init copies each group's effect prefabs
 * under this object and adds an EffectController, unless a child of that name is already found by
 * hierarchy path. The PlayEffect overloads take the first group whose type matches and find those
 * children again by the path parent/this/prefab. They either play them in place or play a copy
 * placed at a point or on a transform, and getEffect makes such a copy without playing it. With
 * m_AutoPlay set, Update walks through the groups, playing each group's clip on the parent's
 * Animation along with its effects.
 */
using System.Collections;
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    /// <summary>
    /// When set, Init records each type in m_EffectsTable and starts StartPlay, and Update then
    /// steps through the groups on its own.
    /// </summary>
    public bool m_AutoPlay = false;
    /// <summary>
    /// Optional order of group indices for auto play; when it is null or empty, groups are taken in
    /// array order.
    /// </summary>
    public int[] m_Indexs = null;
    /// <summary>
    /// Position in m_Indexs of the group auto play is showing; it starts at 0 but is incremented
    /// before it is first read.
    /// </summary>
    private int m_SpecialEffectIndex = 0;
    /// <summary>
    /// Seconds summed by AutoPlay and never reset, so once the first 1.1 seconds have passed the
    /// start gate stays open.
    /// </summary>
    private float m_TimeElipse = 0f;
    /// <summary>
    /// Group index auto play is showing; once it reaches m_EffectGroup.Length the sequence ends.
    /// </summary>
    private int m_CurrentAniamtionEffectIndex = 0;
    /// <summary>
    /// Set once Init has run, so Init runs at most once for this component.
    /// </summary>
    private bool m_init = false;
    public bool m_Loop = true;
    /// <summary>
    /// Groups in inspector order. This order is the default auto-play order, and it decides which
    /// group wins when a type appears more than once.
    /// </summary>
    [SerializeField]
    public EffectGroup[] m_EffectGroup = null;
    /// <summary>
    /// Delay before the first auto play, used by StartPlay and, plus 0.1 seconds, by the gate in
    /// AutoPlay.
    /// </summary>
    private float m_WaitForSeconds = 1f;
    /// <summary>
    /// Maps group index to type; it is filled only when m_AutoPlay is set and is used only to warn
    /// about repeated types.
    /// </summary>
    private Hashtable m_EffectsTable = null;
    /// <summary>
    /// Parent of this object when Init ran; its name begins every lookup path.
    /// </summary>
    private GameObject m_ParentObject = null;
    /// <summary>
    /// Unity stores enum fields by number. et_NONE is 0 and each later member is one more, so
    /// inserting a member shifts the stored value of every member after it.
    /// </summary>
    public enum EffectType : int//动态枚举
    {
        et_NONE = 0,
        et_boy_Attack01,
        et_boy_Attack02,
        et_boy_Attack03,
        et_boy_Attack04,
        et_boy_Attack05,
        et_boy_Attack06,
        et_boy_Death,
        et_boy_Hurt,
        et_boy_Kick,
        et_boy_Roll,
        et_boy_Run,
        et_boy_Situp,
        et_boy_Skill01_01,
        et_boy_Skill01_02,
        et_boy_Skill01_03,
        et_boy_Skill03_01,
        et_boy_Skill03_02,
        et_boy_Skill04_01,
        et_boy_Skill04_02,
        et_boy_Skill05_01,
        et_boy_Skill05_02,
        et_boy_Slide,
        et_boy_Stand,
        et_boy_Stand2,
        et_boy_Stand3,
        et_boy_Walk,
        et_boy_Walk2,
        et_female_Attack01,
        et_female_Attack02,
        et_female_Attack03,
        et_female_Attack04,
        et_female_Attack05,
        et_female_Attack06,
        et_female_Death,
        et_female_Hurt,
        et_female_Kick,
        et_female_Roll,
        et_female_Run,
        et_female_Situp,
        et_female_Skill01_01,
        et_female_Skill01_02,
        et_female_Skill01_03,
        et_female_Skill02_01,
        et_female_Skill02_02,
        et_female_Skill03_01,
        et_female_Skill03_02,
        et_female_Skill04_01,
        et_female_Skill04_02,
        et_female_Slide,
        et_female_Stand,
        et_female_Stand2,
        et_female_Stand3,
        et_female_Walk,
        et_female_Walk2,
        et_Boss001_Attack01,
        et_Boss001_Attack02,
        et_Boss001_Climbout,
        et_Boss001_Death,
        et_Boss001_Hurt01,
        et_Boss001_Hurt02,
        et_Boss001_Run,
        et_Boss001_Skill01,
        et_Boss001_Stand,
        et_Boss001_Standup,
        et_Boss001_Walk,
        et_Boss002_Attack01,
        et_Boss002_Attack02,
        et_Boss002_Climbout,
        et_Boss002_Death,
        et_Boss002_Hurt01,
        et_Boss002_Hurt02,
        et_Boss002_Run,
        et_Boss002_Skill01,
        et_Boss002_Stand,
        et_Boss002_Standup,
        et_Boss002_Walk,
        et_Boss003_Attack01,
        et_Boss003_Attack02,
        et_Boss003_Climbout,
        et_Boss003_Death,
        et_Boss003_Hurt01,
        et_Boss003_Hurt02,
        et_Boss003_Run,
        et_Boss003_Skill01,
        et_Boss003_Stand,
        et_Boss003_Standup,
        et_Boss003_Walk,
        et_Boss004_Attack01,
        et_Boss004_Attack02,
        et_Boss004_Climbout,
        et_Boss004_Death,
        et_Boss004_Hurt01,
        et_Boss004_Hurt02,
        et_Boss004_Run,
        et_Boss004_Skill01,
        et_Boss004_Stand,
        et_Boss004_Standup,
        et_Boss004_Walk,
        et_Boss005_Attack01,
        et_Boss005_Attack02,
        et_Boss005_Climbout,
        et_Boss005_Death,
        et_Boss005_Hurt01,
        et_Boss005_Hurt02,
        et_Boss005_Run,
        et_Boss005_Skill01,
        et_Boss005_Stand,
        et_Boss005_Standup,
        et_Boss005_Walk,
        et_Boss006_Attack01,
        et_Boss006_Attack02,
        et_Boss006_Climbout,
        et_Boss006_Death,
        et_Boss006_Hurt01,
        et_Boss006_Hurt02,
        et_Boss006_Run,
        et_Boss006_Skill01,
        et_Boss006_Stand,
        et_Boss006_Standup,
        et_Boss006_Walk,
        et_Boss011_Attack01,
        et_Boss011_Attack02,
        et_Boss011_Climbout,
        et_Boss011_Death,
        et_Boss011_Hurt01,
        et_Boss011_Hurt02,
        et_Boss011_Run,
        et_Boss011_Skill01,
        et_Boss011_Stand,
        et_Boss011_Standup,
        et_Boss011_Walk,
        et_Boss013_Attack01,
        et_Boss013_Attack02,
        et_Boss013_Climbout,
        et_Boss013_Death,
        et_Boss013_Hurt01,
        et_Boss013_Hurt02,
        et_Boss013_Run,
        et_Boss013_Skill01,
        et_Boss013_Stand,
        et_Boss013_Standup,
        et_Boss013_Walk,
        et_Boss014_Attack01,
        et_Boss014_Attack02,
        et_Boss014_Climbout,
        et_Boss014_Death,
        et_Boss014_Hurt01,
        et_Boss014_Hurt02,
        et_Boss014_Run,
        et_Boss014_Skill01,
        et_Boss014_Stand,
        et_Boss014_Standup,
        et_Boss014_Walk,
        et_Boss015_Attack01,
        et_Boss015_Attack02,
        et_Boss015_Climbout,
        et_Boss015_Death,
        et_Boss015_Hurt01,
        et_Boss015_Hurt02,
        et_Boss015_Run,
        et_Boss015_Skill01,
        et_Boss015_Stand,
        et_Boss015_Standup,
        et_Boss015_Walk,
        et_Boss016_Attack01,
        et_Boss016_Attack02,
        et_Boss016_Climbout,
        et_Boss016_Death,
        et_Boss016_Hurt01,
        et_Boss016_Hurt02,
        et_Boss016_Run,
        et_Boss016_Skill01,
        et_Boss016_Stand,
        et_Boss016_Standup,
        et_Boss016_Walk,
        et_Boss017_Attack01,
        et_Boss017_Attack02,
        et_Boss017_Climbout,
        et_Boss017_Death,
        et_Boss017_Hurt01,
        et_Boss017_Hurt02,
        et_Boss017_Run,
        et_Boss017_Skill01,
        et_Boss017_Stand,
        et_Boss017_Standup,
        et_Boss017_Walk,
        et_monster001_Attack01,
        et_monster001_Attack02,
        et_monster001_Climbout,
        et_monster001_Death,
        et_monster001_float,
        et_monster001_Hurt01,
        et_monster001_Hurt02,
        et_monster001_kick,
        et_monster001_off,
        et_monster001_Run,
        et_monster001_Stand,
        et_monster001_Standup,
        et_monster001_Walk,
        et_monster002_Attack01,
        et_monster002_Attack02,
        et_monster002_Climbout,
        et_monster002_Death,
        et_monster002_float,
        et_monster002_Hurt01,
        et_monster002_Hurt02,
        et_monster002_kick,
        et_monster002_off,
        et_monster002_Run,
        et_monster002_Stand,
        et_monster002_Standup,
        et_monster002_Walk,
        et_monster003_Attack01,
        et_monster003_Attack02,
        et_monster003_Climbout,
        et_monster003_Death,
        et_monster003_float,
        et_monster003_Hurt01,
        et_monster003_Hurt02,
        et_monster003_kick,
        et_monster003_off,
        et_monster003_Run,
        et_monster003_Stand,
        et_monster003_Standup,
        et_monster003_Walk,
        et_monster004_Attack01,
        et_monster004_Attack02,
        et_monster004_Climbout,
        et_monster004_Death,
        et_monster004_float,
        et_monster004_Hurt01,
        et_monster004_Hurt02,
        et_monster004_kick,
        et_monster004_off,
        et_monster004_Run,
        et_monster004_Stand,
        et_monster004_Standup,
        et_monster004_Walk,
        et_monster005_Attack01,
        et_monster005_Attack02,
        et_monster005_Climbout,
        et_monster005_Death,
        et_monster005_float,
        et_monster005_Hurt01,
        et_monster005_Hurt02,
        et_monster005_kick,
        et_monster005_off,
        et_monster005_Run,
        et_monster005_Stand,
        et_monster005_Standup,
        et_monster005_Walk,
        et_monster006_Attack01,
        et_monster006_Attack02,
        et_monster006_Climbout,
        et_monster006_Death,
        et_monster006_float,
        et_monster006_Hurt01,
        et_monster006_Hurt02,
        et_monster006_kick,
        et_monster006_off,
        et_monster006_Run,
        et_monster006_Stand,
        et_monster006_Standup,
        et_monster006_Walk,
        et_monster007_Attack01,
        et_monster007_Attack02,
        et_monster007_Climbout,
        et_monster007_Death,
        et_monster007_float,
        et_monster007_Hurt01,
        et_monster007_Hurt02,
        et_monster007_kick,
        et_monster007_off,
        et_monster007_Run,
        et_monster007_Stand,
        et_monster007_Standup,
        et_monster007_Walk,
        et_monster008_Attack01,
        et_monster008_Attack02,
        et_monster008_Climbout,
        et_monster008_Death,
        et_monster008_float,
        et_monster008_Hurt01,
        et_monster008_Hurt02,
        et_monster008_kick,
        et_monster008_off,
        et_monster008_Run,
        et_monster008_Stand,
        et_monster008_Standup,
        et_monster008_Walk,
        et_monster009_Attack01,
        et_monster009_Attack02,
        et_monster009_Climbout,
        et_monster009_Death,
        et_monster009_float,
        et_monster009_Hurt01,
        et_monster009_Hurt02,
        et_monster009_kick,
        et_monster009_off,
        et_monster009_Run,
        et_monster009_Stand,
        et_monster009_Standup,
        et_monster009_Walk,
        et_monster010_Attack01,
        et_monster010_Attack02,
        et_monster010_Climbout,
        et_monster010_Death,
        et_monster010_float,
        et_monster010_Hurt01,
        et_monster010_Hurt02,
        et_monster010_kick,
        et_monster010_off,
        et_monster010_Run,
        et_monster010_Stand,
        et_monster010_Standup,
        et_monster010_Walk,
        et_Explosion,
        et_Death,
        /// <summary>
        /// Its value equals the number of members before it.
        /// </summary>
        et_Num,
    };
    /// <summary>
    /// Each lookup method and AutoPlay call this first, so Init runs on whichever call comes first.
    /// </summary>
    void IsInit()
    {
        if (!m_init)
        {
            Init();
            m_init = true;
        }
    }
    void start()
    {
        IsInit();
    }
    /// <summary>
    /// Builds the state every later call depends on: the parent cache, the duplicate-type table in
    /// auto mode, and one prepared copy of each effect prefab as a child of this object.
    /// </summary>
    void Init()
    {
        m_EffectsTable = new Hashtable();

        // The parent must be known before the lookup paths below are built.
        GetEffectParent();

        for (int egIndex = 0; egIndex < m_EffectGroup.Length; ++egIndex)
        {
            EffectGroup eg = m_EffectGroup[egIndex];

            if (m_AutoPlay)
            {
                // A repeated type is warned about and left out of the table, but its prefabs are
                // still copied; PlayEffect by type only ever reaches the first group with that
                // type.
                if (m_EffectsTable.ContainsValue(eg.m_EffectType))
                {
                    Debug.LogWarning("Effect: " + eg.m_EffectType + " already exist !");
                }
                else
                {
                    m_EffectsTable.Add(egIndex, eg.m_EffectType);
                }
            }

            // A group with no effect list only triggers a warning; in auto mode its type has
            // already been recorded above.
            if (eg.m_Effects != null)
            {
                for (int effectsIndex = 0; effectsIndex < eg.m_Effects.Length; ++effectsIndex)
                {
                    Effect effects = eg.m_Effects[effectsIndex];
                    if (effects.m_EffectObject != null)
                    {
                        GameObject go = null;
                        if (m_ParentObject != null)
                        {
                            // GameObject.Find with slashes matches a hierarchy path and returns
                            // only active objects, so an existing copy that is inactive is not
                            // seen here.
                            go = GameObject.Find(m_ParentObject.name + "/" + this.gameObject.name + "/" + effects.m_EffectObject.name);
                        }
                        else //No parent gameObject
                        {
                            // Without a parent, the path starts at this object's own name.
                            go = GameObject.Find(this.gameObject.name + "/" + effects.m_EffectObject.name);
                        }

                        if (go == null)
                        {
                            // The copy gets the prefab's name, without the (Clone) suffix
                            // Instantiate adds, so the same path lookups find it later.
                            go = (GameObject)Instantiate(effects.m_EffectObject);
                            go.name = effects.m_EffectObject.name;
                            go.transform.parent = this.gameObject.transform;
                            go.layer = this.gameObject.layer;

                            // The layer is applied to this object and all its active descendants,
                            // including earlier copies, not only to the new one.
                            Transform[] ts = this.gameObject.GetComponentsInChildren<Transform>();
                            foreach (var t in ts)
                            {
                                t.gameObject.layer = this.gameObject.layer;
                            }

                            // Local position is zeroed and world rotation matched, so the copy
                            // sits at this object's pivot and faces the same way.
                            go.transform.localPosition = Vector3.zero;
                            go.transform.rotation = this.gameObject.transform.rotation;
                            // For an active object, AddComponent runs the controller's Awake at
                            // once, so it gathers the copy's parts. Because playOnStart defaults
                            // to false, its Start then hides them until they are played.
                            go.AddComponent(typeof(EffectController));
                        }
                    }
                }
            }
            else
            {
                Debug.LogWarning("Effect: " + eg.m_EffectType + " has no effects !");
            }
        }

        if (m_AutoPlay)
        {
            // The first group plays after m_WaitForSeconds through StartPlay.
            StartCoroutine(StartPlay());
        }
    }

    void Update()
    {
        if (m_AutoPlay)
        {
            AutoPlay();
        }
    }

    public void GetEffectParent()
    {
        // With no parent, the field keeps any earlier value, and a warning is logged only when
        // none was ever set.
        if (this.gameObject.transform.parent != null)
        {
            m_ParentObject = this.gameObject.transform.parent.gameObject;
        }
        else if (m_ParentObject == null)
        {
            Debug.LogWarning("Can not find parent game object!");
        }
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    /// <param name="type">effect type.播放特效类型</param>
    public void PlayEffect(EffectType type)
    {
        bool isExist = false;
        IsInit();
        if (m_EffectGroup != null)
        {
            // Only the first group with this type is used; the break below ends the search.
            for (int i = 0; i < m_EffectGroup.Length; i++)
            {
                if (m_EffectGroup[i].m_EffectType == type)
                {
                    isExist = true;
                    EffectGroup eg = m_EffectGroup[i];
                    if (eg.m_Effects != null)
                    {
                        for (int j = 0; j < eg.m_Effects.Length; j++)
                        {
                            Effect effects = eg.m_Effects[j];
                            if (effects.m_EffectObject == null)
                            {
                                continue;
                            }
                            GameObject go = null;

                            // The path must match the one Init used, for example Root/Hero/Fire
                            // for prefab Fire under Hero under Root. If an object or prefab has
                            // been renamed, the lookup returns null and that effect is skipped.
                            if (m_ParentObject != null)
                            {
                                go = GameObject.Find(m_ParentObject.name + "/" + this.gameObject.name + "/" + effects.m_EffectObject.name);
                            }
                            else
                            {
                                go = GameObject.Find(this.gameObject.name + "/" + effects.m_EffectObject.name);
                            }

                            // A missing child is skipped without a warning, and a child found
                            // without an EffectController is not played.
                            if (go)
                            {
                                EffectController eff = go.GetComponent<EffectController>();
                                if (eff)
                                {
                                    // These children play in place, so calling again restarts the
                                    // same objects instead of adding new ones.
                                    eff.Play(effects.m_Delay, effects.m_Last);
                                }
                            }
                        }
                    }
                    break;
                }
            }
        }

        // Logged only when no group has the type, not when its children are missing.
        if (!isExist)
        {
            Debug.LogWarning("Effect does not exist! " + type);
        }
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    /// <param name="type">effect type.播放特效类型</param>
    public void PlayEffect(EffectType type, Vector3 pos, bool isDestroyWhenEnding)
    {
        bool isExist = false;
        IsInit();
        if (m_EffectGroup != null)
        {
            for (int i = 0; i < m_EffectGroup.Length; i++)
            {
                if (m_EffectGroup[i].m_EffectType == type)
                {
                    isExist = true;
                    EffectGroup eg = m_EffectGroup[i];
                    for (int j = 0; j < eg.m_Effects.Length; j++)
                    {
                        Effect effects = eg.m_Effects[j];
                        if (effects.m_EffectObject == null)
                        {
                            continue;
                        }
                        GameObject go = null;

                        if (m_ParentObject != null)
                        {
                            go = GameObject.Find(m_ParentObject.name + "/" + this.gameObject.name + "/" + effects.m_EffectObject.name);
                        }
                        else
                        {
                            go = GameObject.Find(this.gameObject.name + "/" + effects.m_EffectObject.name);
                        }

                        if (go)
                        {
                            // The prepared child is copied so the child itself stays untouched for
                            // later calls. The copy has no parent and is named after the enum
                            // member, for example et_Explosion.
                            GameObject go_effect = (GameObject)Instantiate(go);
                            go_effect.name = string.Empty + type;
                            go_effect.transform.position = pos;
                            if (go_effect != null)
                            {
                                EffectController eff = go_effect.GetComponent<EffectController>();
                                if (eff != null)
                                {
                                    // DestroyWhenEnding is set before Play, and the copy's
                                    // CheckDestroy waits the delay plus 0.1 seconds. An effect
                                    // with m_Delay 0.3 is therefore first checked at 0.4 seconds,
                                    // after its particles have started.
                                    eff.DestroyWhenEnding = isDestroyWhenEnding;
                                    eff.Play(effects.m_Delay, effects.m_Last);
                                }
                            }
                        }
                    }
                    break;
                }
            }
        }

        if (!isExist)
        {
            Debug.LogWarning("Effect does not exist! " + type);
        }
    }

    /// <summary>
    /// Plays copies placed at tf's position and rotation; with isFollow they become children of tf
    /// and move with it.
    /// </summary>
    public void PlayEffect(EffectType type, Transform tf, bool isDestroyWhenEnding, bool isFollow)
    {
        bool isExist = false;
        IsInit();
        if (m_EffectGroup != null)
        {
            for (int i = 0; i < m_EffectGroup.Length; i++)
            {
                if (m_EffectGroup[i].m_EffectType == type)
                {
                    isExist = true;
                    EffectGroup eg = m_EffectGroup[i];
                    for (int j = 0; j < eg.m_Effects.Length; j++)
                    {
                        Effect effects = eg.m_Effects[j];
                        if (effects.m_EffectObject == null)
                        {
                            continue;
                        }
                        GameObject go = null;

                        if (m_ParentObject != null)
                        {
                            go = GameObject.Find(m_ParentObject.name + "/" + this.gameObject.name + "/" + effects.m_EffectObject.name);
                        }
                        else
                        {
                            go = GameObject.Find(this.gameObject.name + "/" + effects.m_EffectObject.name);
                        }

                        if (go)
                        {
                            GameObject go_effect = (GameObject)Instantiate(go);
                            go_effect.name = string.Empty + type;
                            // World position and rotation are copied before parenting. Assigning
                            // transform.parent keeps the world pose, so a following copy starts
                            // exactly at tf and then moves with it.
                            go_effect.transform.position = tf.position;
                            go_effect.transform.rotation = tf.rotation;
                            if (isFollow)
                            {
                                go_effect.transform.parent = tf;
                            }
                            if (go_effect != null)
                            {
                                EffectController eff = go_effect.GetComponent<EffectController>();
                                if (eff != null)
                                {
                                    eff.DestroyWhenEnding = isDestroyWhenEnding;
                                    eff.Play(effects.m_Delay, effects.m_Last);
                                }
                            }
                        }
                    }
                    break;
                }
            }
        }

        if (!isExist)
        {
            Debug.LogWarning("Effect does not exist! " + type);
        }
    }

    /// <summary>
    /// Same as the transform overload, except that it also sets each copy's deleteParent so the
    /// copy stops following after that many seconds.
    /// </summary>
    public void PlayEffect(EffectType type, Transform tf, bool isDestroyWhenEnding, bool isFollow,float deleteParent)
    {
        bool isExist = false;
        IsInit();
        if (m_EffectGroup != null)
        {
            for (int i = 0; i < m_EffectGroup.Length; i++)
            {
                if (m_EffectGroup[i].m_EffectType == type)
                {
                    isExist = true;
                    EffectGroup eg = m_EffectGroup[i];
                    for (int j = 0; j < eg.m_Effects.Length; j++)
                    {
                        Effect effects = eg.m_Effects[j];
                        if (effects.m_EffectObject == null)
                        {
                            continue;
                        }
                        GameObject go = null;

                        if (m_ParentObject != null)
                        {
                            go = GameObject.Find(m_ParentObject.name + "/" + this.gameObject.name + "/" + effects.m_EffectObject.name);
                        }
                        else
                        {
                            go = GameObject.Find(this.gameObject.name + "/" + effects.m_EffectObject.name);
                        }

                        if (go)
                        {
                            GameObject go_effect = (GameObject)Instantiate(go);
                            go_effect.name = string.Empty + type;
                            go_effect.transform.position = tf.position;
                            go_effect.transform.rotation = tf.rotation;
                            if (isFollow)
                            {
                                go_effect.transform.parent = tf;
                            }
                            if (go_effect != null)
                            {
                                EffectController eff = go_effect.GetComponent<EffectController>();
                                if (eff != null)
                                {
                                    eff.DestroyWhenEnding = isDestroyWhenEnding;
                                    eff.Play(effects.m_Delay, effects.m_Last);
                                    // Set after Play; the copy's Update later detaches it, so 1.5
                                    // makes a following effect track tf for about 1.5 seconds and
                                    // then stay where it is.
                                    eff.deleteParent = deleteParent;
                                }
                            }
                        }
                    }
                    break;
                }
            }
        }

        if (!isExist)
        {
            Debug.LogWarning("Effect does not exist! " + type);
        }
    }

    /// <summary>
    /// Plays a single effect of the group, chosen by its position in m_Effects.
    /// </summary>
    public void PlayEffect(EffectType type, Transform tf, bool isDestroyWhenEnding,bool isFollow,int index)
    {
        bool isExist = false;
        IsInit();
        if (m_EffectGroup != null)
        {
            for (int i = 0; i < m_EffectGroup.Length; i++)
            {
                if (m_EffectGroup[i].m_EffectType == type)
                {
                    isExist = true;
                    EffectGroup eg = m_EffectGroup[i];
                    // An index outside the group logs a warning and ends the search without trying
                    // other groups; isExist is already true, so the type warning is not logged.
                    if (index < 0 || index >= eg.m_Effects.Length)
                    {
                        Debug.LogWarning("Effect does not exist! " + index);
                        break;
                    }
                    Effect effects = eg.m_Effects[index];
                    // A null prefab at that index ends the call without a warning.
                    if (effects.m_EffectObject == null)
                    {
                        break;
                    }

                    {
                        
                        GameObject go = null;
                        if (m_ParentObject != null)
                        {
                            go = GameObject.Find(m_ParentObject.name + "/" + this.gameObject.name + "/" + effects.m_EffectObject.name);
                        }
                        else
                        {
                            go = GameObject.Find(this.gameObject.name + "/" + effects.m_EffectObject.name);
                        }

                        if (go)
                        {
                            GameObject go_effect = (GameObject)Instantiate(go);
                            go_effect.name = string.Empty + type;
                            go_effect.transform.position = tf.position;
                            go_effect.transform.rotation = tf.rotation;
                            if (isFollow)
                            {
                                go_effect.transform.parent = tf;
                            }
                            if (go_effect != null)
                            {
                                EffectController eff = go_effect.GetComponent<EffectController>();
                                if (eff != null)
                                {
                                    eff.DestroyWhenEnding = isDestroyWhenEnding;
                                    eff.Play(effects.m_Delay, effects.m_Last);
                                }
                            }
                        }
                    }
                    break;
                }
            }
        }

        if (!isExist)
        {
            Debug.LogWarning("Effect does not exist! " + type);
        }
    }

    IEnumerator StartPlay()
    {
        // If m_AutoPlay was cleared during the wait, nothing starts.
        yield return new WaitForSeconds(m_WaitForSeconds);
        if (m_AutoPlay)
        {
            PlayEffect();
        }
    }

	/// <summary>
	/// Scratch fields shared by AutoPlay and PlayEffect(): the parent's Animation and the group
	/// currently being handled.
	/// </summary>
	Animation animationTmp = null;
	EffectGroup egTmp = null;
    void AutoPlay()
    {
        IsInit();
		m_TimeElipse += Time.deltaTime;
		// Nothing happens until 1.1 seconds of AutoPlay frames have passed, which leaves StartPlay
		// to play the first group at 1 second.
		if (m_TimeElipse < m_WaitForSeconds + 0.1f)
		{
			return;
		}
		
		if (m_CurrentAniamtionEffectIndex >= m_EffectGroup.Length)
		{
			return;
		}
		
		// The parent must carry an Animation component; the group's clip is played and polled on
		// it by name.
		animationTmp = this.gameObject.transform.parent.gameObject.animation;
		egTmp = m_EffectGroup[m_CurrentAniamtionEffectIndex];

		// The sequence moves on only after the current group's clip has stopped on the parent; a
		// group with no clip holds the sequence at that group.
		if (egTmp.m_Animation != null && !animationTmp.IsPlaying(egTmp.m_Animation.name))
		{
			if (m_Indexs != null && m_Indexs.Length > 0)
			{
				// Example with m_Indexs {3, 5} and m_Loop set: group 0 plays first, then the
				// position becomes 1 and group 5 plays, then it wraps to 0 for group 3, then group
				// 5 plays again.
				++m_SpecialEffectIndex;
				if (m_Loop)
				{
					m_SpecialEffectIndex = m_SpecialEffectIndex % m_Indexs.Length;
				}
				// Without looping the position runs past the end. The current group index is then
				// moved past the last group, so nothing more is played.
				if (m_SpecialEffectIndex < m_Indexs.Length)
				{
					m_CurrentAniamtionEffectIndex = m_Indexs[m_SpecialEffectIndex];
				}
				else
				{
					m_CurrentAniamtionEffectIndex = m_EffectGroup.Length;
				}
			}
			else
			{
				// With 4 groups and m_Loop set the order is 0, 1, 2, 3, 0 and so on; without
				// m_Loop the index reaches 4, and the length check above ends auto play.
				++m_CurrentAniamtionEffectIndex;
				if (m_Loop)
				{
					m_CurrentAniamtionEffectIndex = m_CurrentAniamtionEffectIndex % m_EffectGroup.Length;
				}
			}
			
			// An index taken from m_Indexs that is at or past the group count plays nothing, and
			// the length check at the top then stops the sequence.
			if (m_CurrentAniamtionEffectIndex < m_EffectGroup.Length)
			{
				PlayEffect();
			}
		}
		
    }

    void PlayEffect()
    {
        IsInit();
        if (m_CurrentAniamtionEffectIndex < m_EffectGroup.Length)
        {
            animationTmp = this.gameObject.transform.parent.gameObject.animation;
            egTmp = m_EffectGroup[m_CurrentAniamtionEffectIndex];
            if (egTmp.m_Animation != null)
            {
                // The parent's clip and the group's effects start together. The effects are looked
                // up by type, so when a type repeats, the first group with that type supplies
                // them.
                animationTmp.Play(egTmp.m_Animation.name);
                PlayEffect(egTmp.m_EffectType);
            }
        }
    }

    void OnGUI()
    {
    }

    /// <summary>
    /// Prepares copies in the same way as the transform overload of PlayEffect but leaves starting
    /// them to the caller.
    /// </summary>
    public EffectController getEffect(EffectType type, Transform tf, bool isDestroyWhenEnding, bool isFollow)
    {
        EffectController eff = null;
        bool isExist = false;
        IsInit();
        if (m_EffectGroup != null)
        {
            for (int i = 0; i < m_EffectGroup.Length; i++)
            {
                if (m_EffectGroup[i].m_EffectType == type)
                {
                    isExist = true;
                    EffectGroup eg = m_EffectGroup[i];
                    // Every effect in the group is copied, but only the controller of the last
                    // copy is returned; the earlier copies exist, but the caller gets no handle to
                    // them.
                    for (int j = 0; j < eg.m_Effects.Length; j++)
                    {
                        Effect effects = eg.m_Effects[j];
                        if (effects.m_EffectObject == null)
                        {
                            continue;
                        }
                        GameObject go = null;

                        if (m_ParentObject != null)
                        {
                            go = GameObject.Find(m_ParentObject.name + "/" + this.gameObject.name + "/" + effects.m_EffectObject.name);
                        }
                        else
                        {
                            go = GameObject.Find(this.gameObject.name + "/" + effects.m_EffectObject.name);
                        }

                        if (go)
                        {
                            GameObject go_effect = (GameObject)Instantiate(go);
                            go_effect.name = string.Empty + type;
                            go_effect.transform.position = tf.position;
                            go_effect.transform.rotation = tf.rotation;
                            if (isFollow)
                            {
                                go_effect.transform.parent = tf;
                            }
                            if (go_effect != null)
                            {
                                eff = go_effect.GetComponent<EffectController>();
                                if (eff != null)
                                {
                                    eff.DestroyWhenEnding = isDestroyWhenEnding;
                                    // delay and last are stored but nothing is played. Calling
                                    // Play() later resets delay to 0, while Play(float, float)
                                    // uses the values it is given.
                                    eff.delay = effects.m_Delay;
                                    eff.last = effects.m_Last;
                                }
                            }
                        }
                    }
                    break;
                }
            }
        }

        if (!isExist)
        {
            Debug.LogWarning("Effect does not exist! " + type);
        }
        // Null when no group has the type or when the last copy made has no EffectController.
        return eff;
    }

    /// <summary>
    /// Stops the in-place children of the matching groups through EffectController.StopEffect.
    /// </summary>
    public void StopEffectByType(EffectType type)
    {
        EffectController eff = null;
        bool isExist = false;
        IsInit();
        if (m_EffectGroup != null)
        {
            // Unlike the play methods, this does not stop at the first match, so every group with
            // the type is stopped.
            for (int i = 0; i < m_EffectGroup.Length; i++)
            {
                if (m_EffectGroup[i].m_EffectType == type)
                {
                    isExist = true;
                    EffectGroup eg = m_EffectGroup[i];
                    for (int j = 0; j < eg.m_Effects.Length; j++)
                    {
                        Effect effects = eg.m_Effects[j];
                        if (effects.m_EffectObject == null)
                        {
                            continue;
                        }
                        GameObject go = null;

                        if (m_ParentObject != null)
                        {
                            go = GameObject.Find(m_ParentObject.name + "/" + this.gameObject.name + "/" + effects.m_EffectObject.name);
                        }
                        else
                        {
                            go = GameObject.Find(this.gameObject.name + "/" + effects.m_EffectObject.name);
                        }

                        // Only the prepared children under this object are reached; copies made by
                        // the other methods have other names and locations and keep running.
                        if (go != null)
                        {
                            eff = go.GetComponent<EffectController>();
                            eff.StopEffect();
                        }
                    }
                }
            }
        }
        if (!isExist)
        {
            Debug.LogWarning("Effect does not exist! " + type);
        }

    }

    /// <summary>
    /// String-keyed version of getEffect for callers that hold the type's name rather than the enum
    /// value.
    /// </summary>
    public EffectController getEffect(string type, Transform tf, bool isDestroyWhenEnding, bool isFollow)
    {
        EffectController eff = null;
        bool isExist = false;
        IsInit();
        if (m_EffectGroup != null)
        {
            for (int i = 0; i < m_EffectGroup.Length; i++)
            {
                // The enum member's name must match exactly, for example "et_Explosion"; any
                // difference in case or spelling finds nothing.
                if (m_EffectGroup[i].m_EffectType + string.Empty == type)
                {
                    isExist = true;
                    EffectGroup eg = m_EffectGroup[i];
                    for (int j = 0; j < eg.m_Effects.Length; j++)
                    {
                        Effect effects = eg.m_Effects[j];
                        if (effects.m_EffectObject == null)
                        {
                            continue;
                        }
                        GameObject go = null;

                        if (m_ParentObject != null)
                        {
                            go = GameObject.Find(m_ParentObject.name + "/" + this.gameObject.name + "/" + effects.m_EffectObject.name);
                        }
                        else
                        {
                            go = GameObject.Find(this.gameObject.name + "/" + effects.m_EffectObject.name);
                        }

                        if (go)
                        {
                            GameObject go_effect = (GameObject)Instantiate(go);
                            // The copy takes the given string as its name.
                            go_effect.name = string.Empty + type;
                            go_effect.transform.position = tf.position;
                            go_effect.transform.rotation = tf.rotation;
                            if (isFollow)
                            {
                                go_effect.transform.parent = tf;
                            }
                            if (go_effect != null)
                            {
                                eff = go_effect.GetComponent<EffectController>();
                                if (eff != null)
                                {
                                    eff.DestroyWhenEnding = isDestroyWhenEnding;
                                    eff.delay = effects.m_Delay;
                                    eff.last = effects.m_Last;
                                }
                            }
                        }
                    }
                    break;
                }


            }
        }

        if (!isExist)
        {
            Debug.LogWarning("Effect does not exist! " + type);
        }
        return eff;
    }
    /// <summary>
    /// Same as the string getEffect, except that the copy is placed at a world point.
    /// </summary>
    public EffectController getEffectV(string type, Vector3 tf, bool isDestroyWhenEnding, bool isFollow)
    {
        EffectController eff = null;
        bool isExist = false;
        IsInit();
        if (m_EffectGroup != null)
        {
            for (int i = 0; i < m_EffectGroup.Length; i++)
            {
                if (m_EffectGroup[i].m_EffectType + string.Empty == type)
                {
                    isExist = true;
                    EffectGroup eg = m_EffectGroup[i];
                    for (int j = 0; j < eg.m_Effects.Length; j++)
                    {
                        Effect effects = eg.m_Effects[j];
                        if (effects.m_EffectObject == null)
                        {
                            continue;
                        }
                        GameObject go = null;

                        if (m_ParentObject != null)
                        {
                            go = GameObject.Find(m_ParentObject.name + "/" + this.gameObject.name + "/" + effects.m_EffectObject.name);
                        }
                        else
                        {
                            go = GameObject.Find(this.gameObject.name + "/" + effects.m_EffectObject.name);
                        }

                        if (go)
                        {
                            // Only the position is set; the copy keeps the rotation of the child
                            // it was copied from and gets no parent.
                            GameObject go_effect = (GameObject)Instantiate(go);
                            go_effect.name = string.Empty + type;
                            go_effect.transform.position = tf;
                            if (go_effect != null)
                            {
                                eff = go_effect.GetComponent<EffectController>();
                                if (eff != null)
                                {
                                    eff.DestroyWhenEnding = isDestroyWhenEnding;
                                    eff.delay = effects.m_Delay;
                                    eff.last = effects.m_Last;
                                }
                            }
                        }
                    }
                    break;
                }


            }
        }

        if (!isExist)
        {
            Debug.LogWarning("Effect does not exist! " + type);
        }
        return eff;
    }
}
