// Stand-in for NGUI 2.x UIPanel, UIRoot and UICamera; global namespace; plain components that keep their values, no drawing or input device.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Groups widgets; keeps its clipping settings and alpha.</summary>
public partial class UIPanel : MonoBehaviour
{
    [SerializeField]
    private Vector4 mClipRange = Vector4.zero;
    [SerializeField]
    private float mAlpha = 1f;

    /// <summary>Clip area: center x, center y, width, height (in the panel's space).</summary>
    public Vector4 clipRange
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}

/// <summary>The top of an NGUI tree: its scaling rule gives the pixel size adjustment.</summary>
public partial class UIRoot : MonoBehaviour
{
    public enum Scaling
    {
        FixedSize = 1
    }

    private static readonly List<UIRoot> s_Roots = new List<UIRoot>();

    public Scaling scalingStyle = Scaling.FixedSize;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    private void Awake()
    {
        s_Roots.Add(this);
    }

    private void OnDestroy()
    {
        s_Roots.Remove(this);
    }

    public float pixelSizeAdjustment
    {
        get { return GetPixelSizeAdjustment(Screen.height); }
    }

    public float GetPixelSizeAdjustment(int height)
    {
        height = Mathf.Max(2, height);
        if (scalingStyle == Scaling.FixedSize) return (float)manualHeight / height;
        if (height < minimumHeight) return (float)minimumHeight / height;
        if (height > maximumHeight) return (float)maximumHeight / height;
        return 1f;
    }

    /// <summary>The pixel size adjustment of the root above the object (1 when there is none).</summary>
    public static float GetPixelSizeAdjustment(GameObject go)
    {
        UIRoot root = go == null ? null : go.GetComponentInParent<UIRoot>();
        return root != null ? root.pixelSizeAdjustment : 1f;
    }
}

/// <summary>
/// NGUI's event camera: the list of event cameras and the camera that draws a layer. No input device here.
/// </summary>
public partial class UICamera : MonoBehaviour
{
    private static readonly List<UICamera> s_List = new List<UICamera>();
    private static Camera s_CurrentCamera;

    /// <summary>The camera of the event being handled, else the first NGUI event camera.</summary>
    public static Camera currentCamera
    {
        get
        {
            if (s_CurrentCamera != null) return s_CurrentCamera;
            foreach (UICamera c in list)
            {
                Camera cam = c.GetComponent<Camera>();
                if (cam != null) return cam;
            }
            return null;
        }
        set { s_CurrentCamera = value; }
    }

    public static List<UICamera> list
    {
        get
        {
            s_List.RemoveAll(c => c == null);
            return s_List;
        }
    }

    public Camera cachedCamera
    {
        get { return GetComponent<Camera>(); }
    }

    private void Awake()
    {
        s_List.Add(this);
    }

    private void OnDestroy()
    {
        s_List.Remove(this);
    }

    /// <summary>The event camera that draws the layer, if any.</summary>
    public static UICamera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        foreach (UICamera c in list)
        {
            Camera cam = c.cachedCamera;
            if (cam != null && (cam.cullingMask & mask) != 0) return c;
        }
        return null;
    }
}
