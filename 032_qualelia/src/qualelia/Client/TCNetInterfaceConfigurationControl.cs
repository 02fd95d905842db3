/*
 * Edits and monitors one TCNet interface configuration. SetCIOManObject copies the settings of a
 * CIOManConfigTCNet into the fields and shows the panel set that matches its HardwareType.
 * UpdateCIOMan writes the fields back, and several values are kept in tenths (times 10) on the
 * object. The selected tab decides which diagnose request DiagProviderSet registers with the
 * provider. The matching reply reaches SetDiagnoseData, which paints it into a brick view or the
 * timing grid. ReadAndTransform merges scan block signal groups into station module symbol tables
 * and saves the configuration when it had to create modules.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using qualelia;
using qualelia.Client;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.View.Utility;

namespace qualelia.Client
{
	/// <summary>
	/// Configuration Control for the TCNet interface
	/// </summary>
	internal partial class TCNetInterfaceConfigurationControl : UserControl, IIOManagerControl, IDiagnoseControl, IIOManagerLinkedControl
	{
		/// <summary>
		/// Takes the place of tbPassDummy in the constructor; the password is read and written only
		/// through its Password property.
		/// </summary>
		private PasswordEdit tbPassword;

		/// <summary>
		/// The configuration being edited. It stays null until SetCIOManObject receives a
		/// CIOManConfigTCNet, and several methods return early while it is null.
		/// </summary>
		protected CIOManConfigTCNet interfaceigr;
		/// <summary>
		/// Starts true, so the first SetCIOManObject reports a change to NeedsEditorReset.
		/// ControlsChanged sets it again and SetCIOManObject clears it after use.
		/// </summary>
		private bool settings_changed = true;

		/// <summary>
		/// The id returned by the last SetRequests call. SetDiagnoseData ignores replies that carry
		/// any other id.
		/// </summary>
		protected int requestId = -1;
		protected DiagnoseRequest[] requests = null;

		private BrickView brickView;
		/// <summary>
		/// Zeroed fallback bitmap of m_physBlockCount / 32 words. It is used when a station reply
		/// is missing or too short, so every node then shows Off.
		/// </summary>
		private uint[] m_physBlocks;
		/// <summary>
		/// Rotary switch value from the last board info reply. The station node with this number is
		/// drawn marked, and -1 marks none.
		/// </summary>
		private int m_rotSwitch;
		/// <summary>
		/// Number of station nodes. It stays 0 until InitStationView runs, which happens in OnLoad.
		/// </summary>
		private int m_physBlockCount = 0;
		private BrickView brickTBView;
		/// <summary>
		/// Zeroed fallback bitmap of m_DTBlockCount / 8 bytes for missing or short block replies.
		/// </summary>
		private byte[] m_DTBlocks;
		/// <summary>
		/// Scan blocks of modules that have used signals, kept in ascending order.
		/// DiagnoseDTBlockUpdateHandler relies on that order because it walks the list with a
		/// single cursor.
		/// </summary>
		private List<int> m_activeTBs = new List<int>();
		private int m_DTBlockCount = 0;
		/// <summary>
		/// Ticks per second taken from the last read diagnose reply. It starts at 1 so the grid
		/// never divides by zero before the first reply arrives.
		/// </summary>
		private long _tickFrequency = 1;
		/// <summary>
		/// Symbol editor created on demand by GetTCNetSymbolEditor. It is set back to null when the
		/// form is disposed.
		/// </summary>
		private TCNetSymbolEditor m_ControlForm;

		/// <summary>
		/// Stored in each grid column's Tag so that gridViewDiag_CustomDrawCell can switch on the
		/// column kind.
		/// </summary>
		private enum Col
		{
			None,
			Update,
			Avg,
			Min,
			Max,
			TotalSize,
			Blocks
		}

		#region " control stuff "

		/// <summary>
		/// The order matters: the designer controls must exist before tbPassDummy is replaced,
		/// before the column tags are set and before the ranges below are applied.
		/// </summary>
		public TCNetInterfaceConfigurationControl()
		{
			InitializeComponent();
			tbPassword = PasswordEdit.ReplaceControl(tbPassDummy);
			colUpdTime.Tag = Col.Update;
			colActTime.Tag = Col.Avg;
			colMinTime.Tag = Col.Min;
			colMaxTime.Tag = Col.Max;
			colTotalSize.Tag = Col.TotalSize;
			colScanBlocks.Tag = Col.Blocks;

			//style the tabcontrol
			cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);
			tabControl1.SelectedTab = tabConfig;
			// prepare the visual studio-like icons
			tabControl1.ImageList = SignalTreeImageList.List;
			tabConfig.ImageIndex = 13;
			tabStation.ImageIndex = 13;
			tabBlocks.ImageIndex = 13;
			tabDiagnose.ImageIndex = 55;

			// HiScan shows one decimal because UpdateCIOMan stores it times 10. For example, 2.5
			// is stored as 25, and the range 1 to 160 becomes 10 to 1600.
			numTC100HiScan.Maximum = 160;
			numTC100HiScan.Minimum = 1;
			numTC100HiScan.DecimalPlaces = 1;
			numTC100HiScan.Increment = new decimal(0.1);
			numTC100MidScan.Maximum = 1000;
			numTC100MidScan.Minimum = 2;
			numTC100LoScan.Maximum = 10000;
			numTC100LoScan.Minimum = 2;
			numTC100MaxNodeDist.Maximum = 100;
			numTC100MaxNodeDist.Minimum = 1;
			numTC100MaxRepeater.Maximum = 10;
			numTC100MaxRepeater.Minimum = 1;

			// Every field here that has one decimal is stored times 10. For example, MaxNodeDist
			// 0.1 to 5 becomes 1 to 50, and LoopTotalExt 20 becomes 200.
			numTC1gHiScan.Maximum = 160;
			numTC1gHiScan.Minimum = new decimal(0.1);
			numTC1gHiScan.DecimalPlaces = 1;
			numTC1gHiScan.Increment = new decimal(0.1);
			numTC1gMidScan.Maximum = 1000;
			numTC1gMidScan.Minimum = 2;
			numTC1gLoScan.Maximum = 10000;
			numTC1gLoScan.Minimum = 1;
			numTC1gMaxNodeDist.Maximum = 5;
			numTC1gMaxNodeDist.Minimum = new decimal(0.1);
			numTC1gMaxNodeDist.DecimalPlaces = 1;
			numTC1gMaxNodeDist.Increment = new decimal(0.1);
			numTC1gLoopTotalExt.Maximum = 20;
			numTC1gLoopTotalExt.Minimum = 1;
			numTC1gLoopTotalExt.DecimalPlaces = 1;
			numTC1gLoopTotalExt.Increment = new decimal(0.1);
			numTC1gMaxUtghJtgiDist.Maximum = 5;
			numTC1gMaxUtghJtgiDist.Minimum = new decimal(0.1);
			numTC1gMaxUtghJtgiDist.DecimalPlaces = 1;
			numTC1gMaxUtghJtgiDist.Increment = new decimal(0.1);
			// The three count fields take whole numbers from 0 to 254 and are stored unchanged.
			numTC1gNumTg.Maximum = 254;
			numTC1gNumTg.Minimum = 0;
			numTC1gNumUtgh.Maximum = 254;
			numTC1gNumUtgh.Minimum = 0;
			numTC1gNumJtgi.Maximum = 254;
			numTC1gNumJtgi.Minimum = 0;

			// Dispose in the designer file removes this handler again.
			ClientApp.ViewParent.ConfigurationChanged += new EventHandler(ControlsChanged);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// 256 nodes give m_physBlocks 256 / 32 = 8 words.
			InitStationView(256);
		}

		/// <summary>
		/// Pushes the field values into interfaceigr. TCNet1g and TCNet100 write HWSettings from
		/// the TC100 fields, and TCNetPCIe and Unknown write HWSettingsPCIe from the TC1g fields.
		/// The cast to ushort drops any fraction left after scaling, and the field ranges keep
		/// every result within ushort.
		/// </summary>
		public void UpdateCIOMan()
		{
			if (interfaceigr == null) return;
			if (interfaceigr.HardwareType == TCNetBoardType.TCNet1g || interfaceigr.HardwareType == TCNetBoardType.TCNet100)
			{
				interfaceigr.HWSettings.HScanCycle = (ushort)(10 * numTC100HiScan.Value);
				interfaceigr.HWSettings.MScanCycle = (ushort)numTC100MidScan.Value;
				interfaceigr.HWSettings.LScanCycle = (ushort)numTC100LoScan.Value;
				interfaceigr.HWSettings.MaxNodeDist = (ushort)numTC100MaxNodeDist.Value;
				interfaceigr.HWSettings.MaxRepeater = (ushort)numTC100MaxRepeater.Value;

			}
			else if (interfaceigr.HardwareType == TCNetBoardType.TCNetPCIe || interfaceigr.HardwareType == TCNetBoardType.Unknown) // TCNetPCIe
			{
				interfaceigr.HWSettingsPCIe.HScanCycle = (ushort)(10 * numTC1gHiScan.Value);
				interfaceigr.HWSettingsPCIe.MScanCycle = (ushort)numTC1gMidScan.Value;
				interfaceigr.HWSettingsPCIe.LScanCycle = (ushort)numTC1gLoScan.Value;
				interfaceigr.HWSettingsPCIe.MaxNodeDist = (ushort)(10 * numTC1gMaxNodeDist.Value);
				interfaceigr.HWSettingsPCIe.LoopTotalExt = (ushort)(10 * numTC1gLoopTotalExt.Value);
				interfaceigr.HWSettingsPCIe.MaxUtghJtgiDist = (ushort)(10 * numTC1gMaxUtghJtgiDist.Value);
				interfaceigr.HWSettingsPCIe.NumTg = (ushort)numTC1gNumTg.Value;
				interfaceigr.HWSettingsPCIe.NumUtgh = (ushort)numTC1gNumUtgh.Value;
				interfaceigr.HWSettingsPCIe.NumJtgi = (ushort)numTC1gNumJtgi.Value;
			}

			// The text fields are trimmed before they are stored; the password is stored as
			// entered.
			interfaceigr.AddrBookFile = tbSymbolFile.Text.Trim();
			interfaceigr.StructFilesFolder = tbStructFolder.Text.Trim();
			interfaceigr.Username = tbUserName.Text.Trim();
			interfaceigr.Password = tbPassword.Password;
			interfaceigr.UseAddrBookComments = ckUseAdbComments.Checked;
		}

		/// <summary>
		/// Loads interfaceigr into the fields. Anything that is not a CIOManConfigTCNet leaves the
		/// fields untouched, but interfaceigr still becomes null.
		/// </summary>
		public void SetCIOManObject(object interfaceop, object allinterfaces)
		{
			interfaceigr = interfaceop as CIOManConfigTCNet;

			if (interfaceigr == null) return;

			if (interfaceigr.HardwareType == TCNetBoardType.TCNet1g)
			{
				// TCNet1g shows the TC100 panel without the PCIe hardware panel.
				pnlTC100NetwSettings.Visible = true;
				pnlTC1gNetwSettings.Visible = false;
				pnlPCIExHWSettings.Visible = false;


				// These maximums must be set back here because the TCNet100 branch lowers them on
				// the same controls. They come before SetNumValue so the clamp uses the right
				// limit.
				numTC100MaxNodeDist.Maximum = 100;
				numTC100MaxRepeater.Maximum = 10;

				SetNumValue(numTC100HiScan, interfaceigr.HWSettings.HScanCycle / 10M);
				SetNumValue(numTC100MidScan, interfaceigr.HWSettings.MScanCycle);
				SetNumValue(numTC100LoScan, interfaceigr.HWSettings.LScanCycle);
				SetNumValue(numTC100MaxNodeDist, interfaceigr.HWSettings.MaxNodeDist);
				SetNumValue(numTC100MaxRepeater, interfaceigr.HWSettings.MaxRepeater);

				// Diagnose Blocklist
				InitBlockView(2048);

			}
			else if (interfaceigr.HardwareType == TCNetBoardType.TCNet100)
			{
				pnlTC100NetwSettings.Visible = true;
				pnlTC1gNetwSettings.Visible = false;
				pnlPCIExHWSettings.Visible = true;

				// With these limits, a stored MaxNodeDist of 50 is shown as 8 and a MaxRepeater of
				// 5 is shown as 3.
				numTC100MaxNodeDist.Maximum = 8;
				numTC100MaxRepeater.Maximum = 3;
				SetNumValue(numTC100HiScan, interfaceigr.HWSettings.HScanCycle / 10M);
				SetNumValue(numTC100MidScan, interfaceigr.HWSettings.MScanCycle);
				SetNumValue(numTC100LoScan, interfaceigr.HWSettings.LScanCycle);
				SetNumValue(numTC100MaxNodeDist, interfaceigr.HWSettings.MaxNodeDist);
				SetNumValue(numTC100MaxRepeater, interfaceigr.HWSettings.MaxRepeater);

				// Diagnose Blocklist
				InitBlockView(2048);

			}
			else if (interfaceigr.HardwareType == TCNetBoardType.TCNetPCIe || interfaceigr.HardwareType == TCNetBoardType.Unknown)
			{
				// Unknown hardware is handled like PCIe, with the TC1g panel and a 4096-node block
				// view.
				pnlTC100NetwSettings.Visible = false;
				pnlTC1gNetwSettings.Visible = true;
				pnlPCIExHWSettings.Visible = true;

				// Stored tenths are divided by 10M so the fields receive decimals. For example, 25
				// is shown as 2.5.
				SetNumValue(numTC1gHiScan, interfaceigr.HWSettingsPCIe.HScanCycle / 10M);
				SetNumValue(numTC1gMidScan, interfaceigr.HWSettingsPCIe.MScanCycle);
				SetNumValue(numTC1gLoScan, interfaceigr.HWSettingsPCIe.LScanCycle);

				SetNumValue(numTC1gMaxNodeDist, interfaceigr.HWSettingsPCIe.MaxNodeDist / 10M);
				SetNumValue(numTC1gLoopTotalExt, interfaceigr.HWSettingsPCIe.LoopTotalExt / 10M);
				SetNumValue(numTC1gMaxUtghJtgiDist, interfaceigr.HWSettingsPCIe.MaxUtghJtgiDist / 10M);
				SetNumValue(numTC1gNumTg, interfaceigr.HWSettingsPCIe.NumTg);
				SetNumValue(numTC1gNumUtgh, interfaceigr.HWSettingsPCIe.NumUtgh);
				SetNumValue(numTC1gNumJtgi, interfaceigr.HWSettingsPCIe.NumJtgi);

				//Diagnose Blocklist
				InitBlockView(4096);
			}

			tbSymbolFile.Text = interfaceigr.AddrBookFile;
			tbStructFolder.Text = interfaceigr.StructFilesFolder;
			tbUserName.Text = interfaceigr.Username;
			tbPassword.Password = interfaceigr.Password;
			ckUseAdbComments.Checked = interfaceigr.UseAddrBookComments;
			// Whether the open symbol editor is closed is left to the shared IOManagerState, which
			// is told whether the configuration changed since the last load.
			if (IOManagerState.Current.NeedsEditorReset(settings_changed))
				CloseSymbolEditor();
			settings_changed = false;
			// Recomputed on every load so that the Blocks tab marks the modules of the current
			// configuration.
			UpdateActiveBlocks();
		}

		/// <summary>
		/// Raised through ViewParent.ConfigurationChanged; it only records that a change happened.
		/// </summary>
		private void ControlsChanged(object sender, EventArgs e)
		{
			settings_changed = true;
		}

		/// <summary>
		/// NumericUpDown throws when Value is set outside Minimum..Maximum, so the value is clamped
		/// first. For example, 200 with a maximum of 160 becomes 160.
		/// </summary>
		private static void SetNumValue(NumericUpDown num, int value)
		{
			num.Value = Math.Max(Math.Min(num.Maximum, value), num.Minimum);
		}

		/// <summary>
		/// Same clamp for the tenths values that were divided by 10M.
		/// </summary>
		private static void SetNumValue(NumericUpDown num, decimal value)
		{
			num.Value = Math.Max(Math.Min(num.Maximum, value), num.Minimum);
		}
		#endregion
		#region " functions to synch TCNet with Client diag interface "
		/// <summary>
		/// This function can be used to set the Diagnose Requests
		/// The requests will get picked up by DiagnosePeek and sent to the IOMan
		/// </summary>
		/// <param name="provider">This will most likely be the Client</param>
		public void SetDiagProvider(IDiagnoseProvider provider)
		{
			DiagProviderSet(provider);
		}
		/// <summary>
		/// Re-registers requests for the current tab with the provider returned by
		/// GetDiagnoseProvider(false); nothing happens when none is returned.
		/// </summary>
		private void DiagUpdate()
		{
			IDiagnoseProvider provider = ClientApp.ViewParent.GetDiagnoseProvider(false);
			if (provider != null)
				DiagProviderSet(provider);
		}
		/// <summary>
		/// The configuration tab queries the board information at once through DoCommandEx and
		/// fills the text boxes directly, so it registers an empty request set. Every other tab
		/// registers a single request for its board. Any exception, including a failed cast of the
		/// provider, is only logged.
		/// </summary>
		private void DiagProviderSet(IDiagnoseProvider provider)
		{
			if (interfaceigr == null) return;
			try
			{
				int tcnetid = (int)interfaceigr.BoardNr;
				if (tabConfig.Selected == true)
				{
					requests = new DiagnoseRequest[0];
					//DynCast to access to the DoCommandEx function
					IDiagnoseProvider3 provider3 = (IDiagnoseProvider3)provider;
					DiagnoseRequest req = new DiagnoseRequest();
					req.RequestType = DiagnoseRequestType.TCNetGetInfo;
					req.Id = tcnetid;
					CTCNetBoardDiag data = provider3.DoCommandEx(DiagCommandType.TCNetRoControl, req) as CTCNetBoardDiag;
					DiagnoseUpdateHandler(data);
				}
				else if (tabStation.Selected == true)
				{
					requests = new DiagnoseRequest[1];
					DiagnoseRequest req = new DiagnoseRequest();
					req.RequestType = DiagnoseRequestType.TCNetGetStations;
					req.Id = tcnetid;
					requests[0] = req;
				}
				else if (tabBlocks.Selected == true)
				{
					requests = new DiagnoseRequest[1];
					DiagnoseRequest req = new DiagnoseRequest();
					req.RequestType = DiagnoseRequestType.TCNetGetReadBlocks;
					req.Id = tcnetid;
					requests[0] = req;
				}
				else if (tabDiagnose.Selected == true)
				{
					requests = new DiagnoseRequest[1];
					DiagnoseRequest req = new DiagnoseRequest();
					req.RequestType = DiagnoseRequestType.TCNetGetReadBlockDiags;
					req.Id = tcnetid;
					requests[0] = req;
				}
				else
					requests = new DiagnoseRequest[0];
				// Overwrites requestId, so late replies to the previous tab's request are dropped
				// in SetDiagnoseData.
				requestId = provider.SetRequests(requests, 250);
			}
			catch (Exception ex)
			{
				qualeliaLogger.DebugFormat("Error setting diagnose requests: {0}", ex.ToString());
			}
		}

		/// <summary>
		/// The reply is routed by the tab that is selected now. The 'as' casts turn a reply of the
		/// wrong type into null, and the handlers then draw their zero fallback.
		/// </summary>
		public void SetDiagnoseData(string reqId, int actReqID, object[] ret)
		{
			if (actReqID != requestId) return;
			if (tabStation.Selected == true)
			{
				uint[] blocks = null;
				if (ret != null && ret.Length > 0)
					blocks = ret[0] as uint[];
				DiagnoseBlockUpdateHandler(blocks);
			}
			else if (tabBlocks.Selected == true)
			{
				byte[] blocks = null;
				if (ret != null && ret.Length > 0)
					blocks = ret[0] as byte[];
				DiagnoseDTBlockUpdateHandler(blocks);
			}
			else if (tabDiagnose.Selected == true)
			{
				CTCNetReadDiag diag = null;
				if (ret != null && ret.Length > 0)
					diag = ret[0] as CTCNetReadDiag;
				// A missing read diagnose reply leaves the grid showing its last data.
				if (diag == null)
					return;
				// The frequency is updated before the new rows are bound, so their millisecond
				// columns are computed with it.
				_tickFrequency = diag.TickFrequency;
				gridCtrlDiag.DataSource = diag.ReadBlocks;
			}
		}
		#endregion
		#region " diagnose related functions "
		/// <summary>
		/// A null reply shows "??" in all eight fields. Otherwise the rotary switch is also kept
		/// for marking in the station view.
		/// </summary>
		private void DiagnoseUpdateHandler(CTCNetBoardDiag diag)
		{
			if (diag == null)
			{
				TBHelper.Update(tbDriverVer, "??");
				TBHelper.Update(tbDipSwitch, "??");
				TBHelper.Update(tbRotSwitch, "??");
				TBHelper.Update(tbApiVer, "??");
				TBHelper.Update(tbCardType, "??");
				TBHelper.Update(tbHwVer, "??");
				TBHelper.Update(tbLogicalId, "??");
				TBHelper.Update(tbFpgaVer, "??");
			}
			else
			{
				m_rotSwitch = diag.RotarySwitch;
				TBHelper.Update(tbCardType, diag.CardType);
				TBHelper.Update(tbLogicalId, diag.LogicalID);
				// Printed as two hex digits. For example, 10 appears as "0A".
				TBHelper.Update(tbRotSwitch, diag.RotarySwitch.ToString("X2"));
				TBHelper.Update(tbDipSwitch, CTCNetBoardDiag.DIPToString(diag.DipSwitch));
				TBHelper.Update(tbDriverVer, CTCNetBoardDiag.DriverVersionToString(diag.DriverVersion));
				TBHelper.Update(tbApiVer, CTCNetBoardDiag.DriverVersionToString(diag.APIVersion));
				TBHelper.Update(tbHwVer, CTCNetBoardDiag.HWVersionToString(diag.HWVersion));
				TBHelper.Update(tbFpgaVer, CTCNetBoardDiag.FPGAVersionToString(diag.FPGAVersion));
			}
		}

		/// <summary>
		/// Any tab change switches the diagnose requests over to the new tab.
		/// </summary>
		private void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
		{
			DiagUpdate();
		}

		/// <summary>
		/// Does nothing for 0 or for an unchanged count. The 24x24 cell is scaled by the ratio of
		/// AutoScaleDimensions to the 6x13 base. For example, 7x15 gives ceil(24*7/6) = 28 by
		/// ceil(24*15/13) = 28.
		/// </summary>
		private void InitStationView(int count)
		{
			if (count == 0 || m_physBlockCount == count)
				return;
			m_physBlockCount = count;
			m_physBlocks = new uint[count / 32];
			m_rotSwitch = -1;
			int width = 24;
			int height = 24;
			SizeF baseDimensions = new SizeF(6f, 13f);
			if (AutoScaleDimensions != baseDimensions)
			{
				width = (int)Math.Ceiling(width * (AutoScaleDimensions.Width / baseDimensions.Width));
				height = (int)Math.Ceiling(height * (AutoScaleDimensions.Height / baseDimensions.Height));
			}
			brickView = new BrickView(width, height, count);
			brickView.Dock = DockStyle.Fill;
			brickView.Margin = new Padding(0);
			tabStation.Controls.Add(brickView);
		}

		/// <summary>
		/// Node i reads word physBlockCount - 1 - i / 32, bit i % 32. With 8 words, node 0 is word
		/// 7 bit 0 and node 40 is word 6 bit 8.
		/// </summary>
		private void DiagnoseBlockUpdateHandler(uint[] values)
		{
			int physBlockCount = m_physBlockCount / 32;
			if (values == null || values.Length < physBlockCount)
			{
				values = m_physBlocks;
			}
			for (int i = 0; i < m_physBlockCount; i++)
			{
				BrickView.Node node = brickView.Nodes[i];
				node.Text = i.ToString();
				node.IsMarked = i == m_rotSwitch;
				node.IsSelected = false;
				bool isSet = (values[physBlockCount - 1 - i / 32] & (1u << i % 32)) != 0;
				node.SetState(isSet ? BrickState.Ok : BrickState.Off);
				node.Invalidate = true;
			}
		
		}

		/// <summary>
		/// Rebuilds the Blocks tab only when the count changes, either 2048 or 4096. The old view
		/// is removed and disposed first, and the cell size is scaled like the station view from a
		/// 30x24 base.
		/// </summary>
		private void InitBlockView(int count)
		{
			if (count == 0 || m_DTBlockCount == count)
				return;
			m_DTBlockCount = count;
			m_DTBlocks = new byte[count / 8];
			int width = 30;
			int height = 24;
			SizeF baseDimensions = new SizeF(6f, 13f);
			if (AutoScaleDimensions != baseDimensions)
			{
				width = (int)Math.Ceiling(width * (AutoScaleDimensions.Width / baseDimensions.Width));
				height = (int)Math.Ceiling(height * (AutoScaleDimensions.Height / baseDimensions.Height));
			}
			tabBlocks.Controls.Clear();
			if (brickTBView != null)
				brickTBView.Dispose();
			brickTBView = new BrickView(width, height, count);
			brickTBView.Dock = DockStyle.Fill;
			brickTBView.Margin = new Padding(0);
			tabBlocks.Controls.Add(brickTBView);
		}

		/// <summary>
		/// Reads connection 0 of interfaceigr and collects the ScanBlock of each CTCNetModule that
		/// has at least one used signal.
		/// </summary>
		private void UpdateActiveBlocks()
		{
			m_activeTBs.Clear();
			foreach (CSignalOffsetList link in interfaceigr.GetConnection(0).Connections)
			{
				CTCNetModule module = link.Module as CTCNetModule;
				if (module != null && module.UsedSignalCount() > 0)
					m_activeTBs.Add(module.ScanBlock);
			}
			// Sorting is required by the single forward cursor in DiagnoseDTBlockUpdateHandler.
			m_activeTBs.Sort();
		}

		/// <summary>
		/// Bits are read least significant first: node i is byte i / 8, bit i % 8, so node 10 is
		/// byte 1 bit 2. A node whose block is in use but has no bit set shows Error; a node not in
		/// use shows Off.
		/// </summary>
		private void DiagnoseDTBlockUpdateHandler(byte[] values)
		{
			if (values == null || values.Length < m_DTBlockCount / 8)
			{
				values = m_DTBlocks;
			}
			int activePos = 0;
			for (int i = 0; i < m_DTBlockCount; i++)
			{
				BrickView.Node node = brickTBView.Nodes[i];
				node.Text = i.ToString();
				// Because both i and the list ascend, one comparison per node is enough to find
				// the matching entries.
				if (activePos < m_activeTBs.Count && m_activeTBs[activePos] == i)
				{
					node.IsMarked = true;
					activePos++;
				}
				else
				{
					node.IsMarked = false;
				}
				node.IsSelected = false;
				bool isSet = (values[i / 8] & (1 << i % 8)) != 0;
				if (node.IsMarked)
				{
					node.SetState(isSet ? BrickState.Ok : BrickState.Error);
				}
				else
				{
					node.SetState(isSet ? BrickState.Ok : BrickState.Off);
				}
				node.Invalidate = true;
			}

		}

		/// <summary>
		/// Read times arrive in ticks and are converted to milliseconds through _tickFrequency. For
		/// example, 25000 ticks at 10,000,000 ticks per second show as 2.5 ms. UpdateTime is
		/// printed as it is.
		/// </summary>
		private void gridViewDiag_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			CTCNetReadBlockDiag block = gridViewDiag.GetRow(e.RowHandle) as CTCNetReadBlockDiag;
			if (block == null)
			{
				e.DisplayText = "??";
				return;
			}
			// Every column gets its Tag in the constructor; the default case only catches a Col
			// value that has no case.
			switch ((Col)e.Column.Tag)
			{
				case Col.Update:
					e.DisplayText = String.Format("{0:f1} ms", block.UpdateTime);
					break;
				case Col.Avg:
					e.DisplayText = String.Format("{0:f1} ms", block.ActReadTime / (double)_tickFrequency * 1000);
					break;
				case Col.Min:
					e.DisplayText = String.Format("{0:f1} ms", block.MinReadTime / (double)_tickFrequency * 1000);
					break;
				case Col.Max:
					e.DisplayText = String.Format("{0:f1} ms", block.MaxReadTime / (double)_tickFrequency * 1000);
					break;
				case Col.TotalSize:
					e.DisplayText = String.Format("{0} bytes", block.RequestSize);
					break;
				case Col.Blocks:
					// Sorts the row's list in place on each draw so the numbers appear in
					// ascending order.
					block.ScanBlocks.Sort();
					e.DisplayText = String.Join(", ", block.ScanBlocks);
					break;
				default:
					e.DisplayText = "??";
					break;
			}
		}

		/// <summary>
		/// Sends the timing reset for this board's interface number. Every failure is ignored, and
		/// so is a provider without IDiagnoseProvider3.
		/// </summary>
		private void tbResetTiming_Click(object sender, EventArgs e)
		{
			IDiagnoseProvider3 provider = ClientApp.ViewParent.GetDiagnoseProvider(false) as IDiagnoseProvider3;
			if (provider == null) return;
			try
			{
				provider.DoCommand(DiagCommandType.TCNetResetTiming, interfaceigr.BoardNr.InterfaceNr);
			}
			catch (Exception) { ; }  // eat all exceptions
		}


		#endregion

		#region " addressbook / struct read related functions "

		/// <summary>
		/// The chosen path is converted to UNC form when IsOnThisComputer() returns false. An empty
		/// struct folder then defaults to the directory of the symbol file, and any error from
		/// GetDirectoryName leaves it empty.
		/// </summary>
		void btBrowseFile_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.CheckFileExists = true;
				if (!String.IsNullOrEmpty(tbSymbolFile.Text))
					dlg.FileName = tbSymbolFile.Text;
				if (dlg.ShowDialog(ClientApp.ViewParent) == DialogResult.OK)
					tbSymbolFile.Text = Shares.PathToUnc(dlg.FileName, !ClientApp.ViewParent.IsOnThisComputer());
			}
			if (String.IsNullOrEmpty(tbStructFolder.Text) && !String.IsNullOrEmpty(tbSymbolFile.Text))
			{
				try
				{
					tbStructFolder.Text = Path.GetDirectoryName(tbSymbolFile.Text);
				}
				catch (Exception) { ;}
			}
		}

		private void btOpenAddressbookEditor_Click(object sender, EventArgs e)
		{
			// Pushes the current fields first, because the editor is configured from interfaceigr.
			UpdateCIOMan();

			TCNetSymbolEditor editor = GetTCNetSymbolEditor();
			editor.LaunchMode = XPACTEditorLaunchMode.Addressbook;
			editor.DataTypeMode = DataTypeMode.Auto;
			editor.InitialSymbol = "";
			editor.ShowDialog();

		}

		/// <summary>
		/// Creates the editor once, places it 10 pixels right of and below the parent form, and
		/// registers it as owned by the main form. ConfigureUseCase runs on every call, so a reused
		/// editor picks up the current configuration.
		/// </summary>
		public virtual TCNetSymbolEditor GetTCNetSymbolEditor()
		{
			if (m_ControlForm == null)
			{
				m_ControlForm = new TCNetSymbolEditor(this);
				// give it a somehow smart position
				Point pos = ParentForm.Location;
				pos.Offset(10, 10);
				m_ControlForm.Location = pos;
				m_ControlForm.Disposed += new EventHandler(m_ControlForm_Closed);
				ClientApp.ViewParent.AddOwnedForm(m_ControlForm);
			}
			m_ControlForm.ConfigureUseCase(interfaceigr);
			return m_ControlForm;
		}

		/// <summary>
		/// Runs when the editor is disposed. It unregisters the editor, clears the field so that
		/// the next request creates a new one, and activates the main form again.
		/// </summary>
		private void m_ControlForm_Closed(object sender, EventArgs e)
		{
			if (m_ControlForm != null)
			{
				ClientApp clientapp = ClientApp.ViewParent;
				if (clientapp != null)
					clientapp.RemoveOwnedForm(m_ControlForm);
				m_ControlForm.Disposed -= new EventHandler(m_ControlForm_Closed);
				m_ControlForm = null;
				if (clientapp != null)
					clientapp.Activate();
			}
		}


		/// <summary>
		/// Dispose also fires m_ControlForm_Closed, which clears the field as well.
		/// </summary>
		public void CloseSymbolEditor()
		{
			if (m_ControlForm != null)
			{
				m_ControlForm.Dispose();
				m_ControlForm = null;
			}
		}
		#endregion

		#region " other functions "

		public void WriteAndDownload(List<CSignalData> signals, UnitScanBlockDlg desc)
		{
		}

		/// <summary>
		/// Returns false when scanBlockTimeInfo is not an IBlock name, when connection 0 is
		/// missing, or when a new station module cannot be created or linked. Each group with
		/// signals is merged into the station module with the same ScanBlock, and that module is
		/// created when there is none.
		/// </summary>
		public bool ReadAndTransform(List<CModuleConfig> confs, UnitScanBlockDlg desc, string scanBlockTimeInfo)
		{
			if (!CTCNetModule.IsIBlockName(scanBlockTimeInfo))
				return false;

			CIOManConnection tcnet = interfaceigr.GetConnection(0);
			if (tcnet == null) return false;

			CConfiguration config = ClientApp.ViewParent.Configuration;
			bool bAddressBookUpdated = false;
			
			foreach (CModuleConfig conf in confs)
			{
				if (conf.Signals.Items.Count == 0)
					continue;

				CTCNetStationRoModule bb = null;
				foreach (CSignalOffsetList link in tcnet.Connections)
				{
					CTCNetStationRoModule b = link.Module as CTCNetStationRoModule;
					if (b != null && b.ScanBlock == conf.ScanBlock)
					{
						bb = b;
						break;
					}
				}

				// does not yet exist, create
				if (bb == null)
				{
					bb = config.CreateDevice(ModuleType.TCNetStationRo) as CTCNetStationRoModule;
					if (bb == null)
						return false;
					// For example, parent "P" with group "7" gives "P - TB 7"; without a parent
					// name the result is "TB 7".
					bb.Name = String.IsNullOrEmpty(conf.Parent.Name) ? "TB " + conf.Name : String.Format("{0} - TB {1}", conf.Parent.Name, conf.Name);
					bb.ScanBlock = conf.ScanBlock;
					bool dataInConnections = false;
					// Tries the module's links in order and stops at the first one the connection
					// accepts.
					for (int i = 0; i < bb.Links.Length && !dataInConnections; i++)
						dataInConnections = tcnet.AddConnection(bb.Links[i]);
					if (!dataInConnections)
					{
						return false;
					}
					// Only newly created modules cause the save and notify at the end.
					bAddressBookUpdated = true;
					config.AttachNewSignalData(bb);
				}

				bb.UpdateTimeStr = scanBlockTimeInfo;

				CSignalOffsetList iomap = bb.Links[0];
				// Working copies of the symbol tables. CopyTypes fills or appends to them, and
				// they are written back below.
				List<CTCNetInS_Symbol> bbIns = new List<CTCNetInS_Symbol>(iomap.InSignals as CTCNetInS_Symbol[]);
				List<CTCNetOutS_Symbol> bbOuts = new List<CTCNetOutS_Symbol>(iomap.OutSignals as CTCNetOutS_Symbol[]);

				CopyTypes(conf.Signals, desc, iomap, bbIns, bbOuts);

				// remove empty entries in the in/out signal tables
				for (int i = bbIns.Count - 1; i >= 0; i--)
				{
					if (String.IsNullOrEmpty(bbIns[i].Symbol))
						bbIns.RemoveAt(i);
				}
				for (int i = bbOuts.Count - 1; i >= 0; i--)
				{
					if (String.IsNullOrEmpty(bbOuts[i].Symbol))
						bbOuts.RemoveAt(i);
				}

				iomap.InSignals = bbIns.ToArray();
				iomap.OutSignals = bbOuts.ToArray();
			}
			
			// The remote symbol control's address book is cleared on every successful pass, even
			// when no module was created.
			TCNetSymModuleControl tcModCtrl = ClientApp.ViewParent.RemoteObjects["TCNetSymModuleControl"] as TCNetSymModuleControl;
			if (tcModCtrl != null)
				tcModCtrl.ClearAddressbook();

			if (bAddressBookUpdated)
			{
				// the addressbook has changed, save it and tell it to the caller
				config.SaveConfiguration(false);
				ClientApp.ViewParent.NotifyConfiguration();
			}

			return true;
		}

		/// <summary>
		/// Each used signal goes to the output or input list. A bit signal becomes one symbol per
		/// bit from start_bit to stop_bit inclusive, so bits 3 to 5 give three symbols.
		/// </summary>
		private void CopyTypes(CSignalGroup group, UnitScanBlockDlg desc, CSignalOffsetList iomap, List<CTCNetInS_Symbol> bbIns, List<CTCNetOutS_Symbol> bbOuts)
		{
			// Lengths and cursors are local to each group: a subgroup starts again at slot 0 of the
			// same lists, and the parent takes the lengths back from the lists after it.
			int BBInLen = bbIns.Count;
			int BBOutLen = bbOuts.Count;

			int iBBInIdx = 0;
			int iBBOutIdx = 0;

			foreach (CSignalItem item in group.Items)
			{
				// Is it a signal or a group ?
				if (item.IsSignal)
				{
					CSignalData data = item as CSignalData;

					if (data.IsUsed)
					{
						if (data.IsOutput)
						{
							CSignalBitData bitData = data as CSignalBitData;
							if (bitData != null)
							{
								string symbolName = bitData.GetSymbolName();
								for (int i = bitData.start_bit; i <= bitData.stop_bit; i++)
									AddOutSymbol(new CSignalBitData(bitData, symbolName, i), desc, iomap, bbOuts, ref iBBOutIdx, ref BBOutLen);
							}
							else
							{
								AddOutSymbol(data, desc, iomap, bbOuts, ref iBBOutIdx, ref BBOutLen);
							}
						}
						else
						{
							CSignalBitData bitData = data as CSignalBitData;
							if (bitData != null)
							{
								string symbolName = bitData.GetSymbolName();
								for (int i = bitData.start_bit; i <= bitData.stop_bit; i++)
									AddInSymbol(new CSignalBitData(bitData, symbolName, i), desc, iomap, bbIns, ref iBBInIdx, ref BBInLen);
							}
							else
							{
								AddInSymbol(data, desc, iomap, bbIns, ref iBBInIdx, ref BBInLen);
							}
						}
					}

				}
				// Process group
				else
				{
					CSignalGroup subGroup = item as CSignalGroup;

					CopyTypes(subGroup, desc, iomap, bbIns, bbOuts);
					// The subgroup may have appended entries, so the lengths are read again from
					// the lists.
					BBInLen = bbIns.Count;
					BBOutLen = bbOuts.Count;
				}
			}
		}

		/// <summary>
		/// Skips a signal whose full symbol name is already in the list. Otherwise it fills the
		/// first empty slot from the cursor up to BBInLen, or appends one new symbol. For example,
		/// with 4 slots and slot 2 empty, a cursor at 0 fills slot 2 and moves to 3. On the next
		/// call slot 3 is taken, so entry 4 is appended and both the length and the cursor become
		/// 5.
		/// </summary>
		private void AddInSymbol(CSignalData data, UnitScanBlockDlg desc, CSignalOffsetList iomap, List<CTCNetInS_Symbol> bbIns, ref int iBBInIdx, ref int BBInLen)
		{
			// Does the Symbol already exsist ?
			if (bbIns.Find(delegate (CTCNetInS_Symbol ccax) { return ccax.Symbol == data.GetFullSymbolName(); }) != null)
				return;

			// is an entry free in the Address Book ?
			while (iBBInIdx < BBInLen)
			{
				if (String.IsNullOrEmpty(bbIns[iBBInIdx].Symbol))
				{
					bbIns[iBBInIdx].SetSymbol(data, desc);
					iBBInIdx++;
					return;
				}
				iBBInIdx++;
			}

			// if full, extend it by one entry
			CTCNetInS_Symbol inS_Symbol = new CTCNetInS_Symbol(iomap, BBInLen++);
			bbIns.Add(inS_Symbol);
			inS_Symbol.SetSymbol(data, desc);
			iBBInIdx++;
		}

		/// <summary>
		/// The output list is handled the same way as AddInSymbol handles the input list.
		/// </summary>
		private void AddOutSymbol(CSignalData data, UnitScanBlockDlg desc, CSignalOffsetList iomap, List<CTCNetOutS_Symbol> bbOuts, ref int iBBOutIdx, ref int BBOutLen)
		{
			// Does the Symbol already exsist ?
			if (bbOuts.Find(delegate (CTCNetOutS_Symbol ccax) { return ccax.Symbol == data.GetFullSymbolName(); }) != null)
				return;

			// is an entry free in the Address Book ?
			while (iBBOutIdx < BBOutLen)
			{
				if (String.IsNullOrEmpty(bbOuts[iBBOutIdx].Symbol))
				{
					bbOuts[iBBOutIdx].SetSymbol(data, desc);
					iBBOutIdx++;
					return;
				}
				iBBOutIdx++;
			}

			// if full, extend it by one entry
			CTCNetOutS_Symbol outS_Symbol = new CTCNetOutS_Symbol(iomap, BBOutLen++);
			bbOuts.Add(outS_Symbol);
			outS_Symbol.SetSymbol(data, desc);
			iBBOutIdx++;
		}

		/// <summary>
		/// Forwards only when the symbol editor is open.
		/// </summary>
		public void WriteToPeer()
		{
			if (m_ControlForm != null)
				m_ControlForm.WriteDataRtd();
		}

		#endregion

		#region " InterfaceControl implementation "

		/// <summary>
		/// A null callback does nothing. Every other path ends in cb.Finished(), except a
		/// successful TCNetInitialise, which leaves the finishing to that command. The fields are
		/// pushed into interfaceigr first, so the download uses the values on screen.
		/// </summary>
		public void DownloadToInterface(IQualeliaCallback cb)
		{
			if (cb == null) { return; }

			IDiagnoseProvider2 provider = ClientApp.ViewParent.GetDiagnoseProvider(true) as IDiagnoseProvider2;
			if (provider == null)
			{
				cb.Finished();
				return;
			}
			UpdateCIOMan();
			try
			{
				if (interfaceigr == null)
				{
					cb.Report(qualeliaMessageType.Error, Localizer.GetString("TCNetItfSettingsNull"), false);
					cb.Finished();
					return;
				}
				// When DoCommand returns true, this method does not call Finished.
				if (!provider.DoCommand(DiagCommandType.TCNetInitialise, new object[] { cb, interfaceigr.AddrBookFile, interfaceigr.StructFilesFolder, interfaceigr.Username, interfaceigr.Password }))
				{
					cb.Finished();
				}
			}
			catch (Exception ex)
			{
				cb.Report(qualeliaMessageType.Error, ex.Message, false);
				cb.Finished();
			}
		}



		/// <summary>
		/// Event handler for the folder browse button. Will open one folder browse dlg, and set the directory.
		/// </summary>
		private void OpenStructFilesFolder(object sender, EventArgs e)
		{
			// As with the file browser, the chosen folder is turned into UNC form when the client
			// does not run on this computer.
			using (FolderBrowserDialogEx dlg = new FolderBrowserDialogEx())
			{
				if (!String.IsNullOrEmpty(tbStructFolder.Text))
					dlg.SelectedPath = tbStructFolder.Text; // first try the set structfiles folder
				dlg.Description = Localizer.GetString("TCNetStructsFolderDescription");
				if (dlg.ShowDialog(ClientApp.ViewParent) == DialogResult.OK)
					tbStructFolder.Text = Shares.PathToUnc(dlg.SelectedPath, !ClientApp.ViewParent.IsOnThisComputer());
			}
		}

		#endregion
	}
}
