/// <summary>
/// Range of a ranking: this server (BF) or across servers (KF).
/// </summary>
public enum kRangeType
{
    BF = 0,
    KF,
}
