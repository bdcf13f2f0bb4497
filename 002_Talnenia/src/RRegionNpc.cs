/*
 * Keeps the NPC cells shown in the 3D main city scene, keyed by NPC id, each with a CellUIMono
 * name plate attached to its root. AddNPC builds the cell, registers it and attaches its plate. A
 * snapshot array of plates is rebuilt on each add, so Update can walk it each frame and copy
 * visibility and height from the matching cell. Lookups by name and by clicked GameObject scan all
 * cells.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// 3D主界面NPC
/// </summary>
public class RRegionNpc
{
    private Dictionary<int, RNpcCell> list = new Dictionary<int, RNpcCell>();
    private RegionMapMgr mRegionMapMgr;
    private MFUIMainCityForm mMFUIMainCityForm;
    private Dictionary<int, CellUIMono> listUI = new Dictionary<int, CellUIMono>();
    private RNpcCell mTmp;

    public RRegionNpc(RegionMapMgr mgr, MFUIMainCityForm form)
    {
        mMFUIMainCityForm = form;
        mRegionMapMgr = mgr;
    }

    public RNpcCell AddNPC(NpcCsvCell info)
    {
        // A repeated NPC id is logged and refused with null, and the existing cell stays in place.
        if (list.ContainsKey(info.npcId))
        {
            Debuger.LogError("RRegionNpc.AddNPC " + info.npcId);
            return null;
        }
        RNpcCell npc = new RNpcCell(mRegionMapMgr);
        npc.LoadFromData(info);
        list.Add(info.npcId, npc);
        AddUI(npc);
        return npc;
    }

    public RNpcCell AddNPC(string name, string modelname, Vector3 pos,Quaternion qua)
    {
        RNpcCell npc = new RNpcCell(mRegionMapMgr);
        npc.LoadFromData(name, modelname, pos,qua);
        // Cells made from a name and model are stored under key 0.
        list.Add(0, npc);
        AddUI(npc);
        return npc;
    }

    public RNpcCell GetNpc(string name)
    {
        foreach (KeyValuePair<int, RNpcCell> pair in list)
        {
            RNpcCell tmp = pair.Value;
            if (tmp.GetName() == name)
                return tmp;
        }
        return null;
    }

    public RNpcCell GetNpc(int id)
    {
        mTmp = null;
        if (list.TryGetValue(id, out mTmp))
            return mTmp;
        return null;
    }

    public RNpcCell GetNpc(GameObject obj)
    {
        foreach (KeyValuePair<int, RNpcCell> pair in list)
        {
            RNpcCell tmp = pair.Value;
            // Compares against the topmost ancestor of the clicked object, so a hit on any child
            // of an NPC model resolves to that NPC.
            if (tmp.GetRoot() == GetTopParent(obj))
            {
                return tmp;
            }
        }
        return null;
    }

    private void AddUI(RNpcCell npc)
    {
        CellUIMono mono = npc.GetRoot().AddComponent<CellUIMono>();
        // The plate is keyed by the cell id cast to int, and Update finds the cell again through
        // the plate's uniqueID, so both must agree with the key used in list.
        mono.Create(mMFUIMainCityForm, (int)npc.GetID());
        mono.Birth();
        mono.UpdateName(npc.GetName(), TextConstant.COLOR_YELLOW, 24);
        mono.UpdateTitle(npc.GetTitle());
        listUI.Add((int)npc.GetID(), mono);
        UpdateUIValue();
    }

    public void Destory()
    {
        // The snapshot is cleared first, so Update stops touching plates that are about to be
        // destroyed.
        listUIValue = null;
        foreach (CellUIMono mono in listUI.Values)
        {
            CellUIMono tmp = mono;
            tmp.Destory();
            tmp = null;
        }
        listUI.Clear();
        foreach (IRegionData data in list.Values)
        {
            IRegionData tmp = data;
            tmp.Destroy();
            tmp = null;
        }
        list.Clear();
        mRegionMapMgr = null;
        mMFUIMainCityForm = null;
    }

    private CellUIMono[] listUIValue;
    private void UpdateUIValue()
    {
        listUIValue = null;
        listUIValue = new CellUIMono[listUI.Count];
        listUI.Values.CopyTo(listUIValue, 0);
    }
    public void Update()
    {
        if (listUIValue == null || listUIValue.Length == 0)
            return;
        for (int i = 0; i < listUIValue.Length; i++)
        {
            CellUIMono tmp = listUIValue[i];
            RNpcCell cell = list[tmp.uniqueID];
            if (cell != null)
            {
                tmp.Visible = cell.IsVisible();
				tmp.Height = cell.GetHeight();                
            }
        }
    }

    private GameObject GetTopParent(GameObject obj)
    {
        GameObject tmp = obj;
        while (tmp.transform.parent != null)
        {
            tmp = tmp.transform.parent.gameObject;
        }
        return tmp;
    }
}
