/*
 * Hosts a device-interface panel with three tabs: board configuration with a live LED picture,
 * device service (network, firmware, reboot, temperature) and an optional hex memory view. The
 * host calls iomax to bind a board and iomay to write the LED signal choices back and stop
 * polling. ionl hands in a diagnose provider: a pool thread reads the device status while
 * HexupdateReadPackage registers a periodic request whose ticket is kept in ckh. Results arrive in
 * iomac, which drops any tag other than ckh and updates the LED array, the hex switch value, the
 * temperature or the hex view, depending on the selected tab. diagTimer only repaints the board
 * picture from that stored state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using qualelia;
using qualelia.Utility;
using qualelia.IoConfiguration;
using qualelia.View.Utility;
using cytaRio.Shared.Gui.Controls;
using cytaRio.Shared.Gui.Controls.Tree;
using qualelia.Logging;

public class iomagi : UserControl, iomid, iomih, iomii
{
	#region fields
	/// <summary>
	/// Typed command, request, settings, reset, mode and filter codes. Each is passed by name to
	/// the diagnose provider, the network settings object or the signal selectors below.
	/// </summary>
	private const DiagCommandType CmdGetDiagnostics = (DiagCommandType)5;
	private const DiagCommandType CmdSetNetworkSettings = (DiagCommandType)116;
	private const DiagCommandType CmdGetStatus = (DiagCommandType)117;
	private const DiagCommandType CmdReset = (DiagCommandType)118;
	private const DiagnoseRequestType RequestPackage = (DiagnoseRequestType)1;
	private const DiagnoseRequestType RequestLatestDiag = (DiagnoseRequestType)131;
	private const CDAQNetworkSettings.SettingsType SettingsSetIP = (CDAQNetworkSettings.SettingsType)1;
	private const CDAQNetworkSettings.SettingsType SettingsSetRemoteDesktop = (CDAQNetworkSettings.SettingsType)2;
	private const DAQSResetMode ResetSoft = (DAQSResetMode)1;
	private const MultiStationMode HotStandbyMode = (MultiStationMode)2;
	private const SignalTreeFilter AnalogFilter = (SignalTreeFilter)2;

	protected iocacn ckg;
	protected DiagnoseRequest[] cki;
	protected ImageList ckj;
	protected ImageList ckk;
	protected ImageList ckl;
	private CIoConfig ioConfig;
	private Font hexFont;
	private byte hexSwitch;
	/// <summary>
	/// Combination of DaqsState flags. Always assign it through the State property, whose setter
	/// updates the service panels and error label.
	/// </summary>
	private DaqsState state;
	/// <summary>
	/// True while a status read or a settings write is running. UpdateNetworkControls disables
	/// every network input while it is set.
	/// </summary>
	private bool busy;
	protected ImageList iomr;
	protected ImageList ioms;
	protected Image iomt;
	/// <summary>
	/// Two rows of four image indices into ckk, one per LED drawn by DrawLeds. iomac fills it and
	/// iomax resets it to all zeros.
	/// </summary>
	protected byte[][] iomx;
	protected byte iomy;
	protected byte iomz;
	protected int iomaa;
	protected int iomab;
	protected int cko;
	private HexViewer hexEditor;
	/// <summary>
	/// Ticket returned by the last SetRequests call. iomac ignores callbacks whose tag differs, and
	/// -1 marks that no ticket is valid.
	/// </summary>
	protected int ckh = -1;
	private dorraDor.SignalTreeComboBox[] pda1LedSignals = new dorraDor.SignalTreeComboBox[3];
	private dorraDor.SignalTreeComboBox[] pda2LedSignals = new dorraDor.SignalTreeComboBox[3];
	protected int[] iomu = new int[] { 62, 102, 143, 183 };
	protected int[] iomv = new int[] { 1, 12, 23 };
	protected Point iomw = new Point(402, 5);

	/// <summary>
	/// Most recent hex memory page. Its first 1024 zero bytes are what the viewer shows before any
	/// read.
	/// </summary>
	private byte[] hexBuffer = new byte[1024];

	/// <summary>
	/// Saved first-visible address and cursor for each PhysId position (slots 0 to 10).
	/// SaveHexPosition writes them and HexupdateReadPackage restores them.
	/// </summary>
	private int[] hexOffsets = new int[11];
	private int[] hexCursors = new int[11];

	#endregion
	/// <summary>
	/// Builds the LED image lists, fills the RDP combo and swaps the placeholder combos for signal
	/// selectors. InitLedSignalSelectors must run before iomax or iomay touch the pda arrays.
	/// </summary>
	public iomagi()
	{
		InitializeComponent();

		hexFont = new Font("Calibri", 6.0f, FontStyle.Bold);

		// The image lists are owned by components so that Dispose frees them. This guards the case
		// where the designer left no container.
		if (components == null)
		{
			components = new System.ComponentModel.Container();
		}

		Image im = iomf.dye("smallleds.bmp");
		ioms = new ImageList(components);
		ioms.ColorDepth = ColorDepth.Depth8Bit;
		ioms.ImageSize = new Size(8, 8);
		ioms.Images.AddStrip(im);

		Image im2 = iomf.dye("DAQS_4x4.png");
		ckk = new ImageList(components);
		ckk.ColorDepth = ColorDepth.Depth32Bit;
		ckk.ImageSize = new Size(4, 4);
		ckk.Images.AddStrip(im2);

		Image im3 = iomf.dye("DAQS_13x13.png");
		ckj = new ImageList(components);
		ckj.ColorDepth = ColorDepth.Depth32Bit;
		ckj.ImageSize = new Size(13, 13);
		ckj.Images.AddStrip(im3);
		// The three loops append rotated copies of the first four images, giving 16 entries. Index
		// 4..7 hold 90°, 8..11 hold 180° and 12..15 hold 270°, matching hex switch values 0 to 15.
		// For example, value 10 draws base image 2 turned 180°.
		int i;
		for (i = 0; i < 4; i++)
		{
			Image img = ckj.Images[i];
			img.RotateFlip(RotateFlipType.Rotate90FlipNone);
			ckj.Images.Add(img);
		}

		for (i = 0; i < 4; i++)
		{
			Image img = ckj.Images[i];
			img.RotateFlip(RotateFlipType.Rotate180FlipNone);
			ckj.Images.Add(img);
		}

		for (i = 0; i < 4; i++)
		{
			Image img = ckj.Images[i];
			img.RotateFlip(RotateFlipType.Rotate270FlipNone);
			ckj.Images.Add(img);
		}

		Image im4 = iomf.dye("DAQS_16x16.png");
		ckl = new ImageList(components);
		ckl.ColorDepth = ColorDepth.Depth32Bit;
		ckl.ImageSize = new Size(16, 16);
		ckl.Images.AddStrip(im4);

		pbPDA1Green.Image = ckl.Images[0];
		pbPDA1Orange.Image = ckl.Images[1];
		pbPDA1Red.Image = ckl.Images[2];

		pbPDA2Green.Image = ckl.Images[0];
		pbPDA2Orange.Image = ckl.Images[1];
		pbPDA2Red.Image = ckl.Images[2];

		TabControlStyle.Style(tabControl1);

		tabControl1.SelectedTab = tabConfig;
		tabControl1.ImageList = SignalTreeImageList.List;
		tabConfig.ImageIndex = 13;
		tabDAQS.ImageIndex = 57;
		tabHex.ImageIndex = 56;

		// combobox RDP remote desktop settings
		// values are the same as CDAQNetworkSettings.RDPSetting
		cbRDPSetting.Items.Add(iomf.ioma("RDPDisabled")); // 0
		cbRDPSetting.Items.Add(iomf.ioma("RDPAllowAll")); // 1
		cbRDPSetting.Items.Add(iomf.ioma("RDPAllowSecure")); // 2

		// Assigned through the property so the setter hides the no-service panel and enables both
		// control panels from the start.
		State = DaqsState.None;
		InitLedSignalSelectors();
	}

	/// <summary>
	/// The hex viewer is created here rather than in the constructor because its size and centre
	/// depend on the laid-out tab.
	/// </summary>
	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);

		CreateHexEditor();
		hexEditor.Height = tabHex.ClientSize.Height - 6;
		hexEditor.Location = new Point(tabHex.Width / 2 - hexEditor.Width / 2, 5);
	}

	/// <summary>
	/// Counterpart of iomax. It saves the hex position, copies the three PDA1 and three PDA2 LED
	/// signal selections back into ckg.ioca, closes any open write form and stops the repaint
	/// timer.
	/// </summary>
	public void iomay()
	{
		SaveHexPosition();

		for (int i = 0; i < pda1LedSignals.Length; i++)
		{
			ckg.ioca.ioce[i] = pda1LedSignals[i].Value;
		}
		for (int i = 0; i < pda2LedSignals.Length; i++)
		{
			ckg.ioca.iocf[i] = pda2LedSignals[i].Value;
		}

		hexEditor.CloseWriteForm();

		diagTimer.Enabled = false; // stop timer if it is running
	}

	/// <summary>
	/// Binds the panel to a board. A board passed in the second argument takes precedence over the
	/// sender. If the bound object is the same as before, only the timer is restarted. Otherwise
	/// the picture is reloaded and centred, the LED array is cleared, and the first tick comes
	/// after 50 ms before diagTimer_Tick switches to 200 ms.
	/// </summary>
	public void iomax(object sender, object iomay)
	{
		if (iomay is iocarg)
			sender = iomay;

		iocacn previousIoConfig = ckg;
		ckg = sender as iocacn;
		bool boardChanged = (object.ReferenceEquals(ckg, previousIoConfig) == false);

		// if SHIFT-key is down, add control tab for CDAQ diagnostics
		// else remove control tab
		if ((ModifierKeys & Keys.Shift) == Keys.Shift)
		{
			if (!tabControl1.TabPages.Contains(tabHex))
			{
				tabControl1.TabPages.Add(tabHex);
			}
		}
		else
		{
			if (tabControl1.TabPages.Contains(tabHex))
			{
				tabControl1.TabPages.Remove(tabHex);
			}
		}

		ioConfig = iomjp.ape.ioma.CreateConfiguration();

		for (int i = 0; i < pda1LedSignals.Length; i++)
		{
			pda1LedSignals[i].Config = ioConfig;
			pda1LedSignals[i].Value = ckg.ioca.ioce[i];
		}
		for (int i = 0; i < pda2LedSignals.Length; i++)
		{
			pda2LedSignals[i].Config = ioConfig;
			pda2LedSignals[i].Value = ckg.ioca.iocf[i];
		}

		pnlDaqsEth2Settings.Visible = true;

		lbDaqsEth1IP.Text = iomf.ioma("IpAddress") + " (X21):";
		lbDaqsEth1Subnet.Text = iomf.ioma("SubnetMask") + " (X21):";
		ckDaqsEth1DHCP.Text = iomf.ioma("UseDhcp") + " (X21)";

		lbDaqsEth2IP.Text = iomf.ioma("IpAddress") + " (X22):";
		lbDaqsEth2Subnet.Text = iomf.ioma("SubnetMask") + " (X22):";
		ckDaqsEth2DHCP.Text = iomf.ioma("UseDhcp") + " (X22)";

		// The cast requires ckg to be an iocarg. This also holds for ckInuse_CheckedChanged, which
		// uses the same cast.
		ckInuse.Checked = ((iocarg)ckg).iogu;

		if (!boardChanged)
		{
			diagTimer.Enabled = true;
			return;
		}

		// now load board picture
		Image im = ioot();
		iomcb.Image = im;

		iomcb.Top = ckInuse.Bottom + Math.Max(2, (tabConfig.Height - ckInuse.Bottom - iomcb.Height) / 2);
		iomcb.Left = Math.Max(2, (tabConfig.Width - iomcb.Width) / 2);

		// initialize diagnostic data;
		iomx = new byte[2][];
		iomx[0] = new byte[] { 0, 0, 0, 0 };
		iomx[1] = new byte[] { 0, 0, 0, 0 };

		// Trigger resizing and starting of diagnostic timer
		iomy = 0;
		iomz = 0;
		iomaa = 0;
		iomab = 0;
		cko = 0;
		diagTimer.Interval = 50;
		diagTimer.Enabled = true;
	}

	/// <summary>
	/// Applies the in-use flag to the board and flips Enabled on every channel signal whose iojn is
	/// nonzero and whose state differs. Touched signals are remembered so they can be reverted.
	/// Setting ckInuse.Checked during the revert re-enters this handler, but board.iogu then
	/// already equals the box, so the outer check stops it.
	/// </summary>
	private void ckInuse_CheckedChanged(object sender, EventArgs e)
	{
		iocarg board = (iocarg)ckg;
		if (board.iogu != ckInuse.Checked)
		{
			board.iogu = ckInuse.Checked;

			// when switched off: disable all signals
			// when switched on: reset signals to previous state
			List<iocalv> changedSignals = new List<iocalv>();
			for (int j = 0; j < 2; j++)
			{
				foreach (iocarf module in (j == 0) ? board.iocc : board.ioce)
				{
					foreach (iocals channel in module.iocac)
					{
						if (channel.ioca.iojn != 0 &&
							channel.ioca.Enabled != board.iogu)
						{
							changedSignals.Add(channel.ioca);
							channel.ioca.Enabled = board.iogu;
						}
					}
				}
			}
			// ioci(true) runs after every batch of Enabled changes, both here and after the revert
			// below.
			board.ioca.ioci(true);

			// If we are in hot-standby mode and can check that, check if this is a secondary IO.
			// In this case, we will revert the enable-changes.
			if (board.ioca.iocbe.ioca == HotStandbyMode
				&& !board.ioca.iocdk(iomjp.ape))
			{
				board.iogu = !ckInuse.Checked;
				ckInuse.Checked = board.iogu;   // checkcheckbox is not reentrant, as we have a change event handler on there..

				for (int j = 0; j < changedSignals.Count; j++)
				{
					changedSignals[j].Enabled = board.iogu;
				}
				board.ioca.ioci(true);
			}

			// Reached whether or not the change was reverted, so iomcj always receives the board
			// with its final state.
			iomjp.ape.iomcj(ckg, false);
		}
	}

	#region ILorderelConfigurator Members

	/// <summary>
	/// Configure a diagnose provider
	/// </summary>
	/// <param name="provider"></param>
	public void ionl(IDiagnoseProvider provider)
	{
		// diag in background thread so it won't block connecting
		try
		{
			System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ReadStatusWorker), provider);
			// Runs on the calling thread while the status read proceeds in parallel. The two share
			// no state except the controls, which ReadStatusWorker updates through Invoke.
			HexupdateReadPackage(provider);
		}
		catch (Exception ex)
		{
			qualeliaLogger.DebugFormat("Error in ConfigureDiagnoseProvider: {0}", ex.ToString());
		}
	}
	#endregion

	#region Configure Tab

	/// <summary>
	/// The setter gives priority to NoService, then FpgaError, then NetworkSettingsDisabled. With
	/// FpgaError|NetworkSettingsDisabled (value 6), the FPGA message shows and both control panels
	/// are disabled. The last case keeps the controls enabled and only shows a warning.
	/// </summary>
	private DaqsState State
	{
		get { return state; }
		set
		{
			state = value;

			if (state == DaqsState.None)
			{
				pnlDAQSNoService.Visible = false;
				pnlDAQSControls1.Enabled = true;
				pnlDAQSControls2.Enabled = true;
				lbDAQSError.Text = "";
			}
			else if ((state & DaqsState.NoService) == DaqsState.NoService)
			{
				pnlDAQSNoService.Visible = true;
				pnlDAQSControls1.Enabled = false;
				pnlDAQSControls2.Enabled = false;
				lbDAQSError.Text = iomf.ioma("DAQSNoServiceFound");
			}
			else if ((state & DaqsState.FpgaError) == DaqsState.FpgaError)
			{
				pnlDAQSNoService.Visible = true;
				pnlDAQSControls1.Enabled = false;
				pnlDAQSControls2.Enabled = false;
				lbDAQSError.Text = iomf.ioma("DAQSFPGAError");
			}
			else if ((state & DaqsState.NetworkSettingsDisabled) == DaqsState.NetworkSettingsDisabled)
			{
				pnlDAQSNoService.Visible = true;
				pnlDAQSControls1.Enabled = true;
				pnlDAQSControls2.Enabled = true;
				lbDAQSError.Text = iomf.ioma("DAQSNetwSettingsDisabledWarning");
			}
		}
	}

	private void InitLedSignalSelectors()
	{
		// Each call replaces a designer combo with an analog-filtered signal selector. The PDA1
		// and PDA2 arrays are ordered green, orange, red, matching ioce and iocf indexes 0 to 2.
		pda1LedSignals[0] = dorraDor.SignalTreeComboBox.Replace(cbPDA1DummyGreen, AnalogFilter, true, null, 53);
		pda1LedSignals[1] = dorraDor.SignalTreeComboBox.Replace(cbPDA1DummyOrange, AnalogFilter, true, null, 53);
		pda1LedSignals[2] = dorraDor.SignalTreeComboBox.Replace(cbPDA1DummyRed, AnalogFilter, true, null, 53);

		pda2LedSignals[0] = dorraDor.SignalTreeComboBox.Replace(cbPDA2DummyGreen, AnalogFilter, true, null, 53);
		pda2LedSignals[1] = dorraDor.SignalTreeComboBox.Replace(cbPDA2DummyOrange, AnalogFilter, true, null, 53);
		pda2LedSignals[2] = dorraDor.SignalTreeComboBox.Replace(cbPDA2DummyRed, AnalogFilter, true, null, 53);
	}

	/// <summary>
	/// Pool-thread work item started by ionl. Any exception from the status command leaves status
	/// null, which ShowStatus reports as no service. busy brackets the read so the network inputs
	/// are locked meanwhile.
	/// </summary>
	private void ReadStatusWorker(object data)
	{
		busy = true;
		UpdateNetworkControls();

		qualelia.IoConfiguration.CDAQStatus status = null;

		try
		{
			status = ((qualelia.IDiagnoseProvider3)data).DoCommandEx(CmdGetStatus, null) as qualelia.IoConfiguration.CDAQStatus;
		}
		catch
		{ }

		ShowStatus(status);

		busy = false;
		UpdateNetworkControls();
	}

	private void ShowStatus(qualelia.IoConfiguration.CDAQStatus status)
	{
		// Re-posts itself on the UI thread when called from the worker. ShowTemperature and
		// UpdateNetworkControls follow the same pattern.
		if (this.InvokeRequired)
		{
			this.Invoke(new Action<qualelia.IoConfiguration.CDAQStatus>(ShowStatus), status);
			return;
		}
		if (status != null)
		{
			tbDaqsEth1IP.IPAddress = status.Network.IPAddress_X21;
			tbDaqsEth1Subnet.IPAddress = status.Network.SubnetMask_X21;
			ckDaqsEth1DHCP.Checked = status.Network.DHCP_X21;
			tbDaqsEth2IP.IPAddress = status.Network.IPAddress_X22;
			tbDaqsEth2Subnet.IPAddress = status.Network.SubnetMask_X22;
			ckDaqsEth2DHCP.Checked = status.Network.DHCP_X22;
			tbDAQSFWVersion.Text = status.FwVersion;
			tbDAQSBoardVersion.Text = status.HwVersion;
			// The combo items were added in the same order as the RDPSetting values, so the enum
			// value doubles as the item index.
			cbRDPSetting.SelectedIndex = (int)status.Network.RemoteDesktop;

			// A successful read clears NoService and sets or clears FpgaError.
			// NetworkSettingsDisabled is left untouched.
			State &= ~DaqsState.NoService;
			if (status.FPGASignatureError)
				State |= DaqsState.FpgaError;
			else
				State &= ~DaqsState.FpgaError;
		}
		else
		{
			State |= DaqsState.NoService;
			lbDAQSError.Text = iomf.ioma("DAQSNoServiceFound");

			tbDaqsEth1IP.IPAddress = IPAddress.Any;
			tbDaqsEth1Subnet.IPAddress = IPAddress.Any;
			ckDaqsEth1DHCP.Checked = false;
			tbDaqsEth2IP.IPAddress = IPAddress.Any;
			tbDaqsEth2Subnet.IPAddress = IPAddress.Any;
			ckDaqsEth2DHCP.Checked = false;
			tbDAQSFWVersion.Text = "??";
			tbDAQSBoardVersion.Text = "??";
			cbRDPSetting.SelectedItem = null;
		}
	}

	private void ShowTemperature(float temp)
	{
		if (this.InvokeRequired)
		{
			this.Invoke(new Action<float>(ShowTemperature), temp);
			return;
		}

		// N1 gives one decimal, so 42.37 shows as "42.4 °C". NaN, which iomac passes when no
		// diagnostics arrived, shows "?".
		tbTemperature.Text = (float.IsNaN(temp)) ? "?" : string.Format("{0:N1} °C", temp);
	}

	/// <summary>
	/// A nonzero hex switch sets NetworkSettingsDisabled and keeps the address inputs off. When not
	/// busy and the switch is 0, the DHCP handlers are re-run so each IP and subnet field follows
	/// its checkbox.
	/// </summary>
	private void UpdateNetworkControls()
	{
		if (this.InvokeRequired)
		{
			this.Invoke(new Action(UpdateNetworkControls));
			return;
		}

		if (hexSwitch != 0)
			State |= DaqsState.NetworkSettingsDisabled;
		else
			State &= ~DaqsState.NetworkSettingsDisabled;

		if (busy)
		{
			btSetIP.Enabled = false;
			tbDaqsEth1IP.Enabled = false;
			tbDaqsEth1Subnet.Enabled = false;
			ckDaqsEth1DHCP.Enabled = false;
			tbDaqsEth2IP.Enabled = false;
			tbDaqsEth2Subnet.Enabled = false;
			ckDaqsEth2DHCP.Enabled = false;
			cbRDPSetting.Enabled = false;
		}
		else
		{
			cbRDPSetting.Enabled = true;
			btSetIP.Enabled = true;

			if (hexSwitch == 0)
			{
				ckDaqsEth1DHCP_CheckedChanged(this, EventArgs.Empty);
				ckDaqsEth1DHCP.Enabled = true;
				ckDaqsEth2DHCP_CheckedChanged(this, EventArgs.Empty);
				ckDaqsEth2DHCP.Enabled = true;
			}
			else
			{
				tbDaqsEth1IP.Enabled = false;
				tbDaqsEth1Subnet.Enabled = false;
				ckDaqsEth1DHCP.Enabled = false;
				tbDaqsEth2IP.Enabled = false;
				tbDaqsEth2Subnet.Enabled = false;
				ckDaqsEth2DHCP.Enabled = false;
			}
		}
	}

	private void ckDaqsEth1DHCP_CheckedChanged(object sender, System.EventArgs e)
	{
		bool dhcp = ckDaqsEth1DHCP.Checked;
		tbDaqsEth1IP.Enabled = !dhcp;
		tbDaqsEth1Subnet.Enabled = !dhcp;
	}

	private void ckDaqsEth2DHCP_CheckedChanged(object sender, System.EventArgs e)
	{
		bool dhcp = ckDaqsEth2DHCP.Checked;
		tbDaqsEth2IP.Enabled = !dhcp;
		tbDaqsEth2Subnet.Enabled = !dhcp;
	}

	/// <summary>
	/// Firmware update in two stages: the chosen file is copied to the server's firmware folder
	/// through the iomc dialog, then the iomagh dialog applies it to the device. A missing manager,
	/// file handler or provider ends the method without a message. A nonempty ckb after the second
	/// dialog counts as failure.
	/// </summary>
	private void btBrowseFW_Click(object sender, EventArgs e)
	{
		string fn = "";
		using (OpenFileDialog dlg = new OpenFileDialog())
		{
			dlg.AddExtension = true;
			dlg.CheckFileExists = true;
			dlg.DefaultExt = "qualelia";
			dlg.Filter = iomf.ioma("FirmwareFileFilter");
			dlg.Multiselect = false;
			dlg.FileName = "daqc*.qualelia";
			dlg.Title = iomf.ioma("SelectFirmwareFile");
			if (dlg.ShowDialog(iomjp.ape) == DialogResult.OK)
			{
				// The local path is converted to a UNC path, with the second argument taken from
				// the negated iomht result.
				fn = Shares.PathToUnc(dlg.FileName, !iomjp.ape.iomht());
			}
		}
		if (String.IsNullOrEmpty(fn))
			return;

		try
		{
			IPdaServerManager2 pdaMgr = iomjp.ape.ioma as IPdaServerManager2;
			if (pdaMgr == null)
				return;
			
			IPdaServerFiles serverFiles = pdaMgr.GetServerSideFileHandler();
			if (serverFiles == null)
				return;

			// First transfer the firmware file to the server
			using (iomc dlg = new iomc(new String[] {fn}, "%serverpath%Firmware", serverFiles))
			{
				if (dlg.ShowDialog(this) != DialogResult.OK)
				{
					MessageBox.Show("Error uploading firmware file to server");
					return;
				}
			}

			// Upload the file server-side to the device
			IDiagnoseProvider3 diag = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
			if (diag == null)
				return;
			using (iomagh dlg = new iomagh(fn, diag))
			{
				dlg.ShowDialog(this);
				if (!string.IsNullOrEmpty(dlg.ckb))
					System.Windows.Forms.MessageBox.Show(this, dlg.ckb, iomf.ioma("DAQCFirmwareUpdate"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				else
					System.Windows.Forms.MessageBox.Show(this, iomf.ioma("FirmwareWriteOk"), iomf.ioma("DAQCFirmwareUpdate"), MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}
		catch (Exception ex)
		{
			System.Windows.Forms.MessageBox.Show(this, ex.Message, iomf.ioma("DAQCFirmwareUpdate"),
				MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}

	private void btReboot_Click(object sender, EventArgs e)
	{
		if (System.Windows.Forms.MessageBox.Show(this, iomf.ioma("DAQS_RebootText", "qualeliaDAQ-C"), iomf.ioma("DAQS_RebootCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
			return;

		IDiagnoseProvider3 diag = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
		if (diag == null)
			return;

		bool success = false;
		using (new WaitCursor())
		{
			try
			{
				// Exceptions from DoCommand are swallowed, so they are reported the same way as a
				// false result.
				success = diag.DoCommand(CmdReset, ResetSoft);
			}
			catch
			{ }

			if (success)
				System.Windows.Forms.MessageBox.Show(iomf.ioma("DAQS_RebootSuccess", "qualeliaDAQ-C"), iomf.ioma("DAQS_RebootCaption"));
			else
				System.Windows.Forms.MessageBox.Show(iomf.ioma("DAQS_RebootFailed", "qualeliaDAQ-C"), iomf.ioma("DAQS_RebootCaption"));
		}
	}

	/// <summary>
	/// Builds one network settings object whose Type flags say what to apply. IP data is included
	/// only when the hex switch is 0, and RDP only when an entry is selected. The command is sent
	/// even if neither flag ends up set.
	/// </summary>
	private void btSetIP_Click(object sender, EventArgs e)
	{
		IDiagnoseProvider3 diag = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
		if (diag == null)
			return;

		bool success = false;
		using (new WaitCursor())
		{
			busy = true;
			UpdateNetworkControls();

			qualelia.IoConfiguration.CDAQNetworkSettings settings = new qualelia.IoConfiguration.CDAQNetworkSettings();
			settings.Type = 0;
			if (hexSwitch == 0)
			{
				settings.DHCP_X21 = ckDaqsEth1DHCP.Checked;
				settings.IPAddress_X21 = tbDaqsEth1IP.IPAddress;
				settings.SubnetMask_X21 = tbDaqsEth1Subnet.IPAddress;
				settings.DHCP_X22 = ckDaqsEth2DHCP.Checked;
				settings.IPAddress_X22 = tbDaqsEth2IP.IPAddress;
				settings.SubnetMask_X22 = tbDaqsEth2Subnet.IPAddress;
				settings.Type |= SettingsSetIP;

				// Defaults to true, so the warning also appears when the current status cannot be
				// read and compared.
				bool showWarning = true;

				// Compare current state and configured state
				try
				{
					qualelia.IoConfiguration.CDAQStatus status = diag.DoCommandEx(CmdGetStatus, null) as qualelia.IoConfiguration.CDAQStatus;
					if (status != null)
					{
						showWarning = (settings.DHCP_X21 != status.Network.DHCP_X21
							|| settings.IPAddress_X21.Equals(status.Network.IPAddress_X21) == false
							|| settings.SubnetMask_X21.Equals(status.Network.SubnetMask_X21) == false
							|| settings.DHCP_X22 != status.Network.DHCP_X22
							|| settings.IPAddress_X22.Equals(status.Network.IPAddress_X22) == false
							|| settings.SubnetMask_X22.Equals(status.Network.SubnetMask_X22) == false);
					}
				}
				catch { }

				if (showWarning)
				{
					System.Windows.Forms.MessageBox.Show(iomf.ioma("DAQS_IPChangeWarning", "qualeliaDAQ-C"), iomf.ioma("warning"),
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			if (cbRDPSetting.SelectedIndex >= 0)
			{
				// values are the same as CDAQNetworkSettings.RDPSetting
				settings.RemoteDesktop = (CDAQNetworkSettings.RDPSetting)cbRDPSetting.SelectedIndex;
				settings.Type |= SettingsSetRemoteDesktop;
			}

			try
			{
				// A null or non-bool result makes the cast throw. The empty catch then leaves
				// success false.
				success = (bool)diag.DoCommandEx(CmdSetNetworkSettings, settings);
			}
			catch
			{ }

			if (success)
				System.Windows.Forms.MessageBox.Show(iomf.ioma("DAQS_ApplySettings_Success", "qualeliaDAQ-C"), iomf.ioma("DAQS_ApplySettings_Caption", "qualeliaDAQ-C"));
			else
				System.Windows.Forms.MessageBox.Show(iomf.ioma("DAQS_ApplySettings_Failed", "qualeliaDAQ-C"), iomf.ioma("DAQS_ApplySettings_Caption", "qualeliaDAQ-C"));

			busy = false;
			UpdateNetworkControls();
		}
	}
	#endregion

	#region Leds Tab
	/// <summary>
	/// Draws the eight LEDs from iomx on the ledX/ledY grid, then the rotated switch image and its
	/// hex digit. The switch image and text position are picked by hexSwitch. For example, value 11
	/// draws "B" at (60, 161).
	/// </summary>
	private void DrawLeds(Graphics g)
	{
		for (int row = 0; row < 2; row++)
		{
			for (int col = 0; col < 4; col++)
			{
				ckk.Draw(g, ledX[col], ledY[row], iomx[row][col]);
			}
		}
		ckj.Draw(g, hexSwitchLocation, hexSwitch);

		g.DrawString(hexSwitch.ToString("X1"), hexFont, SystemBrushes.ControlText, hexTextPositions[hexSwitch]);
	}

	#endregion
	#region package readers
	/// <summary>
	/// On the hex tab, it reads one page at the saved offset, clamped to the memory size. Size
	/// 4096, page 1024 and saved offset 3500 give min(3500, 3072) = 3072, and a memory smaller than
	/// a page gives 0. It then registers a 250 ms package request for the visible range. On the
	/// other tabs, it fetches the latest diagnostics once for position 0 and registers a periodic
	/// request for them.
	/// </summary>
	private void HexupdateReadPackage(IDiagnoseProvider diagProvider)
	{
		PhysId physId = ((iocarg)ckg).iocb;
		// Diagnostics are requested for position 0 regardless of the selected position, so one
		// ticket serves the whole board; hex memory access uses the configured position.
		physId.Position = 0; // keep position zero because diagnostics are not linked to a specific position

		int id = (int)physId;
		if (tabHex.Selected)
		{
			physId = ((iocarg)ckg).iocb;
			id = (int)physId;
			int addr = Math.Max(0, Math.Min(hexOffsets[physId.Position], ckg.iocb[physId.Position] - hexEditor.PageByteCount));
			// get data
			hexBuffer = diagProvider.ReadMemory(id, addr, hexEditor.PageByteCount);
			if (hexBuffer != null)
				hexEditor.SetData(hexBuffer, addr, ckg.iocb[physId.Position]);
			else
				hexEditor.SetData(new byte[1024]);

			hexEditor.CursorOffset = hexCursors[physId.Position];

			cki = new DiagnoseRequest[1];
			cki[0] = new DiagnoseRequest();
			cki[0].RequestType = RequestPackage;
			cki[0].Id = id;
			cki[0].Offset = hexEditor.FirstVisibleAddress;
			cki[0].Size = hexEditor.VisibleByteCount;
			ckh = diagProvider.SetRequests(cki, 250);
		}
		else
		{
			physId.Position = 0;
			id = (int)physId;

			cki = new DiagnoseRequest[1];
			cki[0] = new DiagnoseRequest();
			cki[0].RequestType = RequestLatestDiag;
			cki[0].Id = id;
			object diag = ((IDiagnoseProvider3)diagProvider).DoCommandEx(CmdGetDiagnostics, cki[0]);
			// Passes the current ckh as tag so the immediate result passes iomac's filter before
			// SetRequests replaces the ticket.
			iomac("", ckh, new object[] { diag });
			ckh = diagProvider.SetRequests(cki, 250);
		}
	}

	/// <summary>
	/// Uses the current provider, if any, and ignores any failure. It is called on tab switches so
	/// the registered request type matches the newly selected tab.
	/// </summary>
	private void RefreshDiagnostics()
	{
		IDiagnoseProvider diagProvider = iomjp.ape.iomhb(false);
		if (diagProvider == null)
			return;
		try
		{
			HexupdateReadPackage(diagProvider);
		}
		catch
		{ }

	}

	/// <summary>
	/// Provider callback for the ticket in ckh. Whether the payload is hex data or diagnostics
	/// depends on which tab is selected now, not on the request that produced it. With no
	/// diagnostics, the temperature shows "?" and all LEDs are cleared.
	/// </summary>
	public void iomac(string session, int tag, object[] data)
	{
		if (tag != ckh)
			return; // Not for us?

		if (data == null || data.Length == 0)
			return;

		// Show data
		if (tabHex.Selected)
		{
			// Hexupdate data
			byte[] package = data[0] as byte[];
			if (package == null)
				return;
			hexEditor.UpdateData(package, 0, package.Length, 0);
		}
		else
		{
			// Basic diag data
			CDAQCDiag diag = data[0] as CDAQCDiag;
			byte oldHexValue = hexSwitch;
			if (diag != null)
				hexSwitch = diag.HexSwitch;
			// The network controls are refreshed only when the switch value changes, not on every
			// callback.
			if (hexSwitch != oldHexValue)
				UpdateNetworkControls();

			// Tab selection
			if (tabDAQS.Selected)
			{
				// status
				ShowTemperature((diag == null) ? float.NaN : diag.Temperature);
			}
			else if (tabConfig.Selected)
			{
				// leds
				if (diag == null)
				{
					iomx[0][0] = 0;
					iomx[0][1] = 0;
					iomx[0][2] = 0;
					iomx[0][3] = 0;
					iomx[1][0] = 0;
					iomx[1][1] = 0;
					iomx[1][2] = 0;
					iomx[1][3] = 0;
				}
				else
				{
					hexSwitch = diag.HexSwitch;

					// Row 0 holds fixed image indices in ckk for the system LEDs, with column 2
					// always 0. Row 1 takes the user LED values from the device as indices
					// directly.
					iomx[0][0] = (byte)((diag.SysLED_Run) ? 0x01 : 0x00);
					iomx[0][1] = (byte)((diag.SysLED_PDA) ? 0x03 : 0x00);
					iomx[0][2] = 0x00;
					iomx[0][3] = (byte)((diag.SysLED_Error) ? 0x02 : 0x00);

					iomx[1][0] = (byte)diag.UserLED_Lic;
					iomx[1][1] = (byte)diag.UserLED_Dat;
					iomx[1][2] = (byte)diag.UserLED_PDA2;
					iomx[1][3] = (byte)diag.UserLED_PDA1;
				}
			}
		}
	}

	private void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl tabs, Crownwood.DotNetMagic.Controls.TabPage oldTab, Crownwood.DotNetMagic.Controls.TabPage tab)
	{
		if (ckg != null)
			RefreshDiagnostics();
	}

	/// <summary>
	/// Only schedules a repaint. The data behind the LEDs is refreshed by iomac callbacks, not by
	/// this timer.
	/// </summary>
	private void diagTimer_Tick(object sender, EventArgs e)
	{
		diagTimer.Interval = 200; // set the interval to 200 ms

		iomd();
	}

	#endregion

	#region Events
	protected virtual Image ioot()
	{
		return iomf.dye("DAQ-C.png");
	}

	protected void iomd()
	{
		iomcb.Invalidate();
	}

	void boardPicture_Paint(object sender, PaintEventArgs e)
	{
		DrawLeds(e.Graphics);
	}

	/// <summary>
	/// Uses the same centring as iomax. With tab height 300, ckInuse.Bottom 20 and picture height
	/// 200, Top = 20 + max(2, 40) = 60. Each offset is floored at 2 px.
	/// </summary>
	protected override void OnResize(EventArgs e)
	{
		base.OnResize(e);

		// Update positions of board picture
		if (!IsDisposed && iomcb != null)
		{
			iomcb.Top = ckInuse.Bottom + Math.Max(2, (tabConfig.Height - ckInuse.Bottom - iomcb.Height) / 2);
			iomcb.Left = Math.Max(2, (tabConfig.Width - iomcb.Width) / 2);
		}
	}

	private void CreateHexEditor()
	{
		hexEditor = new HexViewer();

		hexEditor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
		hexEditor.SetData(hexBuffer);
		hexEditor.ViewChanged += new EventHandler(hexEditor_RangeChanged);
		hexEditor.WriteData += new iomae(hexEditor_WriteBytes);

		tabHex.Controls.Add(hexEditor);
	}

	/// <summary>
	/// When scrolling changes the visible range, ckh is set to -1 before the requests are cleared,
	/// so late callbacks for the old range fail iomac's tag check. The new range is read at once
	/// and re-registered under a fresh ticket.
	/// </summary>
	private void hexEditor_RangeChanged(object sender, EventArgs e)
	{
		if (!tabHex.Selected)
			return;

		IDiagnoseProvider diagProvider = iomjp.ape.iomhb(false);
		if (diagProvider != null && cki != null && cki[0] != null)
		{
			ckh = -1; // invalid ticket number
			diagProvider.ClearRequests();

			// read new package of data
			int id = cki[0].Id;
			hexBuffer = diagProvider.ReadMemory(id, hexEditor.FirstVisibleAddress, hexEditor.VisibleByteCount);
			if (hexBuffer != null)
				hexEditor.ReplaceData(hexBuffer, 0, hexBuffer.Length, 0, hexEditor.FirstVisibleAddress);

			cki[0].Offset = hexEditor.FirstVisibleAddress;
			cki[0].Size = hexEditor.VisibleByteCount;
			ckh = diagProvider.SetRequests(cki, 250);
		}
	}

	/// <summary>
	/// Writes to the id of the last registered request, so it needs cki to have been set by
	/// HexupdateReadPackage.
	/// </summary>
	private void hexEditor_WriteBytes(int addr, byte[] bytes)
	{
		IDiagnoseProvider diagProvider = iomjp.ape.iomhb(false);
		if (diagProvider == null || bytes == null || bytes.Length == 0)
			return;

		int id = cki[0].Id;
		diagProvider.WriteMemory(id, addr, bytes);
	}

	/// <summary>
	/// Keeps the view position per connector, decoded from the request id. Positions outside 0 to
	/// 10 are not stored.
	/// </summary>
	private void SaveHexPosition()
	{
		if (!tabHex.Selected || cki == null || cki.Length == 0)
			return;

		PhysId connectorPid = new PhysId((uint)cki[0].Id);
		if (connectorPid.Position >= 0 && connectorPid.Position < hexOffsets.Length)
		{
			hexOffsets[connectorPid.Position] = hexEditor.FirstVisibleAddress;
			hexCursors[connectorPid.Position] = hexEditor.CursorOffset;
		}
	}
	#endregion

	/// <summary>
	/// Toggling the box raises ckInuse_CheckedChanged, which applies the change to the board.
	/// </summary>
	public void iombb()
	{
		ckInuse.Checked = !ckInuse.Checked;
	}

	/// <summary>
	/// components also owns the image lists built in the constructor and the diag timer.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Designer code

	private System.ComponentModel.IContainer components;
	private Crownwood.DotNetMagic.Controls.TabPage tabHex;
	private Crownwood.DotNetMagic.Controls.TabPage tabDAQS;
	private Panel pnlDAQSNoService;
	private Label lbDAQSError;
	private TableLayoutPanel pnlDAQSControls2;
	private GroupBox gbPDA2LED;
	private PictureBox pbPDA2Red;
	private PictureBox pbPDA2Orange;
	private PictureBox pbPDA2Green;
	private ComboBox cbPDA2DummyGreen;
	private ComboBox cbPDA2DummyOrange;
	private ComboBox cbPDA2DummyRed;
	private GroupBox gbPDA1LED;
	private PictureBox pbPDA1Red;
	private PictureBox pbPDA1Orange;
	private PictureBox pbPDA1Green;
	private ComboBox cbPDA1DummyGreen;
	private ComboBox cbPDA1DummyRed;
	private ComboBox cbPDA1DummyOrange;
	private Panel pnlDAQSControls1;
	private GroupBox gbDAQSHardware;
	private TextBox tbDAQSBoardVersion;
	private Label label16;
	private TextBox tbTemperature;
	private Label label18;
	private Button btDAQSWriteFW;
	private Label label12;
	private Button btDAQSReboot;
	private TextBox tbDAQSFWVersion;
	private GroupBox gbDAQSIPSettings;
	private Panel pnlDaqsEth2Settings;
	private Label lbDaqsEth2IP;
	private IPAddressControl tbDaqsEth2Subnet;
	private Label lbDaqsEth2Subnet;
	private IPAddressControl tbDaqsEth2IP;
	private CheckBox ckDaqsEth2DHCP;
	private Label label21;
	private ComboBox cbRDPSetting;
	private IPAddressControl tbDaqsEth1Subnet;
	private IPAddressControl tbDaqsEth1IP;
	private CheckBox ckDaqsEth1DHCP;
	private Button btSetIP;
	private Label lbDaqsEth1Subnet;
	private Label lbDaqsEth1IP;
	private Crownwood.DotNetMagic.Controls.TabPage tabConfig;
	protected PictureBox iomcb;
	private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
	private CheckBox ckInuse;
	private System.Windows.Forms.Timer diagTimer;

	/// <summary>
	/// The hex tab is added to the tab control here, but iomax removes it again unless Shift is
	/// held while a board is bound.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomagi));
		this.tabHex = new Crownwood.DotNetMagic.Controls.TabPage();
		this.tabDAQS = new Crownwood.DotNetMagic.Controls.TabPage();
		this.pnlDAQSNoService = new System.Windows.Forms.Panel();
		this.lbDAQSError = new System.Windows.Forms.Label();
		this.pnlDAQSControls2 = new System.Windows.Forms.TableLayoutPanel();
		this.gbPDA2LED = new System.Windows.Forms.GroupBox();
		this.pbPDA2Red = new System.Windows.Forms.PictureBox();
		this.pbPDA2Orange = new System.Windows.Forms.PictureBox();
		this.pbPDA2Green = new System.Windows.Forms.PictureBox();
		this.cbPDA2DummyGreen = new System.Windows.Forms.ComboBox();
		this.cbPDA2DummyOrange = new System.Windows.Forms.ComboBox();
		this.cbPDA2DummyRed = new System.Windows.Forms.ComboBox();
		this.gbPDA1LED = new System.Windows.Forms.GroupBox();
		this.pbPDA1Red = new System.Windows.Forms.PictureBox();
		this.pbPDA1Orange = new System.Windows.Forms.PictureBox();
		this.pbPDA1Green = new System.Windows.Forms.PictureBox();
		this.cbPDA1DummyGreen = new System.Windows.Forms.ComboBox();
		this.cbPDA1DummyRed = new System.Windows.Forms.ComboBox();
		this.cbPDA1DummyOrange = new System.Windows.Forms.ComboBox();
		this.pnlDAQSControls1 = new System.Windows.Forms.Panel();
		this.gbDAQSHardware = new System.Windows.Forms.GroupBox();
		this.tbDAQSBoardVersion = new System.Windows.Forms.TextBox();
		this.label16 = new System.Windows.Forms.Label();
		this.tbTemperature = new System.Windows.Forms.TextBox();
		this.label18 = new System.Windows.Forms.Label();
		this.btDAQSWriteFW = new System.Windows.Forms.Button();
		this.label12 = new System.Windows.Forms.Label();
		this.btDAQSReboot = new System.Windows.Forms.Button();
		this.tbDAQSFWVersion = new System.Windows.Forms.TextBox();
		this.gbDAQSIPSettings = new System.Windows.Forms.GroupBox();
		this.pnlDaqsEth2Settings = new System.Windows.Forms.Panel();
		this.lbDaqsEth2IP = new System.Windows.Forms.Label();
		this.tbDaqsEth2Subnet = new qualelia.View.Utility.IPAddressControl();
		this.lbDaqsEth2Subnet = new System.Windows.Forms.Label();
		this.tbDaqsEth2IP = new qualelia.View.Utility.IPAddressControl();
		this.ckDaqsEth2DHCP = new System.Windows.Forms.CheckBox();
		this.label21 = new System.Windows.Forms.Label();
		this.cbRDPSetting = new System.Windows.Forms.ComboBox();
		this.tbDaqsEth1Subnet = new qualelia.View.Utility.IPAddressControl();
		this.tbDaqsEth1IP = new qualelia.View.Utility.IPAddressControl();
		this.ckDaqsEth1DHCP = new System.Windows.Forms.CheckBox();
		this.btSetIP = new System.Windows.Forms.Button();
		this.lbDaqsEth1Subnet = new System.Windows.Forms.Label();
		this.lbDaqsEth1IP = new System.Windows.Forms.Label();
		this.tabConfig = new Crownwood.DotNetMagic.Controls.TabPage();
		this.ckInuse = new System.Windows.Forms.CheckBox();
		this.iomcb = new System.Windows.Forms.PictureBox();
		this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
		this.diagTimer = new System.Windows.Forms.Timer(this.components);
		this.tabDAQS.SuspendLayout();
		this.pnlDAQSNoService.SuspendLayout();
		this.pnlDAQSControls2.SuspendLayout();
		this.gbPDA2LED.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.pbPDA2Red)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.pbPDA2Orange)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.pbPDA2Green)).BeginInit();
		this.gbPDA1LED.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.pbPDA1Red)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.pbPDA1Orange)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.pbPDA1Green)).BeginInit();
		this.pnlDAQSControls1.SuspendLayout();
		this.gbDAQSHardware.SuspendLayout();
		this.gbDAQSIPSettings.SuspendLayout();
		this.pnlDaqsEth2Settings.SuspendLayout();
		this.tabConfig.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.iomcb)).BeginInit();
		this.tabControl1.SuspendLayout();
		this.SuspendLayout();
		// 
		// tabHex
		// 
		this.tabHex.InactiveBackColor = System.Drawing.Color.Empty;
		this.tabHex.InactiveTextBackColor = System.Drawing.Color.Empty;
		this.tabHex.InactiveTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(this.tabHex, "tabHex");
		this.tabHex.Name = "tabHex";
		this.tabHex.SelectBackColor = System.Drawing.Color.Empty;
		this.tabHex.Selected = false;
		this.tabHex.SelectTextBackColor = System.Drawing.Color.Empty;
		this.tabHex.SelectTextColor = System.Drawing.Color.Empty;
		// 
		// tabDAQS
		// 
		this.tabDAQS.Controls.Add(this.pnlDAQSNoService);
		this.tabDAQS.Controls.Add(this.pnlDAQSControls2);
		this.tabDAQS.Controls.Add(this.pnlDAQSControls1);
		this.tabDAQS.InactiveBackColor = System.Drawing.Color.Empty;
		this.tabDAQS.InactiveTextBackColor = System.Drawing.Color.Empty;
		this.tabDAQS.InactiveTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(this.tabDAQS, "tabDAQS");
		this.tabDAQS.Name = "tabDAQS";
		this.tabDAQS.SelectBackColor = System.Drawing.Color.Empty;
		this.tabDAQS.SelectTextBackColor = System.Drawing.Color.Empty;
		this.tabDAQS.SelectTextColor = System.Drawing.Color.Empty;
		// 
		// pnlDAQSNoService
		// 
		this.pnlDAQSNoService.Controls.Add(this.lbDAQSError);
		resources.ApplyResources(this.pnlDAQSNoService, "pnlDAQSNoService");
		this.pnlDAQSNoService.Name = "pnlDAQSNoService";
		// 
		// lbDAQSError
		// 
		resources.ApplyResources(this.lbDAQSError, "lbDAQSError");
		this.lbDAQSError.ForeColor = System.Drawing.Color.Red;
		this.lbDAQSError.Name = "lbDAQSError";
		// 
		// pnlDAQSControls2
		// 
		resources.ApplyResources(this.pnlDAQSControls2, "pnlDAQSControls2");
		this.pnlDAQSControls2.Controls.Add(this.gbPDA2LED, 1, 0);
		this.pnlDAQSControls2.Controls.Add(this.gbPDA1LED, 0, 0);
		this.pnlDAQSControls2.Name = "pnlDAQSControls2";
		// 
		// gbPDA2LED
		// 
		this.gbPDA2LED.Controls.Add(this.pbPDA2Red);
		this.gbPDA2LED.Controls.Add(this.pbPDA2Orange);
		this.gbPDA2LED.Controls.Add(this.pbPDA2Green);
		this.gbPDA2LED.Controls.Add(this.cbPDA2DummyGreen);
		this.gbPDA2LED.Controls.Add(this.cbPDA2DummyOrange);
		this.gbPDA2LED.Controls.Add(this.cbPDA2DummyRed);
		resources.ApplyResources(this.gbPDA2LED, "gbPDA2LED");
		this.gbPDA2LED.Name = "gbPDA2LED";
		this.gbPDA2LED.TabStop = false;
		// 
		// pbPDA2Red
		// 
		resources.ApplyResources(this.pbPDA2Red, "pbPDA2Red");
		this.pbPDA2Red.Name = "pbPDA2Red";
		this.pbPDA2Red.TabStop = false;
		// 
		// pbPDA2Orange
		// 
		resources.ApplyResources(this.pbPDA2Orange, "pbPDA2Orange");
		this.pbPDA2Orange.Name = "pbPDA2Orange";
		this.pbPDA2Orange.TabStop = false;
		// 
		// pbPDA2Green
		// 
		resources.ApplyResources(this.pbPDA2Green, "pbPDA2Green");
		this.pbPDA2Green.Name = "pbPDA2Green";
		this.pbPDA2Green.TabStop = false;
		// 
		// cbPDA2DummyGreen
		// 
		resources.ApplyResources(this.cbPDA2DummyGreen, "cbPDA2DummyGreen");
		this.cbPDA2DummyGreen.FormattingEnabled = true;
		this.cbPDA2DummyGreen.Name = "cbPDA2DummyGreen";
		// 
		// cbPDA2DummyOrange
		// 
		resources.ApplyResources(this.cbPDA2DummyOrange, "cbPDA2DummyOrange");
		this.cbPDA2DummyOrange.FormattingEnabled = true;
		this.cbPDA2DummyOrange.Name = "cbPDA2DummyOrange";
		// 
		// cbPDA2DummyRed
		// 
		resources.ApplyResources(this.cbPDA2DummyRed, "cbPDA2DummyRed");
		this.cbPDA2DummyRed.FormattingEnabled = true;
		this.cbPDA2DummyRed.Name = "cbPDA2DummyRed";
		// 
		// gbPDA1LED
		// 
		this.gbPDA1LED.Controls.Add(this.pbPDA1Red);
		this.gbPDA1LED.Controls.Add(this.pbPDA1Orange);
		this.gbPDA1LED.Controls.Add(this.pbPDA1Green);
		this.gbPDA1LED.Controls.Add(this.cbPDA1DummyGreen);
		this.gbPDA1LED.Controls.Add(this.cbPDA1DummyRed);
		this.gbPDA1LED.Controls.Add(this.cbPDA1DummyOrange);
		resources.ApplyResources(this.gbPDA1LED, "gbPDA1LED");
		this.gbPDA1LED.Name = "gbPDA1LED";
		this.gbPDA1LED.TabStop = false;
		// 
		// pbPDA1Red
		// 
		resources.ApplyResources(this.pbPDA1Red, "pbPDA1Red");
		this.pbPDA1Red.Name = "pbPDA1Red";
		this.pbPDA1Red.TabStop = false;
		// 
		// pbPDA1Orange
		// 
		resources.ApplyResources(this.pbPDA1Orange, "pbPDA1Orange");
		this.pbPDA1Orange.Name = "pbPDA1Orange";
		this.pbPDA1Orange.TabStop = false;
		// 
		// pbPDA1Green
		// 
		resources.ApplyResources(this.pbPDA1Green, "pbPDA1Green");
		this.pbPDA1Green.Name = "pbPDA1Green";
		this.pbPDA1Green.TabStop = false;
		// 
		// cbPDA1DummyGreen
		// 
		resources.ApplyResources(this.cbPDA1DummyGreen, "cbPDA1DummyGreen");
		this.cbPDA1DummyGreen.FormattingEnabled = true;
		this.cbPDA1DummyGreen.Name = "cbPDA1DummyGreen";
		// 
		// cbPDA1DummyRed
		// 
		resources.ApplyResources(this.cbPDA1DummyRed, "cbPDA1DummyRed");
		this.cbPDA1DummyRed.FormattingEnabled = true;
		this.cbPDA1DummyRed.Name = "cbPDA1DummyRed";
		// 
		// cbPDA1DummyOrange
		// 
		resources.ApplyResources(this.cbPDA1DummyOrange, "cbPDA1DummyOrange");
		this.cbPDA1DummyOrange.FormattingEnabled = true;
		this.cbPDA1DummyOrange.Name = "cbPDA1DummyOrange";
		// 
		// pnlDAQSControls1
		// 
		this.pnlDAQSControls1.Controls.Add(this.gbDAQSHardware);
		this.pnlDAQSControls1.Controls.Add(this.gbDAQSIPSettings);
		resources.ApplyResources(this.pnlDAQSControls1, "pnlDAQSControls1");
		this.pnlDAQSControls1.Name = "pnlDAQSControls1";
		// 
		// gbDAQSHardware
		// 
		resources.ApplyResources(this.gbDAQSHardware, "gbDAQSHardware");
		this.gbDAQSHardware.Controls.Add(this.tbDAQSBoardVersion);
		this.gbDAQSHardware.Controls.Add(this.label16);
		this.gbDAQSHardware.Controls.Add(this.tbTemperature);
		this.gbDAQSHardware.Controls.Add(this.label18);
		this.gbDAQSHardware.Controls.Add(this.btDAQSWriteFW);
		this.gbDAQSHardware.Controls.Add(this.label12);
		this.gbDAQSHardware.Controls.Add(this.btDAQSReboot);
		this.gbDAQSHardware.Controls.Add(this.tbDAQSFWVersion);
		this.gbDAQSHardware.Name = "gbDAQSHardware";
		this.gbDAQSHardware.TabStop = false;
		// 
		// tbDAQSBoardVersion
		// 
		resources.ApplyResources(this.tbDAQSBoardVersion, "tbDAQSBoardVersion");
		this.tbDAQSBoardVersion.Name = "tbDAQSBoardVersion";
		this.tbDAQSBoardVersion.ReadOnly = true;
		// 
		// label16
		// 
		resources.ApplyResources(this.label16, "label16");
		this.label16.Name = "label16";
		// 
		// tbTemperature
		// 
		resources.ApplyResources(this.tbTemperature, "tbTemperature");
		this.tbTemperature.Name = "tbTemperature";
		this.tbTemperature.ReadOnly = true;
		// 
		// label18
		// 
		resources.ApplyResources(this.label18, "label18");
		this.label18.Name = "label18";
		// 
		// btDAQSWriteFW
		// 
		resources.ApplyResources(this.btDAQSWriteFW, "btDAQSWriteFW");
		this.btDAQSWriteFW.Name = "btDAQSWriteFW";
		this.btDAQSWriteFW.UseVisualStyleBackColor = true;
		this.btDAQSWriteFW.Click += new System.EventHandler(this.btBrowseFW_Click);
		// 
		// label12
		// 
		resources.ApplyResources(this.label12, "label12");
		this.label12.Name = "label12";
		// 
		// btDAQSReboot
		// 
		resources.ApplyResources(this.btDAQSReboot, "btDAQSReboot");
		this.btDAQSReboot.Name = "btDAQSReboot";
		this.btDAQSReboot.UseVisualStyleBackColor = true;
		this.btDAQSReboot.Click += new System.EventHandler(this.btReboot_Click);
		// 
		// tbDAQSFWVersion
		// 
		resources.ApplyResources(this.tbDAQSFWVersion, "tbDAQSFWVersion");
		this.tbDAQSFWVersion.Name = "tbDAQSFWVersion";
		this.tbDAQSFWVersion.ReadOnly = true;
		// 
		// gbDAQSIPSettings
		// 
		resources.ApplyResources(this.gbDAQSIPSettings, "gbDAQSIPSettings");
		this.gbDAQSIPSettings.Controls.Add(this.pnlDaqsEth2Settings);
		this.gbDAQSIPSettings.Controls.Add(this.label21);
		this.gbDAQSIPSettings.Controls.Add(this.cbRDPSetting);
		this.gbDAQSIPSettings.Controls.Add(this.tbDaqsEth1Subnet);
		this.gbDAQSIPSettings.Controls.Add(this.tbDaqsEth1IP);
		this.gbDAQSIPSettings.Controls.Add(this.ckDaqsEth1DHCP);
		this.gbDAQSIPSettings.Controls.Add(this.btSetIP);
		this.gbDAQSIPSettings.Controls.Add(this.lbDaqsEth1Subnet);
		this.gbDAQSIPSettings.Controls.Add(this.lbDaqsEth1IP);
		this.gbDAQSIPSettings.Name = "gbDAQSIPSettings";
		this.gbDAQSIPSettings.TabStop = false;
		// 
		// pnlDaqsEth2Settings
		// 
		this.pnlDaqsEth2Settings.Controls.Add(this.lbDaqsEth2IP);
		this.pnlDaqsEth2Settings.Controls.Add(this.tbDaqsEth2Subnet);
		this.pnlDaqsEth2Settings.Controls.Add(this.lbDaqsEth2Subnet);
		this.pnlDaqsEth2Settings.Controls.Add(this.tbDaqsEth2IP);
		this.pnlDaqsEth2Settings.Controls.Add(this.ckDaqsEth2DHCP);
		resources.ApplyResources(this.pnlDaqsEth2Settings, "pnlDaqsEth2Settings");
		this.pnlDaqsEth2Settings.Name = "pnlDaqsEth2Settings";
		// 
		// lbDaqsEth2IP
		// 
		resources.ApplyResources(this.lbDaqsEth2IP, "lbDaqsEth2IP");
		this.lbDaqsEth2IP.Name = "lbDaqsEth2IP";
		// 
		// tbDaqsEth2Subnet
		// 
		this.tbDaqsEth2Subnet.AllowInternalTab = false;
		this.tbDaqsEth2Subnet.AutoHeight = true;
		this.tbDaqsEth2Subnet.BackColor = System.Drawing.SystemColors.Window;
		this.tbDaqsEth2Subnet.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.tbDaqsEth2Subnet.Cursor = System.Windows.Forms.Cursors.IBeam;
		this.tbDaqsEth2Subnet.IPAddress = ((System.Net.IPAddress)(resources.GetObject("tbDaqsEth2Subnet.IPAddress")));
		resources.ApplyResources(this.tbDaqsEth2Subnet, "tbDaqsEth2Subnet");
		this.tbDaqsEth2Subnet.Name = "tbDaqsEth2Subnet";
		this.tbDaqsEth2Subnet.ReadOnly = false;
		// 
		// lbDaqsEth2Subnet
		// 
		resources.ApplyResources(this.lbDaqsEth2Subnet, "lbDaqsEth2Subnet");
		this.lbDaqsEth2Subnet.Name = "lbDaqsEth2Subnet";
		// 
		// tbDaqsEth2IP
		// 
		this.tbDaqsEth2IP.AllowInternalTab = false;
		this.tbDaqsEth2IP.AutoHeight = true;
		this.tbDaqsEth2IP.BackColor = System.Drawing.SystemColors.Window;
		this.tbDaqsEth2IP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.tbDaqsEth2IP.Cursor = System.Windows.Forms.Cursors.IBeam;
		this.tbDaqsEth2IP.IPAddress = ((System.Net.IPAddress)(resources.GetObject("tbDaqsEth2IP.IPAddress")));
		resources.ApplyResources(this.tbDaqsEth2IP, "tbDaqsEth2IP");
		this.tbDaqsEth2IP.Name = "tbDaqsEth2IP";
		this.tbDaqsEth2IP.ReadOnly = false;
		// 
		// ckDaqsEth2DHCP
		// 
		resources.ApplyResources(this.ckDaqsEth2DHCP, "ckDaqsEth2DHCP");
		this.ckDaqsEth2DHCP.Name = "ckDaqsEth2DHCP";
		this.ckDaqsEth2DHCP.UseVisualStyleBackColor = true;
		this.ckDaqsEth2DHCP.CheckedChanged += new System.EventHandler(this.ckDaqsEth2DHCP_CheckedChanged);
		// 
		// label21
		// 
		resources.ApplyResources(this.label21, "label21");
		this.label21.Name = "label21";
		// 
		// cbRDPSetting
		// 
		this.cbRDPSetting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cbRDPSetting.FormattingEnabled = true;
		resources.ApplyResources(this.cbRDPSetting, "cbRDPSetting");
		this.cbRDPSetting.Name = "cbRDPSetting";
		// 
		// tbDaqsEth1Subnet
		// 
		this.tbDaqsEth1Subnet.AllowInternalTab = false;
		this.tbDaqsEth1Subnet.AutoHeight = true;
		this.tbDaqsEth1Subnet.BackColor = System.Drawing.SystemColors.Window;
		this.tbDaqsEth1Subnet.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.tbDaqsEth1Subnet.Cursor = System.Windows.Forms.Cursors.IBeam;
		this.tbDaqsEth1Subnet.IPAddress = ((System.Net.IPAddress)(resources.GetObject("tbDaqsEth1Subnet.IPAddress")));
		resources.ApplyResources(this.tbDaqsEth1Subnet, "tbDaqsEth1Subnet");
		this.tbDaqsEth1Subnet.Name = "tbDaqsEth1Subnet";
		this.tbDaqsEth1Subnet.ReadOnly = false;
		// 
		// tbDaqsEth1IP
		// 
		this.tbDaqsEth1IP.AllowInternalTab = false;
		this.tbDaqsEth1IP.AutoHeight = true;
		this.tbDaqsEth1IP.BackColor = System.Drawing.SystemColors.Window;
		this.tbDaqsEth1IP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.tbDaqsEth1IP.Cursor = System.Windows.Forms.Cursors.IBeam;
		this.tbDaqsEth1IP.IPAddress = ((System.Net.IPAddress)(resources.GetObject("tbDaqsEth1IP.IPAddress")));
		resources.ApplyResources(this.tbDaqsEth1IP, "tbDaqsEth1IP");
		this.tbDaqsEth1IP.Name = "tbDaqsEth1IP";
		this.tbDaqsEth1IP.ReadOnly = false;
		// 
		// ckDaqsEth1DHCP
		// 
		resources.ApplyResources(this.ckDaqsEth1DHCP, "ckDaqsEth1DHCP");
		this.ckDaqsEth1DHCP.Name = "ckDaqsEth1DHCP";
		this.ckDaqsEth1DHCP.UseVisualStyleBackColor = true;
		this.ckDaqsEth1DHCP.CheckedChanged += new System.EventHandler(this.ckDaqsEth1DHCP_CheckedChanged);
		// 
		// btSetIP
		// 
		resources.ApplyResources(this.btSetIP, "btSetIP");
		this.btSetIP.Name = "btSetIP";
		this.btSetIP.UseVisualStyleBackColor = true;
		this.btSetIP.Click += new System.EventHandler(this.btSetIP_Click);
		// 
		// lbDaqsEth1Subnet
		// 
		resources.ApplyResources(this.lbDaqsEth1Subnet, "lbDaqsEth1Subnet");
		this.lbDaqsEth1Subnet.Name = "lbDaqsEth1Subnet";
		// 
		// lbDaqsEth1IP
		// 
		resources.ApplyResources(this.lbDaqsEth1IP, "lbDaqsEth1IP");
		this.lbDaqsEth1IP.Name = "lbDaqsEth1IP";
		// 
		// tabConfig
		// 
		this.tabConfig.Controls.Add(this.ckInuse);
		this.tabConfig.Controls.Add(this.iomcb);
		this.tabConfig.InactiveBackColor = System.Drawing.Color.Empty;
		this.tabConfig.InactiveTextBackColor = System.Drawing.Color.Empty;
		this.tabConfig.InactiveTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(this.tabConfig, "tabConfig");
		this.tabConfig.Name = "tabConfig";
		this.tabConfig.SelectBackColor = System.Drawing.Color.Empty;
		this.tabConfig.Selected = false;
		this.tabConfig.SelectTextBackColor = System.Drawing.Color.Empty;
		this.tabConfig.SelectTextColor = System.Drawing.Color.Empty;
		// 
		// ckInuse
		// 
		resources.ApplyResources(this.ckInuse, "ckInuse");
		this.ckInuse.Name = "ckInuse";
		this.ckInuse.CheckedChanged += new System.EventHandler(this.ckInuse_CheckedChanged);
		// 
		// boardPicture
		// 
		resources.ApplyResources(this.iomcb, "boardPicture");
		this.iomcb.Name = "boardPicture";
		this.iomcb.TabStop = false;
		this.iomcb.Paint += new System.Windows.Forms.PaintEventHandler(this.boardPicture_Paint);
		// 
		// tabControl1
		// 
		resources.ApplyResources(this.tabControl1, "tabControl1");
		this.tabControl1.MediaPlayerDockSides = false;
		this.tabControl1.Name = "tabControl1";
		this.tabControl1.OfficeDockSides = false;
		this.tabControl1.PositionTop = true;
		this.tabControl1.SelectedIndex = 1;
		this.tabControl1.ShowDropSelect = false;
		this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
			this.tabConfig,
			this.tabDAQS,
			this.tabHex});
		this.tabControl1.TextTips = true;
		this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
		// 
		// diagTimer
		// 
		this.diagTimer.Tick += new System.EventHandler(this.diagTimer_Tick);
		// 
		// DAQCInterfaceControl
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.tabControl1);
		this.Name = "DAQCInterfaceControl";
		this.tabDAQS.ResumeLayout(false);
		this.pnlDAQSNoService.ResumeLayout(false);
		this.pnlDAQSNoService.PerformLayout();
		this.pnlDAQSControls2.ResumeLayout(false);
		this.gbPDA2LED.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.pbPDA2Red)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.pbPDA2Orange)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.pbPDA2Green)).EndInit();
		this.gbPDA1LED.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.pbPDA1Red)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.pbPDA1Orange)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.pbPDA1Green)).EndInit();
		this.pnlDAQSControls1.ResumeLayout(false);
		this.gbDAQSHardware.ResumeLayout(false);
		this.gbDAQSHardware.PerformLayout();
		this.gbDAQSIPSettings.ResumeLayout(false);
		this.gbDAQSIPSettings.PerformLayout();
		this.pnlDaqsEth2Settings.ResumeLayout(false);
		this.pnlDaqsEth2Settings.PerformLayout();
		this.tabConfig.ResumeLayout(false);
		this.tabConfig.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.iomcb)).EndInit();
		this.tabControl1.ResumeLayout(false);
		this.ResumeLayout(false);

	}
	#endregion

	/// <summary>
	/// Pixel columns and rows of the eight LED images on the board picture, indexed like
	/// iomx[row][col].
	/// </summary>
	private static readonly int[] ledX = new int[] { 36, 44, 52, 60 };

	private static readonly int[] ledY = new int[] { 25, 190 };

	private static readonly Point hexSwitchLocation = new Point(47, 162);

	/// <summary>
	/// Text anchor for the hex digit, one entry per switch value 0 to 15, in the same order as the
	/// 16 images in ckj.
	/// </summary>
	private static readonly PointF[] hexTextPositions = new PointF[] {
		new PointF(50, 173),
		new PointF(47, 172),
		new PointF(43, 170),
		new PointF(41, 165),
		new PointF(40, 163),
		new PointF(41, 161),
		new PointF(43, 156),
		new PointF(47, 154),
		new PointF(50, 153),
		new PointF(54, 153),
		new PointF(58, 156),
		new PointF(60, 161),
		new PointF(60, 163),
		new PointF(60, 166),
		new PointF(58, 170),
		new PointF(53, 173)
	};

	/// <summary>
	/// Bit flags may combine. State's setter decides which one the panel shows.
	/// </summary>
	[Flags]
	private enum DaqsState
	{
		None = 0,
		NoService = 1,
		FpgaError = 2,
		NetworkSettingsDisabled = 4,
	}
}
