/*
 * Holds two helpers for moving the local player within a region map. RRegionMap loads the current
 * map's scene data and finds which NPC to walk to when a target NPC is on another map, by scanning
 * the NPC table for a teleport NPC whose function string names that map. RRegionNavigate keeps at
 * most one pending walk per mover, in a table keyed by the mover's region data. NavigateTo starts
 * PlayerMove and records the target, and NavigateComplete passes the arrival to
 * RegionMapMgr.OnCellIdled and drops the entry. The navigate tip on the main city HUD is shown or
 * hidden along with these steps.
 */
using System;
using System.Collections.Generic;
using MuGame;
using System.Collections;
using UnityEngine;
/// <summary>
/// Owns the per-map scene data and answers cross-map NPC routing from the global NPC table;
/// RegionMapMgr creates it in LoadCellMgr and gives it a scene row through Load.
/// </summary>
public class RRegionMap
{
    private RegionMapSystem mRegionMapSystem;
    private RegionMapMgr mRegionMapMgr;
    /// <summary>
    /// Created in the constructor, so Load can be called at once; Destory releases it and sets it
    /// to null, so Load must not be called after Destory.
    /// </summary>
    public RSceneData mRSceneData;

    public RRegionMap(RegionMapSystem system, RegionMapMgr mgr)
    {
        mRegionMapSystem = system;
        mRegionMapMgr = mgr;
        mRSceneData = new RSceneData(mgr);
    }

    public void Load(SceneCsvCell cell)
    {
        mRSceneData.SceneLoad(cell);
    }


    public void Destory()
    {
        mRegionMapSystem = null;
        mRegionMapMgr = null;
        if (mRSceneData != null)
        {
            mRSceneData.Destroy();
            mRSceneData = null;
        }
    }

    /// <summary>
    /// 参数npc是目标NPC的id
    /// </summary>
    public int GetNextNpcIdFor(int npcid)
    {
        // Returns the target itself when its map equals RegionData.mapID. Otherwise it returns the
        // teleport NPC on the current map that leads to the target's map, or -1 when there is
        // none. For example, a target on map 12 while standing on map 3 yields the id of a type 4
        // NPC in map 3 whose function string starts with 12.
        int mapid1 = LookSceneIdForNpc(npcid); // 要去的地图
        if (mapid1 == mRegionMapMgr.RegionData.mapID)
        {
            return npcid;
        }

        // Only one hop is searched: if no teleport on the current map names the destination
        // directly, the result is -1, even when a route through other maps exists.
        int npcid2 = LookSceneIdForFromChangeSceneTo(mRegionMapMgr.RegionData.mapID, mapid1); // 通往要去的地图的
        return npcid2;
    }
    /// <summary>
    /// 寻找位于某场景的传送npc
    /// </summary>
    NpcCsv LookForSceneNpc(int mapid)
    {
        // Returns the first type 4 NPC found in the map, in the dictionary's enumeration order, or
        // null when the map has none.
        foreach (NpcCsv cell in ItemManager.getInstance.npcCsvMap.Values)
        {
            if (cell.npcType == 4 && cell.npcSceneIn == mapid)
            {
                return cell;
            }
        }
        return null;
    }
    /// <summary>
    /// 寻找npc所在的地图
    /// </summary>
    int LookSceneIdForNpc(int npcid)
    {
        // A row that is present but null gives -1; otherwise the NPC's scene id is returned.
        NpcCsv cell = ItemManager.getInstance.npcCsvMap[npcid];
        if (cell == null)
        {
            return -1;
        }
        return cell.npcSceneIn;
    }
    /// <summary>
    /// 从mapid传送到targetmapid需要的NPC
    /// </summary>
    int LookSceneIdForFromChangeSceneTo(int mapid, int targetmapid)
    {
        foreach (NpcCsv cell in ItemManager.getInstance.npcCsvMap.Values)
        {
            // Type 4 marks a scene teleport NPC. The first one found that sits in mapid and whose
            // function string points at targetmapid wins.
            if (cell.npcType == 4 && cell.npcSceneIn == mapid && GetTargetSceneidForSceneNpcFun(cell.npcFun) == targetmapid)
            {
                return cell.npcId;
            }
        }
        return -1;
    }
    /// <summary>
    /// 从场景NPCFun的result  当NPC为场景传送门功能时，表示目标地图id，字符串类型，中间用","隔开 传送配置地图上玩家出生点名称，服务器处理传送
    /// </summary>
    int GetTargetSceneidForSceneNpcFun(string scenenpcfun)
    {
        // An empty or null function string yields 0.
        if (string.IsNullOrEmpty(scenenpcfun))
        {
            return 0;
        }
        // Only the text before the first comma is parsed as the map id: "7,point" gives 7, and "7"
        // with no comma also gives 7. int.Parse throws if that part is not an integer.
        int index = scenenpcfun.IndexOf(",");
        if (index == -1)
        {
            return int.Parse(scenenpcfun);
        }
        return int.Parse(scenenpcfun.Substring(0, index));
    }
}

