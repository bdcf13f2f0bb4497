// Stand-in for Unity's MonoBehaviour (UnityEngine); not the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of the scripts. The engine (here: UnityEngine.Engine) calls their message methods by reflection,
    /// public or private: Awake, OnEnable, Start (also IEnumerator Start), Update, LateUpdate, OnDisable, OnDestroy,
    /// OnLevelWasLoaded, OnApplicationQuit/Pause/Focus. MonoBehaviour declares none of them (as in Unity).
    /// </summary>
    public partial class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_OnEnableCalled;
        internal bool m_Started;

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            object result = Engine.CallMethod(this, methodName, value, value != null);
            IEnumerator routine = result as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: " + GetType().Name + "." + methodName + " is not a coroutine");
                return null;
            }
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutines(this, c => ReferenceEquals(c.m_Routine, routine));
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopCoroutines(this, c => ReferenceEquals(c, routine));
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, c => true);
        }

        // ---- invokes ----

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time, -1f);
        }
    }

    /// <summary>Base of what a coroutine may yield.</summary>
    public partial class YieldInstruction
    {
    }

    /// <summary>A running coroutine (what StartCoroutine returns; yielding it waits for its end).</summary>
    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_WaitFrame;
        internal float m_WaitUntil;
        internal bool m_Done;

        internal Coroutine()
        {
        }
    }

    /// <summary>Waits the given time (scaled game time).</summary>
    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>Waits the given real time.</summary>
    public partial class WaitForSecondsRealtime : YieldInstruction
    {
        internal float m_Seconds;
    }

    /// <summary>Waits until the end of the frame (after LateUpdate).</summary>
    public sealed partial class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A yield that waits while keepWaiting is true.</summary>
    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public void Reset() { }
    }

    /// <summary>Progress of a background operation (level loads, resource loads).</summary>
    public partial class AsyncOperation : YieldInstruction
    {
        internal volatile bool m_IsDone;

        public bool isDone { get { return m_IsDone; } }
    }
}
