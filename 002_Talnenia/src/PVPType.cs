/// <summary>
/// Kind of PvP battle: P1V1 duel, P3V3 team, E3V0/E0V0 team against the environment, ladder (P_TT), sparring (P_QC), guild (P_GH) and camp war (P_ZC).
/// </summary>
public enum PVPType
{
    P1V1 = 0,
    P3V3,
    E3V0,
    E0V0,
    P_TT,
    P_QC,
    P_GH,
    P_ZC,
}
