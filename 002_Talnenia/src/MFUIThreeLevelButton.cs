/// <summary>
/// The mall's three-level tab button.
/// </summary>
public class MFUIThreeLevelButton
{
    /// <summary>
    /// Label ids of the mall tabs, as sent in the mall responses (labelId).
    /// </summary>
    public enum ButtonState : byte
    {
        Recommand = 1,
        Fashion = 2,
    }
}
