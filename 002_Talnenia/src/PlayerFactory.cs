/*
 * Builds a player's visible model and optional riding mount. The avatar mesh is requested from
 * Assembler under an id this factory owns, and the OnFinishLoading event delivers it to
 * OnPlayerDone, which sets it up once and mounts it on any riding already held. Riding models come
 * from PlayerFactoryPool, or are loaded, prepared and pushed into the pool first when none is
 * free. AddRide parents the avatar to the mount's riding point, and RemoveRide undoes this and
 * returns the mount to the pool. Subclasses react through OnPlayer and OnRiding; PFDestory
 * unsubscribes and releases what is held.
 */
using System;

using UnityEngine;

public class PlayerFactory
{
    protected RegionMapMgr mMgr;

    protected PlayerFactoryPool mPlayerFactoryPool;

    /// <summary>
    /// Cleared by PFDestory; RideDone ignores loads that finish afterwards.
    /// </summary>
    protected bool mEnable;
    /// <summary>
    /// Zero means no avatar has been requested yet from Assembler.
    /// </summary>
    private uint mPlayerID;

    public bool m_bPlayerDone;//玩家部分是否Done
    private GameObject mAvatarPart;//玩家角色部分；
    protected float mPlayerHeight = 0;

    private PlayerFactoryPool.PFPoolCell mRidingPFPoolCell = null;//载具模型
    protected RidingEffect mRidingEffect = null;//载具特效
    protected float mRidingHeight = 0;
    protected float mRidingSize = 0;
    private string mRidingEffectParam = string.Empty;
    protected string mRidingName = string.Empty;
    protected string mRidingResName = string.Empty;
    /// <summary>
    /// Copy handed out by the pool's GetUse; its id is what NoUse matches to free the pooled
    /// object.
    /// </summary>
    private PlayerFactoryPool.PFPoolCell mCurRidingCell = null;//保存在对象池的引用
    protected RidingEffect mRidingEffectWeapon = null;
    private PlayerStatus _PlayerStatus = PlayerStatus.Null;
    protected CellPlayerAnimationMono mCellPlayerAnimationMono = null;
    protected CellRidingAnimationMono mCellRidingAnimationMono = null;

    public PlayerFactory(RegionMapMgr mgr)
    {
        mMgr = mgr;
        mPlayerFactoryPool = mgr.mPlayerFactoryPool;
        // The handler gets ids of assembled objects and HandleModelProf ignores any id other than
        // mPlayerID.
        Assembler.GetInstance().OnFinishLoading += HandleModelProf;
        m_bPlayerDone = false;
        mEnable = true;
    }

    public void PFDestory()
    {
        mEnable = false;
        Assembler.GetInstance().OnFinishLoading -= HandleModelProf;
        if (mPlayerID != 0)
        {
            Assembler.GetInstance().RemoveObject(mPlayerID);
        }
        if (mRidingEffect != null)
            mRidingEffect = null;
        if (mCurRidingCell != null)
        {
            mPlayerFactoryPool.NoUse(mCurRidingCell);
            mCurRidingCell = null;
        }
    }

    private void HandleModelProf(uint id)
    {
        if (id != mPlayerID)
            return;
        GameObject avatarMesh = Assembler.GetInstance().GetObject(id);
        DecoCell.RelpaceMaterial(avatarMesh, Shader.Find("iPhone/Back"), "iPhone/Simple");
        OnPlayerDone(id, avatarMesh);
        // Set only after OnPlayerDone, so a ride already held is mounted there through AddRide,
        // and RideDonePool mounts the avatar itself only for rides that become ready later.
        m_bPlayerDone = true;
    }

    public bool CreatePlayerAssembler(AssemblerInfo info)
    {
        if (info == null)
            return false;
        // The first call reserves an id and creates the avatar; later calls update the same
        // assembled object and rebuild the weapon effect.
        if (mPlayerID == 0)
        {
            mPlayerID = Assembler.GetInstance().GetID();
            Assembler.GetInstance().Create(info, this, mPlayerID);
        }
        else
        {
            Assembler.GetInstance().Update(mPlayerID, info);
            AddEffect();
        }
        return true;
    }

