/*
 * Stands in as a dialog anchor for a host region element, backed by an empty GameObject.
 * LoadDataFrom places it mDistance along the given transform's forward direction and renames it
 * "Dlg_" plus the host name. For example, a distance of 2 from a transform at the origin facing +z
 * puts it at (0,0,2). Most other queries return fixed values such as -1, false or null.
 */
using UnityEngine;
public class RDlgCell : IRegionData
{
    private IRegionData mHost;
    private GameObject mDlg;
    public float mDistance;

    #region IRegionData 成员
    /// <summary>
    /// The trans argument is not used here; the position is set only in LoadDataFrom.
    /// </summary>
    public RDlgCell(IRegionData npc,Transform trans,float distance=0)
    {
        mHost=npc;
        mDlg = new GameObject("RGatewayDlgCell");
        mDistance = distance;
    }
    void IRegionData.PlayBehavior(RBehaivor rb)
    {

    }

    public string GetName()
    {
        return mDlg.name;
    }

    public string GetRichName()
    {
        return mDlg.name;
    }

    public long GetID()
    {
        return -1;
    }

    public GameObject GetRoot()
    {
        return mDlg;
    }

    public void Destroy()
    {
        if (mDlg != null)
        {
            GameObject.Destroy(mDlg);
            mDlg = null;
        }
    }

    public int Sexy()
    {
        return -1;
    }

    public bool PlayAnimation(string animation)
    {
        return false;
    }

    public float GetHeight()
    {
        return -1;
    }

    public float GetSize()
    {
        return -1;
    }

    public bool IsVisible()
    {
        return false;
    }

    public IRegionData GetParent()
    {
        return mHost;
    }

    public void LoadDataFrom( Transform trans)
    {
        mDlg.transform.position = trans.position + trans.forward * mDistance;
        // The host must already have its name loaded, or the dialog name is built from whatever
        // GetName returns then.
        mDlg.name = "Dlg_" + mHost.GetName();
    }

    public IRegionData GetDlgCell()
    {
        return null;
    }

    public void Sound()
    {

    }
    #endregion

}
