/*
 * Shows live diagnostic data for a JAMI device on three tabs: a station grid, a scan block grid
 * and a hex memory view. Only the selected tab's data is fetched. InitMessages builds a
 * DiagnoseRequest array for that tab, registers it with the diagnose provider and keeps the
 * returned request number in _reqNum. OnDiagnoseResponse drops any response with a different
 * number, then decodes the bytes for whichever tab is selected. A tab change re-runs InitMessages,
 * and the hex view's UpdateControlSettings event re-registers its single request for the view's
 * current window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using qualelia.Utility;
using qualelia.Logging;

using cytaRioInterface;
using cytaRioGui.Views;

using Crownwood.DotNetMagic.Controls;

using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Devices.JAMI.Gui
{
	public partial class JamiInterfaceControl : UserControl, IDevSettingsPageUI, IDiagnoseMessageProvider
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public JamiInterfaceControl()
		{
			// This call is required by the Windows.Containers Designer.
			InitializeComponent();

			cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);

			tabControl1.SelectedTab = tabStation;

			tabControl1.ImageList = IoConfiguration.SignalTreeImageList.List;
			tabStation.ImageIndex = 13;
			tabBlocks.ImageIndex = 13;
			tabHex.ImageIndex = 56;
		}

		/// <summary>
		/// Before the control is shown to the user for the first time, some things
		/// need to be done, like setting the fonts of all child controls and initializing the grids.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Creates the grids and the hex view that OnDiagnoseResponse and the update methods
			// index into, so responses must not be processed before this has run.
			InitStationList();
			InitBlockList();
			InitHexEdit();
		}

		public void CheckVisible()
		{ }
  
		/// <summary>
		/// A device that is not a JamiDeviceTag leaves _device null, and InitMessages then builds
		/// no requests.
		/// </summary>
		public void InitUI(object device, object driverOptions)
		{
			//we will need the device's device tag.
			_device = device as JamiDeviceTag;

			//fill the list of used scan blocks
			FillSRList();
		}

		/// <summary>
		/// Lets the host pass the provider in, while the parameterless InitMessages fetches the
		/// provider itself.
		/// </summary>
		public void OnInitMessages(IDiagnoseProvider diagProv)
		{
			InitMessages(diagProv);
		}

		//set the initial diagnose block requests.
		//the corresponding responses contain all the data we need to show.
		private void InitMessages()
		{
			// With no provider available nothing is registered and _reqNum keeps its previous
			// value.
			IDiagnoseProvider diagProv = PdaServerLib.PdaServerAccessor.DiagnoseProvider(false);
			if (diagProv != null)
				InitMessages(diagProv);
		}

		private void InitMessages(IDiagnoseProvider diagProv)
		{
			try
			{
				if (_device == null)
					return;
				int id = (int)_device.DbNodeID;

				// Each call replaces the whole request set, so switching tabs stops the previous
				// tab's requests.
				if (tabStation.Selected)
				{
					_reqArray = new DiagnoseRequest[2];
					DiagnoseRequest req = new DiagnoseRequest();
					req.RequestType = DiagnoseRequestType.Memory;
					req.Id = id;
					// The two reads feed OnDiagnoseResponse: bytes 7 to 9 of this 12-byte block
					// give the ring indicators, and the next 64-byte block gives two bits per
					// station for the 256 stations.
					req.Offset = 131072 + 68; //Background_CrStateRingStatus Byte 0 - 11;
					req.Size = 12;
					_reqArray[0] = req;

					req = new DiagnoseRequest();
					req.RequestType = DiagnoseRequestType.Memory;
					req.Id = id;
					req.Offset = 131072 + 224; //Background_CrLedDisplaysDriveOutput Byte 0 - 63;
					req.Size = 64;
					_reqArray[1] = req;
				}
				else if (tabBlocks.Selected)
				{
					//modbus enable bits for 1024 scan blocks
					_reqArray = new DiagnoseRequest[1];
					DiagnoseRequest req = new DiagnoseRequest();
					req.RequestType = DiagnoseRequestType.Memory;
					req.Id = id;
					// 128 bytes hold 1024 bits, one bit per scan block, which matches BlockCount.
					req.Offset = 131072 + 96; //Background_CrMaxScanBlocks Bit 0 - 1023;
					req.Size = 128;
					_reqArray[0] = req;
				}
				else if (tabHex.Selected)
				{
					// The current window is read at once so the view is filled immediately, and
					// the same window is then registered below for repeated updates.
					_bMem = diagProv.ReadMemory(id, _hexEdit.DisplayStartAddress, _hexEdit.DisplaySize);
					if (_bMem != null)
						_hexEdit.SetData(_bMem, _hexEdit.DisplayStartAddress, 65536);
					else
						_hexEdit.SetEmptyData(_bMem);
					_reqArray = new DiagnoseRequest[1];
					_reqArray[0] = new DiagnoseRequest();
					_reqArray[0].RequestType = DiagnoseRequestType.Memory;
					_reqArray[0].Id = id;
					_reqArray[0].Offset = _hexEdit.DisplayStartAddress;
					_reqArray[0].Size = _hexEdit.DisplaySize;
				}
				else
					_reqArray = new DiagnoseRequest[0];

				// The returned number is the one OnDiagnoseResponse matches against. An empty
				// array is still registered when no known tab is selected.
				_reqNum = diagProv.SetRequests(_reqArray, 250);
			}
			catch (Exception ex)
			{
				// On failure only a debug log is written, and _reqNum is not updated.
				qualeliaLogger.DebugFormat("Error setting diagnose requests: {0}", ex.ToString());
			}
		}

		//get the diagnose responses by response number.
		public void OnDiagnoseResponse(string pdaId, int response, object[] diagData)
		{
            // Responses to earlier request sets, such as another tab or an older hex window, carry
            // other numbers and are ignored here.
            if (response != _reqNum)
				return;

		    if (tabStation.Selected)
			{
				bool inRing = false;
				bool online = false;
				// -1 matches no station index, so no station is drawn Selected unless a valid
				// block arrives.
				_revRingFlag = -1;


				byte[] bMem0 = null;
				if (diagData != null && diagData.Length > 0)
					bMem0 = diagData[0] as byte[];

				// Only a 12-byte block is decoded. Otherwise both indicators show red with their
				// not-in-ring and standby texts.
				if (bMem0 != null && bMem0.Length == 12)
				{
					_revRingFlag = bMem0[7];

					// Tests bit 5 of byte 8 and bit 3 of byte 9; for example, byte 8 = 0x20 gives
					// inRing true.
					inRing = (bMem0[8] & (1 << 5)) != 0;
					online = (bMem0[9] & (1 << 3)) != 0;
				}

				// Optical Ring check
				TBHelper.Update(_tbInRing, JamiGuiStrings.GetString(inRing ? "InRing" : "NotInRing"));
				TBHelper.UpdateBackColor(_tbInRing, inRing ? Color.Lime : Color.Red);

				// Master State: Online/Standby
				TBHelper.Update(_tbOnline, online ? "Online" : "Standby");
				TBHelper.UpdateBackColor(_tbOnline, online ? Color.Lime : Color.Red);

				byte[] bMem1 = null;
				if (diagData != null && diagData.Length > 1)
					bMem1 = diagData[1] as byte[];
				// UpdateStationStatus substitutes zeros for a missing or short second block.
				UpdateStationStatus(bMem1);
			}
			else if (tabBlocks.Selected)
			{
				byte[] bMem = null;
				if (diagData != null && diagData.Length > 0)
					bMem = diagData[0] as byte[];

				UpdateBlockList(bMem);
			}
			else if (tabHex.Selected)
			{
				byte[] bMem = null;
				if (diagData != null && diagData.Length > 0)
					bMem = diagData[0] as byte[];
				// A missing response leaves the hex view as it was.
				if (bMem != null)
					_hexEdit.UpdateBlock(bMem, 0, bMem.Length, 0);
			}
		}

		//called when user changes tab sheet.
		private void tabControl1_SelectionChanged(TabControl tc, TabPage oldTabPage, TabPage newTabPage)
		{
			// Re-registers requests so that the new tab starts receiving its own data.
			InitMessages();
		}

		#region stationlist

		/// <summary>
		/// Initializes station list
		/// </summary>
		private void InitStationList()
		{
			_revRingFlag = -1;
			_stationBytes = new byte[64];

			int width = 24;		// width 1 station control
			int height = 24;	// height 1 station control

			//if the auto scale dimensions is different, scale the width and height to match the dimensions.
			SizeF defaultautoScaleDimensions = new SizeF(6f, 13f);
			// Scales cell size by the font ratio; for example, dimensions (7, 13) give width
			// ceil(24 * 7 / 6) = 28 and height ceil(24 * 13 / 13) = 24.
			if (this.AutoScaleDimensions != defaultautoScaleDimensions)
			{
				width = (int)Math.Ceiling(width * (AutoScaleDimensions.Width / defaultautoScaleDimensions.Width));
				height = (int)Math.Ceiling(height * (AutoScaleDimensions.Height / defaultautoScaleDimensions.Height));
			}

            _stationControl = new StationControl(width, height, StationCount);
			_stationControl.Dock = DockStyle.Fill;
			_stationControl.Margin = new Padding(0);
			_pnlStationList.Controls.Add(_stationControl);
		}

		private void UpdateStationStatus(byte[] bMem)
		{
			// The all-zero fallback makes every station show SingleStationWithCross.
			if (bMem == null || bMem.Length < 64)
				bMem = _stationBytes;

			for (int i = 0; i < StationCount; i++)
			{
				StationControl.Item q = _stationControl.Items[i];
				q.Text = i.ToString();

                q.Selected = (i == _revRingFlag);
				q.Enabled = false;

                // Bit i gives bus redundancy and bit i + 256 gives hardware redundancy; for
                // example, station 10 reads byte 1 bit 2 and byte 33 bit 2.
                bool busRedundancy = ((bMem[i / 8] & (1 << (i % 8))) != 0);
                int i2 = i + StationCount;
                bool hardwareRedundancy = ((bMem[i2 / 8] & (1 << (i2 % 8))) != 0);

                if (busRedundancy)
                {
                    // 2 lines, yellow means hardware redundancy!!!
                    q.SetStatus(hardwareRedundancy ? StationControl.StationStatus.BusRedundancyWithCheck : StationControl.StationStatus.BusRedundancyWithCross);
                }
                else
                {
                    // 1 line, yellow means hardware redundancy!!!
                    q.SetStatus(hardwareRedundancy ? StationControl.StationStatus.SingleStationWithCheck : StationControl.StationStatus.SingleStationWithCross);
                }
				
				// Every item is flagged changed on each update, not only those whose state
				// differs.
				q.Changed = true;
			}

		}

		#endregion

		#region block list

		private void InitBlockList()
		{
			// All-zero fallback of 1024 bits, used when the block response is missing or shorter
			// than 128 bytes.
			_blockBytes = new byte[128];

			int width = 30;		// width 1 station control
			int height = 24;	// height 1 station control

			//if the auto scale dimensions is different, scale the width and height to match the dimensions.
			SizeF defaultautoScaleDimensions = new SizeF(6f, 13f);
			if (this.AutoScaleDimensions != defaultautoScaleDimensions)
			{
				width = (int)Math.Ceiling(width * (AutoScaleDimensions.Width / defaultautoScaleDimensions.Width));
				height = (int)Math.Ceiling(height * (AutoScaleDimensions.Height / defaultautoScaleDimensions.Height));
			}

			_listBlocks = new StationControl(width, height, BlockCount);
			_listBlocks.Dock = DockStyle.Fill;
			_listBlocks.Margin = new Padding(0);
			tabBlocks.Controls.Add(_listBlocks);
		}

		//fill the list of used blocks, pretty fast.
		private void FillSRList()
		{
			// Cleared first so that repeated InitUI calls rebuild the list instead of appending to
			// it.
			_usedBlocks.Clear();
			//build the used blocks list
			foreach (IOConfigItem item in ((JamiDeviceTag)_device).GetIOConfigItem(0).Modules)
			{
				JamiIOModule module = item.Module as JamiIOModule;
				// Only output modules with at least one output count as used scan blocks.
				if (module != null && module.ModuleType == IoConfiguration.ModuleType.Output
					&& module.GetNumberOfOutputs() > 0)
				{
					_usedBlocks.Add(module.ScanBlock);
				}
			}
			// Sorting is needed because UpdateBlockList walks this list in step with ascending
			// block numbers.
			_usedBlocks.Sort();
		}

		//update the list of blocks to shown the used blocks and the modbus enable bits
		private void UpdateBlockList(byte[] bMem)
		{
			if (bMem == null || bMem.Length < 128)
				bMem = _blockBytes;

			//loop through all bits, and update them
			int nextModule = 0;
			// Single merge pass: nextModule advances only on a match. For example, with used
			// blocks [3, 7], block 3 is selected, nextModule becomes 1, and block 7 is selected
			// next.
			for (int i = 0; i < BlockCount; i++)
			{
				StationControl.Item q = _listBlocks.Items[i];
				q.Text = i.ToString();

				if (nextModule < _usedBlocks.Count &&
					_usedBlocks[nextModule] == i)
				{
					q.Selected = true;
					++nextModule;
				}
				else
				{
					q.Selected = false;
				}

				q.Enabled = false;

				// Used and enabled shows a check, used and disabled shows a cross, unused but
				// enabled shows a cross, and unused and disabled shows no status.
				bool state = ((bMem[i / 8] & (1 << (i % 8))) != 0);
				if (q.Selected)
					q.SetStatus(state ? StationControl.StationStatus.SingleStationWithCheck
						: StationControl.StationStatus.SingleStationWithCross);
				else
					q.SetStatus(state ? StationControl.StationStatus.SingleStationWithCross
						: StationControl.StationStatus.StatusNone);
			}
		}

		#endregion

		#region hexview

		private void InitHexEdit()
		{
			// 64 KiB buffer that starts the view with empty data.
			_bMem = new byte[0x10000];

            _hexEdit = new HexMemoryView();
			_hexEdit.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
			_hexEdit.SetEmptyData(_bMem);
			_hexEdit.UpdateControlSettings += _hexEdit_UpdateControlSettings;
			_hexEdit.Height = tabHex.ClientSize.Height - 3 - 3;		// 3 pixels border top, 3 pixels border bottom
			// Centres the view horizontally on the tab.
			_hexEdit.Location = new Point(tabHex.Width / 2 - _hexEdit.Width / 2, 3);
			tabHex.Controls.Add(_hexEdit);
		}

		/// <summary>
		/// Re-reads and re-registers the view's current DisplayStartAddress and DisplaySize, but
		/// only while the hex tab is selected.
		/// </summary>
		void _hexEdit_UpdateControlSettings(object sender, EventArgs e)
		{
			//diag tab must be selected
			if (!tabHex.Selected) return;

			IDiagnoseProvider diagProv
				= PdaServerLib.PdaServerAccessor.DiagnoseProvider(false);
			if (diagProv != null && _reqArray != null && _reqArray.Length > 0
				&& _reqArray[0] != null)
			{
				// Setting -1 and clearing the requests first makes responses to the old window
				// mismatch while the new window is read.
				_reqNum = -1;
				diagProv.ClearRequests();
				int id = (int)_device.DbNodeID;
				//get the stuff now

				_bMem = diagProv.ReadMemory(id, _hexEdit.DisplayStartAddress, _hexEdit.DisplaySize);
				if (_bMem != null)
					_hexEdit.UpdateBlock(_bMem, 0, _bMem.Length, 0, _hexEdit.DisplayStartAddress);


				// The existing request object is reused, and only its window is moved to the
				// view's current range.
				_reqArray[0].Offset = (int)_hexEdit.DisplayStartAddress;
				_reqArray[0].Size = (int)_hexEdit.DisplaySize;
				//set the requests to get some diag responses
				_reqNum = diagProv.SetRequests(_reqArray, 250);

			}
		}

		#endregion

		#region The Windows Control Designer code





		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}		

		#region Code generated by the Windows Control Designer
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabStation = new Crownwood.DotNetMagic.Controls.TabPage();
            this._pnlStationList = new System.Windows.Forms.Panel();
            this._tbOnline = new System.Windows.Forms.TextBox();
            this._tbInRing = new System.Windows.Forms.TextBox();
            this.tabBlocks = new Crownwood.DotNetMagic.Controls.TabPage();
            this.tabHex = new Crownwood.DotNetMagic.Controls.TabPage();
            this.tabControl1.SuspendLayout();
            this.tabStation.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.MediaPlayerDockSides = false;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.OfficeDockSides = false;
            this.tabControl1.PositionTop = true;
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowDropSelect = false;
            this.tabControl1.Size = new System.Drawing.Size(706, 540);
            this.tabControl1.TabIndex = 20;
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabStation,
            this.tabBlocks,
            this.tabHex});
            this.tabControl1.TextTips = true;
            this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
            // 
            // tabStation
            // 
            this.tabStation.Controls.Add(this._pnlStationList);
            this.tabStation.Controls.Add(this._tbOnline);
            this.tabStation.Controls.Add(this._tbInRing);
            this.tabStation.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabStation.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabStation.InactiveTextColor = System.Drawing.Color.Empty;
            this.tabStation.Location = new System.Drawing.Point(1, 24);
            this.tabStation.Name = "tabStation";
            this.tabStation.SelectBackColor = System.Drawing.Color.Empty;
            this.tabStation.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabStation.SelectTextColor = System.Drawing.Color.Empty;
            this.tabStation.Size = new System.Drawing.Size(704, 515);
            this.tabStation.TabIndex = 4;
            this.tabStation.Title = "Station list";
            this.tabStation.ToolTip = "";
            // 
            // _pnlStationList
            // 
            this._pnlStationList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._pnlStationList.Location = new System.Drawing.Point(-1, 29);
            this._pnlStationList.Margin = new System.Windows.Forms.Padding(0);
            this._pnlStationList.Name = "pnlStationList";
            this._pnlStationList.Size = new System.Drawing.Size(705, 487);
            this._pnlStationList.TabIndex = 2;
            // 
            // _tbOnline
            // 
            this._tbOnline.BackColor = System.Drawing.Color.Red;
            this._tbOnline.Location = new System.Drawing.Point(153, 3);
            this._tbOnline.Name = "tbOnline";
            this._tbOnline.ReadOnly = true;
            this._tbOnline.Size = new System.Drawing.Size(144, 20);
            this._tbOnline.TabIndex = 1;
            this._tbOnline.Text = "Offline";
            this._tbOnline.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // _tbInRing
            // 
            this._tbInRing.BackColor = System.Drawing.Color.Red;
            this._tbInRing.Location = new System.Drawing.Point(3, 3);
            this._tbInRing.Name = "tbInRing";
            this._tbInRing.ReadOnly = true;
            this._tbInRing.Size = new System.Drawing.Size(144, 20);
            this._tbInRing.TabIndex = 0;
            this._tbInRing.Text = "Disconnected";
            this._tbInRing.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // tabBlocks
            // 
            this.tabBlocks.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabBlocks.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabBlocks.InactiveTextColor = System.Drawing.Color.Empty;
            this.tabBlocks.Location = new System.Drawing.Point(1, 24);
            this.tabBlocks.Name = "tabBlocks";
            this.tabBlocks.SelectBackColor = System.Drawing.Color.Empty;
            this.tabBlocks.Selected = false;
            this.tabBlocks.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabBlocks.SelectTextColor = System.Drawing.Color.Empty;
            this.tabBlocks.Size = new System.Drawing.Size(704, 515);
            this.tabBlocks.TabIndex = 6;
            this.tabBlocks.Title = "Scan block list";
            this.tabBlocks.ToolTip = "";
            // 
            // tabHex
            // 
            this.tabHex.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabHex.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabHex.InactiveTextColor = System.Drawing.Color.Empty;
            this.tabHex.Location = new System.Drawing.Point(1, 24);
            this.tabHex.Name = "tabHex";
            this.tabHex.SelectBackColor = System.Drawing.Color.Empty;
            this.tabHex.Selected = false;
            this.tabHex.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabHex.SelectTextColor = System.Drawing.Color.Empty;
            this.tabHex.Size = new System.Drawing.Size(704, 515);
            this.tabHex.TabIndex = 5;
            this.tabHex.Title = "Memory view";
            this.tabHex.ToolTip = "Page";
            // 
            // JamiInterfaceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "JamiInterfaceControl";
            this.Size = new System.Drawing.Size(706, 540);
            this.tabControl1.ResumeLayout(false);
            this.tabStation.ResumeLayout(false);
            this.tabStation.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		#endregion

		#region member field

		/// <summary>
		/// Set by InitUI; while it is null InitMessages returns without building requests.
		/// </summary>
		JamiDeviceTag _device;

		private IContainer components;

		private TabControl tabControl1;
		private TabPage tabStation;
		private Panel _pnlStationList;
		private TextBox _tbOnline;
		private TextBox _tbInRing;
		private TabPage tabBlocks;
		private TabPage tabHex;

		#region station list
		StationControl _stationControl = null;

		//number of stations in the station list
		private const int StationCount = 256;

		//number of the last read diag request
		int _reqNum = -1;

		//array of diagnose requests of the selected tab page.
		DiagnoseRequest[] _reqArray = new DiagnoseRequest[]
		{
			null
		};
		/// <summary>
		/// All-zero fallback of 512 bits (two per station), used when the station response is
		/// missing or shorter than 64 bytes.
		/// </summary>
		byte[] _stationBytes;
		/// <summary>
		/// Taken from byte 7 of the ring status block; the station with this index is drawn
		/// Selected, so a value of 5 highlights station 5.
		/// </summary>
		int _revRingFlag = -1;			

		#endregion

		#region block list

		StationControl _listBlocks = null;

		//number of scan blocks in the block list
		private const int BlockCount = 1024;

		/// <summary>
		/// Sorted scan block numbers of output modules, filled by FillSRList and read in order by
		/// UpdateBlockList.
		/// </summary>
		List<int> _usedBlocks = new List<int>();
		byte[] _blockBytes;

		#endregion

		#region hexview

		/// <summary>
		/// Created in InitHexEdit and read for its display window by both request paths.
		/// </summary>
		HexMemoryView _hexEdit = null;
		//the memory to hexview.
		byte[] _bMem = new byte[1024];

		#endregion
		#endregion
	}
}
