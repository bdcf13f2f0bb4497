using System;
using System.Threading;

/// <summary>
/// A background worker for the client: with an interval of 0 it runs its handler once, with an
/// interval of N milliseconds it runs it every N ms until StopThread. An exception from the
/// handler is logged and ends the thread. StopThread may be called from inside the handler.
/// </summary>
public class MFThread : IDisposable
{
    private ThreadHandle m_Handle;
    private int m_Interval;
    private Thread m_Thread;
    private volatile bool m_Running;
    private readonly ManualResetEvent m_StopEvent = new ManualResetEvent(false);
    private TimeOut m_TimeOutHelper;

    public MFThread(ThreadHandle handle, int interval)
    {
        m_Handle = handle;
        m_Interval = interval;
    }

    /// <summary>
    /// True while the worker runs.
    /// </summary>
    public bool IsRunning
    {
        get { return m_Running; }
    }

    /// <summary>
    /// True when the worker has run longer than its time-out helper allows (see TimeOut); false
    /// once DestroyTimeOutHelper was called.
    /// </summary>
    public bool IsTimedOut
    {
        get { return m_Running && m_TimeOutHelper != null && m_TimeOutHelper.CheckTimeout(); }
    }

    /// <summary>
    /// Starts the worker; does nothing while it is already running.
    /// </summary>
    public void StartThread()
    {
        if (m_Running || m_Handle == null)
        {
            return;
        }
        m_Running = true;
        m_StopEvent.Reset();
        m_TimeOutHelper = new TimeOut();
        m_Thread = new Thread(Run);
        m_Thread.IsBackground = true;
        m_Thread.Name = "MFThread " + m_Handle.Method.Name;
        m_Thread.Start();
    }

    /// <summary>
    /// Asks the worker to stop: a repeating worker ends before its next run; a run in progress
    /// finishes first.
    /// </summary>
    public void StopThread()
    {
        m_Running = false;
        m_StopEvent.Set();
    }

    /// <summary>
    /// Drops the watch on the worker's running time.
    /// </summary>
    public void DestroyTimeOutHelper()
    {
        m_TimeOutHelper = null;
    }

    public void Dispose()
    {
        StopThread();
        DestroyTimeOutHelper();
        m_Handle = null;
    }

    private void Run()
    {
        try
        {
            do
            {
                ThreadHandle handle = m_Handle;
                if (handle == null)
                {
                    break;
                }
                handle();
                if (m_Interval <= 0)
                {
                    break;
                }
            }
            while (m_Running && !m_StopEvent.WaitOne(m_Interval));
        }
        catch (ThreadAbortException)
        {
        }
        catch (Exception e)
        {
            Debuger.LogError("MFThread " + m_Thread.Name + ": " + e);
        }
        finally
        {
            m_Running = false;
        }
    }
}
