/*
 * Edits the connection settings stored in `ioList.ioca` and runs diagnose commands against them.
 * `LoadData` copies the config into the local/remote radio buttons, the manager address and port,
 * and the line combo. `SaveData` copies them back. The line combo swaps a child editor into
 * `pnlLine`, and the active one is kept in `currentLine`. Load, save and read-only calls are
 * forwarded to `currentLine`, which must therefore exist before any of them runs. Command progress
 * arrives through a `CommandCallback` and is shown in `tbStatus`, marshalled onto the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using qualelia.Utility;
using qualelia;
using qualelia.IoConfiguration;

class PVIConnControl : UserControl
{
	public System.Windows.Forms.Control ConfigControl { get { return this; } }
	public PVIConnControl()
	{
		InitializeComponent();
		this.Dock = DockStyle.Fill;
		// Puts an `iomaq` where the designer's placeholder panel was, copying its dock, location
		// and size, then disposes the placeholder.
		tbStatus = new iomaq();
		tbStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
		| System.Windows.Forms.AnchorStyles.Left)
		| System.Windows.Forms.AnchorStyles.Right));
		tbStatus.Dock = pnlStatus.Dock;
		tbStatus.ReadOnly = true;
		tbStatus.BackColor = Color.White;
		tbStatus.Location = pnlStatus.Location;
		tbStatus.Size = pnlStatus.Size;
		tbStatus.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.tbStatus_LinkClicked);
		this.Controls.Remove(pnlStatus);
		this.Controls.Add(tbStatus);
		tbStatus.BringToFront();
		pnlStatus.Dispose();

		// The remote manager fields are enabled only while `rbRemote` is checked.
		pnlRemoteManager.DataBindings.Add("Enabled", rbRemote, "Checked");

		// Moving from -1 to 0 raises `SelectedIndexChanged`, which creates the first line editor
		// and sets `currentLine`. `ioList` is still null at this point, so no config is touched.
		cbLine.SelectedIndex = 0;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing) {
			if (components != null) {
				components.Dispose();
			}
			// A line editor that is swapped out of `pnlLine` has no parent, so it is not disposed
			// with the control tree and has to be disposed here.
			if (standardLine != null && standardLine.Parent == null) {
				standardLine.Dispose();
			}
			if (otherLine != null && otherLine.Parent == null) {
				otherLine.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PVIConnControl));
		this.pnlStatus = new System.Windows.Forms.Panel();
		this.groupBox2 = new System.Windows.Forms.GroupBox();
		this.label7 = new System.Windows.Forms.Label();
		this.cbLine = new System.Windows.Forms.ComboBox();
		this.pnlRemoteManager = new System.Windows.Forms.Panel();
		this.label2 = new System.Windows.Forms.Label();
		this.spManagerPort = new System.Windows.Forms.NumericUpDown();
		this.tbManagerAddress = new System.Windows.Forms.TextBox();
		this.label3 = new System.Windows.Forms.Label();
		this.rbRemote = new System.Windows.Forms.RadioButton();
		this.rbLocal = new System.Windows.Forms.RadioButton();
		this.label1 = new System.Windows.Forms.Label();
		this.btTest = new System.Windows.Forms.Button();
		this.pnlLine = new System.Windows.Forms.Panel();
		this.groupBox2.SuspendLayout();
		this.pnlRemoteManager.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.spManagerPort)).BeginInit();
		this.SuspendLayout();
		// 
		// pnlStatus
		// 
		resources.ApplyResources(this.pnlStatus, "pnlStatus");
		this.pnlStatus.Name = "pnlStatus";
		// 
		// groupBox2
		// 
		this.groupBox2.Controls.Add(this.label7);
		this.groupBox2.Controls.Add(this.cbLine);
		this.groupBox2.Controls.Add(this.pnlRemoteManager);
		this.groupBox2.Controls.Add(this.rbRemote);
		this.groupBox2.Controls.Add(this.rbLocal);
		this.groupBox2.Controls.Add(this.label1);
		this.groupBox2.Controls.Add(this.btTest);
		this.groupBox2.Controls.Add(this.pnlLine);
		resources.ApplyResources(this.groupBox2, "groupBox2");
		this.groupBox2.Name = "groupBox2";
		this.groupBox2.TabStop = false;
		// 
		// label7
		// 
		resources.ApplyResources(this.label7, "label7");
		this.label7.Name = "label7";
		// 
		// cbLine
		// 
		this.cbLine.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cbLine.FormattingEnabled = true;
		this.cbLine.Items.AddRange(new object[] {
            resources.GetString("cbLine.Items"),
            resources.GetString("cbLine.Items1"),
            resources.GetString("cbLine.Items2")});
		resources.ApplyResources(this.cbLine, "cbLine");
		this.cbLine.Name = "cbLine";
		this.cbLine.SelectedIndexChanged += new System.EventHandler(this.cbLine_SelectedIndexChanged);
		// 
		// pnlRemoteManager
		// 
		this.pnlRemoteManager.Controls.Add(this.label2);
		this.pnlRemoteManager.Controls.Add(this.spManagerPort);
		this.pnlRemoteManager.Controls.Add(this.tbManagerAddress);
		this.pnlRemoteManager.Controls.Add(this.label3);
		resources.ApplyResources(this.pnlRemoteManager, "pnlRemoteManager");
		this.pnlRemoteManager.Name = "pnlRemoteManager";
		// 
		// label2
		// 
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		// 
		// spManagerPort
		// 
		resources.ApplyResources(this.spManagerPort, "spManagerPort");
		this.spManagerPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
		this.spManagerPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
		this.spManagerPort.Name = "spManagerPort";
		this.spManagerPort.Value = new decimal(new int[] {
            20000,
            0,
            0,
            0});
		// 
		// tbManagerAddress
		// 
		resources.ApplyResources(this.tbManagerAddress, "tbManagerAddress");
		this.tbManagerAddress.Name = "tbManagerAddress";
		// 
		// label3
		// 
		resources.ApplyResources(this.label3, "label3");
		this.label3.Name = "label3";
		// 
		// rbRemote
		// 
		resources.ApplyResources(this.rbRemote, "rbRemote");
		this.rbRemote.Name = "rbRemote";
		this.rbRemote.UseVisualStyleBackColor = true;
		// 
		// rbLocal
		// 
		resources.ApplyResources(this.rbLocal, "rbLocal");
		this.rbLocal.Checked = true;
		this.rbLocal.Name = "rbLocal";
		this.rbLocal.TabStop = true;
		this.rbLocal.UseVisualStyleBackColor = true;
		// 
		// label1
		// 
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		// 
		// btTest
		// 
		resources.ApplyResources(this.btTest, "btTest");
		this.btTest.Name = "btTest";
		this.btTest.UseVisualStyleBackColor = true;
		this.btTest.Click += new System.EventHandler(this.btTest_Click);
		// 
		// pnlLine
		// 
		resources.ApplyResources(this.pnlLine, "pnlLine");
		this.pnlLine.Name = "pnlLine";
		// 
		// PVIConnControl
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.pnlStatus);
		this.Controls.Add(this.groupBox2);
		this.Name = "PVIConnControl";
		this.groupBox2.ResumeLayout(false);
		this.groupBox2.PerformLayout();
		this.pnlRemoteManager.ResumeLayout(false);
		this.pnlRemoteManager.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.spManagerPort)).EndInit();
		this.ResumeLayout(false);
	}

	public void FillDiagnoseRequests(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int index)
	{
	}
	public void SetParameters(object[] parameters)
	{
	}

	Container components = null;
	private Panel pnlStatus;
	GroupBox groupBox2;
	Button btTest;
	Panel pnlRemoteManager;
	Label label2;
	NumericUpDown spManagerPort;
	TextBox tbManagerAddress;
	Label label3;
	RadioButton rbRemote;
	RadioButton rbLocal;
	Label label1;
	iomaq tbStatus;
	Label label7;
	ComboBox cbLine;
	iocaxh ioList;
	PVIStandardLine standardLine;
	qualelia.Client.IoManager.TextCreator.PVICustomLine otherLine;
	Panel pnlLine;
	iomaaz currentLine;
	bool updating = false;
	bool abort = false;
	delegate void ReportDelegate (qualeliaMessageType type, string message, bool link);

	public void LoadData(iocalv data)
	{
		// Old status text is kept when the same list is reloaded.
		if (ioList != data)
			tbStatus.Clear();

		ioList = data as iocaxh;
		CPVIConfig config = ioList.ioca;

		rbLocal.Checked = !config.IsPVIManagerRemote;
		rbRemote.Checked = config.IsPVIManagerRemote;
		tbManagerAddress.Text = config.PVIManagerAddress;
		NumericUpDownHelper.SetIntValue(spManagerPort, config.PVIManagerPort);
		// `updating` stops the index handler from writing the previous editor's values into the
		// config, or loading it, while the stored line is applied.
		updating = true;
		// Clamps the stored line to the combo's range, e.g. 5 with three items gives 2, and -1
		// gives 0.
		cbLine.SelectedIndex = Math.Max(0, Math.Min(cbLine.Items.Count - 1, (int)config.Line));
		// Called explicitly because an unchanged index raises no event.
		currentLine.iort(config);
		updating = false;
	}

	public void SaveData()
	{
		// Nothing is written when no list is loaded or the list is read-only.
		if (ioList == null || ioList.IsReadOnly)
			return;
		CPVIConfig config = ioList.ioca;
		config.IsPVIManagerRemote = rbRemote.Checked;
		config.PVIManagerAddress = tbManagerAddress.Text;
		config.PVIManagerPort = NumericUpDownHelper.GetIntValue(spManagerPort);
		config.Line = (PVILine)cbLine.SelectedIndex;
		currentLine.ioru(config);
	}

	public void SetReadOnly(bool readOnly)
	{
		rbLocal.Enabled = !readOnly;
		rbRemote.Enabled = !readOnly;
		tbManagerAddress.ReadOnly = readOnly;
		iomjm.ioma(spManagerPort, readOnly, 1);
		cbLine.Enabled = !readOnly;
		currentLine.iorv(readOnly);
		btTest.Enabled = !readOnly;
	}

	/// <summary>
	/// Deriving from `MarshalByRefObject` lets the callback be passed by reference across an
	/// application-domain boundary. `Finished` drops the owner, so later calls do nothing.
	/// </summary>
	private class CommandCallback : MarshalByRefObject, IQualeliaCallback
	{
		private PVIConnControl owner;
		private DiagCommandType command;
		public CommandCallback(PVIConnControl owner, DiagCommandType command)
		{
			this.owner = owner;
			this.command = command;
		}

		public void Finished()
		{
			if (owner != null)
				owner.OnCommandFinished(command);
			owner = null;
		}

		public void Report(qualeliaMessageType type, string message, bool link)
		{
			if (owner != null)
				owner.ReportMessage(type, message, link);
		}
	}

	public void OnCommandFinished (DiagCommandType command)
	{
		// Exceptions are dropped here, so the caller never receives one from this method.
		try {
			if (InvokeRequired) {
				Invoke(new Action<DiagCommandType>(OnCommandFinished), new object[] { command });
				return;
			}
			iomjp.ape.Cursor = Cursors.Default;
			tbStatus.Cursor = Cursors.Default;
			if (command == DiagCommandType.tcp_open || command == DiagCommandType.tcp_list)
				iomaay.ioma.ionu (true);
		} catch (Exception ){
		}
	}

	public void ReportMessage(qualeliaMessageType type, string message, bool link)
	{
		// Checked before marshalling, so the exception reaches the thread that is reporting. The
		// flag is reset, so only one report throws per abort.
		if (abort) {
			abort = false;
			throw new Exception("Aborted by user");
		}
		if (InvokeRequired) {
			Invoke(new ReportDelegate(ReportMessage), new object[] { type, message, link });
			return;
		}
		tbStatus.ioma(type, message, link);
	}

	public void ExecuteCommand(DiagCommandType command, IQualeliaCallback callback = null)
	{
		// With a caller-supplied callback, cursors and status text are left alone.
		bool ownCallback = (callback == null);
		if (callback == null)
			callback = new CommandCallback(this, command);
		IDiagnoseProvider2 provider = iomjp.ape.iomhb(true) as IDiagnoseProvider2;
		if (provider == null) {
			callback.Finished();
			return;
		}
		if (ownCallback) {
			iomjp.ape.Cursor = Cursors.WaitCursor;
			tbStatus.Cursor = Cursors.WaitCursor;
			tbStatus.Clear();
		}
		try {
			CPVIConnectionArgs args = new CPVIConnectionArgs(ioList.ioca, ioList.iocb, callback);
			// A false result means the command is not running, so it is finished at once.
			if (!provider.DoCommand(command, args))
				callback.Finished();
		} catch (Exception ex) {
			callback.Report(qualeliaMessageType.Error, ex.Message, false);
			callback.Finished();
		}
	}
	void btTest_Click(object sender, EventArgs e)
	{
		// Saves first so the command works on the current edits.
		SaveData();
		ExecuteCommand(DiagCommandType.tcp_list);
	}
	private void tbStatus_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
	{
		try {
			// Opens the part after the first '#', e.g. "log#C:\a.txt" opens "C:\a.txt". Text
			// without '#' is ignored.
			string[] parts = e.LinkText.Split('#');
			if (parts.Length > 1)
				System.Diagnostics.Process.Start(parts[1]);
		}catch (Exception ) {
		}
	}
	void cbLine_SelectedIndexChanged(object sender, EventArgs e)
	{
		Control lineControl = null;
		PVILine line = (PVILine)cbLine.SelectedIndex;
		// Standard and Generic share one `PVIStandardLine`. Every other line shares one
		// `PVICustomLine`. Each is created only once.
		if (line == PVILine.Standard || line == PVILine.Generic) {
			if (standardLine == null) {
				standardLine = new PVIStandardLine();
				standardLine.Dock = DockStyle.Fill;
			}
			lineControl = standardLine;
		} else {
			if (otherLine == null) {
				otherLine = new qualelia.Client.IoManager.TextCreator.PVICustomLine();
				otherLine.Dock = DockStyle.Fill;
			}
			lineControl = otherLine;
		}
		// On a user change, the old editor's values are saved before switching, and the new editor
		// is loaded afterwards.
		if (!updating && ioList != null) {
			if (currentLine != null)
				currentLine.ioru(ioList.ioca);
			ioList.ioca.Line = line;
		}
		if (lineControl != currentLine as Control) {
			if (currentLine != null)
				pnlLine.Controls.Remove(currentLine as Control);
			pnlLine.Controls.Add(lineControl);
			currentLine = lineControl as iomaaz;
		}
		if (!updating && ioList != null)
			currentLine.iort(ioList.ioca);
	}
}
