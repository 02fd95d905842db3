using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.IoManager;

/// <summary>
/// Progress dialog that loads the project of a database interface from the server
/// (DiagCommandType.XPactLoadProject with the interface's settings): shows the server's progress and
/// closes when it is done; the loaded project (iomg) or the error (iomf) is kept.
/// </summary>
public class iomuc : Form, IXPactProgressReporter
{
    readonly object settings;
    readonly IDiagnoseProvider2 provider;
    readonly ProgressBar bar = new ProgressBar { Dock = DockStyle.Top, Height = 22 };
    readonly Label message = new Label { Dock = DockStyle.Top, Height = 40 };
    bool completed;

    public iomuc(object settings, IDiagnoseProvider2 provider)
    {
        this.settings = settings;
        this.provider = provider;
        this.Text = global::iomf.ioma("LoadProject");
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MinimizeBox = this.MaximizeBox = this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterParent;
        this.ClientSize = new Size(420, 80);
        this.Padding = new Padding(8);
        this.Controls.Add(this.message);
        this.Controls.Add(this.bar);
    }

    /// <summary>The error of the load, or null.</summary>
    public Exception iomf { get; private set; }

    /// <summary>The loaded project, or null.</summary>
    public object iomg { get; private set; }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
        var args = new XPactLoadProjectArgs(this.settings, this);
        ThreadPool.QueueUserWorkItem(_ =>
        {
            try
            {
                if (!this.provider.DoCommand(DiagCommandType.XPactLoadProject, args))
                    this.Completed(null, new InvalidOperationException(global::iomf.ioma("LoadProjectFailed")));
            }
            catch (Exception ex)
            {
                this.Completed(null, ex);
            }
        });
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // Closed by the user before the server answered: nothing is applied.
        if (!this.completed && this.iomf == null)
            this.iomf = new OperationCanceledException(global::iomf.ioma("Aborted"));
        base.OnFormClosing(e);
    }

    public void ReportProgress(int percent, string msg)
    {
        this.OnUi(() =>
        {
            this.bar.Value = Math.Max(this.bar.Minimum, Math.Min(this.bar.Maximum, percent));
            this.message.Text = msg;
        });
    }

    public void ReportError(string errorMsg)
    {
        this.OnUi(() => this.message.Text = errorMsg);
    }

    public void Completed(object project, Exception error)
    {
        this.OnUi(() =>
        {
            if (this.completed)
                return;
            this.completed = true;
            this.iomg = error == null ? project : null;
            this.iomf = error;
            this.Close();
        });
    }

    void OnUi(Action action)
    {
        if (this.IsDisposed)
            return;
        if (this.InvokeRequired)
            this.BeginInvoke(action);
        else
            action();
    }
}
