/*
 * Edits one S7 connection configuration of a device and can test it. iosk loads the configuration
 * at an index and splits its 16-bit local and remote resource values into two hex byte fields
 * each; iosl writes the fields back, sets the fixed fields and joins each hex pair again. The Test
 * button first saves the form through iosl, then runs a connection test on a thread-pool thread
 * through a diagnose provider. Results come back through Report and Finished, which move the work
 * to the UI thread. testRunning and abortRequested are shared between the UI and the test thread;
 * an abort request makes the next Report call throw.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using qualelia.IoConfiguration;

namespace qualelia.IOManagerNS
{
    public class iomaeb : UserControl, iomaeh, IQualeliaCallback
    {
        /// <summary>
        /// Fills pnlStatus and shows every message passed to Report.
        /// </summary>
        private iomaq statusBox;
        private iocayn device;
        private CS7PCCPConfig config;

        private bool testRunning;
        private bool abortRequested;

        public iomaeb()
        {
            InitializeComponent();
            Dock = DockStyle.Fill;

            statusBox = new iomaq();
            statusBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            statusBox.ReadOnly = true;
            statusBox.BackColor = System.Drawing.Color.White;
            statusBox.Dock = DockStyle.Fill;
            pnlStatus.Controls.Add(statusBox);
        }

        public void iosk(iocayn newDevice, int index)
        {
            statusBox.Clear();
            device = newDevice;
            // The entry at index must be a CS7PCCPConfig, or the cast throws.
            this.config = (CS7PCCPConfig)device.iogs(index);

            tbAddress.Text = config.Dest;
            // Timeout is stored in milliseconds and shown in whole seconds; integer division drops
            // the rest, so 2500 ms shows as 2.
            this.numTimeout.Value = this.config.Timeout / 1000;

            short las = config.LocalRes;
            short rres = config.RemoteRes;

            // The high byte goes to the ResId field and the low byte to the RackID field, so
            // 0x0102 shows as "01" and "02". The & 255 mask keeps a negative short at two digits:
            // -1 shows as "FF" and "FF".
            tbLocalResId.Text = ((las >> 8) & 255).ToString("X2");
            tbLocalRackID.Text = (las & 255).ToString("X2");
            this.tbRemoteResId.Text = ((rres >> 8) & 255).ToString("X2");
            this.tbRemoteRackID.Text = (rres & 255).ToString("X2");
        }

        public void iosl()
        {
            // Read-only devices keep their stored configuration unchanged.
            if (((iocalv)this.device).IsReadOnly) return;

            this.config.Dest = this.tbAddress.Text;
            this.config.ConnTyp = 3;
            this.config.Timeout = Convert.ToInt32(this.numTimeout.Value) * 1000;

            //not editable:
            this.config.ConnMode = IoConfiguration.S7ConnMode.ConnectionMode1200_1500;
            this.config.PLCNr = 0;
            this.config.GatewayAddress = "";
            this.config.SubnetIdAsString = "";
            this.config.AccessPoint = "";

            // Each field is left-padded to two digits and ResId comes first, so "1" and "2" give
            // "0102", which is 258. An empty field counts as "00".
            string LocalResHexString = tbLocalResId.Text.PadLeft(2, '0') + tbLocalRackID.Text.PadLeft(2, '0');
            string RemoteResHexString = tbRemoteResId.Text.PadLeft(2, '0') + tbRemoteRackID.Text.PadLeft(2, '0');

            // If parsing fails, the value is set to 0 and nothing is reported.
            if (!short.TryParse(LocalResHexString, System.Globalization.NumberStyles.HexNumber, 
                System.Globalization.CultureInfo.InvariantCulture, out this.config.LocalRes))
            {
                this.config.LocalRes = 0;
            }

            if (!short.TryParse(RemoteResHexString, System.Globalization.NumberStyles.HexNumber, 
                System.Globalization.CultureInfo.InvariantCulture, out this.config.RemoteRes))
            {
                this.config.RemoteRes = 0;
            }

            // for an S7 connection, it is required that the CpuName is an empty string.
            // therefore this will always be an empty string.
            device.CPUName = "";
        }

        public void iosm(bool readOnly)
        {
            tbAddress.ReadOnly = readOnly;
            iomjm.ioma(numTimeout, readOnly, 1);
            tbLocalResId.ReadOnly = readOnly;
            tbLocalRackID.ReadOnly = readOnly;
            tbRemoteResId.ReadOnly = readOnly;
            tbRemoteRackID.ReadOnly = readOnly;
            btnTest.Enabled = !readOnly;
        }

        public void ioma(string[] values)
        {

        }

        public void iosn(string text)
        {
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            // A second click while a test runs only sets the abort flag; the test stops at its
            // next Report call.
            if (this.testRunning)
            {
                this.abortRequested = true;
                return;
            }

            // Saves the form first, so the test uses what is on screen.
            iosl();

            var provider = iomjp.ape.iomhb(true);
            // With no provider, nothing starts and the button keeps its Test text.
            if (provider == null)
                return;

            // Both flags are set before the work is queued, so a click that comes right after
            // counts as an abort.
            this.abortRequested = false;
            this.testRunning = true;

            this.btnTest.Text = global::iomf.ioma("StrAbort");
            statusBox.Text = "";
            ThreadPool.QueueUserWorkItem(new WaitCallback(RunTest), provider);
            iomjp.ape.Cursor = Cursors.WaitCursor;
            statusBox.Cursor = Cursors.WaitCursor;
        }

        private void RunTest(object state)
        {
            var provider = state as IDiagnoseProvider3;

            iomaej callback = new iomaej(this);
            try
            {
                var args = new S7AnaArgs(this.device.DeviceNr, this.config, callback);
                provider.DoCommand(DiagCommandType.S7AnaTestConnection, args);
            }
            catch (Exception ex)
            {
                // The flag is cleared first, so this Report call does not throw the abort
                // exception again.
                abortRequested = false;
                Report(qualeliaMessageType.Error, ex.Message, false);
                // On failure, including a user abort, the control resets itself here.
                Finished();
            }
        }

        public void Finished()
        {
            if (InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has run the reset.
                Invoke(new MethodInvoker(Finished));
                return;
            }

            this.testRunning = false;
            this.abortRequested = false;
            this.btnTest.Enabled = true;
            this.btnTest.Text = global::iomf.ioma("StrTest");
            iomjp.ape.Cursor = Cursors.Default;
            statusBox.Cursor = Cursors.Default;
        }

        public void Report(qualeliaMessageType type, string message, bool flag)
        {
            // The flag is checked before the move to the UI thread, so the exception is thrown on
            // the calling thread. On the test thread it leaves DoCommand and is caught in RunTest.
            if (abortRequested)
            {
                abortRequested = false;
                throw new Exception("Aborted by user");
            }

            if (InvokeRequired)
            {
                Invoke(new ReportHandler(Report), new object[] { type, message, flag });
                return;
            }

            statusBox.ioma(type, message, flag);
        }

        private delegate void ReportHandler(qualeliaMessageType type, string message, bool flag);

        private void HexTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            char key = e.KeyChar;
            // Key 8 is backspace and is always let through; any key other than a hex digit is
            // dropped.
            if (key != 8)
            {
                if ('0' <= key && key <= '9') { }
                else if ('A' <= key && key <= 'F') { }
                else if ('a' <= key && key <= 'f') { }
                else e.Handled = true;
            }
        }

        private void HexTextBox_TextChanged(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null) return;
            // When a field has two digits, focus moves to the next control. tbRemoteRackID is not
            // wired to this handler, so focus stays in it.
            if (textBox.Text.Length == 2)
            {
                pnlAddress.SelectNextControl(textBox, true, false, false, false);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Control texts, positions and sizes come from the resource file. All four hex fields are
        /// forced to upper case and get the key filter.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(iomaeb));
            this.lbTimeout = new Label();
            this.numTimeout = new NumericUpDown();
            this.pnlAddress = new Panel();
            this.tbRemoteRackID = new TextBox();
            this.tbRemoteResId = new TextBox();
            this.tbLocalRackID = new TextBox();
            this.tbLocalResId = new TextBox();
            this.lbRemoteTSAP = new Label();
            this.lbLocalTSAP = new Label();
            this.btnTest = new Button();
            this.tbAddress = new TextBox();
            this.lbAddress = new Label();
            this.lbRemoteDot = new Label();
            this.lbLocalTSAPDot = new Label();
            this.pnlStatus = new Panel();
            ((ISupportInitialize)(this.numTimeout)).BeginInit();
            this.pnlAddress.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.lbTimeout, "lbTimeout");
            this.lbTimeout.Name = "lbTimeout";

            resources.ApplyResources(this.numTimeout, "numTimeout");
            this.numTimeout.Name = "numTimeout";

            this.pnlAddress.Controls.Add(this.numTimeout);
            this.pnlAddress.Controls.Add(this.tbRemoteRackID);
            this.pnlAddress.Controls.Add(this.lbTimeout);
            this.pnlAddress.Controls.Add(this.tbRemoteResId);
            this.pnlAddress.Controls.Add(this.tbLocalRackID);
            this.pnlAddress.Controls.Add(this.tbLocalResId);
            this.pnlAddress.Controls.Add(this.lbRemoteTSAP);
            this.pnlAddress.Controls.Add(this.lbLocalTSAP);
            this.pnlAddress.Controls.Add(this.btnTest);
            this.pnlAddress.Controls.Add(this.tbAddress);
            this.pnlAddress.Controls.Add(this.lbAddress);
            this.pnlAddress.Controls.Add(this.lbRemoteDot);
            this.pnlAddress.Controls.Add(this.lbLocalTSAPDot);
            resources.ApplyResources(this.pnlAddress, "pnlAddress");
            this.pnlAddress.Name = "pnlAddress";

            this.tbRemoteRackID.CharacterCasing = CharacterCasing.Upper;
            resources.ApplyResources(this.tbRemoteRackID, "tbRemoteRackID");
            this.tbRemoteRackID.Name = "tbRemoteRackID";
            this.tbRemoteRackID.KeyPress += this.HexTextBox_KeyPress;

            this.tbRemoteResId.CharacterCasing = CharacterCasing.Upper;
            resources.ApplyResources(this.tbRemoteResId, "tbRemoteResId");
            this.tbRemoteResId.Name = "tbRemoteResId";
            this.tbRemoteResId.TextChanged += this.HexTextBox_TextChanged;
            this.tbRemoteResId.KeyPress += this.HexTextBox_KeyPress;

            this.tbLocalRackID.CharacterCasing = CharacterCasing.Upper;
            resources.ApplyResources(this.tbLocalRackID, "tbLocalRackID");
            this.tbLocalRackID.Name = "tbLocalRackID";
            this.tbLocalRackID.TextChanged += this.HexTextBox_TextChanged;
            this.tbLocalRackID.KeyPress += this.HexTextBox_KeyPress;

            this.tbLocalResId.CharacterCasing = CharacterCasing.Upper;
            resources.ApplyResources(this.tbLocalResId, "tbLocalResId");
            this.tbLocalResId.Name = "tbLocalResId";
            this.tbLocalResId.TextChanged += this.HexTextBox_TextChanged;
            this.tbLocalResId.KeyPress += this.HexTextBox_KeyPress;

            resources.ApplyResources(this.lbRemoteTSAP, "lbRemoteTSAP");
            this.lbRemoteTSAP.Name = "lbRemoteTSAP";

            resources.ApplyResources(this.lbLocalTSAP, "lbLocalTSAP");
            this.lbLocalTSAP.Name = "lbLocalTSAP";

            resources.ApplyResources(this.btnTest, "btnTest");
            this.btnTest.Name = "btnTest";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += this.btnTest_Click;

            resources.ApplyResources(this.tbAddress, "tbAddress");
            this.tbAddress.Name = "tbAddress";

            resources.ApplyResources(this.lbAddress, "lbAddress");
            this.lbAddress.Name = "lbAddress";

            resources.ApplyResources(this.lbRemoteDot, "lbRemoteDot");
            this.lbRemoteDot.Name = "lbRemoteDot";

            resources.ApplyResources(this.lbLocalTSAPDot, "lbLocalTSAPDot");
            this.lbLocalTSAPDot.Name = "lbLocalTSAPDot";

            resources.ApplyResources(this.pnlStatus, "pnlStatus");
            this.pnlStatus.Name = "pnlStatus";

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlStatus);
            this.Controls.Add(this.pnlAddress);

            this.Name = "LogoConfigControl";
            ((ISupportInitialize)(this.numTimeout)).EndInit();
            this.pnlAddress.ResumeLayout(false);
            this.pnlAddress.PerformLayout();
            this.ResumeLayout(false);

        }

        private IContainer components;
        private System.Windows.Forms.Label lbTimeout;
        private System.Windows.Forms.NumericUpDown numTimeout;
        private System.Windows.Forms.Panel pnlAddress;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.TextBox tbAddress;
        private System.Windows.Forms.Label lbAddress;
        private System.Windows.Forms.Panel pnlStatus;
        private System.Windows.Forms.Label lbRemoteTSAP;
        private System.Windows.Forms.Label lbLocalTSAP;
        private System.Windows.Forms.TextBox tbRemoteRackID;
        private System.Windows.Forms.Label lbRemoteDot;
        private System.Windows.Forms.TextBox tbRemoteResId;
        private System.Windows.Forms.TextBox tbLocalRackID;
        private System.Windows.Forms.Label lbLocalTSAPDot;
        private System.Windows.Forms.TextBox tbLocalResId;
    }
}
