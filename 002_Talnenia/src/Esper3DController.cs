/*
 * Renders a mount model offscreen and shows the result as an image on a UI canvas. The static
 * UpdateMounts3D acts through the instance stored by Awake. It shows or hides the named model, and
 * for a new canvas it sizes a render texture and a Texture2D to that canvas and gives the texture
 * to the canvas as an image. Models come from a per-name cache or are loaded through the region
 * resource service, then parented under m_Model and set playing their idle clip. OnPostRender
 * copies the rendered pixels into the canvas texture once, then skips until mIsRender is cleared
 * by a new load or by showing the model again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Display;
using CommonUI.Action;
using CommonUI.Gemo;
using CommonUI_Unity3D.Impl;

public class Esper3DController : MonoBehaviour
{
    const string TAG = "Esper3DController";

    const string MOUNTS_IDLE = "n_idle";
    const string MOUNTS_WAITE = "n_wait1";

    private UECanvas mUECanvas;

    //贴图
    private Texture2D mTex;
    private RenderTexture targetTexture;
    private UnityImage image;

    private GameObject mRiding;
    public GameObject m_Model;
    public GameObject m_Camera;
    
    public PostRenderDelegate PostRender;

    /// <summary>
    /// Capture latch: true after OnPostRender has copied a frame, so later frames skip the copy; it
    /// is cleared whenever the shown model may have changed.
    /// </summary>
    private bool mIsRender = false;

    private Animation mMountsAnim;
    private int mMountsTime;//毫秒

    /// <summary>
    /// Loaded mount models keyed by the request name they were loaded under; a name found here is
    /// reused instead of being loaded again.
    /// </summary>
    private Dictionary<string, GameObject> mDirMounts = new Dictionary<string, GameObject>();

    private string mMountsName = string.Empty;

    public delegate void PostRenderDelegate();

    /// <summary>
    /// Single instance used by the static UpdateMounts3D; it is set in Awake and cleared on quit,
    /// so static calls made outside that span hit a null reference.
    /// </summary>
    static Esper3DController m_Instance = null;

    void Awake()
    {
        m_Instance = this;
        mDirMounts.Clear();
    }

    void OnApplicationQuit()
    {
        m_Instance = null;
    }

    /// <summary>
    /// mMountsName holds the latest request. Each load sets it to its own name while LoadRide names
    /// and keys the object, then restores it; a model whose request is no longer the latest is hidden.
    /// </summary>
    IEnumerator GetMountsModelByName(string name)
    {
        mMountsName = name;

        RegionAPI.GetRegionRes().GetRidingObjectRes(name, res =>
        {
            string requested = mMountsName;
            mMountsName = name;
            RideDone(res);
            mMountsName = requested;
            // Example: requests for A and then B are made before A arrives; when A arrives,
            // requested is B, so A is cached under A but hidden.
            if (requested != name && mDirMounts.ContainsKey(name))
            {
                mDirMounts[name].SetActive(false);
            }
        });

        yield return 0;
    }

    void RideDone(UnityEngine.Object res)
    {
        if (res == null)
        {
            return;
        }

        LoadRide(res as GameObject);
    }

    void LoadRide(GameObject res)
    {
        // A model already cached under this name is kept: a different object that arrives for the
        // same name is deactivated and not cached.
        if (mDirMounts.ContainsKey(mMountsName))
        {
            if (res != null && mDirMounts[mMountsName] != res)
            {
                res.SetActive(false);
            }
            return;
        }

        GameObject ride = res;
        ride.transform.position = m_Model.transform.position;
        ride.transform.localRotation = m_Model.transform.localRotation;
        ride.transform.parent = m_Model.transform;
        ride.name = mMountsName;

        // Copies m_Model's layer to the model and every descendant, not just its root, so all of
        // its parts share one layer.
        Transform[] a = ride.GetComponentsInChildren<Transform>();
        foreach (Transform t in a)
        {
            if (t.gameObject != null)
            {
                t.gameObject.layer = m_Model.layer;
            }
        }

        mDirMounts.Add(ride.name, ride);
        mRiding = ride;

        mRiding.SetActive(true);
        Play(mRiding);

        // Clears the capture latch through the static instance so the next OnPostRender copies a
        // frame that shows the new model.
        m_Instance.mIsRender = false;
    }

    private void GetModelByName(string name)
    {
        // Hides all cached models before showing the requested one; an uncached name starts a load
        // and shows nothing until that load arrives.
        foreach (GameObject item in mDirMounts.Values)
        {
            item.SetActive(false);
        }

        if (mDirMounts.ContainsKey(name))
        {
            mRiding = mDirMounts[name];

            mRiding.SetActive(true);
        }
        else
        {
            StartCoroutine(GetMountsModelByName(name));
        }
    }

    /// <summary>
    /// 显示，隐藏座驾模型
    /// </summary>
    /// <param name="open"></param>
    /// <param name="modelName"></param>
    private void ShowMountsModel(bool open, string modelName)
    {
        GetModelByName(modelName);

        if (open)
        {
            m_Camera.SetActive(true);
            m_Model.SetActive(true);
        }
        else
        {
            m_Camera.SetActive(false);
            m_Model.SetActive(false);
        }

        // Renders once right away, whether opening or closing; when opening, the latch is cleared
        // so the next post-render call copies a fresh frame.
        m_Camera.camera.Render();
        if (open) {
            mIsRender = false;
        }

    }

    /// <summary>
    /// 更新座驾界面上的3D模型
    /// </summary>
    /// <param name="open"></param>
    /// <param name="modelName"></param>
    /// <param name="canvas"></param>
    public static void UpdateMounts3D(bool open, string modelName, UECanvas canvas = null)
    {
        //显示座驾模型
        m_Instance.ShowMountsModel(open, modelName);
        // Closing drops the canvas and destroys both textures at once; because mUECanvas becomes
        // null, any later open with a canvas counts as new.
        if (!open)
        {
            m_Instance.mUECanvas = null;

            //Destroy 3d
            if (m_Instance.mTex != null)
            {
                DestroyImmediate(m_Instance.mTex);
                m_Instance.mTex = null;
            }
            
            if (m_Instance.targetTexture != null)
            {
                DestroyImmediate(m_Instance.targetTexture);
                m_Instance.targetTexture = null;
            }

            return;
        }

        // Setup runs only when the canvas differs from the held one, so repeated calls with the
        // same canvas only switch the model. A null canvas while none is held matches and skips
        // setup.
        if (canvas != m_Instance.mUECanvas)
        {
            //模型面向调整
            m_Instance.m_Camera.transform.localEulerAngles = new Vector3(1.6f, 118f, 0f);
            m_Instance.m_Camera.transform.localPosition = new Vector3(-7f, 1.5f, 4f);

            //设置照相机
            Camera cam = m_Instance.m_Camera.GetComponent<Camera>();
            cam.isOrthoGraphic = false;
            cam.fieldOfView = 30;
            cam.farClipPlane = 15;

            //初始化
            m_Instance.mUECanvas = canvas;
            // Example: a canvas of 300 by 200.6 gives a 300 by 200 texture pair, since the casts
            // truncate the float size; the render texture has a 24-bit depth buffer.
            int width = (int)canvas.Width;
            int height = (int)canvas.Height;

            m_Instance.mTex = new Texture2D(width, height);
            m_Instance.targetTexture = new RenderTexture(width, height, 24);
            m_Instance.m_Camera.camera.targetTexture = m_Instance.targetTexture;

            m_Instance.image = new UnityImage(m_Instance.mTex, width, height, TAG);
            m_Instance.mUECanvas.SetImage(m_Instance.image);

            cam.Render();
        }
    }

    public void OnPostRender()
    {
        // Skips once a frame has been copied, and also while no canvas is held, since mTex and
        // targetTexture exist only after canvas setup.
        if (mIsRender)
        {
            return;
        }

        if (mUECanvas == null)
        {
            return;
        }

        #region 绘制当前座驾角色的3D模型
        
        Camera cam = m_Camera.GetComponent<Camera>();
        cam.isOrthoGraphic = false;
        cam.fieldOfView = 30;
        cam.farClipPlane = 15;

        cam.Render();

        // Reads the full texture-sized rectangle from the active render target into mTex at its
        // origin; Apply then uploads the change.
        mTex.ReadPixels(new Rect(0, 0, targetTexture.width, targetTexture.height), 0, 0);
        mTex.Apply();

        mIsRender = true;

        #endregion
    }

    private void InitAnim(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }

        mMountsAnim = obj.GetComponent<Animation>();
    }

    private void Play(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }

        // Plays the model's idle clip on loop when the model has an Animation component, and
        // leaves it unanimated otherwise; the wrap mode is set only if that clip's state exists.
        mMountsAnim = obj.GetComponent<Animation>();
        if (mMountsAnim != null)
        {
            AnimationState animState = mMountsAnim[MOUNTS_IDLE];
            if (animState != null)
            {
                animState.wrapMode = WrapMode.Loop;
            }
            mMountsAnim.Play(MOUNTS_IDLE);
        }
    }



    void Update()
    {
    }
}
