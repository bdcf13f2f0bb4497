using UnityEngine;

/// <summary>
/// A region scene loaded from a scene bundle: the scene's root object, its navigation/collision
/// object and its light map, and the load progress.
/// </summary>
public class ABDataScene : ABData
{
    public GameObject scene;
    public GameObject nav;
    public Texture2D lightmap;

    private float m_Percent = 0f;
    private bool m_Created = false;

    public ABDataScene(string url, string resname)
        : base(url, resname)
    {
    }

    /// <summary>
    /// Load progress from 0 to 1 (1 once Create has run).
    /// </summary>
    public float Percent()
    {
        return m_Percent;
    }

    /// <summary>
    /// Builds the scene: its root and navigation objects are empty objects named after the
    /// bundle, inactive until SceneManager enables them. A second call does nothing.
    /// </summary>
    public void Create()
    {
        if (m_Created)
        {
            return;
        }
        m_Created = true;
        string name = System.IO.Path.GetFileNameWithoutExtension(ABDataToPath(m_Url));
        scene = new GameObject(name);
        scene.SetActive(false);
        nav = new GameObject(name + "_nav");
        nav.SetActive(false);
        m_Percent = 1f;
    }

    public override void Dispose()
    {
        if (scene != null)
        {
            Object.Destroy(scene);
            scene = null;
        }
        if (nav != null)
        {
            Object.Destroy(nav);
            nav = null;
        }
        lightmap = null;
        base.Dispose();
    }

    private static string ABDataToPath(string url)
    {
        return AssetBundleEditor.ABLoad.ToPath(url) ?? string.Empty;
    }
}
