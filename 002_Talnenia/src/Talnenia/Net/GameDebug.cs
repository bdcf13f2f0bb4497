/*
 * Provides two pieces of client support code. TaskData reads one task record from a FieldStream
 * into a new BaseTask; GetDailyActivityInfoResponse uses it for its task list. GameDebug is a
 * debug overlay. MFAwake publishes it as the static Instance and switches the FPS counter and
 * console on or off from GameLogic flags, and MFStart keeps its GameObject alive across scene
 * loads. OnGUI draws its panels only when the BP_Debug build flag is set: device, network and
 * cache labels along the bottom, and a Toggle button that shows live reference counters. Some
 * counter buttons write a dump to the log and to a text file under the storage folder.
 */
using System;
using System.IO;
using Talnenia.Net;
using UnityEngine;
using Object = UnityEngine.Object;
using System.Collections.Generic;
using CommonUI.UI;
namespace Talnenia.Net
{
    /// <summary>
    /// Holds the BaseTask built by the last parserBytes call; each call replaces it with a fresh
    /// object.
    /// </summary>
    public class TaskData : Parserable
    {
        public BaseTask task;

        public TaskData()
        {

        }

        /// <summary>
        /// Fields are read in this order: id, stage, a status byte, exp, and an int count t
        /// followed by t int pairs. C# evaluates arguments left to right, so the first int of each
        /// pair is the key and the second is the value. For example, t=2 followed by 101,5,102,1
        /// gives {101:5, 102:1}. A repeated key makes Dictionary.Add throw, which stops the parse
        /// partway through.
        /// </summary>
        public override void parserBytes(FieldStream stream)
        {
            task = new BaseTask();
            task.id = stream.readInt();
            task.stage = stream.readInt();
            task.status = stream.readByte();
            task.exp = stream.readInt();
            task.reward = new Dictionary<int, int>();
            int t = stream.readInt();
            for (int j = 0; j < t; j++)
            {
                task.reward.Add(stream.readInt(), stream.readInt());
            }
        }

        public override void toBytes(FieldStream stream)
        {

        }

    }
}


public class GameDebug : MFMonoBehaviour
{
    /// <summary>
    /// Debug switch: hides the main-city HUD's effects.
    /// </summary>
    public static bool HUD_WELSAZO = false;

    public string DataPath = string.Empty;
    public string UIPath = string.Empty;
    
    /// <summary>
    /// Set in MFAwake, so it refers to whichever GameDebug ran MFAwake most recently.
    /// </summary>
    public static GameDebug Instance = null;
    
    /// <summary>
    /// mFpsCounter and mConsole are dereferenced in MFAwake, so both must be assigned before it
    /// runs.
    /// </summary>
    public FpsCounter mFpsCounter;
    public HeroConsole mConsole;
    MFUIMainCityForm mMFUIMainCityForm;
    List<CommonUI.Node.DisplayNode> checkList;
    /// <summary>
    /// Flipped by the Toggle button; the counter buttons and the version, path and network labels
    /// are drawn only while it is true.
    /// </summary>
    bool show;
	//需要放到HUD层检测
	public static bool HUD_CPJ = false;
	//角色名字
	public static bool HUD_NAME = false;
	//主城
	public static bool CITY = false;
	//Ab包粒子
	public static bool AB_PARTICLE = false;
	//Debug只能检测tick
	public static string TICK_CHECK;
	#region OnGui 信息
	/// <summary>
	/// The counter buttons form a 300x30 column at x=55, one row every 30 px from y=0 (node) to
	/// y=210 (protocol). The layer button sits beside the first row at x=365, and the Toggle button
	/// takes (0,30) to its left.
	/// </summary>
	Rect nodeCheckRect = new Rect(55, 0, 300, 30);
	Rect layerCheckRect = new Rect(365, 0, 300, 30);
	Rect resDatRect = new Rect(55, 30, 300, 30);
	Rect abDatRect = new Rect(55, 60, 300, 30);
	Rect MFMonoRect = new Rect(55, 90, 300, 30);
	Rect BaseSystemRect = new Rect(55, 120, 300, 30);
	Rect AbLoadRect = new Rect(55, 150, 300, 30);
	Rect coroutineCheckRect = new Rect(55, 180, 300, 30);
    Rect protocolCheckRect = new Rect(55, 210, 300, 30);

    /// <summary>
    /// Screen size is read once, when the component's fields are initialised. These four rows
    /// therefore sit 40, 60, 80 and 100 px above the bottom of the screen as it was at that moment.
    /// </summary>
    Rect label = new Rect(0, Screen.height - 40, Screen.width - 100, 20);
    string slabel = string.Empty;
    Rect networkInfoLabel = new Rect(0, Screen.height - 60, Screen.width - 100, 20);
    string slabel2 = string.Empty;
    Rect inputInfoLabel = new Rect(0, Screen.height - 80, Screen.width - 100, 20);
    string slabel3 = string.Empty;
    Rect CacheLabel = new Rect(0, Screen.height - 100, Screen.width - 100, 20);
    string slabel4 = string.Empty;
    #endregion
    protected override void MFAwake()
    {
        base.MFAwake();
        Instance = this;
        // GameLogic.Instance must already exist when this component awakes.
        mFpsCounter.enabled = (GameLogic.Instance.bFps);
        mConsole.SetEnable(GameLogic.Instance.bLog);
    }

