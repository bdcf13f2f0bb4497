/// <summary>
/// System id of the recharge rewards (panels 401 203 01/02).
/// </summary>
public enum ESystemDefine : uint
{
    ESD_RECHARGE_REWARD = 203,
}
