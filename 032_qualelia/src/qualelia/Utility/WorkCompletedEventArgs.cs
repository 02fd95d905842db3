using System;

namespace qualelia.Utility
{
    /// <summary>The end of a worker's job (iomcn.WorkCompleted): the exception that ended it, or null.</summary>
    public class WorkCompletedEventArgs : EventArgs
    {
        public WorkCompletedEventArgs(Exception error)
        {
            Error = error;
        }

        public Exception Error { get; }
    }

    public delegate void WorkCompletedEventHandler(object sender, WorkCompletedEventArgs e);
}
