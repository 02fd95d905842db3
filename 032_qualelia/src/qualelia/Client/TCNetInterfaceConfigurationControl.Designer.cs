using qualelia.Utility;

namespace qualelia.Client
{
	partial class TCNetInterfaceConfigurationControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
				ClientApp.ViewParent.ConfigurationChanged -= new System.EventHandler(ControlsChanged);
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TCNetInterfaceConfigurationControl));
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabConfig = new Crownwood.DotNetMagic.Controls.TabPage();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lbASPMWarning = new System.Windows.Forms.Label();
            this.pnlAddressbook = new System.Windows.Forms.Panel();
            this.gbAddrBook = new System.Windows.Forms.GroupBox();
            this.ckUseAdbComments = new System.Windows.Forms.CheckBox();
            this.btBrowseFolder = new System.Windows.Forms.Button();
            this.tbStructFolder = new System.Windows.Forms.TextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.btOpenAddressBook = new System.Windows.Forms.Button();
            this.label28 = new System.Windows.Forms.Label();
            this.btBrowseFile = new System.Windows.Forms.Button();
            this.label29 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.tbPassDummy = new System.Windows.Forms.TextBox();
            this.tbSymbolFile = new System.Windows.Forms.TextBox();
            this.tbUserName = new System.Windows.Forms.TextBox();
            this.pnlTC1gNetwSettings = new System.Windows.Forms.Panel();
            this.gbTC1gNetwSettings = new System.Windows.Forms.GroupBox();
            this.label31 = new System.Windows.Forms.Label();
            this.numTC1gNumJtgi = new System.Windows.Forms.NumericUpDown();
            this.numTC1gNumUtgh = new System.Windows.Forms.NumericUpDown();
            this.numTC1gNumTg = new System.Windows.Forms.NumericUpDown();
            this.numTC1gMaxUtghJtgiDist = new System.Windows.Forms.NumericUpDown();
            this.label32 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.numTC1gLoopTotalExt = new System.Windows.Forms.NumericUpDown();
            this.numTC1gMaxNodeDist = new System.Windows.Forms.NumericUpDown();
            this.numTC1gLoScan = new System.Windows.Forms.NumericUpDown();
            this.numTC1gMidScan = new System.Windows.Forms.NumericUpDown();
            this.numTC1gHiScan = new System.Windows.Forms.NumericUpDown();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.pnlTC100NetwSettings = new System.Windows.Forms.Panel();
            this.gbTC100NetwSettings = new System.Windows.Forms.GroupBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.numTC100MaxRepeater = new System.Windows.Forms.NumericUpDown();
            this.numTC100MaxNodeDist = new System.Windows.Forms.NumericUpDown();
            this.numTC100LoScan = new System.Windows.Forms.NumericUpDown();
            this.numTC100MidScan = new System.Windows.Forms.NumericUpDown();
            this.numTC100HiScan = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.pnlHWSettings = new System.Windows.Forms.Panel();
            this.gbHWSettings = new System.Windows.Forms.GroupBox();
            this.pnlGeneralHWSettings = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.tbHwVer = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbApiVer = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbRotSwitch = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbLogicalId = new System.Windows.Forms.TextBox();
            this.tbCardType = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbDriverVer = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlPCIExHWSettings = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.tbFpgaVer = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbDipSwitch = new System.Windows.Forms.TextBox();
            this.tabStation = new Crownwood.DotNetMagic.Controls.TabPage();
            this.tabBlocks = new Crownwood.DotNetMagic.Controls.TabPage();
            this.tabDiagnose = new Crownwood.DotNetMagic.Controls.TabPage();
            this.pnlScanBlockList = new System.Windows.Forms.Panel();
            this.gridCtrlDiag = new DevExpress.XtraGrid.GridControl();
            this.gridViewDiag = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colUpdTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colActTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMaxTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMinTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTotalSize = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colScanBlocks = new DevExpress.XtraGrid.Columns.GridColumn();
            this.pnlResetTiming = new System.Windows.Forms.Panel();
            this.btResetTiming = new System.Windows.Forms.Button();
            this.pnlASPMWarning = new System.Windows.Forms.Panel();
            this.tabControl1.SuspendLayout();
            this.tabConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.pnlAddressbook.SuspendLayout();
            this.gbAddrBook.SuspendLayout();
            this.pnlTC1gNetwSettings.SuspendLayout();
            this.gbTC1gNetwSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTC1gNumJtgi)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC1gNumUtgh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC1gNumTg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC1gMaxUtghJtgiDist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC1gLoopTotalExt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC1gMaxNodeDist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC1gLoScan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC1gMidScan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC1gHiScan)).BeginInit();
            this.pnlTC100NetwSettings.SuspendLayout();
            this.gbTC100NetwSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTC100MaxRepeater)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC100MaxNodeDist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC100LoScan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC100MidScan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC100HiScan)).BeginInit();
            this.pnlHWSettings.SuspendLayout();
            this.gbHWSettings.SuspendLayout();
            this.pnlGeneralHWSettings.SuspendLayout();
            this.pnlPCIExHWSettings.SuspendLayout();
            this.tabDiagnose.SuspendLayout();
            this.pnlScanBlockList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCtrlDiag)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDiag)).BeginInit();
            this.pnlResetTiming.SuspendLayout();
            this.pnlASPMWarning.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.MediaPlayerDockSides = false;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.OfficeDockSides = false;
            this.tabControl1.PositionTop = true;
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowDropSelect = false;
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabConfig,
            this.tabStation,
            this.tabBlocks,
            this.tabDiagnose});
            this.tabControl1.TextTips = true;
            this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
            // 
            // tabConfig
            // 
            this.tabConfig.Controls.Add(this.pnlASPMWarning);
            this.tabConfig.Controls.Add(this.pnlAddressbook);
            this.tabConfig.Controls.Add(this.pnlTC1gNetwSettings);
            this.tabConfig.Controls.Add(this.pnlTC100NetwSettings);
            this.tabConfig.Controls.Add(this.pnlHWSettings);
            this.tabConfig.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabConfig.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabConfig.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabConfig, "tabConfig");
            this.tabConfig.Name = "tabConfig";
            this.tabConfig.SelectBackColor = System.Drawing.Color.Empty;
            this.tabConfig.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabConfig.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::qualelia.Client.IOManagerResources.Warning;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // lbASPMWarning
            // 
            resources.ApplyResources(this.lbASPMWarning, "lbASPMWarning");
            this.lbASPMWarning.Name = "lbASPMWarning";
            // 
            // pnlAddressbook
            // 
            this.pnlAddressbook.Controls.Add(this.gbAddrBook);
            resources.ApplyResources(this.pnlAddressbook, "pnlAddressbook");
            this.pnlAddressbook.Name = "pnlAddressbook";
            // 
            // gbAddrBook
            // 
            this.gbAddrBook.Controls.Add(this.ckUseAdbComments);
            this.gbAddrBook.Controls.Add(this.btBrowseFolder);
            this.gbAddrBook.Controls.Add(this.tbStructFolder);
            this.gbAddrBook.Controls.Add(this.label36);
            this.gbAddrBook.Controls.Add(this.btOpenAddressBook);
            this.gbAddrBook.Controls.Add(this.label28);
            this.gbAddrBook.Controls.Add(this.btBrowseFile);
            this.gbAddrBook.Controls.Add(this.label29);
            this.gbAddrBook.Controls.Add(this.label30);
            this.gbAddrBook.Controls.Add(this.tbPassDummy);
            this.gbAddrBook.Controls.Add(this.tbSymbolFile);
            this.gbAddrBook.Controls.Add(this.tbUserName);
            resources.ApplyResources(this.gbAddrBook, "gbAddrBook");
            this.gbAddrBook.Name = "gbAddrBook";
            this.gbAddrBook.TabStop = false;
            // 
            // ckUseAdbComments
            // 
            resources.ApplyResources(this.ckUseAdbComments, "ckUseAdbComments");
            this.ckUseAdbComments.Name = "ckUseAdbComments";
            this.ckUseAdbComments.UseVisualStyleBackColor = true;
            // 
            // btBrowseFolder
            // 
            resources.ApplyResources(this.btBrowseFolder, "btBrowseFolder");
            this.btBrowseFolder.Name = "btBrowseFolder";
            this.btBrowseFolder.UseVisualStyleBackColor = true;
            this.btBrowseFolder.Click += new System.EventHandler(this.OpenStructFilesFolder);
            // 
            // tbStructFolder
            // 
            resources.ApplyResources(this.tbStructFolder, "tbStructFolder");
            this.tbStructFolder.Name = "tbStructFolder";
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.Name = "label36";
            // 
            // btOpenAddressBook
            // 
            resources.ApplyResources(this.btOpenAddressBook, "btOpenAddressBook");
            this.btOpenAddressBook.Name = "btOpenAddressBook";
            this.btOpenAddressBook.UseVisualStyleBackColor = true;
            this.btOpenAddressBook.Click += new System.EventHandler(this.btOpenAddressbookEditor_Click);
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // btBrowseFile
            // 
            resources.ApplyResources(this.btBrowseFile, "btBrowseFile");
            this.btBrowseFile.Name = "btBrowseFile";
            this.btBrowseFile.UseVisualStyleBackColor = true;
            this.btBrowseFile.Click += new System.EventHandler(this.btBrowseFile_Click);
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            // 
            // tbPassDummy
            // 
            resources.ApplyResources(this.tbPassDummy, "tbPassDummy");
            this.tbPassDummy.Name = "tbPassDummy";
            this.tbPassDummy.UseSystemPasswordChar = true;
            // 
            // tbSymbolFile
            // 
            resources.ApplyResources(this.tbSymbolFile, "tbSymbolFile");
            this.tbSymbolFile.Name = "tbSymbolFile";
            // 
            // tbUserName
            // 
            resources.ApplyResources(this.tbUserName, "tbUserName");
            this.tbUserName.Name = "tbUserName";
            // 
            // pnlTC1gNetwSettings
            // 
            this.pnlTC1gNetwSettings.Controls.Add(this.gbTC1gNetwSettings);
            resources.ApplyResources(this.pnlTC1gNetwSettings, "pnlTC1gNetwSettings");
            this.pnlTC1gNetwSettings.Name = "pnlTC1gNetwSettings";
            // 
            // gbTC1gNetwSettings
            // 
            this.gbTC1gNetwSettings.Controls.Add(this.label31);
            this.gbTC1gNetwSettings.Controls.Add(this.numTC1gNumJtgi);
            this.gbTC1gNetwSettings.Controls.Add(this.numTC1gNumUtgh);
            this.gbTC1gNetwSettings.Controls.Add(this.numTC1gNumTg);
            this.gbTC1gNetwSettings.Controls.Add(this.numTC1gMaxUtghJtgiDist);
            this.gbTC1gNetwSettings.Controls.Add(this.label32);
            this.gbTC1gNetwSettings.Controls.Add(this.label33);
            this.gbTC1gNetwSettings.Controls.Add(this.label34);
            this.gbTC1gNetwSettings.Controls.Add(this.label35);
            this.gbTC1gNetwSettings.Controls.Add(this.label27);
            this.gbTC1gNetwSettings.Controls.Add(this.label18);
            this.gbTC1gNetwSettings.Controls.Add(this.label19);
            this.gbTC1gNetwSettings.Controls.Add(this.label20);
            this.gbTC1gNetwSettings.Controls.Add(this.label21);
            this.gbTC1gNetwSettings.Controls.Add(this.numTC1gLoopTotalExt);
            this.gbTC1gNetwSettings.Controls.Add(this.numTC1gMaxNodeDist);
            this.gbTC1gNetwSettings.Controls.Add(this.numTC1gLoScan);
            this.gbTC1gNetwSettings.Controls.Add(this.numTC1gMidScan);
            this.gbTC1gNetwSettings.Controls.Add(this.numTC1gHiScan);
            this.gbTC1gNetwSettings.Controls.Add(this.label22);
            this.gbTC1gNetwSettings.Controls.Add(this.label23);
            this.gbTC1gNetwSettings.Controls.Add(this.label24);
            this.gbTC1gNetwSettings.Controls.Add(this.label25);
            this.gbTC1gNetwSettings.Controls.Add(this.label26);
            resources.ApplyResources(this.gbTC1gNetwSettings, "gbTC1gNetwSettings");
            this.gbTC1gNetwSettings.Name = "gbTC1gNetwSettings";
            this.gbTC1gNetwSettings.TabStop = false;
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // numTC1gNumJtgi
            // 
            resources.ApplyResources(this.numTC1gNumJtgi, "numTC1gNumJtgi");
            this.numTC1gNumJtgi.Name = "numTC1gNumJtgi";
            // 
            // numTC1gNumUtgh
            // 
            resources.ApplyResources(this.numTC1gNumUtgh, "numTC1gNumUtgh");
            this.numTC1gNumUtgh.Name = "numTC1gNumUtgh";
            // 
            // numTC1gNumTg
            // 
            resources.ApplyResources(this.numTC1gNumTg, "numTC1gNumTg");
            this.numTC1gNumTg.Name = "numTC1gNumTg";
            // 
            // numTC1gMaxUtghJtgiDist
            // 
            resources.ApplyResources(this.numTC1gMaxUtghJtgiDist, "numTC1gMaxUtghJtgiDist");
            this.numTC1gMaxUtghJtgiDist.Name = "numTC1gMaxUtghJtgiDist";
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.Name = "label35";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // numTC1gLoopTotalExt
            // 
            resources.ApplyResources(this.numTC1gLoopTotalExt, "numTC1gLoopTotalExt");
            this.numTC1gLoopTotalExt.Name = "numTC1gLoopTotalExt";
            // 
            // numTC1gMaxNodeDist
            // 
            resources.ApplyResources(this.numTC1gMaxNodeDist, "numTC1gMaxNodeDist");
            this.numTC1gMaxNodeDist.Name = "numTC1gMaxNodeDist";
            // 
            // numTC1gLoScan
            // 
            resources.ApplyResources(this.numTC1gLoScan, "numTC1gLoScan");
            this.numTC1gLoScan.Name = "numTC1gLoScan";
            // 
            // numTC1gMidScan
            // 
            resources.ApplyResources(this.numTC1gMidScan, "numTC1gMidScan");
            this.numTC1gMidScan.Name = "numTC1gMidScan";
            // 
            // numTC1gHiScan
            // 
            resources.ApplyResources(this.numTC1gHiScan, "numTC1gHiScan");
            this.numTC1gHiScan.Name = "numTC1gHiScan";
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
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // pnlTC100NetwSettings
            // 
            this.pnlTC100NetwSettings.Controls.Add(this.gbTC100NetwSettings);
            resources.ApplyResources(this.pnlTC100NetwSettings, "pnlTC100NetwSettings");
            this.pnlTC100NetwSettings.Name = "pnlTC100NetwSettings";
            // 
            // gbTC100NetwSettings
            // 
            this.gbTC100NetwSettings.Controls.Add(this.label17);
            this.gbTC100NetwSettings.Controls.Add(this.label16);
            this.gbTC100NetwSettings.Controls.Add(this.label15);
            this.gbTC100NetwSettings.Controls.Add(this.label14);
            this.gbTC100NetwSettings.Controls.Add(this.numTC100MaxRepeater);
            this.gbTC100NetwSettings.Controls.Add(this.numTC100MaxNodeDist);
            this.gbTC100NetwSettings.Controls.Add(this.numTC100LoScan);
            this.gbTC100NetwSettings.Controls.Add(this.numTC100MidScan);
            this.gbTC100NetwSettings.Controls.Add(this.numTC100HiScan);
            this.gbTC100NetwSettings.Controls.Add(this.label13);
            this.gbTC100NetwSettings.Controls.Add(this.label12);
            this.gbTC100NetwSettings.Controls.Add(this.label11);
            this.gbTC100NetwSettings.Controls.Add(this.label10);
            this.gbTC100NetwSettings.Controls.Add(this.label9);
            resources.ApplyResources(this.gbTC100NetwSettings, "gbTC100NetwSettings");
            this.gbTC100NetwSettings.Name = "gbTC100NetwSettings";
            this.gbTC100NetwSettings.TabStop = false;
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
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // numTC100MaxRepeater
            // 
            resources.ApplyResources(this.numTC100MaxRepeater, "numTC100MaxRepeater");
            this.numTC100MaxRepeater.Name = "numTC100MaxRepeater";
            // 
            // numTC100MaxNodeDist
            // 
            resources.ApplyResources(this.numTC100MaxNodeDist, "numTC100MaxNodeDist");
            this.numTC100MaxNodeDist.Name = "numTC100MaxNodeDist";
            // 
            // numTC100LoScan
            // 
            resources.ApplyResources(this.numTC100LoScan, "numTC100LoScan");
            this.numTC100LoScan.Name = "numTC100LoScan";
            // 
            // numTC100MidScan
            // 
            resources.ApplyResources(this.numTC100MidScan, "numTC100MidScan");
            this.numTC100MidScan.Name = "numTC100MidScan";
            // 
            // numTC100HiScan
            // 
            resources.ApplyResources(this.numTC100HiScan, "numTC100HiScan");
            this.numTC100HiScan.Name = "numTC100HiScan";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // pnlHWSettings
            // 
            this.pnlHWSettings.Controls.Add(this.gbHWSettings);
            resources.ApplyResources(this.pnlHWSettings, "pnlHWSettings");
            this.pnlHWSettings.Name = "pnlHWSettings";
            // 
            // gbHWSettings
            // 
            this.gbHWSettings.Controls.Add(this.pnlGeneralHWSettings);
            this.gbHWSettings.Controls.Add(this.pnlPCIExHWSettings);
            resources.ApplyResources(this.gbHWSettings, "gbHWSettings");
            this.gbHWSettings.Name = "gbHWSettings";
            this.gbHWSettings.TabStop = false;
            // 
            // pnlGeneralHWSettings
            // 
            this.pnlGeneralHWSettings.Controls.Add(this.label7);
            this.pnlGeneralHWSettings.Controls.Add(this.tbHwVer);
            this.pnlGeneralHWSettings.Controls.Add(this.label6);
            this.pnlGeneralHWSettings.Controls.Add(this.tbApiVer);
            this.pnlGeneralHWSettings.Controls.Add(this.label3);
            this.pnlGeneralHWSettings.Controls.Add(this.tbRotSwitch);
            this.pnlGeneralHWSettings.Controls.Add(this.label2);
            this.pnlGeneralHWSettings.Controls.Add(this.tbLogicalId);
            this.pnlGeneralHWSettings.Controls.Add(this.tbCardType);
            this.pnlGeneralHWSettings.Controls.Add(this.label5);
            this.pnlGeneralHWSettings.Controls.Add(this.tbDriverVer);
            this.pnlGeneralHWSettings.Controls.Add(this.label1);
            resources.ApplyResources(this.pnlGeneralHWSettings, "pnlGeneralHWSettings");
            this.pnlGeneralHWSettings.Name = "pnlGeneralHWSettings";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbHwVer
            // 
            resources.ApplyResources(this.tbHwVer, "tbHwVer");
            this.tbHwVer.Name = "tbHwVer";
            this.tbHwVer.ReadOnly = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbApiVer
            // 
            resources.ApplyResources(this.tbApiVer, "tbApiVer");
            this.tbApiVer.Name = "tbApiVer";
            this.tbApiVer.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbRotSwitch
            // 
            resources.ApplyResources(this.tbRotSwitch, "tbRotSwitch");
            this.tbRotSwitch.Name = "tbRotSwitch";
            this.tbRotSwitch.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbLogicalId
            // 
            resources.ApplyResources(this.tbLogicalId, "tbLogicalId");
            this.tbLogicalId.Name = "tbLogicalId";
            this.tbLogicalId.ReadOnly = true;
            // 
            // tbCardType
            // 
            resources.ApplyResources(this.tbCardType, "tbCardType");
            this.tbCardType.Name = "tbCardType";
            this.tbCardType.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbDriverVer
            // 
            resources.ApplyResources(this.tbDriverVer, "tbDriverVer");
            this.tbDriverVer.Name = "tbDriverVer";
            this.tbDriverVer.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // pnlPCIExHWSettings
            // 
            this.pnlPCIExHWSettings.Controls.Add(this.label8);
            this.pnlPCIExHWSettings.Controls.Add(this.tbFpgaVer);
            this.pnlPCIExHWSettings.Controls.Add(this.label4);
            this.pnlPCIExHWSettings.Controls.Add(this.tbDipSwitch);
            resources.ApplyResources(this.pnlPCIExHWSettings, "pnlPCIExHWSettings");
            this.pnlPCIExHWSettings.Name = "pnlPCIExHWSettings";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // tbFpgaVer
            // 
            resources.ApplyResources(this.tbFpgaVer, "tbFpgaVer");
            this.tbFpgaVer.Name = "tbFpgaVer";
            this.tbFpgaVer.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbDipSwitch
            // 
            resources.ApplyResources(this.tbDipSwitch, "tbDipSwitch");
            this.tbDipSwitch.Name = "tbDipSwitch";
            this.tbDipSwitch.ReadOnly = true;
            // 
            // tabStation
            // 
            this.tabStation.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabStation.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabStation.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabStation, "tabStation");
            this.tabStation.Name = "tabStation";
            this.tabStation.SelectBackColor = System.Drawing.Color.Empty;
            this.tabStation.Selected = false;
            this.tabStation.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabStation.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // tabBlocks
            // 
            this.tabBlocks.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabBlocks.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabBlocks.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabBlocks, "tabBlocks");
            this.tabBlocks.Name = "tabBlocks";
            this.tabBlocks.SelectBackColor = System.Drawing.Color.Empty;
            this.tabBlocks.Selected = false;
            this.tabBlocks.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabBlocks.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // tabDiagnose
            // 
            this.tabDiagnose.Controls.Add(this.pnlScanBlockList);
            this.tabDiagnose.Controls.Add(this.pnlResetTiming);
            this.tabDiagnose.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabDiagnose.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabDiagnose.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabDiagnose, "tabDiagnose");
            this.tabDiagnose.Name = "tabDiagnose";
            this.tabDiagnose.SelectBackColor = System.Drawing.Color.Empty;
            this.tabDiagnose.Selected = false;
            this.tabDiagnose.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabDiagnose.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // pnlScanBlockList
            // 
            this.pnlScanBlockList.Controls.Add(this.gridCtrlDiag);
            resources.ApplyResources(this.pnlScanBlockList, "pnlScanBlockList");
            this.pnlScanBlockList.Name = "pnlScanBlockList";
            // 
            // gridCtrlDiag
            // 
            resources.ApplyResources(this.gridCtrlDiag, "gridCtrlDiag");
            this.gridCtrlDiag.MainView = this.gridViewDiag;
            this.gridCtrlDiag.Name = "gridCtrlDiag";
            this.gridCtrlDiag.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewDiag});
            // 
            // gridViewDiag
            // 
            this.gridViewDiag.Appearance.Row.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewDiag.Appearance.Row.BackColor")));
            this.gridViewDiag.Appearance.Row.Options.UseBackColor = true;
            this.gridViewDiag.Appearance.Row.Options.UseTextOptions = true;
            this.gridViewDiag.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridViewDiag.ColumnPanelRowHeight = 40;
            this.gridViewDiag.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colUpdTime,
            this.colActTime,
            this.colMaxTime,
            this.colMinTime,
            this.colTotalSize,
            this.colScanBlocks});
            this.gridViewDiag.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewDiag.GridControl = this.gridCtrlDiag;
            this.gridViewDiag.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.gridViewDiag.IndicatorWidth = 24;
            this.gridViewDiag.Name = "gridViewDiag";
            this.gridViewDiag.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewDiag.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridViewDiag.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.gridViewDiag.OptionsBehavior.Editable = false;
            this.gridViewDiag.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gridViewDiag.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewDiag.OptionsCustomization.AllowFilter = false;
            this.gridViewDiag.OptionsCustomization.AllowGroup = false;
            this.gridViewDiag.OptionsCustomization.AllowSort = false;
            this.gridViewDiag.OptionsDetail.AllowZoomDetail = false;
            this.gridViewDiag.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewDiag.OptionsMenu.EnableColumnMenu = false;
            this.gridViewDiag.OptionsMenu.EnableFooterMenu = false;
            this.gridViewDiag.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewDiag.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridViewDiag.OptionsNavigation.UseTabKey = false;
            this.gridViewDiag.OptionsPrint.AutoWidth = false;
            this.gridViewDiag.OptionsPrint.ExpandAllGroups = false;
            this.gridViewDiag.OptionsPrint.PrintFooter = false;
            this.gridViewDiag.OptionsPrint.PrintGroupFooter = false;
            this.gridViewDiag.OptionsPrint.PrintHeader = false;
            this.gridViewDiag.OptionsPrint.PrintHorzLines = false;
            this.gridViewDiag.OptionsPrint.PrintVertLines = false;
            this.gridViewDiag.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewDiag.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewDiag.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridViewDiag.OptionsView.ShowDetailButtons = false;
            this.gridViewDiag.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewDiag.OptionsView.ShowGroupPanel = false;
            this.gridViewDiag.OptionsView.ShowIndicator = false;
            this.gridViewDiag.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveVertScroll;
            this.gridViewDiag.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewDiag_CustomDrawCell);
            // 
            // colUpdTime
            // 
            resources.ApplyResources(this.colUpdTime, "colUpdTime");
            this.colUpdTime.FieldName = "UpdateTime";
            this.colUpdTime.Name = "colUpdTime";
            this.colUpdTime.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colActTime
            // 
            resources.ApplyResources(this.colActTime, "colActTime");
            this.colActTime.FieldName = "ActTime";
            this.colActTime.Name = "colActTime";
            // 
            // colMaxTime
            // 
            resources.ApplyResources(this.colMaxTime, "colMaxTime");
            this.colMaxTime.FieldName = "MaxTime";
            this.colMaxTime.Name = "colMaxTime";
            // 
            // colMinTime
            // 
            resources.ApplyResources(this.colMinTime, "colMinTime");
            this.colMinTime.FieldName = "MinTime";
            this.colMinTime.Name = "colMinTime";
            // 
            // colTotalSize
            // 
            resources.ApplyResources(this.colTotalSize, "colTotalSize");
            this.colTotalSize.FieldName = "TotalSize";
            this.colTotalSize.Name = "colTotalSize";
            // 
            // colScanBlocks
            // 
            resources.ApplyResources(this.colScanBlocks, "colScanBlocks");
            this.colScanBlocks.FieldName = "ScanBlocksStr";
            this.colScanBlocks.Name = "colScanBlocks";
            this.colScanBlocks.OptionsColumn.FixedWidth = true;
            this.colScanBlocks.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // pnlResetTiming
            // 
            this.pnlResetTiming.Controls.Add(this.btResetTiming);
            resources.ApplyResources(this.pnlResetTiming, "pnlResetTiming");
            this.pnlResetTiming.Name = "pnlResetTiming";
            // 
            // btResetTiming
            // 
            resources.ApplyResources(this.btResetTiming, "btResetTiming");
            this.btResetTiming.Name = "btResetTiming";
            this.btResetTiming.UseVisualStyleBackColor = true;
            this.btResetTiming.Click += new System.EventHandler(this.tbResetTiming_Click);
            // 
            // pnlASPMWarning
            // 
            this.pnlASPMWarning.Controls.Add(this.pictureBox1);
            this.pnlASPMWarning.Controls.Add(this.lbASPMWarning);
            resources.ApplyResources(this.pnlASPMWarning, "pnlASPMWarning");
            this.pnlASPMWarning.Name = "pnlASPMWarning";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "TCNetInterfaceControl";
            this.tabControl1.ResumeLayout(false);
            this.tabConfig.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.pnlAddressbook.ResumeLayout(false);
            this.gbAddrBook.ResumeLayout(false);
            this.gbAddrBook.PerformLayout();
            this.pnlTC1gNetwSettings.ResumeLayout(false);
            this.gbTC1gNetwSettings.ResumeLayout(false);
            this.gbTC1gNetwSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTC1gNumJtgi)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC1gNumUtgh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC1gNumTg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC1gMaxUtghJtgiDist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC1gLoopTotalExt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC1gMaxNodeDist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC1gLoScan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC1gMidScan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC1gHiScan)).EndInit();
            this.pnlTC100NetwSettings.ResumeLayout(false);
            this.gbTC100NetwSettings.ResumeLayout(false);
            this.gbTC100NetwSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTC100MaxRepeater)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC100MaxNodeDist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC100LoScan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC100MidScan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTC100HiScan)).EndInit();
            this.pnlHWSettings.ResumeLayout(false);
            this.gbHWSettings.ResumeLayout(false);
            this.pnlGeneralHWSettings.ResumeLayout(false);
            this.pnlGeneralHWSettings.PerformLayout();
            this.pnlPCIExHWSettings.ResumeLayout(false);
            this.pnlPCIExHWSettings.PerformLayout();
            this.tabDiagnose.ResumeLayout(false);
            this.pnlScanBlockList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridCtrlDiag)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDiag)).EndInit();
            this.pnlResetTiming.ResumeLayout(false);
            this.pnlASPMWarning.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

		private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
		private Crownwood.DotNetMagic.Controls.TabPage tabConfig;
		private System.Windows.Forms.Panel pnlTC1gNetwSettings;
		private System.Windows.Forms.GroupBox gbTC1gNetwSettings;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.NumericUpDown numTC1gNumJtgi;
		private System.Windows.Forms.NumericUpDown numTC1gNumUtgh;
		private System.Windows.Forms.NumericUpDown numTC1gNumTg;
		private System.Windows.Forms.NumericUpDown numTC1gMaxUtghJtgiDist;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.Label label34;
		private System.Windows.Forms.Label label35;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.NumericUpDown numTC1gLoopTotalExt;
		private System.Windows.Forms.NumericUpDown numTC1gMaxNodeDist;
		private System.Windows.Forms.NumericUpDown numTC1gLoScan;
		private System.Windows.Forms.NumericUpDown numTC1gMidScan;
		private System.Windows.Forms.NumericUpDown numTC1gHiScan;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.Panel pnlTC100NetwSettings;
		private System.Windows.Forms.GroupBox gbTC100NetwSettings;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.NumericUpDown numTC100MaxRepeater;
		private System.Windows.Forms.NumericUpDown numTC100MaxNodeDist;
		private System.Windows.Forms.NumericUpDown numTC100LoScan;
		private System.Windows.Forms.NumericUpDown numTC100MidScan;
		private System.Windows.Forms.NumericUpDown numTC100HiScan;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Panel pnlHWSettings;
		private System.Windows.Forms.GroupBox gbHWSettings;
		private Crownwood.DotNetMagic.Controls.TabPage tabStation;
		private Crownwood.DotNetMagic.Controls.TabPage tabBlocks;
		private Crownwood.DotNetMagic.Controls.TabPage tabDiagnose;
		private System.Windows.Forms.Panel pnlScanBlockList;
		private System.Windows.Forms.Panel pnlResetTiming;
		private System.Windows.Forms.Button btResetTiming;
		protected DevExpress.XtraGrid.GridControl gridCtrlDiag;
		protected DevExpress.XtraGrid.Views.Grid.GridView gridViewDiag;
		protected DevExpress.XtraGrid.Columns.GridColumn colUpdTime;
		protected DevExpress.XtraGrid.Columns.GridColumn colActTime;
		protected DevExpress.XtraGrid.Columns.GridColumn colMaxTime;
		protected DevExpress.XtraGrid.Columns.GridColumn colMinTime;
		protected DevExpress.XtraGrid.Columns.GridColumn colScanBlocks;
        private DevExpress.XtraGrid.Columns.GridColumn colTotalSize;
        private System.Windows.Forms.Panel pnlAddressbook;
		private System.Windows.Forms.GroupBox gbAddrBook;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.Button btBrowseFile;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.TextBox tbPassDummy;
		private System.Windows.Forms.TextBox tbSymbolFile;
		private System.Windows.Forms.TextBox tbUserName;
		private System.Windows.Forms.Button btOpenAddressBook;
		private System.Windows.Forms.Panel pnlGeneralHWSettings;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox tbHwVer;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox tbApiVer;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbRotSwitch;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbLogicalId;
		private System.Windows.Forms.TextBox tbCardType;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbDriverVer;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel pnlPCIExHWSettings;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox tbFpgaVer;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox tbDipSwitch;
		private System.Windows.Forms.Button btBrowseFolder;
		private System.Windows.Forms.TextBox tbStructFolder;
		private System.Windows.Forms.Label label36;
		private System.Windows.Forms.CheckBox ckUseAdbComments;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label lbASPMWarning;
		private System.Windows.Forms.Panel pnlASPMWarning;
	}
}
