using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// An object loaded by MFResources from Resources: a GameObject instance of its own or a text
/// asset. Dispose destroys the instance. Live objects are counted (mRef).
/// </summary>
public class ResData
{
    /// <summary>Objects made and not disposed.</summary>
    public static int mRef = 0;
    private static readonly List<ResData> m_LiveList = new List<ResData>();

    public GameObject gameobject;
    public TextAsset textasset;

    private string m_Path;
    private bool m_Disposed = false;

    public ResData(string path)
    {
        m_Path = path;
        lock (m_LiveList)
        {
            ++mRef;
            m_LiveList.Add(this);
        }
    }

    public string Path
    {
        get { return m_Path; }
    }

    /// <summary>
    /// Destroys the GameObject instance; a second call does nothing.
    /// </summary>
    public void Dispose()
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
        textasset = null;
        lock (m_LiveList)
        {
            --mRef;
            m_LiveList.Remove(this);
        }
    }

    /// <summary>
    /// One line per live object: its Resources path.
    /// </summary>
    public static string DumpAllResDataList()
    {
        StringBuilder sb = new StringBuilder();
        lock (m_LiveList)
        {
            foreach (ResData data in m_LiveList)
            {
                sb.Append(data.m_Path).Append("\r\n");
            }
        }
        return sb.ToString();
    }
}
