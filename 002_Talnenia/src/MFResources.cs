using UnityEngine;

/// <summary>
/// Loads from Resources: prefabs as new instances, text assets as they are.
/// </summary>
public static class MFResources
{
    /// <summary>
    /// An instance of the prefab at path (named after the prefab), or a ResData without object
    /// when there is no such prefab (logged).
    /// </summary>
    public static ResData LoadGameObject(string path)
    {
        ResData data = new ResData(path);
        GameObject prefab = Resources.Load(path) as GameObject;
        if (prefab == null)
        {
            Debuger.LogError("MFResources.LoadGameObject: no prefab " + path);
            return data;
        }
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.name = prefab.name;
        data.gameobject = go;
        return data;
    }

    /// <summary>
    /// The text asset at path, or a ResData without text when there is none (logged).
    /// </summary>
    public static ResData LoadTextAsset(string path)
    {
        ResData data = new ResData(path);
        data.textasset = Resources.Load(path) as TextAsset;
        if (data.textasset == null)
        {
            Debuger.LogError("MFResources.LoadTextAsset: no text " + path);
        }
        return data;
    }
}
