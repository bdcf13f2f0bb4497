/*
 * Owns the lifetime of a RegionEventMgr. EventInit unloads any existing manager before creating a
 * new one. AddEvent forwards to the current manager, so EventInit must run first.
 */
using UnityEngine;

public class RRegionEvent
{
    RegionEventMgr mRegionEventMgr;

    public RRegionEvent()
    {
    }

    public RegionEventMgr GetRegionEventMgr()
    {
        return mRegionEventMgr;
    }

    public void EventInit()
    {
        if (mRegionEventMgr != null)
        {
            EventUninit();
        }
        mRegionEventMgr = new RegionEventMgr();
    }

    public void EventUninit()
    {
        if (mRegionEventMgr != null)
        {
            mRegionEventMgr.Unload();
            mRegionEventMgr = null;
        }
    }

    public void AddEvent(REventParam e)
    {
        mRegionEventMgr.EventPush(e);
    }
}
