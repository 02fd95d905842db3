using System;
using System.ComponentModel;
using System.Threading;
using qualelia.Utility;

/// <summary>
/// Runs a job (DoWork) on a background thread and raises WorkCompleted on the thread that called
/// Execute (the UI thread of the dialog that waits for it). m_handleTaskbarProgress asks for the
/// job's progress on the Windows taskbar button of the main window (m_isMaximized: whether that
/// window is maximized); Mono has no taskbar, so both are only kept.
/// </summary>
public class iomcn
{
    public bool m_handleTaskbarProgress;
    public bool m_isMaximized;

    public event DoWorkEventHandler DoWork;
    public event WorkCompletedEventHandler WorkCompleted;

    /// <summary>Starts the job; returns at once.</summary>
    public void Execute()
    {
        SynchronizationContext context = SynchronizationContext.Current;
        Thread worker = new Thread(() =>
        {
            Exception error = null;
            try
            {
                DoWorkEventHandler doWork = DoWork;
                if (doWork != null)
                    doWork(this, new DoWorkEventArgs(null));
            }
            catch (Exception ex)
            {
                error = ex;
            }
            WorkCompletedEventArgs done = new WorkCompletedEventArgs(error);
            if (context != null)
                context.Post(_ => OnWorkCompleted(done), null);
            else
                OnWorkCompleted(done);
        });
        worker.IsBackground = true;
        worker.Start();
    }

    private void OnWorkCompleted(WorkCompletedEventArgs e)
    {
        WorkCompletedEventHandler handler = WorkCompleted;
        if (handler != null)
            handler(this, e);
    }
}
