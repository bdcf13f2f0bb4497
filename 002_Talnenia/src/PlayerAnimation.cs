/*
 * Plays looping animations for a player model on the GameObject's Animation component, choosing
 * between normal and riding clips. mPlayerStatus picks the clip family and mPBehivorState records
 * whether the model is standing or running, so SetPlayerStatue can replay the matching clip after
 * a status change. Each Do method sets loop mode and cross-fades with zero fade time, stopping all
 * other clips.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class PlayerAnimation : MonoBehaviour
{
    private Animation animationComponent;
    public PlayerStatus mPlayerStatus = PlayerStatus.Normal;
    public PBehivorState mPBehivorState;
    private float mAnimationSpeed = 1;

    public enum PBehivorState
    {
        Idle,
        Run
    }

    public AnimationState animationStand;
    public AnimationState animationRidingRun;//骑行状态 riding_run
    public AnimationState animationRun;
    public AnimationState animationRidingStand;//骑行待机状态 riding_idle

    private void Awake()
    {
        // Uses the legacy animation property; playAutomatically is turned off so that only the Do
        // methods start clips.
        animationComponent = this.gameObject.animation;
        animationComponent.playAutomatically = false;
        animationComponent.SyncLayer(0);//动画混合

        // The field named animationRun holds n_idle and animationStand holds n_run; DoStand and
        // DoRun use them together with those clip names.
        animationRun = animationComponent["n_idle"];
        animationStand = animationComponent["n_run"];

        animationRidingStand = animationComponent["riding_idle"];
        animationRidingRun = animationComponent["riding_run"];
        mPBehivorState = PBehivorState.Idle;
    }

    public void SetPlayerStatue(PlayerStatus ps)
    {
        mPlayerStatus = ps;
        // Status values other than Normal and Riding only store the status without replaying a
        // clip.
        switch (ps)
        {
            case PlayerStatus.Normal:
                if (mPBehivorState == PBehivorState.Idle)
                    DoStand();
                else if (mPBehivorState == PBehivorState.Run)
                    DoRun();
                break;
            case PlayerStatus.Riding:
                if (mPBehivorState == PBehivorState.Idle)
                    DoRidingStand();
                else if (mPBehivorState == PBehivorState.Run)
                    DoRidingRun();
                break;
        }
    }

    public void SetSpeed(float animationspeed)
    {
        // The stored rate applies only to riding_run; the normal clips are set to speed 1 and
        // riding_idle's speed is not touched.
        mAnimationSpeed = animationspeed;
    }
   
    public void DoStand()
    {
        // While riding, a stand request is redirected to the riding idle clip; DoRun does the same
        // for running.
        if (mPlayerStatus == PlayerStatus.Riding)
        {
            DoRidingStand();
            return;
        }
        // A missing clip makes the call return without changing mPBehivorState.
        if (animationRun == null)
            return;
        if (animationRun.wrapMode != WrapMode.Loop)//不为循环
            animationRun.wrapMode = WrapMode.Loop;//设置为循环
        animationRun.enabled = true;
        animationRun.speed = 1;
        animationComponent.CrossFade("n_idle", 0, PlayMode.StopAll);
        mPBehivorState = PBehivorState.Idle;
    }

    public void DoRun()
    {
        if (mPlayerStatus == PlayerStatus.Riding)
        {
            DoRidingRun();
            return;
        }
        if (animationStand == null)
            return;
        if (animationStand.wrapMode != WrapMode.Loop)//不为循环
            animationStand.wrapMode = WrapMode.Loop;//设置为循环
        animationStand.speed = 1;
        animationComponent.CrossFade("n_run", 0, PlayMode.StopAll);

        mPBehivorState = PBehivorState.Run;
    }

    public void DoRidingRun()
    {
        if (animationRidingRun == null)
            return;
        if (animationRidingRun.wrapMode != WrapMode.Loop)
            animationRidingRun.wrapMode = WrapMode.Loop;
        animationRidingRun.speed = mAnimationSpeed;
        animationComponent.CrossFade("riding_run", 0, PlayMode.StopAll);
        mPBehivorState = PBehivorState.Run;
    }

    public void DoRidingStand()
    {
        if (animationRidingStand == null)
            return;
        if (animationRidingStand.wrapMode != WrapMode.Loop)
            animationRidingStand.wrapMode = WrapMode.Loop;
        animationComponent.CrossFade("riding_idle", 0, PlayMode.StopAll);
        mPBehivorState = PBehivorState.Idle;
    }
}
