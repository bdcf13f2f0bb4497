/*
 * Represents one NPC in a region map. The constructor creates an empty root object and a dialog
 * cell for it, and one of the LoadFromData overloads places the root and asks the manager's
 * resource loader for the model asynchronously. When the model arrives, NpcDoneQuaternion
 * reapplies the stored pose, parents the model under root, moves the hierarchy to layer 9,
 * attaches animation and skin helpers and reports the cell to the manager as created. Name, ID,
 * dialog, title and sound come from the CSV row when one was given, and task status icons arrive
 * through a second asynchronous callback and are placed above the model.
 */
using UnityEngine;

public class RNpcCell : IRegionData
{
    private GameObject root;
    private RegionMapMgr mMgr;
    private NpcCsvCell mInfo;
    /// <summary>
    /// Fallback returned by GetHeight until a model with a collider is loaded; both GetHeight and
    /// GetSize overwrite it with collider bounds.
    /// </summary>
    float height = 2.0f;
    private CellSkinProperty mCp;
    private CellPlayerAnimationMono mCellPlayerAnimationMono;
    private RDlgCell mRDlgCell;
    /// <summary>
    /// Task status icon currently shown above the NPC; it is replaced on each TaskStatueDone and
    /// destroyed in Destroy.
    /// </summary>
    protected GameObject mTaksStatus;
    private Vector3 mPos;
    private Quaternion mQua;
    private string mName;
    private GameObject mNpc;

    public RNpcCell(RegionMapMgr mgr)
    {
        mMgr = mgr;
        root = new GameObject("RNpcCell");
        // The dialog cell exists from construction, so GetDlgCell returns it even before any data
        // is loaded.
        mRDlgCell = new RDlgCell(this, root.transform, 3.0f);
    }
    void IRegionData.PlayBehavior(RBehaivor rb)
    {
        // Run is accepted but does nothing; Idle and Wait act only once the model has loaded and
        // the animation helper has been added.
        switch (rb)
        {
            case RBehaivor.Idle:
                if (mCellPlayerAnimationMono != null)
                {
                    mCellPlayerAnimationMono.Idle(PlayerStatus.Normal);
                }
                break;
            case RBehaivor.Run:
                break;
            case RBehaivor.Wait:
                if (mCellPlayerAnimationMono != null)
                {
                    mCellPlayerAnimationMono.Wait(PlayerStatus.Normal);
                }
                break;
        }
    }
    public string GetName()
    {
        // The CSV name wins; mName only matters for cells loaded through the name and model
        // overload, which leaves mInfo null.
        if (mInfo != null)
        {
            return mInfo.npcName;
        }

        return mName;
    }
    public string GetRichName()
    {
        return GetName();
    }
    public long GetID()
    {
        if (mInfo != null)
        {
            return mInfo.npcId;
        }
        // -1 marks an NPC loaded without a CSV row.
        return -1;
    }
    public GameObject GetRoot()
    {
        return root;
    }
    public void Destroy()
    {
        if (mTaksStatus != null)
        {
            GameObject.DestroyObject(mTaksStatus);
            mTaksStatus = null;
        }
        if (mRDlgCell != null)
        {
            mRDlgCell.Destroy();
            mRDlgCell = null;
        }
        if (root != null)
        {
            GameObject.Destroy(root);
            root = null;
        }
        if (mInfo != null)
        {
            mInfo = null;
        }

        // The manager is notified last and its reference is then cleared, so Destroy must be
        // called only once.
        mMgr.OnCellDestroy(this);
        mMgr = null;
    }
    public int Sexy()
    {
        return 1;
    }
	
	public bool PlayAnimation(string name)
	{
		// Returns false while the model has not arrived or has no legacy Animation component;
		// otherwise it returns the result of Animation.Play.
		if(null == mNpc || null == mNpc.animation)
		{
			return false;
		}

		return  mNpc.animation.Play(name);
	}

    public float GetHeight()
    {
        // Collider bounds are in world space, so the value follows the model's scale and rotation.
        if (mNpc != null && mNpc.collider != null)
        {
            height = mNpc.collider.bounds.size.y;
        }
        return height;
    }

    public float GetSize()
    {
        if (mNpc != null && mNpc.collider != null)
        {
            height = mNpc.collider.bounds.size.x;
        }
        return height;
    }

