/*
 * Builds and maintains the scene object for a player driven by server data, starting from a root
 * GameObject with a NetPlayer component created in the constructor. UpdateInfo applies the title
 * and the mount, and once the avatar exists it also applies equipment. UpdatePos snaps to the
 * first position after Birth and then queues path points on NetPlayer. When the PlayerFactory base
 * reports a built avatar or a riding change, Rebuild parents the model under root, hands it to
 * NetPlayer and resets layers and the visibility tracker. Birth and Death bind or clear a role ID
 * and move the object out of view.
 */
using System.Collections.Generic;

public class RSyncPlayerCell : PlayerFactory, IRegionData
{
    private UnityEngine.GameObject root;

    /// <summary>
    /// Holds the value last computed by GetHeight; every call overwrites it.
    /// </summary>
    private float height = 2.1f;
    private float size = 1f;

    private RDlgCell mRDlgCell;

    /// <summary>
    /// Set once OnPlayer has fired; until then UpdateInfo skips clothing and mount changes, and
    /// OnRiding does not rebuild.
    /// </summary>
    private bool m_bPlayerCreated;

    private Talnenia.Net.MapSyncClothInfo mLastCloth;
    /// <summary>
    /// The info object from the last accepted clothing build; ChangeCloth compares it by reference,
    /// so the early exit happens only when that exact object is passed again.
    /// </summary>
    private Talnenia.Net.MapSyncPlayerInfo mLastPlayer;
    private byte mProf;
    private Talnenia.Net.MapSyncPlayerInfo mInfo;
    private CellSkinProperty mCp;

    public NetPlayer netPlayer;

    /// <summary>
    /// PlayerInit creates root and netPlayer before AvatarInit asks the base to assemble the
    /// default model, since Rebuild needs both.
    /// </summary>
    public RSyncPlayerCell(byte prof , RegionMapMgr mgr)
        : base(mgr)
    {
        mProf = prof;

        PlayerInit();

        AvatarInit();
    }

    void IRegionData.PlayBehavior(RBehaivor rb)
    {
        ;
    }

    #region IRegionData
    public string GetName()
    {
        // Until UpdateInfo has supplied data, returns the root object's name, which is the
        // profession prefix set in PlayerInit or the role ID set by Birth.
        if (mInfo == null)
            return root.name;

        return mInfo.name;
    }

    public string GetRichName()
    {
        // Wraps the name in a font tag of size 24, coloured with COLOR_YELLOW formatted by the "X"
        // specifier.
        if (mInfo == null)
            return "<font size='" + 24 + "' color='" + TextConstant.COLOR_YELLOW.ToString("X") + "'>" + root.name + "</font>";

        return "<font size='" + 24 + "' color='" + TextConstant.COLOR_YELLOW.ToString("X") + "'>" + mInfo.name + "</font>";
    }

    public long GetID()
    {
        // -1 until Birth assigns an ID, and -1 again after Death.
        return mRoleID;
    }

    public UnityEngine.GameObject GetRoot()
    {
        return root;
    }

    public int Sexy()
    {
        return -1;
    }

    public void Destroy()
    {
        // Cleanup runs in order: the base class first, then root together with every child
        // parented under it, then the dialog cell, and finally the manager is told before its
        // reference is dropped.
        PFDestory();

        if (root != null)
        {
            UnityEngine.Object.Destroy(root);
            root = null;
        }

        if (mRDlgCell != null)
        {
            mRDlgCell.Destroy();
            mRDlgCell = null;
        }

        mMgr.OnCellDestroy(this);
        mMgr = null;
    }

    public bool PlayAnimation(string name)
    {
        return false;
    }

    public void Sound()
    {
        ;
    }
    #endregion

    public IRegionData GetDlgCell()
    {
        // Refreshes the dialog cell from root's transform on each call, so the returned cell
        // reflects where the player stands now.
        mRDlgCell.LoadDataFrom(root.transform);
        return mRDlgCell;
    }

    public float GetHeight()
    {
        // Mounted height and size come from mRidingHeight and mRidingSize in the base class; on
        // foot, 2.2 is used whatever the field held before.
        if (GetRiding() != null)
        {
            height = mRidingHeight;
        }
        else
        {
            height = 2.2f;
        }

        return height;
    }

