/// <summary>
/// Animations of a character shown in the UI.
/// </summary>
public enum CharacterAniEnum
{
    IDLE = 0,
    RUN,
    WAIT,
}
