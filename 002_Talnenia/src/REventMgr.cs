/*
 * Queues region events and runs them one at a time. The constructor creates a GameObject with a
 * RegionEventHelp component and starts its HandleEvent coroutine, which pulls entries from the
 * queue through Get. EventPush appends to the queue. IsEventActive stays true while the helper
 * holds an event or anything is still queued. Unload destroys both the helper component and its
 * GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class RegionEventMgr
{
    RegionEventHelp mRegionEventHelp;
    GameObject go;
    List<REventParam> mEventList = new List<REventParam>();

    public RegionEventMgr()
    {
        go = new GameObject("RegionEventHelp");
        mRegionEventHelp = go.AddComponent<RegionEventHelp>();
        mRegionEventHelp.StartCoroutine(mRegionEventHelp.HandleEvent(this));
    }

    protected internal void Unload()
    {
        if (mRegionEventHelp != null)
        {
            UnityEngine.Object.Destroy(mRegionEventHelp);
            mRegionEventHelp = null;
        }
        if (go != null)
        {
            UnityEngine.Object.Destroy(go);
            go = null;
        }
    }

    public void EventPush(REventParam param)
    {
        mEventList.Add(param);
    }

    public bool IsEventActive()
    {
        if (mRegionEventHelp.mEvent != null)
        {
            return true;
        }
        if (mEventList.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true when the queue is empty, with both outputs set to null. It returns false after
    /// taking the front entry, so the result means "nothing taken", not "got one". Entries leave in
    /// push order; priority and mScene are not consulted here.
    /// </summary>
    internal bool Get(ref IRegionEvent e, ref REventData d)
    {
        e = null;
        d = null;
        if (mEventList.Count == 0)
        {
            return true;
        }
        e = mEventList[0].mEvent;
        d = mEventList[0].obj;
        mEventList.RemoveAt(0);
        return false;
    }
}

public class REventData
{
}

public class REventParam
{
    public ESCENE mScene;
    public IRegionEvent mEvent;
    public REventPriority priority;
    public REventData obj;
}
