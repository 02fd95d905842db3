/*
 * A WinForms editor panel for a connection configuration whose target is either a Sinumerik or an
 * S7 over TCP, chosen by the constructor flag. ioma(iocalv) copies the connection mode, timeout,
 * PC/CP settings and, for Sinumerik, an ADB name from the configuration into the controls. ioma()
 * writes them back unless the configuration is read-only. The test button first saves the
 * controls, then asks a diagnose provider to run a network diagnostic. Its messages come back
 * through the nested callback into the status box, which checks a pending-abort flag before each
 * report.
 */
using qualelia;
using qualelia.IoConfiguration;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

internal class iomacr : UserControl
{
    private iocbdn _config = null;
    private iomaq _statusBox = null;
    private CS7PCCPConfig _pccpConfig = null;
    private iomaed _pccpEditor = null;
    private bool _isSinumerik;
    private iomacy _adbSelector;
    /// <summary>
    /// _loading stops OnConnModeChanged from pushing the mode into the editor while a configuration
    /// is being loaded. _testRunning turns the test button into an abort button.
    /// </summary>
    private bool _loading = false, _testRunning = false;
    /// <summary>
    /// Set by a second test-button click during a test; DiagCallback.Report reads it, clears it and
    /// throws to stop the diagnostic.
    /// </summary>
    public bool iomi = false;
    private IContainer components = null;
    private Panel pnlStatus;
    private Panel pnlConn;
    private NumericUpDown numTimeout;
    private Label lbConnMode;
    private Label lbTimeout;
    private Panel pnlPccpConfig;
    private ComboBox cbConnMode;
    private Panel pnlAdb;
    private ComboBox cbDummyAdb;
    private Label label1;

    public iomacr(bool a)
    {
        InitializeComponent();
        _isSinumerik = a;
        Dock = DockStyle.Fill;
        // All later ADB name reads and writes go through the selector returned here rather than
        // the designer combo box.
        _adbSelector = iomacy.ReplaceComboBox(cbDummyAdb);

        _statusBox = new iomaq();
        _statusBox.Dock = DockStyle.Fill;
        _statusBox.ReadOnly = true;
        _statusBox.BackColor = Color.White;
        _statusBox.LinkClicked += OnStatusLinkClicked;
        pnlStatus.Controls.Add(_statusBox);

        _pccpEditor = new iomaed(a ? iomaed.hf.Sinumerik : iomaed.hf.S7isoonTCP);
        _pccpEditor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        _pccpEditor.btDescription.Click += OnTestButtonClick;
        _pccpEditor.ControlChanged += OnPccpEditorResized;
        pnlPccpConfig.Size = _pccpEditor.Size;
        pnlPccpConfig.Controls.Add(_pccpEditor);
        cbConnMode.Items.Clear();
        // The item order must match S7ConnMode's numeric values, since the selected index is cast
        // to and from that enum directly.
        cbConnMode.Items.AddRange(new object[]{"TCP/IP", "PC/CP"});
        cbConnMode.SelectedIndexChanged += OnConnModeChanged;
        pnlAdb.Visible = a;
        // Puts the button into its idle state, with the "StrTest" text, enabled and with default
        // cursors.
        OnTestFinished();
    }

    public Control EditorControl { get { return this; } }
    public void ioma(IDiagnoseProvider a, List<DiagnoseRequest> b, ref int count) { }

    public void ioma(object[] a) { }

    public void ioma(iocalv a)
    {
        _loading = true;
        _config = a as iocbdn;
        // If the configuration is not an iocbdn, _config stays null and the save and test paths
        // return early.
        if (_config == null)
            return;
        if (_isSinumerik)
        {
            var adb = _config as iocbdp;
            if (adb != null)
                _adbSelector.ioma = adb.AdbName;
        }
        _pccpConfig = _config.ioce;
        cbConnMode.SelectedIndex = (int)_pccpConfig.ConnMode;
        // Timeout is held in milliseconds but shown in seconds, so a stored 5000 shows as 5.
        numTimeout.Value = (decimal)(_pccpConfig.Timeout / 1000);
        _statusBox.Clear();
        _pccpEditor.SetValues(_pccpConfig);
        _loading = false;
    }

