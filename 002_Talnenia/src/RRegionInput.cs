/*
 * Holds the region input handler and a reusable blink marker effect. The constructor creates
 * RegionInput and asks the resource container for the blink asset. When the asset arrives,
 * BlinkDone keeps its UnitEffectMono with DestroyWhenEnding turned off so it can be replayed.
 * Blink then moves and plays it; before the load finishes, Blink does nothing.
 */
using UnityEngine;

public class RRegionInput
{
    RegionInput mInput;
    UnitEffectMono mBlink;
    RegionMapMgr mRegionMapMgr;

    public RRegionInput(RegionMapMgr mgr, RegionResContainer res)
    {
        mRegionMapMgr = mgr;
        mInput = new RegionInput(mgr);
        res.GetFSBlink(BlinkDone);
    }
    public void Unit()
    {
        if (mInput != null)
        {
            mInput = null;
        }
        if (mBlink != null)
        {
            GameObject.Destroy(mBlink.gameObject);
            mBlink = null;
        }
        mRegionMapMgr = null;
    }

    void BlinkDone(UnityEngine.Object obj)
    {
        if (obj == null) return;
        mBlink = (obj as GameObject).GetComponent<UnitEffectMono>();
        mBlink.DestroyWhenEnding = false;
    }

    public void Blink(Vector3 newpos)
    {
            if (mBlink != null)
            {
                mBlink.gameObject.transform.position = newpos;
                mBlink.Play();
            }
    }
    
    public RegionInput GetRegionInputHandler()
    {
        return mInput;
    }
}
