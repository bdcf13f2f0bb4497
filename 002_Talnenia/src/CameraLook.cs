/*
 * Keeps a camera trailing a character at initOffsetToPlayer through SmoothDamp, optionally held
 * inside an x band read from the mCameraRange transform, and raycasts through viewport points
 * against layer 10. Start computes the band once, Init binds character and camera, and Update then
 * moves the camera each frame unless isStop is set or no character is bound.
 */
using UnityEngine;

public class CameraLook : MonoBehaviour
{
    private Camera mainCamera;
    private Transform mainCameraTransform;
    private Vector3 cameraVelocity = Vector3.zero;

    // 镜头跟随的目标对象
    public Transform character;

    // 镜头距离目标对象的相对位置
    public Vector3 initOffsetToPlayer = new Vector3(10.0f, 15.0f, -10.0f);

    // 相机平滑 0标识不平滑 数值越大越平滑
    public float cameraSmoothing = 0.1f;

    // 相机可以查看的范围 为了更远的预览地图
    public float cameraPreview = 2.0f;

    // 指定摄像机位移的范围
    public Transform mCameraRange=null;

    // 范围 起始坐标x
    private float mLeftRange;
    private float mRightRange ;

    public static Vector3 f_S=new Vector3(0.0f, 4.03355f, -3.384539f);

    // 是否停止移动
    public bool isStop=false;

    private RaycastHit hit;

    private Ray ray;

    void Start()
    {
        // The band is computed only here, so mCameraRange must be assigned before Start runs.
        if (mCameraRange != null)
        {
            float length = mCameraRange.localScale.x;
            float startX = mCameraRange.position.x;
            // The range is x ± scale / 2. Example:
            // x 4, scale 10 gives left 9 and right -1.
            mLeftRange = startX + length / 2;
            mRightRange = startX - length / 2;
        }
    }

    public void Init(Transform t, Camera cam)
    {
        character = t;
        Vector3 charactorPos = t.position;
        mainCamera = cam;
        mainCameraTransform = cam.transform;
        // The camera's existing position is kept as an offset and the character position is added
        // to it, e.g. camera at (0,5,-5) and character at (2,0,3) give (2,5,-2).
        mainCameraTransform.position += charactorPos;
        mainCamera.transform.position = mainCameraTransform.position;
    }

    /// <summary>
    /// Only bit 10 is set, so Detect hits colliders on layer 10 and nothing else.
    /// </summary>
    private int layerMask = 1 << 10;

    private void Update()
    {
        if (isStop)
        {
            return;
        }
        if (character == null)
        {
            return;
        }

        Vector3 preVec = character.position + initOffsetToPlayer + (Vector3.zero) * cameraPreview;

        if (mCameraRange != null)
        {
            // z is pinned to the offset's own z, so in range mode the camera does not follow the
            // character's z.
            preVec.z = initOffsetToPlayer.z;
            mainCameraTransform.position = Vector3.SmoothDamp(mainCameraTransform.position, preVec, ref cameraVelocity, cameraSmoothing);
            // After smoothing, x is clamped into [mRightRange, mLeftRange]; when clamped, y and z
            // jump straight to the target instead of easing.
            if (mainCameraTransform.position.x > mLeftRange)
            {
                mainCameraTransform.position = new Vector3(mLeftRange, preVec.y, preVec.z);
            }
            else if (mainCameraTransform.position.x < mRightRange)
            {
                mainCameraTransform.position = new Vector3(mRightRange, preVec.y, preVec.z);
            }
        }
        else
        {
            mainCameraTransform.position = Vector3.SmoothDamp(mainCameraTransform.position, preVec, ref cameraVelocity, cameraSmoothing);
        }
    }

    public bool Detect(Vector3 pos)
    {
        // pos is a viewport point, (0,0) bottom-left to (1,1) top-right.
        ray = camera.ViewportPointToRay(pos);

        if (Physics.Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity, layerMask))
        {
            return true;
        }
        return false;
    }
}
