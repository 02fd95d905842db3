using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.IoManager;

/// <summary>
/// Symbol dialog of an SSI (HB_SSI) sub-module: the user enters slave, group, signal and bit of an
/// input or output (ioma: input) and a name; Add hands "slave.group.signal.bit" to the sub-module
/// control (AddSymbol), which puts it on the next free row.
/// </summary>
internal class iomgz : Form
{
    readonly qualelia.Modules.IoModules.DdcsSubModuleControl owner;
    readonly NumericUpDown slave = Number(255), group = Number(255), signal = Number(255), bit = Number(31);
    readonly TextBox name = new TextBox { Width = 200 };
    readonly RadioButton input = new RadioButton { Checked = true, AutoSize = true };
    readonly RadioButton output = new RadioButton { AutoSize = true };

    public iomgz(qualelia.Modules.IoModules.DdcsSubModuleControl owner)
    {
        this.owner = owner;
        this.Text = iomf.ioma("SymbolBrowser");
        this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
        this.ShowInTaskbar = false;
        this.AutoSize = true;
        this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.input.Text = iomf.ioma("Input");
        this.output.Text = iomf.ioma("Output");
        var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
        Row(table, "", this.input);
        Row(table, "", this.output);
        Row(table, "Slave", this.slave);
        Row(table, "Group", this.group);
        Row(table, "Signal", this.signal);
        Row(table, "Bit", this.bit);
        Row(table, "Name", this.name);
        var add = new Button { Text = iomf.ioma("Add") };
        add.Click += (s, e) => this.Add();
        var close = new Button { Text = iomf.ioma("Close") };
        close.Click += (s, e) => this.Hide();
        var buttons = new FlowLayoutPanel { AutoSize = true };
        buttons.Controls.AddRange(new Control[] { add, close });
        table.Controls.Add(buttons);
        table.SetColumnSpan(buttons, 2);
        this.Controls.Add(table);
        this.AcceptButton = add;
        this.input.CheckedChanged += (s, e) => this.owner.ShowPage(this.ioma);
    }

    /// <summary>True while the dialog adds inputs.</summary>
    public bool ioma
    {
        get { return this.input.Checked; }
    }

    void Add()
    {
        string symbol = string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", this.slave.Value, this.group.Value, this.signal.Value, this.bit.Value);
        string text = this.name.Text.Trim().Length > 0 ? this.name.Text.Trim() : symbol;
        if (!this.owner.AddSymbol(symbol, text, this.ioma))
            return;
        // The next bit follows, so consecutive bits are added quickly.
        if (this.bit.Value < this.bit.Maximum)
            this.bit.Value++;
        this.name.Clear();
    }

    static NumericUpDown Number(int max)
    {
        return new NumericUpDown { Minimum = 0, Maximum = max, Width = 80 };
    }

    static void Row(TableLayoutPanel table, string key, Control control)
    {
        table.Controls.Add(new Label { Text = key.Length > 0 ? iomf.ioma(key) : "", AutoSize = true, Anchor = AnchorStyles.Left });
        table.Controls.Add(control);
    }
}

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

/// <summary>
/// Preprocessor manager of a device position: edits the preprocessor settings of the device (shown in a
/// property grid) that the configuration's preprocessor list holds; read only when asked.
/// </summary>
public class iomapc : Form
{
    public iomapc(object preprocessors, bool readOnly, object deviceSettings)
    {
        this.Text = iomf.ioma("Preprocessors");
        this.StartPosition = FormStartPosition.CenterParent;
        this.ShowInTaskbar = false;
        this.ClientSize = new Size(480, 520);
        var grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, SelectedObject = deviceSettings ?? preprocessors };
        grid.Enabled = !readOnly;
        var ok = new Button { Text = iomf.ioma("OK"), DialogResult = DialogResult.OK, Enabled = !readOnly };
        var cancel = new Button { Text = iomf.ioma("Cancel"), DialogResult = DialogResult.Cancel };
        var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
        bar.Controls.AddRange(new Control[] { cancel, ok });
        this.Controls.Add(grid);
        this.Controls.Add(bar);
        this.AcceptButton = ok;
        this.CancelButton = cancel;
    }
}
