/// <summary>
/// Reminder shown on a skill: it can be learnt, upgraded or enlightened.
/// </summary>
public enum SkillRemindStatus
{
    LEARN = 1,
    UPGRADE,
    ENLIGHTENMENT,
}
