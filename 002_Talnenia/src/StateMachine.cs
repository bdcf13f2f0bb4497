/// <summary>
/// Finite state machine of an entity: holds the current state, runs its Execute on each Update
/// and calls Exit and Enter around a change.
/// </summary>
public class StateMachine<T>
{
    private T m_Owner;
    private State<T> m_CurrentState;
    private State<T> m_PreviousState;

    public StateMachine(T owner)
    {
        m_Owner = owner;
    }

    /// <summary>
    /// Sets the state without calling Exit or Enter (for the start state).
    /// </summary>
    public void SetCurrentState(State<T> state)
    {
        m_CurrentState = state;
    }

    public State<T> CurrentState()
    {
        return m_CurrentState;
    }

    public State<T> PreviousState()
    {
        return m_PreviousState;
    }

    /// <summary>
    /// Runs the current state's Execute; nothing happens without a state.
    /// </summary>
    public void Update()
    {
        if (m_CurrentState != null)
        {
            m_CurrentState.DoExecute(m_Owner);
        }
    }

    /// <summary>
    /// Leaves the current state (Exit), makes newState current and enters it (Enter). A null
    /// newState is refused and logged; changing to the current state runs Exit and Enter again.
    /// </summary>
    public void ChangeState(State<T> newState)
    {
        if (newState == null)
        {
            Debuger.LogError("StateMachine.ChangeState: no state given for " + m_Owner);
            return;
        }
        m_PreviousState = m_CurrentState;
        if (m_CurrentState != null)
        {
            m_CurrentState.DoExit(m_Owner);
        }
        m_CurrentState = newState;
        m_CurrentState.DoEnter(m_Owner);
    }
}
