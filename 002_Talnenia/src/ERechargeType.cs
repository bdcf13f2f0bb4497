/// <summary>
/// Tabs of the recharge rewards (the tab of panels 401 203 TT): 1 monthly, 2 cumulative.
/// </summary>
public enum ERechargeType : uint
{
    Month = 1,
    Cumulative = 2,
}
