/// <summary>
/// Called by a sweep result row (MFUISDResultGoodsList) when its goods have been shown, with the
/// height the row's goods took (0 when it had none).
/// </summary>
public delegate void SDItemFinishHandler(int height);

/// <summary>
/// Called by the sweep result list (MFUISDResultList) once every row has been shown.
/// </summary>
public delegate void SDAllFinishHandler();
