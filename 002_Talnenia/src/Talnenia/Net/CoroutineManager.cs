using System.Collections;
using UnityEngine;

namespace Talnenia.Net
{
    /// <summary>
    /// Starts coroutines on a MonoBehaviour and counts the ones still running, for the debug
    /// overlay.
    /// </summary>
    public static class CoroutineManager
    {
        private static int m_Count;

        /// <summary>
        /// Coroutines started here that have not finished.
        /// </summary>
        public static int GetCoroutineReferenceCount()
        {
            return m_Count;
        }

        /// <summary>
        /// Runs routine on owner, counted until it ends.
        /// </summary>
        public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            return owner.StartCoroutine(Counted(routine));
        }

        private static IEnumerator Counted(IEnumerator routine)
        {
            m_Count++;
            try
            {
                while (routine.MoveNext())
                {
                    yield return routine.Current;
                }
            }
            finally
            {
                m_Count--;
            }
        }
    }
}
