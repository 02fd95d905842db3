/*
 * Shows diagnostics for a PCMCIA interface module on two tabs: read-only identity and status
 * fields, and a hex view of the module's memory from 0x0 to 0x30FF. SetDescriptionParameters must
 * supply the document whose Id names the target module. UpdateDiagnose then reads identity and
 * memory once and registers three repeating requests with the diagnose provider. UpdateControl
 * receives their results and fills the text boxes and the hex view. Moving or editing the hex view
 * re-registers the requests or writes memory back through the provider.
 */
#pragma warning disable CS0436
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Utility;
using qualelia.IoConfiguration;
using qualelia.Client;

namespace qualelia
{
	public partial class PcmciaInterfaceControl : UserControl, IIoManagerMemoryControl, IIoManagerFileControl
    {
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox tbEE;
        private System.Windows.Forms.TextBox tbEB;
        private System.Windows.Forms.TextBox tbE8;
        private System.Windows.Forms.TextBox tbE5;
        private System.Windows.Forms.TextBox tbCommErr;
        private System.Windows.Forms.TextBox tbInactivity;
        private System.Windows.Forms.TextBox tbChainCount;
        private System.Windows.Forms.TextBox tbChainErrors;
        private System.Windows.Forms.TextBox tbVer2;
        private System.Windows.Forms.TextBox tbVer1;
        private System.Windows.Forms.TextBox tbMode;
        private System.Windows.Forms.TextBox tbBaud;
        private System.Windows.Forms.TextBox tbTestPat;
        private System.Windows.Forms.TextBox tbComp;
        private System.Windows.Forms.TextBox tbFW;
        private System.Windows.Forms.TextBox tbHW;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.PictureBox pictureBox1;
		private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
		private Crownwood.DotNetMagic.Controls.TabPage tabInfo;
		private Crownwood.DotNetMagic.Controls.TabPage tabHex;
		private HexTableControl hexTableControl1;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		 private Container components = null;

		/// <summary>
		/// Document whose Id is the target for every read, write and request; it stays null until
		/// SetDescriptionParameters runs.
		/// </summary>
		private IDoc m_ioDoc;
		/// <summary>
		/// Id of the latest request set; UpdateControl drops any result carrying a different id, so
		/// results from an earlier registration are ignored.
		/// </summary>
		private int m_diagnoseRequestId = -1;
		/// <summary>
		/// 3 * 4096 + 256 = 12544 bytes. This is the same length UpdateDiagnose reads from offset
		/// 0, so the hex table shows a zeroed buffer of the final size until the first read.
		/// </summary>
		byte[] m_memory = new byte[3 * 4096 + 256];
		/// <summary>
		/// Slot 0 holds status bytes, slot 1 holds config bytes and slot 2 holds the hex view
		/// window; the slots stay null until UpdateDiagnose fills them.
		/// </summary>
		DiagnoseRequest[] m_requests = new DiagnoseRequest[3];

		public PcmciaInterfaceControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			var assembly = typeof(PcmciaInterfaceControl).Assembly;
			var resourceNames = assembly.GetManifestResourceNames();

			Bitmap pcmciaPic = qualelia.Client.IoManager.Shared.LoadEmbeddedImage("PCMCIA-F.jpg");

			pictureBox1.Image = pcmciaPic;

			cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);
            tabControl1.SelectedIndex = 0;

		    tabControl1.ImageList = SignalTreeImageList.List;
            tabInfo.ImageIndex = 57;
            tabHex.ImageIndex = 56;

            // initialize hextable
		    hexTableControl1 = new HexTableControl();
            // The hex table is built here rather than in InitializeComponent, so its size,
            // position and event wiring must all be set before it is added to tabHex.
            hexTableControl1.Height = Math.Min(hexTableControl1.Height, tabHex.Height - 20 /* tabcontrol render spills over */);
            hexTableControl1.Location = new Point(95, 10); // width (+ space) of grouphbox col 1
            hexTableControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom; // still needs left border
            hexTableControl1.SetMemory(m_memory);
            hexTableControl1.WriteLocation += new EventHandler(hexTableControl1_WriteLocation);
            hexTableControl1.WriteMemory += new WriteMemoryHandler(hexTableControl1_WriteMemory);
            tabHex.Controls.Add(hexTableControl1);

