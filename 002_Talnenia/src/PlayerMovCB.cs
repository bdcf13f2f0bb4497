/// <summary>
/// Called when the logo movie has finished playing.
/// </summary>
public delegate void PlayerMovCB();
