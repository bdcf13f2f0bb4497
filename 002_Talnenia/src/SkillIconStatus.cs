/// <summary>
/// Look of a skill icon in the skill tree.
/// </summary>
public enum SkillIconStatus
{
    GRAY = 1,
    LEARNABLE,
    ACTIVATED,
    ENLIGHTENED,
}
