/*
 * Base for the field object wrappers. It keeps the field manager, the zone object and the object
 * ID taken at construction, and declares the lifecycle, event, loading and selection hooks that
 * subclasses implement.
 */
using CommonAI.ZoneClient;
using CommonAI.Zone;
using UnityEngine;

public abstract class CellBase
{
	private FieldManager world;
	private ZoneObject obj;
	private int id;
	
	/// <summary>
	/// Skin property used for visibility. When none was attached, IsVisible reports true.
	/// </summary>
	protected CellSkinProperty show;

	public abstract void doEvent(ObjectEvent e);

	public abstract void gc_update();

	public abstract void gc_Add();

	public abstract void gc_Remove();

	public abstract void syncState();

	public abstract void OnPause (bool pause);

	public abstract void BundleLoadBack (Object o, BundleParameters p);
	
	public abstract bool IsSelected (string go);

	public CellBase(FieldManager wd, ZoneObject obj)
	{
		this.world = wd;
		this.obj   = obj;

		id         = obj.ObjectID;
	}
	
	public int ID
	{
		get {
			return id;
		}
	}
	
	public FieldManager FieldMgr
	{
		get 
		{
			return world;
		}
	}
	
	public ZoneObject UnitObj
	{
		get 
		{
			return obj;
		}
	}
	
	public bool IsVisible()
	{
		if(show != null)
		{
			return show.IsVisible;
		}
		
		return true;
	}
	
	public void Clear()
	{
		// Only the manager and the zone object are dropped; ID keeps its value.
		world = null;
		obj   = null;
	}
}
