/*
 * Builds the row of star-reward slots along a progress gauge and animates claiming one.
 * MFUIFBAwardList clones a slot template for each entry of the FB system's award-list response. It
 * hands each clone to an MFUIFBAwardElement and places it along the gauge by star level. Each
 * element shows a widget for its state. Claiming flies a copy of the button along a Bezier path to
 * the effect image, plays the effect animation, then passes the item to the FB system.
 * MFUIValueAction is a per-frame animator that runs a value through whole 0–1 laps and then up to
 * a target, reporting each step to callbacks.
 */
using System.Collections.Generic;
using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.Sound;
using CommonUI.UI;
using UnityEngine;

/// <summary>
/// Use: set Duration, StartValue, TargetValue and CirleNum, call Init, then call onUpdate each
/// frame; the handlers receive the current value and a lap index.
/// </summary>
public class MFUIValueAction
{
	private float mStartTime;
	private float mStartValue = 0f;
	private float mTargetValue = 0f;
	private float mTotalTime = 0f;
	private float mCurrentValue = 0f;
	private bool mNotUpdate = true;
	private float mSpaceValue = 0f;
	private int mCirleNum = 0;
	private int mTotalCirleNum = 0;
	public MFUIValueActionUpdateHandler m_MFUIValueActionUpdateHandler = null;
	public MFUIValueActionUpdateHandler m_MFUIValueActionFinishHandler = null;

	public float Duration
	{
		set{ mTotalTime = value;}
		get{ return mTotalTime;}
	}

	public float StartValue
	{
		set{mStartValue = value;}
		get{return mStartValue;}
	}
	
	public float TargetValue
	{
		set{mTargetValue = value;}
		get{return mTargetValue;}
	}

	public float SpaceValue
	{	
		get{return mSpaceValue;}
	}

	/// <summary>
	/// 总共跑动轮数, 若为0，则只在Percent值内
	/// </summary>
	/// <value>The cirle number.</value>
	public int CirleNum
	{
		set{mCirleNum = value;}
		get{return mCirleNum;}
	}

	public MFUIValueAction()
	{
	}

	public void Init()
	{
		// A zero Duration leaves the action idle, so the next onUpdate goes straight to the finish
		// branch.
		if (mTotalTime == 0.0f)
		{
			return;
		}

		mTotalCirleNum = mCirleNum;

		// Step per second; onUpdate scales it by its deltaTime. Example: 1 lap, 0 to 0.5 over 2 s
		// gives (1 + 0.5) / 2 = 0.75 per second, 0.025 per call at 30 fps.
		mSpaceValue = (1 * mCirleNum + mTargetValue - mStartValue) / mTotalTime;

		mCurrentValue = mStartValue;

		showAwardAnim = true;
	}

	private bool showAwardAnim = false;
	private int mCacheCirleNum = 0;
	/// <summary>
	/// Each call checks for a lap wrap or the stop condition before advancing by step × deltaTime
	/// and reporting. With 1 lap from 0 to 0.5, the value climbs past 1, wraps to 0, climbs to 0.5
	/// and stops; the next call fires the finish handler with lap index 1 − 0 − 1 = 0.
	/// </summary>
	public void onUpdate(float deltaTime)
	{
		if (!showAwardAnim) 
		{
			// The finish handler fires once and is cleared; the update handler is dropped too, so
			// a new run needs both handlers set again.
			if (m_MFUIValueActionFinishHandler != null)
			{
				m_MFUIValueActionFinishHandler(mCurrentValue, mTotalCirleNum - mCirleNum - 1);
				m_MFUIValueActionFinishHandler = null;
			}
			mCacheCirleNum = 0;
			m_MFUIValueActionUpdateHandler = null;
			return;
		}
		if (mCirleNum > 0) 
		{
			if (mCurrentValue >= 1.0f) 
			{
				// Zero-based index of the wrap just taken: with 2 laps the first wrap stores 0 and
				// the second stores 1.
				mCacheCirleNum = mTotalCirleNum - mCirleNum;
				mCurrentValue = 0.0f;
				mCirleNum -= 1;
			}
		} 
		else
		{
			if (mCurrentValue >= mTargetValue)
			{
				// Stopping returns before the update handler, so the last reported value may sit
				// slightly over the target.
				showAwardAnim = false;
				return;
			}
		}
		mCurrentValue += mSpaceValue * deltaTime;

		if (m_MFUIValueActionUpdateHandler != null)
		{
			m_MFUIValueActionUpdateHandler(mCurrentValue, mCacheCirleNum);
		}
	}

