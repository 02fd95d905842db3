/*
 * Displays one slave device inside the Profibus inspector: a slave page of read-only fields, a
 * page for a fixed-size diagnostics buffer, and up to five hex-viewer pages created on demand by
 * updateTabHex. setImageList must run before updateTabHex or any edit, because those paths
 * dereference the owner it stores; sub_initialize supplies the model used to build changes. Pages
 * are kept in order by their integer Tag. Byte edits in the output or input viewer become
 * ProfibusModuleChange objects applied through the owner's model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace qualelia.Plugins
{
	internal class DeviceSlaveControl : UserControl, IDeviceSubInspector
	{
		private DeviceInspectorModel model;
		private ProfibusInspector owner;
		private GraphHexViewer hexViewer;
		/// <summary>
		/// Buffer sized to ProfibusDiagnosticDataStruct and handed to hexViewer in initHex.
		/// </summary>
		private byte[] diagnostics;

		/// <summary>
		/// Parallel to dataControls: slot i holds the page and viewer for data kind i (0 output, 1
		/// input, 2 config, 3 diagnose, 4 param). Slots stay null until updateTabHex first needs
		/// them.
		/// </summary>
		private Crownwood.DotNetMagic.Controls.TabPage[] tabs;
		private GraphHexViewer[] dataControls;

		#region Component Designer generated code
		
		private System.ComponentModel.IContainer components;
		protected Crownwood.DotNetMagic.Controls.TabControl tabControl1;
		private System.Windows.Forms.TextBox tbStatus;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox tbMaster;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbOutputSize;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbInputSize;
		private Crownwood.DotNetMagic.Controls.TabPage tabHex;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.TextBox tbSlaveName;
		private System.Windows.Forms.GroupBox groupBox1;
		private Label label13;
		private TextBox tbParReq;
		private Label label10;
		private TextBox tbParResp;
		private Label label12;
		private TextBox tbOther;
		protected cytaRio.Shared.Gui.Controls.TabPageEx slaveTab;
		private Label label8;
		private TextBox tbSAPReadReq;
		private Label label9;
		private TextBox tbSAPReadResp;
		private Label label16;
		private TextBox tbTimeout;
		private Label label3;
		private TextBox tbCommDown;
		private Label label11;
		private TextBox tbNoDataResp;
		private TextBox tbNoDataReq;
		private Label label18;
		private TextBox tbGetDiagResp;
		private TextBox tbGetDiagReq;
		private Label label6;
		private TextBox tbGetConfigResp;
		private TextBox tbGetConfigReq;
		private Label label17;
		private TextBox tbId;
		private Label label14;
		private TextBox tbSAPWriteResp;
		private TextBox tbSAPWriteReq;
		private Label label15;
		private TextBox tbFDLStatusResp;
		private TextBox tbFDLStatusReq;
		private TextBox tbCheckConfigResp;
		private TextBox tbCheckConfigReq;
		private TextBox tbDataResp;
		private TextBox tbDataReq;
		private Label label20;
		private Label label4;
		
		public DeviceSlaveControl()
		{
			InitializeComponent();
			cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);
			tabControl1.ShowArrows = true;

			//Init hex:
			initHex();

			// Five slots match the five titled cases in updateTabHex.
			tabs = new Crownwood.DotNetMagic.Controls.TabPage[5];
            dataControls = new GraphHexViewer[5];
		}
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceSlaveControl));
			this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
			this.slaveTab = new cytaRio.Shared.Gui.Controls.TabPageEx();
			this.label17 = new System.Windows.Forms.Label();
			this.tbId = new System.Windows.Forms.TextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.tbTimeout = new System.Windows.Forms.TextBox();
			this.tbStatus = new System.Windows.Forms.TextBox();
			this.label15 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.tbMaster = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbCommDown = new System.Windows.Forms.TextBox();
			this.tbOutputSize = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tbInputSize = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label19 = new System.Windows.Forms.Label();
			this.tbOther = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.tbNoDataResp = new System.Windows.Forms.TextBox();
			this.tbNoDataReq = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.tbDataResp = new System.Windows.Forms.TextBox();
			this.tbDataReq = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.tbSAPReadResp = new System.Windows.Forms.TextBox();
			this.tbSAPReadReq = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.tbSAPWriteResp = new System.Windows.Forms.TextBox();
			this.tbSAPWriteReq = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.tbFDLStatusResp = new System.Windows.Forms.TextBox();
			this.tbFDLStatusReq = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.tbGetDiagResp = new System.Windows.Forms.TextBox();
			this.tbGetDiagReq = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.tbGetConfigResp = new System.Windows.Forms.TextBox();
			this.tbGetConfigReq = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.tbCheckConfigResp = new System.Windows.Forms.TextBox();
			this.tbCheckConfigReq = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.tbParResp = new System.Windows.Forms.TextBox();
			this.tbParReq = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.tabHex = new Crownwood.DotNetMagic.Controls.TabPage();
			this.tbSlaveName = new System.Windows.Forms.TextBox();
			this.label20 = new System.Windows.Forms.Label();
			this.tabControl1.SuspendLayout();
			this.slaveTab.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.MediaPlayerDockSides = false;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.OfficeDockSides = false;
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.ShowArrows = false;
			this.tabControl1.ShowClose = false;
			this.tabControl1.ShowDropSelect = false;
			this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.slaveTab,
            this.tabHex});
			this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
			this.tabControl1.TextTips = true;
			// 
			// slaveTab
			// 
			this.slaveTab.Controls.Add(this.label20);
			this.slaveTab.Controls.Add(this.tbSlaveName);
			this.slaveTab.Controls.Add(this.label17);
			this.slaveTab.Controls.Add(this.tbId);
			this.slaveTab.Controls.Add(this.label16);
			this.slaveTab.Controls.Add(this.tbTimeout);
			this.slaveTab.Controls.Add(this.tbStatus);
			this.slaveTab.Controls.Add(this.label15);
			this.slaveTab.Controls.Add(this.label5);
			this.slaveTab.Controls.Add(this.label3);
			this.slaveTab.Controls.Add(this.tbMaster);
			this.slaveTab.Controls.Add(this.label2);
			this.slaveTab.Controls.Add(this.tbCommDown);
			this.slaveTab.Controls.Add(this.tbOutputSize);
			this.slaveTab.Controls.Add(this.label1);
			this.slaveTab.Controls.Add(this.tbInputSize);
			this.slaveTab.Controls.Add(this.groupBox1);
			this.slaveTab.ImageIndex = 3;
			this.slaveTab.InactiveBackColor = System.Drawing.Color.Empty;
			this.slaveTab.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.slaveTab.InactiveTextColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.slaveTab, "slaveTab");
			this.slaveTab.Name = "slaveTab";
			this.slaveTab.OverlayIndex = 0;
			this.slaveTab.SelectBackColor = System.Drawing.Color.Empty;
			this.slaveTab.SelectTextBackColor = System.Drawing.Color.Empty;
			this.slaveTab.SelectTextColor = System.Drawing.Color.Empty;
			// 
			// label17
			// 
			resources.ApplyResources(this.label17, "label17");
			this.label17.Name = "label17";
			// 
			// tbId
			// 
			resources.ApplyResources(this.tbId, "tbId");
			this.tbId.Name = "tbId";
			this.tbId.ReadOnly = true;
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// tbTimeout
			// 
			resources.ApplyResources(this.tbTimeout, "tbTimeout");
			this.tbTimeout.Name = "tbTimeout";
			this.tbTimeout.ReadOnly = true;
			// 
			// tbStatus
			// 
			resources.ApplyResources(this.tbStatus, "tbStatus");
			this.tbStatus.Name = "tbStatus";
			this.tbStatus.ReadOnly = true;
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// tbMaster
			// 
			resources.ApplyResources(this.tbMaster, "tbMaster");
			this.tbMaster.Name = "tbMaster";
			this.tbMaster.ReadOnly = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// tbCommDown
			// 
			resources.ApplyResources(this.tbCommDown, "tbCommDown");
			this.tbCommDown.Name = "tbCommDown";
			this.tbCommDown.ReadOnly = true;
			// 
			// tbOutputSize
			// 
			resources.ApplyResources(this.tbOutputSize, "tbOutputSize");
			this.tbOutputSize.Name = "tbOutputSize";
			this.tbOutputSize.ReadOnly = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tbInputSize
			// 
			resources.ApplyResources(this.tbInputSize, "tbInputSize");
			this.tbInputSize.Name = "tbInputSize";
			this.tbInputSize.ReadOnly = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label19);
			this.groupBox1.Controls.Add(this.tbOther);
			this.groupBox1.Controls.Add(this.label12);
			this.groupBox1.Controls.Add(this.tbNoDataResp);
			this.groupBox1.Controls.Add(this.tbNoDataReq);
			this.groupBox1.Controls.Add(this.label13);
			this.groupBox1.Controls.Add(this.tbDataResp);
			this.groupBox1.Controls.Add(this.tbDataReq);
			this.groupBox1.Controls.Add(this.label14);
			this.groupBox1.Controls.Add(this.tbSAPReadResp);
			this.groupBox1.Controls.Add(this.tbSAPReadReq);
			this.groupBox1.Controls.Add(this.label9);
			this.groupBox1.Controls.Add(this.tbSAPWriteResp);
			this.groupBox1.Controls.Add(this.tbSAPWriteReq);
			this.groupBox1.Controls.Add(this.label10);
			this.groupBox1.Controls.Add(this.tbFDLStatusResp);
			this.groupBox1.Controls.Add(this.tbFDLStatusReq);
			this.groupBox1.Controls.Add(this.label11);
			this.groupBox1.Controls.Add(this.tbGetDiagResp);
			this.groupBox1.Controls.Add(this.tbGetDiagReq);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.tbGetConfigResp);
			this.groupBox1.Controls.Add(this.tbGetConfigReq);
			this.groupBox1.Controls.Add(this.label18);
			this.groupBox1.Controls.Add(this.tbCheckConfigResp);
			this.groupBox1.Controls.Add(this.tbCheckConfigReq);
			this.groupBox1.Controls.Add(this.label8);
			this.groupBox1.Controls.Add(this.tbParResp);
			this.groupBox1.Controls.Add(this.tbParReq);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.label4);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label19
			// 
			resources.ApplyResources(this.label19, "label19");
			this.label19.Name = "label19";
			// 
			// tbOther
			// 
			resources.ApplyResources(this.tbOther, "tbOther");
			this.tbOther.Name = "tbOther";
			this.tbOther.ReadOnly = true;
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// tbNoDataResp
			// 
			resources.ApplyResources(this.tbNoDataResp, "tbNoDataResp");
			this.tbNoDataResp.Name = "tbNoDataResp";
			this.tbNoDataResp.ReadOnly = true;
			// 
			// tbNoDataReq
			// 
			resources.ApplyResources(this.tbNoDataReq, "tbNoDataReq");
			this.tbNoDataReq.Name = "tbNoDataReq";
			this.tbNoDataReq.ReadOnly = true;
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// tbDataResp
			// 
			resources.ApplyResources(this.tbDataResp, "tbDataResp");
			this.tbDataResp.Name = "tbDataResp";
			this.tbDataResp.ReadOnly = true;
			// 
			// tbDataReq
			// 
			resources.ApplyResources(this.tbDataReq, "tbDataReq");
			this.tbDataReq.Name = "tbDataReq";
			this.tbDataReq.ReadOnly = true;
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// tbSAPReadResp
			// 
			resources.ApplyResources(this.tbSAPReadResp, "tbSAPReadResp");
			this.tbSAPReadResp.Name = "tbSAPReadResp";
			this.tbSAPReadResp.ReadOnly = true;
			// 
			// tbSAPReadReq
			// 
			resources.ApplyResources(this.tbSAPReadReq, "tbSAPReadReq");
			this.tbSAPReadReq.Name = "tbSAPReadReq";
			this.tbSAPReadReq.ReadOnly = true;
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// tbSAPWriteResp
			// 
			resources.ApplyResources(this.tbSAPWriteResp, "tbSAPWriteResp");
			this.tbSAPWriteResp.Name = "tbSAPWriteResp";
			this.tbSAPWriteResp.ReadOnly = true;
			// 
			// tbSAPWriteReq
			// 
			resources.ApplyResources(this.tbSAPWriteReq, "tbSAPWriteReq");
			this.tbSAPWriteReq.Name = "tbSAPWriteReq";
			this.tbSAPWriteReq.ReadOnly = true;
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// tbFDLStatusResp
			// 
			resources.ApplyResources(this.tbFDLStatusResp, "tbFDLStatusResp");
			this.tbFDLStatusResp.Name = "tbFDLStatusResp";
			this.tbFDLStatusResp.ReadOnly = true;
			// 
			// tbFDLStatusReq
			// 
			resources.ApplyResources(this.tbFDLStatusReq, "tbFDLStatusReq");
			this.tbFDLStatusReq.Name = "tbFDLStatusReq";
			this.tbFDLStatusReq.ReadOnly = true;
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// tbGetDiagResp
			// 
			resources.ApplyResources(this.tbGetDiagResp, "tbGetDiagResp");
			this.tbGetDiagResp.Name = "tbGetDiagResp";
			this.tbGetDiagResp.ReadOnly = true;
			// 
			// tbGetDiagReq
			// 
			resources.ApplyResources(this.tbGetDiagReq, "tbGetDiagReq");
			this.tbGetDiagReq.Name = "tbGetDiagReq";
			this.tbGetDiagReq.ReadOnly = true;
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// tbGetConfigResp
			// 
			resources.ApplyResources(this.tbGetConfigResp, "tbGetConfigResp");
			this.tbGetConfigResp.Name = "tbGetConfigResp";
			this.tbGetConfigResp.ReadOnly = true;
			// 
			// tbGetConfigReq
			// 
			resources.ApplyResources(this.tbGetConfigReq, "tbGetConfigReq");
			this.tbGetConfigReq.Name = "tbGetConfigReq";
			this.tbGetConfigReq.ReadOnly = true;
			// 
			// label18
			// 
			resources.ApplyResources(this.label18, "label18");
			this.label18.Name = "label18";
			// 
			// tbCheckConfigResp
			// 
			resources.ApplyResources(this.tbCheckConfigResp, "tbCheckConfigResp");
			this.tbCheckConfigResp.Name = "tbCheckConfigResp";
			this.tbCheckConfigResp.ReadOnly = true;
			// 
			// tbCheckConfigReq
			// 
			resources.ApplyResources(this.tbCheckConfigReq, "tbCheckConfigReq");
			this.tbCheckConfigReq.Name = "tbCheckConfigReq";
			this.tbCheckConfigReq.ReadOnly = true;
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// tbParResp
			// 
			resources.ApplyResources(this.tbParResp, "tbParResp");
			this.tbParResp.Name = "tbParResp";
			this.tbParResp.ReadOnly = true;
			// 
			// tbParReq
			// 
			resources.ApplyResources(this.tbParReq, "tbParReq");
			this.tbParReq.Name = "tbParReq";
			this.tbParReq.ReadOnly = true;
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// tabHex
			// 
			this.tabHex.ImageIndex = 8;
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
			// tbSlaveName
			// 
			resources.ApplyResources(this.tbSlaveName, "tbSlaveName");
			this.tbSlaveName.Name = "tbSlaveName";
			this.tbSlaveName.TextChanged += new System.EventHandler(this.tbSlaveName_TextChanged);
			// 
			// label20
			// 
			resources.ApplyResources(this.label20, "label20");
			this.label20.Name = "label20";
			// 
			// DeviceSlaveControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl1);
			this.Name = "DpmsInspectorSlaveControl";
			this.tabControl1.ResumeLayout(false);
			this.slaveTab.ResumeLayout(false);
			this.slaveTab.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		
		#endregion Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				// Pages still in tabControl1 go away with the control; only pages that
				// updateTabHex detached must be disposed here.
				for (int i = 0; i < tabs.Length; i++)
				{
					if (tabs[i] != null && !tabControl1.TabPages.Contains(tabs[i]))
					{
						tabs[i].Dispose();
						tabs[i] = null;
					}
				}
			}
			base.Dispose(disposing);
		}

		public void setImageList(ProfibusInspector inspector)
		{
			owner = inspector;
			tabControl1.ImageList = inspector.ImageList;
		}

		/// <summary>
		/// nameChanged is raised while the tag name is set, so tbSlaveName_TextChanged does not
		/// report this programmatic text to the owner as a rename.
		/// </summary>
		public void sub_initialize(string name, int nImageIndex, DeviceInspectorModel m, string slaveFriendlyName, string slaveTagName)
		{
			model = m;
			slaveTab.Title = name;
			slaveTab.ImageIndex = nImageIndex;
			nameChanged = true;
			tbSlaveName.Text = slaveTagName;
			nameChanged = false;

		}

		/// <summary>
		/// Declared unsafe for sizeof on the struct. Tag 5 sorts this page after every data page
		/// (tags 0 to 4) in the insertion scan of updateTabHex.
		/// </summary>
		private unsafe void initHex()
		{
			diagnostics = new byte[sizeof(ProfibusDiagnosticDataStruct)];
			hexViewer = new GraphHexViewer();
			hexViewer.Location = new Point(0, 3);
			hexViewer.Height = tabHex.Height - 6;
			hexViewer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
			hexViewer.setPages(diagnostics);
			tabHex.Controls.Add(hexViewer);
			tabHex.Resize += new EventHandler(resizeText);
			tabHex.Tag = 5;
		}

		/// <summary>
		/// A zero size or null buffer detaches the page but keeps it in tabs for reuse. Otherwise
		/// the page and viewer are built on first use, inserted in Tag order, and the viewer is
		/// refreshed from a slice of extDiagnostics.
		/// </summary>
		private void updateTabHex(int index, int newDiagSize, byte[] extDiagnostics)
		{
			if (newDiagSize == 0 || extDiagnostics == null)
			{
				if (tabs[index] != null && tabControl1.TabPages.Contains(tabs[index]))
					tabControl1.TabPages.Remove(tabs[index]);
				return;
			}
			Crownwood.DotNetMagic.Controls.TabPage tab = tabs[index];
			if (tab == null)
			{
				GraphHexViewer newHex = new GraphHexViewer();

				newHex.Location = new Point(0, 3);
				newHex.Height = tabHex.Height - 6;
				newHex.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
				newHex.setPages(new byte[newDiagSize]);
				newHex.hideButtons = true;
				// Byte edits are wired only when the owner's model allows editing; otherwise the
				// viewer is display-only.
				if (owner.Model.allowEdit)
				{
					newHex.allowEdit = true;
					newHex.ByteChanged += new GraphHexViewer.ByteChangedHandler(onByteChange);
				}
				dataControls[index] = newHex;

				string title = "";
				switch (index)
				{
					case 0:
						title = Localizer.GetString("OutputData");
						break;
					case 1:
						title = Localizer.GetString("InputData");
						break;
					case 2:
						title = Localizer.GetString("ConfigData");
						break;
					case 3:
						title = Localizer.GetString("DiagnoseData");
						break;
					case 4:
						title = Localizer.GetString("ParamData");
						break;
				}
				tab = new Crownwood.DotNetMagic.Controls.TabPage(title);
				tab.Tag = index;
				tab.Image = Localizer.GetImage("data.png");
				tab.Controls.Add(newHex);
				tab.Resize += new EventHandler(resizeText);
				tabs[index] = tab;
			}
			if (!tabControl1.TabPages.Contains(tab))
			{
				// Index 0 is skipped, so only pages from 1 onward need an int Tag. Example: pages
				// [slave, tag 0, tag 5] and index 2: tag 0 is not greater, tag 5 is, so the page
				// goes in at 2, giving [slave, 0, 2, 5].
				int newIndex = 1;	// tab 0 is always "Slave tab"
				for (int i = 1; i < tabControl1.TabPages.Count; i++)
				{
					if (index < (int)tabControl1.TabPages[i].Tag)
					{
						newIndex = i;
						break;
					}
				}
				tabControl1.TabPages.Insert(newIndex, tab);
			}

			// The data area starts after 336 bytes and each kind gets 256 bytes: index 1 starts at
			// 592; index 4 starts at 336 + 1024 - 128 = 1232.
			int offset = 8 * 21 * 2 + index * 16 * 16;	// 8 lines with 21 chars (diag)
			if (index == 4) offset -= 16 * 8;			// 8 lines with 16 chars
			dataControls[index].setDiffPage(extDiagnostics, offset, newDiagSize, 0, newDiagSize);
		}

		/// <summary>
		/// Centres the page's first child horizontally and keeps it 3 pixels from the top and 6
		/// pixels shorter than the page.
		/// </summary>
		private void resizeText(object sender, EventArgs e)
		{
			Crownwood.DotNetMagic.Controls.TabPage page = sender as Crownwood.DotNetMagic.Controls.TabPage;
			if (page == null)
				return;
			if (page.Controls.Count == 0)
				return;
			Control viewer = page.Controls[0];
			viewer.Location = new Point((page.Width - viewer.Width) / 2, 3);
			viewer.Height = page.Height - 6;
		}

		/// <summary>
		/// Only the output (slot 0) and input (slot 1) viewers yield changes; slot 0 maps to
		/// Output, anything else reaching the call to Input.
		/// </summary>
		private void onByteChange(object sender, int byteIndex, int nameIndex, DataType type)
		{
			GraphHexViewer viewer = sender as GraphHexViewer;
			if (viewer == null || (viewer != dataControls[0] && viewer != dataControls[1]))
				return;

			owner.Model.applyChange(new ProfibusModuleChange(model.ModuleIndex, model.AdmIndex,
				(viewer == dataControls[0]) ? ProfibusDataDirection.Output : ProfibusDataDirection.Input,
				byteIndex, nameIndex, type));
			viewer.refreshData();
			// assure that master inspector window is in front
			if (owner.ParentForm != null)
				owner.ParentForm.Activate();
		}

		/// <summary>
		/// Only slots 0 and 1 are checked, so the slave, diagnostics, config, diagnose and param
		/// pages all give null.
		/// </summary>
		internal GraphHexViewer getCurrentHex()
		{
			Crownwood.DotNetMagic.Controls.TabPage currH = tabControl1.SelectedTab;
			if (currH != null)
			{
				for (int i = 0; i < 2; i++)
				{
					if (currH == tabs[i] && dataControls[i] != null)
						return dataControls[i];
				}
			}
			return null;
		}

		/// <summary>
		/// A byteIndex of -1 means nothing is selected, which yields ProfibusModuleChange.invalid.
		/// </summary>
		public ProfibusModuleChange GetCurrentEditParams()
		{
			GraphHexViewer viewer = getCurrentHex();
			if (viewer != null && viewer.byteIndex != -1)
			{
				return new ProfibusModuleChange(model.ModuleIndex, model.AdmIndex,
					(viewer == dataControls[0]) ? ProfibusDataDirection.Output : ProfibusDataDirection.Input,
					viewer.byteIndex, viewer.nameIndex, viewer.type);
			}
			return ProfibusModuleChange.invalid;
		}

		public void UpdateHex()
		{
			GraphHexViewer viewer = getCurrentHex();
			if (viewer != null)
				viewer.refreshData();
		}

		/// <summary>
		/// Forwards user edits of the name to the owner; suppressed while sub_initialize sets the
		/// text.
		/// </summary>
		private void tbSlaveName_TextChanged(object sender, EventArgs e)
		{
			if (nameChanged) return;

			owner.SetSlaveName(model, tbSlaveName.Text);
		}

		private bool nameChanged;
	}

}
