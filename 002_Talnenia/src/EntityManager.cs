using System.Collections.Generic;

/// <summary>
/// Registry of the live entities by id, used to deliver telegrams.
/// </summary>
public class EntityManager
{
    private static EntityManager m_Instance;
    private Dictionary<int, BaseGameEntity> m_EntityMap = new Dictionary<int, BaseGameEntity>();

    public static EntityManager Instance()
    {
        if (m_Instance == null)
        {
            m_Instance = new EntityManager();
        }
        return m_Instance;
    }

    /// <summary>
    /// Adds the entity under its id; an entity registered again under the same id replaces the
    /// earlier one.
    /// </summary>
    public void RegisterEntity(BaseGameEntity entity)
    {
        if (entity == null)
        {
            return;
        }
        m_EntityMap[entity.ID()] = entity;
    }

    public void RemoveEntity(BaseGameEntity entity)
    {
        if (entity == null)
        {
            return;
        }
        BaseGameEntity current;
        if (m_EntityMap.TryGetValue(entity.ID(), out current) && current == entity)
        {
            m_EntityMap.Remove(entity.ID());
        }
    }

    /// <summary>
    /// The entity registered under id, or null.
    /// </summary>
    public BaseGameEntity GetEntityFromID(int id)
    {
        BaseGameEntity entity;
        m_EntityMap.TryGetValue(id, out entity);
        return entity;
    }

    /// <summary>
    /// Hands the telegram to its receiver; false when there is no such entity or it did not
    /// handle the message.
    /// </summary>
    public bool Dispatch(Telegram msg)
    {
        BaseGameEntity receiver = GetEntityFromID(msg.Receiver);
        if (receiver == null)
        {
            Debuger.LogWarning("EntityManager.Dispatch: no entity " + msg.Receiver);
            return false;
        }
        return receiver.HandleMessage(msg);
    }
}
