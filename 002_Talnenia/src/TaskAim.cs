/// <summary>
/// Kind of task target.
/// </summary>
public enum TaskAim
{
    ACT_TASK = 1,
}
