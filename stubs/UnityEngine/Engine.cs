// Stand-in for the Unity engine's player loop (UnityEngine); not the engine.
//
// HOW THE START DRIVES IT (the only entry points a host needs):
//   UnityEngine.Engine.RegisterScene("Logo", () => { ...create GameObjects... });   // one builder per scene name
//   UnityEngine.Application.LoadLevel("Logo");                                       // takes effect at the next frame
//   while (!Application.QuitRequested) UnityEngine.Engine.RunFrame(1f / 30f);       // runs ONE frame of dt seconds
// Optional settings of the start (not Unity API):
//   Application.SetPersistentDataPath, Application.platform = ..., Input.mousePosition, Resources.RootPath,
//   Resources.Register(path, asset) (what Resources.Load(path) returns), Engine.AllSceneGameObjects().
//
// One frame (RunFrame): pending level load -> Start of new scripts -> Update -> coroutines/invokes
// -> Start of scripts added since -> LateUpdate -> WaitForEndOfFrame coroutines -> destroys due at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>The frame loop, script messages, coroutines, destroys and scenes of the Unity stand-in.</summary>
    public static partial class Engine
    {
        /// <summary>
        /// Keeps the scene's roots, scripts, coroutines, invokes and pending destroys in static
        /// lists that RunFrame walks once per frame, mostly over ToArray snapshots so that scripts
        /// may add or remove entries while a pass runs. GameObject and component code calls back
        /// through ComponentAdded, Refresh and the activation hooks, which keep each script's
        /// Awake, OnEnable and OnDisable in step with its object. Messages are found by reflection
        /// on the script's class and its bases below MonoBehaviour, and are cached per type, name
        /// and argument choice. Coroutines hold a stack of nested enumerators and resume once their
        /// yielded value is ready.
        /// </summary>
        private static readonly List<GameObject> s_Roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, Action> s_SceneBuilders = new Dictionary<string, Action>();
        private static readonly List<string> s_SceneOrder = new List<string>();
        private static readonly Dictionary<Tuple<Type, string, bool>, MethodInfo> s_MethodCache = new Dictionary<Tuple<Type, string, bool>, MethodInfo>();
        private static string s_PendingLevel;
        private static bool s_PendingAdditive;
        private static AsyncOperation s_PendingOperation;
        private static bool s_InEndOfFrame;

        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Repeat;
        }

        // ================= public host API =================

        /// <summary>Registers the builder that creates the GameObjects of a scene (Application.LoadLevel(name) runs it).</summary>
        public static void RegisterScene(string sceneName, Action builder)
        {
            if (!s_SceneBuilders.ContainsKey(sceneName))
            {
                s_SceneOrder.Add(sceneName);
            }
            s_SceneBuilders[sceneName] = builder;
        }

        /// <summary>Runs one frame of dt seconds (real seconds; Time.timeScale scales game time).</summary>
        public static void RunFrame(float dt)
        {
            InFrame = true;
            try
            {
                RunFrameSteps(dt);
            }
            finally
            {
                InFrame = false;
            }
        }

        /// <summary>True while RunFrame runs.</summary>
        public static bool InFrame { get; private set; }

        private static void RunFrameSteps(float dt)
        {
            Time.Advance(dt);
            if (s_PendingLevel != null)
            {
                DoLoadLevel();
            }

            StartNew();

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.m_OnEnableCalled && !mb.m_Destroyed)
                {
                    CallMessage(mb, "Update");
                }
            }

            NavMeshAgent.StepAll();
            RunInvokes();
            StepCoroutines(false);
            // As Unity's delayed start: scripts added during Update start before LateUpdate.
            StartNew();

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.m_OnEnableCalled && !mb.m_Destroyed)
                {
                    CallMessage(mb, "LateUpdate");
                }
            }

            s_InEndOfFrame = true;
            try
            {
                StepCoroutines(true);
            }
            finally
            {
                s_InEndOfFrame = false;
            }
            ProcessDestroyQueue(false);
        }

        /// <summary>Start of scripts enabled since the last Start pass.</summary>
        private static void StartNew()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started && mb.m_OnEnableCalled && !mb.m_Destroyed)
                {
                    CallStart(mb);
                }
            }
        }

        /// <summary>Every GameObject of the scene (active or not), roots first, depth first.</summary>
        public static IEnumerable<GameObject> AllSceneGameObjects()
        {
            foreach (GameObject root in s_Roots.ToArray())
            {
                if (root.m_Destroyed) continue;
                foreach (Transform t in root.transform.Descendants(true))
                {
                    if (!t.m_Destroyed) yield return t.gameObject;
                }
            }
        }

        /// <summary>Sends a message to every active script of the scene (like Unity's application messages).</summary>
        public static void SendToAll(string methodName, object value)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_OnEnableCalled)
                {
                    InvokeMessage(mb, methodName, value, value != null);
                }
            }
        }

        // ================= scene roots =================

        internal static void RegisterRoot(GameObject go)
        {
            if (!s_Roots.Contains(go)) s_Roots.Add(go);
        }

        internal static void UnregisterRoot(GameObject go)
        {
            s_Roots.Remove(go);
        }

        internal static IEnumerable<Object> AllSceneObjectsOfType(Type type, bool includeInactive)
        {
            foreach (GameObject go in AllSceneGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.m_Destroyed || !type.IsInstanceOfType(c)) continue;
                    Behaviour b = c as Behaviour;
                    if (!includeInactive && b != null && !b.m_Enabled) continue;
                    yield return c;
                }
            }
        }

        // ================= components and their messages =================

        internal static Component CreateComponentInstance(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new ArgumentException("AddComponent: not a concrete component type: " + type);
            }
            try
            {
                return (Component)Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return (Component)RuntimeHelpers.GetUninitializedObject(type);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return (Component)RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        /// <summary>A component was attached: Awake and OnEnable right away if its object is active.</summary>
        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            s_Behaviours.Add(mb);
            Refresh(mb);
        }

        /// <summary>Brings a script's Awake/OnEnable/OnDisable state in line with its object's state.</summary>
        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb.m_GameObject == null) return;
            bool active = !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy;
            if (active && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                CallMessage(mb, "Awake");
                active = !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy;
            }
            bool shouldEnable = active && mb.m_Enabled;
            if (shouldEnable && !mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = true;
                CallMessage(mb, "OnEnable");
            }
            else if (!shouldEnable && mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                CallMessage(mb, "OnDisable");
                if (!active)
                {
                    StopCoroutines(mb, co => true);
                }
            }
        }

        internal static void OnBehaviourEnabledChanged(Behaviour b, bool value)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null && s_Behaviours.Contains(mb))
            {
                Refresh(mb);
            }
        }

        internal static void OnHierarchyActiveChanged(GameObject go, bool active)
        {
            foreach (Transform t in go.transform.Descendants(true))
            {
                foreach (Component c in t.gameObject.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_Destroyed && s_Behaviours.Contains(mb))
                    {
                        Refresh(mb);
                    }
                }
            }
        }

        private static void CallStart(MonoBehaviour mb)
        {
            mb.m_Started = true;
            object r = CallMethod(mb, "Start", null, false);
            IEnumerator routine = r as IEnumerator;
            if (routine != null && !mb.m_Destroyed)
            {
                StartCoroutine(mb, routine, "Start");
            }
        }

        /// <summary>Calls a parameterless message method (any visibility) if the script's class has one.</summary>
        internal static void CallMessage(MonoBehaviour mb, string name)
        {
            CallMethod(mb, name, null, false);
        }

        /// <summary>Calls a message with an optional argument; true if the class had such a method.</summary>
        internal static bool InvokeMessage(Component c, string name, object value, bool hasValue)
        {
            MethodInfo m = FindMethod(c.GetType(), name, true);
            if (m == null) return false;
            Invoke(c, m, value);
            return true;
        }

        /// <summary>Calls a method by name (any visibility, with one argument when hasValue) and returns its result.</summary>
        internal static object CallMethod(Component c, string name, object value, bool hasValue)
        {
            MethodInfo m = FindMethod(c.GetType(), name, hasValue);
            if (m == null) return null;
            return Invoke(c, m, value);
        }

        private static object Invoke(Component c, MethodInfo m, object value)
        {
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        private static MethodInfo FindMethod(Type type, string name, bool allowOneArg)
        {
            Tuple<Type, string, bool> key = Tuple.Create(type, name, allowOneArg);
            MethodInfo cached;
            if (s_MethodCache.TryGetValue(key, out cached)) return cached;
            MethodInfo found = null;
            MethodInfo oneArg = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && found == null) found = m;
                    if (n == 1 && oneArg == null) oneArg = m;
                }
                if (found != null || (allowOneArg && oneArg != null)) break;
            }
            MethodInfo result = allowOneArg ? (oneArg ?? found) : found;
            s_MethodCache[key] = result;
            return result;
        }

        // ================= coroutines =================

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.m_GameObject != null && !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Routine = routine;
            co.m_MethodName = methodName;
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (ReferenceEquals(co.m_Owner, owner) && match(co))
                {
                    Finish(co);
                }
            }
        }

        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
            s_Coroutines.Remove(co);
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed)
                {
                    Finish(co);
                    continue;
                }
                if (IsReady(co, endOfFrame))
                {
                    Advance(co);
                }
            }
        }

        private static bool IsReady(Coroutine co, bool endOfFrame)
        {
            object w = co.m_Wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (co.m_WaitFrame >= Time.frameCount) return false;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.time >= co.m_WaitUntil;
            if (w is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= co.m_WaitUntil;
            if (w is Coroutine) return ((Coroutine)w).m_Done;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
            return true;
        }

        /// <summary>Runs the coroutine until its next yield (nested IEnumerators run inside it).</summary>
        private static void Advance(Coroutine co)
        {
            while (co.m_Stack.Count > 0 && !co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator && !(cur is CustomYieldInstruction))
                {
                    co.m_Stack.Push((IEnumerator)cur);
                    continue;
                }
                co.m_Wait = cur;
                co.m_WaitFrame = Time.frameCount;
                if (cur is WaitForSeconds)
                {
                    co.m_WaitUntil = Time.time + ((WaitForSeconds)cur).m_Seconds;
                }
                else if (cur is WaitForSecondsRealtime)
                {
                    co.m_WaitUntil = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)cur).m_Seconds;
                }
                if (cur is WaitForEndOfFrame && s_InEndOfFrame)
                {
                    // yielded again at the end of a frame: wait for the end of the next frame
                    co.m_Wait = new NextFrameEnd();
                }
                return;
            }
            if (co.m_Stack.Count == 0)
            {
                Finish(co);
                // coroutines that yielded this one go on in the same frame
                if (!s_InEndOfFrame)
                {
                    foreach (Coroutine waiter in s_Coroutines.ToArray())
                    {
                        if (ReferenceEquals(waiter.m_Wait, co) && !waiter.m_Done && !waiter.m_Owner.m_Destroyed
                            && waiter.m_WaitFrame < Time.frameCount)
                        {
                            Advance(waiter);
                        }
                    }
                }
            }
        }

        /// <summary>Wait of a coroutine that yielded WaitForEndOfFrame during the end of a frame.</summary>
        private sealed class NextFrameEnd : CustomYieldInstruction
        {
            private readonly int m_Frame = Time.frameCount;

            public override bool keepWaiting { get { return Time.frameCount <= m_Frame; } }
        }

        // ================= invokes =================

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.time + delay, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(e => ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method));
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.Owner.m_Destroyed)
                {
                    s_Invokes.Remove(e);
                    continue;
                }
                if (Time.time < e.Time || !s_Invokes.Contains(e)) continue;
                if (e.Repeat > 0f)
                {
                    e.Time += e.Repeat;
                }
                else
                {
                    s_Invokes.Remove(e);
                }
                CallMethod(e.Owner, e.Method, null, false);
            }
        }

        // ================= destroy =================

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            GameObject go = obj as GameObject;
            if (go != null) go.m_DestroyScheduled = true;
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void ProcessDestroyQueue(bool all)
        {
            for (int i = 0; i < s_DestroyQueue.Count; i++)
            {
                KeyValuePair<Object, float> e = s_DestroyQueue[i];
                if (all || Time.time >= e.Value)
                {
                    s_DestroyQueue.RemoveAt(i);
                    i--;
                    if (!e.Key.m_Destroyed) DestroyNow(e.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<Transform> all = new List<Transform>(go.transform.Descendants(true));
                foreach (Transform t in all)
                {
                    foreach (Component c in t.gameObject.m_Components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && mb.m_OnEnableCalled)
                        {
                            mb.m_OnEnableCalled = false;
                            CallMessage(mb, "OnDisable");
                        }
                    }
                }
                foreach (Transform t in all)
                {
                    foreach (Component c in t.gameObject.m_Components.ToArray())
                    {
                        DestroyComponent(c, false);
                    }
                    t.gameObject.m_Destroyed = true;
                }
                if (go.transform.m_Parent != null)
                {
                    go.transform.m_Parent.m_Children.Remove(go.transform);
                }
                UnregisterRoot(go);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + comp.name + "'.");
                    return;
                }
                DestroyComponent(comp, true);
                if (comp.m_GameObject != null) comp.m_GameObject.m_Components.Remove(comp);
                return;
            }
            obj.m_Destroyed = true;
        }

        private static void DestroyComponent(Component c, bool callDisable)
        {
            if (c.m_Destroyed) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (callDisable && mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = false;
                    CallMessage(mb, "OnDisable");
                }
                if (mb.m_Awoken)
                {
                    CallMessage(mb, "OnDestroy");
                }
                StopCoroutines(mb, co => true);
                CancelInvoke(mb, null);
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }

        // ================= levels =================

        internal static void RequestLoad(string levelName, bool additive, AsyncOperation op)
        {
            if (!s_SceneBuilders.ContainsKey(levelName))
            {
                Debug.LogError("Level '" + levelName + "' couldn't be loaded because no builder is registered for it (Engine.RegisterScene).");
                if (op != null) op.m_IsDone = true;
                return;
            }
            s_PendingLevel = levelName;
            s_PendingAdditive = additive;
            s_PendingOperation = op;
        }

        private static void DoLoadLevel()
        {
            string levelName = s_PendingLevel;
            bool additive = s_PendingAdditive;
            AsyncOperation op = s_PendingOperation;
            s_PendingLevel = null;
            s_PendingOperation = null;
            if (!additive)
            {
                foreach (GameObject root in s_Roots.ToArray())
                {
                    if (!root.m_DontDestroyOnLoad) DestroyNow(root);
                }
                ProcessDestroyQueue(true);
            }
            Application.s_LoadedLevelName = levelName;
            // The level index here is the position at which RegisterScene first saw the name,
            // where Unity takes the scene's index in the build settings. RequestLoad refuses names
            // that have no builder, so the index is never -1.
            Application.s_LoadedLevel = s_SceneOrder.IndexOf(levelName);
            Time.OnLevelLoaded();
            try
            {
                s_SceneBuilders[levelName]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            if (op != null) op.m_IsDone = true;
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_OnEnableCalled)
                {
                    InvokeMessage(mb, "OnLevelWasLoaded", Application.s_LoadedLevel, true);
                }
            }
        }
    }
}