/// <summary>
/// One pending walk. data is the target cell (an RDlgCell for dialog walks), mNaviType decides how
/// arrival is dispatched, handler is notified first, and pos is used for arrival when data is null.
/// </summary>
public class NavigateData
{    
    public NaviType mNaviType;
    public IRegionData data;
	public Vector3 pos;
	public IRegionCellHandler handler;
}

public class RRegionNavigate
{
    private RegionMapMgr mRegionMapMgr;
    /// <summary>
    /// Maps a mover's IRegionData to its NavigateData, with at most one entry per mover.
    /// </summary>
    private Hashtable hashNav;
    private bool m_bShowTip;
    private float DelayTime;

    public RRegionNavigate(RegionMapMgr mgr)
    {
        mRegionMapMgr = mgr;
        hashNav = new Hashtable();
    }
    /// <summary>
    /// Hides the HUD tip and drops every pending walk without notifying handlers. hashNav is null
    /// afterwards, so no other method may be called on this instance.
    /// </summary>
    public void Destroy()
    {
        mRegionMapMgr = null;
        MFUIMainCityHUD.Instance.ShowNavigateTip(false);
        foreach (NavigateData nd in hashNav.Values)
        {
            NavigateData tnd = nd;
            tnd = null;
        }
        hashNav.Clear();
        hashNav = null;
    }

    public bool IsNavigate(IRegionData begin)
    {
        if (hashNav.ContainsKey(begin))
        {
            return true;
        }
        return false;
    }

