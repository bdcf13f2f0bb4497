/*
 * Shows a spell in the Unity scene. On add it asks the field manager to load the spell's asset.
 * The load callback stores the GameObject, places it, plays the spawn effect, and finishes any
 * removal requested during loading. Each update moves the object to the zone object's position and
 * heading. Removal plays the destroy effect and returns the object to the pool. Unit effect events
 * and pause toggles are passed on to the field manager by effect name and ID.
 */
using System;
using UnityEngine;
using CommonAI.Zone;
using CommonAI.ZoneClient;

public class SpellUnit : CellBase			//釋放法術	(法彈光圈之類會集中在一起的)
{												// spell

	private SpellTemplate info;
    private GameObject m_Obj;
	/// <summary>
	/// Set when removal comes before the asset has loaded, so BundleLoadBack can finish the removal
	/// later.
	/// </summary>
	private bool isRemove = false;
	private string curEffect = string.Empty;

	public SpellUnit (FieldManager wd, SpellTemplate sp,ZoneObject obj,UnitCell launcher,UnitCell target,CommonAI.RTS.Vector2 targetpos,float height):base(wd,obj)
	{
		info = sp;
	}

	public override void gc_Add ()
	{
		if (!string.IsNullOrEmpty(info.FileName))
		{
			FieldMgr.FieldRes.LoadUnit(info.FileName, BundleLoadBack, this.ID);
			// curEffect is set only when a load was requested, so OnPause does nothing for a spell
			// with no file.
			curEffect = info.FileName;
		}
	}

	public override void gc_Remove ()
	{
		if (m_Obj != null)
		{
			// 播放结束特效
			if (!string.IsNullOrEmpty(info.FileNameDestory) && m_Obj != null)
			{
				FieldMgr.PlayEffect(info.FileNameDestory, m_Obj.transform.position);
			}

			BattlePool.Destroy(m_Obj);
			m_Obj = null;
			Clear ();
		}
		else
		{
			isRemove = true;
		}
	}

	public override void gc_update ()
	{
        if (m_Obj != null)
        {
            
            syncState();

            if (IsVisible())
            {
                UpdateDebug();
            }
            
        }
	}

	public  void Hide()
	{
		if(m_Obj!=null){
			m_Obj.SetActive(false);
		}
	}

	public override void syncState ()
	{
        if (m_Obj != null)
        {
            Vector3 pos = FieldMgr.GetU3DPosByUnitCell(this.UnitObj.X, this.UnitObj.Y);
            pos = FieldMgr.AdjustHeight(pos);
            // The zone object's Z is added on top of the ground-adjusted height, so Z acts as a
            // height above the terrain.
            pos.y += this.UnitObj.Z;
            m_Obj.transform.position = pos;
            // Direction is in radians and is offset by 90 degrees, so a direction of 0 gives a yaw
            // of 90 degrees.
            m_Obj.transform.rotation = Quaternion.Euler(0, this.UnitObj.Direction * Mathf.Rad2Deg+90, 0);
        }
	}

	private void UpdateDebug()
	{
		if (FieldMgr.isDebug && info != null)
        {
            if (!FieldMgr.bBody) return;
            GLGizmos.DrawSphere(m_Obj.transform.position, info.BodySize, Color.white);
		}
	}

    public override void BundleLoadBack(UnityEngine.Object o, BundleParameters p)
    {
		if (o != null && o is GameObject)
        {
			this.m_Obj=o as GameObject;
			
			UnitEffectMono unitr = m_Obj.GetComponent<UnitEffectMono>();
			
			if(unitr!=null)
			{
				unitr.DestroyWhenEnding = false;
			}
            this.show = CellShow.DecoCellProperty(this.m_Obj);

            this.syncState();

			if(this.info.FileNameSpawn !=null && this.info.FileNameSpawn.Length>0)
			{
				this.FieldMgr.PlayEffect(this.info.FileNameSpawn, m_Obj);
			}
			
			// m_Obj is now set, so this deferred gc_Remove takes the branch that plays the destroy
			// effect and destroys the object.
			if(this.isRemove)
			{
				this.gc_Remove();
			}

		}
	}


	public override void doEvent (ObjectEvent e)
	{
		if (e is UnitEffectEvent)
		{
			if (this.m_Obj != null)
			{
				UnitEffectEvent uee=e as UnitEffectEvent;
				FieldMgr.PlayEffect(uee.effect, m_Obj);
			}
		}
	}

	public override void OnPause (bool pause)
	{
		if(!string.IsNullOrEmpty(curEffect))
		{
			if(pause)
			{
				FieldMgr.PauseEffect(curEffect, ID);
			}
			else
			{
				FieldMgr.RegainEffect(curEffect, ID);
			}
		}
	}

    public override bool IsSelected(string go)
    {
        // A spell unit never reports itself as selected, whatever name is passed.
        return false;
    }
}