    public float GetSize()
    {
        if (GetRiding() != null)
        {
            size = mRidingSize;
        }
        else
        {
            size = 1f;
        }

        return size;
    }

    public bool IsVisible()
    {
        // Visible only when the tracker reports being seen and the region camera's culling mask
        // includes root's layer, which Rebuild sets to 12; with no tracker, the layer check alone
        // decides.
        if (mCp != null)
        {
            return mCp.IsVisible && mMgr.mRRegionCamera.GetRegionCamera().IsVisible(root.gameObject.layer);
        }
        return mMgr.mRRegionCamera.GetRegionCamera().IsVisible(root.gameObject.layer);
    }

    private Title mTitle;
    public string GetTitle()
    {
        // Falls back to the root name until UpdateInfo creates a Title.
        if (mTitle == null)
            return root.name;
        return mTitle.cpjName;
    }
    public int GetVip()
    {
        if (mInfo == null)
            return 0;

        return mInfo.viplvl;
    }

    public override void OnPlayer()
    {
        base.OnPlayer();

        m_bPlayerCreated = true;

        // m_bPlayerCreated is set before Rebuild, so later UpdateInfo calls start swapping
        // clothing.
        Rebuild();
    }

    public override void OnRiding(bool bRide)
    {
        base.OnRiding(bRide);

        // A riding change that arrives before the avatar exists does not rebuild; Rebuild runs
        // from OnPlayer instead.
        if (m_bPlayerCreated == false)
            return;

        Rebuild();
    }

    public override void AddEffect()
    {
        base.AddEffect();

        if (mInfo == null)
            return;
    }

    private void Rebuild()
    {
        // mObjectCell is the assembled model from the base class; without it or root there is
        // nothing to attach.
        if (mObjectCell == null)
        {
            Debuger.LogError("RSyncPlayer.Rebuild mObjectCell == null");
            return;
        }

        if (root == null)
        {
            Debuger.LogError("RSyncPlayer.Rebuild root == null");
            return;
        }

        // The model takes root's position and rotation before being parented, so it appears where
        // the player stands.
        mObjectCell.transform.position = root.transform.position;
        mObjectCell.transform.localRotation = root.transform.localRotation;

        mObjectCell.transform.parent = root.transform;

        netPlayer.CurPlayerStatus = mPlayerStatus;
        netPlayer.riding = GetRiding();
        netPlayer.player = GetPlayer();
        // The mount's animation restarts to match NetPlayer's current behaviour; behaviours other
        // than Idle and Run leave it unchanged.
        switch (netPlayer.CurPlayerBehavior)
        {
            case PlayerBehavior.Idle:
                if (mCellRidingAnimationMono != null)
                {
                    mCellRidingAnimationMono.Idle(mPlayerStatus);
                }
                break;
            case PlayerBehavior.Run:
                if (mCellRidingAnimationMono != null)
                {
                    mCellRidingAnimationMono.Run(mPlayerStatus);
                }

                break;
        }

        // On foot only the avatar is attached; when mounted, both the avatar and the mount are
        // attached.
        switch (mPlayerStatus)
        {
            case PlayerStatus.Normal:
                netPlayer.AttachAvatar(GetPlayer());
                break;
            case PlayerStatus.Riding:
                netPlayer.AttachAvatar(GetPlayer());
                netPlayer.AttachRiding(GetRiding());
                break;
        }

        if (netPlayer.m_PA != null)
        {
            netPlayer.m_PA.SetPlayerStatue(mPlayerStatus);
        }

        // Every child, inactive ones included, moves to layer 12, the layer that IsVisible tests
        // against the camera mask.
        foreach (UnityEngine.Transform t in root.GetComponentsInChildren<UnityEngine.Transform>(true))
        {
            t.gameObject.layer = 12;
        }

        // A new visibility tracker goes onto the first renderer of the rebuilt hierarchy,
        // replacing any tracker from the previous build.
        mCp = DecoCell.DecoCellProperty(root);
    }

    #region 增量更新组装角色
    /// <summary>
    /// -1 means no role is bound.
    /// </summary>
    private long mRoleID = -1;
    /// <summary>
    /// These start values differ from the empty strings that Death and UpdateInfo pass, so the
    /// first ChangeRinding call with empty values still reaches GetRiding.
    /// </summary>
    private string mOldModel = "Test";
    private string mOldEffect = string.Empty;

