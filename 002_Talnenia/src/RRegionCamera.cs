/*
 * Wraps a RegionCamera component that runs a dialogue camera transition between two region
 * objects. Open stores the pair and the entry callback, starts DlgIn and hides layer 12. Close
 * stores the exit callback and starts DlgOut. BeginCallBack and CloseCallBack run the stored
 * callbacks. bDlg blocks a second Open until CloseCallBack clears it. After UninitRegionCamera
 * sets mEnable to false, both callbacks return without doing anything.
 */
using UnityEngine;

public class RRegionCamera
{
    RegionCamera mRegionCamera;
    RPlayerCell mRPlayerCell;
    RegionMapMgr mRegionMapMgr;

    private bool mEnable = false;

    public RRegionCamera(RegionMapMgr mgr)
    {
        mRegionMapMgr = mgr;

        // A missing "RegionCamera" object is only logged. Its camera is still passed to SetCamera
        // below.
        GameObject o = GameObject.Find("RegionCamera");
        if (o == null)
        {
            Debuger.LogError("RRegionCamera.RRegionCamera Not Find RegionCamera");
        }

        if (mRegionCamera == null)
        {
            GameObject go = new GameObject("RRegionCamera");
            mRegionCamera = go.AddComponent<RegionCamera>();
            mRegionCamera.SetCamera(o.camera, this);
        }

        mEnable = true;
    }

    public RegionCamera GetRegionCamera()
    {
        return mRegionCamera;
    }

    public void InitRegionCamera(RPlayerCell player)
    {
        mRPlayerCell = player;
    }

    public void UninitRegionCamera()
    {
        mEnable = false;
        if (mRegionCamera != null)
        {
            UnityEngine.Object.DestroyImmediate(mRegionCamera.gameObject);
            mRegionCamera = null;
        }
    }



    public void Dispose()
    {
        mRegionMapMgr = null;
        callIn = null;
        callOut = null;
    }



    private bool bDlg = false;
    CameraDlgCallBack callIn = null;
    IRegionData mBegin = null;
    IRegionData mEnd = null;

    /// <summary>
    /// Returns false if a dialogue is already open or any argument is null. Otherwise it turns
    /// begin's root toward end's root, starts the in-transition and refreshes the map state
    /// immediately.
    /// </summary>
    public bool Open(IRegionData begin, IRegionData end, CameraDlgCallBack call)
    {
        if (bDlg) return false;
        if (begin == null || end == null || call == null)
        {
            Debuger.LogError("RRegionCamera.Open  begin or end or call== null");
            return false;
        }
        bDlg = true;
        mBegin = begin;
        mEnd = end;
        callIn = call;
        begin.GetRoot().transform.LookAt(end.GetRoot().transform);

        mRegionCamera.DlgIn(begin.GetRoot(), end.GetRoot());
        mRegionMapMgr.UpdateStateImmediate();
        CameraDisableLayer(12);
        return true;
    }

    /// <summary>
    /// Clears callIn so it runs at most once, then sets both participants to Wait. It relies on
    /// Open having set mBegin and mEnd.
    /// </summary>
    public void BeginCallBack()
    {
        if (!mEnable) return;
        if (callIn != null)
            callIn();
        callIn = null;

        mBegin.PlayBehavior(RBehaivor.Wait);
        mEnd.PlayBehavior(RBehaivor.Wait);
    }

    CameraDlgCallBack callOut = null;
    /// <summary>
    /// Close does not check bDlg, and any earlier exit callback is replaced by the new one.
    /// </summary>
    public bool Close(CameraDlgCallBack call)
    {
        callOut = call;
        mRegionCamera.DlgOut();
        return true;
    }

    /// <summary>
    /// Clears the pair and runs the exit callback once. It then reopens the dialogue slot, shows
    /// layer 12 again and refreshes the map state.
    /// </summary>
    public void CloseCallBack()
    {
        if (!mEnable) return;
        mBegin = null;
        mEnd = null;
        if (callOut != null)
            callOut();
        callOut = null;
        bDlg = false;
        CameraEnableLayer(12);
        mRegionMapMgr.UpdateStateImmediate();
    }

    public void CameraDisableLayer(int disablelayer)
    {
        GetRegionCamera().SetVisible(disablelayer, false);
    }

    public void CameraEnableLayer(int enablelayer)
    {
        if (mRegionCamera != null)
        {
            mRegionCamera.SetVisible(enablelayer, true);
        }
    }

    public bool IsDlg()
    {
        return bDlg;
    }
}
