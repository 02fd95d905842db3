using System;

namespace qualelia.Controls
{
    /// <summary>A ProgressWindow's work reported its progress (Progress, on the window's thread): percentage 0 to 100.</summary>
    public delegate void ProgressEventHandler(object sender, ProgressChangedEventArgs e);

    public class ProgressChangedEventArgs : EventArgs
    {
        public readonly int percentage;

        public ProgressChangedEventArgs(int percentage)
        {
            this.percentage = percentage;
        }
    }
}
