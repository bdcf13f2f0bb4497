/// <summary>
/// Wraps the region's Camera. SetCamera stores the camera and its owner RRegionCamera, strips a
/// fixed set of layers from its culling mask and adds a ThirdPersonCamera that DlgIn and DlgOut
/// drive. The ThirdPersonCamera reports back through OnBeginCallback and OnEndCallback, which are
/// passed on to RRegionCamera. Layer visibility queries and toggles go straight to the camera's
/// culling mask.
/// </summary>
public class RegionCamera : MFMonoBehaviour,ICameraDlgHandler
{
    public UnityEngine.GameObject mRoot;
    public UnityEngine.Camera mCamera;
    RRegionCamera mRRegionCamera;
    ThirdPersonCamera mThirdPersonCamera;

    protected override void MFStart()
    {
        base.MFStart();

        // Does nothing until a camera is set; SetCamera runs the same setup when it assigns one.
        InitCamera();
    }

    protected override void MFOnDestroy()
    {
        base.MFOnDestroy();

    }

    public void SetCamera(UnityEngine.Camera camera,RRegionCamera root)
    {
        mCamera = camera;

        mRRegionCamera = root;

        InitCamera();

        // The camera's parent is kept as mRoot, where GetCameraLook and GetCameraFollow look for
        // their components, so the camera must have a parent.
        mRoot = camera.gameObject.transform.parent.gameObject;

        // Each SetCamera call adds another ThirdPersonCamera to the camera object.
        mThirdPersonCamera = camera.gameObject.AddComponent<ThirdPersonCamera>();

        mThirdPersonCamera.SetHandler(this);
    }

    void InitCamera()
    {
        if (mCamera == null)
            return;

        mCamera.LayerRemove(8);
        mCamera.LayerRemove(14);
        mCamera.LayerRemove(28);
        mCamera.LayerRemove(29);
        mCamera.LayerRemove(30);
        mCamera.LayerRemove(31);
        mCamera.LayerRemove(15);
        mCamera.LayerRemove(16);
    }

    public CameraLook GetCameraLook()
    {
        return mRoot.GetComponent<CameraLook>();
    }

    public CameraFollow GetCameraFollow()
    {
        return mRoot.GetComponent<CameraFollow>();
    }

    void ThirdPersonDlgIn(UnityEngine.GameObject root, UnityEngine.GameObject faceto)
    {
        // Pre receives the dialog target and the object to face before Begin starts the move.
        mThirdPersonCamera.Pre(root, faceto);

        mThirdPersonCamera.Begin();
    }

    void ThirdPersonDlgOut()
    {
        mThirdPersonCamera.End();
    }

    #region
    public void OnBeginCallback()
    {
        mRRegionCamera.BeginCallBack();
    }

    public void OnEndCallback()
    {
        mRRegionCamera.CloseCallBack();
    }

    public void DlgIn(UnityEngine.GameObject root, UnityEngine.GameObject faceto)
    {
        ThirdPersonDlgIn(root, faceto);
    }

    public void DlgOut()
    {
        ThirdPersonDlgOut();
    }
    #endregion

    public UnityEngine.Camera GetCamera()
    {
        return mCamera;
    }

    public UnityEngine.GameObject GetWeather()
    {
        // Looks up the object at effect/tianqi beneath a top-level object named after the camera.
        return UnityEngine.GameObject.Find(mCamera.name + "/effect/tianqi");
    }

    public bool IsVisible(int layer)
    {
        // Tests the mask bit for the layer; for example, layer 12 checks bit 1 << 12, which is
        // 4096.
        return mCamera.LayerCullingIncludes(1 << layer);
    }

    public void SetVisible(int layer, bool flag)
    {
        if (flag == true)
        {
            mCamera.LayerAdd(layer);
        }
        else
        {
            mCamera.LayerRemove(layer);
        }
    }

    public void EnableCamera(bool flag)
    {
        if (flag == false)
        {
            // Turning the camera off stops ThirdPersonCamera first; turning it back on does not
            // restart it.
            mThirdPersonCamera.Stop();
        }
        mCamera.enabled = flag;
    }
}
