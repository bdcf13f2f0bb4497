using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Base of the client's behaviours: the engine's messages (Awake, Start, OnEnable, OnDisable,
/// OnDestroy) are forwarded to the MF* virtuals that subclasses override. Live instances are
/// counted in mRef and listed by DumpMFMonoBehaviourList, to find leaks.
/// </summary>
public class MFMonoBehaviour : MonoBehaviour
{
    /// <summary>
    /// Instances that ran Awake and have not been destroyed yet.
    /// </summary>
    public static int mRef = 0;
    private static List<MFMonoBehaviour> mReferenceList = new List<MFMonoBehaviour>();

    private bool m_Counted = false;

    /// <summary>
    /// One line per live instance, newest first: the game object's name and the class.
    /// </summary>
    public static string DumpMFMonoBehaviourList()
    {
        StringBuilder text = new StringBuilder();
        lock (mReferenceList)
        {
            for (int i = mReferenceList.Count - 1; i >= 0; i--)
            {
                MFMonoBehaviour item = mReferenceList[i];
                text.Append(item.name);
                text.Append(" ");
                text.Append(item.GetType().Name);
                text.Append("\r\n");
            }
        }
        return text.ToString();
    }

    protected void Awake()
    {
        lock (mReferenceList)
        {
            ++mRef;
            mReferenceList.Add(this);
            m_Counted = true;
        }
        MFAwake();
    }

    protected void Start()
    {
        MFStart();
    }

    protected void OnEnable()
    {
        MFOnEnable();
    }

    protected void OnDisable()
    {
        MFOnDisable();
    }

    protected void OnDestroy()
    {
        MFOnDestroy();
        lock (mReferenceList)
        {
            if (m_Counted)
            {
                --mRef;
                mReferenceList.Remove(this);
                m_Counted = false;
            }
        }
    }

    /// <summary>Called from Awake, once, when the component is created.</summary>
    protected virtual void MFAwake()
    {
    }

    /// <summary>Called from Start, before the first Update.</summary>
    protected virtual void MFStart()
    {
    }

    /// <summary>Called each time the component becomes enabled and active.</summary>
    protected virtual void MFOnEnable()
    {
    }

    /// <summary>Called each time the component becomes disabled or inactive.</summary>
    protected virtual void MFOnDisable()
    {
    }

    /// <summary>Called from OnDestroy, before the instance leaves the live list.</summary>
    protected virtual void MFOnDestroy()
    {
    }
}
