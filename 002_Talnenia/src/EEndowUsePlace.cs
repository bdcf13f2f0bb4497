/// <summary>
/// Where an endowment is used; keys of the player's endow map.
/// </summary>
public enum EEndowUsePlace
{
    E_UsePlace_UserW = 0,
}
