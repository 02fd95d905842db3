/*
 * Lets the user browse and search HPCi signals in a dialog. Normally they appear as a tree of
 * device, control system, Epch, section and signal group; in time class mode the tree holds the
 * sections of one time class. The trees are built from the object returned by
 * qualelia.HD.PlugIn.iomvk.ioma, each group node carries its filtered signal list as Tag, and
 * selecting a node shows that list in the grid. The symbol text box, tree selection and grid focus
 * update each other, and the suppressEvents flag stops these updates from looping. Unloaded Epchs
 * get a placeholder child and are loaded on first expand.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Crownwood.DotNetMagic.Docking;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;
using qualelia.Client;
using qualelia.Utility;
using qualelia.IoConfiguration;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.Utils;
using cytaRio.Shared.Gui.Controls;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Client.IoManager;
using qualelia;

internal class HPCiSymbolBrowser : System.Windows.Forms.Form
{
	private System.Windows.Forms.TextBox tbSymbol;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.Panel panel1;
	private DevExpress.XtraGrid.Views.Grid.GridView gridView;
	private DevExpress.XtraGrid.GridControl grid;
	private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit
		repositoryItemTextEdit1;

	private System.Windows.Forms.Button btCancel;
	private System.Windows.Forms.Button btOK;
	private DevExpress.XtraGrid.Columns.GridColumn colName;
	private DevExpress.XtraGrid.Columns.GridColumn colAddress;
	private DevExpress.XtraGrid.Columns.GridColumn colType;
	private System.Windows.Forms.Label label1;

	private System.Windows.Forms.Label label3;
	private System.Windows.Forms.Splitter splitter1;
	private Crownwood.DotNetMagic.Controls.TabControl tabControl1;

	private Crownwood.DotNetMagic.Controls.TabPage tabResources;
	private Crownwood.DotNetMagic.Controls.TabPage tabSearch;
	private Crownwood.DotNetMagic.Controls.TreeControl treeRes;
	private System.Windows.Forms.TextBox tbComment1;
	private System.Windows.Forms.TextBox tbComment2;
	private System.Windows.Forms.Label lbSignalsFound;
	private System.Windows.Forms.Button btSearch;
	private Crownwood.DotNetMagic.Controls.TreeControl treeSearch;
	private System.Windows.Forms.CheckBox ckHideNoName;
	private System.Windows.Forms.CheckBox ckShowAllTC;
	private System.Windows.Forms.CheckBox ckHideCC100;
	private System.Windows.Forms.Button btReload;
	private System.Windows.Forms.CheckBox ckUseComment;
	private System.ComponentModel.IContainer components;
	/// <summary>
	/// When true, OK hands the selected rows to the owner and leaves the form open, and Cancel only
	/// hides it; when false, both buttons set DialogResult.
	/// </summary>
	private bool addMode;

	/// <summary>
	/// Signal whose comments are shown; OK is enabled only while this is non-null.
	/// </summary>
	private CHPCiSignal selectedSignal;

	private IoManagerHost owner;
	private DataTypeMode dataTypeMode;
	private bool timeClassMode;

	private int timeClassIndex;

	private int cc100TimeClass;
	/// <summary>
	/// Set while code changes the text box, tree selection or grid focus itself, so
	/// tbSymbol_TextChanged, gridView_FocusedRowChanged and tree_AfterSelect do not react to those
	/// changes and start another round of updates.
	/// </summary>
	private bool suppressEvents;

	/// <summary>
	/// Unique object placed in the Tag of placeholder children under unloaded Epch nodes;
	/// treeRes_BeforeExpand compares against it by reference to tell a placeholder from a real
	/// section node.
	/// </summary>
	private object dummyTag;
	/// <summary>
	/// Running total of signals kept by ApplySearchFilter during one Search call; Search resets it
	/// to 0 first.
	/// </summary>
	private int signalsFound;
	private bool searchInComments;
	/// <summary>
	/// The search filters below are copied from the search dialog by Search. A null kNameFilter or
	/// kkNameFilter lets every section or group through; a non-null symbolFilter takes the place of
	/// the sNameFilter test.
	/// </summary>
	private string kNameFilter;
	private string kkNameFilter;
	private string sNameFilter;
	private string symbolFilter;

	public HPCiSymbolBrowser(IoManagerHost parent,

        bool

 timeClassMode,

        int

 timeClassIndex)
	{
		// Created before any tree is built, because CreateEpchNode tags placeholders with it.
		this.dummyTag = new object();

        this.InitializeComponent();

        this.owner = parent;
		this.timeClassMode = timeClassMode;
		this.timeClassIndex = timeClassIndex;
		cytaRio.Shared.Gui.Controls.TabControlStyle.Style(this.tabControl1);

		this.tabControl1.ImageList = HPCiImages.ImageList;
		this.tabResources.ImageIndex = HPCiImages.
            Epch;

		this.tabSearch.ImageIndex = HPCiImages.
            Search;

		// Makes the resource tab the active one at startup, although the designer sets
		// SelectedIndex to 1.
		this.tabResources.Selected = true;
		this.treeRes.ImageList = HPCiImages.ImageList;
		this.treeSearch.ImageList = HPCiImages.ImageList;
		this.lbSignalsFound.Text = iomf.ioma("SignalsFound", 0);
		// In time class mode only the show-all-time-classes box is used, and it takes the place of
		// ckHideNoName. Setting Checked here raises the CheckedChanged handlers, but each of them
		// compares the value with the stored profile value, finds it unchanged and returns before
		// touching the still empty trees.
		if (timeClassMode)
		{
			this.ckShowAllTC.Location = this.ckHideNoName.Location;
			this.ckShowAllTC.Checked = Profiler.ReadProfileBool("HPCiSignalBrowser", "ShowAllTC", false);
			this.ckHideNoName.Visible = false;
			this.ckHideCC100.Visible = false;
		}
		else
		{
			this.ckHideNoName.Checked = Profiler.ReadProfileBool("HPCiSignalBrowser", "HideSignalsWithoutName", false);
			this.ckHideCC100.Checked = Profiler.ReadProfileBool("HPCiSignalBrowser", "HideCC100Signals", true);
			this.ckShowAllTC.Visible = false;
		}

		this.ckUseComment.Checked = Profiler.ReadProfileBool("HPCiSignalBrowser", "UseComment", false);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Designer layout code. The grid columns bind to the Name, LogicalAddress and DataTypeAsString
	/// properties of the row objects, and both trees share tree_AfterSelect. Only treeRes handles
	/// BeforeExpand, because only resource trees contain lazy placeholder nodes.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability",
        "CA1502:AvoidExcessiveComplexity",
            Justification="From designer")]

        private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources1 = new System.ComponentModel.ComponentResourceManager(
            typeof(HPCiSymbolBrowser));
		this.tbSymbol = new System.Windows.Forms.TextBox();
		this.label2 = new System.Windows.Forms.Label();
		this.treeRes = new Crownwood.DotNetMagic.Controls.TreeControl();
		this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
		this.panel1 = new System.Windows.Forms.Panel();
		this.grid = new DevExpress.XtraGrid.GridControl();
		this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
		this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
		this.colAddress = new DevExpress.XtraGrid.Columns.GridColumn();
		this.colType = new DevExpress.XtraGrid.Columns.GridColumn();
		this.splitter1 = new System.Windows.Forms.Splitter();
		this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
		this.tabResources = new Crownwood.DotNetMagic.Controls.TabPage();
		this.tabSearch = new Crownwood.DotNetMagic.Controls.TabPage();
		this.lbSignalsFound = new System.Windows.Forms.Label();
		this.btSearch = new System.Windows.Forms.Button();
		this.treeSearch = new Crownwood.DotNetMagic.Controls.TreeControl();
		this.btCancel = new System.Windows.Forms.Button();
		this.btOK = new System.Windows.Forms.Button();
		this.tbComment1 = new System.Windows.Forms.TextBox();
		this.label1 = new System.Windows.Forms.Label();
		this.tbComment2 = new System.Windows.Forms.TextBox();
		this.label3 = new System.Windows.Forms.Label();
		this.ckHideNoName = new System.Windows.Forms.CheckBox();
		this.ckShowAllTC = new System.Windows.Forms.CheckBox();
		this.ckHideCC100 = new System.Windows.Forms.CheckBox();
		this.btReload = new System.Windows.Forms.Button();
		this.ckUseComment = new System.Windows.Forms.CheckBox();
		((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
		this.panel1.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
		this.tabControl1.SuspendLayout();
		this.tabResources.SuspendLayout();
		this.tabSearch.SuspendLayout();
		this.SuspendLayout();			
		resources1.ApplyResources(this.tbSymbol, "tbSymbol");

        this.tbSymbol.Name = "tbSymbol";
		this.tbSymbol.TextChanged += new System.EventHandler(this.tbSymbol_TextChanged);
		resources1.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		this.treeRes.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.FixedSingle;
		this.treeRes.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.None;
		resources1.ApplyResources(this.treeRes, "treeRes");
		this.treeRes.FocusNode = null;
		this.treeRes.HotBackColor = System.Drawing.Color.Empty;
		this.treeRes.HotForeColor = System.Drawing.Color.Empty;
		this.treeRes.LabelEdit = false;
		this.treeRes.Name = "treeRes";
		this.treeRes.SelectedNode = null;
		this.treeRes.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
		this.treeRes.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.OnEvent;
		this.treeRes.SelectOnGotFocus = true;
		this.treeRes.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterSelect);
		this.treeRes.BeforeExpand += new Crownwood.DotNetMagic.Controls.CancelNodeEventHandler(this.treeRes_BeforeExpand);
		resources1.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
		this.repositoryItemTextEdit1.Mask.EditMask = resources1.GetString("repositoryItemTextEdit1.Mask.EditMask");
		this.repositoryItemTextEdit1.Mask.IgnoreMaskBlank = ((bool)(resources1.GetObject("repositoryItemTextEdit1.Mask.IgnoreMaskBlank")));
		this.repositoryItemTextEdit1.Mask.SaveLiteral = ((bool)(resources1.GetObject("repositoryItemTextEdit1.Mask.SaveLiteral")));
		this.repositoryItemTextEdit1.Mask.ShowPlaceHolders = ((bool)(resources1.GetObject("repositoryItemTextEdit1.Mask.ShowPlaceHolders")));
		this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
		resources1.ApplyResources(this.panel1, "panel1");
		this.panel1.Controls.Add(this.grid);
		this.panel1.Controls.Add(this.splitter1);
		this.panel1.Controls.Add(this.tabControl1);
		this.panel1.Name = "panel1";
		resources1.ApplyResources(this.grid, "grid");
		this.grid.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources1.GetObject("grid.EmbeddedNavigator.Anchor")));
		this.grid.EmbeddedNavigator.Enabled = ((bool)(resources1.GetObject("grid.EmbeddedNavigator.Enabled")));
		this.grid.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources1.GetObject("grid.EmbeddedNavigator.ImeMode")));
		this.grid.EmbeddedNavigator.Name = qualelia.Client.IOManagerResources.EmbeddedNavigator;
		this.grid.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources1.GetObject("grid.EmbeddedNavigator.TextLocation")));
		this.grid.EmbeddedNavigator.TextStringFormat = resources1.GetString("grid.EmbeddedNavigator.TextStringFormat");
		this.grid.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources1.GetObject("grid.EmbeddedNavigator.ToolTipIconType")));
		this.grid.MainView = this.gridView;
		this.grid.Name = "grid";
		this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { this.repositoryItemTextEdit1 });
		this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridView });
		this.gridView.Appearance.FocusedCell.BackColor = System.Drawing.SystemColors.Highlight;
		this.gridView.Appearance.FocusedCell.ForeColor = System.Drawing.SystemColors.HighlightText;
		this.gridView.Appearance.FocusedCell.Options.UseBackColor = true;
		this.gridView.Appearance.FocusedCell.Options.UseForeColor = true;
		this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colAddress,
            this.colType});
		this.gridView.FocusRectStyle = DrawFocusRectStyle.None;
		this.gridView.GridControl = this.grid;
		this.gridView.IndicatorWidth = 16;
		this.gridView.Name = "gridView";
		this.gridView.OptionsBehavior.AutoSelectAllInEditor = false;
		this.gridView.OptionsBehavior.Editable = false;
		this.gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
		this.gridView.OptionsCustomization.AllowFilter = false;
		this.gridView.OptionsDetail.AllowZoomDetail = false;
		this.gridView.OptionsDetail.EnableMasterViewMode = false;
		this.gridView.OptionsMenu.EnableColumnMenu = false;
		this.gridView.OptionsMenu.EnableFooterMenu = false;
		this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
		this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
		this.gridView.OptionsView.ShowGroupPanel = false;
		this.gridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
		this.gridView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
		this.gridView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView_CustomDrawRowIndicator);
		this.gridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView_FocusedRowChanged);
		this.gridView.DoubleClick += new System.EventHandler(this.gridView_DoubleClick);
		resources1.ApplyResources(this.colName, "colName");
		this.colName.FieldName = "Name";
		this.colName.Name = "colName";
		resources1.ApplyResources(this.colAddress, "colAddress");
		this.colAddress.FieldName = "LogicalAddress";
		this.colAddress.Name = "colAddress";
		resources1.ApplyResources(this.colType, "colType");
		this.colType.FieldName = "DataTypeAsString";
		this.colType.Name = "colType";
		resources1.ApplyResources(this.splitter1, "splitter1");
		this.splitter1.Name = "splitter1";
		this.splitter1.TabStop = false;
		this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
		resources1.ApplyResources(this.tabControl1, "tabControl1");
		this.tabControl1.HotTrack = true;
		this.tabControl1.MediaPlayerDockSides = false;
		this.tabControl1.Name = "tabControl1";
		this.tabControl1.OfficeDockSides = false;
		this.tabControl1.SelectedIndex = 1;
		this.tabControl1.ShowArrows = false;
		this.tabControl1.ShowClose = false;
		this.tabControl1.ShowDropSelect = false;
		this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
		this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabResources,
            this.tabSearch});
		this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
		this.tabControl1.TextTips = true;
		this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
		this.tabResources.Controls.Add(this.treeRes);
		this.tabResources.InactiveBackColor = System.Drawing.Color.Empty;
		this.tabResources.InactiveTextBackColor = System.Drawing.Color.Empty;
		this.tabResources.InactiveTextColor = System.Drawing.Color.Empty;
		resources1.ApplyResources(this.tabResources, "tabResources");
		this.tabResources.Name = "tabResources";
		this.tabResources.SelectBackColor = System.Drawing.Color.Empty;
		this.tabResources.Selected = false;
		this.tabResources.SelectTextBackColor = System.Drawing.Color.Empty;
		this.tabResources.SelectTextColor = System.Drawing.Color.Empty;
		this.tabSearch.Controls.Add(this.lbSignalsFound);
		this.tabSearch.Controls.Add(this.btSearch);
		this.tabSearch.Controls.Add(this.treeSearch);
		this.tabSearch.InactiveBackColor = System.Drawing.Color.Empty;
		this.tabSearch.InactiveTextBackColor = System.Drawing.Color.Empty;
		this.tabSearch.InactiveTextColor = System.Drawing.Color.Empty;
		resources1.ApplyResources(this.tabSearch, "tabSearch");
		this.tabSearch.Name = "tabSearch";
		this.tabSearch.SelectBackColor = System.Drawing.Color.Empty;
		this.tabSearch.SelectTextBackColor = System.Drawing.Color.Empty;
		this.tabSearch.SelectTextColor = System.Drawing.Color.Empty;
		resources1.ApplyResources(this.lbSignalsFound, "lbSignalsFound");
		this.lbSignalsFound.Name = "lbSignalsFound";
		resources1.ApplyResources(this.btSearch, "btSearch");
		this.btSearch.Name = "btSearch";
		this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
		resources1.ApplyResources(this.treeSearch, "treeSearch");
		this.treeSearch.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.FixedSingle;
		this.treeSearch.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.None;
		this.treeSearch.FocusNode = null;
		this.treeSearch.HotBackColor = System.Drawing.Color.Empty;
		this.treeSearch.HotForeColor = System.Drawing.Color.Empty;
		this.treeSearch.LabelEdit = false;
		this.treeSearch.Name = "treeSearch";
		this.treeSearch.SelectedNode = null;
		this.treeSearch.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
		this.treeSearch.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.OnEvent;
		this.treeSearch.SelectOnGotFocus = true;
		this.treeSearch.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterSelect);
		resources1.ApplyResources(this.btCancel, "btCancel");
		this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.btCancel.Name = "btCancel";
		this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
		resources1.ApplyResources(this.btOK, "btOK");
		this.btOK.Name = "btOK";
		this.btOK.Click += new System.EventHandler(this.btOK_Click);
		resources1.ApplyResources(this.tbComment1, "tbComment1");
		this.tbComment1.Name = "tbComment1";
		this.tbComment1.ReadOnly = true;
		resources1.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		resources1.ApplyResources(this.tbComment2, "tbComment2");
		this.tbComment2.Name = "tbComment2";
		this.tbComment2.ReadOnly = true;
		resources1.ApplyResources(this.label3, "label3");
		this.label3.Name = "label3";
		resources1.ApplyResources(this.ckHideNoName, "ckHideNoName");
		this.ckHideNoName.Name = "ckHideNoName";
		this.ckHideNoName.CheckedChanged += new System.EventHandler(this.ckHideNoName_CheckedChanged);
		resources1.ApplyResources(this.ckShowAllTC, "ckShowAllTC");
		this.ckShowAllTC.Name = "ckShowAllTC";
		this.ckShowAllTC.CheckedChanged += new System.EventHandler(this.ckShowAllTC_CheckedChanged);
		resources1.ApplyResources(this.ckHideCC100, "ckHideCC100");
		this.ckHideCC100.Name = "ckHideCC100";
		this.ckHideCC100.CheckedChanged += new System.EventHandler(this.ckHideCC100_CheckedChanged);
		resources1.ApplyResources(this.btReload, "btReload");
		this.btReload.Name = "btReload";
		this.btReload.Click += new System.EventHandler(this.btReload_Click);
		resources1.ApplyResources(this.ckUseComment, "ckUseComment");
		this.ckUseComment.Name = "ckUseComment";
		resources1.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.ckUseComment);
		this.Controls.Add(this.btReload);
		this.Controls.Add(this.ckShowAllTC);
		this.Controls.Add(this.btCancel);
		this.Controls.Add(this.btOK);
		this.Controls.Add(this.ckHideCC100);
		this.Controls.Add(this.ckHideNoName);
		this.Controls.Add(this.tbComment2);
		this.Controls.Add(this.label3);
		this.Controls.Add(this.tbComment1);
		this.Controls.Add(this.label1);
		this.Controls.Add(this.tbSymbol);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.panel1);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "HPCiSymbolBrowser";
		this.ShowInTaskbar = false;
		this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
		((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
		this.panel1.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
		this.tabControl1.ResumeLayout(false);
		this.tabResources.ResumeLayout(false);
		this.tabSearch.ResumeLayout(false);
		this.ResumeLayout(false);
		this.PerformLayout();

	}

	public bool TimeClassMode
    {
		get
		{ return this.timeClassMode; }
	}

	public bool AddMode
	{
		get
		{
			return this.addMode;
		}

		// Multi-selection is turned on only in add mode, where btOK_Click reads every selected row
		// instead of a single selected signal.
		set
		{
			this.addMode = value;

			if (!this.addMode)
			{
				this.btOK.Text = "OK";
				this.btCancel.Text = iomf.ioma("Cancel");
				this.gridView.OptionsSelection.MultiSelect = false;
			}
			else
			{
				this.btOK.Text = iomf.ioma("Add");
				this.btCancel.Text = iomf.ioma("Close");
				this.gridView.OptionsSelection.MultiSelect = true;
			}
		}
	}

	public DataTypeMode DataTypeMode
	{
		get
		{
			return this.dataTypeMode;
		}
		// Clears both trees and the grid without rebuilding them. OnVisibleChanged and
		// tbSymbol_TextChanged rebuild the resource tree later, because they find treeRes empty.
		set
		{
			if (this.dataTypeMode == value)
				return;

			this.dataTypeMode = value;

			((System.Collections.CollectionBase)this.treeRes.Nodes).Clear();
			((System.Collections.CollectionBase)this.treeSearch.Nodes).Clear();
			this.grid.DataSource =
                (object)
                    null;
			this.gridView.LayoutChanged();
		}
	}

	public int CC100TimeClass
	{
		get
		{
			return this.cc100TimeClass;
		}

		set
		{
			// Setting the same value again does nothing, so the trees are not cleared and rebuilt
			// needlessly.
			if (this.cc100TimeClass == value)
			{
				return;
			}

			this.cc100TimeClass = value;
			// The time class filter in IsSignalVisible is applied only in time class mode, so only
			// there do the trees need clearing. A visible form rebuilds at once; a hidden one
			// rebuilds on its next showing, because the tree is then empty.
			if (this.timeClassMode)
			{
				((System.Collections.CollectionBase)this.treeRes.Nodes).Clear();
				((System.Collections.CollectionBase)this.treeSearch.Nodes).Clear();
				this.grid.DataSource =
                    (object)
                        null;
				this.gridView.LayoutChanged();
				if (this.Visible)
				{
					// FillResourceTree selects the first node, and the AfterSelect that follows
					// can overwrite the text box with that node's first signal. The saved symbol
					// is written back, so the text box shows it again and, if the text changed,
					// tbSymbol_TextChanged navigates to it.
					var symbol = this.Symbol;
					this.FillResourceTree();
					this.tbSymbol.Text = symbol;
				}
			}
		}
	}

	public int TimeClassIndex
	{
		get { return this.timeClassIndex; }
		// Like DataTypeMode, this only clears the trees and grid; the resource tree is refilled
		// when the form is next shown or the symbol text changes.
		set
		{
			if (this.timeClassIndex == value)
				return;

			this.timeClassIndex = value;

			((System.Collections.CollectionBase)this.treeRes.Nodes).Clear();
			((System.Collections.CollectionBase)this.treeSearch.Nodes).Clear();
			this.grid.DataSource =
                (object)
                    null;
			this.gridView.LayoutChanged();
		}
	}

	public string Symbol
	{
		get { return this.tbSymbol.Text; }
		set {
            this.tbSymbol.Text =
                value;
        }
	}

	public CHPCiSignal SelectedSignal
	{
		get
		{
			return this.selectedSignal;
		}
	}

	public bool UseComment
	{
		get { return this.ckUseComment.Checked; }
	}

	/// <summary>
	/// Stores the signal, shows its two comments and enables OK; null clears the comments and
	/// disables OK. With updateSymbol, the text box gets the signal's full symbol name while
	/// suppressEvents is set, so tbSymbol_TextChanged does not search the tree again for the symbol
	/// just chosen.
	/// </summary>
	private void SetSelectedSignal(CHPCiSignal signal, bool updateSymbol)
	{
		this.selectedSignal = signal;
		if (signal != null)
		{
			this.tbComment1.Text = signal.Comment1;
			this.tbComment2.Text = signal.Comment2;
			this.btOK.Enabled = true;
		}
		else
		{
			this.tbComment1.Text = "";
			this.tbComment2.Text = "";
			this.btOK.Enabled = false;
		}

		if (updateSymbol)
		{
			this.suppressEvents = true;
			this.tbSymbol.Text = signal != null ? signal.GetFullSymbolName() : "";
			this.suppressEvents = false;
		}
	}

	protected override void OnVisibleChanged(System.EventArgs e)
	{
		base.OnVisibleChanged(e);

		// The tree is built on the first showing, and again after DataTypeMode, TimeClassIndex or
		// CC100TimeClass have cleared it. Otherwise the focused row is scrolled back into view
		// unless it is int.MinValue, the value SelectRowByName stores when no row matched.
		if (this.Visible)
		{
			if (((System.Collections.CollectionBase)this.treeRes.Nodes).Count == 0)
			{
                var symbol =
                    this.Symbol;

                this.FillResourceTree();

				this.tbSymbol.Text = symbol;
			}
			else if (this.gridView.FocusedRowHandle != int.MinValue)
				this.gridView.MakeRowVisible(this.gridView.FocusedRowHandle);
		}
	}

	private void btOK_Click(object sender, System.EventArgs e)
	{
        // The use-comment choice is saved on every OK, in both modes.
        Profiler.WriteProfileBool
            (
                "HPCiSignalBrowser",

                "UseComment",

                this.UseComment
            );

        if (this.addMode)
		{
			// These are grid row handles. Sorting them adds signals in grid order instead of click
			// order; a row that is not a CHPCiSignal is skipped.
			var selectedIndexes =
                this.gridView.GetSelectedRows();

            if (selectedIndexes == null)
				return;

			var res = new List<qualelia.IoConfiguration.CHPCiSignal>(selectedIndexes.Length);

            Array.Sort(selectedIndexes);

			for (var i = 0;
                i < selectedIndexes.Length;
                    i++
                )
			{
				var sig =
                    this.gridView.GetRow(selectedIndexes[i]) as qualelia.IoConfiguration.CHPCiSignal;

				if (sig !=
                    null
                )
					res.Add(sig);
			}

            // The form stays open in add mode, so the user can go on adding signals.
            this.owner.AddSignals(res, this.UseComment);
		}
		else
		{
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}
	}

	private void btCancel_Click(object sender, System.EventArgs e)
	{
		if (this.addMode)
		{
			// In add mode Cancel only hides the form, so its trees and settings are kept for the
			// next showing.
			this.Hide();
			return;
		}
		this.DialogResult =
            System.Windows.Forms.DialogResult.Cancel;

    }

	/// <summary>
	/// When the owner reports that reloading failed, the tree and text box are left unchanged.
	/// Otherwise the tree is rebuilt and the symbol is restored so that it is looked up again in
	/// the new data.
	/// </summary>
	private void btReload_Click(object sender, System.EventArgs e)
	{
		using (new qualelia.Utility.WaitCursor())
		{
			if (!this.owner.ReloadSymbols())
				return;

			var symbol = this.Symbol;

            this.FillResourceTree();

			this.tbSymbol.Text = symbol;
		}
	}

	private void gridView_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
	{
		// The event is ignored while code moves the focus itself, for example while
		// tree_AfterSelect focuses row 0 or SelectRowByName focuses a row.
		if (this.suppressEvents)
		{
			return;
		}
		var sig = this.gridView.GetRow(e.FocusedRowHandle) as qualelia.IoConfiguration.CHPCiSignal;

		this.SetSelectedSignal(sig, true);
	}

	/// <summary>
	/// Draws the row indicator column itself. Rows with negative handles, such as the column
	/// header, are painted with no text and no image. Data rows get a white background and a 16 by
	/// 16 icon when the signal has a KKS name.
	/// </summary>
	private void gridView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
	{
		var sig = this.gridView.GetRow(e.RowHandle) as qualelia.IoConfiguration.CHPCiSignal;
		if (e.RowHandle < 0)
		{
			e.Info.DisplayText = null;
			e.Info.ImageIndex = -1;
			e.Painter.DrawObject(e.Info);
		}
		else
		{
			e.Graphics.FillRectangle(Brushes.White, e.Bounds);

			if (sig != null && sig.HasKKSName)
			{
				e.Graphics.DrawImageUnscaled(HPCiImages.ImageList.Images[
                    HPCiImages.
                        KksName],

					e.Bounds.X, e.Bounds.Y, 16, 16);
			}
		}
		// Setting Handled stops the grid from drawing its default indicator over this drawing.
		e.Handled = true;
	}

	private void gridView_DoubleClick(object sender, System.EventArgs e)
	{
		// Only a double click on a data row acts as OK; a negative focused handle is ignored.
		if (this.gridView.FocusedRowHandle >= 0)
		{
			this.btOK_Click(sender, e);
		}
	}

	/// <summary>
	/// Focuses, selects and scrolls to the first row whose Name cell equals name exactly. If no row
	/// matches, the focused handle becomes int.MinValue and no row stays selected.
	/// </summary>
	private void SelectRowByName(string name)
	{
		this.gridView.ClearSelection();

        for (var i =
                0;
                i < this.gridView.DataRowCount;
                    i++
        )
		{
			var symbol =
                this.gridView.GetRowCellValue(i, this.colName) as string;

            if (symbol !=
                    null
                &&
                    symbol ==
                        name
            )
			{
				this.gridView.FocusedRowHandle = i;
				this.gridView.SelectRow(i);
				this.gridView.MakeRowVisible(i);
				return;
			}
		}

        this.gridView.FocusedRowHandle =
            int.MinValue;

    }

	private void tree_AfterSelect(TreeControl sender, Crownwood.DotNetMagic.Controls.NodeEventArgs e)
	{
		// A null node, as RefreshGrid passes when a tree has no selection, empties the grid.
		if (e.Node == null)
		{
			this.grid.DataSource =
                (object)
                    null;
			this.gridView.LayoutChanged();
			return;
		}

		var list =
            e.Node.Tag as System.Collections.ArrayList;

        if (list !=
            null
        )
		{
			// A parent with text "\t" is a section with an empty KName (see CreateSectionNode);
			// only groups under such sections get the hide-unnamed filter. ckHideNoName is
			// therefore applied when the grid is filled, and a change to it only needs
			// RefreshGrid.
			if (e.Node.Parent.Text ==
                    "\t"
            )
				this.grid.DataSource =
                    (object)
                        this.FilterNamedSignals(
                            list);
			else
				this.grid.DataSource =
                    (object)
                        list;

            this.gridView.ClearSelection();

			// The previous flag is restored instead of being reset to false. When
			// tbSymbol_TextChanged selects the node, the flag stays set, so the first row does not
			// overwrite the symbol typed by the user.
			var wasSuppressed = this.suppressEvents;
			this.suppressEvents = true;

            this.gridView.FocusedRowHandle =
                0;

			this.suppressEvents =
                wasSuppressed;

            var sig =
                this.gridView.GetRow(0)

                    as

                        qualelia.IoConfiguration.CHPCiSignal
                        ;

            if (!wasSuppressed)
                this.SetSelectedSignal(sig, true);
		}
		else
		{
			// Device, control system, section and Epch nodes have no signal list as Tag, so
			// selecting them empties the grid.
			this.grid.DataSource =
                (object)
                    null;

            this.gridView.LayoutChanged();
		}
	}

	/// <summary>
	/// Each Create method builds one tree level and returns null when no child survives filtering.
	/// Branches with no visible signals are therefore dropped all the way up to the device.
	/// </summary>
	private Crownwood.DotNetMagic.Controls.Node CreateDeviceNode(HPCiDevice device, bool applySearch)
	{
		var ret =
            new Crownwood.DotNetMagic.Controls.Node(

                device.Name,

                    HPCiImages.
                        Device
            );

        for (var i = 0;
                i < device.ControlSystems.Length;
                    i++
        )
		{
			var node =
                this.CreateControlSystemNode(device.ControlSystems[i],
                    applySearch);

            if (node !=
                null
            )
				ret.Nodes.Add(
                    node);
		}
		if (ret.Nodes.Count <= 0)

        {

            return null;

        }

		return ret;
	}

	private Crownwood.DotNetMagic.Controls.Node CreateControlSystemNode(HPCiControlSystem controlSystem,

        bool

 applySearch)
	{
		var ret =
            new Crownwood.DotNetMagic.Controls.Node(

                controlSystem.Name,

                    HPCiImages.
                        ControlSystem
            );

        for (var i = 0;
                i < controlSystem.Epchs.Length;
                    i++
        )
		{
			var node =
                this.CreateEpchNode(
                    controlSystem.Epchs[i], applySearch);

            if (node !=
                null
            )
				ret.Nodes.Add(
                    node);
		}

		if (ret.Nodes.Count <= 0)

        {

            return null;

        }

		return ret;
	}

	private Crownwood.DotNetMagic.Controls.Node CreateEpchNode(HPCiEpch epch,

        bool

 applySearch)
	{
		var ret =
            new Crownwood.DotNetMagic.Controls.Node(

                epch.Name,

                    HPCiImages.
                        Epch
            );

        // The search path loads the Epch first so that its sections can be filtered at once; the
        // resource path leaves loading to the first expand.
        if (applySearch)

        {

            epch.Load();

        }

        // An unloaded Epch gets itself as Tag and one placeholder child. The placeholder makes the
        // node expandable, and treeRes_BeforeExpand swaps it for real sections. Such a node always
        // has one child, so it is never dropped, even if the loaded Epch later holds no visible
        // signals.
        if (

                !epch.IsLoaded
        )
		{
			ret.Tag =
                (object)
                    epch;

            var dummy =
                new Crownwood.DotNetMagic.Controls.Node
                    (

                        "dummy"

                        ,

                            -
                                1
                    );

			dummy.Tag =
                this.dummyTag;

            ret.Nodes.Add(dummy);
		}
		else
		{
            this.FillSectionNodes(epch, ret.Nodes, applySearch);
        }

        if (ret.Nodes.Count <= 0)
			return null;

		return ret;
	}

	/// <summary>
	/// Replaces the contents of nodes with one node per section that passes the K name filter. The
	/// filter is used only when applySearch is set and kNameFilter is not null.
	/// </summary>
	private void FillSectionNodes(HPCiEpch epch, Crownwood.DotNetMagic.Controls.NodeCollection nodes,

        bool

 applySearch)
	{
		nodes.Clear();

        for (
            var i = 0;
                i < epch.Sections.Length;
                    i++
        )
		{
			var section =
                epch.Sections[i];

            if
            (
                    !applySearch
                ||

                    this.kNameFilter ==
                        null
                ||

                    qualelia.Utility.SearchHelper
                        .MatchString(
                            this.kNameFilter,
                            section.KName
                        )
            )
			{
				Crownwood.DotNetMagic.Controls.Node node =
                    this.CreateSectionNode(section, applySearch);

                if (node !=
                    null
                )
					nodes.Add(node);
			}
		}
	}

	private Crownwood.DotNetMagic.Controls.Node CreateSectionNode(HPCiSection section,

        bool

 applySearch)
	{
        // A section with an empty KName gets the text "\t". The node then looks blank, FindNode
        // can find it with an empty name, and tree_AfterSelect can recognise it.
        var res = new Crownwood.DotNetMagic.Controls.Node
                (
					section.KName.Length > 0 ?
                        section.KName :
                            "\t"

						, HPCiImages.
                            Section
				);

        for (var i =
                0;
                i < section.Groups.Length;
                    i++
        )
		{
			var lt = section.Groups[i];

            if (!applySearch ||
                    this.kkNameFilter ==
                        null
                ||

                        qualelia.Utility.SearchHelper
                            .MatchString(
                                this.kkNameFilter,

                                lt.KKName
                            )
            )
			{
				var node =
                    this.CreateSignalGroupNode(lt, applySearch);

                if (node !=
                    null
                )
					res.Nodes.Add(node);
			}
		}

        if (res.Nodes.Count <= 0)

        {

            return null;

        }

        return res;
	}

	private Crownwood.DotNetMagic.Controls.Node CreateSignalGroupNode(HPCiSignalGroup group,

        bool

 applySearch)
	{
        // The group node keeps the filtered list, not group.Signals, so the grid shows only
        // visible and matching signals.
        var arr =
            this.FilterSignals(group.Signals, applySearch);

        if (arr.Count == 0)

        {

            return null;

        }

        return new Crownwood.DotNetMagic.Controls.Node(group.KKName.Length > 0 ? group.KKName : "\t", HPCiImages.SignalGroup) { Tag = arr };
	}

	/// <summary>
	/// Keeps the signals that pass IsSignalVisible and then, only on the search path, passes them
	/// through ApplySearchFilter. signalsFound therefore counts only search results.
	/// </summary>
	private System.Collections.ArrayList FilterSignals(System.Collections.ArrayList signals,

        bool

 applySearch)
	{
		var fa = new System.Collections.ArrayList(signals.Count);

        foreach (
            qualelia.IoConfiguration.CHPCiSignal
                sig

            in

                signals)

        {

            if (this.IsSignalVisible(sig))
            {

                fa.Add(sig);

            }

        }

        if (!applySearch)
        {

            return fa;

        }

        return this.ApplySearchFilter(fa);
	}

	private bool IsSignalVisible(qualelia.IoConfiguration.CHPCiSignal signal)
	{
		// In time class mode a signal of another CC100 time class is hidden unless ckShowAllTC is
		// checked. Analog mode hides only Digital signals and Digital mode hides only Float
		// signals, so signals of any other type pass both modes.
		if (this.timeClassMode)
		{
			if (!this.ckShowAllTC.Checked && signal.cc100TimeClass != this.cc100TimeClass)
			{
				return false;
			}

			if (this.dataTypeMode == DataTypeMode.Analog)
			{
				if (signal.Type == qualelia.DataType.Digital)
					return false;
			}
			else if (this.dataTypeMode == DataTypeMode.Digital)
			{
				if (signal.Type == qualelia.DataType.Float)
					return false;
			}
		}
		else
		{
			// Outside time class mode the signal is hidden when its is-digital test disagrees with
			// the wanted mode. Example: in Analog mode a Digital signal gives true != false and is
			// hidden, while a Float signal gives false != false and is shown.
			if (this.dataTypeMode !=
                        DataTypeMode.Both
                &&

                    (signal.Type ==
                            qualelia.DataType.Digital
                    )
                !=

                    (this.dataTypeMode ==
                        DataTypeMode.Digital
                    )
            )
			{
                return false;
            }

            if (this.ckHideCC100.Checked && signal.IsCC100Signal)
			{
				return false;
			}
		}
		return true;
	}

	private System.Collections.ArrayList ApplySearchFilter(System.Collections.ArrayList signals)
	{
		var ret = new System.Collections.ArrayList(signals.Count);

        // With a symbol filter, a signal matches on its full symbol name or, when searching in
        // comments is on, on a non-empty Comment1 or Comment2; each signal is added at most once.
        // Without one, only a non-empty SName is tested against the S name filter.
        if (this.symbolFilter !=
            null
        )
		{
			foreach (
                qualelia.IoConfiguration.CHPCiSignal sig in signals)
			{
				if (
                    qualelia.Utility.SearchHelper
                        .MatchString(
						    this.symbolFilter,
                            sig.GetFullSymbolName()
                        )
                )
				{
					ret.Add(sig);
				}
				else
                {
                    if (

                        this.searchInComments
                    )
					{
						if (

                                sig.Comment1 !=
                                    ""
                            &&

                                qualelia.Utility.SearchHelper
                                    .MatchString(
									    this.symbolFilter,

                                        sig.Comment1
                                    )
						)
						{
                            ret.Add(sig);
						}
						else if (

                                sig.Comment2 !=
                                    ""
                            &&

                                qualelia.Utility.SearchHelper
                                    .MatchString(
									    this.symbolFilter,

                                        sig.Comment2
                                    )
						)
						{
							ret.Add(sig);
						}
					}
				}
			}
		}
		else
		{
			foreach (
                qualelia.IoConfiguration.CHPCiSignal sig in signals)
			{
				if (

                        sig.SName !=
                            ""
                    &&

                        qualelia.Utility.SearchHelper
                            .MatchString(
								this.sNameFilter,

                                sig.SName
                            )
                )
                {
					ret.Add(sig);
				}
			}
		}

        // This adds up over every group visited in one Search, which gives the total shown in
        // lbSignalsFound.
        this.signalsFound +=
			ret.Count;

        return ret;
	}

	private void treeRes_BeforeExpand(Crownwood.DotNetMagic.Controls.TreeControl sender, Crownwood.DotNetMagic.Controls.CancelNodeEventArgs e)
	{
		var epch =
            e.Node.Tag
                as

                    HPCiEpch;

        // The node is filled only when its sole child is the placeholder, so later expands of an
        // already filled Epch do not rebuild it. Sections are built with applySearch false,
        // because this handler serves the resource tree only.
        if (epch !=
                    null
            &&

                    e.Node.Nodes.Count
                        ==
                            1
            &&
                    e.Node.Nodes[0].Tag
                        ==
                            this.dummyTag
            )
		{
			using (new qualelia.Utility.WaitCursor())
			{
                epch.Load();

				this.FillSectionNodes(epch, e.Node.Nodes, false);
			}
		}
	}

	/// <summary>
	/// Rebuilds the resource tree without search filters but with the visibility filters. In time
	/// class mode the sections of the chosen time class become top-level nodes; an out-of-range
	/// index shows an error and leaves the tree empty. Otherwise one node is added per device that
	/// has visible signals.
	/// </summary>
	private void FillResourceTree()
	{
		var dev =
            qualelia.HD.PlugIn.iomvk.ioma;

        ((System.Collections.CollectionBase)this
                    .treeRes.Nodes)
            .Clear();

        if (this.timeClassMode)
		{
			HPCiTimeClass cs =
                null;

            if (
                    dev.TimeClasses !=
                        null
                &&

                    this.timeClassIndex >=
                        0
                &&

                    this.timeClassIndex <

                        dev.TimeClasses.Length
            )
            { cs =
                dev.TimeClasses[this.timeClassIndex]; }

            if (cs == null)
			{
				System.Windows.Forms.MessageBox.Show(
					this,

                        string.Format(

                            qualelia.Client.IOManagerResources.
                                TimeClassNotFound

                            ,

                                this.timeClassIndex)

					,

                        qualelia.Client.IOManagerResources.
                            ErrorCaption

					,

                        System.Windows.Forms.MessageBoxButtons.OK,

                            System.Windows.Forms.MessageBoxIcon.Hand
                );

                return;
			}

			((HPCiEpch)cs).Load();

            this.FillSectionNodes(
                (HPCiEpch)cs,

                    this.treeRes.Nodes,

                        false
            );
		}
		else
		{
            for (var i = 0;
                    i < dev.Devices.Length;
                        i++
            )
			{
				Crownwood.DotNetMagic.Controls.Node node =
                    this.CreateDeviceNode(dev.Devices[i], false);

                if (node !=
                    null
                )
					this.treeRes.Nodes.Add(node);
			}
		}

        // Selecting the first node raises AfterSelect, which can put that node's first signal into
        // the text box; callers that want to keep the symbol save and restore it around this call.
        if (this.treeRes.Nodes.Count >
                    0
        )
		{
			this.treeRes.SelectedNode =
                this.treeRes.Nodes[0];
		}
	}

	/// <summary>
	/// Returns the first node whose text equals text. An empty text instead matches the first node
	/// whose text trims to empty, which is how the "\t" nodes for an empty KName or KKName are
	/// found; for example, a signal with KName "" leads to the section node "\t".
	/// </summary>
	private Crownwood.DotNetMagic.Controls.Node FindNode(Crownwood.DotNetMagic.Controls.NodeCollection nodes, string text)
	{
		if (text.Length > 0)
		{
			for (var i = 0;
                i < nodes.Count;
                    i++
            )
				if (nodes[i].Text ==
                    text)
					return nodes[i];
		}
		else
		{
			for (var i = 0;
                i < nodes.Count;
                    i++
            )
            {
				if (nodes[i].Text
                        .Trim()
                            .Length
                        ==
                            0
                )
					return nodes[i];
            }
		}

        return null;
	}

	private void tbSymbol_TextChanged(object sender, System.EventArgs e)
	{
		if (this.suppressEvents)
		{
			return;
		}

		var symbol = this.tbSymbol.Text;

        HPCiDevice dev;

		HPCiControlSystem cs;

		HPCiEpch epch;

		qualelia.IoConfiguration.CHPCiSignal sig;

		// FindSymbol resolves the typed text into its device, control system, Epch and signal; any
		// of these may come back null when only part of the path is known.
		qualelia.HD.PlugIn.iomvk.ioma.FindSymbol(symbol, out dev, out cs, out epch, out sig);

		// Every tree and grid change below would raise handlers that rewrite the text box, so
		// events are suppressed until the finally block. The comments are updated at once, without
		// touching the typed text.
		this.suppressEvents = true;

		this.SetSelectedSignal(sig, false);

		try
		{
			this.tabResources.Selected =
                true;

            this.treeRes.DeselectAll();

            this.grid.DataSource =
                (object)
                    null;

            this.gridView.LayoutChanged();
			this.gridView.FocusedRowHandle =
                -
                    1;

            if (((System.Collections.CollectionBase)this.treeRes.Nodes).Count ==

                    0)
            {
                this.FillResourceTree();
            }

            Crownwood.DotNetMagic.Controls.Node selNode =
                null;

            Crownwood.DotNetMagic.Controls.Node node =
                null;

            // The tree is walked one matched level at a time, expanding each node. selNode keeps
            // the deepest match, so a partly matching symbol still selects the nearest ancestor.
            // Only a full match to a group selects it and focuses the signal's row.
            if (!this.timeClassMode)
			{
                if (dev == null)
				{
					return;
				}

				node = this.FindNode(this.treeRes
                    .Nodes, dev.Name);

                if (node == null)
				{
					return;
				}

				node.Expand();

				selNode = node;

				if (cs != null)
				{
					node = this.FindNode(node
                        .Nodes, cs.Name);

					if (node != null)
					{
						node.Expand();

						selNode = node;

						if (epch != null)
						{
							node = this.FindNode(node.Nodes, epch.Name);

							if (node != null)
							{
								node.Expand();

                                // Without a window handle, BeforeExpand is called directly so the
                                // placeholder is replaced by sections before FindNode searches
                                // them; with a handle, Expand is relied on to raise it.
                                if (
                                        !this.treeRes
                                            .IsHandleCreated
                                )
								{
									this.treeRes_BeforeExpand(this.treeRes, new Crownwood.DotNetMagic.Controls.CancelNodeEventArgs(node));
								}

								selNode = node;

								if (sig != null)
								{
									node = this.FindNode(node.Nodes, sig
                                        .KName);

									if (node != null)
									{
										node.Expand();
										selNode = node;
										node = this.FindNode(node.Nodes, sig
                                            .KKName);

										if (node !=
                                            null
                                        )
										{
											this.treeRes.SelectedNode = node;
                                            this.SelectRowByName(sig.Name);
                                            return;
										}
									}
								}
							}
						}
					}
				}
			}
			else if (sig != null)
			{
				node = this.FindNode(this.treeRes
                    .Nodes, sig.KName);

                if (node != null)
				{
					node.Expand();

					selNode = node;

					node = this.FindNode(node.Nodes, sig.KKName);

					if (node != null)
					{
						this.treeRes.SelectedNode = node;
                        this.SelectRowByName(sig.Name);
                        return;
					}
				}
			}
			else
			{
				// When nothing matched in time class mode, the tree is descended along first
				// children, and the deepest node reached is selected.
				var nodeCollection =
                    this.treeRes.Nodes;

                while (nodeCollection.Count > 0)
				{
					selNode = nodeCollection[0];

					nodeCollection = selNode.Nodes;
				}
			}

			this.treeRes.SelectedNode = selNode;
		}
		finally
		{
			this.suppressEvents = false;
		}
	}

	private void btSearch_Click(object sender, System.EventArgs e)
	{
		// reading input
		var frm = new HPCiSearchDialog();

		// The dialog is disposed on both the cancel and the search path.
		if (frm.ShowDialog(this.ParentForm) != System.Windows.Forms.DialogResult.OK)
		{
			frm.Dispose();
			return;
		}
		// Pending window messages are handled before the search, which can run long and keep the
		// UI thread busy.
		System.Windows.Forms.Application.DoEvents();

        using (new qualelia.Utility.WaitCursor())
        {
            this.Search(frm);
        }
        frm.Dispose();
    }

	/// <summary>
	/// Copies the dialog's filters into fields, because the node builders read them deep in the
	/// recursion. The search tree is then rebuilt with applySearch true, and its first node is
	/// expanded and selected so the results show at once.
	/// </summary>
	private void Search(HPCiSearchDialog filter)
	{
		this.searchInComments = filter.SearchInComments;

		this.kNameFilter = filter.GetKNameFilter();

		this.kkNameFilter = filter.GetKKNameFilter();

		this.sNameFilter = filter.GetSNameFilter();

		this.symbolFilter = filter.GetSymbolFilter();

		var dev = qualelia.HD.PlugIn.iomvk.ioma;

        ((System.Collections.CollectionBase)this.treeSearch.Nodes).Clear();

        this.signalsFound =
            0;

        if (this.timeClassMode)
		{
			HPCiTimeClass timeClass =
                null;

            if (dev.TimeClasses != null
                && this.timeClassIndex >= 0
                 && this.timeClassIndex <
                            dev.TimeClasses.Length
            )
            { timeClass = dev.TimeClasses[this.timeClassIndex]; }

            if (timeClass == null)
			{
				System.Windows.Forms.MessageBox.Show(
					this,

                        string.Format(

                            qualelia.Client.IOManagerResources.
                                TimeClassNotFound,

                            this.timeClassIndex)

					,

                        qualelia.Client.IOManagerResources.
                            ErrorCaption,

                        System.Windows.Forms.MessageBoxButtons.
                            OK

					,System.Windows.Forms.MessageBoxIcon.Hand);

                return;
			}

			((HPCiEpch)timeClass).Load();

			this.FillSectionNodes((HPCiEpch)timeClass, this.treeSearch.Nodes, true);
		}
		else
		{
            for (var i =
                    0; i <
                        dev.Devices.Length;
                            i++
            )
			{
				Crownwood.DotNetMagic.Controls.Node node =
                    this.CreateDeviceNode(
                        dev.Devices[i], true);

                if (node != null)
					this.treeSearch.Nodes.Add(node);
			}
		}
		if (this.treeSearch.Nodes.Count > 0)
		{
			this.treeSearch.Nodes[0].ExpandAll();
			this.treeSearch.SelectedNode = this.treeSearch.Nodes[0];
		}
		this.lbSignalsFound.Text = iomf.ioma("SignalsFound", this.signalsFound);
	}

	/// <summary>
	/// The checkbox is compared with the stored value, so the event raised when the constructor
	/// loads the setting does nothing. Only a real change is saved and refreshes the grid; this
	/// filter is applied in tree_AfterSelect, not while the tree is built.
	/// </summary>
	private void ckHideNoName_CheckedChanged(object sender, System.EventArgs e)
	{
		var val = Profiler.ReadProfileBool("HPCiSignalBrowser", "HideSignalsWithoutName",
			false);

        if (this.ckHideNoName.Checked == val)
		{
			return;
		}

        Profiler.WriteProfileBool("HPCiSignalBrowser", "HideSignalsWithoutName",

				this.ckHideNoName.Checked);

        this.RefreshGrid();
	}

	/// <summary>
	/// Returns the input list itself when the box is unchecked; otherwise returns a new list
	/// holding only signals with a KKS name.
	/// </summary>
	private System.Collections.ArrayList FilterNamedSignals(System.Collections.ArrayList signals)
	{
		if (!this.ckHideNoName.Checked)
			return signals;

		var ret = new System.Collections.ArrayList(signals.Count);

        foreach (
            qualelia.IoConfiguration.CHPCiSignal sig in signals)
		{
			if (sig.HasKKSName)
				ret.Add(sig);
		}

		return ret;
	}

	/// <summary>
	/// This filter is applied in IsSignalVisible while the tree is built, so a change rebuilds the
	/// resource tree and restores the symbol, instead of only refreshing the grid.
	/// </summary>
	private void ckShowAllTC_CheckedChanged(object sender, System.EventArgs e)
	{
		var val = Profiler.ReadProfileBool("HPCiSignalBrowser", "ShowAllTC",
			false);

        if (this.ckShowAllTC.Checked == val)
		{
			return;
		}

        Profiler.WriteProfileBool("HPCiSignalBrowser", "ShowAllTC",
			                                               this.ckShowAllTC.Checked);

        string symbol = this.Symbol;

        this.FillResourceTree();

		this.tbSymbol.Text = symbol;
	}

	private void ckHideCC100_CheckedChanged(object sender, System.EventArgs e)
	{
		// The default of true must match the constructor's default; otherwise the constructor's
		// own assignment would be treated as a change and saved.
		var val = Profiler.ReadProfileBool("HPCiSignalBrowser", "HideCC100Signals",
			true);

        if (this.ckHideCC100.Checked == val)
		{
			return;
		}

        Profiler.WriteProfileBool("HPCiSignalBrowser", "HideCC100Signals",
			                                               this.ckHideCC100.Checked);

        string symbol = this.Symbol;

        this.FillResourceTree();

		this.tbSymbol.Text = symbol;
	}

	/// <summary>
	/// Runs tree_AfterSelect again for the active tab's selected node, so the grid reflects the
	/// current filters and the shown tree.
	/// </summary>
	private void RefreshGrid()
	{
		if (this.tabResources.Selected)
			this.tree_AfterSelect(this.treeRes, new Crownwood.DotNetMagic.Controls.NodeEventArgs(this.treeRes.SelectedNode));
		else
			this.tree_AfterSelect(this.treeSearch, new Crownwood.DotNetMagic.Controls.NodeEventArgs(this.treeSearch.SelectedNode));
	}

	private void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender,

        Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
	{
        // Each tree keeps its own selection, so switching tabs only refills the grid from the
        // newly shown tree.
        this.RefreshGrid();
    }
}
