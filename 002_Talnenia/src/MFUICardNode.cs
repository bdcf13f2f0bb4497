/*
 * Shows a two-sided card that flips with a horizontal squash. SetSide must run first to install
 * the sides and size the card. Open, Close or Flip then scale an inner pivot node to zero width,
 * swap the visible side at that midpoint, and scale back to full width before running the caller's
 * callback. The open flag changes as the flip starts, so IsOpen reports the target side while the
 * animation runs.
 */
using UnityEngine;
using System;
using CommonUI.Action;
using CommonUI.Node;
using CommonUI.Gemo;
using CommonUI.Sound;

public class MFUICardNode : ActionNode
{
	public delegate void FlipCallBack(MFUICardNode sender);
	public FlipCallBack FlipActionCallBack;
	
	/// <summary>
	/// Pivot node that the flip scales; SetSide puts it at the card centre so the card shrinks
	/// toward its middle rather than an edge.
	/// </summary>
	private ActionNode mFlipNode;
	private DisplayNode mFontSide;
	private DisplayNode mBackSide;
	private DisplayNode mContainer;
	private bool mIsOpen;
	
	
	public MFUICardNode()
	{
		mFlipNode = new ActionNode();
		mFlipNode.PopUp = true;
		mFlipNode.Y = mFlipNode.X = 0;
		
		mContainer = new DisplayNode(string.Empty);
		mContainer.PopUp = true;
		mContainer.Y = mContainer.X = 0;
		mFlipNode.AddChild(mContainer);
		mFlipNode.PopUp = true;
		this.AddChild(mFlipNode);
		
		this.Enable = true;
		this.EnableChildren = true;
	}
	
	public override void Dispose ()
	{
		mFlipNode = null;
		mFontSide = null;
		mBackSide = null;
		FlipActionCallBack = null;
		base.Dispose ();
	}
	
	public void SetSide(DisplayNode fontSide, DisplayNode backSide)
	{
		if(fontSide == null || backSide == null)
		{
			throw new Exception("side can not be null.");
		}
		
		fontSide.Y = fontSide.X = 0;
		backSide.Y = backSide.X = 0;
		
		mContainer.Bounds = new Rectangle2D();
		float v1 = fontSide.Bounds.width * fontSide.Bounds.height;
		float v2 = backSide.Bounds.width * backSide.Bounds.height;
		// The side with the larger area sets the card size, e.g. a 100x150 front (15000) beats an
		// 80x120 back (9600) and its bounds become the card's bounds.
		mContainer.Bounds = v1 >= v2 ? fontSide.Bounds : backSide.Bounds;
		this.Bounds = new Rectangle2D(mContainer.Bounds);
		
		mFontSide = fontSide;
		mFontSide.Visible = true;
		mIsOpen = true;
		
		mBackSide = backSide;
		mBackSide.Visible = false;
		
		// The back is added before the front, and visibility alone decides which one shows.
		mContainer.AddChild(mBackSide);
		mContainer.AddChild(mFontSide);
		
		// Shifting the container back by half its size while the pivot sits forward by half
		// centres the container on the pivot's origin, so the card's top-left stays at this node's
		// origin.
		mContainer.X = -mContainer.Bounds.width * 0.5f;
		mContainer.Y = -mContainer.Bounds.height * 0.5f;
		mFlipNode.X = mContainer.Bounds.width * 0.5f;
		mFlipNode.Y = mContainer.Bounds.height * 0.5f;
	}
	
	public bool IsOpen()
	{
		return mIsOpen;
	}
	
	public void Open(FlipCallBack callBack = null)
	{
		if(!mIsOpen)
		{
			SoundManager.GetInstance().PlaySound("s_flop");
			Flip(callBack);
		}
	}
	
	public void Close(FlipCallBack callBack = null)
	{
		if(mIsOpen)
		{
			Flip(callBack);
		}
	}
	
	public DisplayNode GetFontSide()
	{
		return mFontSide;
	}
	
	public DisplayNode GetBackSide()
	{
		return mBackSide;
	}
	
	private void FlipActionFinished(IActionCompment sender)
	{
		if(FlipActionCallBack != null)
		{
			// The callback is cleared before it is invoked so that one which starts another flip
			// keeps the new callback.
			FlipCallBack callBack = FlipActionCallBack;
			FlipActionCallBack = null;
			callBack(this);
		}
	}
	
	public void Flip(FlipCallBack callBack = null)
	{
		mIsOpen = !mIsOpen;
		FlipActionCallBack = callBack;
		
		// Each flip starts from full scale.
		mFlipNode.ScaleX = mFlipNode.ScaleY = 1f;
		mFlipNode.AddAction(CreateFlip1Action());
	}
	
	private IAction CreateFlip1Action()
	{
		ScaleAction action = new ScaleAction();
		action.ScaleX = 0f;
		action.ScaleY = 1f;
		action.Duration = 0.15f;
		action.ActionFinishCallBack = this.CallDoFlip2;
		return action;
	}
	
	private IAction CreateFlip2Action()
	{
		ScaleAction action = new ScaleAction();
		action.ScaleX = 1f;
		action.ScaleY = 1f;
		action.Duration = 0.15f;
		action.ActionFinishCallBack = this.FlipActionFinished;
		return action;
	}

	private void CallDoFlip2(IActionCompment sender)
	{
		SideChange();
		mFlipNode.AddAction(CreateFlip2Action());
	}
	
	private void SideChange()
	{
		mFontSide.Visible = !mFontSide.Visible;
		mBackSide.Visible = !mBackSide.Visible;
	}
}
