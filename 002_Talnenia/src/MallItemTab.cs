/// <summary>
/// Tabs of the mall by their label id, as MFUIThreeLevelButton.ButtonState.
/// </summary>
public enum MallItemTab : byte
{
    HOT = (byte)MFUIThreeLevelButton.ButtonState.Recommand,
    FASHION = (byte)MFUIThreeLevelButton.ButtonState.Fashion,
}
