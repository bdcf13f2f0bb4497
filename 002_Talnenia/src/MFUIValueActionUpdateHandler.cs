/// <summary>
/// Progress of a value animation: the current value and the laps completed.
/// </summary>
public delegate void MFUIValueActionUpdateHandler(float value, int cirleNum);