            tabControl1.PageGotFocus += new EventHandler(tabControl1_PageGotFocus);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PcmciaInterfaceControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbEE = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.tbEB = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbE8 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbE5 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbCommErr = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbInactivity = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbVer1 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbChainErrors = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbChainCount = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbTestPat = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbBaud = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbMode = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbVer2 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tbComp = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.tbFW = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.tbHW = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabInfo = new Crownwood.DotNetMagic.Controls.TabPage();
            this.tabHex = new Crownwood.DotNetMagic.Controls.TabPage();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.groupBox1.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.tbEE,
            this.label13,
            this.tbEB,
            this.label12,
            this.tbE8,
            this.label11,
            this.tbE5,
            this.label10,
            this.tbCommErr,
            this.label9,
            this.tbInactivity,
            this.label8,
            this.tbVer1,
            this.label7,
            this.tbChainErrors,
            this.label6,
            this.tbChainCount,
            this.label5,
            this.tbTestPat,
            this.label4,
            this.tbBaud,
            this.label3,
            this.tbMode,
            this.label2,
            this.tbVer2,
            this.label1});
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tbEE
            // 
            this.tbEE.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.tbEE.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.tbEE, "tbEE");
            this.tbEE.Name = "tbEE";
            this.tbEE.ReadOnly = true;
            // 
            // label13
            // 
            this.label13.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.label13.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // tbEB
            // 
            this.tbEB.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.tbEB.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.tbEB, "tbEB");
            this.tbEB.Name = "tbEB";
            this.tbEB.ReadOnly = true;
            // 
            // label12
            // 
            this.label12.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.label12.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // tbE8
            // 
            this.tbE8.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.tbE8.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.tbE8, "tbE8");
            this.tbE8.Name = "tbE8";
            this.tbE8.ReadOnly = true;
            // 
            // label11
            // 
            this.label11.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.label11.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // tbE5
            // 
            this.tbE5.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.tbE5.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.tbE5, "tbE5");
            this.tbE5.Name = "tbE5";
            this.tbE5.ReadOnly = true;
            // 
            // label10
            // 
            this.label10.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.label10.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // tbCommErr
            // 
            this.tbCommErr.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.tbCommErr.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.tbCommErr, "tbCommErr");
            this.tbCommErr.Name = "tbCommErr";
            this.tbCommErr.ReadOnly = true;
            // 
            // label9
            // 
            this.label9.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.label9.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // tbInactivity
            // 
            this.tbInactivity.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.tbInactivity.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.tbInactivity, "tbInactivity");
            this.tbInactivity.Name = "tbInactivity";
            this.tbInactivity.ReadOnly = true;
            // 
            // label8
            // 
            this.label8.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.label8.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // tbVer1
            // 
            this.tbVer1.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.tbVer1.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.tbVer1, "tbVer1");
            this.tbVer1.Name = "tbVer1";
            this.tbVer1.ReadOnly = true;
            // 
            // label7
            // 
            this.label7.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.label7.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbChainErrors
            // 
            this.tbChainErrors.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.tbChainErrors.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.tbChainErrors, "tbChainErrors");
            this.tbChainErrors.Name = "tbChainErrors";
            this.tbChainErrors.ReadOnly = true;
            // 
            // label6
            // 
            this.label6.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.label6.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbChainCount
            // 
            this.tbChainCount.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.tbChainCount.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.tbChainCount, "tbChainCount");
            this.tbChainCount.Name = "tbChainCount";
            this.tbChainCount.ReadOnly = true;
            // 
            // label5
            // 
            this.label5.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.label5.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbTestPat
            // 
            this.tbTestPat.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.tbTestPat.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.tbTestPat, "tbTestPat");
            this.tbTestPat.Name = "tbTestPat";
            this.tbTestPat.ReadOnly = true;
            // 
            // label4
            // 
            this.label4.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.label4.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbBaud
            // 
            this.tbBaud.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.tbBaud.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.tbBaud, "tbBaud");
            this.tbBaud.Name = "tbBaud";
            this.tbBaud.ReadOnly = true;
            // 
            // label3
            // 
            this.label3.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.label3.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbMode
            // 
            this.tbMode.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.tbMode.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.tbMode, "tbMode");
            this.tbMode.Name = "tbMode";
            this.tbMode.ReadOnly = true;
            // 
            // label2
            // 
            this.label2.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.label2.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbVer2
            // 
            this.tbVer2.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.tbVer2.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.tbVer2, "tbVer2");
            this.tbVer2.Name = "tbVer2";
            this.tbVer2.ReadOnly = true;
            // 
            // label1
            // 
            this.label1.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.label1.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox2
            // 
            this.groupBox2.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.groupBox2.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.pictureBox1,
            this.tbComp,
            this.label14,
            this.tbFW,
            this.label21,
            this.tbHW,
            this.label19});
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.pictureBox1.AccessibleName = IOManagerResources.JetNetInformation;
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // tbComp
            // 
            this.tbComp.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.tbComp.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.tbComp, "tbComp");
            this.tbComp.Name = "tbComp";
            this.tbComp.ReadOnly = true;
            // 
            // label14
            // 
            this.label14.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.label14.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // tbFW
            // 
            this.tbFW.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.tbFW.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.tbFW, "tbFW");
            this.tbFW.Name = "tbFW";
            this.tbFW.ReadOnly = true;
            // 
            // label21
            // 
            this.label21.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.label21.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // tbHW
            // 
            this.tbHW.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.tbHW.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.tbHW, "tbHW");
            this.tbHW.Name = "tbHW";
            this.tbHW.ReadOnly = true;
            // 
            // label19
            // 
            this.label19.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.label19.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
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
            this.tabInfo,
            this.tabHex});
            this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
            this.tabControl1.TextTips = true;
            this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
            // 
            // tabInfo
            // 
            this.tabInfo.Controls.Add(this.groupBox2);
            this.tabInfo.Controls.Add(this.groupBox1);
            this.tabInfo.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabInfo.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabInfo.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabInfo, "tabInfo");
            this.tabInfo.Name = "tabInfo";
            this.tabInfo.SelectBackColor = System.Drawing.Color.Empty;
            this.tabInfo.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabInfo.SelectTextColor = System.Drawing.Color.Empty;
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
            // PcmciaInterfaceControl
            // 
            this.AccessibleDescription = IOManagerResources.JetNetInformation;
            this.AccessibleName = IOManagerResources.JetNetInformation;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "PcmciaInterfaceControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabInfo.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Any exception, such as a null m_ioDoc or a failed read, is swallowed. If the identity
		/// read returns null, the method exits before registering requests, and m_diagnoseRequestId
		/// keeps its earlier value.
		/// </summary>
		public void UpdateDiagnose(IDiagnoseProvider diagnoser)
		{
			try
			{
				int target = (int)m_ioDoc.Id; // the moduleID / rackID / boardID of the PCMCMIA DP
				// 8 * 1024 + 256 = 8448. The 26 bytes read are split below as 10 + 6 + 10 at
				// offsets 0, 10 and 16.
				byte[] serialMem = diagnoser.ReadMemory(target, 8 * 1024 + 256, 26); // 0x2100
				if (serialMem == null) return;

				tbComp.Text = TextHelper.AsciiBytesToString(serialMem, 0, 10);
				tbHW.Text = TextHelper.AsciiBytesToString(serialMem, 10, 6);
				tbFW.Text = TextHelper.AsciiBytesToString(serialMem, 16, 10);

				m_memory = diagnoser.ReadMemory(target, 0, 3 * 4096 + 256); // 0x0 - 0x30FF viewed in HexView
				this.hexTableControl1.SetMemory(m_memory);

				m_requests = new DiagnoseRequest[3];

				m_requests[0] = new DiagnoseRequest();
				m_requests[0].RequestType = DiagnoseRequestType.AllMemory;
				m_requests[0].Id = target;
				m_requests[0].Offset = 2048; // 0x800 status memory
				m_requests[0].Size = 22;

				m_requests[1] = new DiagnoseRequest();
				m_requests[1].RequestType = DiagnoseRequestType.AllMemory;
				m_requests[1].Id = target;
				m_requests[1].Offset = 8320; // 0x2080 config + nav
				m_requests[1].Size = 2;

				m_requests[2] = new DiagnoseRequest();
				m_requests[2].RequestType = DiagnoseRequestType.MemoryRange;
				m_requests[2].Id = target;
				// The third request follows whatever window the hex table currently shows.
				// hexTableControl1_WriteLocation updates this slot whenever that window moves.
				m_requests[2].Offset = hexTableControl1.Location_;
				m_requests[2].Size = hexTableControl1.Count;

				m_diagnoseRequestId = diagnoser.SetRequests(m_requests, 250);
			}
			catch (Exception)
			{
			}
		}

		public void UpdateControl(string applicationName, int requestId, object[] parameters)
		{
			// Stale or unrelated callbacks are rejected, and so is every callback while no request
			// set has been registered.
			if (requestId != m_diagnoseRequestId) return;

			// parameters[0] answers m_requests[0], the 22 status bytes. The highest index read
			// below is 21.
			byte[] data1 = parameters[0] as byte[];
			if (data1 != null)
			{
				tbE5.Text = BitConverter.ToUInt16(data1, 0).ToString();
				tbE8.Text = BitConverter.ToUInt16(data1, 2).ToString();
				tbEB.Text = BitConverter.ToUInt16(data1, 4).ToString();
				tbEE.Text = BitConverter.ToUInt16(data1, 6).ToString();
				tbCommErr.Text = BitConverter.ToUInt16(data1, 10).ToString();
				tbInactivity.Text = BitConverter.ToUInt16(data1, 12).ToString();
				tbChainCount.Text = data1[16].ToString();
				tbChainErrors.Text = data1[17].ToString();
				// The high byte is printed first, and each byte is zero-padded to two digits; for
				// example, byte 18 = 5 and byte 19 = 1 give "01.05".
				tbVer2.Text = string.Format("{0}.{1}", data1[19].ToString("d2"), data1[18].ToString("d2"));
				tbVer1.Text = string.Format("{0}.{1}", data1[21].ToString("d2"), data1[20].ToString("d2"));
			}

			byte[] data0 = parameters[1] as byte[];
			if (data0 != null)
			{
				// Each field is decoded from one bit of the first config byte; for example, 0x84
				// gives "real", "2 Mbit" and a test pattern of "0".
				tbMode.Text = ((data0[0] & 0x80) != 0) ? "real" : "integer";
				tbBaud.Text = ((data0[0] & 0x04) != 0) ? "2 Mbit" : "3.3 Mbit";
				tbTestPat.Text = ((data0[0] & 0x10) != 0) ? "1" : "0";
			}

			byte[] data2 = parameters[2] as byte[];
			// The hex window is only refreshed while its tab is shown. The offset passed is the
			// window start that was requested, which places the bytes at their addresses.
			if (data2 != null && this.tabHex.Visible)
			{
				hexTableControl1.UpdateMemory(data2, 0, data2.Length, m_requests[2].Offset);
			}
		}

		public void RefreshContents()
		{
		}

		/// <summary>
		/// If control is an IoConfigControl, its document is used; otherwise control itself is
		/// taken as the document. If it is neither, m_ioDoc becomes null.
		/// </summary>
		public void SetDescriptionParameters(object control, object controlRectangle)
		{
			IoConfigControl ioConfigControl = control as IoConfigControl;
			if (ioConfigControl == null)
			{
				m_ioDoc = control as IDoc; // has no rectangle, so assume old version of control
				return;
			}
			m_ioDoc = ioConfigControl.IoConfigDocument as IDoc;

		}

		private void tabControl1_PageGotFocus(object sender, EventArgs e)
		{
			// Gives keyboard focus to the hex table when its page is activated.
			if (this.tabHex.Selected && hexTableControl1 != null)
			{
				hexTableControl1.Focus();
			}
		}

		/// <summary>
		/// Re-registers all three requests with the new hex window and takes the new id, so results
		/// for the old window are then dropped. This does nothing until UpdateDiagnose has filled
		/// m_requests.
		/// </summary>
		private void hexTableControl1_WriteLocation(object sender, EventArgs e)
		{
			IDiagnoseProvider diagnoser = MainWindow.Window.GetDiagnoseProvider(false);
			if (diagnoser != null && m_requests != null && m_requests[2] != null)
			{
				m_requests[2].Offset = this.hexTableControl1.Location_;
				m_requests[2].Size = this.hexTableControl1.Count;
				m_diagnoseRequestId = diagnoser.SetRequests(m_requests, 250);
			}

		}

		private void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
		{
			// Clears the hex table's selection whenever another page becomes active.
			if (newPage != tabHex && this.hexTableControl1 != null)
			{
				hexTableControl1.Unselect();
			}
		}

		/// <summary>
		/// Forwards edits made in the hex table to the module at the given offset. Null or empty
		/// data is ignored.
		/// </summary>
		void hexTableControl1_WriteMemory(int offset, byte[] data)
		{
			IDiagnoseProvider diagnoser = MainWindow.Window.GetDiagnoseProvider(false);
			if (diagnoser != null && data != null && data.Length > 0)
			{
				int target = (int)this.m_ioDoc.Id; // the moduleID / rackID / boardID of the PCMCMIA DP
				diagnoser.WriteMemory(target, offset, data);
			}
		}
    }

    /// <summary>
    /// Pairs a module with a display state, which starts at OpenLocking.
    /// </summary>
    class ModuleTagWithDisplayState
    {
        public ModuleType module;
        public ModuleTagDisplayState displayState;

        public ModuleTagWithDisplayState(ModuleType pcmciaModule)
        {
            module = pcmciaModule;
            displayState = ModuleTagDisplayState.OpenLocking;
        }
    }

    /// <summary>
    /// Pairs a module coupler with a display state, which starts at OpenLocking.
    /// </summary>
    class ModuleTagWithDisplayState2
    {
        public ModuleCoupler module;
        public ModuleTagDisplayState displayState;

        public ModuleTagWithDisplayState2(ModuleCoupler module)
        {
            this.module = module;
            displayState = ModuleTagDisplayState.OpenLocking;
        }
    }
}
