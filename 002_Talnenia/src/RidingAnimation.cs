/*
 * Plays idle and run loops on a riding object's Animation component. Start takes the "n_idle" and
 * "n_run" states, makes them looping on layer 0 and starts idle; Update does nothing before then.
 * DoStand and DoRun only record a target state, and Update cross-fades once when that target
 * differs from the current one.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class RidingAnimation : MonoBehaviour {
	
	// Use this for initialization

	void Start () {
    // Only explicit Play and CrossFade calls start clips.
    animation.playAutomatically = false;
    animationIdle = animation["n_idle"];
    if (animationIdle != null) {
      animationIdle.layer = 0;
      animationIdle.enabled = true;
      animationIdle.wrapMode = WrapMode.Loop;
      animation.Play("n_idle");
    }

    animationRun = animation["n_run"];
    if (animationRun != null) {
      animationRun.layer = 0;
      animationRun.enabled = true;
      animationRun.wrapMode = WrapMode.Loop;
    }
    animation.SyncLayer(0);

    mEnable = true;
	}

  public AnimationState animationIdle;

  public AnimationState animationRun;

  private bool mEnable = false;

  public AnimationState mCurAnimationState;

  public AnimationState mTargetAnimationState;


  public float mAnimationSpeed = 1.0f;

  public string mCurAnimationStateName = string.Empty;

  public void DoStand() {
    mTargetAnimationState = animationIdle;
  }

  public void DoRun() {
    mTargetAnimationState = animationRun;
  }

  public void SetSpeed(float animationspeed) {
    mAnimationSpeed = animationspeed;
  }

  // Update is called once per frame
  void Update () {
    if (!mEnable) {
      return;
    }

    // The target is null before the first DoRun or DoStand, or when the requested clip is missing.
    if (mTargetAnimationState == null || mTargetAnimationState == mCurAnimationState) {
      return;
    }

    mCurAnimationState = mTargetAnimationState;

    mCurAnimationStateName = mCurAnimationState.name;

    if (mCurAnimationState == animationIdle) {
      _Idle();
    } else if (mCurAnimationState == animationRun) {
      _Run();
    }
  }

  void _Run() {
    // Speed is applied only when switching to run, so SetSpeed during a run takes effect at the
    // next switch.
    animationRun.speed = mAnimationSpeed;
    animation.CrossFade("n_run", 0.2f, PlayMode.StopAll);
  }

  void _Idle() {
    // Idle always plays at normal rate, whatever SetSpeed last stored.
    animationIdle.speed = 1;
    animation.CrossFade("n_idle", 0.2f, PlayMode.StopAll);
  }
}
