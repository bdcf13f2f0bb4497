using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Audio sources of the client (the component on the __SoundUtility prefab): one 2D source per
/// name, kept on child objects of a holder that survives scene loads and can follow the player
/// (AttachTo). EnableSelfManageSoundEffect mutes or unmutes all of them.
/// </summary>
public class SoundUtility : MonoBehaviour
{
    private static GameObject m_Holder;
    private static readonly Dictionary<string, AudioSource> m_Sources = new Dictionary<string, AudioSource>();
    private static bool m_SoundEffectEnabled = true;

    /// <summary>
    /// Whether the sound effects play (false mutes every source).
    /// </summary>
    public static bool SoundEffectEnabled
    {
        get { return m_SoundEffectEnabled; }
    }

    protected void Awake()
    {
        if (m_Holder == null)
        {
            m_Holder = gameObject;
        }
    }

    protected void OnDestroy()
    {
        if (m_Holder == gameObject)
        {
            m_Holder = null;
            m_Sources.Clear();
        }
    }

    /// <summary>
    /// The 2D source of that name, made on first use on a child object of the holder.
    /// </summary>
    public static AudioSource Get2DAudioSource(string name)
    {
        AudioSource source;
        if (m_Sources.TryGetValue(name, out source) && source != null)
        {
            return source;
        }
        GameObject go = new GameObject("AudioSource " + name);
        go.transform.parent = Holder().transform;
        source = go.AddComponent<AudioSource>();
        source.mute = !m_SoundEffectEnabled;
        m_Sources[name] = source;
        return source;
    }

    /// <summary>
    /// Drops the sources whose objects were destroyed (after a scene load).
    /// </summary>
    public static void Reload()
    {
        List<string> gone = new List<string>();
        foreach (KeyValuePair<string, AudioSource> pair in m_Sources)
        {
            if (pair.Value == null)
            {
                gone.Add(pair.Key);
            }
        }
        foreach (string name in gone)
        {
            m_Sources.Remove(name);
        }
    }

    /// <summary>
    /// Coroutine: stops every source and takes its clip away, then waits a frame so the clips
    /// can be released.
    /// </summary>
    public static IEnumerator Clear()
    {
        foreach (AudioSource source in m_Sources.Values)
        {
            if (source != null)
            {
                source.Stop();
                source.clip = null;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Mutes (false) or unmutes (true) every source, now and for those made later.
    /// </summary>
    public static void EnableSelfManageSoundEffect(bool enable)
    {
        m_SoundEffectEnabled = enable;
        foreach (AudioSource source in m_Sources.Values)
        {
            if (source != null)
            {
                source.mute = !enable;
            }
        }
    }

    /// <summary>
    /// Makes the holder follow target (null: back to the scene root, kept across loads).
    /// </summary>
    public static void AttachTo(GameObject target)
    {
        GameObject holder = Holder();
        if (target == null)
        {
            holder.transform.parent = null;
            DontDestroyOnLoad(holder);
        }
        else
        {
            holder.transform.parent = target.transform;
        }
    }

    private static GameObject Holder()
    {
        if (m_Holder == null)
        {
            m_Holder = new GameObject("__SoundUtility");
            m_Holder.AddComponent<SoundUtility>();
            DontDestroyOnLoad(m_Holder);
        }
        return m_Holder;
    }
}
