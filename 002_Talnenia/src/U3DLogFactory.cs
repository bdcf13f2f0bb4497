/// <summary>
/// Log switch of the battle engine's log output; on means the client's log is written too.
/// </summary>
public class U3DLogFactory
{
    private bool m_Enable = true;

    public bool IsEnable
    {
        get { return m_Enable; }
    }

    public void SetEnable(bool enable)
    {
        m_Enable = enable;
        Debuger.EnableLog = enable;
    }
}
