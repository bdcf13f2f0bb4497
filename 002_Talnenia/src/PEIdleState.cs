/*
 * Idle state for PlayerEntity's state machine: a lazily created shared instance whose Enter plays
 * the stand animation through the entity's PlayerMove, while Execute and Exit do nothing.
 */
using UnityEngine;

public class PEIdleState : State<PlayerEntity>
{
    /*
     * 状态： 空闲
     * */

    private const float FLOATMIN = 0.50001f;
    //默认构造函数
    private static PEIdleState self;

    public PEIdleState()
    {

    }

    public static PEIdleState Instance()
    {
        if (self == null)
        {
            self = new PEIdleState();
        }

        return self;
    }

    protected override void Enter(PlayerEntity pe)
    {

        pe._PM.DoStand();//播放站立动画
    }

    protected override void Execute(PlayerEntity pe)
    {

    }

    protected override void Exit(PlayerEntity pe)
    {

    }
}