    public void Birth(long roleid)
    {
        bBirth = true;
        mRoleID = roleid;
        // Parked 1000 units below the origin until UpdatePos places it; bBirth makes that first
        // update snap rather than queue a path point.
        root.transform.position = new UnityEngine.Vector3(0, -1000, 0);
        root.name = roleid.ToString();

        foreach (UnityEngine.Animation t in root.GetComponentsInChildren<UnityEngine.Animation>())
        {
            // Animations are evaluated only while one of their renderers is visible.
            t.cullingType = UnityEngine.AnimationCullingType.BasedOnRenderers;
        }
    }

    public void Death()
    {
        bBirth = false;
        mRoleID = -1;
        mInfo = null;
        // Clears the mount; if both values are already empty, the call returns without doing
        // anything.
        ChangeRinding(string.Empty, string.Empty);
        // Moved far above the scene, out of view; the object is kept for a later Birth.
        root.transform.position = new UnityEngine.Vector3(0, 10000000, 0);

        foreach (UnityEngine.Animation t in root.GetComponentsInChildren<UnityEngine.Animation>())
        {
            t.cullingType = UnityEngine.AnimationCullingType.BasedOnRenderers;
        }

		if (netPlayer != null) {
			netPlayer.Death();
		}

    }

    public bool UpdateInfo(Talnenia.Net.MapSyncPlayerInfo info)
    {
        bool bret = false;

        mInfo = info;

        MountCsv mountcsv = null;

        // A mountid of 0 means no mount, so no mount row is looked up.
        if (info.mountid != 0)
        {
            mountcsv = ItemManager.getInstance.mountMap.getValue(info.mountid, null);
        }

        root.name = Talnenia.Net.NetConstant.GetResNameByProf(mProf) + info.name;

        // Speed is always pushed, using the mount's play rate while mounted.
        if (netPlayer != null)
        {
            netPlayer.SetSpeed(info.speed, mountcsv != null ? mountcsv.mountPlayrate : 1);
        }

        // cloth
        if (m_bPlayerCreated == true)
        {
            // bret becomes true only when ChangeCloth finds a difference in equipment or dress.
            bret = ChangeCloth(info);

            if (mountcsv != null)
            {
                MountsSystem mount = GameSystem.GetGameSystem<MountsSystem>();
                // The mount effect depends on both the mount ID and the colour sent by the server.
                ChangeRinding(mountcsv.mountModule, mount.GetMountEffectCity(mountcsv.mountId, info.mountColor));
            }
            else
            {
                ChangeRinding(string.Empty, string.Empty);
            }
        }

        //title
        if (mTitle == null)
        {
            // A Title is built only when none exists or the ID changes, so repeated updates with
            // the same title reuse the existing object.
            mTitle = new Title(mInfo.titleid);
        }
        else if(mTitle.titleid != mInfo.titleid)
        {
            mTitle = null;
            mTitle = new Title(mInfo.titleid);
        }

        return bret;
    }

    private void ChangeRinding(string model, string effect)
    {
        // Skips the rebuild when both model and effect match the last request; two updates with
        // the same mount call GetRiding only once.
        if (mOldModel == model && mOldEffect == effect)
        {
            return;
        }

        GetRiding(model, effect);
        mOldModel = model;
        mOldEffect = effect;
    }

    /// <summary>
    /// Item and dress IDs from the last accepted build, compared against each new update.
    /// </summary>
    public List<int> mLastItemId = new List<int>();
    public List<int> mLastDressId = new List<int>();

