using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses copies of a prefab's component: Spawn gives a recycled copy or a new instance, Recycle
/// hides a copy and keeps it for the next Spawn of the same prefab.
/// </summary>
public static class ObjectPool
{
    private static readonly Dictionary<Component, Stack<Component>> m_Free = new Dictionary<Component, Stack<Component>>();
    private static readonly Dictionary<Component, Component> m_PrefabOf = new Dictionary<Component, Component>();

    public static T Spawn<T>(T prefab) where T : Component
    {
        Stack<Component> free;
        if (m_Free.TryGetValue(prefab, out free))
        {
            while (free.Count > 0)
            {
                T item = free.Pop() as T;
                if (item != null)
                {
                    item.gameObject.SetActive(true);
                    return item;
                }
            }
        }
        T copy = (T)Object.Instantiate(prefab);
        m_PrefabOf[copy] = prefab;
        return copy;
    }

    /// <summary>
    /// Hides the copy and keeps it; an object that did not come from Spawn is destroyed.
    /// </summary>
    public static void Recycle<T>(T item) where T : Component
    {
        if (item == null)
        {
            return;
        }
        Component prefab;
        if (!m_PrefabOf.TryGetValue(item, out prefab))
        {
            Object.Destroy(item.gameObject);
            return;
        }
        item.gameObject.SetActive(false);
        Stack<Component> free;
        if (!m_Free.TryGetValue(prefab, out free))
        {
            free = new Stack<Component>();
            m_Free[prefab] = free;
        }
        free.Push(item);
    }
}
