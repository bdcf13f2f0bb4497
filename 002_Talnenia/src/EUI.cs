/// <summary>
/// Panels of the recharge rewards: monthly (first recharge) and cumulative.
/// </summary>
public enum EUI : uint
{
    RecharegeMonth = MFUIConstant.UI_ID_FirstRechargePanel,
    RecharegeCumulative = MFUIConstant.UI_ID_PreRechargePanel,
}
