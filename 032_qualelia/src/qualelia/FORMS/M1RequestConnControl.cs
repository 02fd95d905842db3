/*
 * Edits the connection settings of one device object and runs two background diagnostic commands
 * against it: a connection test and an address-book load. iotn copies the object's settings into
 * the fields, ioto writes them back, and iotp switches the fields between editable and read-only.
 * Each button first saves the fields, then queues its command on the thread pool and turns itself
 * into an abort button while disabling the other. Worker threads report back through Report and
 * Finished, which move to the UI thread and restore the buttons. testRunning, loadRunning and
 * abortRequested are shared between the UI thread and the worker thread.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Security.Cryptography;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using qualelia.IoModules;
using qualelia.IoConfiguration;

namespace qualelia.Forms
{
	/// <summary>
	/// Summary description for M1RequestConnControl.
	/// </summary>
	/// 
	internal class M1RequestConnControl : System.Windows.Forms.UserControl, qualelia.IQualeliaCallback, iomall
	{
		/// <summary>
		/// Has the same signature as Report, so Invoke can call Report again on the UI thread.
		/// </summary>
		private delegate void ReportDelegate(qualeliaMessageType type, string message, bool forSupport);

		private System.ComponentModel.Container components = null;
		private iomaq statusBox;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Panel pnlStatus;
		private System.Windows.Forms.NumericUpDown spTimeout;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ComboBox cbConnMode;
		private System.Windows.Forms.GroupBox gbConnection;
		private qualelia.View.Utility.PasswordEdit passwordEdit;

		private iocajo m1;
		private System.Windows.Forms.Label lbSlave;
		private System.Windows.Forms.NumericUpDown spDevId;
		private System.Windows.Forms.TextBox tbPassDummy;
		private System.Windows.Forms.TextBox tbUsername;
		private System.Windows.Forms.TextBox tbIP;
		private System.Windows.Forms.Button btTest;
		private System.Windows.Forms.Label lbPassword;
		private System.Windows.Forms.Label lbUsername;
		private System.Windows.Forms.Button btGetBook;
		private System.Windows.Forms.CheckBox ckAutoRestart;
		private System.Windows.Forms.GroupBox gbGeneralM1;
		private System.Windows.Forms.Panel pnlConnection;
		private System.Windows.Forms.Panel pnlGlobal;
		private System.Windows.Forms.Label label1;
		private qualelia.View.Utility.ImmediateNumericUpDown spDevSlot;
		private System.Windows.Forms.Label lbIP;
		/// <summary>
		/// Set on the UI thread and read on the worker thread. Setting abortRequested is the only
		/// way to stop a running command: the next Report call on the worker throws.
		/// </summary>
		bool testRunning, abortRequested, loadRunning;
		private string testText;
		private string getBookText;

		public M1RequestConnControl()
		{
			InitializeComponent();

			Dock = DockStyle.Fill;
			// The designer's pnlStatus is only a placeholder. The status box takes over its
			// location and size, and the panel is then removed and disposed.
			statusBox = new iomaq();
			statusBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			statusBox.ReadOnly = true;
			statusBox.BackColor = System.Drawing.Color.White;
			statusBox.Location = this.pnlStatus.Location;
			statusBox.Size = this.pnlStatus.Size;
			statusBox.LinkClicked +=new LinkClickedEventHandler(statusBox_LinkClicked);
			Controls.Remove(this.pnlStatus);
			Controls.Add(statusBox);
			pnlStatus.Dispose();

			// The original captions are kept so that Finished can put them back after they were
			// replaced by the abort text.
			testText = btTest.Text;
			getBookText = btGetBook.Text;
			passwordEdit = qualelia.View.Utility.PasswordEdit.ReplaceControl(tbPassDummy);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(M1RequestConnControl));
            this.label4 = new System.Windows.Forms.Label();
            this.pnlStatus = new System.Windows.Forms.Panel();
            this.spTimeout = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.cbConnMode = new System.Windows.Forms.ComboBox();
            this.gbConnection = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.spDevSlot = new qualelia.View.Utility.ImmediateNumericUpDown();
            this.btGetBook = new System.Windows.Forms.Button();
            this.tbPassDummy = new System.Windows.Forms.TextBox();
            this.tbUsername = new System.Windows.Forms.TextBox();
            this.btTest = new System.Windows.Forms.Button();
            this.tbIP = new System.Windows.Forms.TextBox();
            this.lbPassword = new System.Windows.Forms.Label();
            this.lbUsername = new System.Windows.Forms.Label();
            this.lbIP = new System.Windows.Forms.Label();
            this.lbSlave = new System.Windows.Forms.Label();
            this.spDevId = new System.Windows.Forms.NumericUpDown();
            this.ckAutoRestart = new System.Windows.Forms.CheckBox();
            this.gbGeneralM1 = new System.Windows.Forms.GroupBox();
            this.pnlConnection = new System.Windows.Forms.Panel();
            this.pnlGlobal = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).BeginInit();
            this.gbConnection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spDevSlot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spDevId)).BeginInit();
            this.gbGeneralM1.SuspendLayout();
            this.pnlConnection.SuspendLayout();
            this.pnlGlobal.SuspendLayout();
            this.SuspendLayout();
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // pnlStatus
            // 
            resources.ApplyResources(this.pnlStatus, "pnlStatus");
            this.pnlStatus.Name = "pnlStatus";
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
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // cbConnMode
            // 
            this.cbConnMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbConnMode.Items.AddRange(new object[] {
            resources.GetString("cbConnMode.Items"),
            resources.GetString("cbConnMode.Items1"),
            resources.GetString("cbConnMode.Items2")});
            resources.ApplyResources(this.cbConnMode, "cbConnMode");
            this.cbConnMode.Name = "cbConnMode";
            // 
            // gbConnection
            // 
            this.gbConnection.Controls.Add(this.label1);
            this.gbConnection.Controls.Add(this.spDevSlot);
            this.gbConnection.Controls.Add(this.btGetBook);
            this.gbConnection.Controls.Add(this.tbPassDummy);
            this.gbConnection.Controls.Add(this.tbUsername);
            this.gbConnection.Controls.Add(this.btTest);
            this.gbConnection.Controls.Add(this.tbIP);
            this.gbConnection.Controls.Add(this.lbPassword);
            this.gbConnection.Controls.Add(this.lbUsername);
            this.gbConnection.Controls.Add(this.lbIP);
            this.gbConnection.Controls.Add(this.lbSlave);
            this.gbConnection.Controls.Add(this.spDevId);
            this.gbConnection.Controls.Add(this.cbConnMode);
            this.gbConnection.Controls.Add(this.label8);
            this.gbConnection.Controls.Add(this.spTimeout);
            this.gbConnection.Controls.Add(this.label4);
            resources.ApplyResources(this.gbConnection, "gbConnection");
            this.gbConnection.Name = "gbConnection";
            this.gbConnection.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // spDevSlot
            // 
            resources.ApplyResources(this.spDevSlot, "spDevSlot");
            this.spDevSlot.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spDevSlot.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spDevSlot.Name = "spDevSlot";
            this.spDevSlot.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spDevSlot.ValueChanged += new System.EventHandler(this.spDevSlot_ValueChanged);
            // 
            // btGetBook
            // 
            resources.ApplyResources(this.btGetBook, "btGetBook");
            this.btGetBook.Name = "btGetBook";
            this.btGetBook.UseVisualStyleBackColor = true;
            this.btGetBook.Click += new System.EventHandler(this.btGetBook_Click);
            // 
            // tbPassDummy
            // 
            resources.ApplyResources(this.tbPassDummy, "tbPassDummy");
            this.tbPassDummy.Name = "tbPassDummy";
            this.tbPassDummy.UseSystemPasswordChar = true;
            // 
            // tbUsername
            // 
            resources.ApplyResources(this.tbUsername, "tbUsername");
            this.tbUsername.Name = "tbUsername";
            // 
            // btTest
            // 
            resources.ApplyResources(this.btTest, "btTest");
            this.btTest.Name = "btTest";
            this.btTest.UseVisualStyleBackColor = true;
            this.btTest.Click += new System.EventHandler(this.btTest_Click);
            // 
            // tbIP
            // 
            resources.ApplyResources(this.tbIP, "tbIP");
            this.tbIP.Name = "tbIP";
            // 
            // lbPassword
            // 
            resources.ApplyResources(this.lbPassword, "lbPassword");
            this.lbPassword.Name = "lbPassword";
            // 
            // lbUsername
            // 
            resources.ApplyResources(this.lbUsername, "lbUsername");
            this.lbUsername.Name = "lbUsername";
            // 
            // lbIP
            // 
            resources.ApplyResources(this.lbIP, "lbIP");
            this.lbIP.Name = "lbIP";
            // 
            // lbSlave
            // 
            resources.ApplyResources(this.lbSlave, "lbSlave");
            this.lbSlave.Name = "lbSlave";
            // 
            // spDevId
            // 
            resources.ApplyResources(this.spDevId, "spDevId");
            this.spDevId.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spDevId.Name = "spDevId";
            this.spDevId.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // ckAutoRestart
            // 
            resources.ApplyResources(this.ckAutoRestart, "ckAutoRestart");
            this.ckAutoRestart.Name = "ckAutoRestart";
            this.ckAutoRestart.UseVisualStyleBackColor = true;
            // 
            // gbGeneralM1
            // 
            this.gbGeneralM1.Controls.Add(this.ckAutoRestart);
            resources.ApplyResources(this.gbGeneralM1, "gbGeneralM1");
            this.gbGeneralM1.Name = "gbGeneralM1";
            this.gbGeneralM1.TabStop = false;
            // 
            // pnlConnection
            // 
            this.pnlConnection.Controls.Add(this.gbConnection);
            resources.ApplyResources(this.pnlConnection, "pnlConnection");
            this.pnlConnection.Name = "pnlConnection";
            // 
            // pnlGlobal
            // 
            this.pnlGlobal.Controls.Add(this.gbGeneralM1);
            resources.ApplyResources(this.pnlGlobal, "pnlGlobal");
            this.pnlGlobal.Name = "pnlGlobal";
            // 
            // M1RequestConnControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlStatus);
            this.Controls.Add(this.pnlGlobal);
            this.Controls.Add(this.pnlConnection);
            this.Name = "M1RequestConnControl";
            ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).EndInit();
            this.gbConnection.ResumeLayout(false);
            this.gbConnection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spDevSlot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spDevId)).EndInit();
            this.gbGeneralM1.ResumeLayout(false);
            this.gbGeneralM1.PerformLayout();
            this.pnlConnection.ResumeLayout(false);
            this.pnlGlobal.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		public string ionj
		{
			// Needs iotn to have run first, because m1 is null until then.
			get { return m1.ioce.IPaddress; }
		}

		public void iotn(iocajo M1)
		{
			// The status box is cleared only when a different object is loaded, so reloading the
			// same object keeps its messages.
			if (M1 != m1)
				statusBox.Clear();
				
			m1 = M1;
			cbConnMode.SelectedIndex = m1.ioce.ConnMode;
			// TimeOut is stored in milliseconds and shown in seconds, with integer division: 5000
			// shows as 5 and 2500 shows as 2.
			spTimeout.Value = m1.ioce.TimeOut/1000;
			tbIP.Text = m1.ioce.IPaddress;
			tbUsername.Text = m1.ioce.Username;
			passwordEdit.Password = m1.ioce.Password;

			// Device id and slot are loaded only for ioclh objects; for any other object the
			// spinners keep their previous values.
			ioclh mh = m1 as ioclh;
			if (mh != null)
			{
				qualelia.Utility.NumericUpDownHelper.SetIntValue(spDevId, mh.ioca);
				qualelia.Utility.NumericUpDownHelper.SetIntValue(spDevSlot, mh.DeviceSlot);
			}
			
			ckAutoRestart.Checked = (m1 as iocalv).iocc.iocar;
		}

		public void ioto()
		{
			// Writes nothing while no object is loaded or while iotp has made the control
			// read-only, which disables cbConnMode.
			if(m1 == null || !cbConnMode.Enabled) return;

			m1.ioce.ConnMode = Convert.ToInt32(cbConnMode.SelectedIndex);
			// Converts seconds back to milliseconds, so 5 becomes 5000.
			m1.ioce.TimeOut = Convert.ToInt32(spTimeout.Value)*1000;
			m1.ioce.IPaddress = tbIP.Text;
			m1.ioce.Username = tbUsername.Text;
			m1.ioce.Password = passwordEdit.Password;

			ioclh mh = m1 as ioclh;
			if (mh != null)
			{
				mh.ioca = qualelia.Utility.NumericUpDownHelper.GetIntValue(spDevId);
				mh.DeviceSlot = qualelia.Utility.NumericUpDownHelper.GetIntValue(spDevSlot);
			}

			(m1 as iocalv).iocc.iocar = ckAutoRestart.Checked;
		}

		public void iotp(bool readOnly)
		{
			cbConnMode.Enabled = !readOnly;
			iomjm.ioma(spTimeout, readOnly, 1);
			iomjm.ioma(spDevId, readOnly, 1);
			iomjm.ioma(spDevSlot, readOnly, 1);
			tbIP.ReadOnly = readOnly;
			tbUsername.ReadOnly = readOnly;
			passwordEdit.ReadOnly = readOnly;
			ckAutoRestart.Enabled = !readOnly;
			btTest.Enabled = !readOnly;
			btGetBook.Enabled = !readOnly;
		}

		#region iQualeliaCallback Members

		public void Finished()
		{
			try
			{
				// Finished is called from the worker thread, so it reruns itself on the UI thread.
				// It then clears all three flags, re-enables both buttons and restores their
				// captions and the cursors.
				if (this.InvokeRequired)
				{
					this.Invoke(new MethodInvoker(Finished));
					return;
				}

				testRunning = false;
				loadRunning = false;
				abortRequested = false;
				btTest.Enabled = true;
				btGetBook.Enabled = true;
				btTest.Text = testText;
				btGetBook.Text = getBookText;
				iomjp.ape.Cursor = Cursors.Default;
				statusBox.Cursor = Cursors.Default;
				iomals.ioma.iokq(true);
			}
			catch(Exception) { }
		}

		public void Report(qualeliaMessageType type, String message, Boolean forSupport)
		{
			// This check runs before the call moves to the UI thread, so the exception is thrown
			// on the worker thread inside the running command. The flag is cleared first so that
			// the exception is raised only once.
			if (abortRequested)
			{
				abortRequested = false;
				throw new Exception("Aborted by user");
			}

			if (this.InvokeRequired)
			{
				this.Invoke(new ReportDelegate(Report), new Object[] { type, message, forSupport });
				return;
			}

			statusBox.ioma(type, message, forSupport);
		}

		#endregion


		private void btTest_Click(object sender, EventArgs e)
		{
			// A second click while the test is running requests an abort instead of starting
			// another test.
			if (testRunning)
			{
				abortRequested = true;
				return;
			}
			// Saves the fields first, so the command reads the current values from m1.ioce.
			ioto();
			IDiagnoseProvider provider = iomjp.ape.iomhb(false);
			// With no provider nothing starts, and no flags or buttons change.
			if (provider == null)
				return;
			abortRequested = false;
			testRunning = true;
			btGetBook.Enabled = false;
			// Only the pressed button stays enabled, now as the abort button, so just one command
			// can run at a time.
			btTest.Enabled = true;
			btTest.Text = iomf.ioma("StrAbort");
			statusBox.Text = "";
			System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(TestConnection), provider);

			iomjp.ape.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			statusBox.Cursor = System.Windows.Forms.Cursors.WaitCursor;
		}

		private void TestConnection(object state)
		{
			IDiagnoseProvider3 provider = state as IDiagnoseProvider3;
			iomaej callback = new iomaej(this);
			try
			{
				M1ConnArgs args = new M1ConnArgs(m1.ioce, callback);
				args.TestQualeliaAgent = true;
				provider.DoCommand(DiagCommandType.M1TestConnection, args);
			}
			catch (Exception ex)
			{
				// Cleared before calling Report, because a flag that was still set would make
				// Report throw again.
				abortRequested = false;
				Report(qualeliaMessageType.Error, ex.Message, false);
				Finished();
			}
		}

		private void statusBox_LinkClicked(object sender, LinkClickedEventArgs e)
		{
			// Expects link text such as "x#3;12": parts[1] is "3;12", which gives device id 3 and
			// slot 12. Int32.Parse throws if either value is not a number.
			string[] parts = e.LinkText.Split('#');
			if (parts.Length < 2)
				return;
			string[] values = parts[1].Split(';');
			if (values.Length != 2)
				return;

			int devId = Int32.Parse(values[0]);
			int devSlot = Int32.Parse(values[1]);
			qualelia.Utility.NumericUpDownHelper.SetIntValue(spDevId, devId);
			// Changing spDevSlot raises spDevSlot_ValueChanged, which writes the slot straight to
			// the object.
			qualelia.Utility.NumericUpDownHelper.SetIntValue(spDevSlot, devSlot);
		}

		private void btGetBook_Click(object sender, EventArgs e)
		{
			// Works the same way as btTest_Click, but uses loadRunning and starts LoadAddressBook.
			if (loadRunning)
			{
				abortRequested = true;
				return;
			}
			ioto();
			IDiagnoseProvider provider = iomjp.ape.iomhb(false);
			if (provider == null)
				return;
			abortRequested = false;
			loadRunning = true;
			btTest.Enabled = false;
			btGetBook.Enabled = true;
			btGetBook.Text = iomf.ioma("StrAbort");
			statusBox.Text = "";
			System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(LoadAddressBook), provider);

			iomjp.ape.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			statusBox.Cursor = System.Windows.Forms.Cursors.WaitCursor;
		}

		private void LoadAddressBook(object state)
		{
			IDiagnoseProvider3 provider = state as IDiagnoseProvider3;
			iomaej callback = new iomaej(this);
			try
			{
				M1ConnArgs args = new M1ConnArgs(m1.ioce, callback);
				args.TestQualeliaAgent = true;
				provider.DoCommand(DiagCommandType.M1GetAddressBook, args);
			}
			catch (Exception ex)
			{
				// As in TestConnection, the flag is cleared so that the following Report call does
				// not throw.
				abortRequested = false;
				Report(qualeliaMessageType.Error, ex.Message, false);
				Finished();
			}
		}

		private void spDevSlot_ValueChanged(object sender, EventArgs e)
		{
			int slot = qualelia.Utility.NumericUpDownHelper.GetIntValue(spDevSlot);
			ioclh device = m1 as ioclh;
			// The slot is written to the object at once, without waiting for ioto, and only when
			// it differs. Because of that check, the values that iotn loads trigger no write.
			if (device != null && device.DeviceSlot != slot)
			{
				device.DeviceSlot = slot;
				iomjp.ape.iombs(((iocalv)device).Links[(iocalv.iocry == iocahb.iocaj) ? 1 : 0]);
			}
		}
	}
}
