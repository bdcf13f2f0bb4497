/// <summary>
/// An entity with an id, driven by its own state machine: Update runs each frame and
/// HandleMessage answers telegrams sent to it through the EntityManager.
/// </summary>
public abstract class BaseGameEntity
{
    private int m_ID;

    protected BaseGameEntity(int id)
    {
        m_ID = id;
    }

    public int ID()
    {
        return m_ID;
    }

    public abstract void Update();

    /// <summary>
    /// Returns true when the entity handled the message.
    /// </summary>
    public abstract bool HandleMessage(Telegram msg);
}
