/*
 * Loads region assets from asset bundles under ProjectSystem.StreamingAssets and hands each result
 * to a caller's callback. Every request goes through _GetObjectRes, which records a BundleDone
 * entry and calls AssetBundleUti.GetAB. Completion arrives in ABCallBack, which is subscribed to
 * AssetBundleUti.OnFinishLoading in MFStart and removed in MFOnDestroy. ABCallBack matches entries
 * by url and resource name. The public request methods differ mainly in the path and type they
 * build. The class also keeps named weather instances, builds sync-player objects through
 * Assembler, and tears itself down through Unload.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;

public class RegionResContainer : MFMonoBehaviour
{
    private const string RidingPointPath = "/Bip001/Bip001 Pelvis/Bip001 Spine/zuoji";
    public delegate void Done(UnityEngine.Object obj);
    public delegate void PlayerDone(uint infoid,GameObject obj);

    private GameObject mEffParent;
    private List<BundleDone> mBDList = new List<BundleDone>();
    private System.Collections.Hashtable hashWeathers = new System.Collections.Hashtable();
    private GameObject objWeather;

    /// <summary>
    /// One pending load request. done holds a Done delegate stored as object and is cast back in
    /// ABCallBack.
    /// </summary>
    class BundleDone
    {
        public string url; 
        public string resname;
        public Type type;
        public object done;
    }


    protected override void MFStart()
    {
        base.MFStart();
        AssetBundleUti.OnFinishLoading+=ABCallBack;
    }

    protected override void MFOnDestroy()
    {
        base.MFOnDestroy();
        mEffParent = null;
        AssetBundleUti.OnFinishLoading-=ABCallBack;
    }

    #region Unload
    /// <summary>
    /// Nulls the callback on every pending entry and empties the list, so later completions find no
    /// match and call nothing. StopAllCoroutines also ends any pending sync-player waits. With both
    /// system and done supplied, the object is destroyed a frame later after done(system, 1);
    /// otherwise it is destroyed at once.
    /// </summary>
    public void Unload(RegionMapSystem system,PrepareDone done)
    {
        StopAllCoroutines();
        foreach (var db in  mBDList)
	    {
            BundleDone tmp = db;
            tmp.done = null;
	    }
        mBDList.Clear();
        if (system != null && done != null)
        {
            StartCoroutine(UnloadBundles(system, done));
        }
        else
        {
            UnityEngine.Object.Destroy(gameObject);
            return;
        }
    }

    IEnumerator UnloadBundles(RegionMapSystem system,PrepareDone done)
    {
        yield return 1;
        done(system,1);
        UnityEngine.Object.Destroy(gameObject);
    }
    #endregion

    /// <summary>
    /// Builds the url from StreamingAssets plus bundlePath and uses the file name without extension
    /// as the resource name, so "/npc/abc.assetBundles" gives "abc". If name extraction throws or
    /// the name is empty, it returns without calling nd.
    /// </summary>
    void _GetObjectRes(string bundlePath, Done nd,Type type)
    {
        string resname = null;
        string url = ProjectSystem.StreamingAssets + bundlePath;
        try
        {
            resname = Path.GetFileNameWithoutExtension(bundlePath);
        }
        catch(Exception e)
        {
            Debuger.LogError("RegionResContainer.GetObjectRes Error     " + bundlePath);
            UnityEngine.Debug.LogException(e);
            return;
        }

        if (string.IsNullOrEmpty(resname)) return;
        BundleDone tmp = new BundleDone();
        tmp.url = url;
        tmp.done = nd;
        tmp.resname = resname;
        tmp.type = type;
        // The entry is added before GetAB, so a completion raised during that call can still be
        // matched. If GetAB returns false, the entry is removed and nd receives null right away.
        mBDList.Add(tmp);
        if (AssetBundleUti.GetAB(url, resname, type, AssetBundleEditor.ABDataType.RAW) == false)
        {
            mBDList.Remove(tmp);
            nd(null);
            tmp = null;
        }
      


    }



    void ABCallBack(string url, string resname, Type type, bool success,string errorcode="")
    {
        // Walks backward so RemoveAt does not skip entries. It serves only the most recently added
        // entry with the same url and name, one per event.
        for (int i = mBDList.Count - 1;i >= 0;i--)
	    {
            BundleDone db = mBDList[i];
            if (db.url == url)
            {
                if (db.resname == resname)
                {
                    mBDList.RemoveAt(i);
                    if (success == true)
                    {
                        ABData tmp = AssetBundleUti.GetObject(url, resname, type);
                        // If the loaded data cannot be fetched, the loop stops and no callback is
                        // called.
                        if (tmp == null) break;
                        // The object handed over is chosen by the type stored with the request:
                        // GameObject or AudioClip. Any other type gets no callback.
                        if (db.type == typeof(GameObject))
                        {
                            (db.done as Done)(tmp.gameobject);
                        }
                        else if (db.type == typeof(AudioClip))
                        {
                            (db.done as Done)(tmp.audioclip);
                        }

                    }
                    else
                    {
                        Debuger.LogError("RegionResContainer.ABCallBack url : " + url + "Res: " + resname + "Type: " + type.ToString() + "Success " + success + "ErrorCode " + errorcode);
                        (db.done as Done)(null);
                    }
                    break;
                }
            }
	    }
    }

    #region Effect

    /// <summary>
    /// Looks up "3dEffect" on first use and caches it. A failed lookup leaves the field null, so it
    /// is tried again on the next access.
    /// </summary>
    public GameObject EffParent
    {
        get
        {
            if (null == mEffParent)
            {
                mEffParent = GameObject.Find("3dEffect");
            }
            return mEffParent;
        }
    }

    /// <summary>
    /// Default handler for LoadUIEffect. It parents the effect under EffParent at local zero
    /// position and rotation, marks it to destroy itself and plays it. A null load is ignored.
    /// </summary>
    void ADCallBack(UnityEngine.Object obj)
    {
        if (obj == null) return;
        GameObject go = (obj as GameObject);
        UnitEffectMono ue = go.GetComponent<UnitEffectMono>();
        ue.DestroyBySelf = true;
        go.transform.parent = EffParent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.Euler(Vector3.zero);
        ue.Play();
    }

    public void LoadUIEffect(string resName, Done nd = null)
    {
        if (nd == null)
        {
            GetEffectRes(resName, ADCallBack);
        }
        else
        {
            GetEffectRes(resName, nd);
        }
    }

    #endregion

    #region TaskNpc

    public void GetEffectRes(string name, Done done)
    {
        string bundlePath = "/Region/" + name + ".assetBundles";
        _GetObjectRes(bundlePath, done,typeof(GameObject));
    }

    /// <summary>
    /// Picks an effect name from the task state. CAN_ACCEPT and REPEAT have a separate name for
    /// ACT_TASK tasks. For example, CAN_ACCEPT on a non-ACT task loads
    /// "/npc/ef_04003.assetBundles", the same asset as ACCEPTED. An unlisted state calls done(null)
    /// at once and loads nothing.
    /// </summary>
    public void GetTaskStateRes(int taskstate,byte taskType, Done done)
    {
        string name = string.Empty;
        switch (taskstate)
        {
            case (int)TaskState.CAN_ACCEPT:
                if (taskType == (byte)TaskAim.ACT_TASK)
                {
                    name = "ef_04010";
                }
                else
                {
                    name = "ef_04003";
                }
                break;
            case (int)TaskState.CAN_SUBMIT:
                name = "ef_04004";
                break;
            case (int)TaskState.ACCEPTED:
                name = "ef_04003";
                break;
            case (int)TaskState.LACK_LEVEL:
                name = "ef_04006";
                break;
            case (int)TaskState.LACK_PRETASK:
                name = "ef_04006";
                break;
            case (int)TaskState.REPEAT:
                if (taskType == (byte)TaskAim.ACT_TASK)
                {
                    name = "ef_04011";
                }
                else
                {
                    name = "ef_04005";
                }
                break;
            default:
                done(null);
                return;
        }
        string bundlePath = "/npc/" + name + ".assetBundles";
        _GetObjectRes(bundlePath, done,typeof(GameObject));
    }

    #endregion TaskNpc

    #region NPC
    public void GetNpcObjectRes(string npcresname, Done done)
    {
        string bundlePath = "/npc/" + npcresname + ".assetBundles";
        _GetObjectRes(bundlePath, done,typeof(GameObject));
    }
    #endregion 

    #region Gateway
    /// <summary>
    /// 获取传送门资源
    /// </summary>
    /// <param name="resname"></param>
    /// <param name="done"></param>
    public void GetGatewayObjectRes(string resname, Done done)
    {
        string bundlePath = "/npc/" + resname + ".assetBundles";
        _GetObjectRes(bundlePath, done, typeof(GameObject));
    }
    #endregion 

    #region BirthEffect
    /// <summary>
    /// 获取出生特效
    /// </summary>
    /// <param name="done"></param>
    public void GetBirthEffectRes(Done done)
    {
        string bundlePath = "/res/effect/ty_chuansong_001.assetBundles";
        _GetObjectRes(bundlePath, done, typeof(GameObject));
    }
    #endregion

    #region SyncPlayer
    //同步玩家对象获取
    public void GetSyncPlayerObject(int roleID, byte prof, PlayerDone pd, AssemblerInfo cloth)
    {
        StartCoroutine(_GetSyncPlayerObject(roleID, prof, pd, cloth));
    }

    public void GetSyncPlayerObject(uint id, AssemblerInfo info)
    {
        // Updates an already assembled object by id without waiting.
        Assembler.GetInstance().Update(id,info);
    }
    /// <summary>
    /// Waits one frame, asks Assembler to create the object, then polls every frame until it exists
    /// before passing its id and object to pd. With null info, pd is never called.
    /// </summary>
    IEnumerator _GetSyncPlayerObject(int roleID,byte prof, PlayerDone pd, AssemblerInfo info)
    {
        yield return 0;
        if (info != null)
        {
            uint infoid = Assembler.GetInstance().Create(info, this);
            while (Assembler.GetInstance().GetObject(infoid) == null)
	        {
		        yield return 1;
	        }

            pd(infoid, Assembler.GetInstance().GetObject(infoid));
		    
        }
    }

    #endregion

    #region Sound

    /// <summary>
    /// The name is used as the whole path under StreamingAssets, with no folder or extension added,
    /// and is loaded as an AudioClip.
    /// </summary>
    public void GetSoundObjectRes(string name, Done dn)
    {
        string bundlePath = name;
        _GetObjectRes(bundlePath, dn, typeof(AudioClip));
    }

    #endregion

    #region Weather

    /// <summary>
    /// A null weather root is only logged. WeatherLoaded later parents new weather instances under
    /// it.
    /// </summary>
    public void WeatherInit(GameObject weather)
    {
        objWeather = weather;
        if (objWeather == null)
        {
            Debuger.LogWarning("No Weather");
        }
    }

    /// <summary>
    /// A name already present is skipped. The load callback keys the new instance by the requested
    /// name.
    /// </summary>
    public void AddWeather(string name)
    {
        if (!hashWeathers.ContainsKey(name))
        {
            string bundlePath = "/res/effect/" + name + ".assetBundles";
            _GetObjectRes(bundlePath, obj => WeatherLoaded(name, obj), typeof(GameObject));
        }
    }

    public void WeatherDone(UnityEngine.Object obj)
    {
        WeatherLoaded(obj.name, obj);
    }

    /// <summary>
    /// Instantiates a copy of the loaded asset, places it at the weather root's origin and stores
    /// it under weatherName.
    /// </summary>
    private void WeatherLoaded(string weatherName, UnityEngine.Object obj)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(obj);
        go.transform.parent = objWeather.transform;
        go.transform.localPosition = Vector3.zero;
        hashWeathers.Add(weatherName, go);
    }

    /// <summary>
    /// Destroys the instance and forgets the name; names not present are ignored.
    /// </summary>
    public void RemoveWeather(string name)
    {
        if (hashWeathers.ContainsKey(name))
        {
            UnityEngine.Object.Destroy((GameObject)hashWeathers[name]);
            hashWeathers.Remove(name);
        }
    }

    public void WeatherClear()
    {
        foreach (var weather in hashWeathers.Values)
        {
            UnityEngine.Object.Destroy((GameObject)weather);
        }
        hashWeathers.Clear();
    }

    #endregion


    public void GetEffectObject(string name, Done pd)
    {
        string bundlePath = "/res/effect/" + name + ".assetBundles";
        _GetObjectRes(bundlePath, pd, typeof(GameObject));
    }

    #region Riding

    /// <summary>
    /// 获得坐骑模型
    /// </summary>
    /// <param name="resname"></param>
    /// <param name="done"></param>
    public void GetRidingObjectRes(string resname, Done done)
    {
        // An empty name returns without calling done, so the caller receives no callback.
        if (string.IsNullOrEmpty(resname)) return;
        string bundlePath = "/Region/" + resname + ".assetBundles";
        _GetObjectRes(bundlePath, done, typeof(GameObject));
    }

    /// <summary>
    /// 获得人物坐骑挂接点
    /// </summary>
    /// <param name="riding"></param>
    public GameObject GetRidingPoint(GameObject riding)
    {
        GameObject point = GameMenuCommon.FindAttach(riding, "zuoji");
        return point;
    }

    /// <summary>
    /// 获得坐骑播放特效
    /// </summary>
    /// <param name="name"></param>
    /// <param name="done"></param>
    public void GetRidinEffectRes(string name, Done done)
    {
        string bundlePath = "/Region/effect/" + name + ".assetBundles";
        _GetObjectRes(bundlePath, done, typeof(GameObject));
    }

    #endregion

    #region FSBlink

    public void GetFSBlink(Done done)
    {
        string bundlePath = "/Region/yidong_mubiao_000.assetBundles";
        _GetObjectRes(bundlePath, done, typeof(GameObject));
    }

    #endregion

    #region 影子

    public void GetShadow(Done done)
    {
        string bundlePath = "/Region/shadows.assetBundles";
        _GetObjectRes(bundlePath, done, typeof(GameObject));
    }

    #endregion
}
