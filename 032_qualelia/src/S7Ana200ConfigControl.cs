/*
 * Edits one connection entry of an S7PCCPDeviceItem and can test that connection or scan the
 * network for stations. LoadData copies the stored config into the controls, and SaveData writes
 * them back. UpdateAddressControls picks which address controls are shown from the connection mode
 * and the access point's ProtType. Test and scan run on a pool thread. Abort requests and progress
 * come back through Report and Finished, which marshal to the UI thread and share the testRunning,
 * scanRunning and abortRequested flags.
 */
using qualelia;
using qualelia.IoConfiguration;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

public partial class S7Ana200ConfigControl : System.Windows.Forms.UserControl, IPCSetupControl, qualelia.IQualeliaCallback
{
	private StatusTextBox statusBox;
	private S7PCCPDeviceItem device;
	private qualelia.IoConfiguration.CS7PCCPConfig config;
	/// <summary>
	/// Kept so ConfigProcess_Exited can reload the same entry after the external tool closes.
	/// </summary>
	private int connectionIndex;
	private const int ConnModeDirect = 0;
	private bool testRunning;
	/// <summary>
	/// Written by the UI thread and read by the worker inside Report, where it turns an Abort click
	/// into an exception in the running command.
	/// </summary>
	private bool abortRequested;
	private bool scanRunning;
	/// <summary>
	/// Re-entrancy guard: while it is set, access point selection changes do not call
	/// UpdateAddressControls again.
	/// </summary>
	private bool updatingControls;
	private const int ConnModePGPC = 1;
	private const int ProtTypeNone = 0;
	private const int ProtTypeMpi = 1;
	private const int ProtTypeProfibus = 2;
	private const int ProtTypeIso = 3;
	private const int ProtTypeTcpIp = 4;
	private System.Diagnostics.Process configProcess;
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Label lbConnMode;
	private System.Windows.Forms.Label lbTimeout;
	private System.Windows.Forms.ComboBox cbConnMode;
	private System.Windows.Forms.Panel pnlGeneral;
	private System.Windows.Forms.NumericUpDown numTimeout;
	private System.Windows.Forms.Panel pnlPGPC;
	private System.Windows.Forms.Button btnConfigure;
	private System.Windows.Forms.ComboBox cbAccessPoint;
	private System.Windows.Forms.Label lbAccPoint;
	private System.Windows.Forms.Panel pnlAddress;
	private System.Windows.Forms.Button btnTest;
	private System.Windows.Forms.TextBox tbAddress;
	private System.Windows.Forms.Label lbAddress;
	private System.Windows.Forms.Panel pnlStatus;
	private System.Windows.Forms.Button btnScan;
	private System.Windows.Forms.NumericUpDown spAddr;
	private System.Windows.Forms.CheckBox ckProjConn;
	private System.Windows.Forms.Panel pnlProjConn;
	private System.Windows.Forms.TextBox tbRemoteRackID;
	private System.Windows.Forms.TextBox tbRemoteResId;
	private System.Windows.Forms.TextBox tbLocalRackID;
	private System.Windows.Forms.TextBox tbLocalResId;
	private System.Windows.Forms.Label lbRemoteTSAP;
	private System.Windows.Forms.Label lbLocalTSAP;
	private System.Windows.Forms.Label lbRemoteDot;
	private System.Windows.Forms.Label lbLocalTSAPDot;
	[DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
	private static extern bool SetForegroundWindow(IntPtr hWnd);
	public S7Ana200ConfigControl()
	{
		this.InitializeComponent();
		this.Dock = DockStyle.Fill;
		this.statusBox = new StatusTextBox();
		this.statusBox.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
		this.statusBox.ReadOnly = true;
		this.statusBox.BackColor = Color.White;
		this.statusBox.Dock = DockStyle.Fill;
		this.statusBox.LinkClicked += new LinkClickedEventHandler(this.StatusBox_LinkClicked);
		// Registers messages that the status box keys by the numbers given here.
		this.statusBox.SetMessage(-(1), ResourceHelper.GetString("ClickToConnectToCPU"));
		this.statusBox.SetMessage(5, ResourceHelper.GetString("CannotConnectToDevice"));
		this.pnlStatus.Controls.Add(this.statusBox);
	}
	/// <summary>
	/// Reloads the access point list on every call, so the saved access point name is matched
	/// against a fresh list.
	/// </summary>
	public void LoadData(S7PCCPDeviceItem a, int connectionIndex)
	{
		this.LoadAccessPoints();
		this.statusBox.Clear();
		this.connectionIndex = connectionIndex;
		this.device = a;
		this.config = this.device.GetConnectionConfig(connectionIndex);
		this.tbAddress.Text = this.config.Dest;
		// Timeout is stored in milliseconds but shown in whole seconds, using integer division:
		// 2500 ms shows as 2, and SaveData then writes back 2000.
		this.numTimeout.Value = (decimal)(this.config.Timeout / 1000);
		this.cbConnMode.SelectedIndex = (int)this.config.ConnMode;
		this.spAddr.Value = (decimal)this.config.PLCNr;
		// Each resource word packs two bytes: the high byte goes to the ResId box and the low byte
		// to the RackID box, as two hex digits. For example, 0x0302 shows as "03" and "02". The
		// mask also keeps a negative short from sign-extending.
		short num3 = this.config.LocalRes;
		short num2 = this.config.RemoteRes;
		this.tbLocalResId.Text = ((num3 >> 8) & 0xFF).ToString("X2");
		this.tbLocalRackID.Text = (num3 & 0xFF).ToString("X2");
		this.tbRemoteResId.Text = ((num2 >> 8) & 0xFF).ToString("X2");
		this.tbRemoteRackID.Text = (num2 & 0xFF).ToString("X2");
		bool useProjected = this.config.UseProjected;
		if (useProjected)
		{
			this.ckProjConn.Checked = true;
			this.pnlProjConn.Visible = true;
		}
		else
		{
			this.ckProjConn.Checked = false;
			this.pnlProjConn.Visible = false;
		}
		// Cleared first, so the box stays empty when no entry's Name equals the stored name.
		this.cbAccessPoint.SelectedItem = null;
		this.cbAccessPoint.Text = "";
		foreach (CS7PCCPAccessPoint accessPoint in this.cbAccessPoint.Items)
		{
			bool flag2 = accessPoint == null || !(accessPoint.Name == this.config.AccessPoint);
			if (!flag2)
			{
				this.cbAccessPoint.SelectedItem = accessPoint;
				this.cbAccessPoint.Text = accessPoint.DisplayName;
				break;
			}
		}
		this.UpdateAddressControls();
	}
	/// <summary>
	/// Does nothing for read-only devices. Callers such as btnTest_Click still go on to use the
	/// config as it is.
	/// </summary>
	public void SaveData()
	{
		bool isReadOnly = ((IReadOnlyItem)this.device).IsReadOnly;
		if (!isReadOnly)
		{
			this.config.Dest = this.tbAddress.Text;
			this.config.Timeout = Convert.ToInt32(this.numTimeout.Value) * 1000;
			this.config.ConnMode = (S7ConnMode)this.cbConnMode.SelectedIndex;
			this.config.ConnTyp = 0;
			// Direct mode always stores station number 0, whatever spAddr shows.
			this.config.PLCNr = ((this.config.ConnMode == S7ConnMode.Direct) ? 0 : Convert.ToInt32(this.spAddr.Value));
			this.config.GatewayAddress = "";
			this.config.SubnetIdAsString = "";
			// Each box is padded to two digits, then joined as high byte + low byte. For example,
			// "3" and "2" give "0302", which is 0x0302. Two empty boxes give "0000", which is 0.
			string text = this.tbLocalResId.Text.PadLeft(2, '0') + this.tbLocalRackID.Text.PadLeft(2, '0');
			string text2 = this.tbRemoteResId.Text.PadLeft(2, '0') + this.tbRemoteRackID.Text.PadLeft(2, '0');
			// An unchecked box or unparseable text stores 0 and discards any partial parse result.
			bool flag = !this.ckProjConn.Checked || !short.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out this.config.LocalRes);
			if (flag)
			{
				this.config.LocalRes = 0;
			}
			bool flag2 = !this.ckProjConn.Checked || !short.TryParse(text2, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out this.config.RemoteRes);
			if (flag2)
			{
				this.config.RemoteRes = 0;
			}
			this.device.CPUName = "";
			bool flag3 = this.cbAccessPoint.SelectedItem != null;
			if (flag3)
			{
				CS7PCCPAccessPoint cS7PCCPAccessPoint = this.cbAccessPoint.SelectedItem as CS7PCCPAccessPoint;
				this.config.AccessPoint = cS7PCCPAccessPoint.Name;
				this.config.ProtType = cS7PCCPAccessPoint.ProtType;
			}
			else
			{
				this.config.AccessPoint = "";
				this.config.ProtType = 0;
			}
		}
	}
	public void SetReadOnly(bool Readonly)
	{
		this.cbAccessPoint.Enabled = !Readonly;
		this.tbAddress.ReadOnly = Readonly;
		NumericUpDownHelper.SetReadOnly(this.numTimeout, Readonly, 1);
		this.cbConnMode.Enabled = !Readonly;
		NumericUpDownHelper.SetReadOnly(this.spAddr, Readonly, 1);
		this.tbLocalResId.ReadOnly = Readonly;
		this.tbLocalRackID.ReadOnly = Readonly;
		this.tbRemoteResId.ReadOnly = Readonly;
		this.tbRemoteRackID.ReadOnly = Readonly;
		this.ckProjConn.Enabled = !Readonly;
		this.btnConfigure.Enabled = !Readonly;
		this.btnScan.Enabled = !Readonly;
		this.btnTest.Enabled = !Readonly;
	}
	public void SetArguments(string[] a)
	{
	}
	public void SetSelection(string a)
	{
	}
	/// <summary>
	/// Acts as a toggle: while a test runs, the button reads Abort and only sets abortRequested.
	/// The worker notices this on its next Report call.
	/// </summary>
	private void btnTest_Click(object a, EventArgs b)
	{
		bool flag = this.testRunning;
		if (flag)
		{
			this.abortRequested = true;
		}
		else
		{
			// Saves first so the worker tests what is on screen. If no provider is returned, the
			// click ends after saving.
			this.SaveData();
			IDiagnoseProvider diagnoseProvider = GlobalData.MainForm.GetDiagnoseProvider(true);
			bool flag2 = diagnoseProvider == null;
			if (!flag2)
			{
				this.abortRequested = false;
				this.testRunning = true;
				this.btnScan.Enabled = false;
				this.btnTest.Text = ResourceHelper.GetString("StrAbort");
				this.statusBox.Text = "";
				// Only Finished resets the flags, button texts and cursors again.
				ThreadPool.QueueUserWorkItem(new WaitCallback(this.TestConnectionWorker), diagnoseProvider);
				GlobalData.MainForm.Cursor = Cursors.WaitCursor;
				this.statusBox.Cursor = Cursors.WaitCursor;
			}
		}
	}
	/// <summary>
	/// Any failure, including a provider that does not implement IDiagnoseProvider2, lands in the
	/// catch. On a normal return the UI state is left for Finished to restore.
	/// </summary>
	private void TestConnectionWorker(object a)
	{
		IDiagnoseProvider3 diagnoseProvider = a as IDiagnoseProvider3;
		CallbackInvoker callback = new CallbackInvoker(this);
		try
		{
			IDiagnoseProvider2 diagnoseProvider2 = (IDiagnoseProvider2)diagnoseProvider;
			S7AnaArgs args = new S7AnaArgs(this.device.DeviceNr, this.config, callback);
			diagnoseProvider2.DoCommand(DiagCommandType.TestConnectionS7IsoTcp, args);
		}
		catch (Exception ex)
		{
			// Cleared before Report is called, because Report would otherwise throw the abort
			// exception again inside this handler.
			this.abortRequested = false;
			this.Report(qualeliaMessageType.Error, ex.Message, false);
			this.Finished();
		}
	}
	public void Finished()
	{
		bool invokeRequired = this.InvokeRequired;
		if (invokeRequired)
		{
			this.Invoke(new MethodInvoker(Finished));
		}
		else
		{
			this.testRunning = false;
			this.scanRunning = false;
			this.abortRequested = false;
			this.btnScan.Enabled = true;
			this.btnTest.Enabled = true;
			this.btnTest.Text = ResourceHelper.GetString("StrTest");
			this.btnScan.Text = ResourceHelper.GetString("StrScan");
			GlobalData.MainForm.Cursor = Cursors.Default;
			this.statusBox.Cursor = Cursors.Default;
		}
	}
	/// <summary>
	/// The abort check runs on the calling thread, before marshalling. The exception therefore
	/// unwinds the worker's DoCommand call rather than the UI thread.
	/// </summary>
	public void Report(qualeliaMessageType type, string text, bool newcheckpoint)
	{
		bool flag = this.abortRequested;
		if (flag)
		{
			this.abortRequested = false;
			throw new Exception("Aborted by user");
		}
		bool invokeRequired = this.InvokeRequired;
		if (invokeRequired)
		{
			// Blocking Invoke, so messages appear in the order the worker reports them.
			this.Invoke(new S7Ana200ConfigControl.ReportDelegate(Report), type, text, newcheckpoint);
		}
		else
		{
			this.statusBox.AddMessage(type, text, newcheckpoint);
		}
	}
	/// <summary>
	/// Mirrors btnTest_Click, with the roles of the two buttons swapped.
	/// </summary>
	private void btnScan_Click(object a, EventArgs e)
	{
		bool flag = this.scanRunning;
		if (flag)
		{
			this.abortRequested = true;
		}
		else
		{
			this.SaveData();
			IDiagnoseProvider diagnoseProvider = GlobalData.MainForm.GetDiagnoseProvider(true);
			bool flag2 = diagnoseProvider == null;
			if (!flag2)
			{
				this.abortRequested = false;
				this.scanRunning = true;
				this.btnTest.Enabled = false;
				this.btnScan.Text = ResourceHelper.GetString("StrAbort");
				this.statusBox.Text = "";
				ThreadPool.QueueUserWorkItem(new WaitCallback(this.ScanWorker), diagnoseProvider);
				GlobalData.MainForm.Cursor = Cursors.WaitCursor;
				this.statusBox.Cursor = Cursors.WaitCursor;
			}
		}
	}
	private void ScanWorker(object a)
	{
		IDiagnoseProvider3 diagnoseProvider = a as IDiagnoseProvider3;
		CallbackInvoker callback = new CallbackInvoker(this);
		try
		{
			IDiagnoseProvider2 diagnoseProvider2 = (IDiagnoseProvider2)diagnoseProvider;
			S7AnaArgs args = new S7AnaArgs(this.device.DeviceNr, this.config, callback);
			diagnoseProvider2.DoCommand(DiagCommandType.NetworkScanS7IsoTcp, args);
		}
		catch (Exception ex)
		{
			this.abortRequested = false;
			this.Report(qualeliaMessageType.Error, ex.Message, false);
			this.Finished();
		}
	}
	/// <summary>
	/// Errors from the provider are swallowed. If DoCommandEx throws, the previous list stays in
	/// place because Clear has not run yet.
	/// </summary>
	private void LoadAccessPoints()
	{
		IDiagnoseProvider3 diagnoseProvider = GlobalData.MainForm.GetDiagnoseProvider(false) as IDiagnoseProvider3;
		bool flag = diagnoseProvider == null;
		if (!flag)
		{
			GlobalData.MainForm.Cursor = Cursors.WaitCursor;
			try
			{
				CS7PCCPAccessPoint[] array = diagnoseProvider.DoCommandEx(DiagCommandType.ScanAccessPointsS7OverTCP, null) as CS7PCCPAccessPoint[];
				this.cbAccessPoint.Items.Clear();
				bool flag2 = array != null;
				if (flag2)
				{
					this.cbAccessPoint.Items.AddRange(array);
				}
			}
			catch
			{
			}
			GlobalData.MainForm.Cursor = Cursors.Default;
		}
	}
	private void cbAccessPoint_SelectedIndexChanged(object a, EventArgs e)
	{
		bool flag = this.updatingControls;
		if (!flag)
		{
			this.UpdateAddressControls();
		}
	}
	/// <summary>
	/// Chooses the address editor from a protocol number. Direct mode always uses 4, which falls to
	/// the default dotted branch. PGPC mode with no access point selected uses 0, which gives a
	/// plain text box.
	/// </summary>
	private void UpdateAddressControls()
	{
		int num = 0;
		if (this.cbConnMode.SelectedIndex == 0)
		{
			this.cbAccessPoint.Enabled = false;
			this.btnConfigure.Enabled = false;
			num = 4;
		}
		else
		{
			this.cbAccessPoint.Enabled = true;
			this.btnConfigure.Enabled = GlobalData.MainForm.IsServerLocal();
			CS7PCCPAccessPoint cS7PCCPAccessPoint = this.cbAccessPoint.SelectedItem as CS7PCCPAccessPoint;
			bool flag3 = cS7PCCPAccessPoint != null;
			if (flag3)
			{
				num = cS7PCCPAccessPoint.ProtType;
			}
		}
		// The previous guard value is saved and restored, so a nested call does not clear an outer
		// caller's guard.
		bool flag = this.updatingControls;
		this.updatingControls = true;
		switch (num)
		{
		case 0:
			this.tbAddress.Visible = true;
			this.btnScan.Visible = false;
			this.spAddr.Visible = false;
			break;
		// Types 1 and 2 take a numeric station address and offer a scan.
		case 1:
		case 2:
			this.tbAddress.Visible = false;
			this.btnScan.Visible = true;
			this.spAddr.Visible = true;
			break;
		case 3:
		{
			this.tbAddress.Visible = true;
			this.btnScan.Visible = false;
			this.spAddr.Visible = false;
			bool flag2 = true;
			string text = this.tbAddress.Text;
			bool flag3 = text.Length > 0;
			if (flag3)
			{
				// Text must split into exactly six '-' parts. Empty or other text is replaced with
				// the default, for example when switching away from a dotted address.
				flag2 = (text.Split(new char[1]
				{
					'-'
				}).Length != 6);
			}
			bool flag4 = flag2;
			if (flag4)
			{
				this.tbAddress.Text = "08-00-06-01-00-00";
			}
			break;
		}
		default:
		{
			this.tbAddress.Visible = true;
			this.btnScan.Visible = false;
			this.spAddr.Visible = false;
			bool flag2 = true;
			string text2 = this.tbAddress.Text;
			bool flag3 = text2.Length > 0;
			if (flag3)
			{
				// Needs exactly four '.' parts, as in "a.b.c.d". Otherwise the default is written
				// over the text.
				flag2 = (text2.Split(new char[1]
				{
					'.'
				}).Length != 4);
			}
			bool flag6 = flag2;
			if (flag6)
			{
				this.tbAddress.Text = "192.168.123.1";
			}
			break;
		}
		}
		this.updatingControls = flag;
	}
	/// <summary>
	/// Starts the tool only once. While configProcess is set, a second click just brings its main
	/// window to the front.
	/// </summary>
	private void btnConfigure_Click(object a, EventArgs e)
	{
		try
		{
			bool flag = this.configProcess != null;
			if (flag)
			{
				SetForegroundWindow(this.configProcess.MainWindowHandle);
			}
			else
			{
				this.configProcess = System.Diagnostics.Process.Start("S7EPATSX.EXE");
				this.configProcess.EnableRaisingEvents = true;
				this.configProcess.Exited += new EventHandler(this.ConfigProcess_Exited);
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message);
		}
	}
	/// <summary>
	/// Exited is raised off the UI thread, so the handler re-posts itself with BeginInvoke. The
	/// handle check avoids posting to a control without a window. Errors are ignored.
	/// </summary>
	private void ConfigProcess_Exited(object a, EventArgs e)
	{
		try
		{
			bool flag = !this.IsHandleCreated;
			if (!flag)
			{
				bool invokeRequired = this.InvokeRequired;
				if (invokeRequired)
				{
					this.BeginInvoke(new EventHandler(this.ConfigProcess_Exited));
				}
				else
				{
					// Saves the current edits before reloading, so they survive the refreshed
					// access point list.
					this.SaveData();
					this.LoadData(this.device, this.connectionIndex);
					this.configProcess.Exited -= new EventHandler(this.ConfigProcess_Exited);
					this.configProcess.Dispose();
					this.configProcess = null;
				}
			}
		}
		catch (Exception)
		{
		}
	}
	/// <summary>
	/// Link text is expected as "name#number". For example, "CPU#2" sets spAddr to 2, and "CPU"
	/// with no '#' is ignored.
	/// </summary>
	private void StatusBox_LinkClicked(object a, LinkClickedEventArgs e)
	{
		string[] array = e.LinkText.Split(new char[1]
		{
			'#'
		});
		bool flag = array.Length < 2;
		if (!flag)
		{
			int num = 0;
			bool flag2 = int.TryParse(array[1], out num);
			if (flag2)
			{
				this.spAddr.Value = (decimal)num;
			}
			// Only offers to start a test when the test button is enabled and no test or scan is
			// running.
			bool flag3 = !this.btnTest.Enabled || this.testRunning || this.scanRunning;
			if (!flag3)
			{
				DialogResult dialogResult = MessageBox.Show(GlobalData.MainForm, ResourceHelper.GetString("StrS7TestConnection", array[0]), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				bool flag4 = dialogResult == DialogResult.Yes;
				if (flag4)
				{
					this.btnTest_Click(this, EventArgs.Empty);
				}
			}
		}
	}
	private void cbConnMode_SelectedIndexChanged(object a, EventArgs e)
	{
		this.pnlPGPC.Visible = (this.cbConnMode.SelectedIndex == 1);
		this.UpdateAddressControls();
	}
	/// <summary>
	/// Lets through backspace and hex digits only. CharacterCasing.Upper then turns a–f into A–F.
	/// </summary>
	private void HexTextBox_KeyPress(object a, KeyPressEventArgs v)
	{
		char c = v.KeyChar;
		bool flag = c != '\b' && ((c < '0' || '9' < c) && ((c < 'A' || 'F' < c) && ((c < 'a' || 'f' < c))));
		if (flag)
		{
			v.Handled = true;
		}
	}
	private void HexTextBox_TextChanged(object a, EventArgs e)
	{
		TextBox textBox = a as TextBox;
		bool flag = textBox == null;
		if (!flag)
		{
			// Moves focus forward after the second digit, without wrapping, so the last box keeps
			// focus.
			bool flag2 = textBox.Text.Length == 2;
			if (flag2)
			{
				this.pnlProjConn.SelectNextControl(textBox, forward: true, tabStopOnly: false, nested: false, wrap: false);
			}
		}
	}
	private void ckProjConn_CheckedChanged(object a, EventArgs e)
	{
		this.pnlProjConn.Visible = this.ckProjConn.Checked;
	}
	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}
	/// <summary>
	/// Builds the panels and hex boxes from the resource file and wires every hex box to both hex
	/// handlers. spAddr's maximum is set to 255 here.
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(S7Ana200ConfigControl));
		this.lbConnMode = new System.Windows.Forms.Label();
		this.lbTimeout = new System.Windows.Forms.Label();
		this.cbConnMode = new System.Windows.Forms.ComboBox();
		this.pnlGeneral = new System.Windows.Forms.Panel();
		this.numTimeout = new System.Windows.Forms.NumericUpDown();
		this.pnlPGPC = new System.Windows.Forms.Panel();
		this.btnConfigure = new System.Windows.Forms.Button();
		this.cbAccessPoint = new System.Windows.Forms.ComboBox();
		this.lbAccPoint = new System.Windows.Forms.Label();
		this.pnlAddress = new System.Windows.Forms.Panel();
		this.pnlProjConn = new System.Windows.Forms.Panel();
		this.tbRemoteRackID = new System.Windows.Forms.TextBox();
		this.tbRemoteResId = new System.Windows.Forms.TextBox();
		this.tbLocalRackID = new System.Windows.Forms.TextBox();
		this.tbLocalResId = new System.Windows.Forms.TextBox();
		this.lbRemoteTSAP = new System.Windows.Forms.Label();
		this.lbLocalTSAP = new System.Windows.Forms.Label();
		this.lbRemoteDot = new System.Windows.Forms.Label();
		this.lbLocalTSAPDot = new System.Windows.Forms.Label();
		this.ckProjConn = new System.Windows.Forms.CheckBox();
		this.spAddr = new System.Windows.Forms.NumericUpDown();
		this.btnScan = new System.Windows.Forms.Button();
		this.btnTest = new System.Windows.Forms.Button();
		this.tbAddress = new System.Windows.Forms.TextBox();
		this.lbAddress = new System.Windows.Forms.Label();
		this.pnlStatus = new System.Windows.Forms.Panel();
		this.pnlGeneral.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)this.numTimeout).BeginInit();
		this.pnlPGPC.SuspendLayout();
		this.pnlAddress.SuspendLayout();
		this.pnlProjConn.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)this.spAddr).BeginInit();
		base.SuspendLayout();
		componentResourceManager.ApplyResources(this.lbConnMode, "lbConnMode");
		this.lbConnMode.Name = "lbConnMode";
		componentResourceManager.ApplyResources(this.lbTimeout, "lbTimeout");
		this.lbTimeout.Name = "lbTimeout";
		this.cbConnMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cbConnMode.FormattingEnabled = true;
		this.cbConnMode.Items.AddRange(new object[2]
		{
			componentResourceManager.GetString("cbConnMode.Items"),
			componentResourceManager.GetString("cbConnMode.Items1")
		});
		componentResourceManager.ApplyResources(this.cbConnMode, "cbConnMode");
		this.cbConnMode.Name = "cbConnMode";
		this.cbConnMode.SelectedIndexChanged += new System.EventHandler(this.cbConnMode_SelectedIndexChanged);
		this.pnlGeneral.Controls.Add(this.cbConnMode);
		this.pnlGeneral.Controls.Add(this.numTimeout);
		this.pnlGeneral.Controls.Add(this.lbConnMode);
		this.pnlGeneral.Controls.Add(this.lbTimeout);
		componentResourceManager.ApplyResources(this.pnlGeneral, "pnlGeneral");
		this.pnlGeneral.Name = "pnlGeneral";
		componentResourceManager.ApplyResources(this.numTimeout, "numTimeout");
		this.numTimeout.Name = "numTimeout";
		this.pnlPGPC.Controls.Add(this.btnConfigure);
		this.pnlPGPC.Controls.Add(this.cbAccessPoint);
		this.pnlPGPC.Controls.Add(this.lbAccPoint);
		componentResourceManager.ApplyResources(this.pnlPGPC, "pnlPGPC");
		this.pnlPGPC.Name = "pnlPGPC";
		componentResourceManager.ApplyResources(this.btnConfigure, "btnConfigure");
		this.btnConfigure.Name = "btnConfigure";
		this.btnConfigure.UseVisualStyleBackColor = true;
		this.btnConfigure.Click += new System.EventHandler(this.btnConfigure_Click);
		componentResourceManager.ApplyResources(this.cbAccessPoint, "cbAccessPoint");
		this.cbAccessPoint.FormattingEnabled = true;
		this.cbAccessPoint.Name = "cbAccessPoint";
		this.cbAccessPoint.SelectedIndexChanged += new System.EventHandler(this.cbAccessPoint_SelectedIndexChanged);
		componentResourceManager.ApplyResources(this.lbAccPoint, "lbAccPoint");
		this.lbAccPoint.Name = "lbAccPoint";
		this.pnlAddress.Controls.Add(this.pnlProjConn);
		this.pnlAddress.Controls.Add(this.ckProjConn);
		this.pnlAddress.Controls.Add(this.spAddr);
		this.pnlAddress.Controls.Add(this.btnScan);
		this.pnlAddress.Controls.Add(this.btnTest);
		this.pnlAddress.Controls.Add(this.tbAddress);
		this.pnlAddress.Controls.Add(this.lbAddress);
		componentResourceManager.ApplyResources(this.pnlAddress, "pnlAddress");
		this.pnlAddress.Name = "pnlAddress";
		componentResourceManager.ApplyResources(this.pnlProjConn, "pnlProjConn");
		this.pnlProjConn.Controls.Add(this.tbRemoteRackID);
		this.pnlProjConn.Controls.Add(this.tbRemoteResId);
		this.pnlProjConn.Controls.Add(this.tbLocalRackID);
		this.pnlProjConn.Controls.Add(this.tbLocalResId);
		this.pnlProjConn.Controls.Add(this.lbRemoteTSAP);
		this.pnlProjConn.Controls.Add(this.lbLocalTSAP);
		this.pnlProjConn.Controls.Add(this.lbRemoteDot);
		this.pnlProjConn.Controls.Add(this.lbLocalTSAPDot);
		this.pnlProjConn.Name = "pnlProjConn";
		this.tbRemoteRackID.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
		componentResourceManager.ApplyResources(this.tbRemoteRackID, "tbRemoteRackID");
		this.tbRemoteRackID.Name = "tbRemoteRackID";
		this.tbRemoteRackID.TextChanged += new System.EventHandler(this.HexTextBox_TextChanged);
		this.tbRemoteRackID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HexTextBox_KeyPress);
		this.tbRemoteResId.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
		componentResourceManager.ApplyResources(this.tbRemoteResId, "tbRemoteResId");
		this.tbRemoteResId.Name = "tbRemoteResId";
		this.tbRemoteResId.TextChanged += new System.EventHandler(this.HexTextBox_TextChanged);
		this.tbRemoteResId.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HexTextBox_KeyPress);
		this.tbLocalRackID.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
		componentResourceManager.ApplyResources(this.tbLocalRackID, "tbLocalRackID");
		this.tbLocalRackID.Name = "tbLocalRackID";
		this.tbLocalRackID.TextChanged += new System.EventHandler(this.HexTextBox_TextChanged);
		this.tbLocalRackID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HexTextBox_KeyPress);
		this.tbLocalResId.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
		componentResourceManager.ApplyResources(this.tbLocalResId, "tbLocalResId");
		this.tbLocalResId.Name = "tbLocalResId";
		this.tbLocalResId.TextChanged += new System.EventHandler(this.HexTextBox_TextChanged);
		this.tbLocalResId.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HexTextBox_KeyPress);
		componentResourceManager.ApplyResources(this.lbRemoteTSAP, "lbRemoteTSAP");
		this.lbRemoteTSAP.Name = "lbRemoteTSAP";
		componentResourceManager.ApplyResources(this.lbLocalTSAP, "lbLocalTSAP");
		this.lbLocalTSAP.Name = "lbLocalTSAP";
		componentResourceManager.ApplyResources(this.lbRemoteDot, "lbRemoteDot");
		this.lbRemoteDot.Name = "lbRemoteDot";
		componentResourceManager.ApplyResources(this.lbLocalTSAPDot, "lbLocalTSAPDot");
		this.lbLocalTSAPDot.Name = "lbLocalTSAPDot";
		componentResourceManager.ApplyResources(this.ckProjConn, "ckProjConn");
		this.ckProjConn.Name = "ckProjConn";
		this.ckProjConn.UseVisualStyleBackColor = true;
		this.ckProjConn.CheckedChanged += new System.EventHandler(this.ckProjConn_CheckedChanged);
		componentResourceManager.ApplyResources(this.spAddr, "spAddr");
		this.spAddr.Maximum = new decimal(new int[4]
		{
			255,
			0,
			0,
			0
		});
		this.spAddr.Name = "spAddr";
		componentResourceManager.ApplyResources(this.btnScan, "btnScan");
		this.btnScan.Name = "btnScan";
		this.btnScan.UseVisualStyleBackColor = true;
		this.btnScan.Click += new System.EventHandler(this.btnScan_Click);
		componentResourceManager.ApplyResources(this.btnTest, "btnTest");
		this.btnTest.Name = "btnTest";
		this.btnTest.UseVisualStyleBackColor = true;
		this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
		componentResourceManager.ApplyResources(this.tbAddress, "tbAddress");
		this.tbAddress.Name = "tbAddress";
		componentResourceManager.ApplyResources(this.lbAddress, "lbAddress");
		this.lbAddress.Name = "lbAddress";
		componentResourceManager.ApplyResources(this.pnlStatus, "pnlStatus");
		this.pnlStatus.Name = "pnlStatus";
		componentResourceManager.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.pnlStatus);
		this.Controls.Add(this.pnlAddress);
		this.Controls.Add(this.pnlPGPC);
		this.Controls.Add(this.pnlGeneral);
		this.Name = "S7Ana200ConfigControl";
		this.pnlGeneral.ResumeLayout(performLayout: false);
		this.pnlGeneral.PerformLayout();
		((System.ComponentModel.ISupportInitialize)this.numTimeout).EndInit();
		this.pnlPGPC.ResumeLayout(performLayout: false);
		this.pnlPGPC.PerformLayout();
		this.pnlAddress.ResumeLayout(performLayout: false);
		this.pnlAddress.PerformLayout();
		this.pnlProjConn.ResumeLayout(performLayout: false);
		this.pnlProjConn.PerformLayout();
		((System.ComponentModel.ISupportInitialize)this.spAddr).EndInit();
		base.ResumeLayout(performLayout: false);
	}
	/// <summary>
	/// Lets Report marshal itself, with its three arguments, onto the UI thread.
	/// </summary>
	private delegate void ReportDelegate(qualeliaMessageType type, string text, bool newcheckpoint);
}
