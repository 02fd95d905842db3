using System;

namespace qualelia.Controls
{
    /// <summary>A ProgressWindow's work is done (Complete, on the window's thread).</summary>
    public delegate void CompleteEventHandler(object sender, CompleteEventArgs e);

    public class CompleteEventArgs : EventArgs
    {
    }
}
