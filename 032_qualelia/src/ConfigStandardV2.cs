/*
 * A settings panel that edits a CCodesysConfig. LoadData copies the config's gateway, driver,
 * byte-order and project-path values into the controls and keeps the object. SaveData writes the
 * controls back into that same object, so LoadData must run before SaveData. Toggling the gateway
 * checkbox resizes the control and raises HeightChanged so the host can lay out again. The two
 * diagnostic buttons save first, ask the host panel to start a diagnostic, and stay disabled until
 * DiagFinished re-enables them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Utility;
using qualelia.IoConfiguration;
using qualelia.View.Utility;

#nullable enable

partial class ConfigStandardV2 : UserControl, ICodesysConfigControl
{
	/// <summary>
	/// Set by LoadData and edited in place by SaveData.
	/// </summary>
	CCodesysConfig config;
	/// <summary>
	/// Holds the subscribers added through HeightChanged; it stays null until one subscribes, which
	/// the ?.Invoke call allows for.
	/// </summary>
	EventHandler heightChanged = null!;
	CodesysConfigPanel host;

	public ConfigStandardV2(CodesysConfigPanel z)
	{
		InitializeComponent();
		host = z;
		CueProvider.SetCue(tbProject, StringTableIoC.GetString("CodesysProjectFileCue"));
		// Sizes the control once for the initial unchecked state; nobody has subscribed yet, so
		// only Height changes.
		ckUseGateway_CheckedChanged(this, EventArgs.Empty);
		gatewayPassword = PasswordEdit.ReplaceControl(tbGatewayPassDummy);
	}

	private void ckUseGateway_CheckedChanged(object _, EventArgs __)
	{
		pnlGateway.Enabled = ckUseGateway.Checked;

		// When checked, the control reaches down to the panel's bottom edge; when unchecked, it
		// collapses to 3 pixels below the checkbox.
		int newHeight = ckUseGateway.Checked ? pnlGateway.Bottom : ckUseGateway.Bottom + 3;
		// HeightChanged is raised only when the height really differs.
		if (newHeight != Height)
		{
			Height = newHeight;
			heightChanged?.Invoke(this, EventArgs.Empty);
		}
	}

	void cbDriverType_SelectedIndexChanged(object? _, EventArgs __)
	{
		// Only driver index 1 uses a target ID; every other index, including -1 for no selection,
		// disables the box.
		tbTargetId.Enabled = cbDriverType.SelectedIndex == 1;
	}

	void cbGatewayMode_SelectedIndexChanged(object? _, EventArgs __)
	{
		// Address and port apply only to gateway mode 0.
		bool enable = cbGatewayMode.SelectedIndex == 0;
		tbGatewayAddress.Enabled = enable;
		spGatewayPort.Enabled = enable;
	}

	public void LoadData(CCodesysConfig cfg)
	{
		// use gateway
		config = cfg;
		// These assignments fire the designer-wired Checked and SelectedIndex handlers when the
		// value changes, so the enabled states and height follow the loaded data.
		ckUseGateway.Checked = cfg.UseGateway;
		cbGatewayMode.SelectedIndex = cfg.GatewayMode;
		tbGatewayAddress.Text = cfg.GatewayAddress;
		NumericUpDownHelper.SetIntValue(spGatewayPort, cfg.GatewayPort);
		gatewayPassword.Password = "******";

		// codesys type
		cbDriverType.SelectedIndex = (int) cfg.DriverType;
		tbAddress.Text = cfg.Address;
		NumericUpDownHelper.SetIntValue(spPort, cfg.Port);
		tbTargetId.Text = cfg.TargetId.ToString();

		// motorola
		ckMotorola.Checked = cfg.MotorolaByteOrder;

		// project file
		tbProject.Text = cfg.ProjectPath;
	}

	public void SaveData()
	{
		// use gateway
		config.UseGateway = ckUseGateway.Checked;
		// The driver list index and the numeric CodesysDriverType value are used interchangeably,
		// here and in LoadData.
		config.GatewayMode = cbGatewayMode.SelectedIndex;
		config.GatewayAddress = tbGatewayAddress.Text;
		config.GatewayPort = NumericUpDownHelper.GetIntValue(spGatewayPort);
		config.GatewayPassword = gatewayPassword.Password;

		// type
		config.DriverType = (CodesysDriverType) cbDriverType.SelectedIndex;
		config.Address = tbAddress.Text;
		config.Port = NumericUpDownHelper.GetIntValue(spPort);
		// A target ID that does not parse, such as "abc" or an empty box, leaves the stored
		// TargetId unchanged; "12" stores 12.
		if (int.TryParse(tbTargetId.Text, out int id))
			config.TargetId = id;

		// motorola
		config.MotorolaByteOrder = ckMotorola.Checked;

		// project file
		config.ProjectPath = tbProject.Text;
	}

	/// <summary>
	/// enable/disable all controls
	/// </summary>
	public void SetReadOnly(bool bstatus)
	{
		// Gateway
		ckUseGateway.Enabled = !bstatus;
		// Combo boxes, checkboxes and buttons have no read-only mode, so they are disabled; text
		// boxes stay enabled but read-only.
		cbGatewayMode.Enabled = !bstatus;
		tbGatewayAddress.ReadOnly = bstatus;
		ControlReadOnlyHelper.SetReadOnly(spGatewayPort, bstatus, 1);
		gatewayPassword.ReadOnly = bstatus;

		cbDriverType.Enabled = !bstatus;
		tbAddress.ReadOnly = bstatus;
		ControlReadOnlyHelper.SetReadOnly(spPort, bstatus, 1);
		tbTargetId.ReadOnly = bstatus;
		ckMotorola.Enabled = !bstatus;

		tbProject.ReadOnly = bstatus;
		btBrowse.Enabled = !bstatus;
		btCopyToCustom.Enabled = !bstatus;

		btCreateAdb.Enabled = !bstatus;
		btTest.Enabled = !bstatus;
	}

	/// <summary>
	/// This panel has no scan command, so scan results are ignored.
	/// </summary>
	public void SetScanResult(string[] infos)
	{
	}

	public void DiagFinished()
	{
		// Re-enables the buttons that btDiag_Click disabled.
		btTest.Enabled = true;
		btCreateAdb.Enabled = true;
	}

	#region events

	public event EventHandler HeightChanged
	{
		add 
		{
			heightChanged = (EventHandler) Delegate.Combine(heightChanged, value); 
		}
		remove
		{
			heightChanged = (EventHandler) Delegate.Remove(heightChanged, value);
		}
	}

	void btDiag_Click(object? sender, EventArgs __)
	{
		// Saves first so the diagnostic uses the values shown; any sender other than btTest, here
		// btCreateAdb, selects the ADB command.
		SaveData();
		btTest.Enabled = false;
		btCreateAdb.Enabled = false;
		host.StartDiagnostics(sender == btTest ? qualelia.DiagCommandType.CODESYS_TEST : qualelia.DiagCommandType.CODESYS_ADB, null);
	}

	void btBrowse_Click(object? _, EventArgs __)
	{
		var open = new OpenFileDialog();
		open.CheckFileExists = true;
		// The dialog opens at the current path when one is entered.
		if (!string.IsNullOrEmpty(tbProject.Text))
			open.FileName = tbProject.Text;
		open.Filter = StringTableIoC.GetString("CodesysProjectFileFilter");
		// Only an OK result changes the path; the dialog is disposed either way.
		if (open.ShowDialog(MainForm.Instance) == DialogResult.OK)
			tbProject.Text = open.FileName;
		open.Dispose();
	}

	#endregion

	#region deb

	void btCopyToCustom_Click(object _, EventArgs __)
	{
		host.CopyToCustom();
	}

	#endregion

	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
			components.Dispose();
		base.Dispose(disposing);
	}
}
