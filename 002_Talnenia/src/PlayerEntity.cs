/*
 * Wraps a GameObject's PlayerMove in a finite state machine that starts in the shared idle state;
 * Update drives the machine on each call, and HandleMessage turns down every telegram by returning
 * false.
 */
using UnityEngine;

[SerializeField]
public class PlayerEntity : BaseGameEntity
{
    private StateMachine<PlayerEntity> m_pStateMachine;
    public PlayerMove _PM;
    public PlayerEntity(int ID, GameObject obj) : base(ID)
    {
        //构造函数
        _PM = obj.GetComponent<PlayerMove>();
        m_pStateMachine = new StateMachine<PlayerEntity>(this);
        m_pStateMachine.SetCurrentState(PEIdleState.Instance());
    }

    public override void Update()
    {

        m_pStateMachine.Update();
    }

    public StateMachine<PlayerEntity> GetFSM()
    {
        return m_pStateMachine;
    }

    public override bool HandleMessage(Telegram msg)
    {
        return false;
    }
}
