/*
 * Owns the local player's cell and its CellUIMono head plate in the main city region, and reports
 * the player's transform to the server. Create must run before Update or SyncSelf, since both use
 * the cell. Update refreshes the plate's height, name, title and VIP each frame. SyncSelf sends a
 * MapPlayerSyncRequest with position, local Euler angles and map id on a fixed timer, reusing the
 * same request and vector objects for every send.
 */
using Talnenia.Net;
using UnityEngine;

/// <summary>
/// 3D主界面玩家
/// </summary>
public class RRegionPlayer
{
    private RegionMapMgr mRegionMapMgr;
    private RPlayerCell cellPlayer;
    private CellUIMono uimono;
    private MFUIMainCityForm mMFUIMainCityForm;

    private Tran3d playerSysncTran = new Tran3d();
    /// <summary>
    /// Starts at one full interval, so the first send happens 0.2 seconds after the first SyncSelf
    /// call.
    /// </summary>
    float m_SyncTimer = SYNC_INTERVAL;
	public static float SYNC_INTERVAL = 0.2f;
    Vector3 mLastPos = Vector3.zero;
    Vector3 mLastDir = Vector3.zero;
    Talnenia.Net.Vec3d netPos = new Talnenia.Net.Vec3d();
    Talnenia.Net.Vec3d netDir = new Talnenia.Net.Vec3d();
    Vector3 v3TmpPos;
    Vector3 v3TmpDir;

    Talnenia.Net.MapPlayerSyncRequest mpsr = new Talnenia.Net.MapPlayerSyncRequest();

    /// <summary>
    /// Per-axis tolerance used by IsNeedSync.
    /// </summary>
    float SYNC_VALUE = 0.05f;

    public RRegionPlayer(RegionMapMgr mgr, MFUIMainCityForm form)
    {
        mMFUIMainCityForm = form;
        mRegionMapMgr = mgr;
    }

    public RPlayerCell GetPlayer()
    {
        return cellPlayer;
    }

	public void UpdateAvatar(AssemblerInfo info)
	{
		cellPlayer.FashionSystemUpdate (info);	
	}

    public void Destroy()
    {
        if (uimono != null)
        {
            uimono.Death();
            uimono.Destory();
            uimono = null;
        }
        if (cellPlayer != null)
        {
            cellPlayer.Destroy();
            cellPlayer = null;
        }
        mMFUIMainCityForm = null;
        mRegionMapMgr = null;
    }

    public void Create(EnterMapResponse RegionData)
    {
        // The cell is built from the server's enter-map data and the stored character info; then a
        // plate is attached to its root and shown.
        cellPlayer = new RPlayerCell(RegionData, mRegionMapMgr, GameData.Instance.m_Data_CharacterInfo);
        uimono = cellPlayer.GetRoot().AddComponent<CellUIMono>();
        uimono.Visible = true;
        uimono.Create(mMFUIMainCityForm, (int)cellPlayer.GetID());
        uimono.Birth();
    }

    public void Update()
    {
        uimono.Height = cellPlayer.GetHeight();
        uimono.UpdateName(cellPlayer.GetName(), TextConstant.COLOR_WHITE, 24);
        uimono.UpdateTitle(cellPlayer.GetTitle());
        uimono.UpdateVip(cellPlayer.GetVip());
    }

    public bool IsPrepared()
    {
        if (cellPlayer != null)
        {
            // False until the cell exists and reports m_bPlayerDone.
            return cellPlayer.m_bPlayerDone;
        }
        return false;
    }

   

    public void SyncSelf()
	{
        if (cellPlayer == null)
        {
            return;
        }
		// Counts down by frame time. At 60 frames per second (about 0.0167 s each), a send happens
		// roughly every 12 frames.
		m_SyncTimer -= Time.deltaTime;
		if (m_SyncTimer > 0f)
		{
			return;
		}
		// Resetting to the full interval drops any overshoot, so sends do not bunch up after a
		// long frame.
		m_SyncTimer = SYNC_INTERVAL;
		// sync
        mLastPos = cellPlayer.GetRoot().transform.position;
        mLastDir = cellPlayer.GetRoot().transform.localEulerAngles;
        netPos.vecX = mLastPos.x;
        netPos.vecY = mLastPos.y;
        netPos.vecZ = mLastPos.z;
        netDir.vecX = mLastDir.x;
        netDir.vecY = mLastDir.y;
        netDir.vecZ = mLastDir.z;
        playerSysncTran.pos = netPos;
        playerSysncTran.dir = netDir;
        // The map id is read from the manager on each send, so it follows RegionData.
        mpsr.mapid = mRegionMapMgr.RegionData.mapID;
        mpsr.playerSync = playerSysncTran;
        NetModule.SendProtocol(mpsr);
	}

    private bool IsNeedSync()
    {
        v3TmpPos = cellPlayer.GetRoot().transform.position;

        // A position counts as changed when any axis moved more than SYNC_VALUE from mLastPos. For
        // example, x moving from 1.00 to 1.06 gives 0.06 > 0.05.
        if (v3TmpPos.x - mLastPos.x > SYNC_VALUE || v3TmpPos.x - mLastPos.x < -SYNC_VALUE)
        {
            return true;
        }

        if (v3TmpPos.y - mLastPos.y > SYNC_VALUE || v3TmpPos.y - mLastPos.y < -SYNC_VALUE)
        {
            return true;
        }

        if (v3TmpPos.z - mLastPos.z > SYNC_VALUE || v3TmpPos.z - mLastPos.z < -SYNC_VALUE)
        {
            return true;
        }

        v3TmpDir = cellPlayer.GetRoot().transform.localEulerAngles;

        if (v3TmpDir.x - mLastPos.x > SYNC_VALUE || v3TmpDir.x - mLastPos.x < -SYNC_VALUE)
        {
            return true;
        }

        if (v3TmpDir.y - mLastPos.y > SYNC_VALUE || v3TmpDir.y - mLastPos.y < -SYNC_VALUE)
        {
            return true;
        }

        if (v3TmpDir.z - mLastPos.z > SYNC_VALUE || v3TmpDir.z - mLastPos.z < -SYNC_VALUE)
        {
            return true;
        }

        return false;
    }
}