    private void OnPlayerDone(uint infoid, GameObject obj)
    {
        if (obj == null)
            return;
        // Setup runs only for the first object; later assemblies keep the existing avatar part.
        if (mAvatarPart == null)
        {
            mAvatarPart = obj;
            Transform[] transformList = mAvatarPart.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < transformList.Length; i++)
            {
                // Layer 9 is applied to every child, including inactive ones.
                transformList[i].gameObject.layer = 9;
            }
            {
                GameObject tempgo = mAvatarPart;
                // A 2x2x2 trigger box with a gravity-free Rigidbody gives the avatar trigger
                // contacts without making it fall.
                BoxCollider bc = tempgo.AddComponent<BoxCollider>();
                bc.size = Vector3.one * 2;
                bc.isTrigger = true;
                Rigidbody rb = tempgo.AddComponent<Rigidbody>();
                rb.useGravity = false;
            }
            AddRide();
            AddEffect();
            DecoCell.EnableShadow(mAvatarPart, true);
            mCellPlayerAnimationMono = mAvatarPart.AddComponent<CellPlayerAnimationMono>();
            OnPlayer();
        }
        else
        {
        }
    }

    public void GetRiding(string model, string effect)
    {
        mRidingName = model;
        // An empty or null model means dismount: the current ride is released and subclasses are
        // told riding stopped.
        if (string.IsNullOrEmpty(model))
        {
            RemoveRide();
            OnRiding(false);
            return;
        }        
        mRidingEffectParam = effect;
        // Passes the new effect to the current ride's effect before RemoveRide drops it.
        if (mRidingEffect != null)
            mRidingEffect.UpdateEffect(mRidingEffectParam);

        RemoveRide();
        OnRiding(false);
        // RemoveRide empties mRidingEffectParam when an effect is held, so the parameter is stored
        // again for the next mount.
        mRidingEffectParam = effect;

        PlayerFactoryPool.PFPoolCell ridingCell = null;
        if (mPlayerFactoryPool.GetUse(model, out ridingCell))
        {
            RideDonePool(ridingCell);
        }
        else
        {
            mRidingResName = model;
            // The callback resets mRidingResName to this model, so the loaded object is filed in
            // the pool under the name requested for this load.
            mMgr.RegionRes.GetRidingObjectRes(model, (UnityEngine.Object o) => { mRidingResName = model; RideDone(o); });
        }
    }

    private void RideDone(UnityEngine.Object res)
    {
        if (!mEnable)
            return;
        if (res == null)
        {
            //模型不存在
            return;
        }
        GameObject tempgo = (GameObject)res;
        tempgo.AddComponent<RidingEffect>();
        DecoCell.RelpaceMaterial(tempgo, Shader.Find("iPhone/Back"), "iPhone/Simple");
        Transform[] transformList = tempgo.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < transformList.Length; i++)
        {
            transformList[i].gameObject.layer = 9;
        }
        
       
        {
            tempgo.AddComponent<CellRidingAnimationMono>();
        }
        {
            // A loaded object whose name does not contain the requested name is logged but still
            // pooled.
            if (!res.name.Contains(mRidingResName))
                Debuger.LogError(mRidingResName + " " + res.name);
            mPlayerFactoryPool.PushPool(mRidingResName, tempgo);
            mRidingResName = string.Empty;

        }
        PlayerFactoryPool.PFPoolCell ridingCell = null;
        // Takes a free cell only if no ride was mounted in the meantime, looking it up by the
        // latest requested model, which may differ from the one just loaded.
        if (mCurRidingCell == null && mPlayerFactoryPool.GetUse(mRidingName, out ridingCell))
        {
            RideDonePool(ridingCell);
            return;
        }
    }

    private void RideDonePool(PlayerFactoryPool.PFPoolCell Cell)
    {
        if (Cell == null)
            return;
        if (mAvatarPart != null)
        {
            Cell.parentname = mAvatarPart.name;
        }
        mCurRidingCell = Cell;
        mRidingEffect = mCurRidingCell.go.GetComponent<RidingEffect>();
        mRidingEffect.UpdateEffect(mRidingEffectParam);
        mCellRidingAnimationMono = mCurRidingCell.go.GetComponent<CellRidingAnimationMono>();
        // The ride object must carry a RidingEffect and a BoxCollider; the collider's y size gives
        // mRidingHeight and its x size gives mRidingSize.
        mRidingHeight = mCurRidingCell.go.GetComponent<BoxCollider>().size.y;
        mRidingSize = mCurRidingCell.go.GetComponent<BoxCollider>().size.x;
        if (m_bPlayerDone)
        {
            AddRide();
            OnRiding(true);
        }
    }

    public virtual void AddEffect()
    {
        if (mAvatarPart == null)
        {
            return;
        }
        if (mRidingEffectWeapon != null)
        {
            // The previous weapon effect is destroyed at once, so only one RidingEffect added here
            // stays on the avatar.
            UnityEngine.Object.DestroyImmediate(mRidingEffectWeapon);
            mRidingEffectWeapon = null;
        }
        mRidingEffectWeapon = mAvatarPart.AddComponent<RidingEffect>();
    }

    private void AddRide()
    {
        if (mAvatarPart != null && mCurRidingCell != null)
        {
            GameObject ridingpoint = mMgr.RegionRes.GetRidingPoint(mCurRidingCell.go);
            // The avatar follows the riding point with zero local offset and rotation.
            mAvatarPart.transform.parent = ridingpoint.transform;
            mAvatarPart.transform.localRotation = Quaternion.identity;
            mAvatarPart.transform.localPosition = Vector3.zero;               
        }
    }

    private void RemoveRide()
    {
        if (mAvatarPart != null)
        {
            // Unparenting first keeps the avatar from moving with the mount when NoUse relocates
            // it.
            mAvatarPart.transform.parent = null;
        }
        if (mRidingEffect != null)
        {
            mRidingEffect = null;
            mRidingEffectParam = string.Empty;
        }       
        if (mCurRidingCell != null)
        {
            mPlayerFactoryPool.NoUse(mCurRidingCell);                       
            mCurRidingCell = null;
        }
        mRidingHeight = 0;
        mRidingSize = 0;
    }

    public GameObject mObjectCell
    {
        get
        {
            if (mCurRidingCell != null)
                return mCurRidingCell.go;
            else if (mAvatarPart != null)
                return mAvatarPart;
            return null;
        }
    }

    public PlayerStatus mPlayerStatus
    {
        get
        {
            // Riding whenever a pool cell is held, Normal with only an avatar, Null before either
            // exists.
            if (mCurRidingCell != null)
                return PlayerStatus.Riding;
            else if (mAvatarPart != null)
                return PlayerStatus.Normal;
            return PlayerStatus.Null;
        }
    }

    protected internal GameObject GetPlayer()
    {
        return mAvatarPart;
    }

    protected internal GameObject GetRiding()
    {
        if(mCurRidingCell == null)return null;
        return mCurRidingCell.go;
    }

    //子类回调
    public virtual void OnPlayer()
    {

    }
    public virtual void OnRiding(bool bRide)
    {
        
    }
}
