/*
 * Builds and drives the local player's avatar in a region map on top of PlayerFactory, which
 * supplies the avatar, mount, status and animation members used here. The constructor runs
 * PlayerInit, which creates the root with a box collider, hands it to the follow camera, applies
 * the server position, adds a PlayerMove component, requests the avatar and, when the mount ID has
 * a CSV entry, the mount model, and then registers the cell with the manager. When the factory
 * reports the avatar or a change of riding state, Rebuild parents the built object under root and
 * pushes the current status and speeds into PlayerMove and the animation helpers. Movement
 * requests go through PlayerMove, and arrival is reported to the region navigator through OnIdled.
 */
using UnityEngine;
using Talnenia.Net;
using System.Collections.Generic;
using Talnenia;

public class RPlayerCell : PlayerFactory, IPlayer, IRegionData
{
    private GameObject root;
    private GameObject goheight;
    private Vector3 v3height = Vector3.zero;
    /// <summary>
    /// Holds the last value GetHeight returned: 2.2 on foot, or the mount's height while riding.
    /// </summary>
    float height = 2.2f;
    float size = 1.0f;
    CharacterInitInfoNotify m_Info;
    EnterMapResponse mRegionData;

    public PlayerMove m_PM;
    /// <summary>
    /// Set by Riding and applied to PlayerMove by Rebuild while the status is Riding.
    /// </summary>
    protected float mRidingSpeed;
    protected float mRidingAnimationSpeed;

    public RPlayerCell(EnterMapResponse RegionData, RegionMapMgr mgr, CharacterInitInfoNotify info)
        : base(mgr)
    {
        m_Info = info;
        mMgr = mgr;
        mRegionData = RegionData;
        // mMgr must be set before PlayerInit, which uses the manager for the camera, resources and
        // registration.
        PlayerInit();
    }

    void IRegionData.PlayBehavior(RBehaivor rb)
    {
        switch (rb)
        {
            // Only Wait acts, and it drives both the avatar and the mount helper with the current
            // status.
            case RBehaivor.Idle:
                break;
            case RBehaivor.Run:
                break;
            case RBehaivor.Wait:
                if (mCellPlayerAnimationMono != null)
                {
                    mCellPlayerAnimationMono.Wait(mPlayerStatus);
                }
                if (mCellRidingAnimationMono != null)
                {
                    mCellRidingAnimationMono.Wait(mPlayerStatus);
                }
                break;
        }
    }
    public string GetName()
    {
        return GameData.Instance.m_Data_CharacterInfo.name;
    }
    public string GetRichName()
    {
        // Wraps the character name in a font tag of size 24, with the white color constant
        // formatted by the X hex specifier.
        return "" +
            "<font size='" + 24 +
            "' color='" + TextConstant.COLOR_WHITE.ToString("X") + "'>" +
            GameData.Instance.m_Data_CharacterInfo.name +
            "</font>";
    }
    public long GetID()
    {
        return GameData.Instance.m_Data_CharacterInfo.roleID; ;
    }
    public GameObject GetRoot()
    {
        return root;
    }
    public int Sexy()
    {
        return 1;
    }
    public void Destroy()
    {
        // The manager is told before the root is destroyed, and mMgr is kept afterwards.
        mMgr.OnCellDestroy(this);
        if (root != null)
        {
            GameObject.Destroy(root);
            root = null;
        }
    }
    public bool IsVisible()
    {
        // Only the layer check is used; the player cell has no skin visibility property.
        return mMgr.mRRegionCamera.GetRegionCamera().IsVisible(root.gameObject.layer);
    }
	public bool PlayAnimation(string name)
	{
        // Plays the clip on the avatar and on the mount when each is present; the returned value
        // does not reflect either call.
        if (null != GetPlayer())
        {
            GetPlayer().animation.Play(name);
        }
        if (null != GetRiding())
        {
            GetRiding().animation.Play(name);
        }

		return false;
	}
    public float GetHeight()
    {
        // The stored field is overwritten on every call, so it tracks whether a mount is currently
        // present.
        if(GetRiding() != null)
        {
            height = mRidingHeight;
            return height;
        }

        height = 2.2f;
        return height;
    }
    public float GetSize()
    {
        if (GetRiding() != null)
        {
            size = mRidingSize;
            return size;
        }

        size = 1f;
        return size;
    }

