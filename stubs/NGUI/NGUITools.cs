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
}
