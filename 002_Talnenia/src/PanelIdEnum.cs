/// <summary>
/// Panel ids of the replica list and its match panel (MFUIConstant).
/// </summary>
public enum PanelIdEnum : uint
{
    ReplicaList = MFUIConstant.UI_ID_ReplicaListPanel,
    ReplicaMatch = MFUIConstant.UI_ID_ReplicaMatchSuccessPanel,
}
