/// <summary>
/// Answers to a touch on a name (TouchMenuResponse.Opt): a player's name, or a GM.
/// </summary>
public enum kTouchOpt
{
    kPlayerName = 0,
    kGM,
}
