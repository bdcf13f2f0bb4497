/*
 * Rebuilds the game's persistent system objects from prefab fields and then enters the
 * registration scene. Start first destroys any scene objects named like the system prefabs and
 * then clones the debug prefab. GOGAME then clones the project system, the UI and service prefabs,
 * and the game system, in that order. It polls SceneManager.IsCanLoad each frame before calling
 * GameLogic.LoadScene. Instance clones each prefab at most once and matches objects by name, so
 * the clone names must equal the prefab names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ReConnectData : MFMonoBehaviour
{

    private static List<GameObject> list = new List<GameObject>();

	protected override void MFStart()
	{
		base.MFStart();
	}
	protected override void MFOnDestroy()
	{
		base.MFOnDestroy();

	}


    public GameObject __AssetBundleUti;
    public GameObject __GameDebug;
    public GameObject __GameSystem;
    public GameObject __MFUI;
    public GameObject __NetworkMgr;
    public GameObject __ProjectSystem;
    public GameObject __UIRoot;
    public GameObject __Assembler;
    public GameObject __SoundUtility;
    public GameObject __UIMgr;
    public GameObject __GameData;
    private bool bDebug = false;
    private IEnumerator Start()
    {
        yield return 1;
        this.Clear();
        // Destroy takes effect only at the end of the frame, so waiting one frame keeps the
        // GameObject.Find checks in Instance from seeing the copies Clear just removed.
        yield return 1;
        Instance(ref __GameDebug);
        // bDebug is false here, so the game sequence starts at once; when it is true, OnGUI offers
        // a button instead.
        if (!bDebug)
            StartCoroutine(GOGAME());
    }
    int Count = 0;
    void OnGUI()
    {
        if (bDebug)
            if (GUI.Button(new Rect(100, 30, 100, 100), "Go Game"))
                StartCoroutine(GOGAME());
    }
    void ShowButton(ref GameObject obj)
    {
        if (obj != null)
        {
            // Count grows on every call, so each button lands 30 pixels below the previous one.
            if (GUI.Button(new Rect(0, Count++ * 30, 100, 30), obj.name))
            {
                Instance(ref obj);
            }
        }
    }
    /// <summary>
    /// Skips a null field or a name already present among active scene objects. Otherwise it clones
    /// the prefab far off at 10000 on every axis and keeps the clone in the static list.
    /// </summary>
    void Instance(ref GameObject obj)
    {
        if (obj == null)
            return;
        if (GameObject.Find(obj.name))
            return;
        GameObject game = (GameObject)Instantiate(obj);
        // Unity names clones with a "(Clone)" suffix; restoring the prefab name keeps the later
        // Find checks and Clear matching by name.
        game.name = obj.name;
        game.transform.position = Vector3.one * 10000f;
        // Clearing the ref field means a later call with the same field does nothing.
        obj = null;
        ReConnectData.list.Add(game);
    }
    private IEnumerator GOGAME()
    {
        Instance(ref __ProjectSystem);
        yield return 1;
        this.Ready();
        Instance(ref __GameSystem);
        while (true)
        {
            if (SceneManager.IsCanLoad())
                break;
            yield return 1;
        }
         GameLogic.LoadScene(ESCENE.RegistScene, ESCENE.RegistScene.ToString(), string.Empty, false);

    }
    private void Ready()
    {
        Instance(ref __UIRoot);
        Instance(ref __MFUI);
        Instance(ref __UIMgr);
        Instance(ref __SoundUtility);
        Instance(ref __NetworkMgr);
        Instance(ref __Assembler);
        Instance(ref __AssetBundleUti);
        Instance(ref __GameData);
    }
    /// <summary>
    /// Must run before Instance clears the fields, because it reads the prefab names from them; the
    /// debug and project system objects are not destroyed here.
    /// </summary>
    private void Clear()
    {
        DestroyInstanceObject(__UIRoot.name); 
        DestroyInstanceObject(__MFUI.name);
        DestroyInstanceObject(__UIMgr.name);
        DestroyInstanceObject(__SoundUtility.name);
        DestroyInstanceObject(__NetworkMgr.name);
        DestroyInstanceObject(__Assembler.name);
        DestroyInstanceObject(__AssetBundleUti.name);
        DestroyInstanceObject(__GameData.name); 
        DestroyInstanceObject(__GameSystem.name);
    }
    private void DestroyInstanceObject(string name)
    {
        GameObject obj = GameObject.Find(name);
        if (obj != null)
        {
            Destroy(obj);
            obj = null;
        }
    }
}
