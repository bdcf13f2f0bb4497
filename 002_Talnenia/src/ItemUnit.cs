/*
 * Represents a dropped item on the field. Construction reads its template and its server id and
 * money. gc_Add requests the model, and BundleLoadBack places it at the zone position and finds
 * its pick component on the object or a child. Each gc_update re-places the model. UpdatePick
 * shows the pick prompt within BodySize of a position. IsSelected matches a picked name and raises
 * DoPick with the first use buff, and DoFly sends an effect carrying Gold toward a unit's chest.
 */
using UnityEngine;
using CommonAI.ZoneClient;
using HerosCommon.Plugins;
using CommonAI.Zone;

public class ItemUnit : CellBase
{
	public ItemTemplate Info;
	
	private GameObject itemObject;
    private ItemPick mPick;
    private float Distance = 0;
    private Vector3 mPos = Vector3.zero;
	/// <summary>
	/// Amount passed to the fly effect; it is set by InitGold and is 0 otherwise.
	/// </summary>
	private int Gold = 0;
	

    public int ServerId = 0;
    public int ServerNum = 0;
	
	public ItemUnit(FieldManager wd, ZoneObject item) : base(wd, item)
    {
        Info = (item as ZoneItem).Info;
        HerosItemProperties iits = Info.Properties as HerosItemProperties;
        ServerId = iits.ServerTemplateID;
        ServerNum = iits.ServerMoney;
        iits = null; 
    }
	
	public void InitGold(int g)
	{
		Gold = g;
	}
	
	public override void gc_Add ()
	{
		if (!string.IsNullOrEmpty (Info.FileName))
		{
			FieldMgr.FieldRes.LoadUnit(Info.FileName, BundleLoadBack, ID);
		}
	}
	
	public override void BundleLoadBack (Object o, BundleParameters p)
	{
		
		if (o != null&&o is GameObject)
		{
			itemObject = o as GameObject;
			itemObject.transform.localScale = Vector3.one;
			itemObject.transform.localEulerAngles = Vector3.zero;		
			
			mPos = FieldMgr.GetU3DPosByUnitCell(UnitObj.X, UnitObj.Y);
			mPos = FieldMgr.AdjustHeight(mPos);
			itemObject.transform.position = mPos;
			
			mPick = itemObject.GetComponent<ItemPick>();
			
			if(mPick == null)
			{
				mPick = itemObject.GetComponentInChildren<ItemPick>();
			}
		}
	}
	
	public override void gc_Remove ()
	{
        // Handlers are dropped first, so no DoPick is raised for this item after removal.
        DoPick = null;
		BattlePool.Destroy (itemObject);
		Clear();
	}
	
	public override void gc_update ()
	{
		syncState();
	}
	
	public override void syncState ()
	{
		if(itemObject != null)
		{
			mPos = FieldMgr.GetU3DPosByUnitCell(UnitObj.X, UnitObj.Y);
			mPos = FieldMgr.AdjustHeight(mPos);
			itemObject.transform.position = mPos;
		}
	}
	
	public override void doEvent (ObjectEvent e)
	{
	}
	
	public override void OnPause (bool pause)
	{
	}
	
	public delegate void PickItem(int buff);
	public event PickItem DoPick;
	
	public void DoFly(UnitCell uc)
	{
		if(itemObject != null && Info != null && Info.Properties != null)
		{
			string flyEff = (Info.Properties as HerosItemProperties).PickEffect;
			LaunchEffect pickEffect = (Info.Properties as HerosItemProperties).PickUpEffect;
			// The fly effect needs both a chest target on the unit and a named effect; otherwise
			// nothing is spawned.
			if(uc.GetChest() != null && !string.IsNullOrEmpty(flyEff))
			{
				GameObject go = new GameObject("ItemEffect");
				ItemEffect ie = go.AddComponent<ItemEffect>();
				go.transform.position = itemObject.transform.position;
				ie.AddTarget(FieldMgr, uc.GetChest(), flyEff, pickEffect, Gold);
			}
		}
	}
	
	public override bool IsSelected (string go)
	{
		if(mPick != null && mPick.PickName == go)
		{
            if(Info.UseBuffs.Count > 0)
            {
                int buff = Info.UseBuffs[0].BuffID;
                if (DoPick != null)
                {
                    DoPick(buff);
                }
            }
			// A name match counts as selected even when the item has no use buffs and DoPick is
			// not raised.
			return true;
		}
		return false;
	}

    public void UpdatePick(Vector3 pos)
    {
        if (Info != null && Info.Pickable && mPick != null)
        {
                // Measured to mPos, the position from the last sync. For example, with BodySize 2,
                // a distance of 1.5 shows the prompt and a distance of 2 hides it.
                Distance = Vector3.Distance(pos, mPos);
                if (Distance < Info.BodySize)
                {
                    mPick.UpdateActive(true);
                }
                else
                {
                    mPick.UpdateActive(false);
                }
        }
    }
}
