/// <summary>
/// Called when the loading overlay has waited its time without the awaited answer.
/// </summary>
public delegate void MFUILoadingTimesUp();
