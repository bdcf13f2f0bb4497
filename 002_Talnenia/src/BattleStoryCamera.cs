/*
 * Switches a battle cutscene between three views: the main camera, a story camera cloned from it,
 * and a feature camera that draws one object into a screen rectangle. Camera* methods first switch
 * to the story view, then move, focus, zoom or rotate StoryObject, the parent of the story camera.
 * Update advances rotations, focus timers and feature framing each frame. Tweens report back
 * through CameraCallBack components by oncomplete message name, and each finished action reaches
 * the ActionFinished delegate as a FinishType.
 */
using System;
using UnityEngine;
using static BattleStory;
using CommonLang;
using CommonUI;
using CommonUI.UI;
using CommonUI.Gemo;
using CommonUI.Action;
using CommonUI.Editor.UI;

public class BattleStoryCamera
{
    /// <summary>
    /// Selects the view that Update drives: Story runs UpdateStory, Feature runs UpdateFeature, and
    /// Default does nothing.
    /// </summary>
    private CameraType mType;
    private Camera mDefaultCamera;
    private GameObject mStoryObject;
    private CameraCallBack mCameraCallBack;
    private CameraCallBack mDefaultCallBack;
    private GameObject copyCam;
    private Camera mStoryCamera;
    private Animation mStoryAnimation;
    private Camera mFeatureCamera;
    /// <summary>
    /// Offset from the followed point to the camera, read from CameraLookMono when a story or
    /// feature view starts. Focus, move and zoom targets are shifted by it.
    /// </summary>
    private Vector3 mOffsetTarget = Vector3.zero;
    private GameObject mLastFeatureObj;
    private GameObject mRotateObject;
    private ActionFinished mFinishedAction;
    private Transform FocusTarget;
    /// <summary>
    /// Seconds left before a timed focus ends. Zero or less means no timeout is running.
    /// </summary>
    private float FocusTime = 0;
    private Vector3 mRotateTarget;
    private float mRotateTime = 0;
    /// <summary>
    /// Length in seconds of the running rotation. A value above zero means a rotation is in
    /// progress.
    /// </summary>
    private float mRotateTimeCount = 0;
    private float mRotateSpeedX = 0;
    private float mRotateSpeedY = 0;
    private float mRotateSpeedZ = 0;
    private Vector3 mEndAngles;
    private string CameraAction = string.Empty;
    private float CameraTime = 0;
    private bool isPause = false;
    /// <summary>
    /// Original layer of the featured object. It is restored onto all of the object's children when
    /// the feature ends or another object is featured.
    /// </summary>
    private int mLastLayer;
    private float mHeight;
    private Rect mRect;

    public delegate void CamerChange(Camera c);
    public event CamerChange ChangeCamera = null;

    public BattleStoryCamera(ActionFinished bsaf)
    {
        mDefaultCamera = Camera.main;
        // This component must exist before InitStoryCamera, which subscribes ShakeCallBack to it.
        // It also receives the oncomplete message sent by CameraShake.
        mDefaultCallBack = mDefaultCamera.gameObject.AddComponent<CameraCallBack>();
        InitStoryCamera();
        InitFeatureCaera();
        mFinishedAction = bsaf;
    }

    public void InitChange(CamerChange cc)
    {
        ChangeCamera = cc;
    }

    public void Update()
    {
        if (mType == CameraType.Story)
        {
            UpdateStory();
        }
        else if (mType == CameraType.Feature)
        {
            UpdateFeature();
        }
    }

    /// <summary>
    /// Unsubscribes both callback components and destroys the story object, story camera, its
    /// clone, the feature camera and the last featured object, which was passed in from outside.
    /// Object.Destroy takes effect at the end of the frame.
    /// </summary>
    public void Clear()
    {
        if (mCameraCallBack != null)
        {
            mCameraCallBack.Clear();
            mCameraCallBack = null;
        }
        if (mDefaultCallBack != null)
        {
            mDefaultCallBack.Clear();
            mDefaultCallBack = null;
        }
        mDefaultCamera = null;
        if (mLastFeatureObj != null)
        {
            UnityEngine.Object.Destroy(mLastFeatureObj);
            mLastFeatureObj = null;
        }
        if (mStoryCamera != null)
        {
            UnityEngine.Object.Destroy(mStoryCamera);
            mStoryCamera = null;
        }
        if (copyCam != null)
        {
            UnityEngine.Object.Destroy(copyCam);
            copyCam = null;
        }
        if (mStoryObject != null)
        {
            UnityEngine.Object.Destroy(mStoryObject);
            mStoryObject = null;
        }
        if (mFeatureCamera != null)
        {
            UnityEngine.Object.Destroy(mFeatureCamera.gameObject);
            mFeatureCamera = null;
        }
    }