    public bool IsVisible()
    {
        // Visible only when the region camera shows the root's layer and, if a skin property was
        // found, that property also reports visible.
        bool vis = mMgr.mRRegionCamera.GetRegionCamera().IsVisible(root.gameObject.layer);

        if (mCp != null)
        {
            return mCp.IsVisible & vis;
        }

        return vis;
    }

	public void LoadFromData(NpcCsvCell info)
	{
        // Position and rotation are cached because the model loads later and NpcDoneQuaternion
        // applies them again; npcCoodsRot is read as Euler angles in degrees.
        mInfo = info;
        mPos = info.npcCoodsPos;
        mQua = Quaternion.Euler(info.npcCoodsRot);

        mName = mInfo.npcName;
        root.transform.position = mPos;
		root.transform.rotation = mQua;
        mRDlgCell.LoadDataFrom(root.transform);

        mMgr.RegionRes.GetNpcObjectRes(info.npcModule, NpcDoneQuaternion);
	}

    /// <summary>
    /// mInfo stays null on this path, while GetDlg, GetTitle, Sound and TaskStatueDone read mInfo
    /// directly and need the CSV overload.
    /// </summary>
    public void LoadFromData(string name, string modelname, Vector3 pos, Quaternion qua)
    {
        mPos = pos;
        mQua = qua;
        mName = name;
        root.transform.position = mPos;
        root.transform.rotation = mQua;

        mMgr.RegionRes.GetNpcObjectRes(modelname, NpcDoneQuaternion);
    }
    public string GetDlg()
    {
        return mInfo.npcDialog;
    }
    public IRegionData GetDlgCell()
    {
        return mRDlgCell;
    }
    public void Sound()
    {
        // The path is the fixed folder prefix plus the row's npcSound; for example, a value of
        // greet gives /sound/npc/greet.
        mMgr.mRRegionSound.PlaySound("/sound/npc/" + mInfo.npcSound);


    }

    public string GetTitle()
    {
        return mInfo.npcTitle;
    }

    public NpcCsvCell GetNpcCsvCell()
    {
        return mInfo;
    }

    public virtual void SetTaskStatue(int taskstate, byte taskType)
    {
        // The icon loads asynchronously and is handed to TaskStatueDone.
        mMgr.RegionRes.GetTaskStateRes(taskstate, taskType, TaskStatueDone);
    }

    void TaskStatueDone(Object obj)
    {
        // The old icon is removed first, so a null result simply clears the status.
        if (mTaksStatus != null)
        {
            GameObject.DestroyObject(mTaksStatus);
            mTaksStatus = null;
        }
        if (null == obj)
        {
            return;
        }

        mTaksStatus = (GameObject)obj;
        // For example, a collider 1.8 tall puts the icon 2.3 above the root, and a non-empty title
        // raises it another 0.5 to 2.8.
        mTaksStatus.transform.position = root.transform.position + new Vector3(0, GetHeight() + 0.5f, 0);
        if (!string.IsNullOrEmpty(GetTitle()))
        {
            mTaksStatus.transform.position += new Vector3(0, 0.5f, 0);
        }
    }

    void NpcDoneQuaternion(Object res)
    {
        // A failed load leaves the root and any earlier model untouched.
        if (res == null)
        {
            return;
        }

        root.transform.position = mPos;
        root.transform.rotation = mQua;
        root.name = mName;

        // A previous model is destroyed so that repeated loads keep a single model under root.
        if (mNpc != null)
        {
            GameObject.Destroy(mNpc);
            mNpc = null;
        }
        mNpc = (GameObject)res;
        mNpc.transform.position = root.transform.position;
        mNpc.transform.localRotation = root.transform.localRotation;
        // The pose is copied before parenting, so the model ends up at zero offset from the root.
        mNpc.transform.parent = root.transform;

        // Passing true includes inactive children, so every object under root goes to layer 9,
        // which is the layer IsVisible checks against the region camera.
        Transform[] trans = root.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < trans.Length; ++i)
        {
            trans[i].gameObject.layer = 9;
        }
        mCellPlayerAnimationMono = mNpc.AddComponent<CellPlayerAnimationMono>();
        mCp = DecoCell.DecoCellProperty(root);
        // The manager learns of the cell only here, after the model exists, not at construction.
        mMgr.OnCellCreated(this);
    }
}