    protected override void MFStart()
    {
        base.MFStart();

        // Keeps the overlay and the static Instance valid after scene changes.
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
    }

    /// <summary>
    /// Unity can call OnGUI several times per frame, once for each GUI event, so the labels below
    /// are rebuilt on every call.
    /// </summary>
    void OnGUI()
    {
        // This changes the shared skin, so every GUI.Button drawn afterwards in this pass uses the
        // 14 pt font.
        GUI.skin.button.fontSize = 14;
        if (BuildProject.BPData.GetInstance().BP_Debug)
        {
            slabel = "[Memory:]" + PlatformMgr.PluginGetUsedMemory().ToString("F2") + "MB";
            slabel += "[Device:]" + PlatformMgr.PluginGetDeviceType().ToString();
            slabel += "[UUID:]" + PlatformMgr.PluginGetUUID().ToString();
            GUI.Label(label, slabel);
            slabel2 = "[NetworkStatus:]" + PlatformMgr.PluginGetNetworkStatus().ToString();
            GUI.Label(networkInfoLabel, slabel2);
            slabel3 = "[Input.acceleration:] " + Input.acceleration.ToString();
            GUI.Label(inputInfoLabel, slabel3);
            // Caching reports bytes, and dividing twice by 1024 gives MB. For example, 52428800
            // bytes is shown as 50.00MB.
            slabel4 = "[Caching spaceOccupied:]" + (Caching.spaceOccupied / 1024f / 1024f).ToString("F2") + "MB";
            slabel4 += "[Caching spaceFree:]" + (Caching.spaceFree / 1024f / 1024f).ToString("F2") + "MB";
            GUI.Label(CacheLabel, slabel4);
        }

        if (BuildProject.BPData.GetInstance().BP_Debug)
        {
            // GUI.Button returns true only for the click event, so each click flips show exactly
            // once.
            if (GUI.Button(new Rect(0, 30, 50, 30), "Toogle"))
            {
                show = !show;
            }
            if (show)
            {
                // The label shows the live DisplayNode and Image reference counts; a click logs
                // the node count again.
                if (GUI.Button(nodeCheckRect, "NodeCount: " +
                CommonUI.Node.DisplayNode.GetDisplayNodeReferenceCount() +
                " ImageCount: " + CommonUI.Display.Image.GetImageReference()))
                {
                    OutPutDisplayNodeInfo();
                }
                if (GUI.Button(coroutineCheckRect, "Coroutine: " +
                CoroutineManager.GetCoroutineReferenceCount()))
                {
                    OutputCoroutine();
                }

                // Shows how many sent protocols are still in NetModule.listWaitForResponsePc.
                if (GUI.Button(protocolCheckRect, "protocol: " +
                    Talnenia.Net.NetModule.listWaitForResponsePc.Count))
                {
                    OutputProtocol();
                }
                // Shows the child count of each UI stage layer, from Alert through Loading.
                if (GUI.Button(layerCheckRect, " Alert: " +
                     MFUISystem.UIStage.GetLayer(UILayer.Alert).NumChildren + " UI: " +
                     MFUISystem.UIStage.GetLayer(UILayer.UI).NumChildren + " HUD: " +
                     MFUISystem.UIStage.GetLayer(UILayer.HUD).NumChildren + " FUN: " +
                     MFUISystem.UIStage.GetLayer(UILayer.FUN).NumChildren + " Tip: " +
                     MFUISystem.UIStage.GetLayer(UILayer.Tip).NumChildren + " GongGao: " +
                     MFUISystem.UIStage.GetLayer(UILayer.GongGao).NumChildren + " Loading: " +
                     MFUISystem.UIStage.GetLayer(UILayer.Loading).NumChildren))
                {
                    OutPutLayerNodeInfo();
                }
                if (GUI.Button(resDatRect, "ResData: " +
                     ResData.mRef))
                {
                    OutputDisplayResData();
                }
                if (GUI.Button(abDatRect, "ABData: " +
                    ABData.mRef))
                {
                    OutputABData();
                }


                if (GUI.Button(MFMonoRect, "MFMonoBehaviour: " +
                    MFMonoBehaviour.mRef))
                {
                    OutputMFMonoBehaviour();
                }


                if (GUI.Button(BaseSystemRect, "BaseSystem: " +
                    GameSystemBase.mRef))
                {
                    OutputGameSystem();
                }

                // Shows two ABLoad counters side by side: mRef, then mRefRelease.
                if (GUI.Button(AbLoadRect, "ABLoad: " +
                    AssetBundleEditor.ABLoad.mRef + " " + AssetBundleEditor.ABLoad.mRefRelease))
                {
                    OutputABLoad();
                }



			    // AbLoadRect.height is 30, so the version, data path and network rows are placed
			    // at y=80, 130 and 180.
			    if (!string.IsNullOrEmpty(GameLogic.Instance.Version))
			    {
				    GUI.Label(new Rect(0, AbLoadRect.height+50, Screen.width, 50),
					    "[GameDebug Version:]" + GameLogic.Instance.Version);
			    }
			    if (!string.IsNullOrEmpty(DataPath))
			    {
				    GUI.Label(new Rect(0, AbLoadRect.height + 100, Screen.width, 50),
					    "[GameDebug DataPath:]" + DataPath);
			    }
			    // Builds one line that joins the five address fields of ProjectSystem after the
			    // "Net:" tag.
			    string infoText = string.Format(
				    "{0} 资源ip地址：{1}{2} 一账通地址：{3} 游戏包地址:{4} 代理服务地址:{5}", "Net:",
				    ProjectSystem.UPDATE_REMOTE_ROOT_URL, ProjectSystem.UPDATE_FILE_NAME, ProjectSystem.MF_YHT_URL,
				    ProjectSystem.MF_GAME_URL, ProjectSystem.PROXY_URL);
			    GUI.Label(new Rect(100, AbLoadRect.height + 150, (Screen.width - 100), 20), infoText);
            }
        }
    }
    void OutPutDisplayNodeInfo()
    {
        Debuger.Log("DisplayNode Count: " + CommonUI.Node.DisplayNode.GetDisplayNodeReferenceCount());
    }


