/// <summary>
/// State of a task for the player, as sent by the server.
/// </summary>
public enum TaskState
{
    CAN_ACCEPT = 0,
    ACCEPTED,
    CAN_SUBMIT,
    LACK_LEVEL,
    LACK_PRETASK,
    REPEAT,
}