    private void InitOffSet()
    {
        CameraLookMono clm = mDefaultCamera.gameObject.GetComponent<CameraLookMono>();
        if (clm != null)
        {
            mOffsetTarget = clm.initOffsetToPlayer;
        }
    }

    /// <summary>
    /// Hands the story pose over to the main camera. A running rotation is ended first so
    /// StoryObject is unparented, then CameraLookMono takes its position and angles as the new
    /// offset. With look false that component is also disabled. Outside the story view nothing
    /// happens.
    /// </summary>
    public void CopyStory(Boolean look)
    {
        if (mType == CameraType.Story)
        {
            if (mRotateTimeCount > 0)
            {
                EndRotate();
            }
            CameraLookMono clm = mDefaultCamera.gameObject.GetComponent<CameraLookMono>();
            if (clm != null)
            {
                clm.UpdateOff(mStoryObject.transform.position, mStoryObject.transform.eulerAngles);
                if (!look)
                {
                    clm.enabled = false;
                }
            }
            CameraReset();
        }
    }

    /// <summary>
    /// Returns to the main camera from either view: stops tweens on both cameras, zeroes the main
    /// camera's local rotation, reactivates its parent, hides the story and feature cameras and
    /// restores the featured object's layers. Does nothing once Clear has nulled mDefaultCamera.
    /// </summary>
    public void CameraReset()
    {
        if (mDefaultCamera != null)
        {
            mType = CameraType.Default;
            FocusTarget = null;
            mDefaultCamera.enabled = true;
            if (mDefaultCamera.gameObject != null)
            {
                iTween.Stop(mDefaultCamera.gameObject);
            }
            if (mStoryCamera.gameObject != null)
            {
                iTween.Stop(mStoryCamera.gameObject);
            }
            mDefaultCamera.transform.localEulerAngles = Vector3.zero;
            mDefaultCamera.transform.parent.gameObject.SetActive(true);
            mStoryCamera.gameObject.SetActive(false);
            mFeatureCamera.gameObject.SetActive(false);
            if (mLastFeatureObj != null)
            {
                Transform[] tfs = mLastFeatureObj.GetComponentsInChildren<Transform>(true);
                for (int i = 0, imax = tfs.Length; i < imax; i++)
                {
                    tfs[i].gameObject.layer = mLastLayer;
                }
                mLastFeatureObj = null;
            }
            if (ChangeCamera != null)
            {
                ChangeCamera(mDefaultCamera);
            }
        }
    }

    /// <summary>
    /// RotateObject is the pivot for rotations. StoryObject carries the cloned camera at zero local
    /// offset, so moving StoryObject moves the story camera.
    /// </summary>
    private void InitStoryCamera()
    {
        mRotateObject = new GameObject("RotateObject");
        mStoryObject = new GameObject("StoryObject");
        mCameraCallBack = mStoryObject.AddComponent<CameraCallBack>();
        mCameraCallBack.Move += new CameraCallBack.MoveCall(MoveCallBack);
        mCameraCallBack.Zoom += new CameraCallBack.ZoomCall(ZoomCallBack);
        mCameraCallBack.Look += new CameraCallBack.LookCall(LookCallBack);
        mDefaultCallBack.Shake += new CameraCallBack.ShakeCall(ShakeCallBack);
        // Cloning copies every component on the main camera. The loop below destroys all of them
        // except Transform, Camera and Animation, including the copied CameraCallBack, so the
        // clone's other scripts do not run on the story camera.
        copyCam = (GameObject)UnityEngine.Object.Instantiate(mDefaultCamera.gameObject);
        copyCam.name = "mStoryCamera";
        copyCam.transform.parent = mStoryObject.transform;
        copyCam.camera.CopyFrom(mDefaultCamera);
        mStoryCamera = copyCam.camera;
        mStoryCamera.transform.localPosition = Vector3.zero;
        mStoryCamera.transform.localEulerAngles = Vector3.zero;
        mStoryAnimation = copyCam.GetComponent<Animation>();
        Component[] cps = copyCam.GetComponents(typeof(Component));
        for (int i = 0, imax = cps.Length; i < imax; i++)
        {
            Component cp = cps[i];
            Boolean del = true;
            if (cp is Transform)
            {
                del = false;
            }
            else if (cp is Camera)
            {
                del = false;
            }
            else if (cp is Animation)
            {
                del = false;
            }
            if (del)
            {
                UnityEngine.Object.Destroy(cp);
            }
        }
        mStoryCamera.gameObject.SetActive(false);
    }

