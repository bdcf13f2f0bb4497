/*
 * Shows a gateway in a region, built from an NpcCsvCell row. The constructor creates the root
 * object and a dialog cell anchored 2 units in front of it. LoadFromData places the root, places
 * the dialog cell, and requests the model asynchronously. OnGatewayDone parents the model under
 * the root, ensures it has a trigger collider, attaches GatewayMono and only then reports the cell
 * as created to the manager. Enter, quit and destroy events are forwarded to the manager, and
 * name, id, title and sound all read the loaded row, so they need LoadFromData first.
 */
using UnityEngine;

public class RGatewayCell : IRegionData
{
    private GameObject root;
    private RegionMapMgr mMgr;
    private NpcCsvCell mInfo;
    private CellSkinProperty mCp;
    private GameObject mObjGateway;
    private RDlgCell mRDlgCell;

    /// <summary>
    /// Default used until the model has a collider. GetSize overwrites it with the x extent.
    /// </summary>
    private float height = 2.0f;

    public RGatewayCell(RegionMapMgr mgr)
    {
        this.mMgr = mgr;
        root = new GameObject("RNpcCell");
        mRDlgCell = new RDlgCell(this,root.transform,2.0f);
    }

    void IRegionData.PlayBehavior(RBehaivor rb)
    {

    }

    public string GetName()
    {
        return mInfo.npcName;
    }

    public string GetRichName()
    {
        // The color is written as uppercase hex without a prefix, so a value of 255 becomes "FF".
        return "<font size='24' color='" + TextConstant.COLOR_GRAY.ToString("X") + "'>" + mInfo.npcName + "</font>";

    }

    public long GetID()
    {
        return mInfo.npcId;
    }

    public GameObject GetRoot()
    {
        return root;
    }

    public void Destroy()
    {
        // The manager is told before the objects are destroyed, while the root still exists.
        mMgr.OnCellDestroy(this);
        if (mObjGateway != null)
        {
            GameObject.Destroy(mObjGateway);
            mObjGateway = null;
        }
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

    public bool PlayAnimation(string animation)
    {
        return false;
    }

    public float GetHeight()
    {
        if (mObjGateway != null && mObjGateway.collider != null)
        {
            height = mObjGateway.collider.bounds.size.y;
        }
        return height;
    }

    public float GetSize()
    {
        if (mObjGateway != null && mObjGateway.collider != null)
        {
            height = mObjGateway.collider.bounds.size.x;
        }
        return height;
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
    public void LoadFromData(NpcCsvCell info)
    {
        mInfo = info;        
        root.name = mInfo.npcName;
        root.transform.position = mInfo.npcCoodsPos;
        root.transform.eulerAngles = mInfo.npcCoodsRot;
        // The dialog cell is placed after the root has its final position and rotation, because it
        // copies them.
        mRDlgCell.LoadDataFrom(root.transform);
        mMgr.RegionRes.GetGatewayObjectRes(mInfo.npcModule,new RegionResContainer.Done(OnGatewayDone));
    }

    void OnGatewayDone(Object obj)
    {
        if (obj == null)
        {
            Debuger.LogError("RNpcCell.OnGatewayDone "+mInfo.npcName);
            return;
        }
        // A repeat load replaces the earlier model, so only one model stays under the root.
        if (mObjGateway!=null)
        {
            GameObject.Destroy(mObjGateway);
        }
        // The loaded object is used directly, without Instantiate, and is reparented under the
        // root.
        mObjGateway = (GameObject)obj;
        mObjGateway.transform.position = root.transform.position;       
        mObjGateway.transform.localRotation = root.transform.rotation;
        mObjGateway.transform.parent = root.transform;
        // Includes inactive children, so the whole root hierarchy, model included, moves to layer
        // 11.
        Transform[] parent = root.GetComponentsInChildren<Transform>(true);
        foreach (Transform trans in parent)
        {
            trans.gameObject.layer = 11;
        }

        if (mObjGateway.collider == null)
        {
            BoxCollider box = mObjGateway.AddComponent<BoxCollider>();
            // A fallback box, 2 wide, 5 tall and 2 deep, so the gateway can still be entered.
            box.size = new Vector3(2, 5, 2);
        }

        // The fallback above ensures a collider exists here, and making it a trigger lets objects
        // pass through it.
        mObjGateway.collider.isTrigger = true;

        GatewayMono gm = mObjGateway.AddComponent<GatewayMono>();
        gm.Init(this);

        // The skin property is read after the model is attached, so IsVisible uses it only from
        // this point on.
        mCp = DecoCell.DecoCellProperty(root);
        mMgr.OnCellCreated(this);
    }


    internal void OnEnter(GameObject obj)
    {
        mMgr.OnCellEnter(this);
    }

    internal void OnQuit(GameObject obj)
    {
        mMgr.OnCellQuit(this);
    }
    public IRegionData GetDlgCell()
    {
        return mRDlgCell;
    }

    public void Sound()
    {
        mMgr.mRRegionSound.PlaySound("/sound/npc/" + mInfo.npcSound);
    }


    public string GetTitle()
    {
        return mInfo.npcTitle;
    }
}
