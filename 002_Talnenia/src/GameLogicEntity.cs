/// <summary>
/// Game-wide entity driven by a state machine. It starts in the idle LoginNoEvent state and creates
/// its MPQ, login-registration and region sub-entities, which states reach through its public
/// fields. Update advances the machine one step, and other code switches states through GetFSM.
/// Dispose drops the sub-entities and the machine, after which Update would dereference null.
/// </summary>
public class GameLogicEntity : BaseGameEntity
{
    StateMachine<GameLogicEntity> m_pStateMachine;

    public RegionEntity mRegionEntity;
    public MpqEntity mMpqEntity;
    public LoginRegistEntity mLoginRegistEntity;

    public GameLogicEntity(int ID, UnityEngine.GameObject obj) : base(ID)
    {
        m_pStateMachine = new StateMachine<GameLogicEntity>(this);
        m_pStateMachine.SetCurrentState(LoginNoEvent.g_Instance());
        InitMpqEntity();
        InitLoginRegistEntity();
        InitRegionEntity();
    }

    public void Dispose()
    {
        UninitMpqEntity();
        UninitLoginRegistEntity();
        UninitRegionEntity();
        m_pStateMachine = null;
    }

    public override void Update()
    {
        m_pStateMachine.Update();
    }

    public StateMachine<GameLogicEntity> GetFSM()
    {
        return m_pStateMachine;
    }


    public override bool HandleMessage(Telegram msg)
    {
        // Returns false for every message, so this entity handles no telegrams itself.
        return false;
    }

    void InitRegionEntity()
    {
        Debuger.Log("GameLogicEntity.InitRegionEntity ");
        if (mRegionEntity == null)
        {
            mRegionEntity = new RegionEntity();
        }
    }

    void UninitRegionEntity()
    {
        Debuger.Log("GameLogicEntity.UninitRegionEntity ");
        if (mRegionEntity != null)
        {
            mRegionEntity = null;
        }
    }
    void InitMpqEntity()
    {
        if (mMpqEntity == null)
        {
            mMpqEntity = new MpqEntity();
        }
    }

    void UninitMpqEntity()
    {
        if (mMpqEntity != null)
        {
            mMpqEntity = null;
        }
    }

    void InitLoginRegistEntity()
    {
        if (mLoginRegistEntity == null)
        {
            mLoginRegistEntity = new LoginRegistEntity();
        }
    }

    void UninitLoginRegistEntity()
    {
        if (mLoginRegistEntity != null)
        {
            mLoginRegistEntity = null;
        }
    }
}