    public string GetTitle()
    {
        return RoleDataManager.getInstance().getPlayer().titleData.cpjName;
    }

    public int GetVip()
    {
        return RoleDataManager.getInstance().characterInfo.vipLvl;
    }

    public void Sound()
    {
    }

    private void PlayerInit()
    {
        root = new GameObject("RPlayerCell");
        root.name = m_Info.name;

        // The final name is Warrior, replacing the character name set just before.
        root.name = "Warrior";
        root.layer = 9;

        BoxCollider bc = root.AddComponent<BoxCollider>();
        bc.size = Vector3.one * 2;

        //Camera
        CameraFollow cameraFollow = mMgr.mRRegionCamera.GetRegionCamera().GetCameraFollow();
        // The camera is bound to the root before the root is moved to the server position.
        cameraFollow.Init((root.transform), cameraFollow.gameObject);
        //position
        SetRolePlayerTran(mRegionData.playerSync);

        //move function
        m_PM = root.AddComponent<PlayerMove>();
        m_PM.m_IPlayer = this;
        // Set after SetRolePlayerTran, so the initial target is the synced server position.
        m_PM._targetPoint = root.transform.position;
        AssemblerInfo info = RoleDataManager.getInstance().GetPlayerAvatatr();
        // Starts assembling the avatar; the OnPlayer override below rebuilds the cell and tells
        // the manager that entering is done.
        CreatePlayerAssembler(info);

        MountsSystem mount_sys = GameSystem.GetGameSystem<MountsSystem>();
        int mountid = GameData.Instance.m_Data_CharacterInfo.mountsId;
        byte mountcolor = GameData.Instance.m_Data_CharacterInfo.mountsColor;
        MountCsv pMountCsv = mount_sys.getMountInfoById(mountid);
        // Without a CSV entry for the mount ID, no mount is requested and the player stays on
        // foot.
        if (pMountCsv != null)
        {
            string str = mount_sys.GetMountEffectCity(mountid, mountcolor);
            float speed = mount_sys.GetMountSpeed(mountid);
            float animateSpeed = mount_sys.GetMountAnimateSpeed(mountid);

            // The speeds are stored before the mount model is requested, so Rebuild can apply them
            // once the model is built.
            Riding(pMountCsv.mountModule, str, speed, animateSpeed);
        }

        // The shadow arrives asynchronously in ShadowDone, and registration does not wait for it.
        mMgr.RegionRes.GetShadow(ShadowDone);
        mMgr.OnCellCreated(this);
    }

    void ShadowDone(Object obj)
    {
        GameObject go1 = (GameObject)obj;
        go1.transform.position = root.transform.position;
        go1.transform.localRotation = root.transform.localRotation;
        go1.transform.parent = root.transform;
        // Only the shadow object itself is set to layer 9, matching the root.
        go1.layer = 9;
    }

    public void FashionSystemUpdate(AssemblerInfo avatarInfo)
    {
        CreatePlayerAssembler(avatarInfo);
    }

    void SetRolePlayerTran(Tran3d serverTran)
    {
        // Each component of the server direction and position overwrites the current value; the
        // direction is applied as local Euler angles in degrees.
        Vector3 rotation = root.transform.localEulerAngles;
        rotation.x = serverTran.dir.vecX;
        rotation.y = serverTran.dir.vecY;
        rotation.z = serverTran.dir.vecZ;

        Vector3 clientpos = root.transform.position;
        clientpos.x = serverTran.pos.vecX;
        clientpos.y = serverTran.pos.vecY;
        clientpos.z = serverTran.pos.vecZ;

        root.transform.position = clientpos;
        root.transform.localEulerAngles = rotation;
    }

    public override void OnPlayer()
    {
        base.OnPlayer();
        Rebuild();
        // EnterDone is signalled only after the avatar is parented and PlayerMove is configured.
        mMgr.EnterDone();
    }
    public override void OnRiding(bool bRide)
    {
        base.OnRiding(bRide);
        Rebuild();
    }

