/*
 * Plays named clips on the required Animation component and runs a caller's callback when a clip
 * ends. PlayAnim adds an AnimationEvent naming AnimCB at the clip's end, and AnimCB runs the
 * stored callback. ResetAnim poses a clip at time zero, and StopAnim disables the component until
 * PlayAnim enables it again.
 */
using UnityEngine;
[RequireComponent(typeof(Animation))]
public class AnimItem : MonoBehaviour
{
	/// <summary>
	/// Only one pending callback is held, so a later PlayAnim replaces an earlier callback that has
	/// not fired yet.
	/// </summary>
	AnimCallBack mAnimCallBack = null;

	#region public fn
	public void PlayAnim(string name,AnimCallBack funcName = null)
	{
        this.animation.enabled = true;
		PlayAnim(name,funcName,0);
	}
	public void PlayAnim(string name,AnimCallBack funcName,int layer)
	{
        this.animation.enabled = true;
		AnimationState anim_state = this.animation[name];
		if(anim_state == null)
		{
			return;
		}
		anim_state.layer = layer;
		//一个片段只能绑定一个事件   //功能：如果某状态有动画，且两状态都绑定了事件，会有冲突
		anim_state.clip.AddEvent(AnimAddEvent(anim_state.clip.length,funcName,0));
		this.animation.Play(name,PlayMode.StopAll);
		this.animation.clip = anim_state.clip;
		anim_state = null;
	}

	AnimationEvent AnimAddEvent(float length,AnimCallBack funcName,float delatTime)
	{
		AnimationEvent ae = new AnimationEvent();
		
		//反射执行此item的AnimCB方法
		ae.objectReferenceParameter = this.gameObject; 
		
		ae.functionName = "AnimCB";
		
		//保存具体的动画回掉方法
		mAnimCallBack = funcName;
		
		//动画结束前delatTime时间，回掉方法
		ae.time = length-delatTime;
		return ae; 
	}
	
	void AnimCB()
	{
		if(mAnimCallBack != null)
		{
			// Cleared before the call so the callback runs only once even if the event fires again.
			AnimCallBack cb = mAnimCallBack;
			mAnimCallBack = null;
			cb();
		}
	}
	
	/// <summary>
	/// 播完后，停止在最后一帧的姿势
	/// </summary>
    //备注：循环播放的动画 不能用ResetAnim
    public void ResetAnim(string name)
	{
		AnimationState anim_state = this.animation[name];
		if(anim_state == null)
		{
			return;
		}
		this.animation.Play(name,PlayMode.StopAll);
		this.animation.Stop();
		anim_state.time = 0;
		this.animation.clip = anim_state.clip;
		//需要enabled才能sample方式变换动画 ;但是还没有播的动画不能够sample:不然会提前播放
		anim_state.enabled = true;
		this.animation.Sample();
		anim_state = null;
	}
	
	public void StopAnim()
	{
		this.animation.Stop();
		this.animation.clip = null;
        this.animation.enabled = false;
	}
	#endregion
	void OnDestroy()
	{
		mAnimCallBack = null;
	}
}
