/*
 * Edits a config item's IP address, port (0–65535, default 1200) and timeout (1–300, default 5) on
 * its `ioca`. It also runs diagnose commands through the provider from `iomjp.ape` and prints
 * progress to a status box. `SetConfigItem` loads the fields and `ApplyChanges` writes them back.
 * `CommandCallback` relays reports and completion to this control on the UI thread.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Utility;

internal class iomxv : UserControl
{
	private System.ComponentModel.Container components;

	private iomaq statusBox;

	private Panel pnlStatus;

	private GroupBox groupBox2;

	private Button btTest;

	private Label label5;

	private Label label6;

	private NumericUpDown spPort;

	private TextBox tbAddress;

	private Label label1;

	private NumericUpDown spTimeout;

	private Button btCreateAdb;
	/// <summary>
	/// Null until `SetConfigItem`; `ApplyChanges` does nothing while it is null.
	/// </summary>
	private iocbab connectionItem;

	private bool abortRequested;

	/// <summary>
	/// `pnlStatus` serves only as a layout placeholder: the status box copies its dock, location
	/// and size, then the panel is removed and disposed.
	/// </summary>
	public iomxv()
	{
		InitializeComponent();
		Dock = DockStyle.Fill;
		statusBox = new iomaq();
		statusBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		statusBox.Dock = pnlStatus.Dock;
		statusBox.ReadOnly = true;
		statusBox.BackColor = System.Drawing.Color.White;
		statusBox.Location = pnlStatus.Location;
		statusBox.Size = pnlStatus.Size;
		Controls.Remove(pnlStatus);
		Controls.Add(statusBox);
		statusBox.BringToFront();
		pnlStatus.Dispose();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomxv));
		pnlStatus = new Panel();
		groupBox2 = new GroupBox();
		btCreateAdb = new Button();
		label1 = new Label();
		spTimeout = new NumericUpDown();
		btTest = new Button();
		label5 = new Label();
		label6 = new Label();
		spPort = new NumericUpDown();
		tbAddress = new TextBox();
		groupBox2.SuspendLayout();
		spTimeout.BeginInit();
		spPort.BeginInit();
		SuspendLayout();
		resources.ApplyResources(pnlStatus, "pnlStatus");
		pnlStatus.Name = "pnlStatus";
		groupBox2.Controls.Add(btCreateAdb);
		groupBox2.Controls.Add(label1);
		groupBox2.Controls.Add(spTimeout);
		groupBox2.Controls.Add(btTest);
		groupBox2.Controls.Add(label5);
		groupBox2.Controls.Add(label6);
		groupBox2.Controls.Add(spPort);
		groupBox2.Controls.Add(tbAddress);
		resources.ApplyResources(groupBox2, "groupBox2");
		groupBox2.Name = "groupBox2";
		groupBox2.TabStop = false;
		resources.ApplyResources(btCreateAdb, "btCreateAdb");
		btCreateAdb.Name = "btCreateAdb";
		btCreateAdb.UseVisualStyleBackColor = true;
		btCreateAdb.Click += OnCreateAddressBookClick;
		resources.ApplyResources(label1, "label1");
		label1.Name = "label1";
		resources.ApplyResources(spTimeout, "spTimeout");
		spTimeout.Maximum = new decimal(new int[4] { 300, 0, 0, 0 });
		spTimeout.Minimum = new decimal(new int[4] { 1, 0, 0, 0 });
		spTimeout.Name = "spTimeout";
		spTimeout.Value = new decimal(new int[4] { 5, 0, 0, 0 });
		resources.ApplyResources(btTest, "btTest");
		btTest.Name = "btTest";
		btTest.UseVisualStyleBackColor = true;
		btTest.Click += OnTestClick;
		resources.ApplyResources(label5, "label5");
		label5.Name = "label5";
		resources.ApplyResources(label6, "label6");
		label6.Name = "label6";
		resources.ApplyResources(spPort, "spPort");
		spPort.Maximum = new decimal(new int[4] { 65535, 0, 0, 0 });
		spPort.Name = "spPort";
		spPort.Value = new decimal(new int[4] { 1200, 0, 0, 0 });
		resources.ApplyResources(tbAddress, "tbAddress");
		tbAddress.Name = "tbAddress";
		resources.ApplyResources(this, "$this");
		AutoScaleMode = AutoScaleMode.Font;
		Controls.Add(pnlStatus);
		Controls.Add(groupBox2);
		Name = "SigmatekConnControl";
		groupBox2.ResumeLayout(false);
		groupBox2.PerformLayout();
		spTimeout.EndInit();
		spPort.EndInit();
		ResumeLayout(false);
	}

	public void AddDiagnoseRequests(IDiagnoseProvider diagDataProv, System.Collections.Generic.List<DiagnoseRequest> reqs, ref int i)
	{
	}

	public void OnDiagnoseResult(object[] succArgs)
	{
	}

	public void SetConfigItem(iocalv diagConfigItem)
	{
		// The status text is kept when the same item is loaded again and cleared only for a
		// different one.
		if ((object)connectionItem != diagConfigItem)
		{
			statusBox.Clear();
		}
		connectionItem = diagConfigItem as iocbab;

		var config = connectionItem.ioca;
		tbAddress.Text = config.IpAddress;
		NumericUpDownHelper.SetIntValue(spPort, config.PortNr);
		NumericUpDownHelper.SetIntValue(spTimeout, config.Timeout);
	}

	public void ApplyChanges()
	{
		// Read-only items are never changed.
		if (connectionItem == null || ((iocalv)connectionItem).IsReadOnly)
		{
			return;
		}
		var config = connectionItem.ioca;
		config.IpAddress = tbAddress.Text;
		config.PortNr = NumericUpDownHelper.GetIntValue(spPort);
		config.Timeout = NumericUpDownHelper.GetIntValue(spTimeout);
	}

	public void SetReadOnly(bool read_only)
	{
		tbAddress.ReadOnly = read_only;
		iomjm.ioma(spPort, read_only, 1);
		iomjm.ioma(spTimeout, read_only, 1);
		btCreateAdb.Enabled = !read_only;
		btTest.Enabled = !read_only;
	}

	public void OnCommandFinished(DiagCommandType typ)
	{
		try
		{
			// Calls from other threads re-enter through `Invoke`. A finished Scan calls
			// `iomxr.ioma.iooc(true)`.
			if (InvokeRequired)
			{
				Invoke(new Action<DiagCommandType>(OnCommandFinished), typ);
				return;
			}
			iomjp.ape.Cursor = Cursors.Default;
			statusBox.Cursor = Cursors.Default;
			btTest.Enabled = true;

			if (typ == DiagCommandType.Scan)
			{
				iomxr.ioma.iooc(true);
			}
		}
		catch (Exception)
		{ }
	}

	public void Report(qualeliaMessageType level, string msg, bool isLastMsg)
	{
		// When set, the next report clears the flag and throws, which unwinds the caller that is
		// reporting.
		if (abortRequested)
		{
			abortRequested = false;
			throw new Exception("Aborted by user");
		}
		if (InvokeRequired)
		{
			Invoke(new ReportHandler(Report), level, msg, isLastMsg);
		}
		else
		{
			statusBox.ioma(level, msg, isLastMsg);
		}
	}

	public void RunCommand(DiagCommandType diagCommand, IQualeliaCallback callback)
	{
		// Edits are applied first so the command uses the fields as shown. Each early exit calls
		// `Finished` so the cursor and Test button are restored. When `DoCommand` succeeds,
		// finishing is left to the callback.
		ApplyChanges();
		btTest.Enabled = false;
		if (callback == null)
		{
			callback = new CommandCallback(this, diagCommand);
		}
		IDiagnoseProvider2 diagDataProv = iomjp.ape.iomhb(true) as IDiagnoseProvider2;
		if (diagDataProv == null)
		{
			callback.Finished();
			return;
		}
		iomjp.ape.Cursor = Cursors.WaitCursor;
		statusBox.Cursor = Cursors.WaitCursor;
		statusBox.Clear();
		try
		{
			var args = new CSigmatekConnectionArgs(connectionItem.ioca, ((iocalv)connectionItem).Name, callback);
			if (!diagDataProv.DoCommand(diagCommand, args))
			{
				callback.Finished();
				return;
			}
		}
		catch (Exception ex)
		{
			callback.Report(qualeliaMessageType.Error, ex.Message, false);
			callback.Finished();
		}
	}

	private void OnTestClick(object sender, EventArgs e)
	{
		RunCommand(DiagCommandType.Scan, null);
	}

	private void OnCreateAddressBookClick(object sender, EventArgs e)
	{
		ApplyChanges();
		iomxr.ioma.ioma(connectionItem.ioca.ConnectionName);
	}

	/// <summary>
	/// Derives from `MarshalByRefObject`, so it is passed by reference. `Finished` clears the
	/// owner, so later calls do nothing.
	/// </summary>
	private class CommandCallback : MarshalByRefObject, IQualeliaCallback
	{
		private iomxv owner;
		private DiagCommandType command;

		public CommandCallback(iomxv owner, DiagCommandType command)
		{
			this.owner = owner;
			this.command = command;
		}

		public void Finished()
		{
			if (owner != null)
			{
				owner.OnCommandFinished(command);
			}
			owner = null;
		}

		public void Report(qualeliaMessageType level, string msg, bool isLastMsg)
		{
			if (owner != null)
			{
				owner.Report(level, msg, isLastMsg);
			}
		}
	}

	private delegate void ReportHandler(qualeliaMessageType level, string msg, bool isLastMsg);
}
