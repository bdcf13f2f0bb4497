// The start's scenes: what Unity's scene and prefab files held, built in code (scripts are found by name).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Registers a builder per scene name (Logo, PreStart, RegistScene, Empty, Stage, the region
    /// scenes) that creates the GameObjects the scene holds, with their scripts and inspector
    /// fields, and the prefabs and Resources objects those scripts instantiate. Scripts are looked
    /// up by class name in the client's assembly; a class that isn't compiled yet is reported once
    /// and left out.
    /// </summary>
    public static class Scenes
    {
        /// <summary>Region scenes of scene.csv (sceneRes), loaded by RegionMapSystem.</summary>
        public static readonly string[] RegionScenes = { "maincity" };

        /// <summary>Seconds each half of the logo movie lasts (LogoPlayMovie.MovieLength).</summary>
        public static float LogoMovieLength = 0.5f;

        /// <summary>The login scene's animation clips (what the login code plays by name).</summary>
        private static readonly string[] LoginClips =
        {
            "cam03", "cam04", "cam05", "Take 001", "dalu_1", "debut", "diqiao", "diqiao_z", "diqiufangda",
            "logofx_lghtshelfstart", "ss_idle_0", "yunwudakai", "zs_idle_1",
        };

        /// <summary>Seconds each login animation clip lasts.</summary>
        public static float LoginClipLength = 0.5f;

        private static readonly HashSet<string> sMissing = new HashSet<string>();
        private static readonly Dictionary<string, GameObject> sPrefabs = new Dictionary<string, GameObject>();

        /// <summary>Class names the scenes name that aren't compiled (so far).</summary>
        public static IEnumerable<string> Missing { get { return sMissing; } }

        public static void Register()
        {
            Engine.RegisterScene("Logo", Loaded(BuildLogo));
            Engine.RegisterScene("PreStart", Loaded(BuildPreStart));
            Engine.RegisterScene("RegistScene", Loaded(BuildRegistScene));
            Engine.RegisterScene("Empty", delegate { });
            Engine.RegisterScene("Stage", Loaded(BuildStage));
            foreach (string region in RegionScenes)
            {
                Engine.RegisterScene(region, Loaded(BuildRegion));
            }
            RegisterResources();
        }

        private static readonly List<GameObject> sLoading = new List<GameObject>();

        /// <summary>
        /// As Unity loads a scene: every object is made with its scripts and inspector fields
        /// first, then the objects wake (Awake, OnEnable) in the order they were made.
        /// </summary>
        private static Action Loaded(Action build)
        {
            return delegate
            {
                sLoading.Clear();
                build();
                GameObject[] made = sLoading.ToArray();
                sLoading.Clear();
                foreach (GameObject go in made)
                {
                    if (go)
                    {
                        go.SetActive(true);
                    }
                }
            };
        }

        /// <summary>A scene GameObject that wakes when the scene has been built.</summary>
        private static GameObject NewObject(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            sLoading.Add(go);
            return go;
        }

        /// <summary>
        /// Sets a script's inspector field to a script of the field's type on the same object (added
        /// when the object has none), as a prefab's reference to its own components.
        /// </summary>
        public static void Wire(Component script, string field)
        {
            if (script == null)
            {
                return;
            }
            FieldInfo f = script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f == null || !typeof(Component).IsAssignableFrom(f.FieldType))
            {
                Console.Error.WriteLine("host: " + script.GetType().Name + " has no script field " + field);
                return;
            }
            Component c = script.gameObject.GetComponent(f.FieldType) ?? script.gameObject.AddComponent(f.FieldType);
            f.SetValue(script, c);
        }

        /// <summary>The client's script class of that name, or null when it isn't compiled.</summary>
        public static Type Script(string name)
        {
            foreach (Assembly a in ScriptAssemblies())
            {
                Type t = a.GetType(name, false) ?? a.GetType("UnityEngine." + name, false);
                if (t != null && typeof(Component).IsAssignableFrom(t))
                {
                    return t;
                }
            }
            if (sMissing.Add(name))
            {
                Console.Error.WriteLine("host: script " + name + " is not compiled; its GameObject goes without it");
            }
            return null;
        }

        private static Assembly[] sAssemblies;

        /// <summary>The assemblies scripts come from: the client, the plug-in, the stand-ins.</summary>
        private static Assembly[] ScriptAssemblies()
        {
            if (sAssemblies == null)
            {
                List<Assembly> list = new List<Assembly>();
                foreach (string n in new string[] { "Talnenia", "HerosCommonPlugins", "Stubs" })
                {
                    try
                    {
                        list.Add(Assembly.Load(new AssemblyName(n)));
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("host: can't load " + n + ": " + e.Message);
                    }
                }
                sAssemblies = list.ToArray();
            }
            return sAssemblies;
        }

        /// <summary>Adds the named scripts that are compiled; returns the first one added.</summary>
        public static Component Add(GameObject go, params string[] scripts)
        {
            Component first = null;
            foreach (string s in scripts)
            {
                Type t = Script(s);
                if (t == null)
                {
                    continue;
                }
                Component c = go.AddComponent(t);
                if (first == null)
                {
                    first = c;
                }
            }
            return first;
        }

        /// <summary>Sets an inspector field of a script (public or serialized private) when both exist.</summary>
        public static void Set(Component script, string field, object value)
        {
            if (script == null)
            {
                return;
            }
            FieldInfo f = script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f == null)
            {
                Console.Error.WriteLine("host: " + script.GetType().Name + " has no field " + field);
                return;
            }
            f.SetValue(script, value);
        }

        /// <summary>A scene GameObject with the named scripts.</summary>
        public static GameObject SceneObject(string name, params string[] scripts)
        {
            GameObject go = NewObject(name);
            Add(go, scripts);
            return go;
        }

        /// <summary>
        /// A prefab (an asset kept out of the scene, as Unity's prefab files are) with the named
        /// scripts; Instantiate makes the scene copies.
        /// </summary>
        public static GameObject Prefab(string name, params string[] scripts)
        {
            GameObject go;
            if (sPrefabs.TryGetValue(name, out go) && go)
            {
                return go;
            }
            go = new GameObject(name);
            go.SetActive(false);
            return Prefab("__prefab/" + name, go, scripts);
        }

        /// <summary>
        /// Makes an object built inactive (with its children) the prefab at a Resources path, with
        /// the named scripts; it stays an asset, and its scene copies wake when instantiated.
        /// </summary>
        public static GameObject Prefab(string path, GameObject go, params string[] scripts)
        {
            Add(go, scripts);
            Resources.Register(path, go);
            go.SetActive(true);
            sPrefabs[go.name] = go;
            return go;
        }

        /// <summary>
        /// An NGUI panel prefab: the panel script, and for each of its inspector fields that holds a
        /// script or GameObject, a child object of that name carrying it (the panel's widgets).
        /// </summary>
        public static GameObject PanelPrefab(string path, string script, int depth = 3)
        {
            GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            go.SetActive(false);
            Component panel = Add(go, script);
            if (panel != null)
            {
                WireChildren(panel, depth);
            }
            return Prefab(path, go);
        }

        /// <summary>
        /// Fills the script's empty script and GameObject fields with child objects named after the
        /// fields; the client's own scripts made that way get theirs filled too (depth levels).
        /// A GameObject made for a field carries a renderer (its material is what such fields are
        /// read for).
        /// </summary>
        public static void WireChildren(Component script, int depth = 3)
        {
            for (Type t = script.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.GetCustomAttributes(typeof(SerializeField), true).Length > 0;
                    if (!serialized || f.GetValue(script) != null)
                    {
                        continue;
                    }
                    if (f.FieldType.IsArray)
                    {
                        // An array of widgets holds one.
                        Type element = f.FieldType.GetElementType();
                        object item = Child(script, f.Name + "0", element, depth);
                        if (item != null)
                        {
                            Array one = Array.CreateInstance(element, 1);
                            one.SetValue(item, 0);
                            f.SetValue(script, one);
                        }
                    }
                    else
                    {
                        object item = Child(script, f.Name, f.FieldType, depth);
                        if (item != null)
                        {
                            f.SetValue(script, item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A child object of the script's object for a field of that type: the GameObject itself (with
        /// a renderer and a blank material), or the script of that type on it; null for other types.
        /// </summary>
        private static object Child(Component script, string name, Type type, int depth)
        {
            if (type == typeof(GameObject))
            {
                GameObject go = new GameObject(name);
                go.transform.parent = script.transform;
                go.AddComponent<MeshRenderer>().material = new Material((Shader)null);
                return go;
            }
            if (!typeof(Component).IsAssignableFrom(type) || type == typeof(Transform) || type.IsAbstract)
            {
                return null;
            }
            GameObject child = new GameObject(name);
            child.transform.parent = script.transform;
            Component c = child.AddComponent(type);
            if (depth > 1 && type.Assembly == script.GetType().Assembly)
            {
                WireChildren(c, depth - 1);
            }
            return c;
        }

        /// <summary>The named script on an object, or null.</summary>
        public static Component Get(GameObject go, string script)
        {
            Type t = Script(script);
            return t == null ? null : go.GetComponent(t);
        }

        /// <summary>The Resources objects the start path loads (Resources.Load of a prefab).</summary>
        private static void RegisterResources()
        {
            GameObject movie = new GameObject("GoPlayMovieNGUI");
            movie.SetActive(false);
            Prefab("GoPlayMovieNGUI", movie);
            // The NGUI panels of UIConstant (loading screens, alert, logo, login earth, battle HUD).
            PanelPrefab("NGUIPrefabs/Common/General_AlertView", "UIAlertViewNew");
            PanelPrefab("NGUIPrefabs/Common/General_NotifyView", "UINotifyView");
            PanelPrefab("NGUIPrefabs/Common/Panel_GeneralFrame", "UIGeneralFrame");
            PanelPrefab("NGUIPrefabs/Loading/PanelScene_Loading", "UIGameLoading");
            PanelPrefab("NGUIPrefabs/Loading/PanelScene_Loading_Mask", "UIGameLoadingMask");
            PanelPrefab("NGUIPrefabs/Loading/PanelNet_Loading", "LoginNetLoading");
            PanelPrefab("NGUIPrefabs/Login/Panel_Logo", "LoginLogo");
            PanelPrefab("NGUIPrefabs/Login/Panel_LoginEarth", "LoginEarthLoad");
            GameObject battle = PanelPrefab("NGUIPrefabs/Battle/Panel_Battle", "BattlePanelManager");
            // The combo counter's and the tip label's tweens and label, read in their Start.
            foreach (string path in new string[] { "m_HitsNum/mNum", "m_HitsNum/mHits1", "m_Tips/m_TipsLabel" })
            {
                Transform t = battle.transform.Find(path);
                if (t != null)
                {
                    Add(t.gameObject, "TweenScale", "TweenAlpha", "TweenPosition", "UILabel");
                }
            }
            // The damage number's digit sprites (five, the longest number shown) and each digit's width.
            Transform hurtTip = battle.transform.Find("m_NumberMgr/hurtTip");
            if (hurtTip != null)
            {
                UISlicedSprite[] digits = new UISlicedSprite[5];
                for (int i = 0; i < digits.Length; i++)
                {
                    GameObject digit = new GameObject("m_CommonNumber" + i);
                    digit.transform.parent = hurtTip;
                    digits[i] = digit.AddComponent<UISlicedSprite>();
                }
                Component tip = Get(hurtTip.gameObject, "HurtTip");
                Set(tip, "m_CommonNumber", digits);
                Set(tip, "m_NumberWidth", new int[] { 20, 20, 20, 20, 20, 20, 20, 20, 20, 20 });
            }
            // The HP bars (one a unit kind) that BattleNumberManager copies for each unit: a Blood with
            // its sprites and name label, hung under the number manager.
            Transform numbers = battle.transform.Find("m_NumberMgr");
            foreach (string bar in new string[] { "mTeamHp", "mSoldierHp", "mEliteHp", "mOrdinaryHp", "mBossHp" })
            {
                Transform t = numbers == null ? null : numbers.Find(bar);
                Component blood = t == null ? null : Add(t.gameObject, "Blood");
                if (blood != null)
                {
                    WireChildren(blood, 1);
                    Set(blood, "uiRoot", numbers);
                }
            }
            // The greyed potion sprite shown when no potion is left (MFUIBattleHUD.OnInitItem).
            Transform notReply = battle.transform.Find("m_NotReply");
            if (notReply != null)
            {
                Add(notReply.gameObject, "UISprite");
            }
            // The city's 3D pieces that RegionMapSystem instantiates on entering a region.
            foreach (string region in new string[] { "Region/MainCityScene", "Region/MainCityScene_FingerGestures", "Region/MainCityScene_Plane" })
            {
                GameObject go = new GameObject(region.Substring(region.IndexOf('/') + 1));
                go.SetActive(false);
                Prefab(region, go);
            }
            // The character preview: its model root and the camera that renders it.
            GameObject preview = PanelPrefab("Region/MainCityScene_Character3D", "Character3DController", 1);
            Transform previewCamera = preview.transform.Find("m_Camera");
            if (previewCamera != null)
            {
                Add(previewCamera.gameObject, "Camera");
            }
            // The chat panel's voice recorder.
            GameObject voice = new GameObject("__ChatVoice");
            voice.SetActive(false);
            Prefab("System/__ChatVoice", voice, "DefaultTalkController", "LocalUSpeakSender");
        }

        /// <summary>
        /// Logo: the SDK plug-in (no native SDK here, so its no-SDK branch shows the logo at once)
        /// and the logo movie that loads PreStart when it ends.
        /// </summary>
        private static void BuildLogo()
        {
            SceneObject("SDKPlugin", "SDKPlugin");
            GameObject logo = NewObject("LogoSwtichPreStart");
            Component movie = Add(logo, "LogoPlayMovie");
            Set(movie, "MovieLength", LogoMovieLength);
            Component swtich = Add(logo, "LogoSwtichPreStart");
            Set(swtich, "mlogoPalyMovie", movie);
        }

        /// <summary>
        /// PreStart: GameLogic (a scene object, since __GameDebug needs it first) and PreStart with
        /// its prefab fields.
        /// </summary>
        private static void BuildPreStart()
        {
            GameObject logicGo = NewObject("GameLogic");
            Component logic = Add(logicGo, "GameLogic");
            TextAsset res = Resources.Load<TextAsset>("Data/TextConstant");
            Set(logic, "mResData", res ?? new TextAsset(string.Empty));
            Set(logic, "mAndroidPlugin", Prefab("AndroidPlugin", "AndroidPlugin"));
            Set(logic, "mIOSPlatform", Prefab("IOSPlatform"));
            Set(logic, "mPcPlatform", Prefab("PcPlatform"));

            GameObject preGo = NewObject("PreStart");
            Component pre = Add(preGo, "PreStart");
            GameObject debug = Prefab("__GameDebug", "GameDebug");
            Wire(Get(debug, "GameDebug"), "mFpsCounter");
            Wire(Get(debug, "GameDebug"), "mConsole");
            Set(pre, "__GameDebug", debug);
            Set(pre, "__ProjectSystem", Prefab("__ProjectSystem", "ProjectSystem"));
            GameObject uiRoot = Prefab("__UIRoot", "UIRoot", "UIRootAdjust");
            // NGUI's event camera, which the battle's hint numbers are placed through.
            GameObject uiCamera = new GameObject("Camera");
            Add(uiCamera, "Camera", "UICamera");
            uiCamera.transform.parent = uiRoot.transform;
            Set(pre, "__UIRoot", uiRoot);
            GameObject mfui = new GameObject("__MFUI");
            mfui.SetActive(false);
            GameObject camera = new GameObject("Camera");
            Component backCamera = Add(camera, "Camera");
            camera.transform.parent = mfui.transform;
            mfui = Prefab("__prefab/__MFUI", mfui, "MFUISystem", "MFUIMgr");
            Set(Get(mfui, "MFUISystem"), "backcamera", backCamera);
            Set(pre, "__MFUI", mfui);
            Set(pre, "__UIMgr", PanelPrefab("__prefab/__UIMgr", "UIMgr", 1));
            Set(pre, "__SoundUtility", Prefab("__SoundUtility", "SoundUtility"));
            Set(pre, "__StoryPlayer", Prefab("__StoryPlayer", "StoryPlayer"));
            Set(pre, "__NetworkMgr", Prefab("__NetworkMgr", "NetworkMgr"));
            Set(pre, "__Assembler", Prefab("__Assembler", "Assembler"));
            Set(pre, "__AssetBundleUti", Prefab("__AssetBundleUti", "AssetBundleUti"));
            Set(pre, "__GameData", Prefab("__GameData", "GameData"));
            Set(pre, "__GameSystem", Prefab("__GameSystem", "GameSystem"));
        }

        /// <summary>RegistScene: the login start logic and the objects the login path finds by name.</summary>
        private static void BuildRegistScene()
        {
            GameObject startGo = SceneObject("GoLoginStartLogic");
            Component start = Add(startGo, "LoginStartLogic");
            GameObject audioGo = SceneObject("GoAudioMgr");
            Component audio = Add(audioGo, "LoginPlaySoundMgr");
            if (audio != null)
            {
                WireChildren(audio, 1);
            }
            Set(start, "GoAudioMgr", audioGo);
            foreach (string name in new string[] { "zimu", "zimu_1", "ef_zimu", "EffectConfig" })
            {
                SceneObject(name);
            }
            // The login's 3D scene (cameras, earth, continents, effects, boss) with the scripts
            // the login code looks for by object name.
            string[][] login =
            {
                new string[] { "CamLoading", "LoginCamLoadingAnim", "AnimItem" },
                new string[] { "CamCG", "Camera", "LoginCamAnim", "AnimItem" },
                new string[] { "LoginScene_FingerGestures", "LoginFGSwitch" },
                new string[] { "ZS", "AnimItem" },
                new string[] { "SS", "AnimItem" },
                new string[] { "dalu_1", "AnimItem" },
                new string[] { "dalu_z", "AnimItem" },
                new string[] { "diqiu", "AnimItem" },
                new string[] { "monster_lianyuyanmo_003", "AnimItem" },
                new string[] { "Sphere3", "BossSphereAnim" },
                new string[] { "yun_kai", "CloudAnim", "AnimItem" },
                new string[] { "CamCG_art_ss", "LoginEffectManager" },
                new string[] { "CamCG_art_zs", "LoginEffectManager" },
                new string[] { "ss_effect_art", "LoginEffectManager" },
                new string[] { "zs_effect_art", "LoginEffectManager" },
            };
            foreach (string[] o in login)
            {
                GameObject go = SceneObject(o[0]);
                for (int i = 1; i < o.Length; i++)
                {
                    Component c = Add(go, o[i]);
                    if (c != null && c.GetType().Assembly != typeof(GameObject).Assembly)
                    {
                        WireChildren(c, 1);
                    }
                }
                Animation animation = go.GetComponent<Animation>();
                if (o[0] == "Sphere3")
                {
                    // The crystal sphere's two effects: [0] the sphere, [1] its breaking.
                    foreach (string name in new string[] { "shuijingqiu", "shuijingqiu_posui" })
                    {
                        GameObject child = new GameObject(name);
                        child.transform.parent = go.transform;
                        Component effect = Add(child, "LoginUnitEffect");
                        Set(effect, "playOnStart", false);
                        Set(effect, "destroyWhenEnding", false);
                    }
                }
                if (animation != null)
                {
                    foreach (string clip in LoginClips)
                    {
                        AnimationClip ac = new AnimationClip();
                        ac.name = clip;
                        ac.length = LoginClipLength;
                        animation.AddClip(ac, clip);
                    }
                }
            }
            List<string> effects = new List<string>();
            for (int i = 1; i < 27; i++)
            {
                effects.Add("dalufx" + i.ToString("00"));
            }
            effects.AddRange(new string[] { "BFX_LhandFX", "BFX_RhandFX", "BFX_px_dust", "BFX_px_gas", "BFX_px_h1", "BFX_px_h2", "BFX_px_lavaburst", "BFX_px_wave", "BFX_px_wind", "BFX_sky", "Exploderay", "lava", "login_c_speedtime", "zs_c_boss_guangzhu", "zs_c_boss_shitou", "zs_c_debut" });
            foreach (string name in effects)
            {
                // Scene effects wait to be played and stay for the next time.
                Component effect = Add(SceneObject(name), "LoginUnitEffect");
                Set(effect, "playOnStart", false);
                Set(effect, "destroyWhenEnding", false);
            }
        }

        /// <summary>Stage: the battle scene's cameras; the battle scripts add the rest.</summary>
        private static void BuildStage()
        {
            GameObject camera = SceneObject("Main Camera", "Camera");
            camera.tag = "MainCamera";
            // The rig the actor's camera follow (CameraLookMono) moves, with its view settings.
            camera.transform.parent = SceneObject("CameraRoot", "ActorCamera").transform;
        }

        /// <summary>A region (city) scene: the objects RegionMapSystem finds by name.</summary>
        private static void BuildRegion()
        {
            // The city camera hangs under a root that the third-person camera moves.
            GameObject cameraRoot = SceneObject("RegionCameraRoot", "CameraFollow");
            GameObject camera = new GameObject("RegionCamera");
            Add(camera, "Camera");
            camera.transform.parent = cameraRoot.transform;
            SceneObject("RegionStoryMgr");
            SceneObject("MiniMap");
        }
    }
}
