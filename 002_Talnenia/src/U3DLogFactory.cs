/// <summary>
/// Switch for the log of a Unity build (GameLogic sets it from versionConfig.txt's BP_Log, a
/// battle scene makes its own): Debuger writes to Unity's console only while it is on.
/// </summary>
public class U3DLogFactory
{
    private bool mEnable = true;

    public bool Enable
    {
        get { return mEnable; }
    }

    public void SetEnable(bool enable)
    {
        mEnable = enable;
        Debuger.EnableLog = enable;
    }
}
