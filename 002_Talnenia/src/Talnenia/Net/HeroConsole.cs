using System;
using System.Collections.Generic;
using UnityEngine;

namespace Talnenia.Net
{
    /// <summary>
    /// The in-game log console of the debug overlay: while enabled it keeps the last MAX_LINES
    /// log messages (type and text) for display.
    /// </summary>
    public class HeroConsole : MonoBehaviour
    {
        public const int MAX_LINES = 200;

        private readonly Queue<string> m_Lines = new Queue<string>();
        private bool m_Listening;

        /// <summary>
        /// The kept lines, oldest first.
        /// </summary>
        public string[] Lines
        {
            get
            {
                lock (m_Lines)
                {
                    return m_Lines.ToArray();
                }
            }
        }

        /// <summary>
        /// Turns the console on (it starts keeping messages) or off (it stops and forgets them).
        /// </summary>
        public void SetEnable(bool enable)
        {
            enabled = enable;
            if (enable && !m_Listening)
            {
                Debug.MessageLogged += OnMessage;
                m_Listening = true;
            }
            else if (!enable && m_Listening)
            {
                Debug.MessageLogged -= OnMessage;
                m_Listening = false;
                lock (m_Lines)
                {
                    m_Lines.Clear();
                }
            }
        }

        void OnDestroy()
        {
            SetEnable(false);
        }

        private void OnMessage(string message, string stackTrace, LogType type)
        {
            lock (m_Lines)
            {
                m_Lines.Enqueue(type + ": " + message);
                while (m_Lines.Count > MAX_LINES)
                {
                    m_Lines.Dequeue();
                }
            }
        }
    }
}
