/*
 * Creates one effect prefab chosen by the EffectPrefab value and forwards effect requests to its
 * EffectManager. Init runs lazily from Start and from every public method. It finds the scene
 * object named EffectConfig, instantiates the model that config returns for the type, parents it
 * under m_goParent if set, and keeps its EffectManager. Until that succeeds, every public method
 * returns early, with null where it returns a value, and the next call tries Init again.
 */
using UnityEngine;

public class EffectMgr : MonoBehaviour {

    public GameObject m_goParent;
    //特效枚举对应名
    public enum EffectPrefab
    {
        EP_Male,
        EP_Female,
        EP_Boss001,
        EP_Boss002,
        EP_Boss003,
        EP_Boss004,
        EP_Boss005,
        EP_Boss006,
		EP_Boss011,
        EP_Boss013,
        EP_Boss014,
        EP_Boss015,
        EP_Boss016,
        EP_Boss017,
        EP_monster001,
        EP_monster002,
        EP_monster003,
        EP_monster004,
        EP_monster005,
        EP_monster006,
        EP_monster007,
        EP_monster008,
        EP_monster009,
        EP_monster010,
        /// <summary>
        /// EP_MAX closes the list and is also the default of m_effect; Init warns on it but still
        /// asks EffectConfig for a model.
        /// </summary>
        EP_MAX,
    }

	private EffectManager m_em;
	private GameObject m_ParentObject;

	/// <summary>
	/// Guards Init so that, after a success, the prefab is never instantiated again by this
	/// component.
	/// </summary>
	private bool m_Init = false;

    public EffectPrefab m_effect = EffectPrefab.EP_MAX;

    //特效prefab
    GameObject go_Prefab;

    public EffectConfig m_effectconfig;
    

	void Start () {
        Init(m_effect);
	}

	// Update is called once per frame
	void Update () {
	}

    void Init(EffectPrefab type)
    {
        if (m_Init)
            return;
        // An out-of-range type only logs a warning, and execution continues with the same type.
        if (type >= EffectPrefab.EP_MAX)
        {
            Debug.LogWarning("EffectPrefab type error!!!");
        }
        m_effect = type;


        // GameObject.Find runs on every call until Init succeeds, so a scene without EffectConfig
        // repeats this search each time an effect is requested.
        GameObject go_EffectConfig = GameObject.Find("EffectConfig");

        if (null == go_EffectConfig)
        {
            Debug.LogWarning("No EffectConfig Prefab");
            return;
        }
        m_effectconfig = go_EffectConfig.GetComponent<EffectConfig>();
        if(m_effectconfig.GetEffectArtsModel(type) == null)
        {
            return ;
        }

        go_Prefab = (GameObject)GameObject.Instantiate(m_effectconfig.GetEffectArtsModel(type));
        if (null == go_Prefab)
        {
            Debug.LogWarning(type + "is not exist!!!");
        }
        if (m_goParent != null)
            go_Prefab.transform.parent = m_goParent.transform;

        m_em = go_Prefab.GetComponent<EffectManager>();
        if (null == m_em)
        {
            Debug.LogWarning("EffectManager is not exist!!!");
            // The new instance is destroyed here, so a later retry instantiates a fresh copy
            // rather than reusing this one.
            Destroy(go_Prefab);
            return;
        }

        // m_Init is set only once m_em was found, so later calls can go straight to m_em.
        m_Init = true;

    }

    public void PlayEffect(EffectManager.EffectType type, Transform tf)
    {
        // The wrapper methods below differ only in the arguments they forward. For example, this
        // one passes false, true as the two flags, while ReleaseEffectWithDestroy passes true,
        // false.
        Init(m_effect);
        if (!m_Init)
            return;
        m_em.PlayEffect(type, tf, false, true);
    }

    public void ActiveEffect(EffectManager.EffectType type)
    {
        Init(m_effect);
        if (!m_Init)
            return;
        m_em.PlayEffect(type);
    }

    public void ReleaseEffectWithDestroy(EffectManager.EffectType type, Transform tf)
    {
        Init(m_effect);
        if (!m_Init)
            return;
        m_em.PlayEffect(type, tf, true, false);
    }

    public void ReleaseEffectWithDestroyAndFlowing(EffectManager.EffectType type, Transform tf)
    {
        Init(m_effect);
        if (!m_Init)
            return;
        m_em.PlayEffect(type, tf, true, true);
    }

    public void ReleaseEffectWithDestroyAndFlowing(EffectManager.EffectType type, Transform tf , float deleteParent)
    {
        Init(m_effect);
        if (!m_Init)
            return;
        m_em.PlayEffect(type, tf, true, true, deleteParent);
    }
    public void ReleaseEffectWithOutDestroy(EffectManager.EffectType type, Transform tf)
    {
        Init(m_effect);
        if (!m_Init)
            return;
        m_em.PlayEffect(type, tf, false, false);
    }

    /// <summary>
    /// Both getEffect overloads that take no follow argument pass true, false, the same flags as
    /// ReleaseEffectWithDestroy.
    /// </summary>
    public EffectController getEffect(EffectManager.EffectType type, Transform tf)
    {
        Init(m_effect);
        if (!m_Init)
            return null;
        return m_em.getEffect(type, tf, true, false);
    }

    public void StopEffectByType(EffectManager.EffectType type)
    {
        Init(m_effect);
        if (!m_Init)
            return;
        m_em.StopEffectByType(type);
    }

    public EffectController getEffect(string type, Transform tf)
    {
        Init(m_effect);
        if (!m_Init)
            return null;
        return m_em.getEffect(type, tf, true, false);
    }

    public EffectController getEffect(string type, Transform tf, bool follow)
    {
        Init(m_effect);
        if (!m_Init)
            return null;

        return m_em.getEffect(type, tf, true, follow);
    }

    public EffectController getEffectV(string type, Vector3 tf)
    {
        Init(m_effect);
        if (!m_Init)
            return null;
        return m_em.getEffectV(type, tf, true, false);
    }
}
