/*
 * Plays a scripted spell's visual on its own. The constructor places a root at the caster,
 * requests the asset and starts a lifetime clock. Each Update then moves the root according to the
 * template's motion type and returns true once the lifetime has elapsed. UnitUnload releases the
 * model and the root.
 */
using CommonAI.Zone;
using UnityEngine;

public class ImitateSpell
{
	private readonly FieldManager mFieldMgr;
	private readonly BattleStoryUnit mUnitMgr;
	
	private GameObject mRoot;
	private GameObject mCharactor;
	private SpellTemplate ST;
	private Transform Parent;
	private Vector3 Direction;
	
	
	private float TimeCount = 0;
	private float StartTime = 0;

	public ImitateSpell (FieldManager fm, 
		                 BattleStoryUnit story, 
		                 LaunchSpell spell,
		                 SpellTemplate st,
		                 Transform root,
		                 Vector3 d)
	{
		mFieldMgr = fm;
		mUnitMgr = story;
		Direction = d;
		
		ST = st;
		Parent = root;
		mRoot = new GameObject("ImitateSpellt");
		mRoot.transform.position = root.position;
		mRoot.transform.rotation = root.rotation;

		mFieldMgr.FieldRes.LoadGameObject(st.FileName, new BattleRes.LoadDone(BundleLoadBack));
		
		// LifeTimeMS 1500 gives 1.5 seconds, measured from Time.time at construction.
		TimeCount = st.LifeTimeMS/1000.0f;
		StartTime = Time.time;

	}
	
	public bool Update()
	{
		SysPos();
		return SysTime();
	}
	
	public void BundleLoadBack(Object o, BundleParameters p)
	{
		// A load that arrives after UnitUnload finds mRoot null and is not attached.
		if(mRoot != null && o != null && o is GameObject)
		{
			mCharactor = o as GameObject;
			mCharactor.transform.parent = mRoot.transform;
			mCharactor.transform.position = mRoot.transform.position;
			mCharactor.transform.rotation = Quaternion.identity;
			mCharactor.transform.localEulerAngles = Vector3.zero;
		}
	}
	
	
	public void UnitUnload ()
	{
		BattlePool.Destroy(mCharactor);		
		mCharactor = null;
		
		BattlePool.Destroy(mRoot);	
		mRoot = null;
	}

	private bool SysTime ()
	{
		if(Time.time - StartTime >= TimeCount)
		{
			return true;
		}
		
		return false;
	}

	private void SysPos()
	{
		switch(ST.MType)
		{
			case SpellTemplate.MotionType.FollowCaster:
				// Reparenting to the caster's transform makes the effect follow the caster.
				mRoot.transform.parent = Parent;
				break;
			case SpellTemplate.MotionType.LaunchToward:
				mRoot.transform.LookAt(mRoot.transform.position + Direction);
				// Each frame's step is Direction times speed per second times frame time, so the
				// actual speed also scales with Direction's length.
				mRoot.transform.position = mRoot.transform.position + Direction * Time.deltaTime*ST.MSpeedSEC;
				break;
		}
	}
}
