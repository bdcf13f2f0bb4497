/// <summary>
/// Which column of an npc.csv row an NPC's function refers to.
/// </summary>
public enum NpcCsvCellFun
{
    Null = 0,
    openFunId,
    chapterId,
    sceneId,
}
