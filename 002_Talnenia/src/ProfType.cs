/// <summary>
/// Professions of roleProf.csv (roleProfEnumValue).
/// </summary>
public enum ProfType
{
    PROF_SWORD = 1,
    PROF_ARCHER = 3,
}
