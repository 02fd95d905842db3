/*
 * A WinForms control that shows link diagnostics for one IO tree node on three tabs: connection
 * status, DMA buffer counters and a hex memory view. The tree binds a node through UpdateDisplay,
 * and SaveData writes the base group text back to it. DiagnoseLoad and every tab change register
 * one diagnose request chosen by the selected tab, and keep the returned set id in requestSet.
 * DiagnoseUpdate decodes only results carrying that id, either as memory bytes or as a status
 * record. The test-connection button starts a provider command that reports back through
 * OwnCallBack, which marshals messages and the end signal onto the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using qualelia;
using qualelia.Client;
using qualelia.Data;
using qualelia.Utility;
using qualelia.IoConfiguration;
using qualelia.Properties;
using qualelia.Controls;
using qualelia.Client.Controls;
using Crownwood.DotNetMagic.Controls;
using cytaRio.Shared.Gui.Controls;
using IIoConfigControl = iomid;
using IIoTreeEventHandler = iomih;


namespace qualelia.Controls.Config
{
	/// <summary>
	/// The two aliased interfaces are implemented explicitly, and each of their members forwards to
	/// a public method of this class.
	/// </summary>
	public class FobPlusControlInterfaceLinkControl : UserControl, IIoConfigControl, IIoTreeEventHandler
	{
		/// <summary>
		/// Node bound by UpdateDisplay; SaveData, request building, memory writes, counter resets
		/// and the connection test all read it, so UpdateDisplay must run first.
		/// </summary>
		private TypedIoTreeItem treeItems;
		/// <summary>
		/// Requests last built by GetDiagRequests; hexEditPanel_PageChanged reuses element 0,
		/// keeping its Id and rewriting Offset and Size.
		/// </summary>
		private DiagnoseRequest[] m_DiagRequests;
		protected HexEditPanel hexEditPanel;
	    private QualeliaMessageForm messageForm;

	    /// <summary>
	    /// Total size given to the hex panel, 256 * 1024 = 262144.
	    /// </summary>
	    private readonly int hexViewTotal = 256*1024;
        /// <summary>
        /// -1 means no set is accepted; DiagnoseUpdate drops any result whose set id differs from
        /// this value.
        /// </summary>
        private int requestSet = -1;

		#region Designer generated Code
		private System.ComponentModel.IContainer components;
		protected Crownwood.DotNetMagic.Controls.TabControl tabControl1;
		protected Crownwood.DotNetMagic.Controls.TabPage tabConn;
		protected Crownwood.DotNetMagic.Controls.TabPage tabHex;
		private System.Windows.Forms.TextBox tbBad;
		private System.Windows.Forms.TextBox tbGood;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbLinkConnected;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbDropped;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox tbDataTel;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox tbExpectedId;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ToolTip tipGeneral;
		private System.Windows.Forms.TextBox tbTimeout;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.TextBox tbTime;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.TextBox tbRecvId;
		private System.Windows.Forms.Label label14;
		private Crownwood.DotNetMagic.Controls.TabPage m_tabPageDmaBuffer;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox tbDmaBufSize;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Button btResetDmaCounters;
		private System.Windows.Forms.TextBox tbImageSize;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox tbMsgMin;
		private System.Windows.Forms.TextBox tbMsgMax;
		private System.Windows.Forms.TextBox tbMsgAct;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox tbDroppedImages;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox tbImageSampleRate;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox tbCopied;
		private System.Windows.Forms.Label lbDelLinkBuf;
		private System.Windows.Forms.TextBox tbTelAvMin;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.TextBox tbTelAvMax;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.TextBox tbTelAvAct;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.TextBox tbDmaBuf;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.TextBox tbEmptyDmaBuf;
		private System.Windows.Forms.Label lbEmptyLinkBuf;
		private System.Windows.Forms.TextBox tbBaseGroup;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Button btTestConn;
		private System.Windows.Forms.Panel pnlStatus;
		private System.Windows.Forms.Button btResetLinkCounters;

		/// <summary>
		/// The designer panel pnlStatus only reserves space; it is swapped for a read-only message
		/// form here, so messageForm exists before any other member uses it.
		/// </summary>
		public FobPlusControlInterfaceLinkControl()
		{
			InitializeComponent();
// set color style for TabControl
            TabControlStyle.Style(tabControl1);


			//Set selected tab
			tabControl1.SelectedIndex = 0;

			// Indices refer to the shared signal tree image list.
			tabControl1.ImageList = SignalTreeImageList.List;
			tabConn.ImageIndex = 5;
			m_tabPageDmaBuffer.ImageIndex = 57;
			tabHex.ImageIndex = 56;

			tabControl1.SelectionChanged += new SelectTabHandler(tabControl1_SelectionChanged);

			messageForm = new QualeliaMessageForm();
			messageForm.Anchor = pnlStatus.Anchor;
			messageForm.Dock = pnlStatus.Dock;
			messageForm.ReadOnly = true;
			messageForm.BackColor = Color.White;
            messageForm.Location = pnlStatus.Location;
            messageForm.Size = pnlStatus.Size;
		    // The message form takes pnlStatus's place in the same parent, with its anchor, dock,
		    // location and size, before the panel is disposed.
		    Control parent = pnlStatus.Parent;
            parent.Controls.Remove(pnlStatus);
		    parent.Controls.Add(messageForm);
		    messageForm.BringToFront();
            pnlStatus.Dispose();

            // Runs after InitializeComponent because it sizes the hex panel from tabHex.
            CreateDmaHexDialog();
		}

		protected override void Dispose(bool disposing)
		{
			if ( disposing )
				components?.Dispose();
			base.Dispose( disposing );
		}

		/// <summary>
		/// Both reset buttons are wired to btResetDmaCounters_Click, which tells them apart by
		/// sender.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FobPlusControlInterfaceLinkControl));
			this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
			this.tabConn = new Crownwood.DotNetMagic.Controls.TabPage();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.tbBaseGroup = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.btTestConn = new System.Windows.Forms.Button();
			this.pnlStatus = new System.Windows.Forms.Panel();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.btResetLinkCounters = new System.Windows.Forms.Button();
			this.tbTimeout = new System.Windows.Forms.TextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.tbTime = new System.Windows.Forms.TextBox();
			this.label15 = new System.Windows.Forms.Label();
			this.tbRecvId = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.tbExpectedId = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tbDataTel = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.tbLinkConnected = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbGood = new System.Windows.Forms.TextBox();
			this.tbBad = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.tbDropped = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.m_tabPageDmaBuffer = new Crownwood.DotNetMagic.Controls.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tbDmaBufSize = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.btResetDmaCounters = new System.Windows.Forms.Button();
			this.tbImageSize = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.tbMsgMin = new System.Windows.Forms.TextBox();
			this.tbMsgMax = new System.Windows.Forms.TextBox();
			this.tbMsgAct = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.tbDroppedImages = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.tbImageSampleRate = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.tbCopied = new System.Windows.Forms.TextBox();
			this.lbDelLinkBuf = new System.Windows.Forms.Label();
			this.tbTelAvMin = new System.Windows.Forms.TextBox();
			this.label21 = new System.Windows.Forms.Label();
			this.tbTelAvMax = new System.Windows.Forms.TextBox();
			this.label22 = new System.Windows.Forms.Label();
			this.label23 = new System.Windows.Forms.Label();
			this.tbTelAvAct = new System.Windows.Forms.TextBox();
			this.label24 = new System.Windows.Forms.Label();
			this.tbDmaBuf = new System.Windows.Forms.TextBox();
			this.label25 = new System.Windows.Forms.Label();
			this.tbEmptyDmaBuf = new System.Windows.Forms.TextBox();
			this.lbEmptyLinkBuf = new System.Windows.Forms.Label();
			this.tabHex = new Crownwood.DotNetMagic.Controls.TabPage();
			this.tipGeneral = new System.Windows.Forms.ToolTip(this.components);
			this.tabControl1.SuspendLayout();
			this.tabConn.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.m_tabPageDmaBuffer.SuspendLayout();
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
			this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Plain;
			this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
				this.tabConn,
				this.m_tabPageDmaBuffer,
				this.tabHex});
			this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
			this.tabControl1.TextTips = true;
			this.tabControl1.PageGotFocus += new System.EventHandler(this.tabControl1_PageGotFocus);
			// 
			// tabConn
			// 
			this.tabConn.Controls.Add(this.groupBox3);
			this.tabConn.Controls.Add(this.groupBox2);
			this.tabConn.InactiveBackColor = System.Drawing.Color.Empty;
			this.tabConn.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tabConn.InactiveTextColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.tabConn, "tabConn");
			this.tabConn.Name = "tabConn";
			this.tabConn.SelectBackColor = System.Drawing.Color.Empty;
			this.tabConn.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tabConn.SelectTextColor = System.Drawing.Color.Empty;
			this.tabConn.ToolTip = IOManagerResources.TabToolTip;
			// 
			// groupBox3
			// 
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.tbBaseGroup);
			this.groupBox3.Controls.Add(this.label8);
			this.groupBox3.Controls.Add(this.btTestConn);
			this.groupBox3.Controls.Add(this.pnlStatus);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// tbBaseGroup
			// 
			resources.ApplyResources(this.tbBaseGroup, "tbBaseGroup");
			this.tbBaseGroup.Name = "tbBaseGroup";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// btTestConn
			// 
			resources.ApplyResources(this.btTestConn, "btTestConn");
			this.btTestConn.Name = "btTestConn";
			this.btTestConn.UseVisualStyleBackColor = true;
			this.btTestConn.Click += new System.EventHandler(this.btTestConn_Click);
			// 
			// pnlStatus
			// 
			resources.ApplyResources(this.pnlStatus, "pnlStatus");
			this.pnlStatus.Name = "pnlStatus";
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.btResetLinkCounters);
			this.groupBox2.Controls.Add(this.tbTimeout);
			this.groupBox2.Controls.Add(this.label16);
			this.groupBox2.Controls.Add(this.tbTime);
			this.groupBox2.Controls.Add(this.label15);
			this.groupBox2.Controls.Add(this.tbRecvId);
			this.groupBox2.Controls.Add(this.label14);
			this.groupBox2.Controls.Add(this.tbExpectedId);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.tbDataTel);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.tbLinkConnected);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.tbGood);
			this.groupBox2.Controls.Add(this.tbBad);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.tbDropped);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// btResetLinkCounters
			// 
			resources.ApplyResources(this.btResetLinkCounters, "btResetLinkCounters");
			this.btResetLinkCounters.Name = "btResetLinkCounters";
			this.btResetLinkCounters.UseVisualStyleBackColor = true;
			this.btResetLinkCounters.Click += new System.EventHandler(this.btResetDmaCounters_Click);
			// 
			// tbTimeout
			// 
			resources.ApplyResources(this.tbTimeout, "tbTimeout");
			this.tbTimeout.Name = "tbTimeout";
			this.tbTimeout.ReadOnly = true;
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// tbTime
			// 
			resources.ApplyResources(this.tbTime, "tbTime");
			this.tbTime.Name = "tbTime";
			this.tbTime.ReadOnly = true;
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// tbRecvId
			// 
			resources.ApplyResources(this.tbRecvId, "tbRecvId");
			this.tbRecvId.Name = "tbRecvId";
			this.tbRecvId.ReadOnly = true;
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// tbExpectedId
			// 
			resources.ApplyResources(this.tbExpectedId, "tbExpectedId");
			this.tbExpectedId.Name = "tbExpectedId";
			this.tbExpectedId.ReadOnly = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tbDataTel
			// 
			this.tbDataTel.BackColor = System.Drawing.Color.Red;
			resources.ApplyResources(this.tbDataTel, "tbDataTel");
			this.tbDataTel.Name = "tbDataTel";
			this.tbDataTel.ReadOnly = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// tbLinkConnected
			// 
			this.tbLinkConnected.BackColor = System.Drawing.Color.Red;
			resources.ApplyResources(this.tbLinkConnected, "tbLinkConnected");
			this.tbLinkConnected.Name = "tbLinkConnected";
			this.tbLinkConnected.ReadOnly = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// tbGood
			// 
			resources.ApplyResources(this.tbGood, "tbGood");
			this.tbGood.Name = "tbGood";
			this.tbGood.ReadOnly = true;
			// 
			// tbBad
			// 
			resources.ApplyResources(this.tbBad, "tbBad");
			this.tbBad.Name = "tbBad";
			this.tbBad.ReadOnly = true;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// tbDropped
			// 
			resources.ApplyResources(this.tbDropped, "tbDropped");
			this.tbDropped.Name = "tbDropped";
			this.tbDropped.ReadOnly = true;
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// m_tabPageDmaBuffer
			// 
			this.m_tabPageDmaBuffer.Controls.Add(this.groupBox1);
			this.m_tabPageDmaBuffer.InactiveBackColor = System.Drawing.Color.Empty;
			this.m_tabPageDmaBuffer.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.m_tabPageDmaBuffer.InactiveTextColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.m_tabPageDmaBuffer, "tabDma");
			this.m_tabPageDmaBuffer.Name = "tabDma";
			this.m_tabPageDmaBuffer.SelectBackColor = System.Drawing.Color.Empty;
			this.m_tabPageDmaBuffer.Selected = false;
			this.m_tabPageDmaBuffer.SelectTextBackColor = System.Drawing.Color.Empty;
			this.m_tabPageDmaBuffer.SelectTextColor = System.Drawing.Color.Empty;
			this.m_tabPageDmaBuffer.ToolTip = IOManagerResources.TabToolTip;
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.tbDmaBufSize);
			this.groupBox1.Controls.Add(this.label13);
			this.groupBox1.Controls.Add(this.btResetDmaCounters);
			this.groupBox1.Controls.Add(this.tbImageSize);
			this.groupBox1.Controls.Add(this.label12);
			this.groupBox1.Controls.Add(this.tbMsgMin);
			this.groupBox1.Controls.Add(this.tbMsgMax);
			this.groupBox1.Controls.Add(this.tbMsgAct);
			this.groupBox1.Controls.Add(this.label11);
			this.groupBox1.Controls.Add(this.tbDroppedImages);
			this.groupBox1.Controls.Add(this.label10);
			this.groupBox1.Controls.Add(this.tbImageSampleRate);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.tbCopied);
			this.groupBox1.Controls.Add(this.lbDelLinkBuf);
			this.groupBox1.Controls.Add(this.tbTelAvMin);
			this.groupBox1.Controls.Add(this.label21);
			this.groupBox1.Controls.Add(this.tbTelAvMax);
			this.groupBox1.Controls.Add(this.label22);
			this.groupBox1.Controls.Add(this.label23);
			this.groupBox1.Controls.Add(this.tbTelAvAct);
			this.groupBox1.Controls.Add(this.label24);
			this.groupBox1.Controls.Add(this.tbDmaBuf);
			this.groupBox1.Controls.Add(this.label25);
			this.groupBox1.Controls.Add(this.tbEmptyDmaBuf);
			this.groupBox1.Controls.Add(this.lbEmptyLinkBuf);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// tbDmaBufSize
			// 
			resources.ApplyResources(this.tbDmaBufSize, "tbDmaBufSize");
			this.tbDmaBufSize.Name = "tbDmaBufSize";
			this.tbDmaBufSize.ReadOnly = true;
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// btResetDmaCounters
			// 
			resources.ApplyResources(this.btResetDmaCounters, "btResetDmaCounters");
			this.btResetDmaCounters.Name = "btResetDmaCounters";
			this.btResetDmaCounters.UseVisualStyleBackColor = true;
			this.btResetDmaCounters.Click += new System.EventHandler(this.btResetDmaCounters_Click);
			// 
			// tbImageSize
			// 
			resources.ApplyResources(this.tbImageSize, "tbImageSize");
			this.tbImageSize.Name = "tbImageSize";
			this.tbImageSize.ReadOnly = true;
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// tbMsgMin
			// 
			resources.ApplyResources(this.tbMsgMin, "tbMsgMin");
			this.tbMsgMin.Name = "tbMsgMin";
			this.tbMsgMin.ReadOnly = true;
			// 
			// tbMsgMax
			// 
			resources.ApplyResources(this.tbMsgMax, "tbMsgMax");
			this.tbMsgMax.Name = "tbMsgMax";
			this.tbMsgMax.ReadOnly = true;
			// 
			// tbMsgAct
			// 
			resources.ApplyResources(this.tbMsgAct, "tbMsgAct");
			this.tbMsgAct.Name = "tbMsgAct";
			this.tbMsgAct.ReadOnly = true;
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// tbDroppedImages
			// 
			resources.ApplyResources(this.tbDroppedImages, "tbDroppedImages");
			this.tbDroppedImages.Name = "tbDroppedImages";
			this.tbDroppedImages.ReadOnly = true;
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// tbImageSampleRate
			// 
			resources.ApplyResources(this.tbImageSampleRate, "tbImageSampleRate");
			this.tbImageSampleRate.Name = "tbImageSampleRate";
			this.tbImageSampleRate.ReadOnly = true;
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// tbCopied
			// 
			this.tbCopied.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.tbCopied, "tbCopied");
			this.tbCopied.Name = "tbCopied";
			this.tbCopied.ReadOnly = true;
			// 
			// lbDelLinkBuf
			// 
			resources.ApplyResources(this.lbDelLinkBuf, "lbDelLinkBuf");
			this.lbDelLinkBuf.Name = "lbDelLinkBuf";
			// 
			// tbTelAvMin
			// 
			resources.ApplyResources(this.tbTelAvMin, "tbTelAvMin");
			this.tbTelAvMin.Name = "tbTelAvMin";
			this.tbTelAvMin.ReadOnly = true;
			// 
			// label21
			// 
			resources.ApplyResources(this.label21, "label21");
			this.label21.Name = "label21";
			// 
			// tbTelAvMax
			// 
			resources.ApplyResources(this.tbTelAvMax, "tbTelAvMax");
			this.tbTelAvMax.Name = "tbTelAvMax";
			this.tbTelAvMax.ReadOnly = true;
			// 
			// label22
			// 
			resources.ApplyResources(this.label22, "label22");
			this.label22.Name = "label22";
			// 
			// label23
			// 
			resources.ApplyResources(this.label23, "label23");
			this.label23.Name = "label23";
			// 
			// tbTelAvAct
			// 
			resources.ApplyResources(this.tbTelAvAct, "tbTelAvAct");
			this.tbTelAvAct.Name = "tbTelAvAct";
			this.tbTelAvAct.ReadOnly = true;
			// 
			// label24
			// 
			resources.ApplyResources(this.label24, "label24");
			this.label24.Name = "label24";
			// 
			// tbDmaBuf
			// 
			this.tbDmaBuf.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.tbDmaBuf, "tbDmaBuf");
			this.tbDmaBuf.Name = "tbDmaBuf";
			this.tbDmaBuf.ReadOnly = true;
			// 
			// label25
			// 
			resources.ApplyResources(this.label25, "label25");
			this.label25.Name = "label25";
			// 
			// tbEmptyDmaBuf
			// 
			resources.ApplyResources(this.tbEmptyDmaBuf, "tbEmptyDmaBuf");
			this.tbEmptyDmaBuf.Name = "tbEmptyDmaBuf";
			this.tbEmptyDmaBuf.ReadOnly = true;
			// 
			// lbEmptyLinkBuf
			// 
			resources.ApplyResources(this.lbEmptyLinkBuf, "lbEmptyLinkBuf");
			this.lbEmptyLinkBuf.Name = "lbEmptyLinkBuf";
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
			this.tabHex.ToolTip = IOManagerResources.TabToolTip;
			// 
			// FobPlusControlInterfaceLinkControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl1);
			this.Name = "FobPlusControlInterfaceLinkControl";
			this.tabControl1.ResumeLayout(false);
			this.tabConn.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.m_tabPageDmaBuffer.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		void iomid.iomax(object data, object context) { UpdateDisplay(data, context); }

		void iomid.iomay() { SaveData(); }

		void iomih.ionl(IDiagnoseProvider provider) { DiagnoseLoad(provider); }

		void iomih.iomac(string name, int id, object[] results) { DiagnoseUpdate(name, id, results); }

		#region IIoConfigControl Members

		public void SaveData()
		{
			SPConnectorControlIoConfigData data = treeItems.ConfigData as SPConnectorControlIoConfigData;
			data.BaseGroup = tbBaseGroup.Text;
		}

		/// <summary>
		/// The message form is cleared only when a different node is bound, so redisplaying the
		/// same node keeps earlier test messages.
		/// </summary>
		public void UpdateDisplay(object node, object parent)
		{
			TypedIoTreeItem item = node as TypedIoTreeItem;
			if ( treeItems != item)
			{
				messageForm.Clear();
			}
			treeItems = item;

			tbBaseGroup.Text = (treeItems.ConfigData as SPConnectorControlIoConfigData).BaseGroup;
		}
		#endregion

		#region IIoTreeEventHandler Members
		/// <summary>
		/// Any exception is swallowed, and requestSet keeps its old value when registration fails.
		/// </summary>
		public void DiagnoseLoad(IDiagnoseProvider diagProvider)
		{
			try
			{
				PreReadMemory(diagProvider);

				m_DiagRequests = GetDiagRequests(diagProvider);
				requestSet = diagProvider.SetRequests(m_DiagRequests, 250);
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// Reads the visible hex page once, straight away, so the view is filled before the first
		/// periodic result. The memory id is the interface id with its lowest bit set, e.g. 0x200
		/// becomes 0x201, while 0x201 stays 0x201.
		/// </summary>
		protected void PreReadMemory(IDiagnoseProvider diagProvider)
		{
			int lInterface = (int)treeItems.PhysId;

			if (tabHex.Selected)
			{
				byte[] val = diagProvider.ReadMemory(lInterface | 1, hexEditPanel.PageBegAddress, hexEditPanel.PageSize);
				if (val != null)
				{
					this.hexEditPanel.SetContent(val, this.hexEditPanel.PageBegAddress, hexViewTotal);
					return;
				}
				this.hexEditPanel.ShowReadError(val);
			}
		}
		/// <summary>
		/// Always returns exactly one request: a memory read of the current hex page when the hex
		/// tab is selected, otherwise a status request for the plain interface id.
		/// </summary>
		protected DiagnoseRequest[] GetDiagRequests(IDiagnoseProvider diagProvider)
		{
			DiagnoseRequest[] retVal = null;
			int lInterface = (int)treeItems.PhysId;

			if (tabControl1.SelectedTab == tabHex)
			{
				retVal = new DiagnoseRequest[1];
				retVal[0] = new DiagnoseRequest();
				retVal[0].RequestType = DiagnoseRequestType.Memory;
				retVal[0].Id = lInterface | 1;
				retVal[0].Offset = hexEditPanel.PageBegAddress;
				retVal[0].Size = hexEditPanel.PageSize;
			}
			else
			{
				retVal = new DiagnoseRequest[1];
				retVal[0] = new DiagnoseRequest();
				retVal[0].RequestType = DiagnoseRequestType.PlusControlStatus;
				retVal[0].Id = lInterface;
			}

			return retVal;
		}

		/// <summary>
		/// Results from a set registered before a tab or page change carry another id and are
		/// ignored.
		/// </summary>
		public void DiagnoseUpdate(String diagHandler, int reqSet, Object[] obj)
		{
			if (reqSet != requestSet)
				return;

			if (tabControl1.SelectedTab == tabHex)
			{
				// Non-byte results are ignored, and the panel is updated only while the hex tab is
				// visible.
				byte[] theVal = obj[0] as byte[];
				if (theVal == null)
					return;

				if (tabHex.Visible)
				{
					this.hexEditPanel.UpdateContent(theVal, 0, theVal.Length, 0);
				}
			}
			else
			{
				if ((obj == null) || (obj.Length < 1))
					return;

				CFobPlusControlLinkDiagnose res = obj[0] as CFobPlusControlLinkDiagnose;
				if (res == null)
					return;

				bool plusControlLinkOk = (res.linkStatusRegister & (uint)0x20) != 0;		// PlusControlLink 5. bit
				bool workDataLinked = (res.linkStatusRegister & (uint)0x40) != 0;			// WorkDataLinked 6. bit
				bool dmaWaitingForEOM = (res.linkStatusRegister & (uint)0x80) != 0;			// DmaWaitingForEOM 7. bit

				tbLinkConnected.Update(plusControlLinkOk ? "OK" : Strings.error);
				tbLinkConnected.UpdateBackColor(plusControlLinkOk ? Color.LimeGreen : Color.Red);

				// A set EOM bit wins over the work-data bit. Example: 0xC0 shows green OK; 0x40
				// shows orange, with a wrong-id text if the ids differ and a timeout text
				// otherwise; neither bit shows red no-data.
				if (dmaWaitingForEOM)
				{
					tbDataTel.Update("OK");
					tbDataTel.UpdateBackColor(Color.LimeGreen);
				}
				else if (workDataLinked)
				{
					if (res.expectedId != res.receivedId)
						tbDataTel.Update(Strings.PlusControlWrongId);
					else
						tbDataTel.Update(Strings.PlusControlTimeout);
					tbDataTel.UpdateBackColor(Color.Orange);
				}
				else
				{
					tbDataTel.Update(Strings.PlusControlNoData);
					tbDataTel.UpdateBackColor(Color.Red);
				}

				tbGood.Update(res.goodMsg);
				tbBad.Update(res.badMsg);
				tbDropped.Update(res.droppedMsg);
				tbExpectedId.Update(res.expectedId);
				tbRecvId.Update(res.receivedId);
				// The upper 16 bits hold the link time; e.g. 0x01F40020 gives 0x01F4 = 500 μs, and
				// 0xFFFF is shown as "?".
				ushort linkRate = (ushort)(res.linkStatusRegister >> 16);
				tbTime.Update(linkRate < 65535 ? linkRate.ToString() + " μs" : "?");
				tbTimeout.Update(res.timeout.ToString() + " μs");

				if (res.imageGenRunning)
				{
					// Elements 0, 1 and 2 fill the actual, minimum and maximum boxes; the
					// message-time boxes follow the same order.
					tbTelAvAct.Update(res.blocksProcessedFromLink[0]);
					tbTelAvMin.Update(res.blocksProcessedFromLink[1]);
					tbTelAvMax.Update(res.blocksProcessedFromLink[2]);
					tbDmaBuf.Update(res.blocksInDMABuffer);
					tbCopied.Update(res.counterCopy);
					tbEmptyDmaBuf.Update(res.counterZeroNoDataInDMABuffer);
					// 0xffff marks a missing message time and is shown as "?".
					tbMsgAct.Update(res.messageTime[0] == 0xffff ? "?" : res.messageTime[0].ToString() + " μs");
					tbMsgMin.Update(res.messageTime[1] == 0xffff ? "?" : res.messageTime[1].ToString() + " μs");
					tbMsgMax.Update(res.messageTime[2] == 0xffff ? "?" : res.messageTime[2].ToString() + " μs");
					// The raw rate is divided by 10 before display, so 1250 shows as 125 μs.
					tbImageSampleRate.Update((res.imageSampleRate / 10).ToString() + " μs");
					tbImageSize.Update(res.imageSize);
					tbDroppedImages.Update(res.droppedImages);
				}
				else
				{
					// With image generation stopped, every image and buffer counter is shown as
					// "?".
					tbTelAvMin.Update("?");
					tbTelAvMax.Update("?");
					tbTelAvAct.Update("?");
					tbDmaBuf.Update("?");
					tbCopied.Update("?");
					tbEmptyDmaBuf.Update("?");
					tbMsgAct.Update("?");
					tbMsgMax.Update("?");
					tbMsgMin.Update("?");
					tbImageSampleRate.Update("?");
					tbImageSize.Update("?");
					tbDroppedImages.Update("?");
				}

				// Buffer size is updated whether or not image generation runs.
				tbDmaBufSize.UpdateBytes((ulong)res.dmaRxBufferSize);
			}
		}
		#endregion

		#region Tabs

		/// <summary>
		/// When leaving the hex tab the panel is told to leave its page. A null old or new tab
		/// skips re-registration; otherwise requests are rebuilt to match the new tab.
		/// </summary>
		protected void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldTab, Crownwood.DotNetMagic.Controls.TabPage newTab)
		{
			if(newTab != tabHex && hexEditPanel != null)
				hexEditPanel.LeavePage();
			//Update if the page is loaded
			if(oldTab == null || newTab == null)
				return;

			UpdateDiagnoseInfo();
		}
	    /// <summary>
	    /// Does what DiagnoseLoad does, but takes the provider from the IoForm singleton and does
	    /// nothing if the form or provider is missing.
	    /// </summary>
	    private void UpdateDiagnoseInfo()
	    {
	        IoForm f = IoForm.Instance;
	        if (f == null)
	            return;
	        IDiagnoseProvider diagProvider = f.GetDiagProvider();
	        if (diagProvider != null)
	        {
	            try
	            {
	                PreReadMemory(diagProvider);

	                m_DiagRequests = GetDiagRequests(diagProvider);
	                requestSet = diagProvider.SetRequests(m_DiagRequests, 250);
	            }
	            catch (Exception)
	            {
	            }
	        }
        }

	    /// <summary>
	    /// Height is capped at the tab height minus 20 and the panel is centred 10 px from the top.
	    /// Anchored only top and bottom, it stretches vertically but keeps its width. It starts
	    /// with 1024 zero bytes at address 0.
	    /// </summary>
	    private void CreateDmaHexDialog()
	    {
	        hexEditPanel = new HexEditPanel();
            hexEditPanel.Height = Math.Min(hexEditPanel.Height, tabHex.Height - 20);
            hexEditPanel.Location = new Point((tabHex.Width - hexEditPanel.Width)/2, 10);
            hexEditPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;

	        hexEditPanel.SetContent(new byte[1024], 0, hexViewTotal);

            hexEditPanel.PageChanged += new EventHandler(hexEditPanel_PageChanged);
	        hexEditPanel.WriteMemory += new WriteMemoryEventHandler(MemoryHexControl_WriteContent);

            tabHex.Controls.Add(hexEditPanel);
	    }
	    /// <summary>
	    /// Gives keyboard focus to the hex panel whenever the hex tab page gets focus.
	    /// </summary>
	    void tabControl1_PageGotFocus(object sender, EventArgs e)
		{
			if (tabHex.Selected && hexEditPanel != null)
				hexEditPanel.Focus();
		}

	    /// <summary>
	    /// Periodic requests are stopped and requestSet set to -1 so late results for the old page
	    /// are dropped. The new page is then read at once, and request 0 is re-registered with the
	    /// new offset and size.
	    /// </summary>
	    void hexEditPanel_PageChanged(object sender, EventArgs e)
	    {
	        if (IoForm.Instance == null)
                return;

            if (!tabHex.Selected)
                return;
	        IDiagnoseProvider diagProvider = IoForm.Instance.GetDiagProvider();

            if (diagProvider != null &&
                m_DiagRequests != null &&
                m_DiagRequests.Length > 0 &&
                m_DiagRequests[0] != null)
            {
                requestSet = -1;
                diagProvider.ClearRequests();
                byte[] val = diagProvider.ReadMemory(m_DiagRequests[0].Id, hexEditPanel.PageBegAddress, hexEditPanel.PageSize);
                if (val != null)
                {
                    this.hexEditPanel.UpdatePageContent(val, 0, val.Length, 0, this.hexEditPanel.PageBegAddress);
                }

                m_DiagRequests[0].Offset = hexEditPanel.PageBegAddress;
                m_DiagRequests[0].Size = hexEditPanel.PageSize;
                requestSet = diagProvider.SetRequests(m_DiagRequests, 250);
            }
        }

        /// <summary>
        /// Writes edited bytes to the same memory id the view reads (interface id with bit 0 set),
        /// starting at address source; null or empty data is not sent.
        /// </summary>
        void MemoryHexControl_WriteContent(int source, byte[] data)
		{
			IDiagnoseProvider diagProvider = IoForm.Instance.GetDiagProvider();
			if (diagProvider != null && data != null && data.Length != 0)
			{
				int lInterface = (int)treeItems.PhysId;
				diagProvider.WriteMemory(lInterface | 1, source, data);
			}
		}
		#endregion

		/// <summary>
		/// Position is 0 for the DMA reset button and 1 for the link reset button; the PhysId is
		/// then passed as an int command argument. Failures are swallowed.
		/// </summary>
		void btResetDmaCounters_Click(object sender, EventArgs e)
		{
			IDiagnoseProvider2 diagProvider = IoForm.Instance.GetDiagProvider() as IDiagnoseProvider2;
			if (diagProvider == null)
				return;
			try
			{
				PhysId interfaceNumber = treeItems.PhysId;
				interfaceNumber.Position = sender == btResetDmaCounters ? 0 : 1;
				diagProvider.DoCommand(DiagCommandType.ResetPlusControlCounters, (int)interfaceNumber);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// May be called from a provider thread, so it re-invokes itself on the UI thread. It
		/// restores cursors and re-enables the test button and validation box, and clears the
		/// node's error only on success.
		/// </summary>
		public void DiagnoseEnd(bool failed)
		{
			try
			{
				if (InvokeRequired)
				{
					Invoke(new Action<bool>(DiagnoseEnd), failed);
					return;
				}
				IoForm.Instance.Cursor = Cursors.Default;
				messageForm.Cursor = Cursors.Default;
				btTestConn.Enabled = true;
                QualeliaMessageFormsCollection.Instance.EnableValidateTextBox(true);
				if (!failed)
                    QualeliaMessageFormsCollection.Instance.ClearError(treeItems.ConfigData as SPConnectorControlIoConfigData);
			}
			catch (Exception)
			{
			}
		}
        /// <summary>
        /// Uses the same UI-thread marshalling as DiagnoseEnd, via the AddDiagnoseMessage delegate.
        /// </summary>
        public void AddDiagMessage(qualeliaMessageType type, string text, bool focus)
		{
			if (InvokeRequired)
			{
				Invoke(new AddDiagnoseMessage(AddDiagMessage), type, text, focus);
				return;
			}
			messageForm.AddDiagMessage(type, text, focus);
		}
		/// <summary>
		/// A MarshalByRefObject, so it can be passed by reference across a remoting boundary. It
		/// forwards reports to the control and remembers whether any of them was an error.
		/// </summary>
		private class OwnCallBack : MarshalByRefObject, IQualeliaCallback
		{
			private FobPlusControlInterfaceLinkControl m_Parent;
			private bool m_Failed;
			public OwnCallBack(FobPlusControlInterfaceLinkControl fob_parent)
			{
				m_Parent = fob_parent;
				m_Failed = false;
			}
			/// <summary>
			/// The parent is dropped after the first call, so DiagnoseEnd runs at most once per
			/// callback.
			/// </summary>
			public void Finished()
			{
				if (m_Parent != null)
					m_Parent.DiagnoseEnd(m_Failed);
				m_Parent = null;
			}
			public void Report(qualeliaMessageType type, string message, bool focus)
			{
				if (m_Parent != null)
					m_Parent.AddDiagMessage(type, message, focus);
				// The failure flag is set even after Finished, but it no longer has any effect
				// then.
				if (type == qualeliaMessageType.Error)
					m_Failed = true;
			}
		}

		private delegate void AddDiagnoseMessage(qualeliaMessageType type, string text, bool focus);

		/// <summary>
		/// The button is disabled first. Each early exit calls Finished to re-enable it: no
		/// provider, a command returning false, or an exception, which is first reported as an
		/// Error so the run counts as failed.
		/// </summary>
		void btTestConn_Click(object sender, EventArgs e)
		{
			IQualeliaCallback callback = new OwnCallBack(this);
			btTestConn.Enabled = false;
			IDiagnoseProvider2 diagProvider = IoForm.Instance.GetDiagProvider(true) as IDiagnoseProvider2;
			if (diagProvider == null)
			{
				callback.Finished();
				return;
			}

			//Show a wait cursor
			IoForm.Instance.Cursor = Cursors.WaitCursor;
			messageForm.Cursor = Cursors.WaitCursor;
			messageForm.Clear();
			try
			{
				// Only the interface number is passed here, not the full PhysId used by the other
				// requests.
				CPlusControlConnectionArgs arg = new CPlusControlConnectionArgs(treeItems.PhysId.InterfaceNr, callback);
				if (!diagProvider.DoCommand(DiagCommandType.TestPlusControlConnection, arg))
				{
					callback.Finished();
				}
			}
			catch (Exception ex)
			{
				callback.Report(qualeliaMessageType.Error, ex.Message, false);
				callback.Finished();
			}
		}
    }
}
