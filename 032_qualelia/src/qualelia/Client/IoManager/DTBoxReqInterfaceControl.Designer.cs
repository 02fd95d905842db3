namespace qualelia.Client.IoManager
{
    using DevExpress.XtraGrid.Views.BandedGrid;
    using qualelia.IoConfiguration;
    using qualelia.EditorsDX;
    using qualelia.Client.IoManager.DTBox;

    partial class DTBoxReqInterfaceControl
    {
        private System.ComponentModel.IContainer components = null;

        private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        private Crownwood.DotNetMagic.Controls.TabPage tabConfiguration;
        private System.Windows.Forms.CheckBox ckActive;
        private Crownwood.DotNetMagic.Controls.TabPage tabDiag;
        private System.Windows.Forms.Button btOpenLogFile;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private System.Windows.Forms.Button btResetCounters;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView bandedGridView1;
        private GridBand gridBand1;
        private BandedGridColumn colEndpoint;
        private BandedGridColumn colRcvOk;
        private BandedGridColumn colInvalidMsg;
        private BandedGridColumn colFailoverCount;
        private GridBand gridBand2;
        private BandedGridColumn colAct;
        private BandedGridColumn colAvg;
        private BandedGridColumn colMin;
        private BandedGridColumn colMax;
        private System.Windows.Forms.CheckBox ckAllowInaccessibleAgents;
        private System.Windows.Forms.CheckBox ckAllowInaccessibleSymbols;
        private System.Windows.Forms.Button btManageAdbs;
        private System.Windows.Forms.ComboBox cbResChangeDetMode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numMaxAgentId;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numMinAgentId;
        private System.Windows.Forms.Label label2;

        #region Component Designer generated code

        /// <summary> 
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager ext_resources = new System.ComponentModel.ComponentResourceManager(typeof(DTBoxReqInterfaceControl));
			this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabConfiguration = new Crownwood.DotNetMagic.Controls.TabPage();
            this.numMaxAgentId = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.numMinAgentId = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.cbResChangeDetMode = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btManageAdbs = new System.Windows.Forms.Button();
            this.ckAllowInaccessibleSymbols = new System.Windows.Forms.CheckBox();
            this.ckAllowInaccessibleAgents = new System.Windows.Forms.CheckBox();
            this.ckActive = new System.Windows.Forms.CheckBox();
            this.tabDiag = new Crownwood.DotNetMagic.Controls.TabPage();
            this.btResetCounters = new System.Windows.Forms.Button();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.bandedGridView1 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colEndpoint = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colRcvOk = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colInvalidMsg = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colFailoverCount = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand2 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colAct = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colAvg = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colMin = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colMax = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.btOpenLogFile = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabConfiguration.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numMaxAgentId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMinAgentId)).BeginInit();
			this.tabDiag.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandedGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
			ext_resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.IDEPixelBorder = true;
            this.tabControl1.MediaPlayerDockSides = false;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.OfficeDockSides = false;
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowArrows = false;
            this.tabControl1.ShowClose = false;
            this.tabControl1.ShowDropSelect = false;
            this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabConfiguration,
            this.tabDiag});
            this.tabControl1.TextTips = true;
            // 
            // tabConfiguration
            // 
            this.tabConfiguration.Controls.Add(this.numMaxAgentId);
            this.tabConfiguration.Controls.Add(this.label3);
            this.tabConfiguration.Controls.Add(this.numMinAgentId);
            this.tabConfiguration.Controls.Add(this.label2);
            this.tabConfiguration.Controls.Add(this.cbResChangeDetMode);
            this.tabConfiguration.Controls.Add(this.label1);
            this.tabConfiguration.Controls.Add(this.btManageAdbs);
            this.tabConfiguration.Controls.Add(this.ckAllowInaccessibleSymbols);
            this.tabConfiguration.Controls.Add(this.ckAllowInaccessibleAgents);
            this.tabConfiguration.Controls.Add(this.ckActive);
            this.tabConfiguration.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabConfiguration.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabConfiguration.InactiveTextColor = System.Drawing.Color.Empty;
			ext_resources.ApplyResources(this.tabConfiguration, "tabConfiguration");
			this.tabConfiguration.Name = "tabConfiguration";
            this.tabConfiguration.SelectBackColor = System.Drawing.Color.Empty;
            this.tabConfiguration.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabConfiguration.SelectTextColor = System.Drawing.Color.Empty;
			// 
			// numMaxAgentId
			// 
			ext_resources.ApplyResources(this.numMaxAgentId, "numMaxAgentId");
			this.numMaxAgentId.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
			this.numMaxAgentId.Name = "numMaxAgentId";
			this.numMaxAgentId.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label3
			// 
			ext_resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// numMinAgentId
			// 
			ext_resources.ApplyResources(this.numMinAgentId, "numMinAgentId");
			this.numMinAgentId.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
			this.numMinAgentId.Name = "numMinAgentId";
			this.numMinAgentId.ValueChanged += new System.EventHandler(this.OnMinAgentIdValueChanged);
			// 
			// label2
			// 
			ext_resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// cbResChangeDetMode
			// 
			this.cbResChangeDetMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbResChangeDetMode.FormattingEnabled = true;
			ext_resources.ApplyResources(this.cbResChangeDetMode, "cbResChangeDetMode");
			this.cbResChangeDetMode.Name = "cbResChangeDetMode";
			// 
			// label1
			// 
			ext_resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.btManageAdbs.Name = "btManageAdbs";
			ext_resources.ApplyResources(this.btManageAdbs, "btManageAdbs");
			this.btManageAdbs.UseVisualStyleBackColor = true;
			this.btManageAdbs.Click += new System.EventHandler(this.OnManageAdbsClick);
			// 
			// ckAllowInaccessibleSymbols
			// 
			ext_resources.ApplyResources(this.ckAllowInaccessibleSymbols, "ckAllowInaccessibleSymbols");
			this.ckAllowInaccessibleSymbols.Name = "ckAllowInaccessibleSymbols";
			this.ckAllowInaccessibleSymbols.UseVisualStyleBackColor = true;
			// 
			// ckAllowInaccessibleAgents
			// 
			ext_resources.ApplyResources(this.ckAllowInaccessibleAgents, "ckAllowInaccessibleAgents");
			this.ckAllowInaccessibleAgents.Name = "ckAllowInaccessibleAgents";
			this.ckAllowInaccessibleAgents.UseVisualStyleBackColor = true;
			// 
			// ckActive
			// 
			ext_resources.ApplyResources(this.ckActive, "ckActive");
			this.ckActive.Name = "ckActive";
			this.ckActive.UseVisualStyleBackColor = true;
            // 
            // tabDiag
            // 
            this.tabDiag.Controls.Add(this.btResetCounters);
            this.tabDiag.Controls.Add(this.gridControl1);
            this.tabDiag.Controls.Add(this.btOpenLogFile);
            this.tabDiag.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabDiag.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabDiag.InactiveTextColor = System.Drawing.Color.Empty;
            ext_resources.ApplyResources(this.tabDiag, "tabDiag");
            this.tabDiag.Name = "tabDiag";
            this.tabDiag.SelectBackColor = System.Drawing.Color.Empty;
            this.tabDiag.Selected = false;
            this.tabDiag.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabDiag.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // btResetCounters
            // 
            ext_resources.ApplyResources(this.btResetCounters, "btResetCounters");
            this.btResetCounters.Name = "btResetCounters";
            this.btResetCounters.Click += new System.EventHandler(this.OnResetCounters);
            // 
            // gridControl1
            // 
            ext_resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.MainView = this.bandedGridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.bandedGridView1});
            // 
            // bandedGridView1
            // 
            this.bandedGridView1.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand1,
            this.gridBand2});
            this.bandedGridView1.ColumnPanelRowHeight = 40;
            this.bandedGridView1.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.colEndpoint,
            this.colRcvOk,
            this.colInvalidMsg,
            this.colFailoverCount,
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
            this.bandedGridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.OnBandedGridViewCustomDrawRowIndicator);
            this.bandedGridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.OnBandedGridViewCustomDrawCell);
            // 
            // gridBand1
            // 
            ext_resources.ApplyResources(this.gridBand1, "gridBand1");
            this.gridBand1.Columns.Add(this.colEndpoint);
            this.gridBand1.Columns.Add(this.colRcvOk);
            this.gridBand1.Columns.Add(this.colInvalidMsg);
            this.gridBand1.Columns.Add(this.colFailoverCount);
            this.gridBand1.OptionsBand.AllowMove = false;
            this.gridBand1.VisibleIndex = 0;
            // 
            // colEndpoint
            // 
			ext_resources.ApplyResources(this.colEndpoint, "colEndpoint");
			this.colEndpoint.FieldName = "Endpoint";
			this.colEndpoint.Name = "colEndpoint";
            // 
            // colRcvOk
            // 
			ext_resources.ApplyResources(this.colRcvOk, "colRcvOk");
			this.colRcvOk.FieldName = "RcvOk";
			this.colRcvOk.Name = "colRcvOk";
            // 
            // colInvalidMsg
            // 
			ext_resources.ApplyResources(this.colInvalidMsg, "colInvalidMsg");
			this.colInvalidMsg.FieldName = "InvalidMsg";
			this.colInvalidMsg.Name = "colInvalidMsg";
            // 
            // colFailoverCount
            // 
			ext_resources.ApplyResources(this.colFailoverCount, "colFailoverCount");
			this.colFailoverCount.FieldName = "FailoverCount";
			this.colFailoverCount.Name = "colFailoverCount";
            // 
            // gridBand2
            // 
            this.gridBand2.Columns.Add(this.colAct);
            this.gridBand2.Columns.Add(this.colAvg);
            this.gridBand2.Columns.Add(this.colMin);
            this.gridBand2.Columns.Add(this.colMax);
            this.gridBand2.OptionsBand.AllowMove = false;
            this.gridBand2.VisibleIndex = 1;
			ext_resources.ApplyResources(this.gridBand2, "gridBand2");
			// 
			// colAct
			// 
			this.colAct.AppearanceCell.Options.UseTextOptions = true;
			this.colAct.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			ext_resources.ApplyResources(this.colAct, "colAct");
			this.colAct.FieldName = "ActUpdateTime";
			this.colAct.Name = "colAct";
			// 
			// colAvg
			// 
			this.colAvg.AppearanceCell.Options.UseTextOptions = true;
			this.colAvg.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			ext_resources.ApplyResources(this.colAvg, "colAvg");
			this.colAvg.FieldName = "AvgUpdateTime";
			this.colAvg.Name = "colAvg";
			// 
			// colMin
			// 
			this.colMin.AppearanceCell.Options.UseTextOptions = true;
			this.colMin.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			ext_resources.ApplyResources(this.colMin, "colMin");
			this.colMin.FieldName = "MinUpdateTime";
			this.colMin.Name = "colMin";
			// 
			// colMax
			// 
			this.colMax.AppearanceCell.Options.UseTextOptions = true;
			this.colMax.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			ext_resources.ApplyResources(this.colMax, "colMax");
			this.colMax.FieldName = "MaxUpdateTime";
			this.colMax.Name = "colMax";
			// 
			// repositoryItemTextEdit1
			// 
			ext_resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// btOpenLogFile
			// 
			ext_resources.ApplyResources(this.btOpenLogFile, "btOpenLogFile");
			this.btOpenLogFile.Name = "btOpenLogFile";
			this.btOpenLogFile.UseVisualStyleBackColor = true;
			this.btOpenLogFile.Click += new System.EventHandler(this.OnShowLogFile);
			// 
			// DTBoxReqInterfaceControl
			// 
			ext_resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl1);
            this.Name = "DTBoxReqInterfaceControl";
            this.tabControl1.ResumeLayout(false);
            this.tabConfiguration.ResumeLayout(false);
            this.tabConfiguration.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numMaxAgentId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMinAgentId)).EndInit();
			this.tabDiag.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandedGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
    }
}
