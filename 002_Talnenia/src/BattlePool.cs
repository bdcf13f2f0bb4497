/*
 * Caches loaded asset bundle data per name and hands out pooled objects and effect controls for
 * it. AddItem wraps each ABData in a PoolItem under its name, and GetObject and GetData look items
 * up by that same name. The three effect methods look items up by the file name without folder or
 * extension, so they only reach items stored under such a bare name. The lookups share the
 * ItemTemp field as scratch space, and Clear releases every item and sets Pool to null, so the
 * instance cannot be used afterwards.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using CommonLang;
     
public class BattlePool
{ 
    /// <summary>
    /// Scratch slot that each lookup resets and then fills; it carries no state from one call to
    /// the next.
    /// </summary>
    private PoolItem ItemTemp; 
    //pool
    private HashMap<string, PoolItem> Pool = new HashMap<string, PoolItem>();

    public BattlePool()
    {

    }

    /// <summary>
    /// The first data added under a name is kept; later data for the same name is disposed, so the
    /// caller must not use o after passing a duplicate.
    /// </summary>
    public void AddItem(string name, System.Type type, ABData o)
    {
        ItemTemp = null;
        ((System.Collections.Generic.Dictionary<string, PoolItem>)Pool).TryGetValue(name, out ItemTemp);
        if (ItemTemp == null)
        {
            PoolItem item = new PoolItem(name,  type , o);
            Pool.Put(name, item); 
        }
        else
        {
            o.Dispose();
        }
    }

    public void Clear()
    {
        PoolItem item;
        foreach (var v in ((System.Collections.Generic.Dictionary<string, PoolItem>)Pool).Values)
        {
            item = v;
            item.Clear();
        }

        Pool = null;
    }
    
    /// <summary>
    /// Returns null for an unknown name; otherwise the PoolItem produces the object for the given
    /// id.
    /// </summary>
    public UnityEngine.Object GetObject(string name, int id)
    {
        ItemTemp = null;
        ((System.Collections.Generic.Dictionary<string, PoolItem>)Pool).TryGetValue(name, out ItemTemp);
        if (ItemTemp != null)
        {
            return ItemTemp.GetObj(id);
        }

        return null;
    }
    public ABData GetData(string name)
    {
        ItemTemp = null;
        ((System.Collections.Generic.Dictionary<string, PoolItem>)Pool).TryGetValue(name, out ItemTemp);
        if (ItemTemp != null)
        {
            return ItemTemp.GetData();
        }

        return null;
    }
    //do selfdestory
    public static void Destroy(GameObject go)
    {
        if (go != null)
        {
            // Each PoolObject in the hierarchy is told to Destory first; the object itself then
            // goes back through its own PoolObject, or is destroyed by Unity when it has none.
            var pool = go.GetComponentsInChildren<PoolObject>();
            if (pool != null)
            {
                for (int i = 0; i < pool.Length; i++)
                {
                    pool[i].Destory();
                } 
            }

            PoolObject po = go.GetComponent<PoolObject>();
            if (po != null)
                po.Destory();
            else
                GameObject.Destroy(go); 
        } 
    }

    /// <summary>
    /// 停止播放特效
    /// </summary>
    public void StopEffect(int id, string name)
    {
        // The key is the file name without folder or extension, so "fx/hit.assetbundles" gives
        // "hit"; if the path makes the call throw, the exception is swallowed and the key stays
        // empty.
        string key = string.Empty;
        try
        {
            key = Path.GetFileNameWithoutExtension(name);
        }
        catch (System.Exception e)
        { }
        ItemTemp = null;
        ((System.Collections.Generic.Dictionary<string, PoolItem>)Pool).TryGetValue(key, out ItemTemp);
        if (ItemTemp != null)
        {
            ItemTemp.StopEffect(id);
        }
    }
    /// <summary>
    /// 暂停播放特效
    /// </summary>
    public void PauseEffect(int id, string name)
    {
        // Uses the same key rule as StopEffect; a key with no stored item makes the call do
        // nothing.
        string key = string.Empty;
        try
        {
            key = Path.GetFileNameWithoutExtension(name);
        }
        catch (System.Exception e)
        { }
        ItemTemp = null;
        ((System.Collections.Generic.Dictionary<string, PoolItem>)Pool).TryGetValue(key, out ItemTemp);
        if (ItemTemp != null)
        {
            ItemTemp.PauseEffect(id);
        }
    }
    /// <summary>
    /// 恢复播放特效
    /// </summary>
    public void RegainEffect(int id, string name)
    {
        // Uses the same key rule as StopEffect; a key with no stored item makes the call do
        // nothing.
        string key = string.Empty;
        try
        {
            key = Path.GetFileNameWithoutExtension(name);
        }
        catch (System.Exception e)
        { }
        ItemTemp = null;
        ((System.Collections.Generic.Dictionary<string, PoolItem>)Pool).TryGetValue(key, out ItemTemp);
        if (ItemTemp != null)
        {
            ItemTemp.RegainEffect(id);
        }
    }
}
