/// <summary>
/// Answers to a touch on a name in rich text (the response's Opt).
/// </summary>
public enum kTouchOpt
{
    kNormal = 0,
    kGM,
}
