/// <summary>
/// The screen class the UI lays itself out for, set by UIRootAdjust from the display height.
/// </summary>
public static class iOSDeviceInfo
{
    public enum FormFactor
    {
        iPhone = 0,
        iPhone4,
        IPhone5,
        iPad,
    }

    public static FormFactor formFactor = FormFactor.iPhone4;
}