    public void ioma()
    {
        // Read-only configurations are never written back.
        if (_config == null || _config.IsReadOnly)
            return;
        _pccpConfig.ConnMode = (S7ConnMode)cbConnMode.SelectedIndex;
        // Reverses the load conversion, so 5 in the box is stored as 5000.
        _pccpConfig.Timeout = Convert.ToInt32(numTimeout.Value) * 1000;
        if (_isSinumerik)
        {
            var adb = _config as iocbdp;
            if (adb != null)
                adb.AdbName = _adbSelector.ioma;
        }
        _pccpEditor.GetValues(_pccpConfig);
    }

    /// <summary>
    /// When a is true, every input is locked; numTimeout is passed through iomjm.ioma instead of
    /// setting Enabled.
    /// </summary>
    public void ioma(bool a)
    {
        cbConnMode.Enabled = !a;
        iomjm.ioma(numTimeout, a, 1);
        _adbSelector.Enabled = !a;
        _pccpEditor.SetReadOnly(a);
    }

    public void ioma(string a)
    {
        _adbSelector.ioma = a;
    }

    private void OnStatusLinkClicked(object a, LinkClickedEventArgs b)
    {
        try
        {
            // Only the part after the first '#' is started as a process. Link text without '#'
            // does nothing, and a failure to start is ignored.
            var urls = b.LinkText.Split('#');
            if(urls.Length > 1)
                Process.Start(urls[1]);
        }
        catch (Exception) { }
    }

    private void OnPccpEditorResized(object sender, EventArgs e)
    {
        // For non-Sinumerik targets the panel is made 3 pixels taller than the editor.
        pnlPccpConfig.Height = _pccpEditor.Height + (_isSinumerik ? 0 : 3);
    }

    private void OnConnModeChanged(object sender, EventArgs e)
    {
        S7ConnMode mode = (S7ConnMode)cbConnMode.SelectedIndex;
        // During loading the editor gets the mode through SetValues instead.
        if (_loading)
            return;
        if (_pccpEditor.connMode != mode)
            _pccpEditor.connMode = mode;
    }

    private void OnTestFinished()
    {
        try
        {
            // The diagnostic callback may call this off the UI thread, so the call is re-run on
            // the UI thread.
            if (InvokeRequired)
            {
                Invoke(new Action(OnTestFinished));
                return;
            }
            iomjp.ape.Cursor = Cursors.Default;
            _statusBox.Cursor = Cursors.Default;
        }
        catch (Exception) { }

        if (InvokeRequired)
        {
            Invoke(new MethodInvoker(OnTestFinished));
            return;
        }
        _testRunning = false;
        iomi = false;
        _pccpEditor.btDescription.Enabled = true;
        _pccpEditor.btDescription.Text = global::iomf.ioma("StrTest");
        iomjp.ape.Cursor = Cursors.Default;
        _statusBox.Cursor = Cursors.Default;
    }

    private void OnTestButtonClick(object a, EventArgs b)
    {
        // A click during a running test only requests an abort, which takes effect at the
        // diagnostic's next Report.
        if (_testRunning)
        {
            iomi = true;
            return;
        }
        // Saves the on-screen values first, so the test uses what the user sees.
        ioma();
        // With no provider nothing starts, and the button keeps its test text.
        if (iomjp.ape.iomhb(true) == null)
            return;
        iomi = false;
        _testRunning = true;
        _pccpEditor.btDescription.Enabled = true;
        _pccpEditor.btDescription.Text = global::iomf.ioma("StrAbort");
        RunDiagnostics();
    }

    private void RunDiagnostics()
    {
        if (_config == null)
            return;
        var _diagcallback = new DiagCallback(this);
        var provider = iomjp.ape.iomhb(true) as IDiagnoseProvider3;
        // A provider lacking IDiagnoseProvider3 ends the test at once through Finished.
        if (provider == null)
        {
            _diagcallback.Finished();
            return;
        }

        iomjp.ape.Cursor = Cursors.WaitCursor;
        _statusBox.Cursor = Cursors.WaitCursor;
        _statusBox.Clear();

        try
        {
            var args = new S7AnaArgs(0, _config.ioce, _diagcallback);
            // A false result finishes the test here. On true, the idle state returns only when the
            // callback's Finished is called.
            if (!(bool)provider.DoCommandEx(_isSinumerik ? DiagCommandType.qualeliaHwNetSinDiag :
                DiagCommandType.qualeliaHwNetS7tcpDiag, args))
                _diagcallback.Finished();
        }
        catch (Exception ex)
        {
            // The exception message is shown as an error, then the idle state is restored.
            _diagcallback.Report(qualeliaMessageType.Error, ex.Message, false);
            _diagcallback.Finished();
        }
    }

