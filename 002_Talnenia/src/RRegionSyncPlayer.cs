/*
 * Shows other players as cells taken from two pre-built pools, one for profession 1 and one for
 * profession 3, each cell with a name plate. Position responses are compared with m_PlayerListID.
 * Roles still present move at once, while roles that arrive or leave become Add or Remove ops,
 * queued per role under m_PosInfoLock. Appearance records are queued per role under m_MsgLock.
 * Each Update call applies at most one roster op and, when its timer allows, one appearance
 * record, so cell claims and refreshes are spread across calls.
 */
using DataTable;
using UnityEngine;
using Talnenia.Net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class RRegionSyncPlayer
{
    public enum PosInfoOpType
    {
        Add,
        Remove,
        Update
    }

    /// <summary>
    /// Pending roster change for one role. For Add, posinfo gives Use the prof and roleName. For
    /// Remove it is null, because it is read from the table after the role was found missing.
    /// </summary>
    public class MapPlayerSyncPosInfoOp
    {
        public long roleID;
        public MapPlayerSyncPosInfo posinfo;
        public PosInfoOpType type;
    }
    private RPlayerCell mRPlayerCell;
    private RegionMapMgr mRegionMapMgr;
    // 是否可用
    private bool m_bEnable;
    private MFUIMainCityForm mMFUIMainCityForm;
    /// <summary>
    /// Static, so each constructor call overwrites it for all instances with synPlayerNum + 1,
    /// which sizes both caches and each profession's pool. Example: synPlayerNum 15 gives caches of
    /// 16 and 16 cells in each list, 32 cells in all.
    /// </summary>
    private static int POOL_COUNT = 16;

    /// <summary>
    /// Pool slot pairing a cell with its name plate. Use sets Used, and Unuse or DestoryPool clears
    /// it. UpdatePos, UpdateInfo and GetRSyncPlayer skip slots whose Used is false.
    /// </summary>
    class CellPool
    {
        public RSyncPlayerCell cell;
        public CellUIMono uimono;
        public bool Used;
    }
    /// <summary>
    /// Roles that currently count as shown. UpdatePlayerListPos treats this list as the previous
    /// roster, and an ID enters it only after Use returns true.
    /// </summary>
    private List<long> m_PlayerListID = new List<long>();
    /// <summary>
    /// Scratch map from role ID to this response's entry. It is rebuilt on each position response,
    /// and tracked IDs are removed from it during the comparison, so only newcomers remain for the
    /// Add loop.
    /// </summary>
    private Hashtable syncRoleIDTable = new Hashtable();
    private string htmlname;
    private float timeinfo = 0;
    public object m_PosInfoLock = new object();
    LRUCache<Int64, MapPlayerSyncPosInfoOp> posInfoCaches;
    MapPlayerSyncPosInfoOp infoPopPosInfoCache;
    public object m_MsgLock = new object();
    LRUCache<Int64, MapSyncPlayerInfo> infoCaches;
    MapSyncPlayerInfo tmpInfo;
    /// <summary>
    /// Slots built with profession 1; listArc holds profession 3. Use and UpdateInfo choose the
    /// list from the role's prof byte.
    /// </summary>
    ArrayList listWarrior = new ArrayList();
    ArrayList listArc = new ArrayList();
    int indexWarrior = 0;
    int indexArc = 0;

    /// <summary>
    /// POOL_COUNT must be set before the caches and pool are sized from it. mgr and mForm must be
    /// stored first because CreatePool builds every cell and name plate with them. m_bEnable is set
    /// last.
    /// </summary>
    public RRegionSyncPlayer(RegionMapMgr mgr, MFUIMainCityForm mForm)
    {
        mRegionMapMgr = mgr;
        mMFUIMainCityForm = mForm;
        POOL_COUNT = GameData.Instance.m_Data_CharacterInfo.synPlayerNum+1;
        CreateCache();
        CreatePosInfoCache();
        CreatePool();
        m_bEnable = true;
    }
    public void Destory()
    {
        m_bEnable = false;

        mRegionMapMgr = null;
        mMFUIMainCityForm = null;

        syncRoleIDTable.Clear();
        // Runs backwards because each step removes its own entry from m_PlayerListID. Unuse calls
        // Death and clears Used, so DestoryPool skips Death for these slots.
        for (int i = m_PlayerListID.Count - 1; i >= 0; i--)
        {
            long roleID = m_PlayerListID[i];
            m_PlayerListID.Remove(roleID);
            Unuse(roleID);
        }

        DestoryPool();
        DeleteCache();
        DeletePosInfoCache();
    }

    public void SetPlayer(RPlayerCell player)
    {
        mRPlayerCell = player;
    }

    /// <summary>
    /// Compares the server's roster with m_PlayerListID. Example: tracked {A, B}, response {B, C}.
    /// A gets a Remove op, B moves at once through UpdatePos, and C gets an Add op. Only Add and
    /// Remove touch the pool, and both wait for PopPosInfoCache.
    /// </summary>
    public void UpdatePlayerListPos(MapPlayerSyncResponse response)
    {
        if (!m_bEnable)
        {
            return;
        }
        // Keyed by roleID, so if one response lists an ID twice only its last entry is kept.
        syncRoleIDTable.Clear();
        for (int i = 0; i < response.count; i++)
        {
            MapPlayerSyncPosInfo posInfo = response.m_MapPlayerSyncPosList[i];
            syncRoleIDTable[posInfo.roleID] = posInfo;
        }

        // 更新记录
        for (int i = m_PlayerListID.Count - 1; i >= 0; i--)
        {
            long roleID = m_PlayerListID[i];
            if (!syncRoleIDTable.ContainsKey(roleID))
            {
                MapPlayerSyncPosInfoOp op = new MapPlayerSyncPosInfoOp();
                op.roleID = roleID;
              	op.posinfo = (MapPlayerSyncPosInfo)syncRoleIDTable[roleID];
                op.type = PosInfoOpType.Remove;
                PushPosInfoCache(op);
            }
            else
            {
                MapPlayerSyncPosInfo pos = (MapPlayerSyncPosInfo)syncRoleIDTable[roleID];
                UpdatePos(pos.roleID, pos.trans);
            }
            syncRoleIDTable.Remove(roleID);
        }
        // Newcomers are queued rather than placed, so a cell is claimed only when the op is
        // popped. A role that is already queued has its pending op replaced.
        foreach (MapPlayerSyncPosInfo pos in syncRoleIDTable.Values)
        {
            MapPlayerSyncPosInfoOp op = new MapPlayerSyncPosInfoOp();
            op.roleID = pos.roleID;
            op.posinfo = pos;
            op.type = PosInfoOpType.Add;
            PushPosInfoCache(op);
        }
    }

    /// <summary>
    /// Only queues appearance records, keeping the newest per role. Nothing reaches a cell until
    /// UpdateInfo pops a record.
    /// </summary>
    public void UpdatePlayerListInfo(MapPlayerSyncInfoResponse response)
    {
        for(int i = 0; i < response.count; i++)
        {
            PushCache(response.m_MapSyncPlayerInfoList[i]);
        }
    }

    /// <summary>
    /// While timeinfo is positive it only counts down by Time.deltaTime. Once it reaches zero one
    /// record is popped. Success waits 0.5 s before the next pop; failure or an empty cache waits
    /// 0.1 s. At 60 frames per second, 0.5 s is about 30 calls.
    /// </summary>
    private void UpdateInfo()
    {
        if (timeinfo > 0)
        {
            timeinfo -= Time.deltaTime;
            return;
        }
        
        if(PopCache())
        {
            timeinfo = 0.5f;
        }
        else
        {
            timeinfo = 0.1f;
        }
    }
    public void Update()
    {
        UpdateInfo();
        PopPosInfoCache();
    }
    private void CreatePosInfoCache()
    {
        if (posInfoCaches == null)
        {
            posInfoCaches = new LRUCache<Int64, MapPlayerSyncPosInfoOp>(POOL_COUNT);
        }
    }

    /// <summary>
    /// Keyed by roleID, so each role has one pending op. A newer op for a queued role goes to
    /// Update on that key instead of adding a second entry.
    /// </summary>
    private void PushPosInfoCache(MapPlayerSyncPosInfoOp info)
    {
        lock (m_PosInfoLock)
        {
            if (posInfoCaches.ContainsKey(info.roleID))
            {
                posInfoCaches.Update(info.roleID, info);
            }
            else
            {
                posInfoCaches.Add(info.roleID, info);
            }
        }
        
    }

    /// <summary>
    /// Takes the first op and applies it while still holding the lock. If UpdatePosInfo fails,
    /// which for an Add means no free slot of that profession, the op is handed back to the cache
    /// with Add.
    /// </summary>
    private void PopPosInfoCache()
    {
        if (!m_bEnable)
        {
            return;
        }
        lock (m_PosInfoLock)
        {
            infoPopPosInfoCache = posInfoCaches.GetFirst();
            if (infoPopPosInfoCache == null)
            {
                return;
            }
            if (!UpdatePosInfo(infoPopPosInfoCache))
            {
                posInfoCaches.Add(infoPopPosInfoCache.roleID, infoPopPosInfoCache);
            }
            
        }
        
    }

    private void DeletePosInfoCache()
    {
        if (!m_bEnable)
        {
            return;
        }
        lock (m_PosInfoLock)
        {
            posInfoCaches.Clear();
        }
    }

    /// <summary>
    /// Add records the role only when Use returns true, and otherwise returns false so the caller
    /// can put the op back. Remove frees the role's slot and returns true even if the role held
    /// none. Any other type returns true without doing anything.
    /// </summary>
    private bool UpdatePosInfo(MapPlayerSyncPosInfoOp info)
    {
        switch (info.type)
        {
            case PosInfoOpType.Add:
                if (Use(info.roleID, info.posinfo.prof, info.posinfo.roleName))
                {
                    m_PlayerListID.Add(info.roleID);
                } else
                {
                    return false;
                }
                
                break;
            case PosInfoOpType.Remove:
                m_PlayerListID.Remove(info.roleID);
                Unuse(info.roleID);
                break;
            default:
                break;
        }
        return true;
    }
    private void CreateCache()
    {
        if (infoCaches == null)
        {
            infoCaches = new LRUCache<Int64, MapSyncPlayerInfo>(POOL_COUNT);
        }
    }

    private void PushCache(MapSyncPlayerInfo info)
    {
        lock (m_MsgLock)
        {
            if (infoCaches.ContainsKey(info.roleID))
            {
                infoCaches.Update(info.roleID, info);
            }
            else
            {
                infoCaches.Add(info.roleID, info);
            }
        }
        
    }

    /// <summary>
    /// Takes the first queued record and applies it inside m_MsgLock. If the cache gives back null,
    /// UpdateInfo(p) turns it into false.
    /// </summary>
    private bool PopCache()
    {
        lock (m_MsgLock)
        {
            return UpdateInfo(infoCaches.GetFirst());
        }      
    }

    private void DeleteCache()
    {
        lock (m_MsgLock)
        {
            infoCaches.Clear();
        }      
    }

    /// <summary>
    /// Claims the first free slot in the list for prof, binds it to the role ID and shows the name
    /// plate in green at size 24. Returns false only when every slot of that profession is Used.
    /// For a prof other than 1 or 3 nothing is claimed, yet true is returned.
    /// </summary>
    private bool Use(long id, byte prof, string name)
    {
        if (prof == 1)
        {
            indexWarrior = 0;
            foreach (CellPool pool in listWarrior)
            {
                if (pool.Used == false)
                {
                    break;
                }
                indexWarrior++;
            }
            // Reaching Count means no free slot was found. For example, 16 slots all Used leave
            // indexWarrior at 16.
            if (indexWarrior >= listWarrior.Count)
            {
                return false;
            }
            CellPool tmppool = (CellPool)listWarrior[indexWarrior];
            tmppool.cell.Birth(id);
            tmppool.uimono.UpdateName(name, TextConstant.COLOR_GREEN, 24);
            tmppool.uimono.Visible = true;
            tmppool.uimono.Birth();
            tmppool.Used = true;
            
        } else if(prof == 3)
        {
            indexArc = 0;
            foreach (CellPool pool in listArc)
            {
                if (pool.Used == false)
                {
                    break;
                }
                indexArc++;
            }
            if (indexArc >= listArc.Count)
            {
                return false;
            }
            CellPool tmppool = (CellPool)listArc[indexArc];
            tmppool.cell.Birth(id);
            tmppool.uimono.UpdateName(name, TextConstant.COLOR_GREEN, 24);
            tmppool.uimono.Visible = true;
            tmppool.uimono.Birth();
            tmppool.Used = true;

        }
        return true;
    }

    /// <summary>
    /// Only the ID is known here, so both lists are searched. In each list, the first slot whose
    /// cell reports that ID gets Death and is marked free.
    /// </summary>
    private void Unuse(long id)
    {
        foreach (CellPool pool in listWarrior)
        {
            if (pool.cell.GetID() == id)
            {
                pool.cell.Death();
                pool.Used = false;
                break;
            }
        }
        foreach (CellPool pool in listArc)
        {
            if (pool.cell.GetID() == id)
            {
                pool.cell.Death();
                pool.Used = false;
                break;
            }
        }
    }

    /// <summary>
    /// Moves the claimed cell bound to roleID; a role with no claimed cell is ignored.
    /// </summary>
    private void UpdatePos(long roleID, Talnenia.Net.Tran3d serverTran3d)
    {
        if (!m_bEnable)
        {
            return;
        }
        foreach (CellPool pool in listWarrior)
        {
            if (pool.Used == false)
            {
                continue;
            }
            if (roleID == pool.cell.GetID())
            {
                pool.cell.UpdatePos(serverTran3d);
                return;
            }
        }
        foreach (CellPool pool in listArc)
        {
            if (pool.Used == false)
            {
                continue;
            }
            if (roleID == pool.cell.GetID())
            {
                pool.cell.UpdatePos(serverTran3d);
                return;
            }
        }
    }

    /// <summary>
    /// Applies one appearance record to the claimed cell bound to p.roleID, then refreshes the name
    /// plate's name, height, title, VIP and visibility from the cell. Returns the cell's result.
    /// Returns false when p is null, prof is 2 or unknown, or no claimed cell matches, and false
    /// makes UpdateInfo() wait 0.1 s instead of 0.5 s.
    /// </summary>
    private bool UpdateInfo(MapSyncPlayerInfo p)
    {
        if (p == null)
        {
            return false;
        }
        switch (p.prof)
        {
            case 1:
                foreach (CellPool pool in listWarrior)
                {
                    if (pool.Used == false)
                    {
                        continue;
                    }
                    if (p.roleID == pool.cell.GetID())
                    {
                        bool result = pool.cell.UpdateInfo(p);

                        // The plate reads its values back from the cell, so it shows what the cell
                        // kept from p.
                        pool.uimono.UpdateName(pool.cell.GetName(), TextConstant.COLOR_GREEN, 24);
                        pool.uimono.Height = pool.cell.GetHeight();
                        pool.uimono.UpdateTitle(pool.cell.GetTitle());
                        pool.uimono.UpdateVip(pool.cell.GetVip());
                        pool.uimono.Visible = pool.cell.IsVisible();

                        return result;
                    }
                }
                break;
            case 2:
                return false;
            case 3:
                foreach (CellPool pool in listArc)
                {
                    if (pool.Used == false)
                    {
                        continue;
                    }
                    if (p.roleID == pool.cell.GetID())
                    {
                        bool result = pool.cell.UpdateInfo(p);

                        pool.uimono.UpdateName(pool.cell.GetName(), TextConstant.COLOR_GREEN, 24);
                        pool.uimono.Height = pool.cell.GetHeight();
                        pool.uimono.UpdateTitle(pool.cell.GetTitle());
                        pool.uimono.UpdateVip(pool.cell.GetVip());
                        pool.uimono.Visible = pool.cell.IsVisible();

                        return result;
                    }
                }
                break;
            default:
                break;
        }
        return false;
    }

    /// <summary>
    /// Maps a GameObject to the claimed cell whose root is the object's top-level ancestor. Returns
    /// null when disabled or when no claimed cell owns that hierarchy.
    /// </summary>
    public RSyncPlayerCell GetRSyncPlayer(GameObject obj)
    {
        if(!m_bEnable)
        {
            return null;
        }
        CellPool pool = null;
        for (int i = 0; i < listWarrior.Count; ++i)
        {
            pool = (CellPool)listWarrior[i];
            if (pool.Used == false)
            {
                continue;
            }
            if (pool.cell.GetRoot() == GetTopParent(obj))
            {
                return pool.cell;
            }
        }
        for (int i = 0; i < listArc.Count; ++i)
        {
            pool = (CellPool)listArc[i];
            // 有效性检测
            if (pool.Used == false)
            {
                continue;
            }
            if (pool.cell.GetRoot() == GetTopParent(obj))
            {
                return pool.cell;
            }
        }
        return null;
    }

    /// <summary>
    /// Climbs transform.parent to the hierarchy root; an object without a parent is returned as it
    /// is.
    /// </summary>
    GameObject GetTopParent(GameObject obj)
    {
        GameObject target = obj;
        while (target.transform.parent != null)
        {
            target = target.transform.parent.gameObject;
        }
        return target;
    }
    /// <summary>
    /// Builds POOL_COUNT slots per profession up front. Each cell gets a CellUIMono on its root,
    /// sized from the cell's height and created against the main city form with the cell ID cast to
    /// int. Every slot starts with Used false.
    /// </summary>
    private void CreatePool()
    {
        CellPool pool = null;
        for (int i = 0; i < POOL_COUNT; ++i)
        {
            pool = new CellPool();
            pool.cell = new RSyncPlayerCell(1, mRegionMapMgr);
            pool.uimono = pool.cell.GetRoot().AddComponent<CellUIMono>();
            pool.uimono.Height = pool.cell.GetHeight();
            pool.uimono.Create(mMFUIMainCityForm, (int)pool.cell.GetID());
            listWarrior.Add(pool);
        }
        for (int i = 0; i < POOL_COUNT; ++i)
        {
            pool = new CellPool();
            pool.cell = new RSyncPlayerCell(3, mRegionMapMgr);
            pool.uimono = pool.cell.GetRoot().AddComponent<CellUIMono>();
            pool.uimono.Height = pool.cell.GetHeight();
            pool.uimono.Create(mMFUIMainCityForm, (int)pool.cell.GetID());
            listArc.Add(pool);
        }
    }
    /// <summary>
    /// Releases the name plates before the cells and calls Death only on slots still Used, then
    /// destroys every cell and empties both lists. After this, Use finds no slot for profession 1
    /// or 3 and returns false.
    /// </summary>
    private void DestoryPool()
    {
        CellPool pool = null;
        for (int i = 0; i < listWarrior.Count; ++i)
        {
            pool = (CellPool)listWarrior[i];
            pool.uimono.Destory();
            pool.uimono = null;
            if (pool.Used)
            {
                pool.cell.Death();
            }
            pool.Used = false;
            pool.cell.Destroy();
            pool.cell = null;
        }
        listWarrior.Clear();

        for (int i = 0; i < listArc.Count; ++i)
        {
            pool = (CellPool)listArc[i];
            pool.uimono.Destory();
            pool.uimono = null;
            if (pool.Used)
            {
                pool.cell.Death();
            }
            pool.Used = false;
            pool.cell.Destroy();
            pool.cell = null;
        }
        listArc.Clear();
    }
}
