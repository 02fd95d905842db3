/*
 * Provides a WinForms control that edits the request settings of a connection object and shows
 * live diagnostics for the instances a diagnose provider reports. ioqx copies the connection into
 * the controls, ioqy writes them back, and ioqz switches editing off or on. For polling, ioqv
 * appends a CodReqInstances request and remembers its position; ioqw then takes the reply at that
 * position and passes it to UpdateInstances. UpdateInstances fills the instance buttons, and
 * UpdateDiagnostics shows the selected instance's details. Choosing an instance copies its name,
 * address and port into the editable fields, and the create button runs a RequestSetup command
 * whose nested callback restores the UI.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System;

using qualelia;
using qualelia.Utility;
using CCodReqInstanceInfo = qualelia.IoConfiguration.CCodReqInstanceInfo;
using CCodesysConnectionArgs = qualelia.IoConfiguration.CCodesysConnectionArgs;
using System.Drawing;
using System.Text;
using System.Security.Cryptography;

public class iomyo : UserControl, iomyu {
	private iocps connection;
	/// <summary>
	/// Starts at int.MaxValue so that a reply array arriving before ioqv ever queued a request
	/// fails the bounds test in ioqw and clears the instances.
	/// </summary>
	private int requestIndex = int.MaxValue;

	private ioman instanceButtons;

	private Image warningImage;

	private string[] stateBTexts;
	private string[] configuredTexts;
	private string[] connectedTexts;
	private string[] broadcastTexts;
	private string[] dataPathTexts;
	public iomyo() {
		InitializeComponent();


		// The minimum button size 86x24 fits the 6x13 design font and is scaled otherwise; for
		// 7x15 the width is ceil(86*7/6)=101 and the height is ceil(24*15/13)=28.
		int minWidth = 86;
		int minHeight = 24;

		SizeF sizeF = new SizeF(6f, 13f);
		if (base.AutoScaleDimensions != sizeF) {
			minWidth = (int)Math.Ceiling(minWidth * (base.AutoScaleDimensions.Width / sizeF.Width));
			minHeight = (int)Math.Ceiling(minHeight * (base.AutoScaleDimensions.Height / sizeF.Height));
		}

		this.instanceButtons = new ioman(minWidth, minHeight, 0);
		this.instanceButtons.Dock = DockStyle.Fill;
		this.instanceButtons.ioma = null;
		this.splitContainer1.Panel1.Controls.Add(this.instanceButtons);
		this.instanceButtons.ioma += this.OnInstanceSelected;
		this.instanceButtons.iomb += this.OnInstanceChosen;

		this.warningImage = global::iomf.dye(@"warning.png");

		// UpdateDiagnostics indexes this by byStateB, so only values 0 to 6 get a text; any other
		// value falls back to the CodReqStatusB_Unknown text.
		this.stateBTexts = new string[] {
			global::iomf.ioma("CodReqStatusB_0") ,global::iomf.ioma("CodReqStatusB_1"), global::iomf.ioma("CodReqStatusB_2"), global::iomf.ioma("CodReqStatusB_3"), global::iomf.ioma("CodReqStatusB_4"), global::iomf.ioma("CodReqStatusB_5"), global::iomf.ioma("CodReqStatusB_6")
		};
		// Each two-entry array holds the ok text at index 0 and the not-ok text at index 1, chosen
		// by a flag in UpdateInstances.
		this.configuredTexts = new string[] {
			global::iomf.ioma("CodReqConfiguredOk"), global::iomf.ioma("CodReqConfiguredNotOk")
		};
		this.connectedTexts = new string[] {
			global::iomf.ioma("CodReqConnectedOk"), global::iomf.ioma("CodReqConnectedNotOk")
		};
		this.broadcastTexts = new string[] {
			global::iomf.ioma("CodReqBroadcastOk"), global::iomf.ioma("CodReqBroadcastNotOk")
		};
		this.dataPathTexts = new string[] {
			global::iomf.ioma("CodReqDataPathOk"), global::iomf.ioma("CodReqDataPathNotOk")
		};
	}

	/// <summary>
	/// Disposes the designer components and the warning image; the field is nulled so a second
	/// Dispose call skips it.
	/// </summary>
	protected override void Dispose(bool disposing) {
		if (disposing) {
			if (components != null)
				components.Dispose();

            if (this.warningImage != null) {
                this.warningImage.Dispose();
                this.warningImage = null;
            }
		}
		base.Dispose(disposing);
	}

	#region Interface
	public Control iond {
		get { return this; }
	}

	/// <summary>
	/// Request mode index 1 stands for UseAddress, and the combo is enabled only when iogj is set,
	/// which OnInstanceChosen derives from the instance version.
	/// </summary>
	public void ioqx(iocalv a) {
		connection = (a as iocps);
		tbInstance.Text = connection.ReqInstance;
		tbIpAddress.Text = connection.ReqAddress;
		NumericUpDownHelper.SetIntValue(spPort, connection.ReqPortNr);
		cbRequestMode.SelectedIndex = connection.UseAddress ? 1 : 0;
		ckAutoEnableDisable.Checked = connection.AutoEnableDisable;
		ckAllowInvalidSymbols.Checked = connection.ioca;

		cbRequestMode.Enabled = connection.iogj;
	}

	/// <summary>
	/// Does nothing before ioqx has set a connection; ioha is called only after every property has
	/// been written back.
	/// </summary>
	public void ioqy() {
		if (connection == null)
			return;

		connection.ReqInstance = tbInstance.Text;
		connection.ReqAddress = tbIpAddress.Text;
		connection.ReqPortNr = NumericUpDownHelper.GetIntValue(spPort);
		connection.UseAddress = cbRequestMode.SelectedIndex == 1;
		connection.AutoEnableDisable = ckAutoEnableDisable.Checked;
		connection.ioca = ckAllowInvalidSymbols.Checked;
		connection.ioha();
	}
	/// <summary>
	/// Passing true makes the settings read-only; UpdateDiagnostics later re-enables btUseInstance
	/// only while tbInstance is not read-only.
	/// </summary>
	public void ioqz(bool a) {
		tbInstance.ReadOnly = a;
		tbIpAddress.ReadOnly = a;
		iomjm.ioma(spPort, a, 1);
		cbRequestMode.Enabled = !a;
		ckAutoEnableDisable.Enabled = !a;
		ckAllowInvalidSymbols.Enabled = !a;
		cbRequestMode.Enabled = !a;
		btCreateAdb.Enabled = !a;
		btUseInstance.Enabled = !a;
	}
	#endregion

	#region User interaction
	/// <summary>
	/// The callback may call this from another thread, so it re-enters itself through Invoke on the
	/// UI thread. A null or empty message counts as success and refreshes the client data;
	/// otherwise the message is shown as an error.
	/// </summary>
	private void OnCommandFinished(string a) {
		if (this.InvokeRequired) {
			this.Invoke(new Action<string>(this.OnCommandFinished), new object[] { a });
		} else {
			Cursor = Cursors.Default;
			btCreateAdb.Enabled = true;
			if (!String.IsNullOrEmpty(a)) {
				MessageBox.Show(this, a, btCreateAdb.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			} else
				qualelia.Client.PluginHandlerUsingAddressbooks.NewInstance.UpdateClientData(true);
		}
	}

	/// <summary>
	/// The settings are written back first so the command uses the current field values; the button
	/// stays disabled until the callback finishes.
	/// </summary>
	private void btCreateAdb_Click(object a, EventArgs b) {
		ioqy();
		Cursor = Cursors.WaitCursor;
		btCreateAdb.Enabled = false;
		iora(DiagCommandType.RequestSetup, new CommandCallback(this));
	}

	/// <summary>
	/// Every path ends in Finished on the callback, so the waiting cursor and the disabled button
	/// are restored even when no IDiagnoseProvider2 is available, DoCommand returns false, or an
	/// exception is reported as an error first. The callback may be null.
	/// </summary>
	public void iora(DiagCommandType a, IQualeliaCallback b = null) {
		if (!(iomjp.ape.iomhb(false) is IDiagnoseProvider2 pAResourceManager)) {
			b?.Finished();
			return;
		}

		try {
			var arg = new CCodesysConnectionArgs(connection.ioce, connection.iogi, b);
			if (!pAResourceManager.DoCommand(a, arg)) {
				b?.Finished();
			}
		} catch (Exception exception) {
			b?.Report(qualeliaMessageType.Error, exception.Message, false);
			b?.Finished();
		}
	}

	/// <summary>
	/// Sets the requery delay to 500 ms and records where the new request lands in the list; with
	/// two requests already queued it gets index 2, and ioqw reads reply 2.
	/// </summary>
	public void ioqv(IDiagnoseProvider a, List<DiagnoseRequest> b, ref int c) {
		if (connection == null)
			return;

		// requery in 500 ms
		c = 500;
		requestIndex = b.Count;
		b.Add(new DiagnoseRequest(DiagnoseRequestType.CodReqInstances, (int)((iocalv)connection).iojn, 0, 0));
	}

	/// <summary>
	/// A missing reply array, an index beyond its end, or a reply that is not an instance list all
	/// end as null, which hides every instance button.
	/// </summary>
	public void ioqw(object[] a) {
		if (a != null && requestIndex < a.Length)
			UpdateInstances(a[requestIndex] as List<CCodReqInstanceInfo>);
		else
			UpdateInstances(null);
	}

	private void OnInstanceSelected(ioman a, ioman.q b) {
		instanceButtons.ioma = b;
		UpdateDiagnostics();
	}
	#endregion

	#region Instance selection
	public event EventHandler ioma;

	/// <summary>
	/// Entries without instance info are ignored. Confirmation is asked only when a different,
	/// non-empty instance name would be replaced, and No is the default button.
	/// </summary>
	private void OnInstanceChosen(ioman a, ioman.q b) {
		var info = b?.Tag as CCodReqInstanceInfo;
		if (info != null) {
			if (tbInstance.Text != "" && tbInstance.Text != info.Name) {
				if (MessageBox.Show(iomjp.ape, global::iomf.ioma("CodReqChangeInstance", tbInstance.Text, info.Name), btUseInstance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
					return;
			}

			tbInstance.Text = info.Name;
			tbIpAddress.Text = info.IpAddress;
			NumericUpDownHelper.SetIntValue(spPort, info.PortNr);

			// iogj is true only when the top byte of dwVersion is zero, the same test
			// UpdateDiagnostics uses for the v2 label; 0x01000005 gives false, so the request mode
			// is forced to index 0 and locked.
			connection.iogj = (info.dwVersion & 0xff000000) == 0;
			if (!connection.iogj)
				cbRequestMode.SelectedIndex = 0;
			cbRequestMode.Enabled = connection.iogj;

			this.ioma?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Applies the currently selected button through the same path as choosing it directly.
	/// </summary>
	private void btUseInstance_Click(object a, EventArgs b) {
		OnInstanceChosen(instanceButtons, instanceButtons.ioma);
	}
	#endregion

	#region Diagnostics
	/// <summary>
	/// For an empty or null list, all buttons are hidden and untagged and the selection is cleared.
	/// Otherwise button i shows instance i, and surplus buttons are hidden; instances beyond the
	/// button count are not shown.
	/// </summary>
	private void UpdateInstances(List<CCodReqInstanceInfo> a) {
		// if no instance exists just remove all
		if (a == null || a.Count == 0) {
			foreach(var st in instanceButtons.ioma ) {
				st.iomb = false;
				st.Tag = null;
			}
			if (instanceButtons.ioma != null) { // clear selection as well
				instanceButtons.ioma = null;
			}
		} else {

			for (int i = 0; i < instanceButtons.ioma.Length; ++i) {
				ioman.q entry = instanceButtons.ioma[i];
				if (i < a.Count) {
					CCodReqInstanceInfo inst = a[i];
					entry.ioma = inst.Name;
					// An instance that is not configured takes mode iome even if it reports
					// connected. A connected instance takes iomb for data path type 0, else iomc,
					// and gets the warning image when broadcast is not ok.
					if (!inst.IsConfigured) {
						entry.mode = iomam.iome;
						entry.ioma = null;
						entry.ioma = false;
					} else if (inst.IsConnected) {
						entry.mode = inst.byDataPathType == 0 ? iomam.iomb : iomam.iomc;
						entry.ioma = inst.IsBroadcastOk ? null : this.warningImage;
						entry.ioma = false;
					} else {
						entry.mode = iomam.ioma;
						entry.ioma = null;
						entry.ioma = inst.IsBroadcastOk;
					}
					// Builds four lines of ok or not-ok texts; the data path line counts as ok
					// whenever byDataPathType is nonzero.
					var sb = new System.Text.StringBuilder();
					sb.AppendLine(this.configuredTexts[inst.IsConfigured ? 0 : 1]);
					sb.AppendLine(this.broadcastTexts[inst.IsBroadcastOk ? 0 : 1]);
					sb.AppendLine(this.connectedTexts[inst.IsConnected ? 0 : 1]);
					sb.AppendLine(this.dataPathTexts[inst.byDataPathType != 0 ? 0 : 1]);
					entry.iomb = sb.ToString();

					entry.Tag = inst;
					// This flag is what IsRequestedInstance and UpdateDiagnostics test before
					// trusting the tag.
					entry.iomb = true;
				} else {
					entry.Tag = null;
					entry.iomb = false;
				}
			}

			// If no visible button selected pick the configured instance, else the first entry
			if (instanceButtons.ioma == null || instanceButtons.ioma.iomb == false) {
				// Prefers the visible button whose name equals the configured ReqInstance; failing
				// that, it picks the first button, which may be hidden.
				var firstVisible = instanceButtons.ioma.FirstOrDefault(IsRequestedInstance);
				if (firstVisible == null && instanceButtons.ioma.Length != 0)
					firstVisible = instanceButtons.ioma[0];
				instanceButtons.ioma = firstVisible;
			}
		}

		UpdateDiagnostics();
	}

	/// <summary>
	/// Details are shown only for a selected entry whose flag is set and whose tag holds instance
	/// info; otherwise every field is blanked and the Use button is disabled.
	/// </summary>
	private void UpdateDiagnostics() {
		CCodReqInstanceInfo inst = null;
		var selInst =  instanceButtons.ioma;
		if (selInst != null && selInst.iomb == true) {
			inst = selInst.Tag as CCodReqInstanceInfo;
		}

		if ( inst != null) {
			TBHelper.Update(tbDiagAddress, inst.IpAddress);
			TBHelper.Update(tbDiagPort, inst.PortNr);

			// Counters are shown only when broadcast works or the instance is connected; otherwise
			// only the address and port stay filled.
			if ( inst.IsBroadcastOk || inst.IsConnected ) {
				TBHelper.Update(tbDiagNrVars, string.Format("{0}/{1}", inst.iNrVars, inst.iMaxVars));
				TBHelper.Update(tbDiagNrBytes, string.Format("{0}/{1}", inst.iNrBytes, inst.iMaxBytes));
				TBHelper.Update(tbDiagLoad, inst.bySysLoad + "%");

				switch(inst.byDataPathType)
				{
					case 1:TBHelper.Update(tbDiagDataPath, "Reflective Memory");break;
					case 2:TBHelper.Update(tbDiagDataPath, "EtherCAT");break;
					case 3:TBHelper.Update(tbDiagDataPath, "PROFIBUS");break;
					case 4:TBHelper.Update(tbDiagDataPath, "UDP");break;
					default:TBHelper.Update(tbDiagDataPath, "");break;
				}

				// Offset and size are shown only for the four known path types; a size of 4096
				// reads "0x00001000 (4096)".
				if ((inst.byDataPathType >= 1) && (inst.byDataPathType <= 4))
				{
					TBHelper.Update(tbDiagDataOffset, "0x" + inst.dwDataPathOffset.ToString("X8"));
					TBHelper.Update(tbDiagDataSize, "0x" + inst.dwDataPathSize.ToString("X8") + " (" + inst.dwDataPathSize + ")");
				}
				else
				{
					TBHelper.Update(tbDiagDataOffset, "");
					TBHelper.Update(tbDiagDataSize, "");
				}

				// Only the low 24 bits are shown, and any bit in the top byte marks v3; 0x03050010
				// displays "327696 (Codesys v3)".
				uint checkMask = 0x00ffffff;
				var shortVersion = inst.dwVersion & checkMask;
				if ( shortVersion == inst.dwVersion) {
					TBHelper.Update(tbDiagVer, shortVersion.ToString() + " (Codesys v2)");
				} else {
					TBHelper.Update(tbDiagVer, shortVersion.ToString() + " (Codesys v3)");
				}
				TBHelper.Update(tbDiagLife, inst.dwLifeCounter);

				// tSystem is taken as milliseconds; 90061000 ms displays as 1 day 01:01:01.
				var sys_time = TimeSpan.FromMilliseconds(inst.tSystem);

				TBHelper.Update(tbDiagTime, string.Format("{0} {1} {2:d2}:{3:d2}:{4:d2}", sys_time.Days, global::iomf.ioma("Days"), sys_time.Hours, sys_time.Minutes, sys_time.Seconds));

				TBHelper.Update(tbDiagProjId, inst.dwProjId);
				// Status 4 is lime, 2 and 3 are yellow, and other known states are red, as is any
				// out-of-range value.
				if (inst.byStateB >= 0 && inst.byStateB < this.stateBTexts.Length) {
					TBHelper.Update(tbDiagStatus, this.stateBTexts[inst.byStateB]);
					TBHelper.UpdateBackColor(tbDiagStatus, inst.byStateB == 4 ? System.Drawing.Color.Lime : (inst.byStateB == 2 || inst.byStateB == 3) ? System.Drawing.Color.Yellow : System.Drawing.Color.Red);
				} else {
					TBHelper.Update(tbDiagStatus, global::iomf.ioma("CodReqStatusB_Unknown", inst.byStateB));
					TBHelper.UpdateBackColor(tbDiagStatus, System.Drawing.Color.Red);
				}
			} else {
				TBHelper.Update(tbDiagNrVars, "");
				TBHelper.Update(tbDiagNrBytes, "");
				TBHelper.Update(tbDiagLoad, "");
				TBHelper.Update(tbDiagDataPath, "");
				TBHelper.Update(tbDiagDataOffset, "");
				TBHelper.Update(tbDiagDataSize, "");
				TBHelper.Update(tbDiagVer, "");
				TBHelper.Update(tbDiagLife, "");
				TBHelper.Update(tbDiagTime, "");
				TBHelper.Update(tbDiagProjId, "");
				TBHelper.Update(tbDiagStatus, "");
				TBHelper.UpdateBackColor(tbDiagStatus, SystemColors.Control);
			}

			btUseInstance.Enabled = !tbInstance.ReadOnly;
			return;
		}

		TBHelper.Update(tbDiagAddress, "");
		TBHelper.Update(tbDiagPort, "");
		TBHelper.Update(tbDiagNrVars, "");
		TBHelper.Update(tbDiagNrBytes, "");
		TBHelper.Update(tbDiagLoad, "");
		TBHelper.Update(tbDiagDataPath, "");
		TBHelper.Update(tbDiagDataOffset, "");
		TBHelper.Update(tbDiagDataSize, "");
		TBHelper.Update(tbDiagVer, "");
		TBHelper.Update(tbDiagLife, "");
		TBHelper.Update(tbDiagTime, "");
		TBHelper.Update(tbDiagProjId, "");
		TBHelper.Update(tbDiagStatus, "");
		TBHelper.UpdateBackColor(tbDiagStatus, SystemColors.Control);
		btUseInstance.Enabled = false;
	}


	/// <summary>
	/// Timer ticks run only while the control is visible.
	/// </summary>
	protected override void OnVisibleChanged(EventArgs a) {
		base.OnVisibleChanged(a);
		refreshTimer.Enabled = this.Visible;
	}

	/// <summary>
	/// Each tick calls instanceButtons.iomf, every 500 ms per the designer interval.
	/// </summary>
	private void refreshTimer_Tick(object a, EventArgs b) {
		instanceButtons.iomf();
	}

	private void btOpenLog_Click(object sender, EventArgs e) {
		iomjp.ape.iomhy("%serverpath%Log", "CodesysLog.txt");
	}

	/// <summary>
	/// Matches only entries whose flag is set and whose text equals ReqInstance exactly, including
	/// case.
	/// </summary>
	private bool IsRequestedInstance(ioman.q a) {
		return a.iomb && a.ioma == connection.ReqInstance;
	}
	#endregion

	#region Component Designer generated code
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.GroupBox gbConfig;
	private System.Windows.Forms.Button btCreateAdb;
	private System.Windows.Forms.Label label3;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.NumericUpDown spPort;
	private System.Windows.Forms.TextBox tbIpAddress;
	private System.Windows.Forms.TextBox tbInstance;
	private System.Windows.Forms.GroupBox gbDiag;
	private System.Windows.Forms.SplitContainer splitContainer1;
	private System.Windows.Forms.Label label17;
	private System.Windows.Forms.TextBox tbDiagDataSize;
	private System.Windows.Forms.Label label16;
	private System.Windows.Forms.TextBox tbDiagDataOffset;
	private System.Windows.Forms.Label label14;
	private System.Windows.Forms.Label label15;
	private System.Windows.Forms.TextBox tbDiagProjId;
	private System.Windows.Forms.TextBox tbDiagTime;
	private System.Windows.Forms.Label label10;
	private System.Windows.Forms.Label label11;
	private System.Windows.Forms.TextBox tbDiagLife;
	private System.Windows.Forms.TextBox tbDiagVer;
	private System.Windows.Forms.Label label8;
	private System.Windows.Forms.Label label9;
	private System.Windows.Forms.TextBox tbDiagDataPath;
	private System.Windows.Forms.TextBox tbDiagLoad;
	private System.Windows.Forms.Label label6;
	private System.Windows.Forms.Label label7;
	private System.Windows.Forms.TextBox tbDiagNrBytes;
	private System.Windows.Forms.TextBox tbDiagNrVars;
	private System.Windows.Forms.Label label5;
	private System.Windows.Forms.Label label4;
	private System.Windows.Forms.TextBox tbDiagPort;
	private System.Windows.Forms.TextBox tbDiagAddress;
	private System.Windows.Forms.Button btUseInstance;
	private System.Windows.Forms.Timer refreshTimer;
	private System.Windows.Forms.Label label12;
	private System.Windows.Forms.ComboBox cbRequestMode;
	private System.Windows.Forms.CheckBox ckAllowInvalidSymbols;
	private System.Windows.Forms.CheckBox ckAutoEnableDisable;
	private System.Windows.Forms.ToolTip toolTip1;
	private System.Windows.Forms.Label label13;
	private System.Windows.Forms.TextBox tbDiagStatus;
	private System.Windows.Forms.Button btOpenLog;

	/// <summary>
	/// Sets up the designer layout: spPort is limited to 1 through 65535, cbRequestMode holds the
	/// two items ioqx and ioqy map to UseAddress, and refreshTimer uses a 500 ms interval.
	/// </summary>
	private void InitializeComponent() {
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomyo));
		this.gbConfig = new System.Windows.Forms.GroupBox();
		this.btOpenLog = new System.Windows.Forms.Button();
		this.label12 = new System.Windows.Forms.Label();
		this.cbRequestMode = new System.Windows.Forms.ComboBox();
		this.ckAllowInvalidSymbols = new System.Windows.Forms.CheckBox();
		this.ckAutoEnableDisable = new System.Windows.Forms.CheckBox();
		this.btUseInstance = new System.Windows.Forms.Button();
		this.btCreateAdb = new System.Windows.Forms.Button();
		this.label3 = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.label1 = new System.Windows.Forms.Label();
		this.spPort = new System.Windows.Forms.NumericUpDown();
		this.tbIpAddress = new System.Windows.Forms.TextBox();
		this.tbInstance = new System.Windows.Forms.TextBox();
		this.gbDiag = new System.Windows.Forms.GroupBox();
		this.splitContainer1 = new System.Windows.Forms.SplitContainer();
		this.label13 = new System.Windows.Forms.Label();
		this.tbDiagStatus = new System.Windows.Forms.TextBox();
		this.label17 = new System.Windows.Forms.Label();
		this.tbDiagDataSize = new System.Windows.Forms.TextBox();
		this.label16 = new System.Windows.Forms.Label();
		this.tbDiagDataOffset = new System.Windows.Forms.TextBox();
		this.label14 = new System.Windows.Forms.Label();
		this.label15 = new System.Windows.Forms.Label();
		this.tbDiagProjId = new System.Windows.Forms.TextBox();
		this.tbDiagTime = new System.Windows.Forms.TextBox();
		this.label10 = new System.Windows.Forms.Label();
		this.label11 = new System.Windows.Forms.Label();
		this.tbDiagLife = new System.Windows.Forms.TextBox();
		this.tbDiagVer = new System.Windows.Forms.TextBox();
		this.label8 = new System.Windows.Forms.Label();
		this.label9 = new System.Windows.Forms.Label();
		this.tbDiagDataPath = new System.Windows.Forms.TextBox();
		this.tbDiagLoad = new System.Windows.Forms.TextBox();
		this.label6 = new System.Windows.Forms.Label();
		this.label7 = new System.Windows.Forms.Label();
		this.tbDiagNrBytes = new System.Windows.Forms.TextBox();
		this.tbDiagNrVars = new System.Windows.Forms.TextBox();
		this.label5 = new System.Windows.Forms.Label();
		this.label4 = new System.Windows.Forms.Label();
		this.tbDiagPort = new System.Windows.Forms.TextBox();
		this.tbDiagAddress = new System.Windows.Forms.TextBox();
		this.refreshTimer = new System.Windows.Forms.Timer(this.components);
		this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
		this.gbConfig.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.spPort)).BeginInit();
		this.gbDiag.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
		this.splitContainer1.Panel2.SuspendLayout();
		this.splitContainer1.SuspendLayout();
		this.SuspendLayout();
		// 
		// gbConfig
		// 
		resources.ApplyResources(this.gbConfig, "gbConfig");
		this.gbConfig.Controls.Add(this.btOpenLog);
		this.gbConfig.Controls.Add(this.label12);
		this.gbConfig.Controls.Add(this.cbRequestMode);
		this.gbConfig.Controls.Add(this.ckAllowInvalidSymbols);
		this.gbConfig.Controls.Add(this.ckAutoEnableDisable);
		this.gbConfig.Controls.Add(this.btUseInstance);
		this.gbConfig.Controls.Add(this.btCreateAdb);
		this.gbConfig.Controls.Add(this.label3);
		this.gbConfig.Controls.Add(this.label2);
		this.gbConfig.Controls.Add(this.label1);
		this.gbConfig.Controls.Add(this.spPort);
		this.gbConfig.Controls.Add(this.tbIpAddress);
		this.gbConfig.Controls.Add(this.tbInstance);
		this.gbConfig.Name = "gbConfig";
		this.gbConfig.TabStop = false;
		// 
		// btOpenLog
		// 
		resources.ApplyResources(this.btOpenLog, "btOpenLog");
		this.btOpenLog.Name = "btOpenLog";
		this.btOpenLog.UseVisualStyleBackColor = true;
		this.btOpenLog.Click += new System.EventHandler(this.btOpenLog_Click);
		// 
		// label12
		// 
		resources.ApplyResources(this.label12, "label12");
		this.label12.Name = "label12";
		// 
		// cbRequestMode
		// 
		this.cbRequestMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cbRequestMode.FormattingEnabled = true;
		this.cbRequestMode.Items.AddRange(new object[] {
			resources.GetString("cbRequestMode.Items"),
			resources.GetString("cbRequestMode.Items1")});
		resources.ApplyResources(this.cbRequestMode, "cbRequestMode");
		this.cbRequestMode.Name = "cbRequestMode";
		// 
		// ckAllowInvalidSymbols
		// 
		resources.ApplyResources(this.ckAllowInvalidSymbols, "ckAllowInvalidSymbols");
		this.ckAllowInvalidSymbols.Name = "ckAllowInvalidSymbols";
		this.toolTip1.SetToolTip(this.ckAllowInvalidSymbols, resources.GetString("ckAllowInvalidSymbols.ToolTip"));
		this.ckAllowInvalidSymbols.UseVisualStyleBackColor = true;
		// 
		// ckAutoEnableDisable
		// 
		resources.ApplyResources(this.ckAutoEnableDisable, "ckAutoEnableDisable");
		this.ckAutoEnableDisable.Name = "ckAutoEnableDisable";
		this.toolTip1.SetToolTip(this.ckAutoEnableDisable, resources.GetString("ckAutoEnableDisable.ToolTip"));
		this.ckAutoEnableDisable.UseVisualStyleBackColor = true;
		// 
		// btUseInstance
		// 
		resources.ApplyResources(this.btUseInstance, "btUseInstance");
		this.btUseInstance.Name = "btUseInstance";
		this.btUseInstance.UseVisualStyleBackColor = true;
		this.btUseInstance.Click += new System.EventHandler(this.btUseInstance_Click);
		// 
		// btCreateAdb
		// 
		resources.ApplyResources(this.btCreateAdb, "btCreateAdb");
		this.btCreateAdb.Name = "btCreateAdb";
		this.btCreateAdb.UseVisualStyleBackColor = true;
		this.btCreateAdb.Click += new System.EventHandler(this.btCreateAdb_Click);
		// 
		// label3
		// 
		resources.ApplyResources(this.label3, "label3");
		this.label3.Name = "label3";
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
		// spPort
		// 
		resources.ApplyResources(this.spPort, "spPort");
		this.spPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
		this.spPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
		this.spPort.Name = "spPort";
		this.spPort.Value = new decimal(new int[] { 1, 0, 0, 0 });
		// 
		// tbIpAddress
		// 
		resources.ApplyResources(this.tbIpAddress, "tbIpAddress");
		this.tbIpAddress.Name = "tbIpAddress";
		// 
		// tbInstance
		// 
		resources.ApplyResources(this.tbInstance, "tbInstance");
		this.tbInstance.Name = "tbInstance";
		// 
		// gbDiag
		// 
		resources.ApplyResources(this.gbDiag, "gbDiag");
		this.gbDiag.Controls.Add(this.splitContainer1);
		this.gbDiag.Name = "gbDiag";
		this.gbDiag.TabStop = false;
		// 
		// splitContainer1
		// 
		this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(this.splitContainer1, "splitContainer1");
		this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
		this.splitContainer1.Name = "splitContainer1";
		this.splitContainer1.Panel2.Controls.Add(this.label13);
		this.splitContainer1.Panel2.Controls.Add(this.tbDiagStatus);
		this.splitContainer1.Panel2.Controls.Add(this.label17);
		this.splitContainer1.Panel2.Controls.Add(this.tbDiagDataSize);
		this.splitContainer1.Panel2.Controls.Add(this.label16);
		this.splitContainer1.Panel2.Controls.Add(this.tbDiagDataOffset);
		this.splitContainer1.Panel2.Controls.Add(this.label14);
		this.splitContainer1.Panel2.Controls.Add(this.label15);
		this.splitContainer1.Panel2.Controls.Add(this.tbDiagProjId);
		this.splitContainer1.Panel2.Controls.Add(this.tbDiagTime);
		this.splitContainer1.Panel2.Controls.Add(this.label10);
		this.splitContainer1.Panel2.Controls.Add(this.label11);
		this.splitContainer1.Panel2.Controls.Add(this.tbDiagLife);
		this.splitContainer1.Panel2.Controls.Add(this.tbDiagVer);
		this.splitContainer1.Panel2.Controls.Add(this.label8);
		this.splitContainer1.Panel2.Controls.Add(this.label9);
		this.splitContainer1.Panel2.Controls.Add(this.tbDiagDataPath);
		this.splitContainer1.Panel2.Controls.Add(this.tbDiagLoad);
		this.splitContainer1.Panel2.Controls.Add(this.label6);
		this.splitContainer1.Panel2.Controls.Add(this.label7);
		this.splitContainer1.Panel2.Controls.Add(this.tbDiagNrBytes);
		this.splitContainer1.Panel2.Controls.Add(this.tbDiagNrVars);
		this.splitContainer1.Panel2.Controls.Add(this.label5);
		this.splitContainer1.Panel2.Controls.Add(this.label4);
		this.splitContainer1.Panel2.Controls.Add(this.tbDiagPort);
		this.splitContainer1.Panel2.Controls.Add(this.tbDiagAddress);
		// 
		// label13
		// 
		resources.ApplyResources(this.label13, "label13");
		this.label13.Name = "label13";
		// 
		// tbDiagStatus
		// 
		resources.ApplyResources(this.tbDiagStatus, "tbDiagStatus");
		this.tbDiagStatus.Name = "tbDiagStatus";
		this.tbDiagStatus.ReadOnly = true;
		// 
		// label17
		// 
		resources.ApplyResources(this.label17, "label17");
		this.label17.Name = "label17";
		// 
		// tbDiagDataSize
		// 
		resources.ApplyResources(this.tbDiagDataSize, "tbDiagDataSize");
		this.tbDiagDataSize.Name = "tbDiagDataSize";
		this.tbDiagDataSize.ReadOnly = true;
		// 
		// label16
		// 
		resources.ApplyResources(this.label16, "label16");
		this.label16.Name = "label16";
		// 
		// tbDiagDataOffset
		// 
		resources.ApplyResources(this.tbDiagDataOffset, "tbDiagDataOffset");
		this.tbDiagDataOffset.Name = "tbDiagDataOffset";
		this.tbDiagDataOffset.ReadOnly = true;
		// 
		// label14
		// 
		resources.ApplyResources(this.label14, "label14");
		this.label14.Name = "label14";
		// 
		// label15
		// 
		resources.ApplyResources(this.label15, "label15");
		this.label15.Name = "label15";
		// 
		// tbDiagProjId
		// 
		resources.ApplyResources(this.tbDiagProjId, "tbDiagProjId");
		this.tbDiagProjId.Name = "tbDiagProjId";
		this.tbDiagProjId.ReadOnly = true;
		// 
		// tbDiagTime
		// 
		resources.ApplyResources(this.tbDiagTime, "tbDiagTime");
		this.tbDiagTime.Name = "tbDiagTime";
		this.tbDiagTime.ReadOnly = true;
		// 
		// label10
		// 
		resources.ApplyResources(this.label10, "label10");
		this.label10.Name = "label10";
		// 
		// label11
		// 
		resources.ApplyResources(this.label11, "label11");
		this.label11.Name = "label11";
		// 
		// tbDiagLife
		// 
		resources.ApplyResources(this.tbDiagLife, "tbDiagLife");
		this.tbDiagLife.Name = "tbDiagLife";
		this.tbDiagLife.ReadOnly = true;
		// 
		// tbDiagVer
		// 
		resources.ApplyResources(this.tbDiagVer, "tbDiagVer");
		this.tbDiagVer.Name = "tbDiagVer";
		this.tbDiagVer.ReadOnly = true;
		// 
		// label8
		// 
		resources.ApplyResources(this.label8, "label8");
		this.label8.Name = "label8";
		// 
		// label9
		// 
		resources.ApplyResources(this.label9, "label9");
		this.label9.Name = "label9";
		// 
		// tbDiagDataPath
		// 
		resources.ApplyResources(this.tbDiagDataPath, "tbDiagDataPath");
		this.tbDiagDataPath.Name = "tbDiagDataPath";
		this.tbDiagDataPath.ReadOnly = true;
		// 
		// tbDiagLoad
		// 
		resources.ApplyResources(this.tbDiagLoad, "tbDiagLoad");
		this.tbDiagLoad.Name = "tbDiagLoad";
		this.tbDiagLoad.ReadOnly = true;
		// 
		// label6
		// 
		resources.ApplyResources(this.label6, "label6");
		this.label6.Name = "label6";
		// 
		// label7
		// 
		resources.ApplyResources(this.label7, "label7");
		this.label7.Name = "label7";
		// 
		// tbDiagNrBytes
		// 
		resources.ApplyResources(this.tbDiagNrBytes, "tbDiagNrBytes");
		this.tbDiagNrBytes.Name = "tbDiagNrBytes";
		this.tbDiagNrBytes.ReadOnly = true;
		// 
		// tbDiagNrVars
		// 
		resources.ApplyResources(this.tbDiagNrVars, "tbDiagNrVars");
		this.tbDiagNrVars.Name = "tbDiagNrVars";
		this.tbDiagNrVars.ReadOnly = true;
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
		// tbDiagPort
		// 
		resources.ApplyResources(this.tbDiagPort, "tbDiagPort");
		this.tbDiagPort.Name = "tbDiagPort";
		this.tbDiagPort.ReadOnly = true;
		// 
		// tbDiagAddress
		// 
		resources.ApplyResources(this.tbDiagAddress, "tbDiagAddress");
		this.tbDiagAddress.Name = "tbDiagAddress";
		this.tbDiagAddress.ReadOnly = true;
		// 
		// refreshTimer
		// 
		this.refreshTimer.Interval = 500;
		this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
		// 
		// toolTip1
		// 
		this.toolTip1.AutomaticDelay = 200;
		this.toolTip1.AutoPopDelay = 20000;
		this.toolTip1.InitialDelay = 200;
		this.toolTip1.ReshowDelay = 40;
		this.toolTip1.ShowAlways = true;
		// 
		// CodesysRequestConnControl
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.gbDiag);
		this.Controls.Add(this.gbConfig);
		this.Name = "CodesysRequestConnControl";
		this.gbConfig.ResumeLayout(false);
		this.gbConfig.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.spPort)).EndInit();
		this.gbDiag.ResumeLayout(false);
		this.splitContainer1.Panel2.ResumeLayout(false);
		this.splitContainer1.Panel2.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
		this.splitContainer1.ResumeLayout(false);
		this.ResumeLayout(false);
	}
	#endregion

	#region IQualeliaCallback
	/// <summary>
	/// Keeps the last reported error and hands it to the owner once. Clearing owner in Finished
	/// makes any later Finished call do nothing. As a MarshalByRefObject, it is passed by reference
	/// across application domain boundaries.
	/// </summary>
	private class CommandCallback : MarshalByRefObject, IQualeliaCallback {
		iomyo owner;
		string errorMessage;

		public CommandCallback(iomyo a) {
			owner = a;
		}

		public void Finished() {
			owner?.OnCommandFinished(errorMessage);
			owner = null;
		}

		/// <summary>
		/// Only error reports are kept, and a later error overwrites an earlier one.
		/// </summary>
		public void Report(qualeliaMessageType a, string b, bool c) {
			if (a == qualeliaMessageType.Error)
				errorMessage = b;
		}
	}
	#endregion
}