    void OutPutLayerNodeInfo()
    {
    }
    void OutputCoroutine()
    {
    }
    void OutputProtocol()
    {
    }
    /// <summary>
    /// Dumps the ResData list to the log, then writes it to AllABDataList.txt. File.WriteAllText
    /// replaces any earlier file of that name, and an IO exception propagates out of OnGUI.
    /// </summary>
    void OutputDisplayResData()
    {
        string infoText = ResData.DumpAllResDataList();
        Debuger.Log(infoText);
        string infoFile = ProjectSystem.StorageFolder + "/AllABDataList.txt";
        Debuger.Log(infoFile);
        File.WriteAllText(infoFile, infoText);
    }

    /// <summary>
    /// Same dump-log-write pattern as the ResData button, using the ABData list and
    /// AllABDataInfo.txt.
    /// </summary>
    void OutputABData()
    {
        string infoText = ABData.DumpAllABDataList();
        Debuger.Log(infoText);
        
        string infoFile = ProjectSystem.StorageFolder + "/AllABDataInfo.txt";
        Debuger.Log(infoFile);
        File.WriteAllText(infoFile, infoText);
    }

    /// <summary>
    /// Writes the MFMonoBehaviour list to AllMFMonoBehaviourInfo.txt, replacing the previous dump.
    /// </summary>
    void OutputMFMonoBehaviour()
    {
        string infoText = MFMonoBehaviour.DumpMFMonoBehaviourList();
        Debuger.Log(infoText);
        string infoFile = ProjectSystem.StorageFolder + "/AllMFMonoBehaviourInfo.txt";
        Debuger.Log(infoFile);
        File.WriteAllText(infoFile, infoText);
    }

    /// <summary>
    /// Writes the GameSystemBase list to AllGameSystemBaseInfo.txt, replacing the previous dump.
    /// </summary>
    void OutputGameSystem()
    {
        string infoText = GameSystemBase.DumpGameSystemBaseList();
        Debuger.Log(infoText);
        string infoFile = ProjectSystem.StorageFolder + "/AllGameSystemBaseInfo.txt";
        Debuger.Log(infoFile);
        File.WriteAllText(infoFile, infoText);
    }

    void OutputABLoad()
    {
        // The full ABLoad list comes first and the not-released list is appended after it, both in
        // one file.
        string infoText = AssetBundleEditor.ABLoad.DumpAllABLoadList() + AssetBundleEditor.ABLoad.DumpAllNotReleaseAbLoadList();
        Debuger.Log(infoText);

        string infoFile = ProjectSystem.StorageFolder + "/AllABLoadInfo.txt";
        Debuger.Log(infoFile);
        File.WriteAllText(infoFile, infoText);
    }


    void UpdateFPS()
    {
        Debuger.Log("fpsinfo   " + "CurrentFPS : " + FpsCounter.fps
            + "\t CurrentScene : " + Application.loadedLevelName);

        ABFileLog.Write("fpsinfo.txt", LogType.Log,"CurrentFPS : " + FpsCounter.fps
            + "\t CurrentScene : " + Application.loadedLevelName);
    }
}