    private bool ChangeCloth(Talnenia.Net.MapSyncPlayerInfo info)
    {
        // The same object as the last successful build means there is nothing to do.
        if (mLastPlayer == info)
        {
            return false;
        }

        bool bChange = false;

        // A change in the number of entries is enough to rebuild, without comparing contents.
        if (mLastItemId.Count != info.itemId.Count)
        {
            bChange = true;
        }
        else if (mLastDressId.Count != info.dressId.Count)
        {
            bChange = true;
        }

        if (bChange == false)
        {
            bool same1 = true;

            // With equal counts, each of the first equipNum item IDs must appear somewhere in the
            // previous list, and order does not matter; for example, previous [5, 7] and new [7,
            // 5] count as unchanged, while [5, 8] is a change.
            for (int i = 0; i < info.equipNum; i++)
            {
                bool temp = false;
                for (int j = 0; j < mLastItemId.Count; j++)
                {
                    if (mLastItemId[j] == info.itemId[i])
                    {
                        temp = true;
                    }
                }
                if (temp == false)
                {
                    same1 = false;
                    break;
                }
            }

            if (same1 == false)
            {
                bChange = true;
            }
        }

        if (bChange == false)
        {
            bool same2 = true;
            // The same membership test for dresses, over the first dressNum entries.
            for (int i = 0; i < info.dressNum; i++)
            {
                bool temp = false;
                for (int j = 0; j < mLastDressId.Count; j++)
                {
                    if (mLastDressId[j] == info.dressId[i])
                    {
                        temp = true;
                    }
                }
                if (temp == false)
                {
                    same2 = false;
                    break;
                }
            }

            if (same2 == false)
            {
                bChange = true;
            }
        }

        if (bChange == false)
        {
            return false;
        }

        // The lists are stored before assembling, so they record this update even if the assembled
        // description below is not effective.
        mLastItemId.Clear();
        mLastItemId.AddRange(info.itemId);

        mLastDressId.Clear();
        mLastDressId.AddRange(info.dressId);

        AssemblerInfo assemblerinfo = new AssemblerInfo();
        assemblerinfo.m_ID = (uint)info.roleID;
        assemblerinfo.m_Character = Talnenia.Net.NetConstant.GetResNameByProf(mInfo.prof);
        // Defaults built from the profession prefix; equipment and dress below may replace the
        // head, body and weapons.
        assemblerinfo.m_HeadElement = assemblerinfo.m_Character + "_head_0000";
        assemblerinfo.m_BodyElement = assemblerinfo.m_Character + "_body_0000";

        EquipItem _item = null;
        for (int i = 0; i < info.equipNum; i++)
        {
            _item = ItemManager.getInstance.getItem(info.itemId[i]) as EquipItem;
            if (_item == null)
            {
                Debuger.LogWarning("Cant find EquipItem By ID: " + info.itemId[i]);
                continue;
            }

            // Place 1 sets the weapon, in the right hand for prof 1 and 2 and the left hand for
            // prof 3; place 2 replaces the body; other places are ignored.
            switch (_item.getEquipPlace())
            {
                case 1:
                    if(mInfo.prof == 1)
                        assemblerinfo.m_WeaponR = _item.getEquipModel();
                    if(mInfo.prof == 2)
                        assemblerinfo.m_WeaponR = _item.getEquipModel();
                    if(mInfo.prof == 3)
                        assemblerinfo.m_WeaponL = _item.getEquipModel();
                    break;
                case 2:
                    assemblerinfo.m_BodyElement = _item.getEquipModel();
                    break;
                default:
                    break;
            }
        }

        EquipDress _dress = null;

        for (int i = 0; i < info.dressNum; i++)
        {
            _dress = ItemManager.getInstance.getItem(info.dressId[i]) as EquipDress;
            if (_dress == null)
            {
                Debuger.LogWarning("Cant find EquipDress By ID: " + info.dressId[i]);
                continue;
            }
            ItemDressCsv _csv = _dress.getItemDressCsv();

            // Dress entries are applied after equipment, so a dress for the body, head or weapon
            // wins over the equipped item; place 4 also adds a wing.
            switch (_csv.dressPlace)
            {
                case 3:
                    assemblerinfo.m_BodyElement = _csv.effect3D;
                    break;
                case 2:
                    assemblerinfo.m_HeadElement = _csv.effect3D;
                    break;
                case 4:
                    assemblerinfo.m_Wing = "wing";
                    assemblerinfo.m_WingElement = _csv.effect3D;
                    break;
                case 1:
                    if (mInfo.prof == 1)
                        assemblerinfo.m_WeaponR = _csv.effect3D;
                    if (mInfo.prof == 2)
                        assemblerinfo.m_WeaponR = _csv.effect3D;
                    if (mInfo.prof == 3)
                        assemblerinfo.m_WeaponL = _csv.effect3D;
                    break;
                default:
                    Debuger.LogWarning("Cant find EquipDress.EquipPlace By ID: " + info.dressId[i] + " Place: " + _csv.dressPlace);
                    break;
            }
        }

        // mLastPlayer is recorded only when the description is usable; true is returned either
        // way, because the ID lists changed.
        if (assemblerinfo.IsEffective())
        {
            mLastPlayer = info;
            CreatePlayerAssembler(assemblerinfo);
        }
        else
        {
            Debuger.LogWarning("RSyncPlayerCell.ChangeCloth " + info.name);
        }

        return true;
    }
    #endregion

