/// <summary>
/// Kind of NPC in npc.csv (npcType).
/// </summary>
public enum NpcCsvCellType
{
    Null = 0,
    SceneNpc,
    GatewayNpc,
    ObjectNpc,
    AvatarNpc,
}
