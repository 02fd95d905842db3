/*
 * A WinForms control that edits the Sinumerik S7 connection settings of one configuration node and
 * runs connection tests and device scans on a pool thread. SetConfiguration copies the node's
 * CS7PCCPConfig into the controls, and GetConfiguration writes the timeout and connection panel
 * fields back into that same object. The Test and Scan buttons commit edits, get a provider from
 * MainForm and queue the work; Report and Finished move results onto the UI thread, and Finished
 * resets the run flags and buttons. Abort works through the _abort flag, which makes the next
 * Report call throw on the worker thread. Size handlers keep the status panel and the PDU controls
 * below the connection panel as its height changes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using qualelia;
using qualelia.Data;
using qualelia.Plugins;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.Logging;

    /// <summary>
    /// User control for the Sinumerik S7 connection configuration.
    /// </summary>
    internal class SinumerikConfigControl : UserControl, IConfigUserControl, IQualeliaCallback2
    {
        /// <summary>
        /// Hosted in panel1; it shows Report messages and device links that DiagLog_LinkClicked
        /// handles.
        /// </summary>
        private DiagnosticLogBox _diagLog;
        private Label label4;
        private Panel panel1;
        private NumericUpDown spTimeout;
        private Panel pnlConfig;
        private S7ConnectionPanel _connPanel;
        /// <summary>
        /// Both are set by SetConfiguration and read by the worker threads; _currentSinuCfg is the
        /// SinumerikConfig of the node cast to SinumerikS7Mco.
        /// </summary>
        private ModuleConfiguration _currentConfigNode;
        private ComboBox cbConnMode;
        private Label label2;
        private CS7PCCPConfig _currentSinuCfg;
        private ComboBox cbMaxPdu;
        private Label label1;
        /// <summary>
        /// True while SetConfiguration fills the controls, so the connection mode handler does not
        /// raise PortChanged.
        /// </summary>
        private bool _updating;
        private bool _running;
        /// <summary>
        /// Set from the UI thread on an abort click and read by Report on the worker thread.
        /// </summary>
        private bool _abort;
        private bool _scanning;
        /// <summary>
        /// Last seen height of _connPanel; ConnPanel_SizeChanged uses it to get the size change.
        /// </summary>
        private int _prevPanelHeight;

        /// <summary>
        /// Raised only when the user picks a connection mode that differs from the panel's current
        /// mode.
        /// </summary>
        public event EventHandler PortChanged;

        public SinumerikConfigControl() {
            InitializeComponent();

            Dock = DockStyle.Fill;

            // Sized to the pnlConfig placeholder and added into it.
            _connPanel = new S7ConnectionPanel(S7ConnectionPanel.ProtocolType.Sinumerik);

            _connPanel.Anchor = pnlConfig.Anchor;
            _connPanel.Size = pnlConfig.Size;
            _connPanel.TestButton.Click += (sender, args) => btnTest_Click(sender, args);
            _connPanel.ScanButton.Click += (sender, args) => btnScan_Click(sender, args);

            // Schiebt das Hauptmenü nach unten
            _connPanel.ContentHeightChanged += ConnPanel_SizeChanged;

            pnlConfig.Controls.Add(_connPanel);

            _diagLog = new DiagnosticLogBox();
            _diagLog.Dock = DockStyle.Fill;
            _diagLog.ReadOnly = true;
            _diagLog.BackColor = Color.White;

            _diagLog.LinkClicked += new LinkClickedEventHandler(DiagLog_LinkClicked);
            _diagLog.SetHint(-1, Strings.GetString("ClickToConnectToCPU"));
            _diagLog.SetHint(5, Strings.GetString("CannotConnectToDevice"));

            panel1.Controls.Add(_diagLog);

            // S7ConnecMode
            cbConnMode.Items.Clear();
            // The item order must match the S7ConnMode values, because the selected index is cast
            // to and from that enum.
            cbConnMode.Items.AddRange(new object[] { "TCP/IP", "PC/CP" });
            cbConnMode.SelectedIndexChanged += CbConnMode_SelectedIndexChanged;

            // Starting point for the first height change.
            _prevPanelHeight = _connPanel.Height;
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SinumerikConfigControl));
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.spTimeout = new System.Windows.Forms.NumericUpDown();
            this.pnlConfig = new System.Windows.Forms.Panel();
            this.cbConnMode = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbMaxPdu = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "lblMaxPdu");
            this.label1.Name = "lblMaxPdu";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "pnlStatus");
            this.panel1.Name = "pnlStatus";
            // 
            // spTimeout
            // 
            resources.ApplyResources(this.spTimeout, "spTimeout");
            this.spTimeout.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.spTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spTimeout.Name = "spTimeout";
            this.spTimeout.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // pnlConfig
            // 
            resources.ApplyResources(this.pnlConfig, "pnlConfig");
            this.pnlConfig.Name = "pnlConfig";
            this.pnlConfig.SizeChanged += new System.EventHandler(this.PnlConfig_SizeChanged);
            // 
            // cbConnMode
            // 
            this.cbConnMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbConnMode, "cbConnMode");
            this.cbConnMode.Name = "cbConnMode";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cbMaxPdu
            // 
            this.cbMaxPdu.FormattingEnabled = true;
            resources.ApplyResources(this.cbMaxPdu, "cbMaxPdu");
            this.cbMaxPdu.Items.AddRange(new object[] {
            resources.GetString("cbMaxPdu.Items"),
            resources.GetString("cbMaxPdu.Items1"),
            resources.GetString("cbMaxPdu.Items2")});
            this.cbMaxPdu.Name = "cbMaxPdu";
            this.cbMaxPdu.SelectedIndexChanged += new System.EventHandler(this.CbMaxPdu_SelectedIndexChanged);
            // 
            // SinumerikConfigControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbMaxPdu);
            this.Controls.Add(this.cbConnMode);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.spTimeout);
            this.Controls.Add(this.pnlConfig);
            this.Controls.Add(this.label4);
            this.Name = "SinumerikConfigControl";
            ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region IConfigUserControl implementation

        /// <summary>
        /// Passes in a previously stored configuration.
        /// </summary>
        public void SetConfiguration(ModuleConfiguration config)
        {
            _updating = true;
            // The log is cleared only when a different node is loaded, so reloading the same node
            // keeps its output.
            if (_currentConfigNode != config) // nicht immer loeschen
                _diagLog.Clear(); // also when log is from other node!

            _currentConfigNode = config;
            // A node that is not a SinumerikS7Mco makes this cast throw.
            _currentSinuCfg = ((SinumerikS7Mco)_currentConfigNode).SinumerikConfig;

            cbConnMode.SelectedIndex = (int)_currentSinuCfg.ConnMode;
            // The mode can be changed only for the DigSinuMco module type.
            cbConnMode.Enabled = config.ModuleType == ModuleType.DigSinuMco;

            // Timeout is kept in milliseconds and shown in whole seconds, so 2500 becomes 2. The
            // spinner range is 1 to 30, so a stored value below 1000 or above 30999 makes this
            // assignment throw.
            spTimeout.Value = _currentSinuCfg.Timeout / 1000;

            string pdusize = String.Format("{0}", _currentSinuCfg.MaximumPduSize);
            cbMaxPdu.SelectedIndex = 0;
            for (int i = 0; i < cbMaxPdu.Items.Count; i++)
            {
                // An item such as "480 Bytes" is split on whitespace and its first token is
                // compared with the stored size. If nothing matches, index 0 stays selected.
                if ((cbMaxPdu.Items[i]?.ToString()?.Split()?[0] ?? "0") == pdusize)
                {
                    cbMaxPdu.SelectedIndex = i;
                    break;
                }
            }

            _connPanel.LoadConfig(_currentSinuCfg);
            _updating = false;
        }
        
        /// <summary>
        /// Returns without writing anything for read-only nodes. The PDU size is not written here;
        /// its combo box handler writes it directly.
        /// </summary>
        public void GetConfiguration()
        {
            // config read only ?
            if (_currentConfigNode.IsReadOnly)
                return;
			
            // Seconds to milliseconds, for example 5 becomes 5000.
            _currentSinuCfg.Timeout = Convert.ToInt32(spTimeout.Value) * 1000;
			
            _connPanel.SaveConfig(_currentSinuCfg);
			
        }
        
        /// <summary>
        /// Disable or enable the whole control e.g. during recording
        /// </summary>
        public void SetReadOnly(bool bReadOnly)
        {
            cbConnMode.Enabled = !bReadOnly;
            ControlUtil.SetReadOnly(spTimeout, bReadOnly, 1);
            _connPanel.SetReadOnly(bReadOnly);
        }

        #endregion

        #region IQualeliaCallback2 Members

        /// <summary>
        /// May be called from the worker thread. It calls itself again on the UI thread and waits,
        /// then clears all three run flags and restores the button texts and cursors.
        /// </summary>
        public void Finished()
       {
            if (IsDisposed)
                return;

            if (InvokeRequired && !IsDisposed)
            {
                Invoke(new MethodInvoker(Finished)); // direct use of UI element not allowed for other threads
                return;

            }
            _abort = false;
            _running = false;
            _scanning = false;

            _connPanel.TestButton.Enabled = true;
            _connPanel.ScanButton.Enabled = true;
            _connPanel.ScanButton.Text = Strings.GetString("StrScan");
            _connPanel.TestButton.Text = Strings.GetString("StrTest");
            MainForm.Instance.Cursor = Cursors.Default;
            _diagLog.Cursor = Cursors.Default;
        }

        public void Report(qualeliaMessageType type, String msg, bool bFlush)
        {
            if (IsDisposed)
                return;

            // The flag is cleared before the throw, so one abort click produces only one
            // exception. The exception is raised on the calling thread, before marshalling.
            if (_abort)
            {
                _abort = false;
                throw new Exception("Aborted by user");
            }
            
            if (InvokeRequired)
            {
                // Invoke blocks the worker until the message has been appended.
                Invoke(new ReportDelegate(Report), new object [] { type, msg, bFlush });
                return; // not allowed to use UI elements from other threads
            }

            _diagLog.AppendMessage(type, msg, bFlush);
        }

        /// <summary>
        /// Only marshals to the UI thread; found objects are not used.
        /// </summary>
        public void ObjectFound(String info, Object obj)
        {
            if (IsDisposed)
                return;

            if (InvokeRequired)
            {
                Invoke(new System.Action<string, Object>(ObjectFound), new Object [] { info, obj });
                return; // not allowed to use UI elements from other threads
            }
        }
		
		#endregion
		
        #region button events

        /// <summary>
        /// A second click during a test only requests an abort. Otherwise it commits the edits
        /// first, so the worker sees the current values. If there is no provider, it returns with
        /// no state changed.
        /// </summary>
        private void btnTest_Click(Object sender, System.EventArgs e)
        {
            if (_running)
            {
                _abort = true;
                return;
            }

            GetConfiguration();

            IDiagnoseProvider p = MainForm.Instance.AcquireProvider(true);
            if (p == null)
                return;

            _abort = false;
            _running = true;

            // The Test button stays enabled so it can act as the Abort button.
            _connPanel.TestButton.Enabled = true;
            _connPanel.TestButton.Text = Strings.GetString("StrAbort");
            _connPanel.ScanButton.Enabled = false;
            _diagLog.Text = "";

            ThreadPool.QueueUserWorkItem(TestConnection, p);

            MainForm.Instance.Cursor = Cursors.WaitCursor;
            _diagLog.Cursor = Cursors.WaitCursor;
        }
        /// <summary>
        /// Runs on a pool thread. If the provider does not implement IDiagnoseProvider3, p3 is null
        /// and the resulting exception is reported by the catch block.
        /// </summary>
        private void TestConnection(object o)
        {
            IDiagnoseProvider3 p3 = o as IDiagnoseProvider3;

            IQualeliaCallback cb = new QualeliaCallback(this);

            // testing connection only needs the _currentConfigNode.Master
            // testing Sinumerik only needs the Sinumerik config
            try
            {
                S7AnaArgs auArgs = new S7AnaArgs(_currentConfigNode.Master, _currentSinuCfg, cb);
                p3.DoCommand(DiagCommandType.Sinu_DoTestConnection, auArgs);
            }
            catch (Exception exArg)
            {
                // Cleared first so the Report call below does not throw again. Finished is called
                // here only when DoCommand throws.
                _abort = false;
                Report(qualeliaMessageType.Error, exArg.Message, false);
                Finished();
            }
        }


        /// <summary>
        /// Works like btnTest_Click but uses _scanning. It disables Test and turns the Scan button
        /// into Abort.
        /// </summary>
        private void btnScan_Click(Object sender, System.EventArgs e)
        {
            if (_scanning)
            {
                _abort = true;
                return;
            }

            GetConfiguration();

            IDiagnoseProvider p = MainForm.Instance.AcquireProvider(true);
            if (p == null)
                return;

            _abort = false;
            _scanning = true;

            _connPanel.TestButton.Enabled = false;
            _connPanel.ScanButton.Text = Strings.GetString("StrAbort");
            _diagLog.Text = "";

            ThreadPool.QueueUserWorkItem(Scan, p);

            MainForm.Instance.Cursor = Cursors.WaitCursor;
            _diagLog.Cursor = Cursors.WaitCursor;
        }
        /// <summary>
        /// Same as TestConnection, but sends the scan command.
        /// </summary>
        void Scan(object o)
        {
            IDiagnoseProvider3 p3 = o as IDiagnoseProvider3;

            IQualeliaCallback cb = new QualeliaCallback(this);

            // testing connection only needs the _currentConfigNode.Master
            // testing Sinumerik only needs the Sinumerik config
            try
            {
                S7AnaArgs auArgs = new S7AnaArgs(_currentConfigNode.Master, _currentSinuCfg, cb);
                p3.DoCommand((DiagCommandType.Sinu_Scan), auArgs);
            }
            catch (Exception exArg)
            {
                _abort = false;
                Report(qualeliaMessageType.Error, exArg.Message, false);
                Finished();
            }
        }

        #endregion

        /// <summary>
        /// The link text is split as "name#a;b;c". For "X#1;2;3", link[0] is "X" and tok is
        /// ["1","2","3"]. Links with fewer parts are ignored.
        /// </summary>
        private void DiagLog_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // Schlüssel der Devices packen als komplettes Device

            string[] link = e.LinkText.Split('#');
            if (link.Length < 2)
                return;

            string[] tok = link[1].Split(';');
            if (tok.Length < 3)
                return;

            // nur bei Sinumerik
            _connPanel.ApplyDeviceLink(tok[0], tok[1], tok[2]);

            // Nur wenn Test möglich ist...
            if (!_connPanel.TestButton.Enabled || _running || _scanning)
                return;

            // A test is offered only when the Test button is enabled and nothing is running. The
            // link name is shown in the prompt.
            DialogResult res = MessageBox.Show(MainForm.Instance, Strings.GetString("StrS7TestConnection", link[0]), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (res == DialogResult.Yes)
                btnTest_Click(this, EventArgs.Empty);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Done after layout so the panel's fields line up with the combo box column.
            _connPanel.ControlIndent = cbConnMode.Left - pnlConfig.Left;
        }

        private void ConnPanel_SizeChanged(object sender, System.EventArgs e)
        {
            // If the panel grows from 100 to 140, the delta is 40. pnlConfig grows by 40, and the
            // status panel moves down 40 and shrinks by 40, so its bottom edge stays where it is.
            var sizeDelta = _connPanel.Height - _prevPanelHeight;
            pnlConfig.Height += sizeDelta;
            panel1.Top += sizeDelta;
            panel1.Height -= sizeDelta;
            _prevPanelHeight = _connPanel.Height;
        }

        /// <summary>
        /// TCPIP oder CP Auswahl
        /// </summary>
        private void CbConnMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // During SetConfiguration the handler returns early, so loading a node never raises
            // PortChanged.
            S7ConnMode idx = (S7ConnMode)cbConnMode.SelectedIndex;

            if (_updating)
                return;

            if (_connPanel.ConnMode != idx)
            {
                _connPanel.ConnMode = idx;
                PortChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void CbMaxPdu_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = cbMaxPdu.SelectedIndex;
            // "960 Bytes" gives 960. Text that cannot be parsed gives 0. The value is written
            // straight into the node's config.
            string sizeText = cbMaxPdu.Items?[index]?.ToString()?.Split()?[0] ?? "0";
            int pduSize;
            ((SinumerikS7Mco)_currentConfigNode).SinumerikConfig.MaximumPduSize = (ushort)(int.TryParse(sizeText, out pduSize) ? pduSize : 0);
        }

        /// <summary>
        /// Keeps the PDU size controls below the configuration panel.
        /// </summary>
        private void PnlConfig_SizeChanged(object sender, EventArgs e)
        {
            // Places the combo box 5 pixels below the bottom of pnlConfig, with the label 3 pixels
            // lower to line up with the combo box text.
            int top = pnlConfig.Location.Y + pnlConfig.Size.Height + 5;
            label1.Location = new Point(label1.Location.X, top + 3);
            cbMaxPdu.Location = new Point(cbMaxPdu.Location.X, top);
        }

        /// <summary>
        /// Matches Report's signature so Report can invoke itself on the UI thread.
        /// </summary>
        private delegate void ReportDelegate(qualeliaMessageType type, string msg, bool flush);
    }
