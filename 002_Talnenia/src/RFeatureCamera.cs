/*
 * Renders one focused object through a separate orthographic close-up camera into a screen
 * rectangle that matches a UI canvas. FeatureCameraInit must run before FeatureCameraFocus,
 * because FeatureBegin uses the camera without a null check. Focusing moves the object's whole
 * hierarchy to layer 14, the only layer the culling mask 16384 (1 << 14) draws. The object's
 * previous layer is saved in mLastLayer so that FeatureCameraUnFocus, or focusing a different
 * object, can restore it. SyncFeatureCamera positions the camera relative to the focused object
 * and must be called again when that object moves.
 */
using UnityEngine;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;

public class RFeatureCamera
{
    protected Camera mFeatureCamera = null;
    protected GUITexture mGUITexture = null;
    protected FeatureCameraMono mFeatureCameraMono;
    private GameObject mLastFeatureObj = null;
    private int mLastLayer = 0;
    private float mHeight = 0;
    private bool IsFirstBegin = true;

    public Rect rect;

    public void FeatureCameraInit()
    {
        if (mFeatureCamera == null)
        {
            var camerago = new GameObject("mFeatureCamera", typeof(Camera));
            mFeatureCamera = camerago.camera;
            mFeatureCamera.clearFlags = CameraClearFlags.Depth;
            mFeatureCamera.depth = 2f;
            mFeatureCamera.isOrthoGraphic = true;
            mFeatureCamera.orthographicSize = 0.5f;
            mFeatureCamera.nearClipPlane = 0.01f;
            mFeatureCamera.farClipPlane = 10f;
            // 16384 equals 1 << 14, so the camera sees only layer 14, the layer FeatureBegin
            // assigns.
            mFeatureCamera.cullingMask = 16384;
            mFeatureCamera.enabled = false;

            mFeatureCameraMono = mFeatureCamera.gameObject.AddComponent<FeatureCameraMono>();
        }
    }

    public void FeatureCameraUninit()
    {
        if (mFeatureCamera != null)
        {
            GameObject.Destroy(mFeatureCamera.gameObject);
            mFeatureCamera = null;
        }

        mLastFeatureObj = null;
    }

    /// <summary>
    /// Saves the layer of the incoming object and, when switching objects, puts the previous
    /// object's hierarchy back on its saved layer. Refocusing the same object does nothing, so the
    /// layer saved the first time is kept rather than the temporary 14.
    /// </summary>
    void IsFeatureRepeat(GameObject obj)
    {
        if (mLastFeatureObj == null) { mLastLayer = obj.layer; return; }

        if (obj != mLastFeatureObj)
        {
            foreach (var tra in mLastFeatureObj.GetComponentsInChildren<Transform>(true))
            {
                tra.gameObject.layer = mLastLayer;
            }
            mLastLayer = obj.layer;
            mLastFeatureObj = obj;
        }
    }

    public void FeatureCameraFocus(GameObject obj,UECanvas canvas,float size)
    {
        IsFeatureRepeat(obj);
        FeatureBegin(obj, canvas, size);
    }

    public void SyncFeatureCamera()
    {
        if (mLastFeatureObj != null && mFeatureCamera != null)
        {
            // Places the camera 7 units along the object's forward and three quarters of its
            // height up, then aims level at that same height. For example, a height of 2 gives an
            // offset of 1.5 up.
            mFeatureCamera.transform.position = mLastFeatureObj.transform.position + mLastFeatureObj.transform.forward * 7f + Vector3.up * mHeight * 0.75f;
            mFeatureCamera.gameObject.transform.LookAt(mLastFeatureObj.transform.position + Vector3.up * mHeight * 0.75f);
        }
    }

    public Camera GetFeatureCamera()
    {
        return mFeatureCamera;
    }

    void FeatureBegin(GameObject obj, UECanvas canvas, float size)
    {
        Debuger.Log("RegionMapMgr.FeatureBegin " + canvas + " " + obj.name);
        mLastFeatureObj = obj;
        foreach (var tra in obj.GetComponentsInChildren<Transform>(true))
        {
            tra.gameObject.layer = 14;
        }

        // The box collider's height is used when present; otherwise the caller's size is used. The
        // orthographic size is then set to that height.
        if (obj.collider != null && obj.collider is BoxCollider)
        {
            mHeight = ((BoxCollider)obj.collider).size.y;
        }
        else
        {
            mHeight = size;
        }

        mFeatureCamera.orthographicSize = mHeight;

        Rectangle2D rt = new Rectangle2D(canvas.X, canvas.Y, canvas.Width, canvas.Height);
        rt = (canvas as DisplayNode).Parent.LocalToGlobal(rt);
        rect.x = rt.x;
        rect.y = rt.y;
        rect.width = rt.width;
        rect.height = rt.height;

        mFeatureCamera.enabled = true;

        // Converts UI coordinates, which have y growing downward, into a viewport rect with its
        // origin at the bottom. On a 1280x720 screen, x=100, y=50, w=200, h=300 gives (0.078,
        // 0.514, 0.156, 0.417), since (720-50-300)/720 = 0.514.
        mFeatureCamera.rect = new Rect(
            rect.x / Screen.width, (Screen.height - rect.y - rect.height) / Screen.height, rect.width / Screen.width, rect.height / Screen.height);

        // Only the first focus positions the camera here; later focuses rely on SyncFeatureCamera
        // being called elsewhere.
        if (IsFirstBegin)
        {
            SyncFeatureCamera();
            IsFirstBegin = false;
        }

    }

    /// <summary>
    /// Syncs the camera one last time, restores the saved layer on the whole hierarchy, forgets the
    /// object and disables the camera. Calling it with nothing focused only disables the camera.
    /// </summary>
    public void FeatureCameraUnFocus()
    {
        SyncFeatureCamera();
        if (mLastFeatureObj != null)
        {
            foreach (var tra in mLastFeatureObj.GetComponentsInChildren<Transform>(true))
            {
                tra.gameObject.layer = mLastLayer;
            }
            mLastFeatureObj = null;
        }
        if (mFeatureCamera != null)
        {
            mFeatureCamera.enabled = false;
        }
    }
}
