/// <summary>
/// NGUI panels closed by id during the patch start.
/// </summary>
public enum MFResID : uint
{
    waiting = UIConstant.UIID_LOADING_NET,
}
