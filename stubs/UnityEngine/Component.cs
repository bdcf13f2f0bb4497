// Stand-in for Unity's Component and Behaviour (UnityEngine); not the engine.
using System;

namespace UnityEngine
{
    /// <summary>A part attached to a GameObject; forwards the GameObject's lookups.</summary>
    public partial class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }

        public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }

        internal override string GetNameInternal() { return m_GameObject == null ? base.GetNameInternal() : m_GameObject.name; }

        internal override void SetNameInternal(string value)
        {
            if (m_GameObject == null) base.SetNameInternal(value); else m_GameObject.name = value;
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        public Renderer renderer { get { return m_GameObject.renderer; } }

        public Animation animation { get { return m_GameObject.animation; } }

        public Camera camera { get { return m_GameObject.camera; } }

        public AudioSource audio { get { return m_GameObject.audio; } }

        public Rigidbody rigidbody { get { return m_GameObject.rigidbody; } }
    }

    /// <summary>A component that can be switched on and off.</summary>
    public partial class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.OnBehaviourEnabledChanged(this, value);
            }
        }
    }
}
