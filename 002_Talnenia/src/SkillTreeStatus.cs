/// <summary>
/// State of a skill tree node.
/// </summary>
public enum SkillTreeStatus
{
    INACTIVATED = 1,
    ACTIVATED,
}
