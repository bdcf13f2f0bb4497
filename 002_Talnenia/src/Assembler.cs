using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds character models from an AssemblerInfo (the component on the __Assembler prefab). Each
/// model has an id; Create starts the build, which finishes on the next frame and is announced by
/// OnFinishLoading(id); GetObject returns the model (null until built). Update rebuilds a model with
/// new parts. A model is a GameObject named after the character with one child per part; the part
/// meshes themselves are art that does not ship here.
/// </summary>
public class Assembler : MonoBehaviour
{
    public delegate void AssemblerHandler(uint id);

    /// <summary>Fired when a model has been built.</summary>
    public event AssemblerHandler OnFinishLoading;

    private static Assembler m_Instance;

    private class Model
    {
        public AssemblerInfo m_Info;
        public object m_Owner;
        public GameObject m_Object;
        public bool m_Pending;
    }

    private readonly Dictionary<uint, Model> m_Models = new Dictionary<uint, Model>();
    private uint m_NextID = 1;

    public static Assembler GetInstance()
    {
        if (m_Instance == null)
        {
            GameObject go = new GameObject("__Assembler");
            DontDestroyOnLoad(go);
            m_Instance = go.AddComponent<Assembler>();
        }
        return m_Instance;
    }

    protected void Awake()
    {
        m_Instance = this;
    }

    protected void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    /// <summary>
    /// Builds in LateUpdate: Update(id, info) is the client's rebuild call, and one frame message
    /// name per method keeps the engine's lookup unambiguous.
    /// </summary>
    protected void LateUpdate()
    {
        BuildPending();
    }

    /// <summary>
    /// A new model id (never 0).
    /// </summary>
    public uint GetID()
    {
        return m_NextID++;
    }

    /// <summary>
    /// Starts building a model for info owned by owner, under id (0: a new id). Returns the id.
    /// </summary>
    public uint Create(AssemblerInfo info, object owner, uint id = 0)
    {
        if (id == 0)
        {
            id = GetID();
        }
        RemoveObject(id);
        Model model = new Model();
        model.m_Info = info == null ? new AssemblerInfo() : info.Clone();
        model.m_Owner = owner;
        model.m_Pending = true;
        m_Models[id] = model;
        return id;
    }

    /// <summary>
    /// The built model, or null while it is being built or for an unknown id.
    /// </summary>
    public GameObject GetObject(uint id)
    {
        Model model;
        if (m_Models.TryGetValue(id, out model) && !model.m_Pending)
        {
            return model.m_Object;
        }
        return null;
    }

    /// <summary>
    /// Rebuilds the model with the parts of info; an unknown id starts a new model.
    /// </summary>
    public void Update(uint id, AssemblerInfo info)
    {
        Model model;
        if (!m_Models.TryGetValue(id, out model))
        {
            Create(info, null, id);
            return;
        }
        model.m_Info = info == null ? new AssemblerInfo() : info.Clone();
        model.m_Pending = true;
    }

    /// <summary>
    /// Destroys the model and forgets its id.
    /// </summary>
    public void RemoveObject(uint id)
    {
        Model model;
        if (m_Models.TryGetValue(id, out model))
        {
            if (model.m_Object != null)
            {
                Destroy(model.m_Object);
            }
            m_Models.Remove(id);
        }
    }

    /// <summary>
    /// Destroys every model (on leaving a scene).
    /// </summary>
    public void CleanByScene()
    {
        foreach (Model model in m_Models.Values)
        {
            if (model.m_Object != null)
            {
                Destroy(model.m_Object);
            }
        }
        m_Models.Clear();
    }

    /// <summary>
    /// Builds the models waiting since the last frame and announces each.
    /// </summary>
    public void BuildPending()
    {
        List<uint> built = new List<uint>();
        foreach (KeyValuePair<uint, Model> pair in m_Models)
        {
            Model model = pair.Value;
            if (!model.m_Pending)
            {
                continue;
            }
            if (model.m_Object != null)
            {
                Destroy(model.m_Object);
            }
            model.m_Object = Build(model.m_Info);
            model.m_Info.m_IsDone = true;
            model.m_Pending = false;
            built.Add(pair.Key);
        }
        AssemblerHandler handler = OnFinishLoading;
        foreach (uint id in built)
        {
            if (handler != null)
            {
                handler(id);
            }
        }
    }

    private static GameObject Build(AssemblerInfo info)
    {
        GameObject root = new GameObject(string.IsNullOrEmpty(info.m_Character) ? "avatar" : info.m_Character);
        // The character's animations play on the model root.
        root.AddComponent<Animation>();
        string[] parts = { info.m_HeadElement, info.m_BodyElement, info.m_GemElement, info.m_WeaponR, info.m_WeaponL, info.m_Wing, info.m_WingElement };
        foreach (string part in parts)
        {
            if (string.IsNullOrEmpty(part))
            {
                continue;
            }
            GameObject child = new GameObject(part);
            child.transform.parent = root.transform;
            if (part == info.m_Wing)
            {
                // The wing is a model with its own animation (the character preview plays it).
                child.AddComponent<Animation>();
            }
        }
        return root;
    }
}