    #region 移动
    /// <summary>
    /// True from construction and after Birth, so the next UpdatePos sets the transform directly.
    /// </summary>
    private bool bBirth = true;
    public bool IsBirth()
    {
        return bBirth;
    }

    UnityEngine.Vector3 tmpDir = UnityEngine.Vector3.zero;

    UnityEngine.Vector3 tmpPos = UnityEngine.Vector3.zero;

    public void UpdatePos(Talnenia.Net.Tran3d serverTran3d)
    {
        // The first position after Birth is applied immediately; later positions are queued on
        // NetPlayer as path points.
        if (bBirth)
        {
            SetPos(serverTran3d);
            bBirth = false;
        }
        else
        {
            // The server direction is used whole as Euler angles, copied into x, y and z.
            tmpDir = root.transform.localEulerAngles;
            tmpDir.x = serverTran3d.dir.vecX;
            tmpDir.y = serverTran3d.dir.vecY;
            tmpDir.z = serverTran3d.dir.vecZ;

            tmpPos = root.transform.position;
            tmpPos.x = serverTran3d.pos.vecX;
            tmpPos.y = serverTran3d.pos.vecY;
            tmpPos.z = serverTran3d.pos.vecZ;

            netPlayer.AddPathPoint(tmpPos, tmpDir, 1);
        }
    }

    private void SetPos(Talnenia.Net.Tran3d serverTran)
    {
        tmpDir = root.transform.localEulerAngles;
        tmpDir.x = serverTran.dir.vecX;
        tmpDir.y = serverTran.dir.vecY;
        tmpDir.z = serverTran.dir.vecZ;

        tmpPos = root.transform.position;
        tmpPos.x = serverTran.pos.vecX;
        tmpPos.y = serverTran.pos.vecY;
        tmpPos.z = serverTran.pos.vecZ;

        root.transform.position = tmpPos;
        root.transform.localEulerAngles = tmpDir;
    }
    #endregion

    private void PlayerInit()
    {
        root = new UnityEngine.GameObject("RSyncPlayerCell");
        root.name = Talnenia.Net.NetConstant.GetResNameByProf(mProf);
        // Parked below the scene until Birth and UpdatePos place it.
        root.transform.position = new UnityEngine.Vector3(0, -1000, 0);

        netPlayer = root.AddComponent<NetPlayer>();

        mRDlgCell = new RDlgCell(this, root.transform, 1.5f);
        mRDlgCell.LoadDataFrom(root.transform);
    }

    private void AvatarInit()
    {
        AssemblerInfo assemblerinfo = null;

        string prof = Talnenia.Net.NetConstant.GetResNameByProf(mProf);

        // Only the "zs" and "ss" prefixes get a default avatar, "zs" with a right-hand weapon and
        // "ss" with a left-hand one; any other profession gets none, and only an error is logged.
        if (prof == "zs")
        {
            assemblerinfo = new AssemblerInfo(0, prof, prof + "_head_0000", prof + "_body_0000", string.Empty, Talnenia.Net.NetConstant.GetDefaultRightWeaponNameByProf(mProf), string.Empty, string.Empty, string.Empty);
        }
        else if (prof == "ss")
        {
            assemblerinfo = new AssemblerInfo(0, prof, prof + "_head_0000", prof + "_body_0000", string.Empty, string.Empty, Talnenia.Net.NetConstant.GetDefaultLeftWeaponNameByProf(mProf), string.Empty, string.Empty);
        }
        else
        {
            Debuger.LogError("123123123123123123132");
        }

        if (assemblerinfo != null)
        {
            CreatePlayerAssembler(assemblerinfo);
        }
    }
}
