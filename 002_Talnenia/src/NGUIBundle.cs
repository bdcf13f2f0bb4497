/*
 * Loads UI panel prefabs from per-module asset bundles and hands each loaded object to a callback.
 * A request records its id in mRegistList and asks AssetBundleUti for the asset; the result
 * arrives later through the OnFinishLoading event, subscribed in MFAwake. The handler removes the
 * id, parents the object under the root anchor and invokes the callback, passing isDone true once
 * no ids remain pending. Init must supply the anchor and callback before any load finishes. UnInit
 * stops the coroutines and clears all state, and MFOnDestroy unsubscribes before calling it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundleEditor;
using UnityEngine;

public class NGUIBundle : MFMonoBehaviour
{
    /// <summary>
    /// Asset file name of the most recent request, overwritten by every _RegistUIPanel call.
    /// </summary>
    private string mCurname = string.Empty;
    /// <summary>
    /// Receives (ui, uiid, isDone) for each finished load; null means results are dropped.
    /// </summary>
    public NGUIBundle.NGUIBundleEvent mHandleNGUIBundleEvent;
    private GameObject m_RootAnchor;
    private uint mUIPanelId;
    /// <summary>
    /// Ids requested but not yet reported; completion is judged by this list being empty.
    /// </summary>
    private List<uint> mRegistList = new List<uint>();
    private IEnumerator _HandlePrepareEnterScene(SceneManager sender)
    {
        // NULL, Region and PreStart load nothing and report completion at once, with a null ui and
        // key 0.
        switch (sender.EnteringScene)
        {
            case ESCENE.NULL:
            case ESCENE.Region:
            case ESCENE.PreStart:
                {
                    if (this.mHandleNGUIBundleEvent != null)
                    {
                        mHandleNGUIBundleEvent.Invoke(null, 0u, true);
                    }
                    break;
                }
            case ESCENE.Logo:
                {
                    // Both ids are added before either request starts, so the first finished load
                    // still leaves one pending id and does not report isDone early.
                    this.mRegistList.Clear();
                    this.mRegistList.Add(UIConstant.UIAlertViewNew);
                    this.mRegistList.Add(327680u);
                    // Each registration coroutine is awaited, so the requests are issued one after
                    // the other.
                    yield return base.StartCoroutine(_RegistUIPanel(UIConstant.UIAlertViewNew));
                    yield return base.StartCoroutine(_RegistUIPanel(327680u));
                    break;
                }
            case ESCENE.Stage:
                {
                    // Clearing first discards any ids still pending from an earlier scene.
                    mRegistList.Clear();
                    mRegistList.Add(UIConstant.UIRootStage);
                    yield return base.StartCoroutine(_RegistUIPanel(UIConstant.UIRootStage));
                    break;
                }
            default:
                {
                    break;
                }
        }
        yield return 1;

    }


    /// <summary>
    /// Builds the bundle path as StreamingAssets/ngui/&lt;model&gt;.assetBundles and the asset name
    /// as the panel path's file name without extension, e.g. "UI/Foo.prefab" gives "Foo". The
    /// loaded object is not used here; it is delivered through AssetBundleUti_OnFinishLoading.
    /// </summary>
    private IEnumerator _RegistUIPanel(uint uiid)
    {
        this.mUIPanelId = uiid;
        string path = UIConstant.GetNameByUIID(uiid);
        string modelName = UIConstant.GetModleNameByUIID(uiid);
        string fileName = System.IO.Path.GetFileNameWithoutExtension(path);
        this.mCurname = fileName;


        string bundlePath = string.Format("{0}/ngui/{1}.assetBundles", ProjectSystem.StreamingAssets, modelName);
        bool isBAb = AssetBundleUti.GetAB(bundlePath, fileName, typeof(GameObject), ABDataType.Null);

        yield return 1;
    }

    /// <summary>
    /// Parents the loaded object under m_RootAnchor, resets its local position and scale, copies
    /// the anchor's local rotation and renames it to the id's path. Init must have set the anchor.
    /// Returns the BaseUI component, or null if there is none.
    /// </summary>
    private BaseUI NGUIDone(GameObject res, uint uiid)
    {
        GameObject gameObject = res;
        gameObject.transform.parent = this.m_RootAnchor.transform;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = Vector3.one;
        gameObject.transform.localRotation = this.m_RootAnchor.transform.localRotation;
        gameObject.name = UIConstant.GetNameByUIID(uiid);
        return gameObject.GetComponent<BaseUI>();
    }


    private void AssetBundleUti_OnFinishLoading(string url, string resname, Type type, bool success = true, string errorcode = "")
    {
        // Only GameObject loads are handled, and names that map to uiid 0 are ignored as not
        // belonging to this loader.
        if (type != typeof(GameObject))
        {
            return;
        }
        uint uIIDByName = UIConstant.GetUIIDByName(resname);
        if (uIIDByName == 0)
        {
            return;
        }
        // The id is removed before the result is checked, so a failed load still counts toward
        // completion.
        this.mRegistList.Remove(uIIDByName);
        ABData objectByBytes = AssetBundleUti.GetObject(url, resname, type);
        if (objectByBytes == null)
        {
            // On a failed load the callback fires only when nothing else is pending, with a null
            // ui and key 0.
            if (this.mHandleNGUIBundleEvent != null && mRegistList.Count <= 0)
            {
                mHandleNGUIBundleEvent.Invoke(null, 0u, true);
            }
            return;
        }
        if (this.mHandleNGUIBundleEvent != null)
        {
            // isDone is true when this was the last pending id.
            mHandleNGUIBundleEvent.Invoke(this.NGUIDone(objectByBytes.gameobject, uIIDByName), uIIDByName, mRegistList.Count <= 0);
        }
    }
    protected override void MFAwake()
    {
        base.MFAwake();
        // Survives scene loads, so requests started before a scene change can still be delivered.
        UnityEngine.Object.DontDestroyOnLoad(this.gameObject);

        // Paired with the unsubscribe in MFOnDestroy.
        AssetBundleUti.OnFinishLoading += this.AssetBundleUti_OnFinishLoading;
    }

    protected override void MFStart()
    {
        base.MFStart();
    }

    protected override void MFOnEnable()
    {
        base.MFOnEnable();
    }

    protected override void MFOnDisable()
    {
        base.MFOnDisable();
    }

    protected override void MFOnDestroy()
    {
        // Unsubscribes before UnInit, so no load can reach the handler after its state is cleared.
        AssetBundleUti.OnFinishLoading -= this.AssetBundleUti_OnFinishLoading;
        UnInit();
        base.MFOnDestroy();
    }

    /// <summary>
    /// ui根物体，回调
    /// </summary>
    /// <param name="rootAnchor"></param>
    /// <param name="nGUIBundleEvent"></param>
    public void Init(GameObject rootAnchor, NGUIBundle.NGUIBundleEvent nGUIBundleEvent)
    {
        m_RootAnchor = rootAnchor;
        mHandleNGUIBundleEvent = nGUIBundleEvent;
    }
    /// <summary>
    /// 注册新面板
    /// </summary>
    /// <param name="sender"></param>
    public void NewUIPanel(SceneManager sender)
    {
        // Chooses which panels to load from the scene being entered.
        base.StartCoroutine(_HandlePrepareEnterScene(sender));
    }
    /// <summary>
    /// 注册新面板
    /// </summary>
    /// <param name="uiid"></param>
    public void NewUIPanel(uint uiid)
    {
        Debuger.Log("===========================NewUIPanel uiid:" + UIConstant.GetNameByUIID(uiid));
        // Adds to the current batch without clearing it, so isDone waits for this id as well.
        mRegistList.Add(uiid);
        base.StartCoroutine(_RegistUIPanel(uiid));
    }
    /// <summary>
    /// 释放资源
    /// </summary>
    public void UnInit()
    {
        // Loads finishing after this still raise the event, but with the callback null they are
        // dropped before NGUIDone runs.
        this.StopAllCoroutines();
        this.m_RootAnchor = null;
        this.mCurname = string.Empty;
        this.mUIPanelId = 0u;
        this.mHandleNGUIBundleEvent = null;

        this.mRegistList.Clear();
    }

    /// <summary>
    /// ui is null for failed loads and for scenes that load nothing; isDone is true once no
    /// requested ids remain.
    /// </summary>
    public delegate BaseUI NGUIBundleEvent(BaseUI ui, uint key, bool isDone);
}
