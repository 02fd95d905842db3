/*
 * Edits one set of MmcSettings and shows live diagnostics for them, on two tabs. The properties
 * tab binds checkboxes, spinners, path and credential fields, and a grid of CMmcVe rows. iomax
 * copies settings from the sender's iocakh into these controls, and iomay writes them back. The
 * diagnostics tab shows a tree built from CMmcInfo results, and a detail control sits beside it.
 * ionl sends requests that depend on the visible tab and keeps the returned id. iomac accepts only
 * results with that id and routes them to DiagnoseTab1 or DiagnoseTab2. m_data must be set by
 * iomax before iomay or any button handler runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Utility;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;
using System.Drawing;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Client
{
    class iomwr : UserControl, iomid, iomih, iomii
    {
        # region const
        /// <summary>
        /// The lineN constants are image indexes into the tree's image strip loaded in the
        /// constructor; GetCPUImageIndex, AddBgtInfo and OnStatusOfCpu choose node icons with them.
        /// </summary>
        private const int line0 = 0;
        private const int line1 = 1;
        private const int line2 = 2;
        private const int line3 = 3;
        private const int line4 = 4;
        private const int line5 = 5;
        private const int line6 = 6;
        private const int line7 = 7;
        private const int line8 = 8;
        private const int line9 = 9;
        private const int line10 = 10;
        # endregion
        #region members

        private System.Windows.Forms.TextBox tbStatus;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbPath;
        private System.Windows.Forms.TextBox tbUserName;
        private System.Windows.Forms.TextBox tbPassDummy;
        private System.Windows.Forms.CheckBox ckActive;
        private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        private Crownwood.DotNetMagic.Controls.TabPage tabProp;
        private Crownwood.DotNetMagic.Controls.TabPage tabDiag;
        private TreeControl tree;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel pnlControls;
        private System.Windows.Forms.GroupBox groupProp;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btRestart;
        private System.Windows.Forms.Button btLog;
        private System.Windows.Forms.Label lbPortNr;
        private System.Windows.Forms.CheckBox ckIgnore;
        private System.Windows.Forms.Button btCreateAdb;
        private System.Windows.Forms.Button btBrowse;
        private System.Windows.Forms.NumericUpDown spTimeout;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown spPortNr;
        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private System.Windows.Forms.Button btRemoveVE;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btDeleteAdb;
        private DevExpress.XtraGrid.Columns.GridColumn colVE;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn colSymbols;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private System.Windows.Forms.Button btAutoDetect;
        private System.Windows.Forms.CheckBox ckReconnect;
        private qualelia.View.Utility.PasswordEdit panelPasswordDialog;
        /// <summary>
        /// Configuration object whose ioca holds the edited MmcSettings; it stays null until iomax
        /// runs, and iomay and the button handlers read it without a null check.
        /// </summary>
        private iocakh m_data;
        /// <summary>
        /// Data source of the grid; it holds the CMmcVe rows between LoadSettings and SaveSettings.
        /// </summary>
        private DevExpressGridBinder m_binder;
        /// <summary>
        /// Detail control now shown in pnlControls, set by OnNodeSelected; when it implements
        /// IMmcDiagVeControl it adds its own diagnose requests and receives their results.
        /// </summary>
        private Control m_panelControl;
        /// <summary>
        /// The four detail controls are created on first use and reused; at most one of them is
        /// parented in pnlControls at a time.
        /// </summary>
        private MmcVeControl simpleVeControl;
        private iomwo veControl;
        private iomwl bgtControl;
        private iomwp overViewControl;
        /// <summary>
        /// Id returned by the last SetRequests call, -1 before any; iomac drops every result with
        /// another id, so answers to an older request set are ignored.
        /// </summary>
        protected int m_diagRequestId = -1;
        #endregion
        #region constructors

        public iomwr()
        {
            // InitializeComponent must run first, because every step below uses controls it
            // creates; ReplaceControl swaps the designer text box for a password editor.
            InitializeComponent();

            panelPasswordDialog = qualelia.View.Utility.PasswordEdit.ReplaceControl(tbPassDummy);

            cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);
            tabControl1.ImageList = SignalTreeImageList.List;
            tabProp.ImageIndex = 121;
            tabDiag.ImageIndex = 56;
            tabControl1.SelectedTab = tabProp;

            // AddStrip cuts the bitmap into 16x16 images from left to right, so the lineN indexes
            // count from the left edge of the strip; magenta pixels become transparent.
            ImageList imageList = new ImageList();
            imageList.ColorDepth = ColorDepth.Depth24Bit;
            imageList.ImageSize = new Size(16, 16);
            imageList.TransparentColor = Color.Magenta;
            imageList.Images.AddStrip(iomf.dye("MmcTreeImages.bmp"));
            tree.ImageList = imageList;
            m_binder = new DevExpressGridBinder();
            grid.DataSource = m_binder;
            // The stored tree width defaults to the designer width; iomay writes the current width
            // back.
            tree.Width = Profiler.ReadProfileInt("MMC", "TreeWidth", tree.Width);
        }

        /// <summary>
        /// The detail controls are disposed here, because Controls.Clear in OnNodeSelected only
        /// detaches them, so the ones not shown are outside the control tree and base disposal
        /// would not reach them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (simpleVeControl != null) { simpleVeControl.Dispose(); simpleVeControl = null; }
                if (veControl != null) { veControl.Dispose(); veControl = null; }
                if (bgtControl != null) { bgtControl.Dispose(); bgtControl = null; }
                if (overViewControl != null) { overViewControl.Dispose(); overViewControl = null; }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The tbPath handle exists once the control has loaded; folder autocompletion is
            // attached only when iomht() is true, the same test OnBrowse uses to choose the local
            // folder dialog.
            if (iomjp.ape.iomht())
                qualelia.Utility.Win32.WindowsAPI.SHAutoComplete(tbPath.Handle, qualelia.Utility.Win32.SHAutoCompleteFlags.SHACF_FILESYS_DIRS);
        }
        #endregion
        #region windows forms code
        #pragma warning disable
        /// <summary>
        /// Designer layout: btCreateAdb's click goes to OnSave, spPortNr accepts 1 to 65535, the VE
        /// column takes at most 6 characters and converts them to upper case, and the program
        /// column is a fixed-choice list that OnStatusOfCpu(bool) fills.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomwr));
            this.btRestart = new System.Windows.Forms.Button();
            this.groupProp = new System.Windows.Forms.GroupBox();
            this.btAutoDetect = new System.Windows.Forms.Button();
            this.btDeleteAdb = new System.Windows.Forms.Button();
            this.ckReconnect = new System.Windows.Forms.CheckBox();
            this.spPortNr = new System.Windows.Forms.NumericUpDown();
            this.spTimeout = new System.Windows.Forms.NumericUpDown();
            this.btBrowse = new System.Windows.Forms.Button();
            this.btCreateAdb = new System.Windows.Forms.Button();
            this.ckIgnore = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.btLog = new System.Windows.Forms.Button();
            this.lbPortNr = new System.Windows.Forms.Label();
            this.ckActive = new System.Windows.Forms.CheckBox();
            this.tbPassDummy = new System.Windows.Forms.TextBox();
            this.tbUserName = new System.Windows.Forms.TextBox();
            this.tbPath = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbStatus = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabProp = new Crownwood.DotNetMagic.Controls.TabPage();
            this.btRemoveVE = new System.Windows.Forms.Button();
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colVE = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colSymbols = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tabDiag = new Crownwood.DotNetMagic.Controls.TabPage();
            this.pnlControls = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.toolTip1 = new System.Windows.Forms.ToolTip();
            this.groupProp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spPortNr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabProp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            this.tabDiag.SuspendLayout();
            this.SuspendLayout();
            // 
            // btRestart
            // 
            resources.ApplyResources(this.btRestart, "btRestart");
            this.btRestart.Name = "btRestart";
            this.btRestart.Click += new System.EventHandler(this.OnRestart);
            // 
            // groupProp
            // 
            resources.ApplyResources(this.groupProp, "groupProp");
            this.groupProp.Controls.Add(this.btAutoDetect);
            this.groupProp.Controls.Add(this.btDeleteAdb);
            this.groupProp.Controls.Add(this.ckReconnect);
            this.groupProp.Controls.Add(this.spPortNr);
            this.groupProp.Controls.Add(this.spTimeout);
            this.groupProp.Controls.Add(this.btBrowse);
            this.groupProp.Controls.Add(this.btCreateAdb);
            this.groupProp.Controls.Add(this.ckIgnore);
            this.groupProp.Controls.Add(this.label6);
            this.groupProp.Controls.Add(this.btLog);
            this.groupProp.Controls.Add(this.lbPortNr);
            this.groupProp.Controls.Add(this.ckActive);
            this.groupProp.Controls.Add(this.tbPassDummy);
            this.groupProp.Controls.Add(this.tbUserName);
            this.groupProp.Controls.Add(this.tbPath);
            this.groupProp.Controls.Add(this.label4);
            this.groupProp.Controls.Add(this.label3);
            this.groupProp.Controls.Add(this.tbStatus);
            this.groupProp.Controls.Add(this.label1);
            this.groupProp.Controls.Add(this.btRestart);
            this.groupProp.Controls.Add(this.label2);
            this.groupProp.Name = "groupProp";
            this.groupProp.TabStop = false;
            // 
            // btAutoDetect
            // 
            resources.ApplyResources(this.btAutoDetect, "btAutoDetect");
            this.btAutoDetect.Name = "btAutoDetect";
            this.btAutoDetect.Click += new System.EventHandler(this.OnAutoDetect);
            // 
            // btDeleteAdb
            // 
            resources.ApplyResources(this.btDeleteAdb, "btDeleteAdb");
            this.btDeleteAdb.Name = "btDeleteAdb";
            this.btDeleteAdb.Click += new System.EventHandler(this.OnDeleteAdb);
            // 
            // ckReconnect
            // 
            resources.ApplyResources(this.ckReconnect, "ckReconnect");
            this.ckReconnect.Name = "ckReconnect";
            // 
            // spPortNr
            // 
            resources.ApplyResources(this.spPortNr, "spPortNr");
            this.spPortNr.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spPortNr.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spPortNr.Name = "spPortNr";
            this.spPortNr.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // spTimeout
            // 
            resources.ApplyResources(this.spTimeout, "spTimeout");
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
            // btBrowse
            // 
            resources.ApplyResources(this.btBrowse, "btBrowse");
            this.btBrowse.Name = "btBrowse";
            this.btBrowse.Click += new System.EventHandler(this.OnBrowse);
            // 
            // btCreateAdb
            // 
            resources.ApplyResources(this.btCreateAdb, "btCreateAdb");
            this.btCreateAdb.Name = "btCreateAdb";
            this.btCreateAdb.Click += new System.EventHandler(this.OnSave);
            // 
            // ckIgnore
            // 
            resources.ApplyResources(this.ckIgnore, "ckIgnore");
            this.ckIgnore.Name = "ckIgnore";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // btLog
            // 
            resources.ApplyResources(this.btLog, "btLog");
            this.btLog.Name = "btLog";
            this.btLog.Click += new System.EventHandler(this.OnLogFile);
            // 
            // lbPortNr
            // 
            resources.ApplyResources(this.lbPortNr, "lbPortNr");
            this.lbPortNr.Name = "lbPortNr";
            // 
            // ckActive
            // 
            resources.ApplyResources(this.ckActive, "ckActive");
            this.ckActive.Name = "ckActive";
            // 
            // tbPassDummy
            // 
            resources.ApplyResources(this.tbPassDummy, "tbPassDummy");
            this.tbPassDummy.Name = "tbPassDummy";
            this.tbPassDummy.UseSystemPasswordChar = true;
            // 
            // tbUserName
            // 
            resources.ApplyResources(this.tbUserName, "tbUserName");
            this.tbUserName.Name = "tbUserName";
            // 
            // tbPath
            // 
            resources.ApplyResources(this.tbPath, "tbPath");
            this.tbPath.Name = "tbPath";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbStatus
            // 
            resources.ApplyResources(this.tbStatus, "tbStatus");
            this.tbStatus.BackColor = System.Drawing.Color.Red;
            this.tbStatus.Name = "tbStatus";
            this.tbStatus.ReadOnly = true;
            this.tbStatus.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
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
            this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Office2003;
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabProp,
            this.tabDiag});
            this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
            this.tabControl1.TextTips = true;
            this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.OnTabSelectionChanged);
            // 
            // tabProp
            // 
            this.tabProp.Controls.Add(this.btRemoveVE);
            this.tabProp.Controls.Add(this.grid);
            this.tabProp.Controls.Add(this.groupProp);
            this.tabProp.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabProp.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabProp.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabProp, "tabProp");
            this.tabProp.Name = "tabProp";
            this.tabProp.SelectBackColor = System.Drawing.Color.Empty;
            this.tabProp.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabProp.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // btRemoveVE
            // 
            resources.ApplyResources(this.btRemoveVE, "btRemoveVE");
            this.btRemoveVE.Image = qualelia.Client.IOManagerResources.iomjw;
            this.btRemoveVE.Name = "btRemoveVE";
            this.toolTip1.SetToolTip(this.btRemoveVE, resources.GetString("btRemoveVE.ToolTip"));
            this.btRemoveVE.UseVisualStyleBackColor = true;
            this.btRemoveVE.Click += new System.EventHandler(this.btRemove_Click);
            // 
            // grid
            // 
            resources.ApplyResources(this.grid, "grid");
            this.grid.MainView = this.gridView;
            this.grid.Name = "grid";
            this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemComboBox1});
            this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colVE,
            this.colSymbols});
            this.gridView.GridControl = this.grid;
            this.gridView.Name = "gridView";
            resources.ApplyResources(this.gridView, "gridView");
            this.gridView.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsSelection.MultiSelect = true;
            this.gridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.OnGridSelectionChanged);
            this.gridView.InitNewRow += new DevExpress.XtraGrid.Views.Grid.InitNewRowEventHandler(this.OnGridInitNewRow);
            this.gridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseDown);
            // 
            // colVE
            // 
            resources.ApplyResources(this.colVE, "colVE");
            this.colVE.ColumnEdit = this.repositoryItemTextEdit1;
            this.colVE.FieldName = "Name";
            this.colVE.Name = "colVE";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.repositoryItemTextEdit1.MaxLength = 6;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // colSymbols
            // 
            resources.ApplyResources(this.colSymbols, "colSymbols");
            this.colSymbols.ColumnEdit = this.repositoryItemComboBox1;
            this.colSymbols.FieldName = "ProgramName";
            this.colSymbols.Name = "colSymbols";
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // tabDiag
            // 
            this.tabDiag.Controls.Add(this.pnlControls);
            this.tabDiag.Controls.Add(this.splitter1);
            this.tabDiag.Controls.Add(this.tree);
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
            // pnlControls
            // 
            resources.ApplyResources(this.pnlControls, "pnlControls");
            this.pnlControls.Name = "pnlControls";
            // 
            // splitter1
            // 
            this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // tree
            // 
            this.tree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.None;
            this.tree.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Expand;
            resources.ApplyResources(this.tree, "tree");
            this.tree.FocusNode = null;
            this.tree.HideLineNodes = null;
            this.tree.HotBackColor = System.Drawing.Color.Empty;
            this.tree.HotForeColor = System.Drawing.Color.Empty;
            this.tree.HotTrack = false;
            this.tree.LabelEdit = false;
            this.tree.Name = "tree";
            this.tree.SelectedNode = null;
            this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.tree.SelectOnGotFocus = true;
            this.tree.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.OnNodeSelected);
            // 
            // iomwr
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "MmcRequestInterfaceControl";
            this.groupProp.ResumeLayout(false);
            this.groupProp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spPortNr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabProp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            this.tabDiag.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #pragma warning restore

        #endregion

        #region public methods
        /// <summary>
        /// When the same iocakh arrives again, settings are reloaded only if obj is an MmcSettings;
        /// otherwise the method returns early, so repeated notifications keep unsaved edits in the
        /// controls.
        /// </summary>
        public void iomax(object sender, object obj)
        {
            iocakh data = sender as iocakh;
            if (data == m_data && !(obj is MmcSettings))
                return;
            m_data = data;
         
            // The result of iokt(false) decides whether OnStatusOfCpu also refreshes the module
            // control; the program list in the grid's combo box is always refilled.
            bool con = iomwn.ioma.iokt(false);
            OnStatusOfCpu(con);
            MmcSettings mmc = m_data.ioca;
            ckActive.Checked = mmc.Active;
            // NumericUpDown.Value throws ArgumentOutOfRangeException for a PortNr or Timeout
            // outside the spinner's Minimum and Maximum.
            spPortNr.Value = mmc.PortNr;
            spTimeout.Value = mmc.Timeout;
            tbPath.Text = mmc.AddressbookPath;
            tbUserName.Text = mmc.AddressbookUserName;
            panelPasswordDialog.Password = mmc.AddressbookPassword;
            ckIgnore.Checked = mmc.IgnoreSignalsOnDeadCpus;
            ckReconnect.Checked = mmc.EnableCpuReconnectDetection;
            // The grid is loaded with the same CMmcVe instances the settings hold.
            m_binder.LoadSettings(mmc);
        }

        /// <summary>
        /// Reverse of iomax; OnRestart, OnSave and OnAutoDetect call it first, so every command
        /// acts on the values shown on screen, including grid rows, which SaveSettings copies back
        /// and sorts.
        /// </summary>
        public void iomay()
        {
            MmcSettings mmc = m_data.ioca;
            mmc.Active = ckActive.Checked;
            mmc.PortNr = Convert.ToInt32(spPortNr.Value);
            mmc.Timeout = Convert.ToInt32(spTimeout.Value);
            mmc.AddressbookPath = tbPath.Text;
            mmc.AddressbookUserName = tbUserName.Text;
            mmc.AddressbookPassword = panelPasswordDialog.Password;
            mmc.IgnoreSignalsOnDeadCpus = ckIgnore.Checked;
            mmc.EnableCpuReconnectDetection = ckReconnect.Checked;
            m_binder.SaveSettings(mmc);

            Profiler.WriteProfileInt("MMC", "TreeWidth", tree.Width);
        }

        /// <summary>
        /// Returns silently with no data or no provider. Any exception from building or sending the
        /// requests is swallowed, and then m_diagRequestId keeps its previous value.
        /// </summary>
        public void ionl(IDiagnoseProvider diagProvider)
        {
            if (m_data == null || diagProvider == null) return;
            try
            {
                List<DiagnoseRequest> reqList = new List<DiagnoseRequest>();
                // The properties tab asks only for MmcInfo; the diagnostics tab also collects
                // requests from the current detail control.
                if (tabProp.Selected)
                    GetDiagnoseRequests(reqList);
                else
                    GetDiagnoseRequests2(reqList);
                DiagnoseRequest[] request = reqList.ToArray();
                m_diagRequestId = diagProvider.SetRequests(request, 500);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The tab is checked again when the result arrives, so results are drawn for whichever tab
        /// is visible then.
        /// </summary>
        public void iomac(string errorString, int id, object[] objs)
        {
            if (id != m_diagRequestId) return;
            if (tabControl1.SelectedTab == tabProp)
                DiagnoseTab1(objs);
            else
                DiagnoseTab2(objs);
        }
        #endregion
        #region protected methods
        public void iomb()
        {
            // Sends the request set again for the current tab; tab changes call this so the
            // requests match the page now shown.
            IDiagnoseProvider diagProvider = iomjp.ape.iomhb(false);
            ionl(diagProvider);
        }

        private void OnTabSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
        {
            iomb();
        }

        protected void GetDiagnoseRequests(List<DiagnoseRequest> reqList)
        {
            // One MmcInfo request, so DiagnoseTab1 expects a CMmcInfo at objs[0].
            DiagnoseRequest req = new DiagnoseRequest();
            req.RequestType = DiagnoseRequestType.MmcInfo;
            reqList.Add(req);
        }

        protected void DiagnoseTab1(object[] objs)
        {
            // With an empty result array or no CMmcInfo, the status box keeps its last text and
            // color.
            if (objs == null || objs.Length < 1) return;
            CMmcInfo mmc = objs[0] as CMmcInfo;
            if (mmc == null) return;
            // Inactive turns the box gray; otherwise it turns red or lime depending on ListenOk,
            // with the listen port put into the resource text.
            if (!mmc.Active)
            {
                TBHelper.Update(tbStatus, iomf.ioma("Inactive"));
                TBHelper.UpdateBackColor(tbStatus, Color.DarkGray);
                return;
            }
            if (!mmc.ListenOk)
            {
                TBHelper.Update(tbStatus, iomf.ioma("MmcListenError", mmc.ListenPortNr));
                TBHelper.UpdateBackColor(tbStatus, Color.Red);
            }
            else
            {
                TBHelper.Update(tbStatus, iomf.ioma("MmcListenOk", mmc.ListenPortNr));
                TBHelper.UpdateBackColor(tbStatus, Color.Lime);
            }
        }

        protected void GetDiagnoseRequests2(List<DiagnoseRequest> reqList)
        {
            // MmcInfo goes first, so objs[0] in DiagnoseTab2 is the CMmcInfo; the detail control's
            // requests follow it, and it later receives the whole result array through ioqf.
            DiagnoseRequest req = new DiagnoseRequest();
            req.RequestType = DiagnoseRequestType.MmcInfo;
            reqList.Add(req);
            IMmcDiagVeControl detailControl = m_panelControl as IMmcDiagVeControl;
            if (detailControl != null)
                detailControl.ioqe(reqList);
                
        }

        protected void DiagnoseTab2(object[] objs)
        {
            // Unlike DiagnoseTab1, a null result array or a null CMmcInfo resets the tree to the
            // bare overview node.
            if (objs == null) { OnStatusOfCpu((CMmcInfo)null); return; }
            // An empty array leaves the tree as it is.
            if (objs.Length < 1) return;
            CMmcInfo mmc = objs[0] as CMmcInfo;
            // When objs[0] is not a CMmcInfo, mmc is null and the tree resets just as for a null
            // array.
            OnStatusOfCpu(mmc);
            IMmcDiagVeControl detailControl = m_panelControl as IMmcDiagVeControl;
            if (detailControl != null)
                detailControl.ioqf(objs);
        }
        #endregion
        #region private methods

        private void OnRestart(object sender, System.EventArgs e)
        {
            // The settings are saved from the controls before they are passed to iomhi; iokt(true)
            // and the refresh with true then update the program list and the module control.
            iomay();
            iomjp.ape.iomhi(m_data.ioca);
            iomwn.ioma.iokt(true);
            OnStatusOfCpu(true);
        }

        private void OnLogFile(object sender, System.EventArgs e)
        {
            // The folder token is passed unexpanded along with the file name.
            iomjp.ape.iomhy("%serverpath%Log", "mmcLog.txt");
        }

        private void OnSave(object sender, System.EventArgs e)
        {
            // With no IDiagnoseProvider2 only the save from the controls takes effect.
            iomay();
            IDiagnoseProvider2 diagProvider = iomjp.ape.iomhb(true) as IDiagnoseProvider2;
        
            if (diagProvider == null)return;

            MmcSettings mmc = m_data.ioca;
            try
            {
                // DoCommand runs on the UI thread under a wait cursor; on an exception the message
                // is shown and the refresh after the try block is skipped.
                using (new WaitCursor())
                    diagProvider.DoCommand(DiagCommandType.CreateAdbMmcRequest, mmc);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, ex.Message, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            iomwn.ioma.iokt(true);
            OnStatusOfCpu(true);
        }

        private void OnDeleteAdb(object sender, System.EventArgs e)
        {

            // The id iocb is cast to int; the refresh below runs without any check of the outcome.
            iomjp.ape.iomhl((int)m_data.iocb, null, null);

            iomwn.ioma.iokt(true);
            OnStatusOfCpu(true);
        }

        /// <summary>
        /// Starts from the current path; cancelling either dialog, any exception, or a missing
        /// IPdaServerManager2 leaves tbPath unchanged.
        /// </summary>
        private void OnBrowse(object sender, System.EventArgs e)
        {
            string path = tbPath.Text;
            try
            {
                iomjp m = iomjp.ape;
                if (m.iomht())
                {
                    qualelia.View.Utility.FolderBrowserDialogEx fbd = new qualelia.View.Utility.FolderBrowserDialogEx();
                    fbd.SelectedPath = path;
                    fbd.ShowNewFolderButton = true;
                    if (fbd.ShowDialog(m) == DialogResult.OK)
                        path = qualelia.Utility.Shares.PathToUnc(fbd.SelectedPath, false);
                    fbd.Dispose();
                }
                else
                {
                    IPdaServerManager2 m2 = m.ioma as IPdaServerManager2;
                    if (m2 == null) return;
                    ServerPathBrowser dlg = new ServerPathBrowser(m2);
                    dlg.iomb = false;
                    dlg.ioma = false;
                    dlg.ioma = path;
                    if (dlg.ShowDialog(m) == DialogResult.OK)
                        path = dlg.ioma;
                    dlg.Dispose();
                }
            }
            catch (Exception)
            {
            }
            tbPath.Text = path;
        }

        /// <summary>
        /// Adds grid rows for VEs reported live that the settings lack. iomay runs first, so
        /// unsaved grid edits are in mmcsettings.VEs before rows are added.
        /// </summary>
        private void OnAutoDetect(object sender, System.EventArgs e)
        {
            iomay();
            IDiagnoseProvider3 diagProvider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
            if (diagProvider == null) return;
            try
            {
                DiagnoseRequest request = new DiagnoseRequest();
                request.RequestType = DiagnoseRequestType.MmcInfo;
                CMmcInfo mmc = diagProvider.DoCommandEx(DiagCommandType.DoDiagnoseRequest, request) as CMmcInfo;
                if (mmc == null)
                    return;
                // Sorts the returned VeInfos array in place by name, so new rows are added in name
                // order.
                Array.Sort(mmc.VeInfos, delegate(CMmcVeInfo brd1, CMmcVeInfo brd2) { return brd1.Name.CompareTo(brd2.Name); });
                MmcSettings mmcsettings = m_data.ioca;
                int nrOfVEs = mmcsettings.VEs.Count;
                foreach (CMmcVeInfo brd in mmc.VeInfos)
                {
                    // VEs with INVALID or NONE status, or whose name is already configured, are
                    // skipped.
                    if (brd.Status == HPCiCPUStatusEnum.CPU_STATUS_INVALID ||
                    brd.Status == HPCiCPUStatusEnum.CPU_STATUS_NONE ||
                    mmcsettings.VEs.Exists(ve => ve.Name == brd.Name))
                        continue;
                    // An exact program name match wins; otherwise the first program in list order
                    // whose name is a prefix of the VE name is used. Example: VE "AB12" with
                    // programs ["ABC","AB"] finds no exact match; "ABC" is not a prefix of it, so
                    // "AB" is chosen.
                    iocakg s = iomwn.ioma.ioca.Find(prog => brd.Name == prog.Name);
                    if (s == null)
                        s = iomwn.ioma.ioca.Find(prog => brd.Name.StartsWith(prog.Name));
                    
                    // A VE with no matching program gets no row.
                    if (s == null)
                        continue;
                    mmcsettings.VEs.Add(
        new CMmcVe(
                                                       brd.Name,
                                                       s.Name
                                                       ));
                }

                // Only a change in the row count triggers the sort, the update through
                // iomwn.ioma.ioca, the grid reload and the refresh.
                if (mmcsettings.VEs.Count != nrOfVEs )
                {
                    mmcsettings.VEs.Sort();
                    iomwn.ioma.ioca(mmcsettings.VEs);
                    m_binder.LoadSettings(mmcsettings);
                    OnStatusOfCpu(true);
                }

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, ex.Message, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }


        }

        /// <summary>
        /// Refills the combo choices from the program list in list order. True also makes the
        /// "MmcModuleControl" entry of iomt run ede when it is an iomwu. Invalidate repaints the
        /// cells against the new list.
        /// </summary>
        private void OnStatusOfCpu(bool isConfigComplete)
        {
            DevExpress.XtraEditors.Controls.ComboBoxItemCollection items = repositoryItemComboBox1.Items;
            items.Clear();
            foreach (iocakg prog in iomwn.ioma.ioca)
                items.Add(prog.Name);

            if (isConfigComplete)
            {
                iomwu m = iomjp.ape.iomt["MmcModuleControl"] as iomwu;
                if (m != null) m.ede();
            }

            gridView.Invalidate();
        }

        /// <summary>
        /// Selects a tree node by its text; with type true only int-tagged nodes, the VE entries,
        /// can match.
        /// </summary>
        public void ioma(string 
            objpath, bool 
            type)
        {
            SelectNode(objpath, tree.Nodes, type);
        }

        /// <summary>
        /// Depth-first search in pre-order: a node is tested before its children, and the first
        /// match wins. With no match the selection is left as it was.
        /// </summary>
        private bool SelectNode(string objpath, NodeCollection coll, bool type)
        {
            foreach (Node n in coll)
            {
                if (!type || n.Tag is int)
                {
                    if (n.Text == objpath)
                    {
                        tree.SelectedNode = n;
                        return true;
                    }
                }
                if (n.Nodes.Count > 0 && SelectNode(objpath, n.Nodes, type))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Tree of BGT and VE nodes under one root. Tag encoding, which OnNodeSelected reads: null
        /// is the root overview, CMmcBgtInfo is a BGT, an int of 10000 or more is 10000 plus a
        /// VeInfos index, a negative int is a VE absent from VeInfos, and any other int is a CNODE
        /// value.
        /// </summary>
        private void OnStatusOfCpu(CMmcInfo mmc)
        {
            Node overView = null;
            // The root node is created once with a null Tag and is kept afterwards; only its
            // children change.
            if (tree.Nodes.Count < 1)
            {
                overView = new Node(iomf.ioma("Overview"), 0);
                overView.Tag = null;
                tree.Nodes.Add(overView);
                overView.Expand();
            }
            else
                overView = tree.Nodes[0];

            //reset
            if (mmc == null)
            {
                tree.SelectedNode = overView;
                overView.Nodes.Clear();
                return;
            }
            String overView_Node_SelectedText = "";
            bool overView_Node_SelectedType = false;
            //remember selected Node
            if (tree.SelectedNode != null)
            {
                overView_Node_SelectedText  = tree.SelectedNode.Text;
                overView_Node_SelectedType = tree.SelectedNode.Tag is int;
            }

            //Create Tree
            NodeCollection newNodes = new NodeCollection();
            // The copy lets AddBgtInfo remove VEs it places under a BGT; the VEs left over become
            // top-level nodes.
            List<CMmcVeInfo> veInfos = new List<CMmcVeInfo>(mmc.VeInfos);
            // Sorts mmc.BgtInfos in place, and bgtNodes is filled in that order, so bgtNodes[i]
            // belongs to mmc.BgtInfos[i] in the host loop below.
            Array.Sort(mmc.BgtInfos, delegate(CMmcBgtInfo bgt1, CMmcBgtInfo bgt2) { return bgt1.Name.CompareTo(bgt2.Name); });
            List<Node> bgtNodes = new List<Node>();
            foreach (CMmcBgtInfo bgt in mmc.BgtInfos)
            {
                Node bgtNode = AddBgtInfo(bgt, mmc, veInfos);
                newNodes.Add(bgtNode);
                bgtNodes.Add(bgtNode);
            }
            foreach (CMmcVeInfo ve in veInfos)
            {

                Node veNode = new Node(ve.Name, GetCPUImageIndex(ve.Status));
                // Example: a VE at index 3 gets Tag 10003, and OnNodeSelected subtracts 10000.
                // GetIndex returns the first entry with that name.
                veNode.Tag = 10000 + GetIndex(ve.Name, mmc);
                newNodes.Add(veNode);
            }
            for (int i = 0; i < mmc.BgtInfos.Length; ++i)
            {
                CMmcBgtInfo bgt = mmc.BgtInfos[i];
                if (string.IsNullOrEmpty(bgt.HostVe)) continue;
                // Searches the whole new tree, including VEs nested in BGT nodes, for an
                // int-tagged node with the host's name.
                Node hostVe = GetNode(bgt.HostVe, newNodes);
                if (hostVe == null)
                {
                    // A host not found gets a placeholder node with Tag -1, so OnNodeSelected
                    // shows it through UpdateMmcNone.
                    hostVe = new Node(bgt.HostVe, line10);
                    hostVe.Tag = -1;
                    newNodes.Add(hostVe);
                }
                Node bgtNode = bgtNodes[i];
                // The BGT node is moved from the top level to under its host VE.
                newNodes.Remove(bgtNode);
                hostVe.Nodes.Add(bgtNode);
            }
            //Copy Nodes
            CopyNodeCollection(overView.Nodes, newNodes);
            ioma(overView_Node_SelectedText, overView_Node_SelectedType);
            // Falls back to the root when no node is selected.
            if (tree.SelectedNode == null && tree.Nodes.Count > 0)
                tree.SelectedNode = tree.Nodes[0];
        }

        private Node AddBgtInfo(CMmcBgtInfo bgt, CMmcInfo mmc, List<CMmcVeInfo> veInfos)
        {
            // BoardType and BoardName are parallel arrays; only board types that start with "VE"
            // become child nodes.
            Node bgtNode = new Node(bgt.Name, line1);
            bgtNode.Tag = bgt;
            for (int i = 0; i < bgt.BoardType.Length; ++i)
            {
                if (bgt.BoardType[i].StartsWith("VE"))
                {
                    String boardName = bgt.BoardName[i];
                    int ind = 0;
                    int icon;

                    if (boardName.StartsWith("CNODE"))
                    {
                        // The text after "CNODE" is parsed as hexadecimal: "CNODE1A" gives Tag 26.
                        // A failed parse leaves 0, which OnNodeSelected sends to the iomwo branch.
                        int.TryParse(boardName.Substring(5), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture,out ind);
                        icon = line9;
                    }
                    else
                    {
                        // A name found in VeInfos gets Tag 10000 plus its index and its status
                        // icon; a name not found gets Tag -1 and the line10 icon.
                        int k = GetIndex(boardName, mmc);
                        if (k < 0)
                        {
                            ind = -1;
                            icon = line10;
                        }
                        else
                        {
                            ind = 10000 + k;
                            icon = GetCPUImageIndex(mmc.VeInfos[k].Status);
                            // Taking the entry out of the working list keeps this VE from also
                            // appearing as a top-level node.
                            veInfos.Remove(mmc.VeInfos[k]);
                        }
                    }
                    Node veNode = new Node(boardName, icon);
                    veNode.Tag = ind;
                    bgtNode.Nodes.Add(veNode);
                }
            }
            return bgtNode;
        }

        /// <summary>
        /// Depth-first search that returns only int-tagged nodes, so BGT nodes and the root never
        /// match.
        /// </summary>
        private Node GetNode(string name, NodeCollection coll)
        {
            foreach (Node n in coll)
            {
                if (n.Text == name && n.Tag is int)
                    return n;
                if (n.Nodes.Count > 0)
                {
                    Node res = GetNode(name, n.Nodes);
                    if (res != null)
                        return res;
                }
            }
            return null;
        }

        /// <summary>
        /// Merges by position. Each source index reuses the target node there, overwriting its
        /// text, both images and tag, or appends a new node. Children are merged recursively, and
        /// extra target nodes at the end are removed. Example: target [A,B,C] and source [A,X] keep
        /// A updated, turn B into X and remove C.
        /// </summary>
        private void CopyNodeCollection(NodeCollection targetColl, NodeCollection sourceColl)
        {
            for (int i = 0; i < sourceColl.Count; ++i)
            {
                Node sourceNode = sourceColl[i];
                Node targetNode;
                if (i < targetColl.Count)
                {
                    targetNode = targetColl[i];
                    targetNode.Text = sourceNode.Text;
                    targetNode.ImageIndex = targetNode.SelectedImageIndex = sourceNode.ImageIndex;
                    targetNode.Tag = sourceNode.Tag;
                }
                else
                {
                    targetNode = new Node(sourceNode.Text, sourceNode.ImageIndex);
                    targetNode.Tag = sourceNode.Tag;
                    targetColl.Add(targetNode);
                    // The first call passes the root's children, so every collection reached here
                    // has a ParentNode to expand.
                    targetColl.ParentNode.Expand();
                }
                if (sourceNode.Nodes.Count == 0)
                {
                    // A source leaf clears any children the reused target node still had.
                    targetNode.Nodes.Clear();
                    continue;
                }
                CopyNodeCollection(targetNode.Nodes, sourceNode.Nodes);
            }
            while (targetColl.Count > sourceColl.Count)
            {
                targetColl.RemoveAt(targetColl.Count - 1);
            }
        }

        /// <summary>
        /// Linear search by exact name; returns the first match, or -1 when there is none.
        /// </summary>
        private int GetIndex(string name, CMmcInfo mmc)
        {
            for (int i = 0; i < mmc.VeInfos.Length; ++i)
            {
                if (mmc.VeInfos[i].Name == name)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// ERROR and REGISTRATION_ERR share an icon; any unlisted status gets the NONE icon.
        /// </summary>
        private int GetCPUImageIndex(HPCiCPUStatusEnum status)
        {
            switch (status)
            {
                case HPCiCPUStatusEnum.CPU_STATUS_STARTING:
                    return line3;
                case HPCiCPUStatusEnum.CPU_STATUS_INIT:
                    return line6;
                case HPCiCPUStatusEnum.CPU_STATUS_INVALID:
                    return line2;
                case HPCiCPUStatusEnum.CPU_STATUS_NONE:
                    return line5;
                case HPCiCPUStatusEnum.CPU_STATUS_RUNNING:
                    return line8;
                case HPCiCPUStatusEnum.CPU_STATUS_REBOOT:
                    return line4;
                case HPCiCPUStatusEnum.CPU_STATUS_ERROR:
                case HPCiCPUStatusEnum.CPU_STATUS_REGISTRATION_ERR:
                    return line7;
                default:
                    return line5;
            }
        }

        private void OnNodeSelected(TreeControl sender, NodeEventArgs e)
        {
            // Cleared first, so a node whose Tag matches no branch leaves no detail control to
            // receive diagnose results, although the panel keeps its content.
            m_panelControl = null;
            IDiagnoseProvider diagProvider = iomjp.ape.iomhb(false);
            if (e.Node == null)
            {
                // Deselecting clears the panel and sends requests again only when something was
                // shown.
                if (pnlControls.Controls.Count > 0)
                {
                    pnlControls.Controls.Clear();
                    ionl(diagProvider);
                }
                return;
            }
            if (e.Node.Tag == null)
            {
                iomwp c = GetMmcOverviewControl();
                // A Parent of null means the control is not shown now; Controls.Clear detaches the
                // previous control without disposing it.
                if (c.Parent == null)
                {
                    pnlControls.Controls.Clear();
                    pnlControls.Controls.Add(c);
                }
                c.ioma(diagProvider);
                m_panelControl = c;
                // Each branch loads the detail control first and then calls ionl, so the new
                // control's own requests are part of the set sent.
                ionl(diagProvider);
            }
            else if (e.Node.Tag is CMmcBgtInfo)
            {
                CMmcBgtInfo bgt = e.Node.Tag as CMmcBgtInfo;
                iomwl c = GetMmcBgtControl();
                if (c.Parent == null)
                {
                    pnlControls.Controls.Clear();
                    pnlControls.Controls.Add(c);
                }
                c.ioma(bgt.Name, diagProvider);
                m_panelControl = c;
                ionl(diagProvider);
            }
            else if (e.Node.Tag is int)
            {
                int ind = (int)e.Node.Tag;
                if (ind >= 10000)
                {
                    MmcVeControl c = GetMmcSimpleVeControl();
                    if (c.Parent == null)
                    {
                        pnlControls.Controls.Clear();
                        pnlControls.Controls.Add(c);
                    }
                    // The 10000 offset is removed to get the VeInfos index.
                    c.UpdateMmcInfo(ind - 10000, diagProvider);
                    m_panelControl = c;
                }
                else if (ind < 0)
                {
                    MmcVeControl c = GetMmcSimpleVeControl();
                    if (c.Parent == null)
                    {
                        pnlControls.Controls.Clear();
                        pnlControls.Controls.Add(c);
                    }
                    // A VE missing from the diagnostics is shown by name only.
                    c.UpdateMmcNone(e.Node.Text);
                    m_panelControl = c;
                }
                else
                {
                    iomwo c = GetMmcVeControl();
                    if (c.Parent == null)
                    {
                        pnlControls.Controls.Clear();
                        pnlControls.Controls.Add(c);
                    }
                    // Other non-negative ints, the CNODE values, go to iomwo unchanged.
                    c.ioma(ind, diagProvider);
                    m_panelControl = c;
                }
                ionl(diagProvider);
            }
        }


        /// <summary>
        /// Created on first use with this control as owner and docked to fill pnlControls.
        /// </summary>
        private MmcVeControl GetMmcSimpleVeControl()
        {
            if (simpleVeControl == null)
            {
                simpleVeControl = new MmcVeControl(this);
                simpleVeControl.Dock = DockStyle.Fill;
            }
            return simpleVeControl;
        }

        private iomwl GetMmcBgtControl()
        {
            if (bgtControl == null)
            {
                bgtControl = new iomwl(this);
                bgtControl.Dock = DockStyle.Fill;
            }
            return bgtControl;
        }

        private iomwo GetMmcVeControl()
        {
            if (veControl == null)
            {
                veControl = new iomwo(this);
                veControl.Dock = DockStyle.Fill;
            }
            return veControl;
        }

        private iomwp GetMmcOverviewControl()
        {
            if (overViewControl == null)
            {
                overViewControl = new iomwp(this);
                overViewControl.Dock = DockStyle.Fill;
            }
            return overViewControl;
        }
        #endregion

        /// <summary>
        /// Toggles only the checkbox; the settings change when iomay runs.
        /// </summary>
        public void iombb()
        {
            ckActive.Checked = !ckActive.Checked;
        }

        private void gridView_MouseDown(object sender, MouseEventArgs e)
        {
            // A click on a data cell commits any open edit and the current row before selecting
            // the focused row, which raises the selection change that enables the remove button.
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hi = gridView.CalcHitInfo(e.X, e.Y);
            if (hi.HitTest == DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowCell)
            {
                gridView.CloseEditor();
                gridView.UpdateCurrentRow();
                gridView.SelectRow(gridView.FocusedRowHandle);
            }
        }

        private void OnGridSelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            // The remove button is enabled only while at least one row is selected.
            btRemoveVE.Enabled = gridView.SelectedRowsCount > 0;
        }

        private void btRemove_Click(object sender, EventArgs e)
        {
            // Focus goes back to the old handle when it is still below RowCount - 1, otherwise to
            // the one before it. Example: if RowCount is 4 after deletion, handle 1 stays, and
            // handle 3 moves to 2.
            int index = gridView.FocusedRowHandle;
            gridView.DeleteSelectedRows();
            if (index < gridView.RowCount - 1)
                gridView.FocusedRowHandle = index;
            else
                gridView.FocusedRowHandle = index - 1;
            gridView.SelectRow(gridView.FocusedRowHandle);
        }

        private void OnGridInitNewRow(object sender, DevExpress.XtraGrid.Views.Grid.InitNewRowEventArgs e)
        {
            CMmcVe row = gridView.GetRow(e.RowHandle) as CMmcVe;
            if (row == null)
                return;
            // Only a row started by typing into an editor gets values here.
            if (gridView.ActiveEditor != null)
            {
                if (gridView.FocusedColumn == colSymbols)
                {
                    // Typing in the program column sets both the VE name and the program to the
                    // typed text.
                    row.Name = row.ProgramName = gridView.ActiveEditor.EditValue as string;
                    return;
                }
                row.Name = gridView.ActiveEditor.EditValue as string;
                foreach (iocakg prog in iomwn.ioma.ioca)
                {
                    // Takes the first program whose name starts with the typed VE name, ignoring
                    // case. Example: typing "ab" with programs ["XY","ABC"] picks "ABC".
                    if (prog.Name.ToLower().StartsWith(row.Name.ToLower()))
                    {
                        row.ProgramName = prog.Name;
                        break;
                    }
                }
                // If no program matched and ProgramName is still empty, the first program in the
                // list is used.
                if (row.ProgramName.Length == 0 && iomwn.ioma.ioca.Count > 0)
                    row.ProgramName = iomwn.ioma.ioca[0].Name;
            }
        }

        /// <summary>
        /// Bindable CMmcVe list. ITypedList gives the grid CMmcVe's properties even when the list
        /// is empty, so the column FieldNames "Name" and "ProgramName" must be CMmcVe property
        /// names.
        /// </summary>
        private class DevExpressGridBinder : BindingList<CMmcVe>, ITypedList
        {

            public DevExpressGridBinder()
            {
                AllowNew = true;
                AllowRemove = true;
                AllowEdit = true;
                RaiseListChangedEvents = true;
            }
            public void LoadSettings(MmcSettings mmcsettings)
            {
                // Events are suppressed during the bulk fill, and one Reset notification
                // afterwards makes the grid rebind once.
                RaiseListChangedEvents = false;
                Clear();
                foreach (CMmcVe ve in mmcsettings.VEs)
                    Add(ve);
                RaiseListChangedEvents = true;
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
            }
            /// <summary>
            /// Replaces the settings list with the rows in grid order and then sorts it with the
            /// default comparison of List.Sort.
            /// </summary>
            public void SaveSettings(MmcSettings mmcsettings)
            {
                mmcsettings.VEs.Clear();
                mmcsettings.VEs.AddRange(this);
                mmcsettings.VEs.Sort();
            }


            #region ITypedList implementation
            public System.ComponentModel.PropertyDescriptorCollection GetItemProperties(System.ComponentModel.PropertyDescriptor[] listAccessors)
            {
                // listAccessors is not consulted; the same CMmcVe properties are returned at every
                // level.
                return System.ComponentModel.TypeDescriptor.GetProperties(typeof(CMmcVe));
            }

            public string GetListName(System.ComponentModel.PropertyDescriptor[] listAccessors)
            {
                return "base";
            }
            #endregion
        }

    }
}