    public override void AddEffect()
    {
        base.AddEffect();

        //挂载特效---暂时替换武器
        Dictionary<byte, GFashionItem> my_Dic = GameSystem.GetInstance().GetFashionSystem().fashionItemList;
        foreach (KeyValuePair<byte, GFashionItem> kvp in my_Dic)
        {
            GFashionItem thefashionItem = kvp.Value;
            // Only the fashion item in the weapon slot passes its chartlet to the riding weapon
            // effect; other slots are ignored.
            if (kvp.Key == (byte)EEndowUsePlace.E_UsePlace_UserW)
            {
                mRidingEffectWeapon.UpdateEffect(thefashionItem.chartlet);
            }
        }
    }

    private void Rebuild()
    {
        // There is nothing to attach until the factory has built the object.
        if (mObjectCell == null)
        {
            return;
        }

        mObjectCell.transform.position = root.transform.position;
        mObjectCell.transform.localRotation = root.transform.localRotation;
        mObjectCell.transform.parent = root.transform;

        // The character name is prefixed to whatever name the object has when Rebuild runs.
        mObjectCell.name = GetName() + mObjectCell.name;

        // Normal uses the default speed with animation speed 1, while Riding attaches both avatar
        // and mount and uses the speeds stored by Riding; other statuses leave PlayerMove as it
        // was.
        switch (mPlayerStatus)
        {
            case PlayerStatus.Normal:
                m_PM.AttachAvatar(GetPlayer());
                m_PM.SetSpeed(PlayerMove.DEFAULT_SPEED, 1.0f);
                break;
            case PlayerStatus.Riding:
                m_PM.AttachAvatar(GetPlayer());
                m_PM.AttachRiding(GetRiding());
                m_PM.SetSpeed(mRidingSpeed, mRidingAnimationSpeed);
                break;
        }

        // Each animation helper is updated only if it exists yet.
        if (m_PM.m_PA != null)
        {
            m_PM.m_PA.SetPlayerStatue(mPlayerStatus);
        }

        if (mCellPlayerAnimationMono != null)
        {
            mCellPlayerAnimationMono.mPlayerStatus = mPlayerStatus;
        }
        if (mCellRidingAnimationMono != null)
        {
            mCellRidingAnimationMono.mPlayerStatus = mPlayerStatus;
        }

    }

    public bool Riding(string model, string effect, float speed, float animatespeed)
    {
        Debuger.Log("RPlayerCell.Riding model " + model + " effect " + effect);
        mRidingSpeed = speed;
        mRidingAnimationSpeed = animatespeed;
        GetRiding(model, effect);
        return true;
    }

    public void PosTo(Vector3 pos, Vector3 eulerAngles)
    {
        if (m_PM != null)
        {
            m_PM.PosTo(pos, eulerAngles);
        }
    }
    public bool MoveTo(Vector3 pos)
    {
        if (m_PM != null)
        {

            // The HUD toggle is closed before any walk starts.
            MFUIMainCityHUD.Instance.CloseToggle();

            return m_PM.StartMove(pos);
        }
        return false;
    }

    public bool MoveTo(Vector3 pos, Vector3 faceto)
    {
        // Within 0.5 units there is no walk; the player snaps to pos facing away from its current
        // position, and faceto is not used. For example, from (0,0,0) to (0.3,0,0), dir becomes
        // (-1,0,0). Arrival is then reported at once.
        if (Vector3.Distance(root.transform.position, pos) < 0.5f)
        {
            Vector3 dir = (-pos + root.transform.position).normalized;
            Quaternion qRota = Quaternion.LookRotation(dir);
            PosTo(pos, qRota.eulerAngles);
            OnIdled(pos);
            return true;
        }
        if (m_PM != null)
        {
            MFUIMainCityHUD.Instance.CloseToggle();
            return m_PM.StartMove(pos, faceto);
        }
        return false;
    }

    public void OnIdled(Vector3 pos)
    {
        // Arrival completes navigation only when the navigator is driving this cell; otherwise it
        // is ignored.
        if (mMgr.mRRegionNavigate.IsNavigate(this))
        {
            mMgr.mRRegionNavigate.NavigateComplete(this, pos);
            return;
        }
    }

    public IRegionData GetDlgCell()
    {
        return null;
    }
}