    public NavigateData Get(IRegionData begin)
    {
        if (!hashNav.ContainsKey(begin))
            return null;
        NavigateData nd = (NavigateData)hashNav[begin];
        return nd;
    }
    /// <summary>
    /// 取消寻路
    /// </summary>
    public bool Remove(IRegionData begin)
    {
        if (begin == null)
            return false;
        if (hashNav.ContainsKey(begin))
        {
            hashNav.Remove(begin);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 布置一个寻路任务，返回操作是否成功
    /// </summary>
    public bool NavigateTo(IRegionData begin, IRegionData end, NaviType nt,IRegionCellHandler sys)
    {
        // Returns true only when a walk was started and recorded. False covers missing input, a
        // target that is already close (handled immediately), a missing PlayerMove and a refused
        // move.
        if (begin == null || end == null)
        {
            return false;
        }
        Debuger.Log("RRegionNavigate.NavigateTo " + begin.GetName() + " to " + end.GetName() + " by " + nt.ToString());

        // 有时候要进入对话菜单
        RDlgCell celldlg = null;
        bool isneednavigate = false;
        // Dialog targets use a 0.1 threshold and others use 0.5, so a dialog walk only counts as
        // arrived much closer to its target.
        if (end is RDlgCell)
        {
            celldlg = (RDlgCell)end;
            isneednavigate = IsNeedNavigate(begin, end, 0.1f);
        }
        else
        {
            isneednavigate = IsNeedNavigate(begin, end, 0.5f);
        }
        // 自己到目标比较近
        if (!isneednavigate)
        {
            // Already close: the arrival is dispatched now, with a dialog cell replaced by its
            // parent so handlers see the owning cell, and the tip is hidden. Returning false tells
            // the caller nothing was queued.
            if (celldlg != null)
            {
                // 直接对话
                mRegionMapMgr.OnCellIdled(begin, celldlg.GetParent(), sys);
            }
            else
            {
                mRegionMapMgr.OnCellIdled(begin, end, sys);
            }
            ShowTip = false;
            return false;
        }

        // The mover must carry a PlayerMove on its root object. Movement starts before the task is
        // stored, so a refused StartMove leaves any earlier entry for this mover untouched.
        PlayerMove pm = begin.GetRoot().GetComponent<PlayerMove>();
        if (pm == null)
            return false;
        // 让自己走  
        if (!pm.StartMove(end.GetRoot().transform.position))
        {
            return false;
        }

        // 布置寻路任务
        if (hashNav.ContainsKey(begin))
        {
            // A mover that is already walking has its entry overwritten in place, so a new target
            // replaces the old one without a cancel notification.
            NavigateData nd = (NavigateData)hashNav[begin];
            nd.data = end;
            nd.mNaviType = nt;
            nd.handler = sys;
        }
        else
        {
            NavigateData nd = new NavigateData();
            nd.data = end;
            nd.mNaviType = nt;
            nd.handler = sys;
            hashNav.Add(begin, nd);
        }
        ShowTip = true;
        return true;
    }

    public void NavigateComplete(IRegionData begin, Vector3 target)
    {
        Debuger.Log("RRegionNavigate.NavigateComplete " + begin + " to " + target);
        // Called when a walk ends: the entry is looked up by mover, dispatched and then removed.
        // An unknown mover is only logged.
        if (hashNav.ContainsKey(begin))
        {
            NavigateData nd = (NavigateData)hashNav[begin];
			if (nd.data != null)
			{
            switch (nd.mNaviType)
            {
                case NaviType.Navigate:
                    // Navigate walks fire the arrival only for dialog cells; other targets just
                    // end.
                    if (nd.data is RDlgCell)
                    {
                        mRegionMapMgr.OnCellIdled(begin, ((RDlgCell)nd.data).GetParent(), nd.handler);
                    }
                    break;
                case NaviType.Dlg:
                    // Dlg walks require data to be an RDlgCell, because it is cast directly.
                    mRegionMapMgr.OnCellIdled(begin, ((RDlgCell)nd.data).GetParent(), nd.handler);
                    break;
                default:
                    DEBUG.LogError("mNaviType error");
                    break;
            }
			}
			else
			{
				// With no target cell, the arrival is sent as a position through the Vector3
				// overload of OnCellIdled.
				mRegionMapMgr.OnCellIdled(begin, nd.pos);
			}
            // Removal happens after dispatch, so a handler called above still sees this walk
            // through IsNavigate and Get.
            hashNav.Remove(begin);
        }
        else
        {
            Debuger.LogError("RRegionNavigate.NavigateComplete " + begin + " to " + target);
        }
        ShowTip = false;
    }

    public bool IsNeedNavigate(IRegionData begin, IRegionData end, float mindistance)
    {

        if (begin == null || end == null)
        {
            return false;
        }
        return IsNeedNavigate(begin.GetRoot(), end.GetRoot(), mindistance);
    }

    public bool IsNeedNavigate(GameObject begin, GameObject end, float mindistance)
    {
        if (begin == null || end == null)
        {
            return false;
        }
        return IsNeedNavigate(begin.transform.position, end.transform.position, mindistance);
    }

    public bool IsNeedNavigate(Vector3 begin, Vector3 end, float mindistance)
    {
        // Distance is measured on the horizontal XZ plane and ignores height: begin (0, 5, 0) and
        // end (3, 0, 4) are 5 apart.
        float dx = begin.x - end.x;
        float dy = begin.z - end.z;
        float rdis = (float)Mathf.Sqrt(dx * dx + dy * dy);
        Debuger.Log("RRegionNavigate.IsNeedNavigate realDis: " + rdis + " minDis: " + mindistance);
        // Returns true only when the distance exceeds mindistance by more than 0.01.
        // For example, a distance of 5 against 0.5 gives true.
        if (rdis - mindistance > 0.01f)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Reading returns m_bShowTip; writing forwards the value to the main city HUD's navigate tip.
    /// </summary>
    public bool ShowTip
    {
        get
        {
            return m_bShowTip;
        }
        set
        {
            MFUIMainCityHUD.Instance.ShowNavigateTip(value);
        }
    }
    public void Update()
    {
        // While m_bShowTip is set, DelayTime counts down by frame time. Once it is at or below
        // zero, the HUD tip is shown again every frame.
        if (m_bShowTip)
        {
            if (DelayTime > 0)
            {
                DelayTime -= Time.deltaTime;
            }
            else
            {
                MFUIMainCityHUD.Instance.ShowNavigateTip(true);
            }
        }
    }
}