	public void UnInit()
	{
		// Clears the range, timing, value, step and update handler; the run flag, lap counters and
		// finish handler are not touched here.
		mStartTime = 0.0f;
		mStartValue = 0f;
		mTargetValue = 0f;
		mTotalTime = 0f;
		mCurrentValue = 0f;
		mSpaceValue = 0;
		mCacheCirleNum = 0;
		m_MFUIValueActionUpdateHandler = null;
	}
}


/// <summary>
/// Drives one reward slot: chooses a state widget from the award item's state and runs the claim
/// chain click, FlyMove, HandleMoveKeyToChest, PlayAnimationCallBack.
/// </summary>
public class MFUIFBAwardElement
{
	private const float FLY_TIME = 0.5f;		//0.5S飞过去
	private const int FLY_SPACE = -50;

	private UEImageBox ImgEffect = null;
	private UECanvas CanAwardItem = null;
	private UELabel LblNeedStarNumber = null;
	private UEImageBox ImgChest = null;
	private UECanvas ImgDontAward = null;
	private UECanvas ImgHadAward = null;
	private UECanvas BtnCanAward = null;
	private UERoot mRoot = null;

	private short m_id;
	private byte m_state = 0xff;
	private byte m_preState = 0xff;
	private AwardItem m_AwardItem;
	private MFUILiBaoTipsPanel mMFUILiBaoTipsPanel;

	public short ID
	{
		get{return m_id;}
	}

	public void Init(UECanvas can, UEImageBox imgChest, UEImageBox imgEffect, UERoot root, short Id, AwardItem item)
	{
		// A pending award state from the FB system becomes this slot's previous state only when
		// the recorded item has the same star level; that is how the slot sees a change since it
		// was last shown.
		if (GameSystem.GetInstance().GetFBSystem().CurrentAwardState != 0xff
		    && GameSystem.GetInstance().GetFBSystem().CurrentAwardRevieceItem.starLevel == item.starLevel)
		{
			m_preState = GameSystem.GetInstance().GetFBSystem().CurrentAwardState;
		}
		
		CanAwardItem = can;
		ImgChest = imgChest;
		mRoot = root;
		BtnCanAward = can.GetUI("award_kelingqu") as UECanvas;
		ImgDontAward = can.GetUI("award_weilingqu") as UECanvas;
		ImgHadAward = can.GetUI("award_yilingqu") as UECanvas;
		ImgEffect = imgEffect;
		LblNeedStarNumber = can.GetUI("needstarnumber") as UELabel;
		LblNeedStarNumber.Text = item.starLevel.ToString();
		
		ImgEffect.Visible = false;
		
		m_state = item.state;	
		ImgDontAward.Visible = false;
		BtnCanAward.Visible = false;
		ImgHadAward.Visible = false;
        // A change is animated only when a previous state is known; otherwise the else branch
        // shows the state directly.
        if (m_state != m_preState && m_preState != 0xff )
        {
            byte m_oldSate = m_preState;
            switch (m_oldSate)
            { 
                // Leaving state 1 clears the FB system's pending state, so the change is not
                // replayed on a later Init.
                case 1:
                    Debuger.Log("[MFUIFBAwardElement][Init]start");
                    GameSystem.GetInstance().GetFBSystem().CurrentAwardState = 0xff;
                    Debuger.Log("[MFUIFBAwardElement][Init]end");
                    break;
            }
            switch (m_state)
            {
                case 2:
                    ImgDontAward.Visible = true;
                    ImgDontAward.OnTouchClick = OnClick_BtnDontAward;
                    break;
                case 1:
                    //领取动画
                    BtnCanAward.Visible = true;
                    // The clone is placed at the button's position under the root. The fly path is
                    // attached to the clone, and the button gets no click handler in this
                    // branch.
                    UECanvas canMove = BtnCanAward.Clone() as UECanvas;
                    BtnCanAward.Visible = false;
                    Point2D point = mRoot.GlobalToLocal(BtnCanAward.GetGlobalPoint());
                    canMove.X = point.x;
                    canMove.Y = point.y;
                    mRoot.AddChild(canMove);
                    canMove.AddAction(FlyMove());
                    break;
                case 0:
                default:
                    ImgHadAward.Visible = true;
                    ImgDontAward.OnTouchClick = OnClick_BtnDontAward;
                    break;
            }
        }
        else
        { 
            switch (m_state)
            {
                case 2:
                    ImgDontAward.Visible = true;
                    ImgDontAward.OnTouchClick = OnClick_BtnDontAward;
                    break;
                case 1:
                    BtnCanAward.Visible = true;
                    BtnCanAward.OnTouchClick = OnClick_BtnAwardIcon;
                    break;
                case 0:
                default:
                    ImgHadAward.Visible = true;
                    ImgDontAward.OnTouchClick = OnClick_BtnDontAward;
                    break;
            }
        }
		
		m_id = Id;
		m_AwardItem = item;
		m_preState = m_state;
	}


