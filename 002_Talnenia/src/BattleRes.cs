/*
 * Loads and caches battle assets (prefabs, effects, audio clips, materials and textures) from
 * asset bundles, and plays battle sounds and camera effects. Every load goes through LoadBundle,
 * which first asks BattlePool for a cached object and calls back at once. On a miss it records a
 * pending BundleDone in mBDList and asks AssetBundleUti to load; AssetBundleUtiCallBack later
 * matches the finished url and resource name, stores the data in the pool and invokes the stored
 * callback. Avatars take a separate path through Assembler and wait in mAvatar until
 * HandleModelProf sees their id. Start must run before any load because it creates the pool and
 * subscribes both finish events, and Clear unsubscribes them and releases the audio sources, the
 * pool and pending requests.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class BattleRes
{
    /// <summary>
    /// Pending request record used by two queues: mBDList entries use url, resname, type, done and
    /// parameters, while mAvatar entries use only avatar and done.
    /// </summary>
    private struct BundleDone
    {
        public uint avatar;
        public string url;
        public string resname;
        public Type type;
        public BattleRes.LoadDone done;

        /// <summary>
        /// Per-request options handed back to the callback; LoadBundle fills in a new instance when
        /// the caller gave none, so AssetBundleUtiCallBack can read LoadType without a null check.
        /// </summary>
        public BundleParameters parameters;

        
    }

    private GameObject MapObject;
    private GameObject MapNav;

    //声音
    private AudioSource mASource;		//非循环播放的音源
    private AudioSource mASourceBg;		//循环的背景音乐
    /// <summary>
    /// Set by PauseSound; while true, Update does not restart a stopped background track.
    /// </summary>
    private bool IsPauseBgm = false;
   
    /// <summary>
    /// Bundle loads waiting for AssetBundleUti.OnFinishLoading, matched by url and resource name.
    /// </summary>
    private List<BattleRes.BundleDone> mBDList;

    //摄像机
    private Camera mMainCamera;
    private EffectCamera mEffectCamera;

    /// <summary>
    /// Avatar requests waiting for Assembler to finish, matched by the id returned from
    /// Assembler.Create.
    /// </summary>
    private List<BattleRes.BundleDone> mAvatar;
    private UnitEffectMono mEffect;

    private BattlePool Pool;

    public LoadStageOK StageOK;

    /// <summary>
    /// Distance limits for effect sound and camera shake; LoadZone resets both by battle type, and
    /// PlayEffect compares its dis argument against them.
    /// </summary>
    private float mSoundDistance = BattleConst.SOUNDCTDISTANCE;
    private float mShakeDistance = BattleConst.SHAKECTDISTANCE;


    public BattleRes()
    {
        mBDList = new List<BattleRes.BundleDone>();
        mAvatar = new List<BattleRes.BundleDone>();
    }

    /// <summary>
    /// Matches one path segment followed by "/../"; StringBack replaces each match with "/" to
    /// collapse parent references.
    /// </summary>
    public static string BackString = "/[^/]*/\\.\\./";
    /// <summary>
    /// Creates the two 2D audio sources with fixed pitch and volume, mutes them from the BattleAPI
    /// flags, points BundlePath at StreamingAssets and subscribes to both finish events; loads made
    /// before this call would find Pool null.
    /// </summary>
    public void Start()
    {
        mASourceBg = SoundUtility.Get2DAudioSource("BattleBg");
        mASourceBg.pitch = 1;
        mASourceBg.volume = 1;
        mASourceBg.dopplerLevel = 0;
        mASourceBg.mute = !BattleAPI.PLAYBGM;
        mASource = SoundUtility.Get2DAudioSource("Battle");
        mASource.pitch = 1;
        mASource.volume = 1;
        mASource.dopplerLevel = 0;
        mASource.mute = !BattleAPI.PLAYSOUND;
        BundlePath.PathURL = ProjectSystem.StreamingAssets;
        BundlePath.PathRoot = ProjectSystem.StreamingAssetsFolder + "/";
        AssetBundleUti.OnFinishLoading += AssetBundleUtiCallBack;
        Pool = new BattlePool();
        Assembler.GetInstance().OnFinishLoading += HandleModelProf;
    }

    private string BGM;
    private bool IsPlayingBg = false;

    /// <summary>
    /// Called each frame from BattleScene.Update.
    /// </summary>
    public void Update()
    {
        // When the background track was playing and has stopped without a pause, the flag is
        // cleared and BGM is reloaded; clearing it first stops later frames from requesting the
        // clip again while it loads, and LoadSoundOK sets it back once the clip plays.
        if (!IsPauseBgm && IsPlayingBg && mASourceBg != null && !mASourceBg.isPlaying)
        {
            IsPlayingBg = false;
            LoadSound(BGM, true);
        }

        //修改音调系数
        if (mASource != null && mASourceBg != null)
        {
            // One-shot sounds follow game speed: at Time.timeScale 2 they play at double pitch,
            // while the looping background source keeps pitch 1.
            mASource.pitch = Time.timeScale;
        }
    }

    /// <summary>
    /// Loads no map file: it picks the distance limits, caches the main camera and its
    /// EffectCamera, and calls done(null, null) before returning.
    /// </summary>
    public void LoadZone(string file, LoadDone done)
    {
        // PVP and PaiWei battles use the fixed constants; every other type uses the current
        // BattleConst.EFFECTDISTANCE for both limits.
        if (BattleAPI.Type == BattleType.PVP || BattleAPI.Type == BattleType.PaiWei)
        {
            mSoundDistance = BattleConst.SOUNDCTDISTANCE;
            mShakeDistance = BattleConst.SHAKECTDISTANCE;
        }
        else
        {
            mSoundDistance = BattleConst.EFFECTDISTANCE;
            mShakeDistance = BattleConst.EFFECTDISTANCE;
        }

        mMainCamera = Camera.main;
        if (mMainCamera != null)
        {
            mEffectCamera = mMainCamera.GetComponent<EffectCamera>();
        }
        done(null,null);
    }

    /// <summary>
    /// Remembers the file so Update can reload it, then starts it as a looping sound.
    /// </summary>
    public void LoadBGM(string file)
    {
        BGM = file;
        LoadSound(BGM, true);
    }

    /// <summary>
    /// Loads the object named after the file plus "_nav" from the same bundle; for example,
    /// "/Maps/m1.assetBundles" gives resource "m1_nav".
    /// </summary>
    private void LoadMapNav(string flie, LoadDone done)
    {
        string resname = Path.GetFileNameWithoutExtension(flie) + "_nav";
        LoadGameObject(flie, resname, done);
    }

    public void ShowMap(bool show)
    {
        if (MapObject != null)
        {
            MapObject.SetActive(show);
        } 
    }

    /// <summary>
    /// Hides or shows the navigation mesh by toggling every MeshRenderer under it, leaving the
    /// object itself active.
    /// </summary>
    public void ShowNav(bool show)
    {
        if (MapNav != null)
        {
            MeshRenderer[] Meshes = MapNav.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer Mesh in Meshes)
            {
                Mesh.enabled = show;
            }
        }
    }

    /// <summary>
    /// If Assembler already holds the finished object, the callback runs immediately; otherwise the
    /// request waits in mAvatar for HandleModelProf.
    /// </summary>
    public void LoadAvatar(AssemblerInfo avatar, LoadDone LoadAvatarOK)
    {
        uint AvatarID = Assembler.GetInstance().Create(avatar, this);

        if (Assembler.GetInstance().GetObject(AvatarID) != null)
        {
            LoadAvatarOK(Assembler.GetInstance().GetObject(AvatarID), null);
        }
        else
        {
            BattleRes.BundleDone bd = new BattleRes.BundleDone();
            bd.avatar = AvatarID;
            bd.done = LoadAvatarOK;
            mAvatar.Add(bd);
        }
    }
    /// <summary>
    /// Assembler finish handler: serves the most recently queued request with this id, removes it
    /// and stops, so each event answers at most one request.
    /// </summary>
    private void HandleModelProf(uint id)
    {
        for (int i = mAvatar.Count - 1; i >= 0; i--)
        {
            BattleRes.BundleDone bd = mAvatar[i];
            if (bd.avatar == id)
            {
                mAvatar.RemoveAt(i);
                if (bd.done != null)
                    bd.done(Assembler.GetInstance().GetObject(id), null);
                break;
            }
        }
    }

    /// <summary>
    /// The unit id goes into the parameters so LoadBundle passes it to Pool.GetObject along with
    /// the resource name.
    /// </summary>
    public void LoadUnit(string fileName, LoadDone LoadUnitOK, int id)
    {
        BundleParameters p = new BundleParameters();
        p.UnitId = id;
        
        LoadGameObject(fileName, LoadUnitOK, p);
    }

    /// <summary>
    /// Plays every part an effect defines: camera shake, camera animation, sound and a visual
    /// object. dis defaults to 0, so callers that omit it pass both distance checks whenever the
    /// limits are positive.
    /// </summary>
    public void PlayEffect(CommonAI.Zone.LaunchEffect effect, GameObject target, Vector3 pos, Vector3 ang, float dis = 0, int id = -1)
    {
        if (effect != null)
        {
            if (BattleAPI.EFFECTSHAKE && effect.EarthQuakeMS > 0 && dis < mShakeDistance)
            {
                if (mMainCamera != null)
                {
                    // Shakes the camera equally on all three axes; EarthQuakeMS is in
                    // milliseconds, so 500 gives a 0.5 second shake.
                    iTween.ShakeRotation(mMainCamera.gameObject, new Vector3(effect.EarthQuakeXYZ, effect.EarthQuakeXYZ, effect.EarthQuakeXYZ), effect.EarthQuakeMS / 1000.0f);
                }
            }
            if (!(string.IsNullOrEmpty(effect.CameraAnimation)))
            {
                CameraAction(effect.CameraAnimation);
            }
            if (!(string.IsNullOrEmpty(effect.SoundName)) && dis < mSoundDistance)
            {
                LoadSound(effect.SoundName);
            }

            if (!(string.IsNullOrEmpty(effect.Name)))
            {
                // Placement data travels with the request and is applied in LoadEffectOK once the
                // object arrives.
                BundleParameters p = new BundleParameters();
                p.UnitId = id;
                p.hasFather = effect.BindBody;
                p.fatherName = effect.BindPartName;
                p.target = target;
                p.pos = pos;
                p.ang = ang;
                p.effectName = effect.Name;
                p.ScaleToBodySize = effect.ScaleToBodySize;
                LoadGameObject(effect.Name, new LoadDone(LoadEffectOK), p);
            }
        }
    }

    /// <summary>
    /// A nonzero ScaleToBodySize sets a uniform scale. With a target, the effect copies the
    /// target's world pose and, when bound, is parented to the named attach point or to the target
    /// root with zero local offset. Without a target, a nonzero pos places it at pos and ang. Only
    /// the bound and positioned cases activate the object; an effect with neither a target nor a
    /// pos is left where the pool put it.
    /// </summary>
    private void LoadEffectOK(UnityEngine.Object o, BundleParameters p)
    {
        if (o != null && o is GameObject)
        {
            GameObject g = o as GameObject;
            //特效按照身体大小缩放
            if (p.ScaleToBodySize != 0)
            {
                g.transform.localScale = new Vector3(p.ScaleToBodySize, p.ScaleToBodySize, p.ScaleToBodySize);
            }
            if (p.target != null)
            {
                g.transform.position = p.target.transform.position;
                g.transform.rotation = p.target.transform.rotation;
                if (p.hasFather && p.target != null)
                {
                    Transform father = p.target.transform;
                    // Falls back to the target root when no part name is given or FindAttach finds
                    // nothing.
                    if (!(string.IsNullOrEmpty(p.fatherName)) && GameMenuCommon.FindAttach(p.target, p.fatherName) != null)
                    {
                        father = GameMenuCommon.FindAttach(p.target, p.fatherName).transform;
                    }
                    g.transform.parent = father;
                    g.transform.localPosition = Vector3.zero;
                    g.transform.localEulerAngles = Vector3.zero;
                    g.SetActive(true);
                }
            }
            else if (p.pos != Vector3.zero)
            {
                g.transform.position = p.pos;

                g.transform.eulerAngles = p.ang;
                g.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Stop, pause and resume are forwarded to BattlePool with the unit id and effect name, with -1
    /// as the default id.
    /// </summary>
    public void StopEffect(string effectname, int id = -1)
    {
        Pool.StopEffect(id, effectname);
    }

    public void PauseEffect(string effectname, int id = -1)
    {
        Pool.PauseEffect(id, effectname);
    }

    public void RegainEffect(string effectname, int id = -1)
    {
        Pool.RegainEffect(id, effectname);
    }

    public void HongPing(bool show)
    {
        if (mEffectCamera != null)
        {
            mEffectCamera.HongPing(show);
        }
    }

    /// <summary>
    /// Runs only when both cameras were cached by LoadZone.
    /// </summary>
    public void CameraAction(string act)
    {
        if (mEffectCamera != null && mMainCamera != null)
        {
            mEffectCamera.PlayAnimation(act);
        }
    }

    /// <summary>
    /// Looping requests carry isLoop and the name in parameters; one-shot requests send null
    /// parameters, which LoadSoundOK treats as one-shot.
    /// </summary>
    public void LoadSound(string name, bool isLoop = false)
    {
        if (isLoop)
        {
            BundleParameters p = new BundleParameters();
            p.isLoop = isLoop;
            p.soundName = name;
            LoadAudioClip(name, new LoadDone(LoadSoundOK), p);
        }
        else
        {
            LoadAudioClip(name, new LoadDone(LoadSoundOK));
        }
    }

    /// <summary>
    /// A looping clip replaces the background clip, starts it and records it as BGM for Update's
    /// restart check; any other clip plays once on mASource, overlapping earlier one-shots.
    /// </summary>
    private void LoadSoundOK(UnityEngine.Object o, BundleParameters p)
    {
        if (o != null && o is AudioClip)
        {
            if (p != null && p.isLoop)
            {
                mASourceBg.clip = o as AudioClip;
                mASourceBg.Play();
                IsPlayingBg = true;
                BGM = p.soundName;
            }
            else
            {
                mASource.PlayOneShot(o as AudioClip);
            }
        }
        o = null;
    }

    /// <summary>
    /// Has no effect before Start or after Clear, when the background source is null.
    /// </summary>
    public void PauseSound(bool pause)
    {
        if (mASourceBg != null)
        {
            IsPauseBgm = pause;
            if (pause)
            {
                mASourceBg.Pause();
            }
            else
            {
                mASourceBg.Play();
            }
        }
    }

    /// <summary>
    /// Applies the option values to the region map and to both sources: Music controls the
    /// background source and Sound the effect source.
    /// </summary>
    public void SoundSetting()
    {
        RegionMapMgr.EnableSoundEffect(OptionsSystem.Option.Sound, OptionsSystem.Option.IsFirstLogin);
        mASourceBg.mute = !OptionsSystem.Option.Music;
        mASource.mute = !OptionsSystem.Option.Sound;
    }

    /// <summary>
    /// Preload entry: paths containing "assetBundles" load as GameObject and anything else as
    /// AudioClip. ResType.Before makes a fresh load call back with a null object once the data is
    /// in the pool, while a pool hit calls back with the object.
    /// </summary>
    public void LoadBefore(string flie, LoadDone done)
    {
        BundleParameters p = new BundleParameters();
        p.LoadType = ResType.Before;

        if (flie.IndexOf("assetBundles") > -1)
        {
            LoadGameObject(flie, done, p);
        }
        else
        {
            LoadAudioClip(flie, done, p);
        }
    }

    /// <summary>
    /// Unsubscribes first so loads finishing during or after teardown no longer reach this
    /// instance, then releases resources.
    /// </summary>
    public void Clear()
    {
        AssetBundleUti.OnFinishLoading -= AssetBundleUtiCallBack;
        Assembler.GetInstance().OnFinishLoading -= HandleModelProf;
        ClearI();
    }
    private void ClearI()
    {
        // Releases in order the light map, the cached cameras, both audio source objects, the
        // pool, and then the parameters of pending bundle requests.
        SceneEnviron.ResetLightMap();

        mEffectCamera = null;
        mMainCamera = null;

        if (mASource != null)
        {
            BattlePool.Destroy(mASource.gameObject);
            mASource = null;
        }
        if (mASourceBg != null)
        {
            BattlePool.Destroy(mASourceBg.gameObject);
            mASourceBg = null;
        }
        if (Pool != null)
        {
            Pool.Clear();
            Pool = null;
        }

        for (int i = mBDList.Count - 1; i >= 0; i--)
        {
            BattleRes.BundleDone p = mBDList[i];
            p.parameters.Dispose();
            p.parameters = null;
            p.done = null;
        }
        mBDList.Clear();
	}

    #region LoadCommon
    public void LoadGameObject(string fileName, LoadDone GameObjectOK)
    {
        LoadGameObject(fileName, string.Empty, GameObjectOK, null);
    }
    public void LoadGameObject(string fileName, LoadDone GameObjectOK,BundleParameters p)
    {
        LoadGameObject(fileName, string.Empty, GameObjectOK, p);
    }
    public void LoadGameObject(string fileName, string resName, LoadDone GameObjectOK)
    {
        LoadGameObject(fileName, resName, GameObjectOK,null);
    }
    /// <summary>
    /// A null or empty fileName returns without loading and without calling GameObjectOK; the
    /// Material, AudioClip and Texture2D loaders follow the same rule.
    /// </summary>
    public void LoadGameObject(string fileName, string resName, LoadDone GameObjectOK,BundleParameters p)
    {
        if (!string.IsNullOrEmpty(fileName))
            LoadBundle(fileName, resName, GameObjectOK, typeof(GameObject), p);
    }

    public void LoadMaterial(string fileName, LoadDone MaterialOK)
    {
        LoadMaterial(fileName, string.Empty, MaterialOK, null);
    }
    public void LoadMaterial(string fileName, string resName, LoadDone MaterialOK, BundleParameters p)
    {
        if (!string.IsNullOrEmpty(fileName))
            LoadBundle(fileName, resName, MaterialOK, typeof(Material), p);
    }

    public void LoadAudioClip(string fileName, LoadDone AudioClipOK)
    {
        LoadAudioClip(fileName, string.Empty, AudioClipOK, null);
    }
    public void LoadAudioClip(string fileName, LoadDone AudioClipOK,BundleParameters p)
    {
        LoadAudioClip(fileName, string.Empty, AudioClipOK, p);
    }
    public void LoadAudioClip(string fileName, string resName, LoadDone AudioClipOK,BundleParameters p)
    {
        if (!string.IsNullOrEmpty(fileName))
            LoadBundle(fileName, resName, AudioClipOK, typeof(AudioClip),p);
    }

    public void LoadTexture2D(string fileName, string resName, LoadDone Texture2DOK)
    {
        LoadTexture2D(fileName, resName, Texture2DOK, null);
    }
    public void LoadTexture2D(string fileName, string resName, LoadDone Texture2DOK, BundleParameters p)
    {
        if (!string.IsNullOrEmpty(fileName))
            LoadBundle(fileName, resName, Texture2DOK, typeof(Texture2D), p);
    }

    /// <summary>
    /// Uses resName when given; otherwise it takes the bundle file name without extension, so
    /// "/Region/Main_Camera(FIGHT).assetBundles" yields "Main_Camera(FIGHT)". If
    /// GetFileNameWithoutExtension throws, the exception is swallowed and resName is returned
    /// unchanged.
    /// </summary>
    private string FormatRes(string bundlePath, string resName)
    {
        string res = resName;
        if (string.IsNullOrEmpty(res) && !string.IsNullOrEmpty(bundlePath))
        {
            try
            {
                res = Path.GetFileNameWithoutExtension(bundlePath);
            }
            catch (Exception)
            {

            }
        }
        return res;
    }

    private string FormatUrl(string bundlePath)
    {
        //StreamingAssets的路径
        string url = ProjectSystem.StreamingAssets + bundlePath;
        //本地编辑模式下走文件系统
        if (BattleAPI.Type == BattleType.Editor)
        {
            //本地编辑模式下地形平台不同 file加载地图会出问题
            if (bundlePath.IndexOf("Region") > -1)
            {
                url = "file://"+Application.streamingAssetsPath+"/PC" + bundlePath;
            }
            else
            {
                url = BundlePath.PathURL + bundlePath;
            }
        }

        if (url.ToLower().EndsWith(".ogg", true, System.Globalization.CultureInfo.CurrentCulture)
            || url.ToLower().EndsWith(".wav", true, System.Globalization.CultureInfo.CurrentCulture))
        {
            // .ogg and .wav names are switched to .mp3 by cutting the last four characters, so
            // ".../hit.wav" becomes ".../hit.mp3".
            url = url.Substring(0, url.Length - 4) + ".mp3"; 
        }
        return url;
    }

    /// <summary>
    /// Pool hits call back synchronously with the object cast to the requested type; a type outside
    /// the four handled ones gets no callback. Misses register a BundleDone and then request the
    /// bundle; when GetAB returns false, the entry is removed and the callback receives null
    /// immediately.
    /// </summary>
    private void LoadBundle(string bundlePath, string resName, LoadDone nd, Type type, BundleParameters p)
    {
        resName = FormatRes(bundlePath, resName);

        // Requests without parameters look up the pool with unit id -1.
        UnityEngine.Object o = Pool.GetObject(resName, p != null ? p.UnitId : -1);
        if (o != null)
        {
            if (type == typeof(GameObject))
            {
                nd(o as GameObject, p);
            }
            else if (type == typeof(AudioClip))
            {
                nd(o as AudioClip, p);
            }
            else if (type == typeof(Material))
            {
                nd(o as Material, p);
            }
            else if (type == typeof(Texture2D))
            {
                nd(o as Texture2D, p);
            }
        }
        else
        {
            string url = FormatUrl(bundlePath);

            BattleRes.BundleDone bd = new BundleDone();
            bd.url = url;
            bd.done = nd;
            bd.resname = resName;
            bd.type = type;
            if (p != null)
                bd.parameters = p;
            else
                bd.parameters = new BundleParameters();

            // Registered before GetAB so the entry is already in the list whenever OnFinishLoading
            // reports this url.
            mBDList.Add(bd);
            if (BattleAPI.Type == BattleType.Editor)
            {
                // Editor mode names the asset bundle data type explicitly; other modes use the
                // three-argument GetAB.
                if (!AssetBundleUti.GetAB(url, resName, type, AssetBundleEditor.ABDataType.AssetBundle))
                {
                    mBDList.Remove(bd);
                    nd(null, p);
                    bd.parameters.Dispose();
                    bd.parameters = null;
                    bd.done = null;
                }
            }
            else
            {
                if (!AssetBundleUti.GetAB(url, resName, type))
                {
                    mBDList.Remove(bd);
                    nd(null, p);
                    bd.parameters.Dispose();
                    bd.parameters = null;
                    bd.done = null;
                }
            }
        }
    }

    /// <summary>
    /// OnFinishLoading handler: scans newest first for an entry with the same url and resource
    /// name, handles only that one, then removes it. On success the loaded data is added to the
    /// pool under resname. Preloads (ResType.Before) receive null, and other requests receive the
    /// pool object for their unit id, cast to the finished type. If the loaded data or the pool
    /// object is null, no callback runs but the entry is still removed. On failure the callback
    /// receives null.
    /// </summary>
    private void AssetBundleUtiCallBack(string url, string resname,Type type, bool success = true, string errorcode = "")
    {
        for (int i = mBDList.Count - 1; i >= 0; i--)
        {
            BattleRes.BundleDone p = mBDList[i];
            if (p.url == url && p.resname == resname)
            {
                if (success && p.done != null)
                {
                    ABData ab = AssetBundleUti.GetObject(url, resname, type);
                    if (ab != null)
                    {
                        Pool.AddItem(resname, p.type, ab);

                        if (p.parameters.LoadType == ResType.Before)
                        {
                            p.done(null,p.parameters);
                        }
                        else
                        {
                            UnityEngine.Object o = Pool.GetObject(resname, p.parameters != null ? p.parameters.UnitId : -1);
                            if (o != null)
                            {
                                if (type == typeof(GameObject))
                                {
                                    p.done(o as GameObject, p.parameters);
                                }
                                else if (type == typeof(AudioClip))
                                {
                                    p.done(o as AudioClip,p.parameters);
                                }
                                else if (type == typeof(Material))
                                {
                                    p.done(o as Material, p.parameters);
                                }
                                else if (type == typeof(Texture2D))
                                {
                                    p.done(o as Texture2D, p.parameters);
                                }
                            }
                        }
                    }
                    ab = null;
                }
                else
                {
                    p.done(null, p.parameters);
                }
                mBDList.RemoveAt(i);


                break;
            }
        }
    }

    /// <summary>
    /// Repeats the replacement until no match remains, because one pass cannot collapse nested
    /// references: "/a/b/../../c" becomes "/a/../c" and then "/c".
    /// </summary>
    public static void StringBack(ref string s)
    {
        while (System.Text.RegularExpressions.Regex.IsMatch(s, BackString))
        {
            s = System.Text.RegularExpressions.Regex.Replace(s, BackString, "/");
        }
    }

    #endregion
    /// <summary>
    /// Load callback: receives the loaded object (null on failure, for preloads and from LoadZone)
    /// and the request's parameters, which may be null.
    /// </summary>
    public delegate void LoadDone(UnityEngine.Object obj, BundleParameters parameters);
    public delegate void LoadStageOK(UnityEngine.GameObject o);
}
