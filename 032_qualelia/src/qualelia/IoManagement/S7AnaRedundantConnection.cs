/*
 * Edits one connection of a redundant S7 configuration, chosen by index, and can test that
 * connection or scan the bus on a thread-pool thread. InitDisplay copies the entry and its
 * per-index name, soft-redundancy flag and operand into the fields, SaveConfig writes them back,
 * and the embedded connector control handles the address part. Test and scan both save first, then
 * run a diagnose command through RunDiagnose; results return through Report and Finished, which
 * switch to the GUI thread. Two busy flags and a shared abort flag turn a second click into an
 * abort, and history links can fill in an address and start a test.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using qualelia.IoManagement;
using qualelia.IoConfiguration;
using qualelia;
using qualelia.Logging;
using System.Threading;
using qualelia.Utility;

namespace qualelia.IoManagement
{
    internal partial class S7AnaRedundantConnection : System.Windows.Forms.UserControl, IConfigControl, IQualeliaCallback
    {
        /// <summary>
        /// Raised on every text change of the name box, so a host sees edits while they are typed.
        /// </summary>
        public event EventHandler NameChanged;

        public string TextBoxConnectionName
        {
            get 
            {
                return _tbConnName.Text; 
            }
        }

        public S7AnaRedundantConnection()
        {
            InitializeComponent();
            this.Dock = DockStyle.Fill;
            _dummyCpuNamesHolder = DummyCpuNamesHolder.Create(_cbDummyCPUName);
            _connector = new ConnectorControl(false);
            _connector.Anchor = _panelConfig.Anchor;
            _connector.Size = _panelConfig.Size;
            // The connector's own test and scan buttons are wired to this control's handlers, so
            // both jobs start here.
            _connector._buttonTest.Click += new EventHandler(_buttonTest_Click);
            _connector._buttonScan.Click += new EventHandler(_buttonScan_Click);
            _connector.LayoutHeightChanged += new EventHandler(OnConnectorHeightChanged);
            _panelConfig.Controls.Add(_connector);
            _historyBox = new HistoryBox();
            _historyBox.Dock = DockStyle.Fill;
            _historyBox.ReadOnly = true;
            _historyBox.BackColor = Color.White;
            _historyBox.LinkClicked += new LinkClickedEventHandler(OnHistoryLinkClicked);
            _historyBox.SetHint(-1, MultiLanguageStrings.GetString("ClickToConnectToCPU"));
            _historyBox.SetHint(5, MultiLanguageStrings.GetString("CannotConnectToDevice"));
            _panelHistory.Controls.Add(_historyBox);
            _cbConnTyp.Items.AddRange(new object[] {
                MultiLanguageStrings.GetString("PGConnection"),
                MultiLanguageStrings.GetString("OPConnection"),
                MultiLanguageStrings.GetString("Other")});
            // The starting height is kept so OnConnectorHeightChanged can work out how far the
            // connector grew or shrank.
            _panelHeight = _connector.Height;
            // The active-CPU label and the operand box are enabled only while the soft-redundancy
            // box is checked.
            _lbActiveCpuBit.DataBindings.Add(new Binding("Enabled", _ckEnableSoftRed, "Checked"));
            _tbSoftRedOperand.DataBindings.Add(new Binding("Enabled", _ckEnableSoftRed, "Checked"));
        }

        public void InitDisplay(IOConfigurationBase ioConfig, int index)
        {
            // The history is kept when the same configuration is shown with another index and
            // cleared only when the configuration object changes.
            if (_ioConfig != ioConfig)
                _historyBox.Clear();

            _index = index;

            _ioConfig = ioConfig as S7AnaRedundantIo;
            _conn = _ioConfig.GetS7Config(index);
            _tbConnName.Text = _ioConfig.ConnectionNames[index];
            _dummyCpuNamesHolder.CpuName = _ioConfig.CPUName;
            // Only the first connection may edit the CPU name; SaveConfig writes it back only
            // while the holder is enabled.
            _dummyCpuNamesHolder.Enabled = index == 0;
            // The type index maps to the three items added in the constructor, in that order.
            _cbConnTyp.SelectedIndex = _conn.ConnTyp;
            // Milliseconds to seconds: 5000 shows as 5. The designer limits the editor to 1–30
            // seconds.
            _numUpDownTimeout.Value = _conn.Timeout / 1000;
            _connector.InitDisplay(_conn);
            // Setting the index raises ConnModeChanged, which passes the mode on to the connector.
            _cbConnMode.SelectedIndex = (int)_conn.ConnMode;
            _ckEnableSoftRed.Checked = _ioConfig.UseSoftRed[index];
            // Name, soft-redundancy flag and operand are arrays indexed like the connections, so
            // _index picks this connection's slot.
            _tbSoftRedOperand.Text = _ioConfig.SoftRedOperand[index].GetLocalizedName();
        }

        public void SaveConfig()
        {
            if (_ioConfig.IsReadOnly) return;
            _conn.ConnMode = (IoConfiguration.S7ConnMode)_cbConnMode.SelectedIndex;

            _conn.ConnTyp = _cbConnTyp.SelectedIndex;
            _conn.Timeout = Convert.ToInt32(_numUpDownTimeout.Value) * 1000;
            // The connector writes its address fields into the same entry that this method fills.
            _connector.SaveConfig(_conn);
            if (_dummyCpuNamesHolder.Enabled)
                _ioConfig.CPUName = _dummyCpuNamesHolder.CpuName;

            // Uses the index kept by InitDisplay, so that call must come first.
            _ioConfig.ConnectionNames[_index] = _tbConnName.Text;
            _ioConfig.UseSoftRed[_index] = _ckEnableSoftRed.Checked;
            _ioConfig.SoftRedOperand[_index].SetName(_tbSoftRedOperand.Text);
        }

        public void EnableConfig(bool disable)
        {
            _dummyCpuNamesHolder.Enabled = !disable;
            _tbConnName.ReadOnly = disable;
            _dummyCpuNamesHolder.Enabled = !disable;
            _cbConnTyp.Enabled = !disable;
            GuiUtils.EnableNumericEditor(_numUpDownTimeout, disable, 1);
            _cbConnMode.Enabled = !disable;
            _ckEnableSoftRed.Enabled = !disable;
            _tbSoftRedOperand.ReadOnly = disable;
            _connector.SetEnableState(disable);
        }

        public void SetDeviceName(string name)
        {
            _dummyCpuNamesHolder.CpuName = name;
        }

        public void Finished()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(Finished));
                return;
            }
            // Clears both busy flags and the abort flag, since this ends either a test or a scan.
            _busyAnalyze = false;
            _busyConnection = false;
            _testAbort = false;
            _connector._buttonTest.Enabled = true;
            _connector._buttonScan.Enabled = true;
            _connector._buttonScan.Text = MultiLanguageStrings.GetString("StrScan");
            _connector._buttonTest.Text = MultiLanguageStrings.GetString("StrTest");
            Helpers.Win.Cursor = Cursors.Default;
            _historyBox.Cursor = Cursors.Default;
        }

        public void Report(qualeliaMessageType msgType, string msg, bool pbrDone)
        {
            // The check runs before the switch to the GUI thread, so on a worker the exception
            // unwinds through the running command.
            if (_testAbort)
            {
                _testAbort = false;
                throw new Exception("Aborted by user");
            }
            if (InvokeRequired)
            {
                Invoke(new ReportDelegate(Report), new object[] { msgType, msg, pbrDone });
                return;
            }
            _historyBox.Report(msgType, msg, pbrDone);
        }

        private void _buttonTest_Click(object sender, EventArgs e)
        {
            // While a test runs, a click only sets the abort flag that the next Report call acts
            // on.
            if (_busyAnalyze)
            {
                _testAbort = true;
                return;
            }
            SaveConfig();
            IDiagnoseProvider provider = Helpers.Win.GetDiagnoseProvider(true);
            if (provider == null)
                return;
            _testAbort = false;
            _busyAnalyze = true;
            // The test button stays enabled to serve as the abort button, and scan is locked out
            // until Finished.
            _connector._buttonTest.Enabled = true;
            _connector._buttonTest.Text = MultiLanguageStrings.GetString("StrAbort");
            _connector._buttonScan.Enabled = false;
            _historyBox.Text = "";

            ThreadPool.QueueUserWorkItem(new WaitCallback(Analyze), provider);
            Helpers.Win.Cursor = Cursors.WaitCursor;
            _historyBox.Cursor = Cursors.WaitCursor;
        }

        private void Analyze(object state)
        {
            RunDiagnose(state, DiagCommandType.S7AnaTestConnection);
        }

        private void _buttonScan_Click(object sender, EventArgs e)
        {
            // Scan and test share _testAbort, so the running job's button sets the same flag
            // either way.
            if (_busyConnection)
            {
                _testAbort = true;
                return;
            }
            SaveConfig();
            IDiagnoseProvider provider = Helpers.Win.GetDiagnoseProvider(true);
            if (provider == null)
                return;
            _testAbort = false;
            _busyConnection = true;
            _connector._buttonTest.Enabled = false;
            _connector._buttonScan.Text = MultiLanguageStrings.GetString("StrAbort");
            _historyBox.Text = "";

            ThreadPool.QueueUserWorkItem(new WaitCallback(Scan), provider);
            Helpers.Win.Cursor = Cursors.WaitCursor;
            _historyBox.Cursor = Cursors.WaitCursor;
        }

        private void Scan(object state)
        {
            RunDiagnose(state, DiagCommandType.S7AnaScanBus);
        }

        /// <summary>
        /// Shared body of both worker methods. The provider is the work item state; any exception
        /// is written as an error line, then Finished resets the buttons and cursors.
        /// </summary>
        private void RunDiagnose(object state, DiagCommandType command)
        {
            IDiagnoseProvider3 provider = state as IDiagnoseProvider3;
            SyncHelper helper = new SyncHelper(this);
            try
            {
                S7AnaArgs args = new S7AnaArgs(_ioConfig.DeviceNr, _conn, helper);
                provider.DoCommand(command, args);
            }
            catch (Exception ex)
            {
                // Cleared first, or the Report call below would throw again instead of writing the
                // message.
                _testAbort = false;
                Report(qualeliaMessageType.Error, ex.Message, false);
                Finished();
            }
        }

        private void OnHistoryLinkClicked(object sender, LinkClickedEventArgs e)
        {
            // Link text must hold a name, '#', then three ';'-separated parts: "N#a;b;c" gives the
            // caption N and the address parts a, b, c. Shorter text is ignored and a fourth part
            // is dropped.
            string[] parts = e.LinkText.Split(new char[] { '#' });
            if (parts.Length < 2)
                return;
            string[] target = parts[1].Split(new char[] { ';' });
            if (target.Length < 3)
                return;
            _connector.SetAddress(target[0], target[1], target[2]);
            // The address is filled in even during a job; the prompt to test appears only when the
            // test button is enabled and no job runs.
            if (!_connector._buttonTest.Enabled || _busyAnalyze || _busyConnection)
                return;
            if (MessageBox.Show(Helpers.Win, MultiLanguageStrings.GetString("StrS7TestConnection", parts[0]), "",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                _buttonTest_Click(this, EventArgs.Empty);
            }
        }

        private void OnConnectorHeightChanged(object sender, EventArgs e)
        {
            // The history panel's bottom edge stays fixed: if the connector grows from 100 to 140,
            // diff is 40, so the config panel grows 40, the panels below move down 40, and the
            // history moves down 40 and shrinks 40.
            int diff = _connector.Height - _panelHeight;
            _panelConfig.Height += diff;
            _pSoftRed.Top += diff;
            _pCpu.Top += diff;
            _panelHistory.Top += diff;
            _panelHistory.Height -= diff;
            _panelHeight = _connector.Height;
        }

        private void ConnModeChanged(object sender, EventArgs e)
        {
            // The index is cast to the mode enum, so the combo items must stay in the enum's
            // order.
            _connector.ConnMode = (IoConfiguration.S7ConnMode)_cbConnMode.SelectedIndex;
        }

        private void OnTextBoxNameChanged(object sender, EventArgs e)
        {
            if (NameChanged != null)
                NameChanged(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S7AnaRedundantConnection));
            this._label6 = new System.Windows.Forms.Label();
            this._cbConnTyp = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this._panelHistory = new System.Windows.Forms.Panel();
            this._numUpDownTimeout = new System.Windows.Forms.NumericUpDown();
            this._panelConfig = new System.Windows.Forms.Panel();
            this._pGeneral = new System.Windows.Forms.Panel();
            this._cbConnMode = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this._tbConnName = new System.Windows.Forms.TextBox();
            this._pCpu = new System.Windows.Forms.Panel();
            this._cbDummyCPUName = new System.Windows.Forms.ComboBox();
            this._pSoftRed = new System.Windows.Forms.Panel();
            this._lbActiveCpuBit = new System.Windows.Forms.Label();
            this._tbSoftRedOperand = new System.Windows.Forms.TextBox();
            this._ckEnableSoftRed = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this._numUpDownTimeout)).BeginInit();
            this._pGeneral.SuspendLayout();
            this._pCpu.SuspendLayout();
            this._pSoftRed.SuspendLayout();
            this.SuspendLayout();
            // 
            // label6
            // 
            resources.ApplyResources(this._label6, "label6");
            this._label6.Name = "label6";
            // 
            // cbConnType
            // 
            resources.ApplyResources(this._cbConnTyp, "cbConnType");
            this._cbConnTyp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbConnTyp.Name = "cbConnType";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // pnlStatus
            // 
            resources.ApplyResources(this._panelHistory, "pnlStatus");
            this._panelHistory.Name = "pnlStatus";
            // 
            // spTimeout
            // 
            resources.ApplyResources(this._numUpDownTimeout, "spTimeout");
            this._numUpDownTimeout.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this._numUpDownTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._numUpDownTimeout.Name = "spTimeout";
            this._numUpDownTimeout.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // pnlConfig
            // 
            resources.ApplyResources(this._panelConfig, "pnlConfig");
            this._panelConfig.Name = "pnlConfig";
            // 
            // pnlGeneral
            // 
            resources.ApplyResources(this._pGeneral, "pnlGeneral");
            this._pGeneral.Controls.Add(this._cbConnMode);
            this._pGeneral.Controls.Add(this.label2);
            this._pGeneral.Controls.Add(this.label1);
            this._pGeneral.Controls.Add(this._tbConnName);
            this._pGeneral.Controls.Add(this._cbConnTyp);
            this._pGeneral.Controls.Add(this._numUpDownTimeout);
            this._pGeneral.Controls.Add(this.label4);
            this._pGeneral.Controls.Add(this.label5);
            this._pGeneral.Name = "pnlGeneral";
            // 
            // cbConnMode
            // 
            this._cbConnMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbConnMode.Items.AddRange(new object[] {
            resources.GetString("cbConnMode.Items"),
            resources.GetString("cbConnMode.Items1")});
            resources.ApplyResources(this._cbConnMode, "cbConnMode");
            this._cbConnMode.Name = "cbConnMode";
            this._cbConnMode.SelectedIndexChanged += new System.EventHandler(this.ConnModeChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbConnName
            // 
            resources.ApplyResources(this._tbConnName, "tbConnName");
            this._tbConnName.Name = "tbConnName";
            this._tbConnName.TextChanged += new System.EventHandler(this.OnTextBoxNameChanged);
            // 
            // pnlCpu
            // 
            resources.ApplyResources(this._pCpu, "pnlCpu");
            this._pCpu.Controls.Add(this._cbDummyCPUName);
            this._pCpu.Controls.Add(this._label6);
            this._pCpu.Name = "pnlCpu";
            // 
            // cbDummyCpu
            // 
            resources.ApplyResources(this._cbDummyCPUName, "cbDummyCpu");
            this._cbDummyCPUName.FormattingEnabled = true;
            this._cbDummyCPUName.Name = "cbDummyCpu";
            // 
            // pnlSoftRed
            // 
            resources.ApplyResources(this._pSoftRed, "pnlSoftRed");
            this._pSoftRed.Controls.Add(this._lbActiveCpuBit);
            this._pSoftRed.Controls.Add(this._tbSoftRedOperand);
            this._pSoftRed.Controls.Add(this._ckEnableSoftRed);
            this._pSoftRed.Name = "pnlSoftRed";
            // 
            // lbActiveCpuBit
            // 
            resources.ApplyResources(this._lbActiveCpuBit, "lbActiveCpuBit");
            this._lbActiveCpuBit.Name = "lbActiveCpuBit";
            // 
            // tbSoftRedOperand
            // 
            resources.ApplyResources(this._tbSoftRedOperand, "tbSoftRedOperand");
            this._tbSoftRedOperand.Name = "tbSoftRedOperand";
            // 
            // ckUseSoftRed
            // 
            resources.ApplyResources(this._ckEnableSoftRed, "ckUseSoftRed");
            this._ckEnableSoftRed.Name = "ckUseSoftRed";
            this._ckEnableSoftRed.UseVisualStyleBackColor = true;
            // 
            // S7AnaRedundantConnection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._pSoftRed);
            this.Controls.Add(this._pCpu);
            this.Controls.Add(this._panelHistory);
            this.Controls.Add(this._panelConfig);
            this.Controls.Add(this._pGeneral);
            this.Name = "S7AnaRedundantConfigControl";
            ((System.ComponentModel.ISupportInitialize)(this._numUpDownTimeout)).EndInit();
            this._pGeneral.ResumeLayout(false);
            this._pGeneral.PerformLayout();
            this._pCpu.ResumeLayout(false);
            this._pCpu.PerformLayout();
            this._pSoftRed.ResumeLayout(false);
            this._pSoftRed.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label _label6;
        private System.Windows.Forms.ComboBox _cbConnTyp;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel _panelHistory;
        private System.Windows.Forms.NumericUpDown _numUpDownTimeout;
        private System.Windows.Forms.Panel _panelConfig;
        private ConnectorControl _connector;
        private System.Windows.Forms.Panel _pGeneral;
        private System.Windows.Forms.ComboBox _cbConnMode;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox _tbConnName;
        private System.Windows.Forms.Panel _pCpu;
        private DummyCpuNamesHolder _dummyCpuNamesHolder;
        private System.Windows.Forms.ComboBox _cbDummyCPUName;
        private System.ComponentModel.IContainer components;
        private HistoryBox _historyBox;
        private S7AnaRedundantIo _ioConfig;
        private CS7PCCPConfig _conn;
        private System.Windows.Forms.Panel _pSoftRed;
        private System.Windows.Forms.Label _lbActiveCpuBit;
        private System.Windows.Forms.TextBox _tbSoftRedOperand;
        private System.Windows.Forms.CheckBox _ckEnableSoftRed;
        /// <summary>
        /// _busyAnalyze marks a running test and _busyConnection a running scan; both are set by
        /// the button handlers and cleared in Finished.
        /// </summary>
        bool _busyAnalyze = false, _busyConnection = false;
        bool _testAbort = false;
        /// <summary>
        /// Connector height at the last adjustment; the base for the next difference.
        /// </summary>
        int _panelHeight;
        int _index;

        private delegate void ReportDelegate(qualeliaMessageType msgType, string msg, bool pbrDone);
    }
}
