// Stand-in for Unity's built-in components (renderers, colliders, rigidbody, GUI elements...); placeholders that keep their values, not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Draws nothing here; keeps its materials and flags.</summary>
    public partial class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];
        private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }

        internal bool m_Instanced;

        /// <summary>The first material, copied for this renderer on first use (as Unity does).</summary>
        public Material material
        {
            get
            {
                InstanceMaterials();
                return m_Materials.Length == 0 ? null : m_Materials[0];
            }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length == 0 ? null : m_Materials[0]; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        /// <summary>The materials, copied for this renderer on first use (as Unity does).</summary>
        public Material[] materials
        {
            get
            {
                InstanceMaterials();
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        private void InstanceMaterials()
        {
            if (m_Instanced) return;
            m_Instanced = true;
            for (int i = 0; i < m_Materials.Length; i++)
            {
                if (m_Materials[i] != null)
                {
                    Material copy = new Material(m_Materials[i]);
                    copy.name = m_Materials[i].name + " (Instance)";
                    m_Materials[i] = copy;
                }
            }
        }
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public partial class SkinnedMeshRenderer : Renderer
    {
    }

    public partial class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
    }

    /// <summary>A collider placeholder (no physics runs here).</summary>
    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); }
        }
    }

    /// <summary>A body placeholder: keeps its settings; no forces are simulated.</summary>
    public partial class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
    }

    /// <summary>What OnCollisionEnter receives.</summary>
    public partial class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
    }

    /// <summary>Base of the old screen-space GUI elements.</summary>
    public partial class GUIElement : Behaviour
    {
    }

    public partial class GUITexture : GUIElement
    {
    }
}
