/// <summary>
/// One state of a StateMachine. Subclasses are usually shared singletons and keep no data of
/// their own; everything they act on belongs to the entity passed in.
/// </summary>
public abstract class State<T>
{
    /// <summary>Runs when the machine enters this state.</summary>
    protected abstract void Enter(T entity);

    /// <summary>Runs on each StateMachine.Update while this is the current state.</summary>
    protected abstract void Execute(T entity);

    /// <summary>Runs when the machine leaves this state.</summary>
    protected abstract void Exit(T entity);

    internal void DoEnter(T entity)
    {
        Enter(entity);
    }

    internal void DoExecute(T entity)
    {
        Execute(entity);
    }

    internal void DoExit(T entity)
    {
        Exit(entity);
    }
}
