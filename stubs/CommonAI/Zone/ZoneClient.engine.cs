// Stand-in for the battle engine's client sync data (CommonAI.ZoneClient): the engine's side only; helper aiclient writes its members.
namespace CommonAI.ZoneClient
{
    /// <summary>What a client needs to show a unit (made by InstanceUnit.GenSyncInfo).</summary>
    public partial class SyncUnitInfo
    {
    }
}
