/*
 * Move state for PlayerEntity: Enter starts the run animation, and each Execute checks the
 * PlayerMove distance; once it is at or below STOP_DISTANCE the machine switches to idle and then
 * Arrived is called.
 */
using UnityEngine;

public class PEMoveState : State<PlayerEntity>
{
    /*
 * 状态： 移动
 * */



    //默认构造函数
    private static PEMoveState self;

    public PEMoveState()
    {

    }

    public static PEMoveState Instance()
    {
        if (self == null)
        {
            self = new PEMoveState();
        }

        return self;
    }

    protected override void Enter(PlayerEntity pe)
    {

        pe._PM.DoRun();//播放Run动画
    }

    protected override void Execute(PlayerEntity pe)
    {
        if (pe._PM.GetDis() <= pe._PM.STOP_DISTANCE)
        {
            pe.GetFSM().ChangeState(PEIdleState.Instance());
            pe._PM.Arrived();
        }
    }

    protected override void Exit(PlayerEntity pe)
    {

    }
}
