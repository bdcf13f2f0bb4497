/*
 * Pools riding GameObjects by resource name so mounts can be reused instead of reloaded. PushPool
 * files a new object under its name with an id that increases across the whole pool; GetUse marks
 * the first free entry used and hands back a copy carrying that id, and NoUse finds the entry by
 * name and id, parks its object far away and frees it. Each object also carries a PFPoolCellMono
 * whose Used flag is kept in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PlayerFactoryPool
{
    /// <summary>
    /// Maps a name to its list of PFPoolCell entries, kept in push order; the search for a free
    /// entry follows that order.
    /// </summary>
    private Dictionary<string, ArrayList> cacheMap;
    private ArrayList llnList;

    public enum PFPoolType
    {
        Null = 0,
        Ride = 1,
        Rideffect = 2
    }

    [Serializable]
    public class PFPoolCell
    {
        public PFPoolType type;
        public string name;
        public GameObject go;
        public bool Used;
        private int _id = -1;
        public string parentname = string.Empty;
        public PFPoolCell(int id)
        {
            _id = id;
        }

        public int id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Copies the private id too, so a handed-out copy still identifies the pooled entry.
        /// </summary>
        public void Copy(ref PFPoolCell cell)
        {
            _id = cell.id;
            type = cell.type;
            name = cell.name;
            go = cell.go;
            Used = cell.Used;
            parentname = cell.parentname;
        }
    }

    public PlayerFactoryPool()
    {
        cacheMap = new Dictionary<string, ArrayList>();
        llnList = new ArrayList();
    }

    public void Dispose()
    {
        // Resets every entry, moves its object to 5000 on each axis and drops the reference before
        // clearing all lists and the map.
        foreach (var a in cacheMap)
        {
            var arr = a.Value;
            foreach (PFPoolCell item in arr)
            {
                PFPoolCell cell = item;
                cell.Used = false;
                cell.parentname = string.Empty;
                cell.go.transform.position = Vector3.one * 5000;               
                cell.go = null;
            }
            arr.Clear();
        }
        cacheMap.Clear();
    }

    int mIndex = 0;
    public void PushPool(string name, GameObject go)
    {
        PFPoolCell temp = new PFPoolCell(mIndex++);
        temp.name = name;   
        temp.go = go;
        temp.type = PFPoolType.Ride;
        // Renames the object to name_id; with mIndex at 2 a push named horse gives horse_2.
        temp.go.name = name + "_" + temp.id;
        temp.Used = false;
        PFPoolCellMono pfm = go.AddComponent<PFPoolCellMono>();
        pfm.Used = false;
        AddToList(name, temp);
    }

    private void AddToList(string name, PFPoolCell cell)
    {
        ArrayList list = null;
        if (!cacheMap.TryGetValue(name, out list))
        {
            if (list == null)
            {
                list = new ArrayList();
            }
            cacheMap.Add(name, list);
        }
        list.Add(cell);
        cacheMap[name] = list;
    }

    public void NoUse(PFPoolCell nousecell)
    {
        if (nousecell == null)
        {
            return;
        }
        ArrayList list = null;
        if (cacheMap.TryGetValue(nousecell.name, out list))
        {
            // Matched by id, since the caller holds a copy rather than the stored entry.
            for (int i = 0; i < list.Count; i++)
            {
                PFPoolCell cellitem = (PFPoolCell)list[i];
                if (cellitem.id == nousecell.id)
                {
                    cellitem.go.transform.parent = null;
                    cellitem.go.transform.position = Vector3.one * 50000;//防止快速放入，取出问题
                    cellitem.go.transform.rotation = Quaternion.identity;
                    cellitem.Used = false;
                    cellitem.parentname = string.Empty;
                    PFPoolCellMono pfm = cellitem.go.GetComponent<PFPoolCellMono>();
                    pfm.Used = false;
                    break;
                }
            }
            cacheMap[nousecell.name] = list;
        }
        else
        {
            // A name never pushed is only logged.
            Debuger.LogError("PlayerFactoryPool.NoUse " + nousecell.id);
        }
    }
    ArrayList list = null;
    /// <summary>
    /// Reports the first free entry without marking it used, so a later GetUse may still hand out
    /// the same entry.
    /// </summary>
    public bool IsHaveUse(string name, ref PFPoolCell usedcell)
    {
        if (string.IsNullOrEmpty(name))
        {
            return false;
        }
        if (cacheMap.TryGetValue(name, out list))
        {
            for (int i = 0; i < list.Count; i++)
            {
                PFPoolCell cellitem = (PFPoolCell)list[i];
                if (cellitem.Used == false)
                {
                    usedcell = cellitem;
                    return true;
                }
            }
        }
        return false;
    }


    public bool GetUse(string name, out PFPoolCell usedcell)
    {
        // usedcell stays null only for an empty name; otherwise a failed lookup leaves it as a
        // fresh cell with id -1, so callers must test the return value.
        usedcell = null;
        if (string.IsNullOrEmpty(name))
        {
            return false;
        }
        usedcell = new PFPoolCell(-1);
        if (cacheMap.TryGetValue(name, out list))
        {
            for (int i = 0; i < list.Count; i++)
            {
                PFPoolCell cellitem = (PFPoolCell)list[i];
                if (cellitem.Used == false)
                {
                    // The stored entry and its PFPoolCellMono are both marked used; the copy
                    // inherits Used as true, which the check below reads to tell a hit from a
                    // miss.
                    cellitem.Used = true;
                    usedcell.Copy(ref cellitem);
                    PFPoolCellMono pfm = cellitem.go.GetComponent<PFPoolCellMono>();
                    pfm.Used = cellitem.Used = true;
                    break;
                }
            }
            if (usedcell.Used == false)
                return false;
            cacheMap[name] = list;
            return true;
        }
        return false;
    }
}