    private void UpdateStory()
    {
        // Rotation turns RotateObject, so the parented story camera orbits the pivot. The last
        // frame's step is clamped so the total equals the requested angle: for 90° over 1 s, at
        // 0.95 s with a 0.1 s frame only 0.05 s (4.5°) is applied. EndRotate then snaps to the
        // exact end angles.
        if (mRotateTimeCount > 0)
        {
            float deltaTime = Time.deltaTime;
            if (mRotateTime + deltaTime >= mRotateTimeCount)
            {
                deltaTime = mRotateTimeCount - mRotateTime;
            }
            mRotateTime += deltaTime;
            mRotateObject.transform.eulerAngles += new Vector3(mRotateSpeedX * deltaTime, mRotateSpeedY * deltaTime, mRotateSpeedZ * deltaTime);

            if (mRotateTime >= mRotateTimeCount)
            {
                EndRotate();
            }
        }
        // While a target is set, the camera is placed at target plus offset and aimed at it every
        // frame, so it follows a moving target.
        if (FocusTarget != null)
        {
            mStoryObject.transform.position = FocusTarget.position + mOffsetTarget;
            mStoryCamera.gameObject.transform.LookAt(FocusTarget);
        }
        // When a timed focus runs out, the view returns to the main camera and CameraLook is
        // reported finished.
        if (FocusTime > 0)
        {
            FocusTime -= Time.deltaTime;
            if (FocusTime <= 0)
            {
                FocusTarget = null;
                CameraReset();
                LookCallBack();
            }
        }
    }

    private void ChangeToStory()
    {
        // Only the first call of a story sequence copies the main camera's parent pose into
        // StoryObject, so the cut is seamless and later calls keep the story position. A main
        // camera without a parent cannot enter the story view.
        if (mType != CameraType.Story && mDefaultCamera.transform.parent != null)
        {
            InitOffSet();
            mType = CameraType.Story;
            mStoryObject.transform.position = mDefaultCamera.transform.parent.position;
            mStoryObject.transform.localEulerAngles = mDefaultCamera.transform.parent.localEulerAngles;
            mDefaultCamera.enabled = false;
            mDefaultCamera.transform.parent.gameObject.SetActive(false);
            mStoryCamera.gameObject.SetActive(true);
            if (ChangeCamera != null)
            {
                ChangeCamera(mStoryCamera);
            }
        }
    }

    public void CameraShake(Vector3 rate, float time)
    {
        if (mDefaultCamera != null)
        {
            // The oncomplete message goes to the main camera's object. Its CameraCallBack raises
            // Shake, which reports CameraShake finished. The shake always runs on the main camera,
            // even during the story view.
            iTween.ShakePosition(mDefaultCamera.gameObject, iTween.Hash("amount", rate, "time", time, "oncomplete", "ShakeCallBack"));
        }
    }

    /// <summary>
    /// Moves StoryObject to target plus mOffsetTarget. A positive speed gives a constant speed;
    /// otherwise time sets the duration. The oncomplete message reaches StoryObject's
    /// CameraCallBack and reports CameraMove.
    /// </summary>
    public void CameraMove(Vector3 target, float time, float speed)
    {
        ChangeToStory();
        Vector3 tPos = mOffsetTarget + target;
        if (speed > 0)
        {
            iTween.MoveTo(mStoryObject, iTween.Hash("position", tPos, "speed", speed, "easetype", "linear", "oncomplete", "MoveCallBack"));
        }
        else
        {
            iTween.MoveTo(mStoryObject, iTween.Hash("position", tPos, "time", time, "easetype", "linear", "oncomplete", "MoveCallBack"));
        }
    }

    /// <summary>
    /// time is in milliseconds, so 1500 gives a 1.5 s focus before UpdateStory resets to the main
    /// camera.
    /// </summary>
    public void CameraFocus(Transform target, float time)
    {
        ChangeToStory();
        FocusTarget = target;
        FocusTime = time / 1000;
        mStoryObject.transform.position = FocusTarget.position + mOffsetTarget;
        mStoryCamera.gameObject.transform.LookAt(target);
    }

