// Stand-in for NGUI 2.x NGUITools and NGUIMath; global namespace; helpers over the Unity stand-in.
using UnityEngine;

/// <summary>NGUI's helpers (the ones the client calls and their close kin).</summary>
public static partial class NGUITools
{
    /// <summary>The camera whose culling mask holds the layer (an NGUI event camera first).</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        UICamera uic = UICamera.FindCameraForLayer(layer);
        if (uic != null && uic.cachedCamera != null) return uic.cachedCamera;
        foreach (Camera cam in Camera.allCameras)
        {
            if ((cam.cullingMask & mask) != 0) return cam;
        }
        return null;
    }

    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            go.layer = parent.layer;
        }
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            go.layer = parent.layer;
        }
        return go;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    public static void SetActiveChildren(GameObject go, bool state)
    {
        if (go == null) return;
        foreach (Transform child in go.transform)
        {
            child.gameObject.SetActive(state);
        }
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : go.GetComponentInParent<T>();
    }

    public static void Destroy(Object obj)
    {
        if (obj != null) Object.Destroy(obj);
    }

    public static void DestroyImmediate(Object obj)
    {
        if (obj != null) Object.DestroyImmediate(obj);
    }

    public static AudioSource PlaySound(AudioClip clip)
    {
        return null;
    }

    public static AudioSource PlaySound(AudioClip clip, float volume)
    {
        return null;
    }
}

/// <summary>NGUI's math helpers.</summary>
public static partial class NGUIMath
{
    /// <summary>World-space box around every widget under the transform (a widget spans its local scale from its pivot).</summary>
    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
    {
        UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
        if (widgets.Length == 0) return new Bounds(trans.position, Vector3.zero);
        bool first = true;
        Bounds b = new Bounds();
        foreach (UIWidget w in widgets)
        {
            Vector2 po = w.pivotOffset;
            Transform t = w.transform;
            // unit quad of the widget in its parent's space: size = localScale, placed by the pivot
            Vector3 min = new Vector3(-po.x, po.y - 1f, 0f);
            Vector3 max = new Vector3(1f - po.x, po.y, 0f);
            Vector3[] corners = { min, new Vector3(min.x, max.y, 0f), max, new Vector3(max.x, min.y, 0f) };
            foreach (Vector3 c in corners)
            {
                Vector3 world = t.TransformPoint(c);
                if (first)
                {
                    b = new Bounds(world, Vector3.zero);
                    first = false;
                }
                else
                {
                    b.Encapsulate(world);
                }
            }
        }
        return b;
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
    {
        Bounds abs = CalculateAbsoluteWidgetBounds(child);
        Bounds rel = new Bounds(root.InverseTransformPoint(abs.center), Vector3.zero);
        rel.Encapsulate(root.InverseTransformPoint(abs.min));
        rel.Encapsulate(root.InverseTransformPoint(abs.max));
        return rel;
    }

    public static float Lerp(float from, float to, float factor)
    {
        return from * (1f - factor) + to * factor;
    }

    public static int ColorToInt(Color c)
    {
        int retVal = 0;
        retVal |= Mathf.RoundToInt(c.r * 255f) << 24;
        retVal |= Mathf.RoundToInt(c.g * 255f) << 16;
        retVal |= Mathf.RoundToInt(c.b * 255f) << 8;
        retVal |= Mathf.RoundToInt(c.a * 255f);
        return retVal;
    }

    public static string EncodeColor(Color c)
    {
        return (0xFFFFFF & (ColorToInt(c) >> 8)).ToString("X6");
    }
}
