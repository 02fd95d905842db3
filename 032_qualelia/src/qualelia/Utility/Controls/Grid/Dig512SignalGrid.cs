/*
 * Shows connectors in a two-level DevExpress grid. The main view lists the CDig512Connector array
 * taken from a Dig512SignalAdapter, with a Name and an Active column. Expanding a connector row
 * shows that connector's signals in a detail view cloned from the detailView template. SetAdapter
 * loads the connectors, sizes the row indicator and lays out the main view's columns, and the
 * MasterRow handlers then supply one "Signals" relation per row, whose child list comes from the
 * connector at the same index. Each detail view the grid registers is wired to the shared draw,
 * edit, drag and copy-paste handlers and laid out from m_parameters, and OnViewRemoved detaches
 * the same handlers again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using cytaRio.Shared.Gui.Controls.Grid;
using qualelia.IoConfiguration;


namespace qualelia.Utility.Controls.Grid
{
    internal partial class Dig512SignalGrid : XGridControlAndViews
    {
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        /// <summary>
        /// Master view bound to m_dig512Connectors; row handles index that array directly because
        /// sorting and filtering are switched off for it.
        /// </summary>
        protected Dig512SignalDetailView mainView;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
        /// <summary>
        /// Level template for the detail rows; the grid shows clones of it, which reach
        /// OnViewRegistered, rather than this instance.
        /// </summary>
        protected Dig512SignalDetailView detailView;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Connectors from the current adapter; the main view's data source and the source of every
        /// detail child list.
        /// </summary>
        protected CDig512Connector[] m_dig512Connectors;
        /// <summary>
        /// Column layout for the main view only; detail views use m_parameters instead.
        /// </summary>
        protected GridDrawParams m_mainViewParams;

        #region Constructor

        /// <summary>
        /// constructor
        /// </summary>
        public Dig512SignalGrid()
        {
            InitializeComponent();
            SetupMasterView();
            InitDataCustomizations();
            mainView.MouseUp += new MouseEventHandler(gridView_MouseUp);
            mainView.CellValueChanged += new CellValueChangedEventHandler(MasterGridView_CellValueChanged);
            mainView.ShownEditor += new EventHandler(gridView_ShownEditor);
            GridCopyPasteHelper.RegisterGridForCopyPaste(mainView, this);
            detailView.ShownEditor += new EventHandler(gridView_ShownEditor);
            GridCopyPasteHelper.RegisterGridForCopyPaste(detailView, this);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Pairs with the registrations in the constructor; detail clones are unregistered
                // one by one in OnViewRemoved.
                GridCopyPasteHelper.UnregisterGridForCopyPaste(mainView);
                GridCopyPasteHelper.UnregisterGridForCopyPaste(detailView);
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Dig512SignalGrid));
            GridLevelNode gridLevelNode1 = new GridLevelNode();
            this.detailView = new qualelia.Utility.Controls.Grid.Dig512SignalDetailView();
            this.mainView = new qualelia.Utility.Controls.Grid.Dig512SignalDetailView();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemTextEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.detailView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).BeginInit();
            // 
            // gridView1
            // 
            this.gridView1.Appearance.EvenRow.BackColor = System.Drawing.Color.PaleGreen;
            this.gridView1.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridView1.Appearance.OddRow.BackColor = System.Drawing.Color.Gainsboro;
            this.gridView1.Appearance.OddRow.Options.UseBackColor = true;
            this.gridView1.GridControl = null;
            this.gridView1.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView1.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.gridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsCustomization.AllowRowSizing = true;
            this.gridView1.OptionsDetail.SmartDetailHeight = true;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsMenu.EnableFooterMenu = false;
            this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView1.OptionsNavigation.AutoFocusNewRow = true;
            this.gridView1.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridView1.OptionsNavigation.EnterMoveNextColumn = true;
            this.gridView1.OptionsPrint.ExpandAllDetails = true;
            this.gridView1.OptionsPrint.PrintDetails = true;
            this.gridView1.OptionsPrint.PrintFooter = false;
            this.gridView1.OptionsPrint.PrintGroupFooter = false;
            this.gridView1.OptionsView.ColumnAutoWidth = true;
            this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView1.OptionsView.EnableAppearanceOddRow = true;
            this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // grid
            // 
            this.grid.EmbeddedNavigator.AccessibleDescription = resources.GetString("grid.EmbeddedNavigator.AccessibleDescription");
            this.grid.EmbeddedNavigator.AccessibleName = resources.GetString("grid.EmbeddedNavigator.AccessibleName");
            this.grid.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grid.EmbeddedNavigator.Anchor")));
            this.grid.EmbeddedNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grid.EmbeddedNavigator.BackgroundImage")));
            this.grid.EmbeddedNavigator.Enabled = ((bool)(resources.GetObject("grid.EmbeddedNavigator.Enabled")));
            this.grid.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grid.EmbeddedNavigator.ImeMode")));
            this.grid.EmbeddedNavigator.Name = "";
            this.grid.EmbeddedNavigator.Text = resources.GetString("grid.EmbeddedNavigator.Text");
            this.grid.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("grid.EmbeddedNavigator.TextLocation")));
            this.grid.EmbeddedNavigator.TextStringFormat = resources.GetString("grid.EmbeddedNavigator.TextStringFormat");
            this.grid.EmbeddedNavigator.ToolTip = resources.GetString("grid.EmbeddedNavigator.ToolTip");
            this.grid.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("grid.EmbeddedNavigator.ToolTipIconType")));
            this.grid.EmbeddedNavigator.ToolTipTitle = resources.GetString("grid.EmbeddedNavigator.ToolTipTitle");
            gridLevelNode1.LevelTemplate = this.detailView;
            gridLevelNode1.RelationName = "level1";
            this.grid.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.grid.MainView = this.mainView;
            this.grid.Name = "grid";
            this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.detailView,
            this.mainView});
            this.grid.ViewRegistered += new DevExpress.XtraGrid.ViewOperationEventHandler(this.OnViewRegistered);
            this.grid.ViewRemoved += new DevExpress.XtraGrid.ViewOperationEventHandler(this.OnViewRemoved);
            this.grid.DefaultViewChanged += new System.EventHandler(this.OnDefaultViewChanged);
            // 
            // checkImageList
            // 
            this.checkImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("checkImageList.ImageStream")));
            // 
            // detailView
            // 
            this.detailView.Appearance.EvenRow.BackColor = System.Drawing.Color.PaleGreen;
            this.detailView.Appearance.EvenRow.Options.UseBackColor = true;
            this.detailView.Appearance.OddRow.BackColor = System.Drawing.Color.Gainsboro;
            this.detailView.Appearance.OddRow.Options.UseBackColor = true;
            this.detailView.ChildGridLevelName = resources.GetString("detailView.ChildGridLevelName");
            this.detailView.DetailHeight = 1000;
            this.detailView.GridControl = this.grid;
            this.detailView.GroupFormat = resources.GetString("detailView.GroupFormat");
            this.detailView.GroupPanelText = resources.GetString("detailView.GroupPanelText");
            this.detailView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.detailView.Name = "detailView";
            this.detailView.NewItemRowText = resources.GetString("detailView.NewItemRowText");
            this.detailView.OptionsBehavior.AutoPopulateColumns = false;
            this.detailView.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.detailView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.detailView.OptionsCustomization.AllowFilter = false;
            this.detailView.OptionsCustomization.AllowRowSizing = true;
            this.detailView.OptionsCustomization.AllowSort = false;
            this.detailView.OptionsDetail.SmartDetailHeight = true;
            this.detailView.OptionsMenu.EnableColumnMenu = false;
            this.detailView.OptionsMenu.EnableFooterMenu = false;
            this.detailView.OptionsMenu.EnableGroupPanelMenu = false;
            this.detailView.OptionsNavigation.AutoMoveRowFocus = false;
            this.detailView.OptionsPrint.ExpandAllDetails = true;
            this.detailView.OptionsPrint.PrintDetails = true;
            this.detailView.OptionsPrint.PrintFooter = false;
            this.detailView.OptionsPrint.PrintGroupFooter = false;
            this.detailView.OptionsView.ColumnAutoWidth = true;
            this.detailView.OptionsView.EnableAppearanceEvenRow = true;
            this.detailView.OptionsView.EnableAppearanceOddRow = true;
            this.detailView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.detailView.OptionsView.ShowGroupPanel = false;
            this.detailView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
            this.detailView.PreviewFieldName = resources.GetString("detailView.PreviewFieldName");
            this.detailView.PreviewLineCount = 1;
            this.detailView.VertScrollTipFieldName = resources.GetString("detailView.VertScrollTipFieldName");
            this.detailView.ViewCaption = resources.GetString("detailView.ViewCaption");
            // 
            // mainView
            // 
            this.mainView.Appearance.EvenRow.BackColor = System.Drawing.Color.PaleGreen;
            this.mainView.Appearance.EvenRow.Options.UseBackColor = true;
            this.mainView.Appearance.OddRow.BackColor = System.Drawing.Color.Gainsboro;
            this.mainView.Appearance.OddRow.Options.UseBackColor = true;
            this.mainView.Appearance.Row.BackColor = System.Drawing.Color.WhiteSmoke;
            this.mainView.Appearance.Row.Options.UseBackColor = true;
            this.mainView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.mainView.ChildGridLevelName = resources.GetString("mainView.ChildGridLevelName");
            this.mainView.GridControl = this.grid;
            this.mainView.GroupFormat = resources.GetString("mainView.GroupFormat");
            this.mainView.GroupPanelText = resources.GetString("mainView.GroupPanelText");
            this.mainView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.mainView.Name = "mainView";
            this.mainView.NewItemRowText = resources.GetString("mainView.NewItemRowText");
            this.mainView.OptionsBehavior.AutoPopulateColumns = false;
            this.mainView.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.mainView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.mainView.OptionsCustomization.AllowFilter = false;
            this.mainView.OptionsCustomization.AllowSort = false;
            this.mainView.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
            this.mainView.OptionsDetail.ShowDetailTabs = false;
            this.mainView.OptionsDetail.SmartDetailHeight = true;
            this.mainView.OptionsMenu.EnableColumnMenu = false;
            this.mainView.OptionsMenu.EnableFooterMenu = false;
            this.mainView.OptionsMenu.EnableGroupPanelMenu = false;
            this.mainView.OptionsNavigation.AutoMoveRowFocus = false;
            this.mainView.OptionsNavigation.EnterMoveNextColumn = true;
            this.mainView.OptionsView.RowAutoHeight = true;
            this.mainView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.mainView.OptionsView.ShowGroupPanel = false;
            this.mainView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
            this.mainView.PreviewFieldName = resources.GetString("mainView.PreviewFieldName");
            this.mainView.PreviewLineCount = 1;
            this.mainView.VertScrollTipFieldName = resources.GetString("mainView.VertScrollTipFieldName");
            this.mainView.ViewCaption = resources.GetString("mainView.ViewCaption");
            this.mainView.MasterRowGetLevelDefaultView += new DevExpress.XtraGrid.Views.Grid.MasterRowGetLevelDefaultViewEventHandler(this.OnMasterRowGetLevelDefaultView);
            this.mainView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.OnMainViewCustomDrawRowIndicator);
            this.mainView.MasterRowEmpty += new DevExpress.XtraGrid.Views.Grid.MasterRowEmptyEventHandler(this.OnMasterRowEmpty);
            this.mainView.MasterRowGetRelationName += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationNameEventHandler(this.OnMasterRowGetRelationName);
            this.mainView.MasterRowGetRelationCount += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationCountEventHandler(this.OnMasterRowGetRelationCount);
            this.mainView.MasterRowGetChildList += new DevExpress.XtraGrid.Views.Grid.MasterRowGetChildListEventHandler(this.OnMasterRowGetChildList);
            // 
            // repositoryItemTextEdit2
            // 
            this.repositoryItemTextEdit2.AccessibleDescription = resources.GetString("repositoryItemTextEdit2.AccessibleDescription");
            this.repositoryItemTextEdit2.AccessibleName = resources.GetString("repositoryItemTextEdit2.AccessibleName");
            this.repositoryItemTextEdit2.AutoHeight = ((bool)(resources.GetObject("repositoryItemTextEdit2.AutoHeight")));
            this.repositoryItemTextEdit2.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("repositoryItemTextEdit2.Mask.AutoComplete")));
            this.repositoryItemTextEdit2.Mask.BeepOnError = ((bool)(resources.GetObject("repositoryItemTextEdit2.Mask.BeepOnError")));
            this.repositoryItemTextEdit2.Mask.EditMask = resources.GetString("repositoryItemTextEdit2.Mask.EditMask");
            this.repositoryItemTextEdit2.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEdit2.Mask.IgnoreMaskBlank")));
            this.repositoryItemTextEdit2.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemTextEdit2.Mask.MaskType")));
            this.repositoryItemTextEdit2.Mask.PlaceHolder = ((char)(resources.GetObject("repositoryItemTextEdit2.Mask.PlaceHolder")));
            this.repositoryItemTextEdit2.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEdit2.Mask.SaveLiteral")));
            this.repositoryItemTextEdit2.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEdit2.Mask.ShowPlaceHolders")));
            this.repositoryItemTextEdit2.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("repositoryItemTextEdit2.Mask.UseMaskAsDisplayFormat")));
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            this.repositoryItemTextEdit2.NullText = resources.GetString("repositoryItemTextEdit2.NullText");
            // 
            // repositoryItemTextEdit3
            // 
            this.repositoryItemTextEdit3.AccessibleDescription = resources.GetString("repositoryItemTextEdit3.AccessibleDescription");
            this.repositoryItemTextEdit3.AccessibleName = resources.GetString("repositoryItemTextEdit3.AccessibleName");
            this.repositoryItemTextEdit3.AutoHeight = ((bool)(resources.GetObject("repositoryItemTextEdit3.AutoHeight")));
            this.repositoryItemTextEdit3.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("repositoryItemTextEdit3.Mask.AutoComplete")));
            this.repositoryItemTextEdit3.Mask.BeepOnError = ((bool)(resources.GetObject("repositoryItemTextEdit3.Mask.BeepOnError")));
            this.repositoryItemTextEdit3.Mask.EditMask = resources.GetString("repositoryItemTextEdit3.Mask.EditMask");
            this.repositoryItemTextEdit3.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEdit3.Mask.IgnoreMaskBlank")));
            this.repositoryItemTextEdit3.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemTextEdit3.Mask.MaskType")));
            this.repositoryItemTextEdit3.Mask.PlaceHolder = ((char)(resources.GetObject("repositoryItemTextEdit3.Mask.PlaceHolder")));
            this.repositoryItemTextEdit3.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEdit3.Mask.SaveLiteral")));
            this.repositoryItemTextEdit3.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEdit3.Mask.ShowPlaceHolders")));
            this.repositoryItemTextEdit3.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("repositoryItemTextEdit3.Mask.UseMaskAsDisplayFormat")));
            this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
            this.repositoryItemTextEdit3.NullText = resources.GetString("repositoryItemTextEdit3.NullText");
            // 
            // Dig512SignalGrid
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "Dig512SignalGrid";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.detailView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).EndInit();
        }
        #endregion

        /// <summary>
        /// Returns early when all four arguments equal the stored state, so repeated calls cause no
        /// rebind or redraw.
        /// </summary>
        public override void SetAdapter(GridSignalAdapter adapter, bool showStrips, bool showEvenlyStrips, GridStripType activeStripType)
        {
            // prevent unnecessary custom draw
            if (adapter == m_adapter &&
                showStrips == m_bShowStrips &&
                showEvenlyStrips == m_bShowEvenlyStrips &&
                activeStripType == m_activeStripType)
                return;

            m_adapter = adapter;
            m_bShowStrips = showStrips;
            m_bShowEvenlyStrips = showEvenlyStrips;
            m_activeStripType = activeStripType;

            // The new state is kept even for a null adapter, so a later call with the same null
            // arguments also returns early.
            if (m_adapter == null)
                return;

            // Sets the template as well as the live views, so detail clones created later inherit
            // the read-only state.
            this.detailView.OptionsBehavior.Editable = !m_adapter.IsReadOnly;
            foreach (GridView view in grid.Views)
            {
                view.OptionsBehavior.Editable = !m_adapter.IsReadOnly;
            }

            // The cast requires the adapter to be a Dig512SignalAdapter.
            m_dig512Connectors = ((Dig512SignalAdapter)m_adapter).GetDig512Connectors();
            grid.DataSource = m_dig512Connectors;

            InitIndicator(m_dig512Connectors.Length);

            DetermineColumns();

            // With no detail view registered yet, the first connector row is opened so its signals
            // show at once.
            if (grid.Views.Count < 2)
                this.mainView.SetMasterRowExpanded(0, true);
        }

        /// <summary>
        /// Prefers a zoomed or focused view (usually an open detail) and falls back to the main
        /// view.
        /// </summary>
        public override GridView GridView
        {
            get
            {
                foreach (GridView view in grid.Views)
                {
                    if (view.IsZoomedView || view.IsFocusedView)
                        return view;
                }
                return this.mainView;
            }
        }

        public GridView OurGridView
        {
        // Always the main view, unlike GridView, which follows focus.
        get { return this.mainView; }
        }

        public override void ResetAdapter()
        {
            // Clearing m_adapter first makes the stored adapter differ from the one passed back
            // in, so a change check like the one in SetAdapter cannot skip the reload.
            if (m_adapter == null)
                return;

            GridSignalAdapter adapter = m_adapter;
            m_adapter = null;
            SetAdapter(adapter, m_bShowStrips, m_bShowEvenlyStrips);
        }

        /// <summary>
        /// Repaints only the visible cells of each view's CurrentValue column, so live values
        /// refresh without a full layout pass.
        /// </summary>
        public override void InvalidateValues()
        {
            foreach (GridView view in grid.Views)
            {
                GridColumn col = view.Columns["CurrentValue"];
                if (col != null)
                {
                    // Walks from the top visible row until the grid reports InvalidRowHandle past
                    // the last one.
                    int vh = view.TopRowIndex;
                    while (vh != GridControl.InvalidRowHandle)
                    {
                        view.InvalidateRowCell(view.GetVisibleRowHandle(vh), col);
                        vh = view.GetNextVisibleRow(vh);
                    }
                }
            }
        }

        public override void LayoutChanged()
        {
            foreach (GridView view in grid.Views)
            {
                view.LayoutChanged();
            }
        }

        protected override void OnResize(object sender, System.EventArgs e)
        {
            // Resizes that keep the width, or happen before an adapter is set, would only repeat
            // the same column layout.
            if (m_w == this.Width || m_adapter == null)
                return;

            DetermineColumns();
            if (m_parameters == null)
            {
                m_parameters = CalculateDrawParams();
            }

            // The main view was just laid out by DetermineColumns; the loop from index 1 applies
            // m_parameters to the other registered views.
            for (int i = 1; i < grid.Views.Count; i++)
            {
                GridView view = grid.Views[i] as GridView;
                CustomizeData(view, m_parameters);
            }

            m_w = Width;
        }

        protected virtual void InitMainViewColumns()
        {
            m_mainViewParams = new GridDrawParams();
            // The two width fractions add up to 1, splitting the row between the connector name
            // and a narrow check box.
            m_mainViewParams.SetColumns(new GridColumnParam[] {
                new GridColumnParam("Name", "Connector", GridEditType.ReadOnly, 0.94F),
                new GridColumnParam("Active", "Active", GridEditType.CheckBox, 0.06F)
            });
        }

        protected void InitDataCustomizations()
        {
            CustomizeGridView(this.mainView, m_mainViewParams);
        }

        protected void DetermineColumns()
        {
            CustomizeData(this.mainView, m_mainViewParams);
        }

        /// <summary>
        /// Sizes the indicator for count times ten in the row font; for 12 connectors it measures
        /// "120", and adding 0.5 before the cast rounds the width to the nearest pixel.
        /// </summary>
        protected void InitIndicator(int count)
        {
            string maxSize = (count * 10).ToString();
            AppearanceObject look = this.mainView.Appearance.Row;
            using (Graphics g = this.grid.CreateGraphics())
            {
                SizeF strSize = g.MeasureString(maxSize, look.Font);
                this.mainView.IndicatorWidth = (int)(strSize.Width + 0.5F);
            }
        }

        /// <summary>
        /// Raised after this control has wired its own handlers, so outside subscribers see a view
        /// that is already set up.
        /// </summary>
        public event ViewOperationEventHandler ViewRegistered;
        public event ViewOperationEventHandler ViewRemoved;

        /// <summary>
        /// Runs whenever the grid creates a view, which includes each detail clone when a connector
        /// row opens.
        /// </summary>
        void OnViewRegistered(object sender, ViewOperationEventArgs e)
        {
            GridView view = e.View as GridView;
            if (view == null) return;

            view.CustomDrawCell += new RowCellCustomDrawEventHandler(OnRowCellCustomDraw);
            view.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(OnViewCustomDrawRowIndicator);
            view.CellValueChanged += new CellValueChangedEventHandler(Generic_CellValueChanged);
            view.MouseUp += new MouseEventHandler(gridView_MouseUp);
            view.ColumnWidthChanged += new ColumnEventHandler(view_ColumnWidthChanged);
            view.DragObjectDrop += new DragObjectDropEventHandler(gridView_DragObjectDrop);
            GridCopyPasteHelper.RegisterGridForCopyPaste(view, this);

            ViewRegistered?.Invoke(sender, e);

            using (Graphics g = grid.CreateGraphics())
            {
                view.BeginUpdate();
                // The last signal of the active strip type sizes the detail indicator; with no
                // signals, null is passed.
                var signals = m_adapter.GetSignalsFromAdapter(m_activeStripType, m_bShowEvenlyStrips);
                var lastSignalBase = signals.Length > 0 ? signals[signals.Length - 1] : null;
                InitIndicator(view, g, lastSignalBase);
                m_parameters = CalculateDrawParams();
                CustomizeGridView(view, m_parameters);
                view.EndUpdate();
                // Runs after EndUpdate, so data customization works on the fully laid out view.
                CustomizeData(view, m_parameters);
            }
        }

        void OnViewRemoved(object sender, ViewOperationEventArgs e)
        {
            GridView view = e.View as GridView;
            if (view == null) return;

            // A new delegate for the same method on this instance compares equal, so each -=
            // removes the handler added in OnViewRegistered.
            view.CustomDrawCell -= new RowCellCustomDrawEventHandler(OnRowCellCustomDraw);
            view.CustomDrawRowIndicator -= new RowIndicatorCustomDrawEventHandler(OnViewCustomDrawRowIndicator);
            view.CellValueChanged -= new CellValueChangedEventHandler(Generic_CellValueChanged);
            view.MouseUp -= new MouseEventHandler(gridView_MouseUp);
            view.ColumnWidthChanged -= new ColumnEventHandler(view_ColumnWidthChanged);
            view.DragObjectDrop -= new DragObjectDropEventHandler(gridView_DragObjectDrop);
            GridCopyPasteHelper.UnregisterGridForCopyPaste(view);

            ViewRemoved?.Invoke(sender, e);
        }

        /// <summary>
        /// A detail default view is customized alone; otherwise every view after the first gets
        /// m_parameters again.
        /// </summary>
        void OnDefaultViewChanged(object sender, EventArgs e)
        {
            GridView view = grid.DefaultView as GridView;
            if (view == null) return;

            if (view.IsDetailView)
            {
                CustomizeData(view, m_parameters);
            }
            else
            {
                for (int i = 1; i < grid.Views.Count; i++)
                {
                    GridView subView = grid.Views[i] as GridView;
                    CustomizeData(subView, m_parameters);
                }
            }
        }

        /// <summary>
        /// Without connectors, or for negative handles, which are not data rows, the row is
        /// reported empty and shows no expand button.
        /// </summary>
        void OnMasterRowEmpty(object sender, MasterRowEmptyEventArgs e)
        {
            if (m_dig512Connectors == null || e.RowHandle < 0 || e.RowHandle > m_dig512Connectors.Length)
            {
                e.IsEmpty = true;
                return;
            }
            e.IsEmpty = false;
        }

        void OnMasterRowGetChildList(object sender, MasterRowGetChildListEventArgs e)
        {
            if (m_dig512Connectors == null || e.RowHandle < 0 || e.RowHandle > m_dig512Connectors.Length)
            {
                e.ChildList = null;
                return;
            }
            // Relies on the row handle equalling the array index, which holds because the main
            // view cannot be sorted or filtered.
            e.ChildList = m_dig512Connectors[e.RowHandle].GetSignals();
        }

        void OnMasterRowGetLevelDefaultView(object sender, MasterRowGetLevelDefaultViewEventArgs e)
        {
            e.DefaultView = this.detailView;
        }

        void OnMasterRowGetRelationCount(object sender, MasterRowGetRelationCountEventArgs e)
        {
            // Each connector has exactly one child level, named by OnMasterRowGetRelationName.
            e.RelationCount = 1;
        }

        void OnMasterRowGetRelationName(object sender, MasterRowGetRelationNameEventArgs e)
        {
            e.RelationName = "Signals";
        }

        /// <summary>
        /// Toggling Active in the main view relayouts that row's open detail, if any; toggling it
        /// in a detail relayouts the main view, unless m_updating is set.
        /// </summary>
        protected override void Generic_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column.FieldName == "Active")
            {
                if (sender == this.mainView)
                {
                    GridView childView = this.mainView.GetDetailView(e.RowHandle, 0) as GridView;
                    if (childView != null)
                        childView.LayoutChanged();
                }
                else if (!m_updating)
                    this.mainView.LayoutChanged();
            }

            // Main-view edits skip the base handler; only detail views pass changes on.
            if (sender != this.mainView) base.Generic_CellValueChanged(sender, e);
        }

        void OnMainViewCustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            // Rows outside the clip region and non-data rows are left to default drawing.
            if (!e.Graphics.ClipBounds.IntersectsWith(e.Bounds)) return;
            GridView view = sender as GridView;
            if (e.RowHandle < 0 || view == null)
                return;

            // Clearing text and image makes the painter draw only the indicator background, before
            // the connector index is drawn over it.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);
            CDig512Connector connector = (view.GetRow(e.RowHandle) as CDig512Connector);
            if (connector != null)
            {
                // Rows 50 pixels or taller, which can happen with RowAutoHeight, keep the
                // background without a number; otherwise the index is right-aligned with a 4-pixel
                // right inset.
                if (e.Bounds.Height < 50)
                {
                    RectangleF textRect = new RectangleF(e.Bounds.Left, e.Bounds.Top + 2F, e.Bounds.Width - 4F, e.Bounds.Height);
                    StringFormat xafName = new StringFormat { Alignment = StringAlignment.Far };
                    e.Graphics.DrawString(connector.ConnectorIndex.ToString(), e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), textRect, xafName);
                }
            }
            // Stops the grid from painting its default indicator over this one.
            e.Handled = true;
        }

        /// <summary>
        /// Collapsing and re-expanding the focused connector rebuilds its detail view, so
        /// OnViewRegistered lays it out with the reset sort order.
        /// </summary>
        protected override void SortSignals(object sender, EventArgs e)
        {
            m_parameters.ResetSortOrder();
            mainView.CollapseMasterRow(mainView.FocusedRowHandle);
            mainView.ExpandMasterRow(mainView.FocusedRowHandle);
        }

        protected override void OnContextMenuPopup(GridView detailView, ContextMenuStrip popup)
        {
            // The main view gets no context menu; only detail views reach the base menu.
            if (!detailView.IsDetailView) return;
            base.OnContextMenuPopup(detailView, popup);
        }

        protected override void StartCellEditing(GridView detailView, GridColumn detailCol, int rowHandle)
        {
            if (m_adapter.IsReadOnly || !detailView.Editable || !detailCol.OptionsColumn.AllowEdit)
                return;

            // In the main view a connector-editable column is written straight through the adapter
            // using the connector's first signal, instead of opening an editor.
            if (detailView == this.mainView)
            {
                ConnectorSignalAdapter a = m_adapter as ConnectorSignalAdapter;
                if (a != null && a.IsColumnConnectorEditable(detailCol.FieldName))
                {
                    CDig512Connector connector = detailView.GetRow(rowHandle) as CDig512Connector;
                    if (connector != null)
                    {
                        SignalBase signalBase = connector.GetSignals()[0];
                        if (signalBase != null)
                        {
                            a.SetColumnConnectorCell(detailCol.FieldName, signalBase);
                            detailView.LayoutChanged();
                            // Asks listeners to redraw every cell of this field, not a single row.
                            GridInvalidateArgs args = new GridInvalidateArgs(null, detailCol.FieldName, null, true, int.MinValue, null);
                            RaiseInvalidateNeeded(this, args);
                            return;
                        }
                    }
                }
            }
            base.StartCellEditing(detailView, detailCol, rowHandle);
        }
    }
}
