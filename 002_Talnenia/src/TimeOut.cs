using System.Diagnostics;

/// <summary>
/// A time limit that starts when it is made: CheckTimeout turns true once the limit has passed
/// (15 seconds unless given).
/// </summary>
public class TimeOut
{
    /// <summary>
    /// Limit used by the parameterless constructor, in milliseconds.
    /// </summary>
    public const long DEFAULT_TIMEOUT_MS = 15000;

    private readonly Stopwatch m_Watch = Stopwatch.StartNew();
    private long m_LimitMs;

    public TimeOut()
        : this(DEFAULT_TIMEOUT_MS)
    {
    }

    public TimeOut(long limitMs)
    {
        m_LimitMs = limitMs;
    }

    /// <summary>
    /// True once the limit has passed since the object was made (or Reset).
    /// </summary>
    public bool CheckTimeout()
    {
        return m_Watch.ElapsedMilliseconds >= m_LimitMs;
    }

    /// <summary>
    /// Starts the limit again from now.
    /// </summary>
    public void Reset()
    {
        m_Watch.Restart();
    }
}
