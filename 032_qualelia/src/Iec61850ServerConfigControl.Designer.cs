partial class Iec61850ServerConfigControl
{
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
                components.Dispose();
            if (m_attributeEditor != null)
                m_attributeEditor.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Iec61850ServerConfigControl));
        this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
        this.tabConfiguration = new Crownwood.DotNetMagic.Controls.TabPage();
        this.label1 = new System.Windows.Forms.Label();
        this.tbIedName = new System.Windows.Forms.TextBox();
        this.ckStartAcqOnError = new System.Windows.Forms.CheckBox();
        this.gbComm = new System.Windows.Forms.GroupBox();
        this.tbPassDummy = new System.Windows.Forms.TextBox();
        this.lbPassword = new System.Windows.Forms.Label();
        this.numTCPPort = new System.Windows.Forms.NumericUpDown();
        this.label2 = new System.Windows.Forms.Label();
        this.ckEnable = new System.Windows.Forms.CheckBox();
        this.tabTags = new Crownwood.DotNetMagic.Controls.TabPage();
        this.tagTreeSplitter = new System.Windows.Forms.SplitContainer();
        this.tree = new Iec61850ServerTagTree();
        this.toolStrip1 = new System.Windows.Forms.ToolStrip();
        this.tsbNewConfig = new System.Windows.Forms.ToolStripButton();
        this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        this.tsbCopy = new System.Windows.Forms.ToolStripButton();
        this.tsbPaste = new System.Windows.Forms.ToolStripButton();
        this.tsSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.tsbExport = new System.Windows.Forms.ToolStripButton();
        this.propSplit = new System.Windows.Forms.SplitContainer();
        this.propGridCtrl = new DevExpress.XtraVerticalGrid.PropertyGridControl();
        this.propDescCtrl = new DevExpress.XtraVerticalGrid.PropertyDescriptionControl();
        this.lbLicense = new System.Windows.Forms.Label();
        this.tabDiag = new Crownwood.DotNetMagic.Controls.TabPage();
        this.label3 = new System.Windows.Forms.Label();
        this.tbUpdateTime = new System.Windows.Forms.TextBox();
        this.btOpenLogFile = new System.Windows.Forms.Button();
        this.gridCtrlConnections = new DevExpress.XtraGrid.GridControl();
        this.gridViewConnections = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.colConnName = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colConnStart = new DevExpress.XtraGrid.Columns.GridColumn();
        this.label12 = new System.Windows.Forms.Label();
        this.label10 = new System.Windows.Forms.Label();
        this.tbStatus = new System.Windows.Forms.TextBox();
        this.tabControl1.SuspendLayout();
        this.tabConfiguration.SuspendLayout();
        this.gbComm.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numTCPPort)).BeginInit();
        this.tabTags.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.tagTreeSplitter)).BeginInit();
        this.tagTreeSplitter.Panel1.SuspendLayout();
        this.tagTreeSplitter.Panel2.SuspendLayout();
        this.tagTreeSplitter.SuspendLayout();
        this.toolStrip1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.propSplit)).BeginInit();
        this.propSplit.Panel1.SuspendLayout();
        this.propSplit.Panel2.SuspendLayout();
        this.propSplit.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.propGridCtrl)).BeginInit();
        this.tabDiag.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.gridCtrlConnections)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridViewConnections)).BeginInit();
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
            this.tabTags,
            this.tabDiag});
        this.tabControl1.TextTips = true;
        this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
        // 
        // tabConfiguration
        // 
        this.tabConfiguration.Controls.Add(this.label1);
        this.tabConfiguration.Controls.Add(this.tbIedName);
        this.tabConfiguration.Controls.Add(this.ckStartAcqOnError);
        this.tabConfiguration.Controls.Add(this.gbComm);
        this.tabConfiguration.Controls.Add(this.ckEnable);
        this.tabConfiguration.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabConfiguration.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabConfiguration.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabConfiguration, "tabConfiguration");
        this.tabConfiguration.Name = "tabConfiguration";
        this.tabConfiguration.SelectBackColor = System.Drawing.Color.Empty;
        this.tabConfiguration.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabConfiguration.SelectTextColor = System.Drawing.Color.Empty;
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // tbIedName
        // 
        resources.ApplyResources(this.tbIedName, "tbIedName");
        this.tbIedName.Name = "tbIedName";
        // 
        // ckStartAcqOnError
        // 
        resources.ApplyResources(this.ckStartAcqOnError, "ckStartAcqOnError");
        this.ckStartAcqOnError.Name = "ckStartAcqOnError";
        this.ckStartAcqOnError.UseVisualStyleBackColor = true;
        // 
        // gbComm
        // 
        resources.ApplyResources(this.gbComm, "gbComm");
        this.gbComm.Controls.Add(this.tbPassDummy);
        this.gbComm.Controls.Add(this.lbPassword);
        this.gbComm.Controls.Add(this.numTCPPort);
        this.gbComm.Controls.Add(this.label2);
        this.gbComm.Name = "gbComm";
        this.gbComm.TabStop = false;
        // 
        // tbPassDummy
        // 
        resources.ApplyResources(this.tbPassDummy, "tbPassDummy");
        this.tbPassDummy.Name = "tbPassDummy";
        this.tbPassDummy.UseSystemPasswordChar = true;
        // 
        // lbPassword
        // 
        resources.ApplyResources(this.lbPassword, "lbPassword");
        this.lbPassword.Name = "lbPassword";
        // 
        // numTCPPort
        // 
        resources.ApplyResources(this.numTCPPort, "numTCPPort");
        this.numTCPPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
        this.numTCPPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
        this.numTCPPort.Name = "numTCPPort";
        this.numTCPPort.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // ckEnable
        // 
        resources.ApplyResources(this.ckEnable, "ckEnable");
        this.ckEnable.Name = "ckEnable";
        this.ckEnable.UseVisualStyleBackColor = true;
        this.ckEnable.CheckedChanged += new System.EventHandler(this.ckEnable_CheckedChanged);
        // 
        // tabTags
        // 
        this.tabTags.Controls.Add(this.tagTreeSplitter);
        this.tabTags.Controls.Add(this.lbLicense);
        this.tabTags.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabTags.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabTags.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabTags, "tabTags");
        this.tabTags.Name = "tabTags";
        this.tabTags.SelectBackColor = System.Drawing.Color.Empty;
        this.tabTags.Selected = false;
        this.tabTags.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabTags.SelectTextColor = System.Drawing.Color.Empty;
        // 
        // tagTreeSplitter
        // 
        resources.ApplyResources(this.tagTreeSplitter, "tagTreeSplitter");
        this.tagTreeSplitter.Name = "tagTreeSplitter";
        this.tagTreeSplitter.Panel1.Controls.Add(this.tree);
        this.tagTreeSplitter.Panel1.Controls.Add(this.toolStrip1);
        this.tagTreeSplitter.Panel2.Controls.Add(this.propSplit);
        // 
        // tree
        // 
        this.tree.Server = null;
        resources.ApplyResources(this.tree, "tree");
        this.tree.FocusNode = null;
        this.tree.HideLineNodes = null;
        this.tree.HotBackColor = System.Drawing.Color.Empty;
        this.tree.HotForeColor = System.Drawing.Color.Empty;
        this.tree.HotTrack = false;
        this.tree.LabelEdit = false;
        this.tree.Mode = Iec61850ServerTreeMode.None;
        this.tree.Name = "tree";
        this.tree.SelectedNode = null;
        this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
        this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
        this.tree.SelectOnGotFocus = true;
        // 
        // toolStrip1
        // 
        this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbNewConfig,
            this.toolStripSeparator1,
            this.tsbCopy,
            this.tsbPaste,
            this.tsSeparator,
            this.tsbExport});
        resources.ApplyResources(this.toolStrip1, "toolStrip1");
        this.toolStrip1.Name = "toolStrip1";
        // 
        // tsbNewConfig
        // 
        this.tsbNewConfig.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbNewConfig.Image = qualelia.Client.IOManagerResources.NewConfig;
        resources.ApplyResources(this.tsbNewConfig, "tsbNewConfig");
        this.tsbNewConfig.Name = "tsbNewConfig";
        this.tsbNewConfig.Click += new System.EventHandler(this.tsbNewConfig_Click);
        // 
        // toolStripSeparator1
        // 
        this.toolStripSeparator1.Name = "toolStripSeparator1";
        resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
        // 
        // tsbCopy
        // 
        this.tsbCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbCopy.Image = qualelia.Client.IOManagerResources.Copy;
        resources.ApplyResources(this.tsbCopy, "tsbCopy");
        this.tsbCopy.Name = "tsbCopy";
        this.tsbCopy.Click += new System.EventHandler(this.tsbCopy_Click);
        // 
        // tsbPaste
        // 
        this.tsbPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbPaste.Image = qualelia.Client.IOManagerResources.Paste;
        resources.ApplyResources(this.tsbPaste, "tsbPaste");
        this.tsbPaste.Name = "tsbPaste";
        this.tsbPaste.Click += new System.EventHandler(this.tsbPaste_Click);
        // 
        // tsSeparator
        // 
        this.tsSeparator.Name = "tsSeparator";
        resources.ApplyResources(this.tsSeparator, "tsSeparator");
        // 
        // tsbExport
        // 
        this.tsbExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbExport.Image = qualelia.Client.IOManagerResources.Export;
        resources.ApplyResources(this.tsbExport, "tsbExport");
        this.tsbExport.Name = "tsbExport";
        this.tsbExport.Click += new System.EventHandler(this.tsbExport_Click);
        // 
        // propSplit
        // 
        resources.ApplyResources(this.propSplit, "propSplit");
        this.propSplit.Name = "propSplit";
        this.propSplit.Panel1.Controls.Add(this.propGridCtrl);
        this.propSplit.Panel2.Controls.Add(this.propDescCtrl);
        // 
        // propGridCtrl
        // 
        resources.ApplyResources(this.propGridCtrl, "propGridCtrl");
        this.propGridCtrl.Name = "propGridCtrl";
        this.propGridCtrl.OptionsBehavior.PropertySort = DevExpress.XtraVerticalGrid.PropertySort.NoSort;
        this.propGridCtrl.CellValueChanged += new DevExpress.XtraVerticalGrid.Events.CellValueChangedEventHandler(this.propGridCtrl_CellValueChanged);
        // 
        // propDescCtrl
        // 
        resources.ApplyResources(this.propDescCtrl, "propDescCtrl");
        this.propDescCtrl.Name = "propDescCtrl";
        this.propDescCtrl.PropertyGrid = this.propGridCtrl;
        this.propDescCtrl.TabStop = false;
        // 
        // lbLicense
        // 
        resources.ApplyResources(this.lbLicense, "lbLicense");
        this.lbLicense.Name = "lbLicense";
        // 
        // tabDiag
        // 
        this.tabDiag.Controls.Add(this.label3);
        this.tabDiag.Controls.Add(this.tbUpdateTime);
        this.tabDiag.Controls.Add(this.btOpenLogFile);
        this.tabDiag.Controls.Add(this.gridCtrlConnections);
        this.tabDiag.Controls.Add(this.label12);
        this.tabDiag.Controls.Add(this.label10);
        this.tabDiag.Controls.Add(this.tbStatus);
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
        // label3
        // 
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";
        // 
        // tbUpdateTime
        // 
        resources.ApplyResources(this.tbUpdateTime, "tbUpdateTime");
        this.tbUpdateTime.Name = "tbUpdateTime";
        this.tbUpdateTime.ReadOnly = true;
        // 
        // btOpenLogFile
        // 
        resources.ApplyResources(this.btOpenLogFile, "btOpenLogFile");
        this.btOpenLogFile.Name = "btOpenLogFile";
        this.btOpenLogFile.UseVisualStyleBackColor = true;
        this.btOpenLogFile.Click += new System.EventHandler(this.btOpenLogFile_Click);
        // 
        // gridCtrlConnections
        // 
        resources.ApplyResources(this.gridCtrlConnections, "gridCtrlConnections");
        this.gridCtrlConnections.MainView = this.gridViewConnections;
        this.gridCtrlConnections.Name = "gridCtrlConnections";
        this.gridCtrlConnections.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewConnections});
        // 
        // gridViewConnections
        // 
        this.gridViewConnections.Appearance.Row.Options.UseTextOptions = true;
        this.gridViewConnections.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        this.gridViewConnections.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colConnName,
            this.colConnStart});
        this.gridViewConnections.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
        this.gridViewConnections.GridControl = this.gridCtrlConnections;
        this.gridViewConnections.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
        this.gridViewConnections.Name = "gridViewConnections";
        this.gridViewConnections.OptionsBehavior.AutoPopulateColumns = false;
        this.gridViewConnections.OptionsBehavior.AutoSelectAllInEditor = false;
        this.gridViewConnections.OptionsBehavior.AutoUpdateTotalSummary = false;
        this.gridViewConnections.OptionsBehavior.Editable = false;
        this.gridViewConnections.OptionsBehavior.KeepGroupExpandedOnSorting = false;
        this.gridViewConnections.OptionsCustomization.AllowFilter = false;
        this.gridViewConnections.OptionsCustomization.AllowGroup = false;
        this.gridViewConnections.OptionsCustomization.AllowSort = false;
        this.gridViewConnections.OptionsDetail.AllowZoomDetail = false;
        this.gridViewConnections.OptionsDetail.EnableMasterViewMode = false;
        this.gridViewConnections.OptionsMenu.EnableColumnMenu = false;
        this.gridViewConnections.OptionsMenu.EnableFooterMenu = false;
        this.gridViewConnections.OptionsMenu.EnableGroupPanelMenu = false;
        this.gridViewConnections.OptionsNavigation.AutoMoveRowFocus = false;
        this.gridViewConnections.OptionsNavigation.UseTabKey = false;
        this.gridViewConnections.OptionsPrint.AutoWidth = false;
        this.gridViewConnections.OptionsPrint.ExpandAllGroups = false;
        this.gridViewConnections.OptionsPrint.PrintFooter = false;
        this.gridViewConnections.OptionsPrint.PrintGroupFooter = false;
        this.gridViewConnections.OptionsPrint.PrintHeader = false;
        this.gridViewConnections.OptionsPrint.PrintHorzLines = false;
        this.gridViewConnections.OptionsPrint.PrintVertLines = false;
        this.gridViewConnections.OptionsSelection.EnableAppearanceFocusedCell = false;
        this.gridViewConnections.OptionsSelection.EnableAppearanceFocusedRow = false;
        this.gridViewConnections.OptionsSelection.EnableAppearanceHideSelection = false;
        this.gridViewConnections.OptionsView.ShowDetailButtons = false;
        this.gridViewConnections.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
        this.gridViewConnections.OptionsView.ShowGroupPanel = false;
        this.gridViewConnections.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveVertScroll;
        this.gridViewConnections.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.TagInspectGrid_CustomDrawCell);
        // 
        // colConnName
        // 
        resources.ApplyResources(this.colConnName, "colConnName");
        this.colConnName.FieldName = "Hostname";
        this.colConnName.Name = "colConnName";
        // 
        // colConnStart
        // 
        resources.ApplyResources(this.colConnStart, "colConnStart");
        this.colConnStart.DisplayFormat.FormatString = "G";
        this.colConnStart.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
        this.colConnStart.FieldName = "ConnectionStart";
        this.colConnStart.Name = "colConnStart";
        // 
        // label12
        // 
        resources.ApplyResources(this.label12, "label12");
        this.label12.Name = "label12";
        // 
        // label10
        // 
        resources.ApplyResources(this.label10, "label10");
        this.label10.Name = "label10";
        // 
        // tbStatus
        // 
        resources.ApplyResources(this.tbStatus, "tbStatus");
        this.tbStatus.Name = "tbStatus";
        // 
        // Iec61850ServerConfigControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.tabControl1);
        this.Name = "Iec61850ServerConfigControl";
        this.tabControl1.ResumeLayout(false);
        this.tabConfiguration.ResumeLayout(false);
        this.tabConfiguration.PerformLayout();
        this.gbComm.ResumeLayout(false);
        this.gbComm.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numTCPPort)).EndInit();
        this.tabTags.ResumeLayout(false);
        this.tagTreeSplitter.Panel1.ResumeLayout(false);
        this.tagTreeSplitter.Panel1.PerformLayout();
        this.tagTreeSplitter.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.tagTreeSplitter)).EndInit();
        this.tagTreeSplitter.ResumeLayout(false);
        this.toolStrip1.ResumeLayout(false);
        this.toolStrip1.PerformLayout();
        this.propSplit.Panel1.ResumeLayout(false);
        this.propSplit.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.propSplit)).EndInit();
        this.propSplit.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.propGridCtrl)).EndInit();
        this.tabDiag.ResumeLayout(false);
        this.tabDiag.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.gridCtrlConnections)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridViewConnections)).EndInit();
        this.ResumeLayout(false);
    }

    private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
    private Crownwood.DotNetMagic.Controls.TabPage tabConfiguration;
    private System.Windows.Forms.CheckBox ckStartAcqOnError;
    private System.Windows.Forms.GroupBox gbComm;
    private System.Windows.Forms.CheckBox ckEnable;
    private Crownwood.DotNetMagic.Controls.TabPage tabTags;
    private System.Windows.Forms.Label lbLicense;
    protected Iec61850ServerTagTree tree;
    private Crownwood.DotNetMagic.Controls.TabPage tabDiag;
    private System.Windows.Forms.Button btOpenLogFile;
    protected DevExpress.XtraGrid.GridControl gridCtrlConnections;
    protected DevExpress.XtraGrid.Views.Grid.GridView gridViewConnections;
    protected DevExpress.XtraGrid.Columns.GridColumn colConnName;
    protected DevExpress.XtraGrid.Columns.GridColumn colConnStart;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.TextBox tbStatus;
    private System.Windows.Forms.NumericUpDown numTCPPort;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.SplitContainer tagTreeSplitter;
    private System.Windows.Forms.TextBox tbPassDummy;
    private System.Windows.Forms.Label lbPassword;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton tsbNewConfig;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripButton tsbCopy;
    private System.Windows.Forms.ToolStripButton tsbPaste;
    private System.Windows.Forms.ToolStripSeparator tsSeparator;
    private System.Windows.Forms.ToolStripButton tsbExport;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox tbIedName;
    private System.Windows.Forms.SplitContainer propSplit;
    private DevExpress.XtraVerticalGrid.PropertyGridControl propGridCtrl;
    private DevExpress.XtraVerticalGrid.PropertyDescriptionControl propDescCtrl;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox tbUpdateTime;
}
