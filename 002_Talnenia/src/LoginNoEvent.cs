/*
 * Idle state for GameLogicEntity, shared through a lazily created singleton. Entering and leaving
 * only log and each update does nothing, so the entity stays inert while in it.
 */
using UnityEngine;

public class LoginNoEvent : State<GameLogicEntity>
{
    private static LoginNoEvent self;
    public LoginNoEvent()
    {
    }
    public static LoginNoEvent g_Instance()
    {
        if (self == null)
        {
            self = new LoginNoEvent();
        }
        return self;
    }

    override protected void Enter(GameLogicEntity pe)
    {
        Debuger.Log("LoginNoEvent.Enter ");
    }

    override protected void Execute(GameLogicEntity pe)
    {
    }

    override protected void Exit(GameLogicEntity pe)
    {
        Debuger.Log("LoginNoEvent.Exit ");
    }
}
