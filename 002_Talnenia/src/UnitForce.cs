/// <summary>
/// The two sides of a battle.
/// </summary>
public enum UnitForce
{
    Unit_Red = 1,
    Unit_Blue,
}
