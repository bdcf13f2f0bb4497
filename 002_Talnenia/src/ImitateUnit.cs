/*
 * Drives a scripted story unit. UnitLoad spawns a root from a unit template and loads its model.
 * Each Update then advances any running skill and timed move, and tracks the current animation.
 * Finished actions, skills, moves and the initial load are reported through the ActionFinished
 * callback with a FinishType and the unit's ID. An action requested before the model arrives is
 * held and played once it loads. Skill key frames play effects on the root and ask the story
 * manager to add spells.
 */
using System.Collections.Generic;
using CommonAI.Zone;
using UnityEngine;
using HerosCommon;

public class ImitateUnit
{
	private readonly FieldManager mFieldMgr;
	private readonly BattleStoryUnit mUnitMgr;
	
	private int ID;
	private UnitInfo mInfo;
	private GameObject mRoot;
	private GameObject mCharactor;
	
	private AnimationFrameMono mAnimation;
	
	/// <summary>
	/// Counts down Update calls after the model loads. When it reaches 0, the unit reports NPCAdd,
	/// which happens on the second update after loading.
	/// </summary>
	private int WaitTime = 0;
	private string mAction = string.Empty;
	/// <summary>
	/// Only the latest action requested before loading is kept, along with its wrap mode.
	/// </summary>
	private string mWaitAction = string.Empty;
	private WrapMode mWaitMode = WrapMode.Once;
	
	//Action
    private List<UnitActionData> m_ActionQueue = null;
    private UnitActionData m_SkillAction = null;
	/// <summary>
	/// Skill clock in milliseconds for the current queue entry. The previous frame's value is kept
	/// so each key frame fires once, in the window between the two.
	/// </summary>
	private float m_ActionTime = 0.0f;
	private float m_LastActionTime = 0.0f;
    private int m_ActionTimeCount = 0;
    private int m_ActionIndex = 0;	
	
	//Move
	private Vector3 Target;
	/// <summary>
	/// Full start-to-target offset, fixed when the move begins.
	/// </summary>
	private Vector3 Distance;
	private float MoveStart = 0;
	private float MoveTime = 0;
	
	//CallBack
	event BattleStory.ActionFinished mFinishedAction;

	public ImitateUnit(FieldManager fmgr, 
	                   BattleStoryUnit smgr,
	                   int id, 
	                   BattleStory.ActionFinished bsaf)
	{
		mFieldMgr = fmgr;
		mUnitMgr = smgr;
		ID = id;
		mFinishedAction = bsaf;
		mWaitAction = string.Empty;
	}

	public void Update()
	{
		UpDateSkill();
		UpdateMove();
		if(mFinishedAction != null)
		{
			UpdateCallBack();
		}

		if(WaitTime > 0)
		{
			WaitTime--;
			if(WaitTime <= 0 && mFinishedAction != null)
			{
				mFinishedAction(BattleStory.FinishType.NPCAdd, ID);
			}
		}
	}

	public void UnitLoad (int unitId, float x, float y, float d)
	{
		mInfo = BattleTemplate.Templates.Templates.getUnit(unitId);
		if(mInfo != null)
		{
			mRoot = new GameObject("ImitateUnit");
			mRoot.name = mInfo.Name;			
		
			mRoot.transform.position = mFieldMgr.GetU3DPosByUnitCell(x, y);
			mRoot.transform.position = mFieldMgr.AdjustHeight(mRoot.transform);
			mRoot.transform.rotation = Quaternion.Euler(0, d * Mathf.Rad2Deg + 90, 0);

			mFieldMgr.FieldRes.LoadUnit(mInfo.FileName, new BattleRes.LoadDone(BundleLoadBack), ID);
		}
	}
	
	public void BundleLoadBack(Object o, BundleParameters p)
	{
		if(mRoot != null && o != null && o is GameObject)
		{
			mCharactor = o as GameObject;
			mCharactor.transform.parent = mRoot.transform;
			mCharactor.transform.position = mRoot.transform.position;
			mCharactor.transform.rotation = Quaternion.identity;
			mCharactor.transform.localEulerAngles = Vector3.zero;
			mCharactor.transform.localScale = new Vector3(mInfo.BodyScale, mInfo.BodyScale, mInfo.BodyScale);
			
			// mAnimation being set marks the model as ready; DoAction queues requests until then.
			mAnimation = mRoot.AddComponent<AnimationFrameMono>();
			
			// Keeps the animation running while the model is off screen.
			mCharactor.animation.cullingType = AnimationCullingType.AlwaysAnimate;
			if(mCharactor.GetComponent<BoxCollider> () == null) 
			{	
				
				// A collider is added to the root only when the model's own object has none. It is
				// sized from the template, with its centre raised by half the height so its base
				// sits at the root.
				var collider = mRoot.AddComponent<BoxCollider> ();		
			    collider.size = new Vector3 (mInfo.BodySize, mInfo.BodyHeight, mInfo.BodySize);
			    collider.center = new Vector3 (0, mInfo.BodyHeight / 2, 0);
			}			
			
			WaitTime = 2;
			if(!string.IsNullOrEmpty(mWaitAction))
			{
				DoAction(mWaitAction, mWaitMode);
			}
		}
	}
	
	public void UnitUnload ()
	{
		if(mCharactor != null)
		{
			BattlePool.Destroy (mCharactor);
			mCharactor = null;
		}
		
		if(mRoot != null)
		{
			BattlePool.Destroy(mRoot);
			mRoot = null;
		}
	}

