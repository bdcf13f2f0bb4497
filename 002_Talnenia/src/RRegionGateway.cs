/*
 * Tracks gateway NPC cells keyed by npc id and attaches a CellUIMono name label to each cell's
 * root. listUIValue is an array snapshot of the labels, rebuilt after every addition, so Update
 * can walk it each frame. On each walk it copies each cell's visibility and height onto its label.
 * Destory destroys every label and cell and releases the manager and form.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonUI.Editor.UI;


public class RRegionGateway
{
    RegionMapMgr mRegionMapMgr;
    MFUIMainCityForm mMFUIMainCityForm;
    RNpcCell mTmp;
    CellUIMono[] listUIValue = new CellUIMono[0];

    Dictionary<int, RNpcCell> list = new Dictionary<int, RNpcCell>();
    Dictionary<int, CellUIMono> listUI = new Dictionary<int, CellUIMono>();



    public RRegionGateway(RegionMapMgr mgr, MFUIMainCityForm form)
    {
        mRegionMapMgr = mgr;
        mMFUIMainCityForm = form;
    }

    public RNpcCell GetGateway(int id)
    {
        mTmp = null;
        if (list.TryGetValue(id, out mTmp))
        {
            return mTmp;
        }
        return null;
    }

    /// <summary>
    /// Adding an id that is already present returns the existing cell without loading it again or
    /// adding a second label.
    /// </summary>
    public RNpcCell AddGateway(NpcCsvCell info)
    {
        if (list.TryGetValue(info.npcId, out mTmp))
        {
            return mTmp;
        }
        RNpcCell gateway = new RNpcCell(mRegionMapMgr);
        gateway.LoadFromData(info);
        list.Add(info.npcId, gateway);
        AddUI(gateway);
        return gateway;
    }

    /// <summary>
    /// Walks up from the given object to its topmost ancestor and returns the gateway whose root is
    /// that ancestor. If nothing matches, it returns null.
    /// </summary>
    public RNpcCell GetGateway(GameObject obj)
    {
        foreach (var gw in list)
        {
            if (gw.Value.GetRoot() == GetTopParent(obj))
            {
                return gw.Value;
            }
        }
        return null;
    }

    public void Update()
    {
        for (int i = 0; i < listUIValue.Length; i++)
        {
            var ui = listUIValue[i];
            // Labels are looked up in list by their uniqueID, which AddUI sets from the gateway's
            // GetID.
            RNpcCell cell = list[ui.uniqueID];
            if (cell != null)
            {
                ui.Visible = cell.IsVisible();
                ui.Height = cell.GetHeight();
            }
        }
    }

    public void Destory()
    {
        listUIValue = null;
        foreach (var vUE in listUI.Values)
        {
            vUE.Destory();
        }
        listUI.Clear();

        foreach (var vRnpc in list.Values)
        {
            vRnpc.Destroy();
        }
        list.Clear();

        mRegionMapMgr = null;
        mMFUIMainCityForm = null;
    }

    GameObject GetTopParent(GameObject obj)
    {
        GameObject pa = obj;
        while (pa.transform.parent != null)
        {
            pa = pa.transform.parent.gameObject;
        }
        return pa;
    }


    void AddUI(RNpcCell gateway)
    {
        CellUIMono b = gateway.GetRoot().AddComponent<CellUIMono>();
        b.Create(mMFUIMainCityForm, (int)gateway.GetID());
        b.Birth();
        b.UpdateName(gateway.GetName(), TextConstant.COLOR_ORANGE, 24);
        listUI.Add((int)gateway.GetID(), b);
        UpdateUIValue();
    }

    /// <summary>
    /// Rebuilds the array at the current label count and copies the dictionary values into it.
    /// </summary>
    void UpdateUIValue()
    {
        this.listUIValue = null;
        this.listUIValue = new CellUIMono[listUI.Count];
        listUI.Values.CopyTo(listUIValue, 0);
    }
}
