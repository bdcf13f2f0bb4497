/*
 * Shows a region effect. A placeholder GameObject is made at construction. LoadFromData stores the
 * name, model name and pose, then asks the manager's resource container for the effect asset.
 * OnEffectDone destroys the placeholder and instantiates the loaded asset with the stored name,
 * position and rotation. Visibility combines the region camera's layer check with the skin
 * property when one is set.
 */
using UnityEngine;

public class REffectCell : IRegionData
{
    private float height = 0;
    private RegionMapMgr mMgr;
    private CellSkinProperty mCp;
    private GameObject root;
    private string mModelname;
    private string mName = null;
    Vector3 mPos;
    Quaternion mQua;

    public REffectCell(RegionMapMgr mgr)
    {
        this.mMgr = mgr;
        root = new GameObject("REffectCell");
    }
    void IRegionData.PlayBehavior(RBehaivor rb)
    {

    }
    public void Sound()
    {

    }
    public string GetName()
    {
        return mName;
    }

    public string GetRichName()
    {
        return mName;
    }

    public long GetID()
    {
        return -1;
    }

    public GameObject GetRoot()
    {
        return root;
    }

    public void Destroy()
    {
        if (root != null)
        {
            GameObject.Destroy(root);
            root = null;
        }
    }

    public int Sexy()
    {
        return -1;
    }

    public bool PlayAnimation(string name)
    {
        return false;
    }

    /// <summary>
    /// Calls made through IRegionData go to the explicit empty PlayBehavior above; this one is
    /// reached only through the class type.
    /// </summary>
    public bool PlayBehavior(RBehaivor rb)
    {
        return false;
    }

    public float GetHeight()
    {
        // The value is cached in height, so 0 is returned until the root has a collider.
        if (root.collider != null)
        {
            height = root.collider.bounds.size.y;
        }
        return height;
    }

    public float GetSize()
    {
        if (root.collider != null)
        {
            height = root.collider.bounds.size.x;
        }
        return 0;
    }

    public bool IsVisible()
    {
        if (mCp != null)
        {
            return mCp.IsVisible && mMgr.mRRegionCamera.GetRegionCamera().IsVisible(root.gameObject.layer);
        }
        return mMgr.mRRegionCamera.GetRegionCamera().IsVisible(root.gameObject.layer);
    }

    /// <summary>
    /// 从数据源加载
    /// </summary>
    public void LoadFromData(string name, string modelname, Vector3 pos, Quaternion qua)
    {
        mPos = pos;
        mQua = qua;
        mName = name;
        mModelname = modelname;
        // Loading is asynchronous; until OnEffectDone runs, GetRoot returns the placeholder
        // object.
        mMgr.RegionRes.GetEffectObject(mModelname, new RegionResContainer.Done(OnEffectDone));
    }

    public void OnEffectDone(Object obj)
    {
        if (root != null)
        {
            GameObject.Destroy(root);
            root = null;
        }

        // A new instance is made from the loaded asset, so the asset itself is not moved or
        // renamed.
        root = (GameObject)Object.Instantiate(obj);
        root.name = mName;     
        root.transform.position = mPos;
        root.transform.rotation = mQua;
    }


    public IRegionData GetDlgCell()
    {
        return null;
    }
}
