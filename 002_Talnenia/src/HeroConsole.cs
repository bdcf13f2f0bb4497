using UnityEngine;

/// <summary>
/// The in-game log console of the debug object; SetEnable turns it (and the client's log) on or
/// off.
/// </summary>
public class HeroConsole : MonoBehaviour
{
    private bool m_Enable = false;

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
