/// <summary>
/// How the battle view shows a unit: the player's own, a teammate or an enemy player, or a
/// monster by rank (Unit_End is the last boss of a stage).
/// </summary>
public enum UnitType
{
    Unit_Actor = 0,
    Unit_Teammate,
    Unit_Enemy,
    Unit_Soldier,
    Unit_Mob,
    Unit_Elite,
    Unit_Boss,
    Unit_End,
}
