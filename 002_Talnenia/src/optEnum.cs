/// <summary>
/// The result of a touch-menu reply as the chat panel reads it (TouchMenuResponse.Opt()): 0 means the
/// touched player's name was found and the menu opens.
/// </summary>
public static class optEnum
{
    public const int playerName = 0;
}
