/// <summary>
/// Called once when an item icon has been created, with the icon.
/// </summary>
public delegate void MFItemNewCallBack(MFItemNew item);
