using System;
using System.Collections.Generic;
using System.IO;
using AssetBundleEditor;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Loads the client's asset bundles (the component on the __AssetBundleUti prefab). GetAB and
/// GetABScene queue a load and return true; the loads finish in a later frame (after the
/// WaitFrame frames) and report through OnFinishLoading / OnSceneFinishLoading; GetObject and
/// GetObjectScene then hand out the result. A load succeeds when the bundle file exists. The
/// bundles carry no art here: a GameObject asset is an empty object named after the resource (an
/// effect's also carries the UnitEffectMono every effect prefab has; a mount's the BoxCollider and
/// riding point "zuoji" PlayerFactory reads from every mount model), other assets come from
/// Resources under the resource name. With the setting ART_PLACEHOLDERS=1
/// (StreamingAssets/config/project.txt) a missing bundle file is answered the same way instead of
/// failing.
/// </summary>
public class AssetBundleUti : MonoBehaviour
{
    public delegate void AssetBundleUtiHandler(string url, string resname, Type type, bool success, string errorcode);
    public delegate void AssetBundleSceneUtiHandler(string url, string resname, bool success, string errorcode);

    /// <summary>Fired when a GetAB load finishes.</summary>
    public static event AssetBundleUtiHandler OnFinishLoading;
    /// <summary>Fired when a GetABScene load finishes.</summary>
    public static event AssetBundleSceneUtiHandler OnSceneFinishLoading;

    /// <summary>Whether loaded objects may play particle effects (an option).</summary>
    public static bool ShowParticleSys = true;
    /// <summary>Skinning quality of loaded characters (an option).</summary>
    public static SkinQuality ShowSkinMeshRenderer = SkinQuality.Auto;
    /// <summary>Frames that pass before loads finish again (SceneManager.Enter sets 1).</summary>
    public static int WaitFrame = 0;

    private class Request
    {
        public string m_Url;
        public string m_ResName;
        public Type m_Type;
        public ABDataType m_ABType;
        public bool m_Scene;
    }

    /// <summary>Parts of the url that mark an effect bundle: the effect folders, ef_ names, the tap marker.</summary>
    private static readonly string[] EffectBundles = { "/effect/", "/ef_", "/yidong_mubiao_" };

    /// <summary>
    /// Whether the bundle is a mount model: Region/ and a mount.csv mountModule (RegionResContainer.GetRidingObjectRes).
    /// </summary>
    private static bool IsMountModel(string url, string resname)
    {
        ADictionary<int, MountCsv> mounts = ItemManager.getInstance.mountMap;
        if (mounts == null || !url.EndsWith("/Region/" + resname + ".assetBundles"))
        {
            return false;
        }
        foreach (MountCsv mount in mounts.Values)
        {
            if (mount.mountModule == resname)
            {
                return true;
            }
        }
        return false;
    }

    private static readonly List<Request> m_Pending = new List<Request>();
    private static readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();
    private static readonly Dictionary<string, ABDataScene> m_Scenes = new Dictionary<string, ABDataScene>();
    private static AssetBundleUti m_Instance;

    protected void Awake()
    {
        m_Instance = this;
    }

    protected void Update()
    {
        ProcessPending();
    }

    protected void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    /// <summary>
    /// Queues the load of resname (of the given type) from the bundle at url. Returns true: the
    /// result always comes through OnFinishLoading. A null url or type is refused (false).
    /// </summary>
    public static bool GetAB(string url, string resname, Type type, ABDataType abType = ABDataType.Null)
    {
        if (string.IsNullOrEmpty(url) || type == null)
        {
            return false;
        }
        Enqueue(new Request { m_Url = url, m_ResName = resname, m_Type = type, m_ABType = abType, m_Scene = false });
        return true;
    }

    /// <summary>
    /// Queues the load of the scene bundle at url; the result comes through OnSceneFinishLoading.
    /// </summary>
    public static bool GetABScene(string url, string resname, Type type, ABDataType abType)
    {
        if (string.IsNullOrEmpty(url))
        {
            return false;
        }
        Enqueue(new Request { m_Url = url, m_ResName = resname, m_Type = type, m_ABType = abType, m_Scene = true });
        return true;
    }

    /// <summary>
    /// The loaded asset: for a GameObject a new instance named "url resname", for other types the
    /// shared asset. Null when nothing was loaded under that name.
    /// </summary>
    public static ABData GetObject(string url, string resname, Type type)
    {
        Object asset;
        lock (m_Pending)
        {
            if (!m_Assets.TryGetValue(Key(url, resname, type), out asset))
            {
                return null;
            }
        }
        ABData data = new ABData(url, resname);
        if (type == typeof(GameObject))
        {
            GameObject go = (GameObject)Object.Instantiate(asset);
            go.name = url + " " + resname;
            go.SetActive(true);
            data.gameobject = go;
        }
        else if (type == typeof(Texture2D))
        {
            data.texture2d = asset as Texture2D;
        }
        else if (type == typeof(AudioClip))
        {
            data.audioclip = asset as AudioClip;
        }
        else if (type == typeof(Material))
        {
            data.material = asset as Material;
        }
        else if (type == typeof(TextAsset))
        {
            data.textasset = asset as TextAsset;
        }
        return data;
    }

