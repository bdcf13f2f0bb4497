/*
 * Tracks a VIP unit for the player's actor. On each Update, once both are set, it tells the
 * manager whether the VIP is out of sight and, if so, sends both screen positions.
 */
using UnityEngine;

public class LookAtVip {
    private BattleAchieve mMgr;
    private UnitCell mActor;
    private UnitCell mVip;
    private bool IsTip;
    private string mName;

	public LookAtVip (BattleAchieve mgr) {
        this.mMgr = mgr;
	}

    public void InitActor(UnitCell act)
    {
        this.mActor = act;
    }

    public void InitVip(UnitCell vip)
    {
        this.mVip = vip;
        // The name is read once here, so vip must not be null.
        this.mName = vip.Info.Name;
    }


    public void Update()
    {
        if(this.mActor != null && this.mVip != null)
        {
            if (mVip.IsVisible())
            {
                UpdatePos(false);
            }
            else
            {
                UpdatePos(true);
            }
        }
    }

    private void UpdatePos(bool look)
    {
        if (this.mMgr != null)
        {
            if (look)
            {
                // IsTip toggles the name tip only when visibility changes, while positions are
                // sent on every call while the VIP stays hidden.
                if (!IsTip)
                {
                    IsTip = true;
                    this.mMgr.ShowVip(this.mName, true);
                }
                this.mMgr.LookAtVip(true, mActor.GetScreenPos(), mVip.GetScreenPos());
            }
            else
            {
                if (IsTip)
                {
                    IsTip = false;
                    this.mMgr.ShowVip(this.mName, false);
                }
                this.mMgr.LookAtVip(false, Vector3.zero, Vector3.zero);
            }
        }
    }

}
