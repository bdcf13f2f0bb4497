/*
 * Runs queued region events for RegionEventMgr inside a coroutine. While idle, it asks the manager
 * for the next event each frame. Once one is held, it calls Begin with its data, then polls IsDone
 * once per frame until the event finishes. After that it clears mEvent, the field IsEventActive
 * checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RegionEventHelp : MFMonoBehaviour
{
    RegionEventMgr mMgr;
    internal IRegionEvent mEvent = null;
    internal REventData mData = null;

    protected override void MFStart()
    {
        base.MFStart();
        mEvent = null;
        mData = null;
    }

    protected override void MFOnDestroy()
    {
        StopAllCoroutines();
        mEvent = null;
        mData = null;
        base.MFOnDestroy();
    }

    public IEnumerator HandleEvent(RegionEventMgr mgr)
    {
        mMgr = mgr;
        yield return 1;
        while (true)
        {
            yield return 1;
            if (mEvent != null)
            {
                mEvent.Begin(mData);
                yield return 1;
                while (true)
                {
                    if (mEvent.IsDone())
                    {
                        break;
                    }
                    yield return 1;
                }
                mEvent = null;
            }
            else
            {
                // The return value of Get is ignored; an empty queue shows up as mEvent staying
                // null. A newly taken event starts on the next loop pass, at least one frame
                // later.
                mMgr.Get(ref mEvent, ref mData);
            }
        }
    }
}
