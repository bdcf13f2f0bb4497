/*
 * Creates effect cells for the region map. AddEffect builds an REffectCell bound to the map
 * manager, loads it with the given name, model, position and rotation, and returns it.
 */
using UnityEngine;
using AssetBundleEditor;

public class RRegionEffect
{
    RegionMapMgr mRegionMapMgr = null;

    public RRegionEffect(RegionMapMgr mgr)
    {
        mRegionMapMgr = mgr;
    }
    public void Destory()
    {
        mRegionMapMgr = null;
    }

    public REffectCell AddEffect(string name,string modelname, Vector3 pos ,Quaternion qua)
    {
        REffectCell ec = new REffectCell(mRegionMapMgr);
        ec.LoadFromData(name, modelname, pos, qua);
        return ec;
    }

    public void SpawnEffect(string name, bool bEndDestory)
    {
    }

    void EffectDown(UnityEngine.Object o)
    {
    }
}
