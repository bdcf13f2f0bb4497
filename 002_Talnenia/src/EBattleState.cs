/// <summary>
/// State of the guild-replica battle button, sent as a byte.
/// </summary>
public enum EBattleState
{
    BATTLE_STATE_GRAY = 0,
    BATTLE_STATE_HAVE_OPENED_CLICK,
    BATTLE_STATE_IS_QUEUE,
}