	private void OnClick_BtnDontAward(DisplayNode sender)
	{
        // Slots without item data ignore the tap; otherwise the data is stored on the FB system
        // before the tips panel opens.
        if (m_AwardItem.itemData == null)
        {
            return;
        }
		GameSystem.GetInstance().GetFBSystem().CurrentGoodItemBase = m_AwardItem.itemData;
		OpenMFUILiBaoTipsPanel();
	}

	private void OpenMFUILiBaoTipsPanel()
	{
		// Hides any panel this element opened before, so it keeps at most one.
		DelMFUILiBaoTipsPanel();
		
		mMFUILiBaoTipsPanel = new MFUILiBaoTipsPanel();
		mRoot.AddChild(mMFUILiBaoTipsPanel);
		string text=string.Format(TextConstant.GetValue(TextConstantName.LIBAOTIPSFB),m_AwardItem.starLevel);
		mMFUILiBaoTipsPanel.InitUI(text);
	}
	
	private void DelMFUILiBaoTipsPanel()
	{
		if (mMFUILiBaoTipsPanel != null)
		{
			mMFUILiBaoTipsPanel.Hide();
			mMFUILiBaoTipsPanel = null;
		}
	}


	private void OnClick_BtnAwardIcon(DisplayNode sender)
	{
		SoundManager.GetInstance().PlaySound("signButton");
		
		// A root-level copy does the flying. It is made visible explicitly because the sender was
		// hidden just before cloning, and its position is converted to root-local coordinates for
		// its new parent.
		UECanvas can = sender as UECanvas;
		can.Visible = false;
		
		UECanvas clone = can.Clone() as UECanvas;
		Point2D point = mRoot.GlobalToLocal(can.GetGlobalPoint());
		
		clone.Visible = true;
		clone.X = point.x;
		clone.Y = point.y;
		mRoot.AddChild(clone);
		clone.AddAction(FlyMove());
	}
	
	public void UnInit()
	{
		BtnCanAward.OnTouchClick = null;
		ImgDontAward.OnTouchClick = null;
		CanAwardItem.OnTouchClick = null;
		CanAwardItem.RemoveFromParent(true);
	}

	/// <summary>
	/// Runs when the effect animation ends: the slot switches to ImgHadAward and the item is passed
	/// to the FB system.
	/// </summary>
	public void PlayAnimationCallBack(UIImageBox sender)
	{
		Debuger.Log("[MFUIFBAwardElement][PlayAnimationCallBack]start");
		BtnCanAward.Visible = false;
		ImgEffect.Visible = false;
		ImgHadAward.Visible = true;					
		GameSystem.GetInstance().GetFBSystem().HandleOpenAwardInfo(m_AwardItem);
		Debuger.Log("[MFUIFBAwardElement][PlayAnimationCallBack]end");
	}


