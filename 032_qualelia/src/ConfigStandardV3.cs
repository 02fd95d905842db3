/*
 * A settings panel for a CCodesysConfig with two address modes and a scan action. One text box
 * holds either the PLC address or the IP address, depending on the driver list. LoadData and
 * SaveData map that box to cfg.PlcAddress or cfg.Address. SetScanResult puts scan output into the
 * address box and can go straight on to a connection test. The three diagnostic buttons are
 * disabled while a diagnostic runs and are re-enabled by DiagFinished.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Utility;
using qualelia.IoConfiguration;

#nullable enable

partial class ConfigStandardV3 : UserControl, ICodesysConfigControl {
	/// <summary>
	/// Null until LoadData runs; SaveData relies on LoadData having set it.
	/// </summary>
	CCodesysConfig? config;
	EventHandler heightChanged = null!;

	CodesysConfigPanel host;
	public ConfigStandardV3(CodesysConfigPanel z) {
		InitializeComponent();
		host = z;
		// Sets the default label before any driver is selected; cbDriverType_SelectedIndexChanged
		// overwrites it later.
		lbAddress.Text = StringTableIoC.GetString("CodesysAddress");
		ckUseGateway_CheckedChanged(this, EventArgs.Empty);
	}

	#region events

	private void ckUseGateway_CheckedChanged(object _, EventArgs __) {
		pnlGateway.Enabled = ckUseGateway.Checked;
		// The panel is hidden as well as disabled; when unchecked, the control shrinks to 3 pixels
		// below btCopyToCustom.
		pnlGateway.Visible = ckUseGateway.Checked;

		int newHeight = ckUseGateway.Checked ? pnlGateway.Bottom : btCopyToCustom.Bottom + 3;
		if (newHeight != Height) {
			Height = newHeight;
			heightChanged?.Invoke(this, EventArgs.Empty);
		}
	}

	private void cbDriverType_SelectedIndexChanged(object _, EventArgs __) {
		// Index 0 is the non-IP mode, so it hides the port label and spinner; any other index,
		// including -1, shows them with the IP label.
		if (cbDriverType.SelectedIndex == 0) {
			lbAddress.Text = StringTableIoC.GetString("CodesysAddress");
			lbPort.Visible = false;
			spPort.Visible = false;
		} else {
			lbAddress.Text = StringTableIoC.GetString("CodesysIpAddress");
			lbPort.Visible = true;
			spPort.Visible = true;
		}
	}

	private void cbGatewayMode_SelectedIndexChanged(object _, EventArgs __) {
		bool bIsEnabled = cbGatewayMode.SelectedIndex == 0;
		tbGatewayAddress.Enabled = bIsEnabled;
		spGatewayPort.Enabled = bIsEnabled;
	}

	#endregion

	#region Public methods

	public void LoadData(CCodesysConfig cfg) {
		config = cfg;

		// use gateway
		ckUseGateway.Checked = cfg.UseGateway;
		cbGatewayMode.SelectedIndex = cfg.GatewayMode;
		tbGatewayAddress.Text = cfg.GatewayAddress;
		NumericUpDownHelper.SetIntValue(spGatewayPort, cfg.GatewayPort);

		// codesys type
		cbDriverType.SelectedIndex = cfg.UseIpAddress ? 1 : 0;
		// Address and PlcAddress are stored separately; only the one for the current mode is
		// shown.
		tbAddress.Text = cfg.UseIpAddress ? cfg.Address : cfg.PlcAddress;
		NumericUpDownHelper.SetIntValue(spPort, cfg.Port);
	}

	public void SaveData() {
		config.UseGateway = ckUseGateway.Checked;
		config.GatewayMode = cbGatewayMode.SelectedIndex;
		config.GatewayAddress = tbGatewayAddress.Text;
		config.GatewayPort = NumericUpDownHelper.GetIntValue(spGatewayPort);

		config.UseIpAddress = cbDriverType.SelectedIndex == 1;
		// Writes only the field for the chosen mode: after switching to index 0 and typing a
		// value, PlcAddress changes and Address keeps its old value. Port is saved even while its
		// spinner is hidden.
		if (config.UseIpAddress)
			config.Address = tbAddress.Text;
		else
			config.PlcAddress = tbAddress.Text;
		config.Port = NumericUpDownHelper.GetIntValue(spPort);
	}

	/// <summary>
	/// enable/disable all controls
	/// </summary>
	public void SetReadOnly(bool bstatus) {
		// Gateway
		ckUseGateway.Enabled = !bstatus;
		cbGatewayMode.Enabled = !bstatus;
		tbGatewayAddress.ReadOnly = bstatus;
		ControlReadOnlyHelper.SetReadOnly(spGatewayPort, bstatus, 1);

		cbDriverType.Enabled = !bstatus;
		tbAddress.ReadOnly = bstatus;
		ControlReadOnlyHelper.SetReadOnly(spPort, bstatus, 1);

		btScan.Enabled = !bstatus;
		btCopyToCustom.Enabled = !bstatus;
		btTest.Enabled = !bstatus;
		btCreateAdb.Enabled = !bstatus;
	}

	public void SetScanResult(string[] infos) {
		// test result
		if (infos.Length < 1)
			return;

		// Only the first entry is used; an empty array changes nothing.
		tbAddress.Text = infos[0];
		// A disabled test button means read-only mode or a diagnostic still running, so no test is
		// offered.
		if (!btTest.Enabled)
			return;

		if (MessageBox.Show(MainForm.Instance,
			StringTableIoC.GetString("StrS7TestConnection", infos[0]),
			"", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
			// The sender is this, not a button, so btDiag_Click falls through to CODESYS_TEST.
			btDiag_Click(this, EventArgs.Empty);
		}
	}

	public void DiagFinished() {
		// Re-enables the three buttons that btDiag_Click disabled.
		btScan.Enabled = true;
		btTest.Enabled = true;
		btCreateAdb.Enabled = true;
	}

	#endregion Public methods

	#region event

	/// <summary>
	/// Subscribers are stored in heightChanged, which ckUseGateway_CheckedChanged raises after
	/// resizing.
	/// </summary>
	public event EventHandler HeightChanged {
		add {
			heightChanged = (EventHandler) Delegate.Combine(heightChanged, value);
		}
		remove {
			heightChanged = (EventHandler) Delegate.Remove(heightChanged, value);
		}
	}

	void btDiag_Click(object? sender, EventArgs __) {
		// Saves first so the diagnostic uses the values shown; the buttons stay disabled until
		// DiagFinished.
		SaveData();
		btScan.Enabled = false;
		btTest.Enabled = false;
		btCreateAdb.Enabled = false;
		// The test command is the default, covering btTest and the call from SetScanResult.
		var cmd = qualelia.DiagCommandType.CODESYS_TEST;
		if (sender == btScan)
			cmd = qualelia.DiagCommandType.CODESYS_SCAN;
		else if (sender == btCreateAdb)
			cmd = qualelia.DiagCommandType.CODESYS_ADB;
		host.StartDiagnostics(cmd, null);
	}

	private void btCopyToCustom_Click(object _, EventArgs __) {
		host.CopyToCustom();
	}

	#endregion

	#region deb

	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing) {
		if (disposing && (components != null))
			components.Dispose();
		base.Dispose(disposing);
	}
	#endregion

}
