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

    public ABDataScene(string url, string resname)
        : base(url, resname)
    {
    }

    /// <summary>
    /// Load progress from 0 to 1.
    /// </summary>
    public float Percent
    {
        get { return m_Percent; }
    }

    /// <summary>
    /// A scene whose root and navigation objects are empty objects named after the bundle; they
    /// start inactive until SceneManager enables them.
    /// </summary>
    public static ABDataScene Create(string url, string resname)
    {
        ABDataScene data = new ABDataScene(url, resname);
        string name = System.IO.Path.GetFileNameWithoutExtension(ABDataToPath(url));
        data.scene = new GameObject(name);
        data.scene.SetActive(false);
        data.nav = new GameObject(name + "_nav");
        data.nav.SetActive(false);
        data.m_Percent = 1f;
        return data;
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