    /// <summary>
    /// The scene loaded from url, or null.
    /// </summary>
    public static ABDataScene GetObjectScene(string url)
    {
        ABDataScene data;
        lock (m_Pending)
        {
            m_Scenes.TryGetValue(url, out data);
        }
        return data;
    }

    /// <summary>
    /// Forgets the loaded assets and queued loads (on leaving a scene); scenes handed out stay
    /// with their holders.
    /// </summary>
    public static void CleanByScene()
    {
        List<Object> templates;
        lock (m_Pending)
        {
            templates = new List<Object>(m_Assets.Values);
            m_Assets.Clear();
            m_Scenes.Clear();
            m_Pending.Clear();
        }
        foreach (Object template in templates)
        {
            if (template is GameObject)
            {
                Object.Destroy(template);
            }
        }
    }

    /// <summary>
    /// Finishes the queued loads once WaitFrame frames have passed; called each frame by the
    /// component. Each load finishes on its own: a callback that throws leaves the others to finish.
    /// </summary>
    public static void ProcessPending()
    {
        if (WaitFrame > 0)
        {
            WaitFrame--;
            return;
        }
        List<Request> requests;
        lock (m_Pending)
        {
            if (m_Pending.Count == 0)
            {
                return;
            }
            requests = new List<Request>(m_Pending);
            m_Pending.Clear();
        }
        foreach (Request request in requests)
        {
            try
            {
                if (request.m_Scene)
                {
                    FinishScene(request);
                }
                else
                {
                    Finish(request);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    private static void Enqueue(Request request)
    {
        lock (m_Pending)
        {
            m_Pending.Add(request);
        }
        if (m_Instance == null)
        {
            GameObject go = new GameObject("__AssetBundleUti");
            DontDestroyOnLoad(go);
            m_Instance = go.AddComponent<AssetBundleUti>();
        }
    }

    private static string Key(string url, string resname, Type type)
    {
        return url + "|" + resname + "|" + (type == null ? string.Empty : type.FullName);
    }

    /// <summary>
    /// Null when the bundle file may be used, else why not.
    /// </summary>
    private static string CheckFile(string url)
    {
        string path = ABLoad.ToPath(url);
        if (File.Exists(path))
        {
            return null;
        }
        if (ProjectSystem.GetSetting("ART_PLACEHOLDERS") == "1")
        {
            Debuger.LogWarning("AssetBundleUti: no bundle " + path + ", a placeholder stands in");
            return null;
        }
        return "no bundle file " + path;
    }

    private static void Finish(Request request)
    {
        string error = CheckFile(request.m_Url);
        if (error == null)
        {
            Object asset;
            if (request.m_Type == typeof(GameObject))
            {
                GameObject template = new GameObject(request.m_ResName);
                // A blank model: the units play their animations on it.
                template.AddComponent<Animation>();
                // A region model (a mount among them) carries its box collider and riding point
                // "zuoji": PlayerFactory reads a mount's size from the one and seats the rider on the other.
                if (request.m_Url.Contains("/Region/"))
                {
                    template.AddComponent<BoxCollider>();
                    new GameObject("zuoji").transform.parent = template.transform;
                }
                if (Array.Exists(EffectBundles, part => request.m_Url.Contains(part)))
                {
                    template.AddComponent<UnitEffectMono>();
                }
                if (IsMountModel(request.m_Url, request.m_ResName))
                {
                    template.AddComponent<BoxCollider>();
                    new GameObject("zuoji").transform.parent = template.transform;
                }
                template.SetActive(false);
                DontDestroyOnLoad(template);
                asset = template;
            }
            else
            {
                asset = Resources.Load(request.m_ResName, request.m_Type);
            }
            lock (m_Pending)
            {
                m_Assets[Key(request.m_Url, request.m_ResName, request.m_Type)] = asset;
            }
        }
        else
        {
            Debuger.LogWarning("AssetBundleUti.GetAB " + error);
        }
        AssetBundleUtiHandler handler = OnFinishLoading;
        if (handler != null)
        {
            handler(request.m_Url, request.m_ResName, request.m_Type, error == null, error ?? string.Empty);
        }
    }

    private static void FinishScene(Request request)
    {
        string error = CheckFile(request.m_Url);
        if (error == null)
        {
            ABDataScene data = new ABDataScene(request.m_Url, request.m_ResName);
            data.Create();
            lock (m_Pending)
            {
                m_Scenes[request.m_Url] = data;
            }
        }
        else
        {
            Debuger.LogWarning("AssetBundleUti.GetABScene " + error);
        }
        AssetBundleSceneUtiHandler handler = OnSceneFinishLoading;
        if (handler != null)
        {
            handler(request.m_Url, request.m_ResName, error == null, error ?? string.Empty);
        }
    }
}