    /// <summary>
    /// Without a time, FocusTime is left unchanged. The focus lasts until CameraReset or until a
    /// timer left by an earlier call runs out.
    /// </summary>
    public void CameraFocus(Transform target)
    {
        ChangeToStory();
        FocusTarget = target;
        mStoryObject.transform.position = FocusTarget.position + mOffsetTarget;
        mStoryCamera.gameObject.transform.LookAt(target);
    }

    /// <summary>
    /// Aims once at a fixed point. FocusTarget is not changed here, so afterwards only the timer in
    /// UpdateStory acts.
    /// </summary>
    public void CameraFocus(Vector3 target, float time)
    {
        ChangeToStory();
        FocusTime = time / 1000;
        mStoryObject.transform.position = target + mOffsetTarget;
        mStoryCamera.gameObject.transform.LookAt(target);
    }

    /// <summary>
    /// Steps StoryObject along the offset divided by its x component, times distance: offset (2, 3,
    /// 4) with distance 1 gives a step of (1, 1.5, 2). Duration is |distance| / speed, and speed 0
    /// does nothing.
    /// </summary>
    public void CameraZoom(float distance, float speed)
    {
        if (speed != 0)
        {
            ChangeToStory();
            float time = Mathf.Abs(distance) / speed;
            Vector3 tPos = (mOffsetTarget / mOffsetTarget.x * distance) + mStoryObject.transform.position;
            iTween.MoveTo(mStoryObject, iTween.Hash("position", tPos, "time", time, "easetype", "linear", "oncomplete", "ZoomCallBack"));
        }
    }

    /// <summary>
    /// angle is passed as the Y argument, so this rotates only about Y. Duration is |angle| /
    /// speed, so 90 at speed 45 turns for 2 s.
    /// </summary>
    public void CameraRotate(Vector3 pos, float angle, float speed)
    {
        float angleX = angle;
        float time = Mathf.Abs(angle) / speed;
        CameraRotate(pos, 0, angleX, 0, time);
    }

    /// <summary>
    /// Places the pivot at pos facing 45° about Y and parents StoryObject to it. Speeds are in
    /// degrees per second: angleY 90 over 2 s gives 45/s, and the end angles become (0, 135, 0). A
    /// time of zero or less does nothing.
    /// </summary>
    public void CameraRotate(Vector3 pos, float angleX, float angleY, float angleZ, float time)
    {
        if (time > 0)
        {
            ChangeToStory();
            mRotateTarget = pos;
            mRotateObject.transform.position = pos;
            mRotateObject.transform.eulerAngles = new Vector3(0, 45, 0);
            mStoryObject.transform.parent = mRotateObject.transform;
            mRotateSpeedX = angleX / time;
            mRotateSpeedY = angleY / time;
            mRotateSpeedZ = angleZ / time;
            mRotateTime = 0;
            mRotateTimeCount = time;
            mEndAngles = new Vector3(0, 45, 0) + new Vector3(angleX, angleY, angleZ);
        }
    }

    /// <summary>
    /// Snaps the pivot to the exact end angles, unparents StoryObject while keeping its world pose,
    /// and reports CameraRotate finished.
    /// </summary>
    private void EndRotate()
    {
        mRotateTime = 0;
        mRotateTimeCount = 0;
        mRotateObject.transform.eulerAngles = mEndAngles;
        mStoryObject.transform.parent = null;
        RotateCallBack();
    }

    public void PlayAnimation(string name)
    {
        // Ignores a null or empty name and any clip the story camera's Animation lacks. The name
        // is kept so PauseCameraAction can resume it.
        if (mStoryAnimation != null && !string.IsNullOrEmpty(name) && mStoryAnimation.GetClip(name) != null)
        {
            mStoryAnimation.Play(name);
            CameraAction = name;
        }
    }

    /// <summary>
    /// Pausing acts only while the last played clip is running: its time is saved and playback
    /// stops. Resuming acts only after such a pause and restarts the clip from the saved time.
    /// </summary>
    public void PauseCameraAction(bool pause)
    {
        if (mStoryAnimation != null)
        {
            if (pause)
            {
                if (mStoryAnimation.IsPlaying(CameraAction))
                {
                    CameraTime = mStoryAnimation[CameraAction].time;
                    isPause = true;
                    mStoryAnimation.Stop();
                }
            }
            else
            {
                if (isPause)
                {
                    mStoryAnimation[CameraAction].time = CameraTime;
                    mStoryAnimation.Play(CameraAction);
                    isPause = false;
                }
            }
        }
    }

