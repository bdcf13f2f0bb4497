/*
 * Creates the game's persistent manager objects from prefab references and then loads the
 * registration scene. Start first destroys whatever earlier runs created, which is kept in a
 * static list that outlives this component. It then creates the debug object and, unless bDebug is
 * set, starts GOGAME at once; with bDebug set, an on-screen button starts it instead. GOGAME
 * creates the project system, waits a frame, creates the other managers and the game system, then
 * polls every frame until SceneManager allows a scene load.
 */
using CommonLang;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PreStart : MFMonoBehaviour
{
    public GameObject __AssetBundleUti;
    public GameObject __GameDebug;
    public GameObject __GameSystem;
    public GameObject __MFUI;
    public GameObject __NetworkMgr;
    public GameObject __ProjectSystem;
    public GameObject __UIRoot;
    public GameObject __Assembler;
    public GameObject __SoundUtility;
    public GameObject __StoryPlayer;
    public GameObject __UIMgr;
    public GameObject __GameData;
    private bool bDebug = false;
    private int Count;
    /// <summary>
    /// Static, so objects created by an earlier PreStart can be destroyed by Clear when a new one
    /// starts.
    /// </summary>
    private static List<GameObject> list = new List<GameObject>();

    protected override void MFStart()
    {
        base.MFStart();
    }

    protected override void MFOnDestroy()
    {
        base.MFOnDestroy();
    }

    //
    // Start
    //
    IEnumerator Start()
    {
        AppUserBehavior.GameBehavior("PreStart.Start  " + PlatformMgr.PluginGetUsedMemory());
        // In a Unity coroutine, yielding a plain value waits one frame.
        yield return 1;
        Clear();
        yield return 1;
        Instance(ref __GameDebug);

        if (!bDebug)
        {
            StartCoroutine(GOGAME());
        }
    }

	void OnGUI()
    {
        if (bDebug && GUI.Button(new Rect(100, 30, 100, 100), "Go Game"))
        {
            StartCoroutine(GOGAME());
        }
    }

    void ShowButton(ref GameObject obj)
    {
        if (obj != null)
        {
            if (GUI.Button(new Rect(0, Count++ * 30, 100, 30), obj.name))
            {
                Instance(ref obj);
            }
        }
    }

    void Instance(ref GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        // Skips the prefab if an active object already has its name, so a manager that already
        // exists is not duplicated.
        if (GameObject.Find(obj.name))
        {
            return;
        }
        GameObject o = GameObject.Instantiate(obj) as GameObject;
        // Instantiate appends "(Clone)" to the name; restoring the prefab name lets the
        // GameObject.Find check above match this object next time.
        o.name = obj.name;
        o.transform.position = Vector3.one * 10000;
        // Clearing the caller's field through ref means each prefab is instantiated at most once
        // per PreStart.
        obj = null;

		list.Add (o);

        AppUserBehavior.GameBehavior("PreStart.GOGAME  " + o.name + " " + PlatformMgr.PluginGetUsedMemory());
    }

    IEnumerator GOGAME()
    {
        AppUserBehavior.GameBehavior("PreStart.GOGAME  " + PlatformMgr.PluginGetUsedMemory());
        Instance(ref __ProjectSystem);
        yield return 1;
        Ready();
        Instance(ref __GameSystem);
        // Polls once per frame until the scene manager reports that a load is allowed, with no
        // time limit.
        while (true)
        {
            if (SceneManager.IsCanLoad())
            {
                break;
            }
            yield return 1;
        }

        GameLogic.LoadScene(ESCENE.RegistScene, ESCENE.RegistScene.ToString(), string.Empty, false);
    }

    void Ready()
    {
        Instance(ref __UIRoot);
        Instance(ref __MFUI);
        Instance(ref __UIMgr);
        Instance(ref __SoundUtility);
        Instance(ref __StoryPlayer);
        Instance(ref __NetworkMgr);
        Instance(ref __Assembler);
        Instance(ref __AssetBundleUti);
        Instance(ref __GameData);
    }

    void Clear()
    {
        foreach (GameObject o in list)
        {
            GameObject o1 = o;
            Destroy(o1);
            o1 = null;
        }
        list.Clear();
    }
}
