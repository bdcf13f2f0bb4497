/*
 * Holds one loaded asset bundle entry and, for GameObject resources, pools effect instances of it.
 * The constructor turns the loaded object into a template PoolObject at index 0 of Objs, which
 * stays parked and inactive. GetObj hands out free instances from index 1 onward and clones the
 * template when none are free. Stop, pause and resume calls find instances by the id passed to
 * GetObj, and Clear disposes the data and destroys every pooled object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CommonAI.Zone;
using CommonAI.ZoneClient;

public class PoolItem
{
    #region 属性
    /*资源名称*/
    public string ResName;

    /*Asset Type 资源 类型*/
    public Type ResType;

    private ABData Obj = null;
    private List<PoolObject> Objs = null;
    #endregion

    #region 构造函数
    public PoolItem(string name, Type type, ABData o)
    {
        ResName = name;
        ResType = type;
        Obj = o;

        // If the loaded GameObject is null, Objs stays null and GetObj returns null for this
        // entry.
        if (ResType == typeof(GameObject))
        {
            GameObject go = Obj.gameobject;
            if (go != null)
            {
                Objs = new List<PoolObject>();
                go.AddComponent<PoolObject>();

                /*特效产生位置*/
                go.transform.position = PoolObject.StartPos;

                PoolObject po = go.GetComponent<PoolObject>();
                po.Init(ResName);

                Objs.Add(po);
            }
        }
    }
    #endregion

    #region 函数操作
    public ABData GetData()
    {
        return Obj;
    }

    public UnityEngine.Object GetObj(int id)
    {
        UnityEngine.Object ret = null;
        if (ResType == typeof(GameObject))
        {
            if (Objs != null)
            {
                // The loop starts at 1 so the template at index 0 is never handed out.
                for (int i = 1; i < Objs.Count; i++)
                {
                    PoolObject pItem = Objs[i];
                    if (!pItem.IsUsing)
                    {
                        ret = (pItem.gameObject as GameObject);
                        // Names follow the id:ResName pattern, so id 7 gives "7:" followed by the
                        // resource name.
                        ret.name = id + ":" + ResName;

                        pItem.DoUse(id);
                        return ret;
                    }
                }

                if (Objs.Count > 0)
                {
                    PoolObject pItem = Objs[0];
                    if (pItem != null)
                    {
                        // Instantiate copies the inactive template, so Copy reactivates the clone
                        // and re-reads its components before DoUse; the clone is then added to the
                        // pool for reuse.
                        pItem = UnityEngine.Object.Instantiate(pItem) as PoolObject;
                        ret = (pItem.gameObject as GameObject);
                        pItem.name = id + ":" + ResName;

                        pItem.Copy(ResName);

                        pItem.DoUse(id);

                        Objs.Add(pItem);
                    }
                }
            }
        }
        else
        {
            if (Obj != null)
            {
                // Non-GameObject types take the matching field of ABData; any other type returns
                // null.
                if (ResType == typeof(AudioClip))
                    ret = (Obj.audioclip as UnityEngine.Object);
                else if (ResType == typeof(Texture2D))
                    ret = (Obj.texture2d as UnityEngine.Object);
                else if (ResType == typeof(Material))
                    ret = (Obj.material as UnityEngine.Object);
            }
        }
        return ret;
    }

    public void Clear()
    {
        if (Obj != null)
        {
            Obj.Dispose();
            Obj = null;
        }

        if (Objs != null)
        {
            for (int i = 0; i < Objs.Count; i++)
            {
                PoolObject po = Objs[i];
                // Each PoolObject destroys its own GameObject, and this includes the template.
                po.Clear();
            }
            Objs.Clear();
            Objs = null;
        }
    }

    public void StopEffect(int id)
    {
        if (ResType == typeof(GameObject) && Objs != null)
        {
            // Every in-use instance with this id is affected, since GetObj may have handed out
            // several under the same id.
            for (int i = 0; i < Objs.Count; i++)
            {
                PoolObject po = Objs[i];
                if (po.IsUsing && po.UsingId == id)
                {
                    po.Destory();
                }
            }
        }
    }

    public void PauseEffect(int id)
    {
        if (ResType == typeof(GameObject) && Objs != null)
        {
            for (int i = 0; i < Objs.Count; i++)
            {
                PoolObject po = Objs[i];
                if (po.IsUsing && po.UsingId == id)
                {
                    po.PauseEffect();
                }
            }
        }
    }

    public void RegainEffect(int id)
    {
        if (ResType == typeof(GameObject) && Objs != null)
        {
            for (int i = 0; i < Objs.Count; i++)
            {
                PoolObject po = Objs[i];
                if (po.IsUsing && po.UsingId == id)
                {
                    po.RegainEffect();
                }
            }
        }
    }
    #endregion
}
