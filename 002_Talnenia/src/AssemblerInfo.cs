/// <summary>
/// What a character model is built from: the character (profession) resource, the head, body,
/// gem, right and left weapon, wing and wing-effect parts. m_IsDone is set once the Assembler
/// has built the model for this description.
/// </summary>
public class AssemblerInfo
{
    public uint m_ID;
    public string m_Character = string.Empty;
    public string m_HeadElement = string.Empty;
    public string m_BodyElement = string.Empty;
    public string m_GemElement = string.Empty;
    public string m_WeaponR = string.Empty;
    public string m_WeaponL = string.Empty;
    public string m_Wing = string.Empty;
    public string m_WingElement = string.Empty;
    public bool m_IsDone = false;

    public AssemblerInfo()
    {
    }

    public AssemblerInfo(uint id, string character, string head, string body, string gem, string weaponR, string weaponL, string wing, string wingElement)
    {
        m_ID = id;
        m_Character = character ?? string.Empty;
        m_HeadElement = head ?? string.Empty;
        m_BodyElement = body ?? string.Empty;
        m_GemElement = gem ?? string.Empty;
        m_WeaponR = weaponR ?? string.Empty;
        m_WeaponL = weaponL ?? string.Empty;
        m_Wing = wing ?? string.Empty;
        m_WingElement = wingElement ?? string.Empty;
    }

    /// <summary>
    /// A model can be built: the character, head and body are named.
    /// </summary>
    public bool IsEffective()
    {
        return !string.IsNullOrEmpty(m_Character) && !string.IsNullOrEmpty(m_HeadElement) && !string.IsNullOrEmpty(m_BodyElement);
    }

    public AssemblerInfo Clone()
    {
        AssemblerInfo info = new AssemblerInfo(m_ID, m_Character, m_HeadElement, m_BodyElement, m_GemElement, m_WeaponR, m_WeaponL, m_Wing, m_WingElement);
        info.m_IsDone = m_IsDone;
        return info;
    }

    /// <summary>
    /// The parts joined by '|', equal for two infos that build the same model.
    /// </summary>
    public override string ToString()
    {
        return string.Join("|", new string[] { m_Character, m_HeadElement, m_BodyElement, m_GemElement, m_WeaponR, m_WeaponL, m_Wing, m_WingElement });
    }
}
