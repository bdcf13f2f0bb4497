/*
 * Shows a loading overlay with a timeout. Show(true) adds a full-screen touch-blocking mask on the
 * loading layer and starts a countdown, and the animated view appears at once or after 1.5
 * seconds. Update must be called each frame with the elapsed seconds. It passes the remaining
 * whole seconds to the view and, when the countdown runs out, removes the view, runs the callback
 * and resets through Show(false).
 */
using UnityEngine;
using CommonUI.Display;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;

public class MFUILoading
{
	private const float ANIMATETIME = 1.5f;
	private DisplayNode mMaskNode;
	private float mCoolDown;
	private bool mIsFinish;
	private float mAnimateWaitTime;
	private bool mAnimateShow;
	private MFUILoadingTimesUp TimesUpCallBack;
	private MFUILoadingView mMFUILoadingView;

	public MFUILoading(){
		mCoolDown = -1f;
		mMaskNode = new DisplayNode(string.Empty);
		mMaskNode.Bounds = new Rectangle2D(MFUISystem.UIStage.SCREEN_WIDTH,MFUISystem.UIStage.SCREEN_HEIGHT);
		mMaskNode.TouchStopHere = true;
	}
	
	private bool IsFinsish(){
		return mIsFinish;
	}
	
	public void ShowTip(string tip){
		if(mMFUILoadingView != null){
			mMFUILoadingView.SetTip(tip);
		}
	}
	
	public void Show(bool flag, bool showImmediately = false,float waitTime = 10,MFUILoadingTimesUp callBack = null){

		if(flag){
			mIsFinish = false;
			// waitTime is in the same seconds as Update's delta; with the default 10, the timeout
			// fires after ten seconds of updates.
			mCoolDown = waitTime;
			MFUISystem.UIStage.LayerAddChild(mMaskNode,UILayer.Loading);
			if(showImmediately){
				ShowAnimate(true);
			}else{
				mAnimateWaitTime = ANIMATETIME;//1.5秒之后显示loading动画；
			}
			TimesUpCallBack = callBack;
		}else{
			ShowAnimate(false);
			mIsFinish = true;
			mMaskNode.RemoveFromParent(false);
			mCoolDown = 0f;
			mAnimateWaitTime = 0f;
			mAnimateShow = false;
			TimesUpCallBack = null;
		}
	}
	
	public void Update(float delattime){
		// After Show(false) or a timeout, updates are ignored until the next Show(true).
		if(mIsFinish) return;

		UpdateTime(delattime);
	}
	
	private void UpdateTime(float delattime){//更新时间显示；
		mCoolDown -= delattime;
		if(mMFUILoadingView != null){ 
			// The cast truncates, so 8.7 seconds left shows as 8.
			mMFUILoadingView.UpdateCoolDown((int)mCoolDown);
		}
		if(! mAnimateShow){
			mAnimateWaitTime -= delattime;
			if(mAnimateWaitTime <= 0f){
				ShowAnimate(true);
			}
		}
		if(mCoolDown <= 0f){
			TimesUp();
			Show(false);
		}
	}
	
	private void ShowAnimate(bool flag){
		mAnimateShow = flag;
		if(flag){
			AddLoadingViewToStage();
		}else{
			RemoveLoadingView();
		}
	}
	
	private void AddLoadingViewToStage(){
		if(mMFUILoadingView == null){
			mMFUILoadingView = new MFUILoadingView();
			mMFUILoadingView.SetTip(string.Empty);
		}
		MFUISystem.UIStage.LayerAddChild(mMFUILoadingView,UILayer.Loading);
	}

	private void SetLoadingViewTip(string tip){
		if(mMFUILoadingView != null){
			mMFUILoadingView.SetTip(tip);
		}
	}
	
	private void RemoveLoadingView(){
		if(mMFUILoadingView != null){
			mMFUILoadingView.SetTip(string.Empty);
			mMFUILoadingView.RemoveFromParent(false);
		}
	}
	
	private void TimesUp(){
		RemoveLoadingView();
		if(TimesUpCallBack != null){
			TimesUpCallBack();
			// Cleared after the call so it runs at most once per Show; Show(false) also clears it.
			TimesUpCallBack = null;
		}
	}
	
	public void Dispose(){
		if(mMaskNode != null)
		{
			mMaskNode.RemoveFromParent(false);
			mMaskNode.Dispose();
			mMaskNode = null;
		}
		if(mMFUILoadingView != null)
		{
			mMFUILoadingView.RemoveFromParent(false);
			mMFUILoadingView.Dispose();
			mMFUILoadingView = null;
		}
		TimesUpCallBack = null;
	}
}
