/*
 * A Windows Forms panel that shows diagnostics for one link master: four slave tabs, an info tab
 * filled once from fixed memory offsets, and a hex view of link memory. SynchronizeUI binds the
 * link element m_element and titles the slave tabs. Initialize casts m_element to read the link
 * id, so it must run after that binding. It registers cyclic memory requests with the diagnose
 * provider and keeps the returned number in m_nReqNr. SetRequests accepts only results carrying
 * that number and routes them by the selected main tab. Switching tabs rebuilds the requests with
 * GetRequests, so only the visible page is polled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using cytaRio.Driver;
using cytaRio.Shared.Gui.Controls;
using JallaNex.Driver;
using qualelia;
using qualelia.Utility;
using qualelia.IoConfiguration;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace JallaNex.FormAddDialog
{
	public class L2BInterfaceLinkControl : UserControl, IIODriverUI, IOLed
	{
		private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
		private TabPage tabInfo;
		private TextBox tbVerInfo;
		private Label label22;
		private TextBox tbFWver;
		private TextBox tbFWDes;
		private Label label21;
		private TextBox tbQualeliaVer;
		private TextBox tbQualeliaDes;
		private Label label20;
		private TextBox tbHWver;
		private TextBox tbHWdes;
		private Label label19;
		private TextBox tbIntPci;
		private TextBox tbIntExt;
		private TextBox tbIntMaster;
		private Label lblIntControl;
		private TextBox tbAddress;
		private Label label17;
		private TextBox tbMicroId;
		private Label label16;
		private TextBox tbMicro;
		private Label label15;
		private TextBox tbLife;
		private Label label14;
		private TabPage tabHex;
		private Label label1;
		private TabPage tabSlaves;
		private HexControl hexControl;
		private TextBox tbMeanCycle;
		private Crownwood.DotNetMagic.Controls.TabControl tabControlSlaves;
		private IContainer m_components;
		private Button buttonReset;

		/// <summary>
		/// One SlaveControl per slave tab; the array index matches the page index in
		/// tabControlSlaves.
		/// </summary>
		private SlaveControl[] slave;
		int m_nCacheSize;
		/// <summary>
		/// Number of the request set registered last, or -1 while none is active. SetRequests drops
		/// any result carrying a different number.
		/// </summary>
		int m_nReqNr = -1;
		byte[] m_CacheData = new byte[0x10000];
		/// <summary>
		/// Starts as two null entries, so hexControl_Refresh does nothing until Initialize or a tab
		/// change has built real requests.
		/// </summary>
		DiagnoseRequest[] m_requests = new DiagnoseRequest[2];
		protected ILinkIOMan m_element;

		public L2BInterfaceLinkControl()
		{
			InitializeComponent();

			// Matches the length of the initial buffer and is passed as the length when Initialize
			// fills the hex view.
			m_nCacheSize = 0x10000;
			TabControlStyle.Style(tabControl1);
			TabControlStyle.Style(tabControlSlaves);
			tabControlSlaves.IDE2005PixelBorder = true;
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.ImageList = SignalTreeImageList.List;

			tabHex.ImageIndex = 56;
			tabInfo.ImageIndex = 57;
			tabSlaves.ImageIndex = 64;

			hexControl = new HexControl();
			// Keeps the hex view at least 20 pixels shorter than its tab page.
			hexControl.Height = Math.Min(hexControl.Height, tabHex.Height - 20);
			hexControl.Location = new Point(95, 10);

			hexControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
			hexControl.SetData(m_CacheData);
			hexControl.RefreshClicked += new EventHandler(hexControl_Refresh);
			hexControl.WriteRequest += new HexWriteEventHandler(hexControl_Write);
			tabHex.Controls.Add(hexControl);
			tabControl1.PageGotFocus += new EventHandler(tabControl1_PageGotFocus);

			// A strip of 16x16 images with magenta as transparent. SetRequests uses image 0 for a
			// slave whose status is OK and image 1 otherwise.
			var bmp = S.GetBitmapResource("statusLeds.bmp");
			var imgl = new ImageList();
			imgl.ColorDepth = ColorDepth.Depth24Bit;
			imgl.ImageSize = new System.Drawing.Size(16, 16);
			imgl.TransparentColor = System.Drawing.Color.Magenta;
			imgl.Images.AddStrip(bmp);
			tabControlSlaves.ImageList = imgl;

			// Four slave tabs, matching the four 16-byte status entries parsed in SetRequests.
			// Titles stay empty until SynchronizeUI sets them.
			slave = new SlaveControl[4];
			for (int i = 0; i < 4; i++)
			{
				slave[i] = new SlaveControl();
				string strTitel = "";
				TabPage page = new TabPage(strTitel, slave[i], 1);
				tabControlSlaves.TabPages.Add(page);
			}
		}

		#region IIODriverUI Members
		protected override void Dispose(bool disposing)
		{
			if (disposing && m_components != null)
				m_components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(L2BInterfaceLinkControl));
			this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
			this.tabSlaves = new TabPage();
			this.tabControlSlaves = new Crownwood.DotNetMagic.Controls.TabControl();
			this.tabInfo = new TabPage();
			this.tbIntMaster = new TextBox();
			this.tbFWDes = new TextBox();
			this.tbMicro = new TextBox();
			this.tbLife = new TextBox();
			this.tbFWver = new TextBox();
			this.lblIntControl = new Label();
			this.label21 = new Label();
			this.tbQualeliaVer = new TextBox();
			this.label1 = new Label();
			this.tbVerInfo = new TextBox();
			this.tbQualeliaDes = new TextBox();
			this.tbMeanCycle = new TextBox();
			this.label20 = new Label();
			this.tbHWver = new TextBox();
			this.label15 = new Label();
			this.tbHWdes = new TextBox();
			this.label19 = new Label();
			this.tbIntExt = new TextBox();
			this.tbIntPci = new TextBox();
			this.label22 = new Label();
			this.tbAddress = new TextBox();
			this.buttonReset = new Button();
			this.label17 = new Label();
			this.label16 = new Label();
			this.tbMicroId = new TextBox();
			this.label14 = new Label();
			this.tabHex = new TabPage();
			this.tabControl1.SuspendLayout();
			this.tabSlaves.SuspendLayout();
			this.tabInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.MediaPlayerDockSides = false;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.OfficeDockSides = false;
			this.tabControl1.SelectedIndex = 1;
			this.tabControl1.ShowArrows = false;
			this.tabControl1.ShowClose = false;
			this.tabControl1.ShowDropSelect = false;
			this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Plain;
			this.tabControl1.TabPages.AddRange(new TabPage[] { this.tabSlaves, this.tabInfo, this.tabHex });
			this.tabControl1.TextInactiveColor = SystemColors.ControlText;
			this.tabControl1.TextTips = true;
			this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
			// 
			// tabSlaves
			// 
			this.tabSlaves.Controls.Add(this.tabControlSlaves);
			this.tabSlaves.InactiveBackColor = Color.Empty;
			this.tabSlaves.InactiveTextBackColor = Color.Empty;
			this.tabSlaves.InactiveTextColor = Color.Empty;
			resources.ApplyResources(this.tabSlaves, "tabSlaves");
			this.tabSlaves.Name = "tabSlaves";
			this.tabSlaves.SelectBackColor = Color.Empty;
			this.tabSlaves.Selected = false;
			this.tabSlaves.SelectTextBackColor = Color.Empty;
			this.tabSlaves.SelectTextColor = Color.Empty;
			// 
			// tabControlSlaves
			// 
			this.tabControlSlaves.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
			this.tabControlSlaves.IDEPixelBorder = true;
			resources.ApplyResources(this.tabControlSlaves, "tabControlSlaves");
			this.tabControlSlaves.MediaPlayerDockSides = false;
			this.tabControlSlaves.Name = "tabControlSlaves";
			this.tabControlSlaves.OfficeDockSides = false;
			this.tabControlSlaves.ShowArrows = false;
			this.tabControlSlaves.ShowClose = false;
			this.tabControlSlaves.ShowDropSelect = false;
			this.tabControlSlaves.Style = Crownwood.DotNetMagic.Common.VisualStyle.Plain;
			this.tabControlSlaves.TextInactiveColor = SystemColors.ControlText;
			this.tabControlSlaves.TextTips = true;
			this.tabControlSlaves.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
			// 
			// tabInfo
			// 
			this.tabInfo.Controls.Add(this.tbIntMaster);
			this.tabInfo.Controls.Add(this.tbFWDes);
			this.tabInfo.Controls.Add(this.tbMicro);
			this.tabInfo.Controls.Add(this.tbLife);
			this.tabInfo.Controls.Add(this.tbFWver);
			this.tabInfo.Controls.Add(this.lblIntControl);
			this.tabInfo.Controls.Add(this.label21);
			this.tabInfo.Controls.Add(this.tbQualeliaVer);
			this.tabInfo.Controls.Add(this.label1);
			this.tabInfo.Controls.Add(this.tbVerInfo);
			this.tabInfo.Controls.Add(this.tbQualeliaDes);
			this.tabInfo.Controls.Add(this.tbMeanCycle);
			this.tabInfo.Controls.Add(this.label20);
			this.tabInfo.Controls.Add(this.tbHWver);
			this.tabInfo.Controls.Add(this.label15);
			this.tabInfo.Controls.Add(this.tbHWdes);
			this.tabInfo.Controls.Add(this.label19);
			this.tabInfo.Controls.Add(this.tbIntExt);
			this.tabInfo.Controls.Add(this.tbIntPci);
			this.tabInfo.Controls.Add(this.label22);
			this.tabInfo.Controls.Add(this.tbAddress);
			this.tabInfo.Controls.Add(this.buttonReset);
			this.tabInfo.Controls.Add(this.label17);
			this.tabInfo.Controls.Add(this.label16);
			this.tabInfo.Controls.Add(this.tbMicroId);
			this.tabInfo.Controls.Add(this.label14);
			this.tabInfo.InactiveBackColor = Color.Empty;
			this.tabInfo.InactiveTextBackColor = Color.Empty;
			this.tabInfo.InactiveTextColor = Color.Empty;
			resources.ApplyResources(this.tabInfo, "tabInfo");
			this.tabInfo.Name = "tabInfo";
			this.tabInfo.SelectBackColor = Color.Empty;
			this.tabInfo.SelectTextBackColor = Color.Empty;
			this.tabInfo.SelectTextColor = Color.Empty;
			// 
			// tbIntMaster
			// 
			resources.ApplyResources(this.tbIntMaster, "tbIntMaster");
			this.tbIntMaster.Name = "tbIntMaster";
			this.tbIntMaster.ReadOnly = true;
			// 
			// tbFWDes
			// 
			resources.ApplyResources(this.tbFWDes, "tbFWDes");
			this.tbFWDes.Name = "tbFWDes";
			this.tbFWDes.ReadOnly = true;
			// 
			// tbMicro
			// 
			resources.ApplyResources(this.tbMicro, "tbMicro");
			this.tbMicro.Name = "tbMicro";
			this.tbMicro.ReadOnly = true;
			// 
			// tbLife
			// 
			resources.ApplyResources(this.tbLife, "tbLife");
			this.tbLife.Name = "tbLife";
			this.tbLife.ReadOnly = true;
			// 
			// tbFWver
			// 
			resources.ApplyResources(this.tbFWver, "tbFWver");
			this.tbFWver.Name = "tbFWver";
			this.tbFWver.ReadOnly = true;
			// 
			// lblIntControl
			// 
			resources.ApplyResources(this.lblIntControl, "lblIntControl");
			this.lblIntControl.Name = "lblIntControl";
			// 
			// label21
			// 
			resources.ApplyResources(this.label21, "label21");
			this.label21.Name = "label21";
			// 
			// tbQualeliaVer
			// 
			resources.ApplyResources(this.tbQualeliaVer, "tbQualeliaVer");
			this.tbQualeliaVer.Name = "tbQualeliaVer";
			this.tbQualeliaVer.ReadOnly = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tbVerInfo
			// 
			resources.ApplyResources(this.tbVerInfo, "tbVerInfo");
			this.tbVerInfo.Name = "tbVerInfo";
			this.tbVerInfo.ReadOnly = true;
			// 
			// tbQualeliaDes
			// 
			resources.ApplyResources(this.tbQualeliaDes, "tbQualeliaDes");
			this.tbQualeliaDes.Name = "tbQualeliaDes";
			this.tbQualeliaDes.ReadOnly = true;
			// 
			// tbMeanCycle
			// 
			resources.ApplyResources(this.tbMeanCycle, "tbMeanCycle");
			this.tbMeanCycle.Name = "tbMeanCycle";
			this.tbMeanCycle.ReadOnly = true;
			// 
			// label20
			// 
			resources.ApplyResources(this.label20, "label20");
			this.label20.Name = "label20";
			// 
			// tbHWver
			// 
			resources.ApplyResources(this.tbHWver, "tbHWver");
			this.tbHWver.Name = "tbHWver";
			this.tbHWver.ReadOnly = true;
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// tbHWdes
			// 
			resources.ApplyResources(this.tbHWdes, "tbHWdes");
			this.tbHWdes.Name = "tbHWdes";
			this.tbHWdes.ReadOnly = true;
			// 
			// label19
			// 
			resources.ApplyResources(this.label19, "label19");
			this.label19.Name = "label19";
			// 
			// tbIntExt
			// 
			resources.ApplyResources(this.tbIntExt, "tbIntExt");
			this.tbIntExt.Name = "tbIntExt";
			this.tbIntExt.ReadOnly = true;
			// 
			// tbIntPci
			// 
			resources.ApplyResources(this.tbIntPci, "tbIntPci");
			this.tbIntPci.Name = "tbIntPci";
			this.tbIntPci.ReadOnly = true;
			// 
			// label22
			// 
			resources.ApplyResources(this.label22, "label22");
			this.label22.Name = "label22";
			// 
			// tbAddress
			// 
			resources.ApplyResources(this.tbAddress, "tbAddress");
			this.tbAddress.Name = "tbAddress";
			this.tbAddress.ReadOnly = true;
			// 
			// buttonReset
			// 
			resources.ApplyResources(this.buttonReset, "btReset");
			this.buttonReset.Name = "btReset";
			this.buttonReset.Click += new EventHandler(this.buttonReset_Click);
			// 
			// label17
			// 
			resources.ApplyResources(this.label17, "label17");
			this.label17.Name = "label17";
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// tbMicroId
			// 
			resources.ApplyResources(this.tbMicroId, "tbMicroId");
			this.tbMicroId.Name = "tbMicroId";
			this.tbMicroId.ReadOnly = true;
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// tabHex
			// 
			this.tabHex.InactiveTextColor = Color.Empty;
			resources.ApplyResources(this.tabHex, "tabHex");
			this.tabHex.Name = "tabHex";
			this.tabHex.SelectBackColor = Color.Empty;
			this.tabHex.Selected = false;
			this.tabHex.SelectTextBackColor = Color.Empty;
			this.tabHex.SelectTextColor = Color.Empty;
			// 
			// L2BInterfaceLinkControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.tabControl1);
			this.Name = "L2BInterfaceLinkControl";
			this.tabControl1.ResumeLayout(false);
			this.tabSlaves.ResumeLayout(false);
			this.tabInfo.ResumeLayout(false);
			this.tabInfo.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private void tabControl1_PageGotFocus(object sender, EventArgs e)
		{
			if (tabHex.Selected && hexControl != null)
				hexControl.Focus();
		}

		private void hexControl_Refresh(object sender, EventArgs e)
		{
			IDiagnoseProvider prov = L2BConifgurator.s_driverModule.GetSelectedDiagnoseProvider(false);
			if (tabHex.Selected && prov != null && m_requests != null && m_requests[0] != null)
			{
				// Cleared before the provider drops its requests, so results arriving before
				// re-registration are ignored by SetRequests.
				m_nReqNr = -1;
				prov.ClearRequests();

				m_CacheData = prov.ReadMemory(m_requests[0].Id, hexControl.Start, hexControl.DataSize);
				if (m_CacheData != null)
				{
					hexControl.SetData(m_CacheData, 0, m_CacheData.Length, 0, hexControl.Start);
				}

				// Moves the cyclic request to the range just read, so later updates cover the same
				// window.
				m_requests[0].Offset = hexControl.Start;
				m_requests[0].Size = hexControl.DataSize;
				m_nReqNr = prov.SetRequests(m_requests, 250);
			}
		}

		private void hexControl_Write(int address, byte[] value)
		{
			IDiagnoseProvider prov = L2BConifgurator.s_driverModule.GetSelectedDiagnoseProvider(false);
			if (prov != null && (value != null) && (value.Length > 0))
			{
				// Writes go to the link of the bound element, with the hex view's address passed
				// unchanged.
				int linkNr = (int)((ILinkMaster)m_element).LinkId;

				prov.WriteMemory(linkNr, address, value);
			}
		}

		public void Initialize(IDiagnoseProvider diagprov)
		{
			// Any exception ends the filling at that point and is swallowed, so fields already set
			// keep their new values and later ones keep their old values.
			try
			{
				int ID = (int)((ILinkMaster)m_element).LinkId;
				byte[] info = diagprov.ReadMemory(ID, 150, 10);

				// The first 16-bit value is shown times ten, e.g. 5 is shown as "50".
				tbMicro.Text = (BitConverter.ToInt16(info, 0) * 10).ToString();
				tbMicroId.Text = TextHelper.AsciiBytesToString(info, 2, 8);

				info = diagprov.ReadMemory(ID, 192, 4);
				int code_size = BitConverter.ToInt32(info, 0);
				// Integer division by 1024 gives whole kilobytes: 262144 shows "256 KB", and 1500
				// shows "1 KB".
				tbAddress.Text = $"{code_size / 1024} KB";

				// The interrupt fields appear only for link number 0 and are hidden otherwise.
				if (((ILinkMaster)m_element).LinkId.LinkNr == 0)
				{
					info = diagprov.ReadMemory(ID, 224, 1);

					// Bit 0 selects Master or Slave. Bit 1 is shown only when bit 0 is set, and
					// bit 2 is always shown.
					tbIntMaster.Text = ((info[0] & (byte)1) != 0) ? "Master" : "Slave";
					tbIntMaster.Visible = true;

					if ((info[0] & (byte)1) != 0)
					{
						tbIntExt.Text = S._((info[0] & 2) != 0 ? "StrIntExternal" : "StrIntInternal");
						tbIntExt.Visible = true;
					}
					else
						tbIntExt.Visible = false;

					tbIntPci.Text = S._((info[0] & 4) != 0 ? "StrIntEnable" : "StrIntDisable");
					tbIntPci.Visible = true;
					lblIntControl.Visible = true;
				}
				else
				{
					tbIntMaster.Visible = false;
					tbIntExt.Visible = false;
					tbIntPci.Visible = false;
					lblIntControl.Visible = false;
				}

				// Six fixed-width ASCII fields follow each other: a 12-byte description then a
				// 4-byte version, for hardware, qualelia and firmware.
				info = diagprov.ReadMemory(ID, 64, 48);

				tbHWdes.Text = TextHelper.AsciiBytesToString(info, 0, 12);
				tbHWver.Text = TextHelper.AsciiBytesToString(info, 12, 4);
				tbQualeliaDes.Text = TextHelper.AsciiBytesToString(info, 16, 12);
				tbQualeliaVer.Text = TextHelper.AsciiBytesToString(info, 28, 4);
				tbFWDes.Text = TextHelper.AsciiBytesToString(info, 32, 12);
				tbFWver.Text = TextHelper.AsciiBytesToString(info, 44, 4);

				info = diagprov.ReadMemory(ID, 256, 256);
				tbVerInfo.Text = TextHelper.AsciiBytesToString(info);

				m_CacheData = diagprov.ReadMemory(ID, hexControl.Start, hexControl.DataSize);

				if (m_CacheData != null)
				{
					hexControl.SetData(m_CacheData, hexControl.Start, m_nCacheSize);
				}
				else
				{
					hexControl.SetData(m_CacheData);
				}

				// Builds the requests for the currently selected main tab and registers them with
				// a 250 argument, the same value used on refresh and on tab change.
				m_requests = GetRequests(diagprov);

				m_nReqNr = diagprov.SetRequests(m_requests, 250);
			}
			catch (Exception)
			{
			}
		}

		protected DiagnoseRequest[] GetRequests(IDiagnoseProvider prov)
		{
			DiagnoseRequest[] requests = null;
			int linkId = (int)((ILinkMaster)m_element).LinkId;
			// Tab indexes follow the order in InitializeComponent: 0 is slaves, 1 is info, 2 is
			// hex. Any other index returns null.
			switch (tabControl1.SelectedIndex)
			{
				case 0:
					// slave status block and master data of the selected slave
					requests = new DiagnoseRequest[2];
					requests[0] = new DiagnoseRequest();
					requests[0].RequestType = DiagnoseRequestType.Memory;
					requests[0].Id = linkId;
					requests[0].Offset = 576;
					requests[0].Size = 64;
					requests[1] = new DiagnoseRequest();
					requests[1].RequestType = DiagnoseRequestType.Memory;
					requests[1].Id = linkId;
					// Each slave has a 512-byte block starting at 6144. For example, slave tab 2
					// reads 36 bytes at 6144 + 1024 = 7168.
					requests[1].Offset = 6144 + tabControlSlaves.SelectedIndex * 512;
					requests[1].Size = 36;
					break;
				case 1:
					// life counter and cycle time
					requests = new DiagnoseRequest[1];
					requests[0] = new DiagnoseRequest();
					requests[0].RequestType = DiagnoseRequestType.Memory;
					requests[0].Id = linkId;
					requests[0].Offset = 128;
					// SetRequests uses bytes 0–1 and 14–15 of these 16 bytes.
					requests[0].Size = 16;
					break;
				case 2:
					// visible range of the hex view
					requests = new DiagnoseRequest[1];
					requests[0] = new DiagnoseRequest();
					requests[0].RequestType = DiagnoseRequestType.Memory;
					requests[0].Id = linkId;
					requests[0].Offset = hexControl.Start;
					requests[0].Size = hexControl.DataSize;
					break;
			}
			return requests;
		}

		public void SetRequests(string strSelectedNode, int id, object[] regs)
		{
			// Results from a superseded request set are dropped.
			if (id != m_nReqNr)
				return;

			int iPage = tabControl1.SelectedIndex;
			switch (iPage)
			{
				case 0:
					{
						int iActiveSlave = tabControlSlaves.SelectedIndex;
						byte[] regdata = regs[0] as byte[];
						if (regdata != null)
						{
							// The 64-byte status block holds four 16-byte entries. The address is
							// at bytes 0–1, the length at 2–3 and the status at byte 7, so slave
							// 3's status is byte 55.
							const int size = 16; // 8 WORDS

							for (int i = 0; i < 4; i++)
							{
								byte status = regdata[i * size + 7];
								tabControlSlaves.TabPages[i].ImageIndex = SlaveStatus.IsOk(status) ? 0 : 1;
							}
							{
								// The master data may be absent, in which case null is passed on.
								byte[] arrMaster = (regs.Length > 1) ? regs[1] as byte[] : null;
								ushort address = BitConverter.ToUInt16(regdata, iActiveSlave * size);
								ushort length = BitConverter.ToUInt16(regdata, iActiveSlave * size + 2);
								byte status = regdata[iActiveSlave * size + 7];
								slave[iActiveSlave].UpdateData(arrMaster, address, length, status);
							}
						}
						else
						{
							// Without status data, every slave tab shows image 1 and the active
							// slave view is cleared.
							for (int i = 0; i < 4; i++)
							{
								tabControlSlaves.TabPages[i].ImageIndex = 1;
							}
							// Set to empty
							slave[iActiveSlave].UpdateData(null, 0, 0, 0);
						}
					}
					break;
				case 1:
					{
						byte[] cpuInfo = regs[0] as byte[];
						if (cpuInfo != null)
						{
							// Bytes 0–1 feed the life field. Bytes 14–15 times ten give the cycle,
							// e.g. a raw 125 becomes "1250 uSec".
							TBHelper.Update(tbLife, BitConverter.ToUInt16(cpuInfo, 0));
							// The Cycle is given in units of 10 Microseconds (uSec)
							tbMeanCycle.Text = (BitConverter.ToUInt16(cpuInfo, 14) * 10).ToString() + " uSec";
						}
					}
					break;
				case 2:
					{
						byte[] regdata = regs[0] as byte[];
						if (regdata != null)
						{
							// Data is appended only while the hex page is visible.
							if (tabHex.Visible)
								hexControl.AddData(regdata, 0, regdata.Length, 0);
						}
					}
					break;
				default:
					break;
			}
		}

		private void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl obj, TabPage oldPage, TabPage newPage)
		{
			// Leaving the hex page stops the hex view through DelayedStop.
			if (newPage != tabHex)
			{
				if (hexControl != null)
				{
					hexControl.DelayedStop();
				}
			}

			// No requests are rebuilt before an element is bound, before requests exist, or when
			// there was no previous page.
			if (m_requests == null || oldPage == null || m_element == null)
				return;
			IDiagnoseProvider prov = L2BConifgurator.s_driverModule.GetSelectedDiagnoseProvider(false);
			if (prov != null)
			{
				try
				{
					m_requests = GetRequests(prov);

					m_nReqNr = prov.SetRequests(m_requests, 250);
				}
				catch (Exception)
				{
				}
			}
		}

		#endregion

		#region IOLed Members

		public void ResetLeds()
		{

		}

		#endregion
		#region Event handlers from UI
		public void SynchronizeUI(object soft, object hard)
		{
			// Read-only mode hides the reset button. This check runs on every call, even when the
			// element is unchanged.
			bool bShow = L2BConifgurator.s_driverModule.IsReadOnly();

			if (bShow)
				buttonReset.Visible = false;
			else
				buttonReset.Visible = true;

			ILinkIOMan linkMan = soft as ILinkIOMan;
			// The slave titles are rebuilt only when a different element is bound.
			if (linkMan == m_element)
				return;

			m_element = linkMan;
			string comSlv = S._("Slave") + " ";
			// Slaves are numbered four per link, e.g. link 1 shows "Slave 4" to "Slave 7".
			int masterLinkNr = ((ILinkMaster)m_element).LinkId.LinkNr * 4;
			for (int i = 0; i < 4; i++)
			{
				string slv = comSlv + (masterLinkNr + i).ToString();
				tabControlSlaves.TabPages[i].Title = slv;
			}
		}

		#endregion

		private void buttonReset_Click(object sender, EventArgs e)
		{
			// The reset goes to the link id of the bound element, so m_element must already be
			// set.
			L2BConifgurator.s_driverModule.ResetTechMaster((int)((ILinkMaster)m_element).LinkId);
		}
	}
}
