/// <summary>
/// Behaviour of a region character, picking its animation.
/// </summary>
public enum RBehaivor
{
    Idle = 0,
    Run,
    Wait,
}
