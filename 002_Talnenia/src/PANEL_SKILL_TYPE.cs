/// <summary>
/// What the skill panel is showing: upgrades or awakenings.
/// </summary>
public enum PANEL_SKILL_TYPE
{
    UPGRADE = 0,
    AWAHEN,
}
