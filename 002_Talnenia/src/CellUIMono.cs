/*
 * Keeps a CellUI name plate fixed above its game object on screen. Create stores the region
 * camera, builds the plate from a canvas cloned by the main city form, and precomputes a matrix
 * that turns screen pixels into the plate's parent coordinate space. Birth turns per-frame work
 * on, Death turns it off, and Destory (also run from MFOnDestroy) turns it off and disposes the
 * plate. Each enabled Update projects a point above the object to the screen, maps it through the
 * matrix, places the plate's bottom centre there and then pushes the visibility flag. The Update
 * methods forward to the plate and are valid only between Create and Destory.
 */
using System.Collections.Generic;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.Display;
using CommonUI.Layout;
using CommonUI.Gemo;
using UnityEngine;
using CommonUI.Action;
using CommonUI.Cell.Game;


public class CellUIMono : MFMonoBehaviour
{
    public CellUIMono()
    {

    }

    /// <summary>
    /// -1 until Create assigns the id.
    /// </summary>
    private int _id = -1;
    public int uniqueID
    {
        get { return _id; }
    }

    /// <summary>
    /// World-space height above the transform at which the plate is anchored; it is set from
    /// outside.
    /// </summary>
    public float Height;

    public string Title;
    public string Name;
    /// <summary>
    /// The setter only stores the flag; Update applies it on the next frame and skips repositioning
    /// while it is false.
    /// </summary>
    public bool _Visible = true;
    public bool Visible
    {
        set
        {
            _Visible = value;
        }
    }

    protected override void MFOnDestroy()
    {
        Destory();
    }

    /// <summary>
    /// 创建时调用
    /// </summary>
    public void Create(MFUIMainCityForm mainform,int id)
    {
        _id = id;
        mCamera = RegionAPI.GetRegionCamera().GetCamera();
        CreateName(mainform);
        // The plate is built but stays parked until Birth enables updates.
        mEnable = false;
    }
    /// <summary>
    /// 出生时调用
    /// </summary>
    public void Birth()
    {
        mEnable = true;
    }
    /// <summary>
    /// 死亡时调用
    /// </summary>
    public void Death()
    {
        mEnable = false;
    }
    /// <summary>
    /// 删除时调用
    /// </summary>
    public void Destory()
    {
        mEnable = false;
        // Because mEnable is already false, Update never pushes this flag to the plate.
        Visible = false;
        mCamera = null;
        DestoryName();
    }

    private bool _LastVisible;
    private void Update()
    {
        // While the debug flag is set, Update does nothing at all, so the plate keeps its last
        // position and visibility.
        if (GameDebug.HUD_NAME)
        {
            return;
        }

        if (mEnable == false)
        {
            return;
        }

        if (_Visible == true)
        {
            UpdatePos();
        }

        _LastVisible = _Visible;

        if (mPc != null)
        {
            // Pushed every enabled frame; CellUI toggles only the parts that have content.
            mPc.Visible = _Visible;
        }
    }

    public UnityEngine.Camera mCamera;
    public CommonUI.Editor.UI.UECanvas CanHUDName;
    public CellUI mPc;

    public bool mEnable;

    Matrix4x4 matrix;
    List<CommonUI.Node.DisplayNode> path = new List<CommonUI.Node.DisplayNode>();
    void CreateName(MFUIMainCityForm mainform)
    {
        Debuger.Log("CellUIMono.CreateName " + name);
        mPc = new CellUI();
        mPc.label = mainform.GetPlayerCanvas();


        CanHUDName = mainform.GetCanHUDName();


        // The matrix is computed once here, so ancestors that move or rescale later are not
        // reflected in it.
        matrix = Matrix4x4.identity;
        path.Clear();
        mPc.label.SceneGraphTreePath(ref path);
        for (int i = 0; i < path.Count; i++)
        {
            CommonUI.Node.DisplayNode n = path[i];
            if (n == mPc.label)
            {
                continue;
            }

            // Ancestors with zero scale are left out to avoid dividing by zero, so their transform
            // is missing from the matrix.
            if (n.ScaleX == 0 || n.ScaleY == 0)
            {
                continue;
            }

            // Each ancestor contributes the inverse of its offset and scale, (p - X) / ScaleX: an
            // ancestor at X 100 with scale 2 maps screen x 300 to 100.
            matrix = Matrix4x4.TRS(
                new Vector3(-n.X / n.ScaleX, -n.Y / n.ScaleY, 0),
                Quaternion.identity,
                new Vector3(1 / n.ScaleX, 1 / n.ScaleY, 1)) * matrix;
        }
    }

    void DestoryName()
    {
        if (mPc != null)
        {
            mPc.Dispose();
            mPc = null;
        }
        CanHUDName = null;
    }

    /// <summary>
    /// Defaults to opaque white at size 24, which overrides CellUI's own default size of 20.
    /// </summary>
    public void UpdateName(string name , uint rgba = 0xffffffff , int size = 24)
    {
        Name = name;
        mPc.UpdateName(name, rgba , size);
    }

    public void UpdateTitle(string title)
    {
        Title = title;
        mPc.UpdateTitle(title);
    }

    public void UpdateVip(int viplvl)
    {
        mPc.UpdateVip(viplvl);
    }

    // Use this for initialization
    protected override void MFStart()
    {
        base.MFStart();
    }

    private Vector3 ScreenPoint = Vector3.zero;
    public Vector3 MFScreenPoint = Vector3.zero;

    Vector3 dir = Vector3.one;
    Vector3 dirhori = Vector3.one;
    Vector3 camHori = Vector3.one;
    private void UpdatePos()
    {
        
        if (mCamera == null)
            return;

        // camHori is the camera position lowered or raised to the object's height, so dirhori is
        // the horizontal direction from camera to object; projecting dir onto it keeps only that
        // horizontal part.
        dir = (transform.position - mCamera.transform.position).normalized;
        camHori.x = mCamera.transform.position.x;
        camHori.y = transform.position.y;
        camHori.z = mCamera.transform.position.z;
        dirhori = (transform.position - camHori).normalized;
        dir = Vector3.Project(dir, dirhori);

        // The anchor is raised by Height along the object's up axis and pushed away from the
        // camera horizontally by at most one unit (the projected vector's length).
        ScreenPoint = mCamera.WorldToScreenPoint(transform.position + transform.up * Height + dir * 1);
        // Unity's screen y grows upward from the bottom, so y is flipped to a top-down origin
        // before the mapping into canvas space.
        MFScreenPoint = matrix.MultiplyPoint3x4(new Vector3(ScreenPoint.x, Screen.height - ScreenPoint.y, 0));
 
        // This turns the anchor into the plate's bottom centre.
        MFScreenPoint.x -= mPc.label.Width / 2f;
        MFScreenPoint.y -= mPc.label.Height;
        // Small horizontal moves under 20 pixels are blended toward the last position by
        // deltaTime: at 0.02 s the result is 98% new and 2% old. Larger jumps snap straight to the
        // new position.
        if (Mathf.Abs(MFScreenPoint.x - LastMFScreenPoint.x) < 20f)
        {
            MFScreenPoint = Vector3.Lerp(MFScreenPoint, LastMFScreenPoint, Time.deltaTime * 1f);
        }
        LastMFScreenPoint = MFScreenPoint;
        mPc.label.SetLocation(MFScreenPoint.x, MFScreenPoint.y);

    }

    /// <summary>
    /// Starts at (1,1,1), so the first frame compares against x = 1.
    /// </summary>
    private Vector3 LastMFScreenPoint = Vector3.one;
}
