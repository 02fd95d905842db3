namespace qualelia.Client.IoManager.qualeliaManagedMicroSigmaUDP
{
    partial class MicroSigmaUdpInterfaceControl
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
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MicroSigmaUdpInterfaceControl));
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabConfiguration = new Crownwood.DotNetMagic.Controls.TabPage();
            this.pnlStatus = new System.Windows.Forms.Panel();
            this.gbConnection = new System.Windows.Forms.GroupBox();
            this.btReloadAdb = new System.Windows.Forms.Button();
            this.cbAddressBooks = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.btAddToFirewall = new System.Windows.Forms.Button();
            this.btChangeTargetIp = new System.Windows.Forms.Button();
            this.btStartDemo = new System.Windows.Forms.Button();
            this.spMinTime = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.btActiveModules = new System.Windows.Forms.Button();
            this.tbDiagPort = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.cbUnSyncedLocalIP = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbConfigPort = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbPortList = new System.Windows.Forms.TextBox();
            this.lbPortNr = new System.Windows.Forms.Label();
            this.btTest = new System.Windows.Forms.Button();
            this.tbIP = new System.Windows.Forms.TextBox();
            this.lbIP = new System.Windows.Forms.Label();
            this.spTimeout = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.pnlConfig = new System.Windows.Forms.Panel();
            this.btManageAdbs = new System.Windows.Forms.Button();
            this.ckAllowInaccessibleAgents = new System.Windows.Forms.CheckBox();
            this.ckActive = new System.Windows.Forms.CheckBox();
            this.tabDiag = new Crownwood.DotNetMagic.Controls.TabPage();
            this.btResetCounters = new System.Windows.Forms.Button();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.bandedGridView1 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.gridBand3 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colName = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colLocalPort = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colEndpoint = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colRcvOk = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand2 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colAct = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colAvg = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colMin = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colMax = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.btOpenLogFile = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabConfiguration.SuspendLayout();
            this.gbConnection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spMinTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).BeginInit();
            this.pnlConfig.SuspendLayout();
            this.tabDiag.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandedGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.IDEPixelBorder = true;
            this.tabControl1.MediaPlayerDockSides = false;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.OfficeDockSides = false;
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowArrows = false;
            this.tabControl1.ShowClose = false;
            this.tabControl1.ShowDropSelect = false;
            this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Plain;
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabConfiguration,
            this.tabDiag});
            this.tabControl1.TextTips = true;
            // 
            // tabConfiguration
            // 
            this.tabConfiguration.Controls.Add(this.pnlStatus);
            this.tabConfiguration.Controls.Add(this.gbConnection);
            this.tabConfiguration.Controls.Add(this.pnlConfig);
            this.tabConfiguration.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabConfiguration.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabConfiguration.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabConfiguration, "tabConfiguration");
            this.tabConfiguration.Name = "tabConfiguration";
            this.tabConfiguration.SelectBackColor = System.Drawing.Color.Empty;
            this.tabConfiguration.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabConfiguration.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // pnlStatus
            // 
            resources.ApplyResources(this.pnlStatus, "pnlStatus");
            this.pnlStatus.Name = "pnlStatus";
            // 
            // gbConnection
            // 
            this.gbConnection.Controls.Add(this.btReloadAdb);
            this.gbConnection.Controls.Add(this.cbAddressBooks);
            this.gbConnection.Controls.Add(this.label13);
            this.gbConnection.Controls.Add(this.btAddToFirewall);
            this.gbConnection.Controls.Add(this.btChangeTargetIp);
            this.gbConnection.Controls.Add(this.btStartDemo);
            this.gbConnection.Controls.Add(this.spMinTime);
            this.gbConnection.Controls.Add(this.label12);
            this.gbConnection.Controls.Add(this.btActiveModules);
            this.gbConnection.Controls.Add(this.tbDiagPort);
            this.gbConnection.Controls.Add(this.label11);
            this.gbConnection.Controls.Add(this.cbUnSyncedLocalIP);
            this.gbConnection.Controls.Add(this.label8);
            this.gbConnection.Controls.Add(this.tbConfigPort);
            this.gbConnection.Controls.Add(this.label7);
            this.gbConnection.Controls.Add(this.tbPortList);
            this.gbConnection.Controls.Add(this.lbPortNr);
            this.gbConnection.Controls.Add(this.btTest);
            this.gbConnection.Controls.Add(this.tbIP);
            this.gbConnection.Controls.Add(this.lbIP);
            this.gbConnection.Controls.Add(this.spTimeout);
            this.gbConnection.Controls.Add(this.label4);
            resources.ApplyResources(this.gbConnection, "gbConnection");
            this.gbConnection.Name = "gbConnection";
            this.gbConnection.TabStop = false;
            // 
            // btReloadAdb
            // 
            resources.ApplyResources(this.btReloadAdb, "btReloadAdb");
            this.btReloadAdb.Name = "btReloadAdb";
            this.btReloadAdb.UseVisualStyleBackColor = true;
            this.btReloadAdb.Click += new System.EventHandler(this.btReloadAdb_Click);
            // 
            // cbAddressBooks
            // 
            resources.ApplyResources(this.cbAddressBooks, "cbAddressBooks");
            this.cbAddressBooks.FormattingEnabled = true;
            this.cbAddressBooks.Name = "cbAddressBooks";
            this.cbAddressBooks.SelectedIndexChanged += new System.EventHandler(this.cbAddressBook_SelectedIndexChanged);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // btAddToFirewall
            // 
            resources.ApplyResources(this.btAddToFirewall, "btAddToFirewall");
            this.btAddToFirewall.Name = "btAddToFirewall";
            this.btAddToFirewall.UseVisualStyleBackColor = true;
            this.btAddToFirewall.Click += new System.EventHandler(this.btAddToFirewall_Click);
            // 
            // btChangeTargetIp
            // 
            resources.ApplyResources(this.btChangeTargetIp, "btChangeTargetIp");
            this.btChangeTargetIp.Name = "btChangeTargetIp";
            this.btChangeTargetIp.UseVisualStyleBackColor = true;
            this.btChangeTargetIp.Click += new System.EventHandler(this.btChangeTargetIp_Click);
            // 
            // btStartDemo
            // 
            resources.ApplyResources(this.btStartDemo, "btStartDemo");
            this.btStartDemo.Name = "btStartDemo";
            this.btStartDemo.UseVisualStyleBackColor = true;
            this.btStartDemo.Click += new System.EventHandler(this.btStartDemo_Click);
            // 
            // spMinTime
            // 
            resources.ApplyResources(this.spMinTime, "spMinTime");
            this.spMinTime.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.spMinTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spMinTime.Name = "spMinTime";
            this.spMinTime.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // btActiveModules
            // 
            resources.ApplyResources(this.btActiveModules, "btActiveModules");
            this.btActiveModules.Name = "btActiveModules";
            this.btActiveModules.UseVisualStyleBackColor = true;
            this.btActiveModules.Click += new System.EventHandler(this.btActiveModules_Click);
            // 
            // tbDiagPort
            // 
            resources.ApplyResources(this.tbDiagPort, "tbDiagPort");
            this.tbDiagPort.Name = "tbDiagPort";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // cbUnSyncedLocalIP
            // 
            this.cbUnSyncedLocalIP.FormattingEnabled = true;
            resources.ApplyResources(this.cbUnSyncedLocalIP, "cbUnSyncedLocalIP");
            this.cbUnSyncedLocalIP.Name = "cbUnSyncedLocalIP";
            this.cbUnSyncedLocalIP.Leave += new System.EventHandler(this.cbUnSyncedLocalIP_Leave);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // tbConfigPort
            // 
            resources.ApplyResources(this.tbConfigPort, "tbConfigPort");
            this.tbConfigPort.Name = "tbConfigPort";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbPortList
            // 
            resources.ApplyResources(this.tbPortList, "tbPortList");
            this.tbPortList.Name = "tbPortList";
            // 
            // lbPortNr
            // 
            resources.ApplyResources(this.lbPortNr, "lbPortNr");
            this.lbPortNr.Name = "lbPortNr";
            // 
            // btTest
            // 
            resources.ApplyResources(this.btTest, "btTest");
            this.btTest.Name = "btTest";
            this.btTest.UseVisualStyleBackColor = true;
            this.btTest.Click += new System.EventHandler(this.OnTest);
            // 
            // tbIP
            // 
            resources.ApplyResources(this.tbIP, "tbIP");
            this.tbIP.Name = "tbIP";
            // 
            // lbIP
            // 
            resources.ApplyResources(this.lbIP, "lbIP");
            this.lbIP.Name = "lbIP";
            // 
            // spTimeout
            // 
            resources.ApplyResources(this.spTimeout, "spTimeout");
            this.spTimeout.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.spTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spTimeout.Name = "spTimeout";
            this.spTimeout.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // pnlConfig
            // 
            this.pnlConfig.Controls.Add(this.btManageAdbs);
            this.pnlConfig.Controls.Add(this.ckAllowInaccessibleAgents);
            this.pnlConfig.Controls.Add(this.ckActive);
            resources.ApplyResources(this.pnlConfig, "pnlConfig");
            this.pnlConfig.Name = "pnlConfig";
            // 
            // btManageAdbs
            // 
            resources.ApplyResources(this.btManageAdbs, "btManageAdbs");
            this.btManageAdbs.Name = "btManageAdbs";
            this.btManageAdbs.UseVisualStyleBackColor = true;
            this.btManageAdbs.Click += new System.EventHandler(this.btManageAdbs_Click);
            // 
            // ckAllowInaccessibleAgents
            // 
            resources.ApplyResources(this.ckAllowInaccessibleAgents, "ckAllowInaccessibleAgents");
            this.ckAllowInaccessibleAgents.Name = "ckAllowInaccessibleAgents";
            this.ckAllowInaccessibleAgents.UseVisualStyleBackColor = true;
            // 
            // ckActive
            // 
            resources.ApplyResources(this.ckActive, "ckActive");
            this.ckActive.Name = "ckActive";
            this.ckActive.UseVisualStyleBackColor = true;
            this.ckActive.CheckedChanged += new System.EventHandler(this.ckActive_CheckedChanged);
            // 
            // tabDiag
            // 
            this.tabDiag.Controls.Add(this.btResetCounters);
            this.tabDiag.Controls.Add(this.gridControl1);
            this.tabDiag.Controls.Add(this.btOpenLogFile);
            this.tabDiag.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabDiag.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabDiag.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabDiag, "tabDiag");
            this.tabDiag.Name = "tabDiag";
            this.tabDiag.SelectBackColor = System.Drawing.Color.Empty;
            this.tabDiag.Selected = false;
            this.tabDiag.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabDiag.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // btResetCounters
            // 
            resources.ApplyResources(this.btResetCounters, "btResetCounters");
            this.btResetCounters.Name = "btResetCounters";
            this.btResetCounters.Click += new System.EventHandler(this.btResetCounters_Click);
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.MainView = this.bandedGridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit2});
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.bandedGridView1});
            // 
            // bandedGridView1
            // 
            this.bandedGridView1.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand3,
            this.gridBand2});
            this.bandedGridView1.ColumnPanelRowHeight = 40;
            this.bandedGridView1.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.colName,
            this.colLocalPort,
            this.colEndpoint,
            this.colRcvOk,
            this.colAct,
            this.colAvg,
            this.colMin,
            this.colMax});
            this.bandedGridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.bandedGridView1.GridControl = this.gridControl1;
            this.bandedGridView1.IndicatorWidth = 28;
            this.bandedGridView1.Name = "bandedGridView1";
            this.bandedGridView1.OptionsBehavior.AutoSelectAllInEditor = false;
            this.bandedGridView1.OptionsBehavior.Editable = false;
            this.bandedGridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.bandedGridView1.OptionsCustomization.AllowColumnMoving = false;
            this.bandedGridView1.OptionsCustomization.AllowFilter = false;
            this.bandedGridView1.OptionsCustomization.AllowGroup = false;
            this.bandedGridView1.OptionsCustomization.AllowSort = false;
            this.bandedGridView1.OptionsMenu.EnableColumnMenu = false;
            this.bandedGridView1.OptionsMenu.EnableFooterMenu = false;
            this.bandedGridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.bandedGridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.bandedGridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.bandedGridView1.OptionsSelection.EnableAppearanceHideSelection = false;
            this.bandedGridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.bandedGridView1.OptionsView.ShowGroupPanel = false;
            this.bandedGridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.OnDrawRowIndicator);
            this.bandedGridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.OnRowCellDrawn);
            // 
            // gridBand3
            // 
            this.gridBand3.Columns.Add(this.colName);
            this.gridBand3.Columns.Add(this.colLocalPort);
            this.gridBand3.Columns.Add(this.colEndpoint);
            this.gridBand3.Columns.Add(this.colRcvOk);
            resources.ApplyResources(this.gridBand3, "gridBand3");
            this.gridBand3.OptionsBand.AllowMove = false;
            this.gridBand3.VisibleIndex = 0;
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            // 
            // colLocalPort
            // 
            resources.ApplyResources(this.colLocalPort, "colLocalPort");
            this.colLocalPort.FieldName = "LocalPort";
            this.colLocalPort.Name = "colLocalPort";
            // 
            // colEndpoint
            // 
            resources.ApplyResources(this.colEndpoint, "colEndpoint");
            this.colEndpoint.FieldName = "Endpoint";
            this.colEndpoint.Name = "colEndpoint";
            // 
            // colRcvOk
            // 
            resources.ApplyResources(this.colRcvOk, "colRcvOk");
            this.colRcvOk.FieldName = "RcvOk";
            this.colRcvOk.Name = "colRcvOk";
            // 
            // gridBand2
            // 
            resources.ApplyResources(this.gridBand2, "gridBand2");
            this.gridBand2.Columns.Add(this.colAct);
            this.gridBand2.Columns.Add(this.colAvg);
            this.gridBand2.Columns.Add(this.colMin);
            this.gridBand2.Columns.Add(this.colMax);
            this.gridBand2.OptionsBand.AllowMove = false;
            this.gridBand2.VisibleIndex = 1;
            // 
            // colAct
            // 
            this.colAct.AppearanceCell.Options.UseTextOptions = true;
            this.colAct.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colAct, "colAct");
            this.colAct.FieldName = "ActUpdateTime";
            this.colAct.Name = "colAct";
            // 
            // colAvg
            // 
            this.colAvg.AppearanceCell.Options.UseTextOptions = true;
            this.colAvg.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colAvg, "colAvg");
            this.colAvg.FieldName = "AvgUpdateTime";
            this.colAvg.Name = "colAvg";
            // 
            // colMin
            // 
            this.colMin.AppearanceCell.Options.UseTextOptions = true;
            this.colMin.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colMin, "colMin");
            this.colMin.FieldName = "MinUpdateTime";
            this.colMin.Name = "colMin";
            // 
            // colMax
            // 
            this.colMax.AppearanceCell.Options.UseTextOptions = true;
            this.colMax.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colMax, "colMax");
            this.colMax.FieldName = "MaxUpdateTime";
            this.colMax.Name = "colMax";
            // 
            // repositoryItemTextEdit2
            // 
            resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // btOpenLogFile
            // 
            resources.ApplyResources(this.btOpenLogFile, "btOpenLogFile");
            this.btOpenLogFile.Name = "btOpenLogFile";
            this.btOpenLogFile.UseVisualStyleBackColor = true;
            this.btOpenLogFile.Click += new System.EventHandler(this.btOpenLogFile_Click);
            // 
            // MicroSigmaUdpInterfaceControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "MicroSigmaUdpInterfaceControl";
            this.tabControl1.ResumeLayout(false);
            this.tabConfiguration.ResumeLayout(false);
            this.gbConnection.ResumeLayout(false);
            this.gbConnection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spMinTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).EndInit();
            this.pnlConfig.ResumeLayout(false);
            this.pnlConfig.PerformLayout();
            this.tabDiag.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandedGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        private Crownwood.DotNetMagic.Controls.TabPage tabConfiguration;
        private System.Windows.Forms.Button btResetCounters;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView bandedGridView1;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colName;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colLocalPort;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colEndpoint;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colRcvOk;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand2;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colAct;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colAvg;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMin;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMax;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private System.Windows.Forms.Button btOpenLogFile;
        private Crownwood.DotNetMagic.Controls.TabPage tabDiag;
        private System.Windows.Forms.Button btManageAdbs;
        private System.Windows.Forms.CheckBox ckAllowInaccessibleAgents;
        private System.Windows.Forms.CheckBox ckActive;
        private System.Windows.Forms.GroupBox gbConnection;
        private System.Windows.Forms.NumericUpDown spMinTime;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button btActiveModules;
        private System.Windows.Forms.TextBox tbDiagPort;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox cbUnSyncedLocalIP;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbConfigPort;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbPortList;
        private System.Windows.Forms.Label lbPortNr;
        private System.Windows.Forms.Button btTest;
        private System.Windows.Forms.TextBox tbIP;
        private System.Windows.Forms.Label lbIP;
        private System.Windows.Forms.NumericUpDown spTimeout;
        private System.Windows.Forms.Label label4;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand3;
        private System.Windows.Forms.Panel pnlConfig;
        private System.Windows.Forms.Panel pnlStatus;
        private System.Windows.Forms.Button btStartDemo;
        private System.Windows.Forms.Button btChangeTargetIp;
        private System.Windows.Forms.Button btAddToFirewall;
        private System.Windows.Forms.Button btReloadAdb;
        private System.Windows.Forms.ComboBox cbAddressBooks;
        private System.Windows.Forms.Label label13;
    }
}