	/// <summary>
	/// Path in root-local coordinates from the button, through a point 70 units above it, to the
	/// effect image, at constant speed over 0.5 s. The flying copy starts at the button's position,
	/// so the path begins where it stands.
	/// </summary>
	private BezierMove FlyMove()
	{
		BezierMove pathMove = new BezierMove();
		Vector2[] Local_dian = new Vector2[3];
		Point2D p1 = mRoot.GlobalToLocal(BtnCanAward.GetGlobalPoint());
		Point2D p2 = mRoot.GlobalToLocal(ImgEffect.GetGlobalPoint());
		Local_dian[0] = new Vector2(p1.x, p1.y);
		Local_dian[1] = new Vector2(p1.x-40, p1.y-50);
		Local_dian[1] = new Vector2(p1.x, p1.y-70);
		Local_dian[2] = new Vector2(p2.x, p2.y);
		for (int i = 0; i < Local_dian.Length; i++)
		{
			pathMove.AddPathPoint(Local_dian[i]);
		}
		pathMove.ActionFinishCallBack = HandleMoveKeyToChest;
		pathMove.Duration = FLY_TIME;
		pathMove.TransitionsType = iTween.EaseType.linear;
		return pathMove;
	}
	
	private void HandleMoveKeyToChest(IActionCompment sender)
	{
		// The sender is the flying copy; it is removed before the effect plays.
		UECanvas can = sender as UECanvas;
		can.RemoveFromParent(true);
		ImgEffect.Visible = true;
		ImgEffect.PlayAnimate(1, 1, PlayAnimationCallBack);
		SoundManager.GetInstance().PlaySound("s_openbox");
	}
}

/// <summary>
/// Init stores the templates, InitResult builds slots from the current award-list response, and
/// UnInit removes them; each InitResult call appends, and only UnInit empties the list.
/// </summary>
public class MFUIFBAwardList
{
	private const float PAGESIZE = 40f; 

	private UECanvas m_CanFBAwardItemTemplate;
	private UEGauge m_GagScheduleTemplate;
    private UEImageBox m_ImgChestTemplate;
    private UEImageBox m_ImgEffectBx;

	private List<MFUIFBAwardElement> m_MFUIFBAwardElementList = new List<MFUIFBAwardElement>(); 
	private UERoot mRoot;
	private List<DisplayNode> m_AwardButtonList = new List<DisplayNode>();
	private int m_Active;
	private float m_Width;

	public void Init(UECanvas canAwardTemplate, UEGauge gagScheduleTemplate,UEImageBox imgChest,UEImageBox imgEffectbx, UERoot root)
	{
		m_CanFBAwardItemTemplate = canAwardTemplate;
		m_CanFBAwardItemTemplate.Visible = false;
		m_GagScheduleTemplate = gagScheduleTemplate;
		m_Width = gagScheduleTemplate.Width;
		m_ImgChestTemplate = imgChest;
        m_ImgEffectBx = imgEffectbx;
		mRoot = root;
	}

	public void InitResult()
	{
		if (m_CanFBAwardItemTemplate == null)
		{
			return;
		}
		m_CanFBAwardItemTemplate.Visible = true;
		
		FBAwardListResponse msg = GameSystem.GetInstance().GetFBSystem().m_FBAwardListResponse;
		short i = 0;
		float x = m_GagScheduleTemplate.X;
		float y = m_GagScheduleTemplate.Y;
		foreach (AwardItem item in msg.awardlist)
		{
			UECanvas can = m_CanFBAwardItemTemplate.Clone() as UECanvas;
			m_CanFBAwardItemTemplate.Parent.AddChild(can);
					
			MFUIFBAwardElement faElement = new MFUIFBAwardElement();
			faElement.Init(can, m_ImgChestTemplate, m_ImgEffectBx, mRoot, i, item);
			
			can.Name = "awardclone" + i;	
			m_MFUIFBAwardElementList.Add(faElement);
			// Centers the slot at the gauge point for its share of the total stars. Example: X
			// 100, width 400, starLevel 15, totalStar 30 and slot width 60 give 100 + 400 × 15 /
			// 30 − 30 = 270.
			can.X= x + m_Width * item.starLevel / msg.totalStar - can.Width / 2;
			i++;
		}
		m_CanFBAwardItemTemplate.Visible = false;
	}
	
	public void UnInit()
	{
		if (m_CanFBAwardItemTemplate == null)
		{
			return;
		}
		m_CanFBAwardItemTemplate.Visible = false;
		foreach (MFUIFBAwardElement element in m_MFUIFBAwardElementList)
		{
			element.UnInit();
		}
		m_MFUIFBAwardElementList.Clear();
	}
}
