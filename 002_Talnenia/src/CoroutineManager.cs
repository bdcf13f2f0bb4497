using System.Threading;

/// <summary>
/// Counts the coroutines the client has running (shown by the debug panel).
/// </summary>
public static class CoroutineManager
{
    private static int m_Count = 0;

    public static void OnCoroutineStart()
    {
        Interlocked.Increment(ref m_Count);
    }

    public static void OnCoroutineEnd()
    {
        Interlocked.Decrement(ref m_Count);
    }

    public static int GetCoroutineReferenceCount()
    {
        return m_Count;
    }
}
