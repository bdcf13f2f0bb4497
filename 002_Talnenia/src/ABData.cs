using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// An asset handed out by AssetBundleUti: a GameObject instance of its own (named
/// "url resname") or a shared texture, sound, material or text. Dispose destroys the instance.
/// Live objects are counted (mRef) and listed by DumpAllABDataList.
/// </summary>
public class ABData
{
    /// <summary>Objects made and not disposed.</summary>
    public static int mRef = 0;
    private static readonly List<ABData> m_LiveList = new List<ABData>();

    public GameObject gameobject;
    public Texture2D texture2d;
    public AudioClip audioclip;
    public Material material;
    public TextAsset textasset;

    protected string m_Url;
    protected string m_ResName;
    private bool m_ParticleSystemEnabled = true;
    private bool m_Disposed = false;

    public ABData(string url, string resname)
    {
        m_Url = url;
        m_ResName = resname;
        lock (m_LiveList)
        {
            ++mRef;
            m_LiveList.Add(this);
        }
    }

    public string Url
    {
        get { return m_Url; }
    }

    public string ResName
    {
        get { return m_ResName; }
    }

    /// <summary>
    /// Whether the particle effects of the object play; the object's particles start enabled.
    /// </summary>
    public bool ParticleSystemEnabled
    {
        get { return m_ParticleSystemEnabled; }
    }

    /// <summary>
    /// Turns the object's particle effects on or off; on is kept only while
    /// AssetBundleUti.ShowParticleSys allows particles.
    /// </summary>
    public void EnableParticleSystem(bool enable)
    {
        m_ParticleSystemEnabled = enable && AssetBundleUti.ShowParticleSys;
    }

    /// <summary>
    /// Destroys the GameObject instance and drops the references; a second call does nothing.
    /// </summary>
    public virtual void Dispose()
    {
        if (m_Disposed)
        {
            return;
        }
        m_Disposed = true;
        if (gameobject != null)
        {
            Object.Destroy(gameobject);
        }
        gameobject = null;
        texture2d = null;
        audioclip = null;
        material = null;
        textasset = null;
        lock (m_LiveList)
        {
            --mRef;
            m_LiveList.Remove(this);
        }
    }

    /// <summary>
    /// One line per live object: url and resource name.
    /// </summary>
    public static string DumpAllABDataList()
    {
        StringBuilder sb = new StringBuilder();
        lock (m_LiveList)
        {
            foreach (ABData data in m_LiveList)
            {
                sb.Append(data.m_Url).Append(' ').Append(data.m_ResName).Append("\r\n");
            }
        }
        return sb.ToString();
    }
}
