using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace qualelia.Controls
{
    /// <summary>
    /// A window that runs a piece of work in the background: StartAsync raises DoWork on a worker thread;
    /// ReportProgress (from the work) raises Progress on the window's thread with the percentage and moves its bar,
    /// Complete follows on the window's thread when the work is done. ShowProgress and ShowText choose what the
    /// window shows (its bar, its text).
    /// </summary>
    public class ProgressWindow : Form
    {
        readonly BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true };
        readonly ProgressBar bar = new ProgressBar { Dock = DockStyle.Top };
        readonly Label text = new Label { Dock = DockStyle.Fill };

        public event WorkEventHandler DoWork;
        public event CompleteEventHandler Complete;
        public event ProgressEventHandler Progress;

        public ProgressWindow()
        {
            Controls.Add(text);
            Controls.Add(bar);
            worker.DoWork += (s, e) => DoWork?.Invoke(this, new WorkEventArgs());
            worker.ProgressChanged += (s, e) =>
            {
                bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, e.ProgressPercentage));
                Progress?.Invoke(this, new ProgressChangedEventArgs(e.ProgressPercentage));
            };
            worker.RunWorkerCompleted += (s, e) => Complete?.Invoke(this, new CompleteEventArgs());
        }

        public bool ShowProgress
        {
            get { return bar.Visible; }
            set { bar.Visible = value; }
        }

        public bool ShowText
        {
            get { return text.Visible; }
            set { text.Visible = value; }
        }

        public void StartAsync()
        {
            worker.RunWorkerAsync();
        }

        public void ReportProgress(int percentage)
        {
            worker.ReportProgress(percentage);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                worker.Dispose();
            base.Dispose(disposing);
        }
    }
}