    protected override void Dispose(bool a)
    {
        if (a && (components != null))
            components.Dispose();
        base.Dispose(a);
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources =
            new System.ComponentModel.ComponentResourceManager(typeof(iomacr));
        pnlStatus = new System.Windows.Forms.Panel();
        pnlConn = new System.Windows.Forms.Panel();
        cbConnMode = new System.Windows.Forms.ComboBox();
        numTimeout = new System.Windows.Forms.NumericUpDown();
        lbConnMode = new System.Windows.Forms.Label();
        lbTimeout = new System.Windows.Forms.Label();
        pnlPccpConfig = new System.Windows.Forms.Panel();
        pnlAdb = new System.Windows.Forms.Panel();
        cbDummyAdb = new System.Windows.Forms.ComboBox();
        label1 = new System.Windows.Forms.Label();
        pnlConn.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(numTimeout)).BeginInit();
        pnlAdb.SuspendLayout();
        SuspendLayout();
        // 
        // pnlStatus
        // 
        resources.ApplyResources(pnlStatus, "pnlStatus");
        pnlStatus.Name = "pnlStatus";
        // 
        // pnlConn
        // 
        pnlConn.Controls.Add(cbConnMode);
        pnlConn.Controls.Add(numTimeout);
        pnlConn.Controls.Add(lbConnMode);
        pnlConn.Controls.Add(lbTimeout);
        resources.ApplyResources(pnlConn, "pnlConn");
        pnlConn.Name = "pnlConn";
        // 
        // cbConnMode
        // 
        cbConnMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        resources.ApplyResources(cbConnMode, "cbConnMode");
        cbConnMode.Name = "cbConnMode";
        // 
        // numTimeout
        // 
        resources.ApplyResources(numTimeout, "numTimeout");
        numTimeout.Name = "numTimeout";
        // 
        // lbConnMode
        // 
        resources.ApplyResources(lbConnMode, "lbConnMode");
        lbConnMode.Name = "lbConnMode";
        // 
        // lbTimeout
        // 
        resources.ApplyResources(lbTimeout, "lbTimeout");
        lbTimeout.Name = "lbTimeout";
        // 
        // pnlPccpConfig
        // 
        resources.ApplyResources(pnlPccpConfig, "pnlPccpConfig");
        pnlPccpConfig.Name = "pnlPccpConfig";
        // 
        // pnlAdb
        // 
        pnlAdb.Controls.Add(cbDummyAdb);
        pnlAdb.Controls.Add(label1);
        resources.ApplyResources(pnlAdb, "pnlAdb");
        pnlAdb.Name = "pnlAdb";
        // 
        // cbDummyAdb
        // 
        resources.ApplyResources(cbDummyAdb, "cbDummyAdb");
        cbDummyAdb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        cbDummyAdb.Name = "cbDummyAdb";
        // 
        // label1
        // 
        resources.ApplyResources(label1, "label1");
        label1.Name = "label1";
        // 
        // SinamicsConnControl
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(pnlStatus);
        Controls.Add(pnlAdb);
        Controls.Add(pnlPccpConfig);
        Controls.Add(pnlConn);
        Name = "SinamicsConnControl";
        pnlConn.ResumeLayout(false);
        pnlConn.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(numTimeout)).EndInit();
        pnlAdb.ResumeLayout(false);
        pnlAdb.PerformLayout();
        ResumeLayout(false);

    }

    /// <summary>
    /// Derives from MarshalByRefObject so it can be passed by reference across an application
    /// domain or remoting boundary.
    /// </summary>
    private class DiagCallback : MarshalByRefObject, qualelia.IQualeliaCallback
    {
        private iomacr owner;
        public DiagCallback(iomacr control) { owner = control; }

        public void Finished()
        {
            if (owner != null)
                owner.OnTestFinished();
        }

        public void Report(qualelia.qualeliaMessageType type, string message, bool flag)
        {
            // A pending abort is consumed here, and the thrown exception unwinds the diagnostic
            // code that called Report, so that message is never shown.
            if (owner != null && owner.iomi)
            {
                owner.iomi = false;
                throw new Exception("Aborted by user");
            }
            // Reports are marshalled to the UI thread before being appended to the status box.
            if (owner.InvokeRequired)
            {
                owner.Invoke(new Action<qualelia.qualeliaMessageType, string, bool>(Report), type, message, flag);
                return;
            }
            owner._statusBox.ioma(type, message, flag);
        }
    }
}
