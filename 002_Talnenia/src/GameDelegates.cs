/// <summary>
/// Callback signatures: four take no arguments, and the login and register ones also get a success
/// flag and an error code string.
/// </summary>
public delegate void AnimCallBack();

public delegate void CameraDlgCallBack();

public delegate void DeleLogin(bool success, string errorcode);

public delegate void DeleRegister(bool success, string errorcode);

public delegate void DoneFinishHandler();

public delegate void FinishSlideHandler();
