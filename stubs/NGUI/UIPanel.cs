// Stand-in for NGUI 2.x UIPanel, UIRoot and UICamera; global namespace; plain components that keep their values, no drawing or input device.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Groups widgets; keeps its clipping settings and alpha.</summary>
public partial class UIPanel : MonoBehaviour
{
    public enum Clipping
    {
        None,
        HardClip,
        AlphaClip,
        SoftClip
    }

    [SerializeField]
    private Vector4 mClipRange = Vector4.zero;
    [SerializeField]
    private Vector2 mClipSoftness = new Vector2(40f, 40f);
    [SerializeField]
    private float mAlpha = 1f;

    public Clipping clipping { get; set; }

    /// <summary>Clip area: center x, center y, width, height (in the panel's space).</summary>
    public Vector4 clipRange
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public Vector2 clipSoftness
    {
        get { return mClipSoftness; }
        set { mClipSoftness = value; }
    }

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public bool depthPass { get; set; }

    public UIWidget[] widgets
    {
        get { return GetComponentsInChildren<UIWidget>(true); }
    }

    public void Refresh()
    {
    }

    /// <summary>True when the point (in the panel's local space) lies in the clip area (or the panel does not clip).</summary>
    public bool IsVisible(Vector3 worldPos)
    {
        if (clipping == Clipping.None) return true;
        Vector3 p = transform.InverseTransformPoint(worldPos);
        return Mathf.Abs(p.x - mClipRange.x) <= mClipRange.z * 0.5f && Mathf.Abs(p.y - mClipRange.y) <= mClipRange.w * 0.5f;
    }

    public static UIPanel Find(Transform trans)
    {
        return Find(trans, false);
    }

    public static UIPanel Find(Transform trans, bool createIfMissing)
    {
        UIPanel p = trans == null ? null : trans.GetComponentInParent<UIPanel>();
        if (p == null && createIfMissing && trans != null)
        {
            p = trans.gameObject.AddComponent<UIPanel>();
        }
        return p;
    }
}

/// <summary>The top of an NGUI tree: its scaling rule gives the pixel size adjustment.</summary>
public partial class UIRoot : MonoBehaviour
{
    public enum Scaling
    {
        PixelPerfect,
        FixedSize,
        FixedSizeOnMobiles
    }

    private static readonly List<UIRoot> s_Roots = new List<UIRoot>();

    public Scaling scalingStyle = Scaling.FixedSize;
    public bool automatic;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    public static List<UIRoot> list
    {
        get
        {
            s_Roots.RemoveAll(r => r == null);
            return s_Roots;
        }
    }

    private void Awake()
    {
        s_Roots.Add(this);
    }

    private void OnDestroy()
    {
        s_Roots.Remove(this);
    }

    /// <summary>The virtual screen height the UI is laid out for.</summary>
    public int activeHeight
    {
        get
        {
            int h = Mathf.Max(2, Screen.height);
            if (scalingStyle == Scaling.FixedSize || (scalingStyle == Scaling.FixedSizeOnMobiles && Application.isMobilePlatform))
            {
                return manualHeight;
            }
            if (h < minimumHeight) return minimumHeight;
            if (h > maximumHeight) return maximumHeight;
            return h;
        }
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
/// NGUI's event camera. No input device here: the start delivers a touch with Click(go) (or Notify), which sends
/// OnPress(true), OnPress(false) and OnClick to the object's scripts, as NGUI does for a tap.
/// </summary>
public partial class UICamera : MonoBehaviour
{
    private static readonly List<UICamera> s_List = new List<UICamera>();
    private static Camera s_CurrentCamera;

    public LayerMask eventReceiverMask = -1;
    public bool useMouse = true;
    public bool useTouch = true;
    public bool useKeyboard = true;

    public static UICamera current;
    public static Vector2 lastTouchPosition = Vector2.zero;
    public static GameObject hoveredObject;
    public static GameObject selectedObject;
    public static int currentTouchID = -1;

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

    public static UICamera eventHandler
    {
        get { return list.Count > 0 ? list[0] : null; }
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

    /// <summary>Sends an NGUI event message to the object's scripts.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>A tap on the object: OnPress(true), OnPress(false), OnClick.</summary>
    public static void Click(GameObject go)
    {
        if (go == null) return;
        GameObject previous = selectedObject;
        hoveredObject = go;
        currentTouchID = -1;
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        if (previous != go)
        {
            if (previous != null) Notify(previous, "OnSelect", false);
            selectedObject = go;
            Notify(go, "OnSelect", true);
        }
        Notify(go, "OnClick", null);
    }
}