	public void DoAction (string name, 
	                      WrapMode mode = WrapMode.Once)
	{
		if(mAnimation != null)
		{
			mAnimation.InitAnimation(mCharactor.animation, name, mode);
			mAnimation.Play();
			mAction = name;
			mWaitAction = string.Empty;
		}
		else
		{
			// Not loaded yet, so the action is stored for BundleLoadBack to play.
			mWaitAction = name;
			mWaitMode = mode;
		}
	}

	private void DoIdle()
	{
		DoAction("f_idle", WrapMode.Loop);
	}
	
	private void DoMove()
	{
		DoAction("f_run", WrapMode.Loop);
	}

	public void DoSkill (int id)
	{
		SkillTemplate st = BattleTemplate.Templates.Templates.getSkill(id);
		if(st != null)
		{
			m_ActionQueue = st.ActionQueue;
			m_ActionIndex = 0;
			if(m_ActionQueue.Count > 0)
			{
				m_ActionTime = 0;
				m_LastActionTime = 0;
				m_SkillAction = m_ActionQueue[m_ActionIndex];
				m_ActionTimeCount = m_SkillAction.TotalTimeMS;
				DoSkillKey();
				DoAction(m_SkillAction.ActionName, m_SkillAction.IsCycAction?WrapMode.Loop:WrapMode.Once);
			}
		}
	}
	
	private void DoSkillKey()
	{
		if(m_SkillAction != null)
		{
			foreach(UnitActionData.KeyFrame kf in m_SkillAction.KeyFrames)
			{	
				// A key frame fires when its time lies in the window from previous (exclusive) to
				// current (inclusive), or when it is at 0 and the clock has just been reset. For
				// example, with previous 16 and current 33, a frame at 30 fires, and a frame at 0
				// does not fire again later.
				if((kf.FrameMS == 0 && m_ActionTime == 0) || (kf.FrameMS > m_LastActionTime && kf.FrameMS <= m_ActionTime))
				{
					if(kf.Effect != null)
					{
						mFieldMgr.PlayEffect(kf.Effect, mRoot);
					}
					
					if(kf.Spell != null)
					{
						mUnitMgr.AddSpell(kf.Spell, mRoot.transform);
					}
				}
			}
		}
	}

	public void UpDateSkill()
	{
		if(m_ActionQueue != null)
		{
			m_LastActionTime = m_ActionTime;
			m_ActionTime += Time.deltaTime*1000;
			if(m_ActionTime > m_ActionTimeCount)
			{
				// Keys up to the overshoot time of the finished entry fire before the clock resets
				// for the next entry.
				DoSkillKey();
				m_ActionTime = 0;
				m_ActionTimeCount = 0;
				if(++m_ActionIndex < m_ActionQueue.Count)
				{
					m_ActionTime = 0;
					m_SkillAction = m_ActionQueue[m_ActionIndex];
					m_ActionTimeCount = m_SkillAction.TotalTimeMS;
					// With the clock at 0, this fires the new entry's frame-0 keys.
					DoSkillKey();
					DoAction(m_SkillAction.ActionName, m_SkillAction.IsCycAction?WrapMode.Loop:WrapMode.Once);
				}
				else
				{
					// Clearing the queue stops UpDateSkill until the next DoSkill; the unit
					// returns to idle and reports NPCSkill.
					m_ActionQueue = null;
					DoIdle();
					if(mFinishedAction != null)
					{
						mFinishedAction(BattleStory.FinishType.NPCSkill, ID);
					}
				}
			}
			else
			{
				DoSkillKey();	
			}
		}
	}
	
	public void DoMove (float x, 
	                    float y,
	                    float t)
	{
		Target = mFieldMgr.GetU3DPosByUnitCell(x, y);
		Target = mFieldMgr.AdjustHeight(Target);
		
		MoveStart = Time.time;
		MoveTime = t;
		
		Distance = Target-mRoot.transform.position;
	
		DoMove();
	}
	
	private void UpdateMove()
	{
		if(MoveTime > 0)
		{
			var now = Time.time;
			if(now - MoveStart < MoveTime)
			{
				// Linear interpolation by remaining time. With MoveTime 2 and 0.5 s elapsed, 1.5 s
				// remain, so the position is Target minus 0.75 of Distance, a quarter of the way
				// from the start.
				mRoot.transform.position = Target - (MoveTime+MoveStart-now)/MoveTime*Distance;
				mRoot.transform.position = mFieldMgr.AdjustHeight(mRoot.transform);
				mRoot.transform.LookAt(Target);
			}
			else
			{
				// Snaps to the target, idles and reports NPCMove. A move started with t of 0 or
				// less never reaches this path.
				mRoot.transform.position = Target;
				mRoot.transform.position = mFieldMgr.AdjustHeight(mRoot.transform);
				MoveTime = 0;
				DoIdle ();
				if(mFinishedAction != null)
				{
					mFinishedAction(BattleStory.FinishType.NPCMove, ID);
				}
			}
		}		
	}
	
	private void UpdateCallBack()
	{
		if(!string.IsNullOrEmpty (mAction))
		{
			if(mCharactor.animation != null)
			{
				// NPCAction is reported once, when the last played animation stops; clearing
				// mAction prevents repeats.
				if(!mCharactor.animation.IsPlaying(mAction))
				{
					mFinishedAction(BattleStory.FinishType.NPCAction, ID);
					mAction = string.Empty;
				}
			}
		}
	}
	
	public GameObject Root
	{ 
		get
		{
			return mRoot;
		}
	}
}
