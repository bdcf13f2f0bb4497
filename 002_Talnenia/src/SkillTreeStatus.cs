/// <summary>
/// State of a skill tree node.
/// </summary>
public enum SkillTreeStatus
{
    INACTIVATED = 0,
    ACTIVATED,
}
