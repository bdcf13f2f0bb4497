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

        private static readonly HashSet<string> sMissing = new HashSet<string>();
        private static readonly Dictionary<string, GameObject> sPrefabs = new Dictionary<string, GameObject>();

        /// <summary>Class names the scenes name that aren't compiled (so far).</summary>
        public static IEnumerable<string> Missing { get { return sMissing; } }

        public static void Register()
        {
            Engine.RegisterScene("Logo", BuildLogo);
            Engine.RegisterScene("PreStart", BuildPreStart);
            Engine.RegisterScene("RegistScene", BuildRegistScene);
            Engine.RegisterScene("Empty", delegate { });
            Engine.RegisterScene("Stage", BuildStage);
            foreach (string region in RegionScenes)
            {
                Engine.RegisterScene(region, BuildRegion);
            }
            RegisterResources();
        }

        /// <summary>The client's script class of that name, or null when it isn't compiled.</summary>
        public static Type Script(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                string n = a.GetName().Name;
                if (n != "Talnenia" && n != "Stubs" && n != "HerosCommonPlugins")
                {
                    continue;
                }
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
            GameObject go = new GameObject(name);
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
            Resources.Register("__prefab/" + name, go);
            Add(go, scripts);
            sPrefabs[name] = go;
            return go;
        }

        /// <summary>The Resources objects the start path loads (Resources.Load of a prefab).</summary>
        private static void RegisterResources()
        {
            GameObject movie = new GameObject("GoPlayMovieNGUI");
            Resources.Register("GoPlayMovieNGUI", movie);
        }

        /// <summary>
        /// Logo: the SDK plug-in (no native SDK here, so its no-SDK branch shows the logo at once)
        /// and the logo movie that loads PreStart when it ends.
        /// </summary>
        private static void BuildLogo()
        {
            SceneObject("SDKPlugin", "SDKPlugin");
            GameObject logo = new GameObject("LogoSwtichPreStart");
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
            GameObject logicGo = new GameObject("GameLogic");
            Component logic = Add(logicGo, "GameLogic");
            TextAsset res = Resources.Load<TextAsset>("Data/TextConstant");
            Set(logic, "mResData", res ?? new TextAsset(string.Empty));
            Set(logic, "mAndroidPlugin", Prefab("AndroidPlugin", "AndroidPlugin"));
            Set(logic, "mIOSPlatform", Prefab("IOSPlatform"));
            Set(logic, "mPcPlatform", Prefab("PcPlatform"));

            GameObject preGo = new GameObject("PreStart");
            Component pre = Add(preGo, "PreStart");
            Set(pre, "__GameDebug", Prefab("__GameDebug", "GameDebug", "FpsCounter"));
            Set(pre, "__ProjectSystem", Prefab("__ProjectSystem", "ProjectSystem"));
            Set(pre, "__UIRoot", Prefab("__UIRoot", "UIRoot", "UIRootAdjust"));
            GameObject mfui = Prefab("__MFUI", "MFUISystem", "MFUIMgr");
            GameObject camera = new GameObject("Camera");
            Add(camera, "Camera");
            camera.transform.parent = mfui.transform;
            Set(pre, "__MFUI", mfui);
            Set(pre, "__UIMgr", Prefab("__UIMgr", "UIMgr"));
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
            SceneObject("GoLoginStartLogic", "LoginStartLogic");
            SceneObject("GoAudioMgr", "LoginPlaySoundMgr");
            foreach (string name in new string[] { "zimu", "zimu_1", "ef_zimu", "CamLoading", "CamCG", "SS", "ZS", "LoginScene_FingerGestures", "EffectConfig" })
            {
                SceneObject(name);
            }
        }

        /// <summary>Stage: the battle scene's cameras; the battle scripts add the rest.</summary>
        private static void BuildStage()
        {
            SceneObject("Main Camera", "Camera");
        }

        /// <summary>A region (city) scene: the objects RegionMapSystem finds by name.</summary>
        private static void BuildRegion()
        {
            SceneObject("RegionCamera", "Camera");
            SceneObject("RegionStoryMgr");
            SceneObject("MiniMap");
        }
    }
}
