/// <summary>
/// Range of a ranking: this server (BF) or across servers (KF); the value is the request's and
/// reply's range byte (RankingListResponse reads the worship block for range 1, this server).
/// </summary>
public enum kRangeType
{
    BF = 1,
    KF,
}
