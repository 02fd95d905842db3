using System;

namespace qualelia.Controls
{
    /// <summary>The work a ProgressWindow runs in the background (DoWork).</summary>
    public delegate void WorkEventHandler(object sender, WorkEventArgs e);

    public class WorkEventArgs : EventArgs
    {
    }
}
