/// <summary>
/// Work run by an MFThread.
/// </summary>
public delegate void ThreadHandle();
