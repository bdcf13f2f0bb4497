/// <summary>
/// Called once when a login effect has finished playing.
/// </summary>
public delegate void LoginUnitEffectCallBack();
