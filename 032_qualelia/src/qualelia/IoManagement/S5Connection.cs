/*
 * Edits one S5 connection entry of an I/O configuration and tests it without blocking the window.
 * InitDisplay loads the entry into the fields, SaveConfig writes them back, and the test button
 * saves, then runs a diagnose command on a thread-pool thread. Progress returns through Report and
 * the end through Finished, and both switch to the GUI thread. _running and _abortRequested are
 * shared by the button handler and the worker; an abort works by making the next Report call
 * throw.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using qualelia.IoManagement;
using qualelia.IoConfiguration;
using qualelia;
using qualelia.Logging;
using System.Threading;
using qualelia.Utility;
using DevExpress.XtraEditors;

namespace qualelia.IoManagement
{
    public partial class S5Connection : System.Windows.Forms.UserControl, IConfigControl, IQualeliaCallback
    {
        /// <summary>
        /// The history box is built here and not by the designer; it fills the status panel and
        /// receives the test output.
        /// </summary>
        public S5Connection()
        {
            InitializeComponent();
            this.Dock = DockStyle.Fill;
            _historyBox = new HistoryBox();
            _historyBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _historyBox.ReadOnly = true;
            _historyBox.BackColor = Color.White;
            _historyBox.Dock = DockStyle.Fill;
            _panelStatus.Controls.Add(_historyBox);
        }

        /// <summary>
        /// Must run before SaveConfig or a test, since it sets the configuration object and the
        /// connection entry that both use.
        /// </summary>
        public void InitDisplay(IOConfigurationBase ioConfig, int index)
        {
            _historyBox.Clear();
            _ioConfig = ioConfig;
            _conn = _ioConfig.GetS7Config(index);
            _textBoxAddress.Text = _conn.Dest;
            // The entry keeps the timeout in milliseconds and the editor shows seconds, so 3000
            // shows as 3; integer division drops a remainder, so 2500 shows as 2.
            _numericUpDownTimeout.Value = _conn.Timeout / 1000;
        }   

        public void SaveConfig()
        {
            // A read-only configuration is left untouched, so a test then uses the values last
            // stored.
            if (_ioConfig.IsReadOnly) return;
            _conn.Dest = _textBoxAddress.Text;
            _conn.Timeout = Convert.ToInt32(_numericUpDownTimeout.Value) * 1000;
            // Saving always marks the entry as S5 and blanks the gateway, subnet, access point and
            // the configuration's CPU name, which this control has no fields for.
            _conn.ConnMode = IoConfiguration.S7ConnMode.S5;
            _conn.GatewayAddress = "";
            _conn.SubnetIdAsString = "";
            _conn.AccessPoint = "";
            _ioConfig.CPUName = "";
        }

        public void EnableConfig(bool disable)
        {
            _textBoxAddress.ReadOnly = disable;
            GuiUtils.EnableNumericEditor(_numericUpDownTimeout, disable, 1);

            _buttonTest.Enabled = !disable;
        }

        public void SetDeletableNames(string[] names)
        {

        }

        public void SetDeviceName(string name)
        {

        }

        #region Helper functions
        private void _buttonTest_Click(object sender, EventArgs e)
        {
            // A second click during a test only requests an abort, which the worker meets at its
            // next Report call.
            if (_running)
            {
                _abortRequested = true;
                return;
            }
            // The test uses the values on screen, so they are saved first; without a diagnose
            // provider nothing starts.
            SaveConfig();
            IDiagnoseProvider provider = Helpers.Win.GetDiagnoseProvider(true);
            if (provider == null)
                return;
            _abortRequested = false;
            _running = true;
            _buttonTest.Text = MultiLanguageStrings.GetString("StrAbort");
            _historyBox.Text = "";

            ThreadPool.QueueUserWorkItem(new WaitCallback(Analyze), provider);
            Helpers.Win.Cursor = Cursors.WaitCursor;
            _historyBox.Cursor = Cursors.WaitCursor;
        }

        /// <summary>
        /// Runs on the thread pool. Any exception that leaves the command, including the one Report
        /// throws on abort, is written as an error line before Finished resets the buttons and
        /// cursors.
        /// </summary>
        private void Analyze(object state)
        {
            IDiagnoseProvider3 provider = state as IDiagnoseProvider3;
            SyncHelper helper = new SyncHelper(this);
            try
            {
                S7AnaArgs args = new S7AnaArgs(_ioConfig.DeviceNr, _conn, helper);
                provider.DoCommand(DiagCommandType.S7AnaTestConnection, args);
            }
            catch (Exception ex)
            {
                // Cleared first, or the Report call below would throw again instead of writing the
                // message.
                _abortRequested = false;
                Report(qualeliaMessageType.Error, ex.Message, false);
                Finished();
            }
        }

        //In GUI Thread
        public void Finished()
        {
            // Invoke is synchronous, so a worker calling this waits until the GUI thread has reset
            // the state.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(Finished));
                return;
            }
            _running = false;
            _abortRequested = false;
            _buttonTest.Enabled = true;
            _buttonTest.Text = MultiLanguageStrings.GetString("StrTest");
            Helpers.Win.Cursor = Cursors.Default;
            _historyBox.Cursor = Cursors.Default;
        }

        //Kann auch von Non GUI Thread aufgerufen werden
        //GUI muss Callback anbieten
        public void Report(qualeliaMessageType msgType, string msg, bool pbrDone)
        {
            // The abort check runs on the calling thread before the switch, so on a worker the
            // exception unwinds through the running command.
            if (_abortRequested)
            {
                _abortRequested = false;
                throw new Exception("Aborted by user");
            }
            if (InvokeRequired)
            {
                Invoke(new ReportDelegate(Report), new object[] { msgType, msg, pbrDone });
                return;
            }
            _historyBox.Report(msgType, msg, pbrDone);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S5Connection));
            this._labelTimeout = new System.Windows.Forms.Label();
            this._numericUpDownTimeout = new System.Windows.Forms.NumericUpDown();
            this._panelAddress = new System.Windows.Forms.Panel();
            this._buttonTest = new System.Windows.Forms.Button();
            this._textBoxAddress = new System.Windows.Forms.TextBox();
            this._labelAddress = new System.Windows.Forms.Label();
            this._panelStatus = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownTimeout)).BeginInit();
            this._panelAddress.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbTimeout
            // 
            resources.ApplyResources(this._labelTimeout, "lbTimeout");
            this._labelTimeout.Name = "lbTimeout";
            // 
            // spTimeout
            // 
            resources.ApplyResources(this._numericUpDownTimeout, "spTimeout");
            this._numericUpDownTimeout.Name = "spTimeout";
            // 
            // pnlAddress
            // 
            this._panelAddress.Controls.Add(this._numericUpDownTimeout);
            this._panelAddress.Controls.Add(this._labelTimeout);
            this._panelAddress.Controls.Add(this._buttonTest);
            this._panelAddress.Controls.Add(this._textBoxAddress);
            this._panelAddress.Controls.Add(this._labelAddress);
            resources.ApplyResources(this._panelAddress, "pnlAddress");
            this._panelAddress.Name = "pnlAddress";
            // 
            // btnTest
            // 
            resources.ApplyResources(this._buttonTest, "btnTest");
            this._buttonTest.Name = "btnTest";
            this._buttonTest.UseVisualStyleBackColor = true;
            this._buttonTest.Click += new System.EventHandler(this._buttonTest_Click);
            // 
            // tbAddress
            // 
            resources.ApplyResources(this._textBoxAddress, "tbAddress");
            this._textBoxAddress.Name = "tbAddress";
            // 
            // lbAddress
            // 
            resources.ApplyResources(this._labelAddress, "lbAddress");
            this._labelAddress.Name = "lbAddress";
            // 
            // pnlStatus
            // 
            resources.ApplyResources(this._panelStatus, "pnlStatus");
            this._panelStatus.Name = "pnlStatus";
            // 
            // S5Connection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._panelStatus);
            this.Controls.Add(this._panelAddress);
            this.Name = "S5ConfigControl";
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownTimeout)).EndInit();
            this._panelAddress.ResumeLayout(false);
            this._panelAddress.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private HistoryBox _historyBox;
        private IOConfigurationBase _ioConfig;
        private CS7PCCPConfig _conn;
        private bool _running;
        private bool _abortRequested;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label _labelTimeout;
        private System.Windows.Forms.NumericUpDown _numericUpDownTimeout;
        private System.Windows.Forms.Panel _panelAddress;
        private System.Windows.Forms.Button _buttonTest;
        private System.Windows.Forms.TextBox _textBoxAddress;
        private System.Windows.Forms.Label _labelAddress;
        private System.Windows.Forms.Panel _panelStatus;

        private delegate void ReportDelegate(qualeliaMessageType msgType, string msg, bool pbrDone);
    }
}
