using UnityEngine;

/// <summary>
/// Helpers for the attach points of character models.
/// </summary>
public static class GameMenuCommon
{
    /// <summary>
    /// The first object named name under go (go itself included, depth first), or null.
    /// </summary>
    public static GameObject FindAttach(GameObject go, string name)
    {
        if (go == null)
        {
            return null;
        }
        if (go.name == name)
        {
            return go;
        }
        Transform root = go.transform;
        for (int i = 0; i < root.childCount; i++)
        {
            GameObject found = FindAttach(root.GetChild(i).gameObject, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
