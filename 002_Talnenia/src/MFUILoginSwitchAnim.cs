/*
 * Slides a UECanvas from a start position to an end position with a CommonUI MoveAction.
 * InitPosition places the canvas at the start and queues the action. The action's finish callback
 * clears the moving flag and the canvas reference.
 */
using CommonUI.Editor.UI;
using UnityEngine;
using CommonUI.Action;

public class MFUILoginSwitchAnim
{
    public Vector2 mFrom;
    public Vector2 mTo;
    public int mEaseType;
    public float mTime = 1.0f;
    bool bMoving = false;
    CommonUI.Editor.UI.UECanvas mCan;

    public void InitPosition(Vector2 startPos,Vector2 endPos,UECanvas can,float time,int type)
    {
        // A null canvas leaves every field unchanged and starts nothing.
        if (can == null)
        {
            return;
        }

        mFrom = startPos;
        mTo = endPos;
        mTime = time;
        bMoving = true;
        mEaseType = type;
        mCan = can;

        mCan.X = startPos.x;
        mCan.Y = startPos.y;

        SwitchMove();
    }

    public void UnInitPosition()
    {
        // Drops the reference only; an action already added to the canvas is not removed here.
        bMoving = false;
        mCan = null;
    }
	
    //横屏切换
	//　横屏切换动画
    void SwitchMove()
    {
        MoveAction moveAction = new MoveAction();
        moveAction.TargetX = mTo.x;
        moveAction.TargetY = mTo.y;
		moveAction.Duration = mTime;
        moveAction.ActionFinishCallBack = HandleHorizontalCallback;
		moveAction.TransitionsType = (int)CommonUI.Action.TransitionsType.EaseOut;
		mCan.AddAction(moveAction);
    }

    void HandleHorizontalCallback(IActionCompment sender)
    {
        
        bMoving = false;
        mCan = null;
    }
}
