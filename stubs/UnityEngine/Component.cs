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

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public bool CompareTag(string t) { return m_GameObject.tag == t; }

        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

        public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }

        public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }

        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }

        public Component GetComponentInChildren(Type t) { return m_GameObject.GetComponentInChildren(t); }

        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }

        public Component[] GetComponentsInChildren(Type t) { return m_GameObject.GetComponentsInChildren(t); }

        public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return m_GameObject.GetComponentsInChildren(t, includeInactive); }

        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        public Component GetComponentInParent(Type t) { return m_GameObject.GetComponentInParent(t); }

        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

        public T[] GetComponentsInParent<T>() { return m_GameObject.GetComponentsInParent<T>(); }

        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }

        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }

        public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            m_GameObject.SendMessageUpwards(methodName, value, options);
        }

        public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }

        public void BroadcastMessage(string methodName, object parameter) { m_GameObject.BroadcastMessage(methodName, parameter); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }

        public Renderer renderer { get { return m_GameObject.renderer; } }

        public Animation animation { get { return m_GameObject.animation; } }

        public Camera camera { get { return m_GameObject.camera; } }

        public Collider collider { get { return m_GameObject.collider; } }

        public AudioSource audio { get { return m_GameObject.audio; } }

        public Rigidbody rigidbody { get { return m_GameObject.rigidbody; } }

        public ParticleSystem particleSystem { get { return m_GameObject.particleSystem; } }

        public GUITexture guiTexture { get { return m_GameObject.guiTexture; } }

        public GUIText guiText { get { return m_GameObject.guiText; } }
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

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }
}