    private void InitFeatureCaera()
    {
        GameObject feature = new GameObject("CameraFeature", new Type[] { typeof(Camera) });
        feature.camera.CopyFrom(mDefaultCamera);
        mFeatureCamera = feature.camera;
        // The camera culls every layer except 14, so it draws only the objects that CameraFeature
        // moves onto that layer.
        mFeatureCamera.cullingMask = 1 << 14;
        mFeatureCamera.gameObject.SetActive(false);
    }

    private void UpdateFeature()
    {
        if (mLastFeatureObj != null)
        {
            // Sits 7 units in front of the object at three quarters of its height and aims at that
            // same height.
            mFeatureCamera.transform.position = mLastFeatureObj.transform.position + mLastFeatureObj.transform.forward * 7 + Vector3.up * mHeight * 3 / 4;
            mFeatureCamera.gameObject.transform.LookAt(mLastFeatureObj.transform.position + Vector3.up * mHeight * 3 / 4);
            // Flips y from a top-measured pixel rectangle into Unity's bottom-left normalized
            // viewport: on 1920x1080, (100, 200, 400, 300) becomes about (0.052, 0.537, 0.208,
            // 0.278).
            mFeatureCamera.rect = new Rect(mRect.x / Screen.width, (Screen.height - mRect.y - mRect.height) / Screen.height, mRect.width / Screen.width, mRect.height / Screen.height);
        }
    }

    /// <summary>
    /// Unlike ChangeToStory, this neither hides the main camera's parent nor raises ChangeCamera.
    /// It only disables the main camera.
    /// </summary>
    private void ChangeToFeature()
    {
        if (mDefaultCamera.transform.parent != null)
        {
            InitOffSet();
            mType = CameraType.Feature;
            mFeatureCamera.transform.position = mDefaultCamera.transform.parent.position;
            mFeatureCamera.transform.localEulerAngles = mDefaultCamera.transform.parent.localEulerAngles;
            mDefaultCamera.enabled = false;
            mFeatureCamera.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Featuring the current object or a first object moves all its children to layer 14, sizes the
    /// orthographic view from its BoxCollider height (2 without one), stores the canvas position
    /// and size and switches views. Featuring a different object while one is shown only restores
    /// the old layers and records the new object.
    /// </summary>
    public void CameraFeature(GameObject obj, UECanvas canvas, float size)
    {
        if (obj != mLastFeatureObj && mLastFeatureObj != null)
        {
            Transform[] tfs = mLastFeatureObj.GetComponentsInChildren<Transform>(true);
            for (int i = 0, imax = tfs.Length; i < imax; i++)
            {
                tfs[i].gameObject.layer = mLastLayer;
            }
            mLastLayer = obj.layer;
            mLastFeatureObj = obj;
        }
        else
        {
            if (obj != mLastFeatureObj)
            {
                mLastLayer = obj.layer;
            }
            mLastFeatureObj = obj;
            Transform[] tfs = obj.GetComponentsInChildren<Transform>(true);
            for (int i = 0, imax = tfs.Length; i < imax; i++)
            {
                tfs[i].gameObject.layer = 14;
            }
            if (obj.collider != null && obj.collider is BoxCollider)
            {
                mHeight = (obj.collider as BoxCollider).size.y;
            }
            else
            {
                mHeight = 2;
            }
            mFeatureCamera.orthographicSize = mHeight;
            Rectangle2D rect = new Rectangle2D(canvas.X, canvas.Y, canvas.Width, canvas.Height);
            Point2D point = canvas.GetGlobalPoint();
            mRect.x = point.x;
            mRect.y = point.y;
            mRect.width = canvas.Width;
            mRect.height = canvas.Height;
            ChangeToFeature();
        }
    }

    /// <summary>
    /// Each of these callbacks reports one finished action with its FinishType and 0. They are
    /// reached through CameraCallBack events or called directly.
    /// </summary>
    public void MoveCallBack()
    {
        if (mFinishedAction != null)
        {
            mFinishedAction(FinishType.CameraMove, 0);
        }
    }

    public void ZoomCallBack()
    {
        if (mFinishedAction != null)
        {
            mFinishedAction(FinishType.CamreaZoom, 0);
        }
    }

    public void RotateCallBack()
    {
        if (mFinishedAction != null)
        {
            mFinishedAction(FinishType.CameraRotate, 0);
        }
    }

    public void LookCallBack()
    {
        if (mFinishedAction != null)
        {
            mFinishedAction(FinishType.CameraLook, 0);
        }
    }

    public void ShakeCallBack()
    {
        if (mFinishedAction != null)
        {
            mFinishedAction(FinishType.CameraShake, 0);
        }
    }
}
