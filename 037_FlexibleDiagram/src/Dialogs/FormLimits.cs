/*
 * A WinForms dialog that edits a curve's upper and lower limit zones in two DevExpress grids, one
 * row per ZoneSettings. The full constructor keeps the passed CurveSettings as the live target and
 * a clone as a snapshot, sets up the cell editors and grid events, and then calls LoadProperties
 * to bind each grid to a BindingList built from the curve's zone lists. SaveProperties writes the
 * grid lists back into a CurveSettings. Any close without OK loads the snapshot into the grids and
 * saves it into the live settings. Clicking a column header copies the focused row's value down
 * the grid, and a context menu removes the row it was opened on.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Client.View;
using qualelia.Client.Data;
using qualelia.Data;
using qualelia.View;
using qualelia.View.Utility;
using FlexibleDiagram.Controls;
using FlexibleDiagram.Properties;

namespace FlexibleDiagram.Dialogs
{
    internal class FormLimits : Form
    {
        /// <summary>
        /// Button strips that AddButtons places to the right of each grid, set up with the singular
        /// and plural row names and descending sort order.
        /// </summary>
        private ButtonsForGridViewControl upperLimitsButtons;
        private ButtonsForGridViewControl lowerLimitsButtons;

        /// <summary>
        /// Its resourceSettings.colorPool gives the default color for new rows in
        /// gridView_InitNewRow.
        /// </summary>
        protected ManagerSettings managerSettings;
        /// <summary>
        /// The CurveSettings object the caller passed in; on a close without OK it is overwritten
        /// with the snapshot's zones.
        /// </summary>
        protected CurveSettings newCurveSettings;
        /// <summary>
        /// Clone taken in the constructor before any edit; only RestoreOldCurveSettings reads it.
        /// </summary>
        protected CurveSettings oldCurveSettings;

        protected GridViewMenu menuUpperLimits;
        protected GridViewMenu menuLowerLimits;

        /// <summary>
        /// Each item's Tag holds the row handle stored by gridView_ShowGridMenu; the remove
        /// handlers cast it back to int.
        /// </summary>
        protected DXMenuItem itemRemoveUpperLimits;
        protected DXMenuItem itemRemoveLowerLimits;

        /// <summary>
        /// Editor for the value columns, handed out per cell through CustomRowCellEdit rather than
        /// through ColumnEdit.
        /// </summary>
        protected RepositoryItemDynValueEdit repositoryItemDynValueEdit;
        protected RepositoryItemButtonColorPickEdit repositoryItemButtonColorPickEdit;
        protected DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit;
        protected IViewHost3 viewHost3;

        /// <summary>
        /// Builds the designer layout only; none of the editors, event handlers, settings fields or
        /// data binding from the other constructor are set up.
        /// </summary>
        public FormLimits()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent must run first because it creates the grids and columns that the
        /// later steps configure.
        /// </summary>
        public FormLimits(IViewHost3 viewHost3, CurveSettings cs, ManagerSettings ms)
        {
            InitializeComponent();

            this.viewHost3 = viewHost3;

            this.newCurveSettings = cs;
            // Snapshot taken before the grids are bound, so that cancelling can bring back the
            // zones as they were on entry.
            this.oldCurveSettings = (CurveSettings)cs.Clone();
            this.managerSettings = ms;

            // One color editor instance serves all four color columns of both grids.
            this.repositoryItemButtonColorPickEdit = new RepositoryItemButtonColorPickEdit();
            this.colColorValueUpper.ColumnEdit = this.repositoryItemButtonColorPickEdit;
            this.colColorValueLower.ColumnEdit = this.repositoryItemButtonColorPickEdit;
            this.colLineColorUpper.ColumnEdit = this.repositoryItemButtonColorPickEdit;
            this.colLineColorLower.ColumnEdit = this.repositoryItemButtonColorPickEdit;

            // Empty cells default to 0.0; the channel tree and the id parser both come from the
            // host, and MultiSource is switched on.
            this.repositoryItemDynValueEdit = new RepositoryItemDynValueEdit();
            this.repositoryItemDynValueEdit.DefaultValue = 0.0;
            this.repositoryItemDynValueEdit.ChannelTree = viewHost3.CreateChannelTree();
            this.repositoryItemDynValueEdit.MultiSource = true;
            this.repositoryItemDynValueEdit.IdParser = (IChannelIdParser)viewHost3.GetService(typeof(IChannelIdParser));

            this.gridViewUpperLimits.CustomRowCellEdit += new CustomRowCellEditEventHandler(gridViewUpperLimits_CustomRowCellEdit);
            this.gridViewLowerLimits.CustomRowCellEdit += new CustomRowCellEditEventHandler(gridViewLowerLimits_CustomRowCellEdit);

            // Whole-number line thickness from 1 to 50, used by both thickness columns.
            this.repositoryItemSpinEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemSpinEdit.IsFloatValue = false;
            this.repositoryItemSpinEdit.MinValue = 1;
            this.repositoryItemSpinEdit.MaxValue = 50;
            this.colLineTicknessUpper.ColumnEdit = this.repositoryItemSpinEdit;
            this.colLineTicknessLower.ColumnEdit = this.repositoryItemSpinEdit;

            //Popup menu
            menuUpperLimits = new GridViewMenu(gridViewUpperLimits);
            menuLowerLimits = new GridViewMenu(gridViewLowerLimits);
            itemRemoveUpperLimits = new DXMenuItem(Resources.RemoveLimit, OnRemoveUpperLimit, Resources.remove_small);
            itemRemoveLowerLimits = new DXMenuItem(Resources.RemoveLimit, OnRemoveLowerLimit, Resources.remove_small);
            menuUpperLimits.Items.Add(itemRemoveUpperLimits);
            menuLowerLimits.Items.Add(itemRemoveLowerLimits);
            // Both grids share every handler below; each handler uses the sender to tell the upper
            // grid from the lower one.
            gridViewUpperLimits.MouseUp += new MouseEventHandler(View_MouseUp);
            gridViewLowerLimits.MouseUp += new MouseEventHandler(View_MouseUp);
            gridViewUpperLimits.InitNewRow += new InitNewRowEventHandler(gridView_InitNewRow);
            gridViewLowerLimits.InitNewRow += new InitNewRowEventHandler(gridView_InitNewRow);
            gridViewUpperLimits.MouseDown += new MouseEventHandler(gridView_MouseDown);
            gridViewLowerLimits.MouseDown += new MouseEventHandler(gridView_MouseDown);
            gridViewUpperLimits.PopupMenuShowing += new PopupMenuShowingEventHandler(this.gridView_ShowGridMenu);
            gridViewLowerLimits.PopupMenuShowing += new PopupMenuShowingEventHandler(this.gridView_ShowGridMenu);

            this.colLineStyleLower.ColumnEdit = this.repositoryItemLineStyle;
            this.colLineStyleUpper.ColumnEdit = this.repositoryItemLineStyle;
            // The combo box gets six DashStyleExtended values with names taken from the DashStyles
            // resource; DisableTextEditor limits the user to picking from that list.
            EnumNameRetriever<DashStyleExtended> enr =  new EnumNameRetriever<DashStyleExtended>(Properties.Resources.DashStyles);
            repositoryItemLineStyle.Items.Add(new EnumWithName<DashStyleExtended>(DashStyleExtended.None, enr.GetName(DashStyleExtended.None)));
            repositoryItemLineStyle.Items.Add(new EnumWithName<DashStyleExtended>(DashStyleExtended.Solid, enr.GetName(DashStyleExtended.Solid)));
            repositoryItemLineStyle.Items.Add(new EnumWithName<DashStyleExtended>(DashStyleExtended.Dash, enr.GetName(DashStyleExtended.Dash)));
            repositoryItemLineStyle.Items.Add(new EnumWithName<DashStyleExtended>(DashStyleExtended.DashDot, enr.GetName(DashStyleExtended.DashDot)));
            repositoryItemLineStyle.Items.Add(new EnumWithName<DashStyleExtended>(DashStyleExtended.DashDotDot, enr.GetName(DashStyleExtended.DashDotDot)));
            repositoryItemLineStyle.Items.Add(new EnumWithName<DashStyleExtended>(DashStyleExtended.Dot, enr.GetName(DashStyleExtended.Dot)));
            this.repositoryItemLineStyle.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

            AddButtons();

            // Binds the grids to the curve's current zones; the snapshot was taken earlier, in the
            // constructor.
            LoadProperties(cs);

            AddRepostoryItemsToComponents();
        }

        /// <summary>
        /// Adds the editors created in code to components, creating the container if the designer
        /// did not, so that Dispose releases them along with the rest.
        /// </summary>
        private void AddRepostoryItemsToComponents()
        {
            if (components == null)
            {
                this.components = new System.ComponentModel.Container();
            }

            this.components.Add(this.repositoryItemButtonColorPickEdit);
            this.components.Add(this.repositoryItemDynValueEdit);
            this.components.Add(this.repositoryItemSpinEdit);
        }

        private void AddButtons()
        {
            upperLimitsButtons = ButtonsForGridViewControl.AddButtonsRightOfGrid(gridViewUpperLimits);
            upperLimitsButtons.ConfigureRowNames(Properties.Resources.LimitSmall, Properties.Resources.LimitsSmall);
            upperLimitsButtons.ConfigureSortOrder(SortOrder.Descending);

            lowerLimitsButtons = ButtonsForGridViewControl.AddButtonsRightOfGrid(gridViewLowerLimits);
            lowerLimitsButtons.ConfigureRowNames(Properties.Resources.LimitSmall, Properties.Resources.LimitsSmall);
            lowerLimitsButtons.ConfigureSortOrder(SortOrder.Descending);
        }

        /// <summary>
        /// Only cells of the value column get the dynamic value editor; other columns keep the
        /// ColumnEdit set in the constructor.
        /// </summary>
        private void gridViewUpperLimits_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column == colValueUpper)
            {
                e.RepositoryItem = repositoryItemDynValueEdit;
            }
        }

        private void gridViewLowerLimits_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column == colValueLower)
            {
                e.RepositoryItem = repositoryItemDynValueEdit;
            }
        }

        /// <summary>
        /// Deletes the row whose handle gridView_ShowGridMenu stored in the item's Tag, then
        /// refreshes the view.
        /// </summary>
        private void OnRemoveUpperLimit(object sender, EventArgs e)
        {
            gridViewUpperLimits.DeleteRow((int)itemRemoveUpperLimits.Tag);
            gridViewUpperLimits.RefreshData();
        }

        private void OnRemoveLowerLimit(object sender, EventArgs e)
        {
            gridViewLowerLimits.DeleteRow((int)itemRemoveLowerLimits.Tag);
            gridViewLowerLimits.RefreshData();
        }

        /// <summary>
        /// Fills defaults for a row started in the new item row. A column is skipped while it holds
        /// focus, so a value the user is typing there is not overwritten. The color is chosen from
        /// the pool by list size: a pool of 5 colors and a list Count of 7 give index 7 % 5 = 2.
        /// </summary>
        private void gridView_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            GridView view = sender as GridView;
            bool upperGrid = (view == gridViewUpperLimits);
            GridColumn valueColumn = upperGrid ? colValueUpper : colValueLower;
            GridColumn colorColumn = upperGrid ? colColorValueUpper : colColorValueLower;

            if (view.FocusedColumn != valueColumn)
            {
                // New rows start with a value of DynValueSettings(0).
                view.SetRowCellValue(e.RowHandle, valueColumn, new DynValueSettings(0));
            }

            if (view.FocusedColumn != colorColumn)
            {
                BindingList<ZoneSettings> zoneList = view.DataSource as BindingList<ZoneSettings>;
                Color[] pool = managerSettings.resourceSettings.colorPool;
                int colorCount = pool.Length;
                Color newColor = pool[zoneList.Count % colorCount];

                view.SetRowCellValue(e.RowHandle, colorColumn, newColor);
            }
        }

        /// <summary>
        /// A click on the empty area below the rows closes the open editor and commits the current
        /// row, which posts a row being typed in the new item row.
        /// </summary>
        private void gridView_MouseDown(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;

            GridHitInfo info = view.CalcHitInfo(e.X, e.Y);
            if (info.HitTest == GridHitTest.EmptyRow)
            {
                view.CloseEditor();
                view.UpdateCurrentRow();
            }
        }

        /// <summary>
        /// The custom menu is offered only on data rows; the new item row and other areas keep
        /// whatever menu the grid would show. The row handle is stored in the item's Tag for the
        /// remove handler.
        /// </summary>
        private void gridView_ShowGridMenu(object sender, PopupMenuShowingEventArgs e)
        {
            GridView view = sender as GridView;

            if (e.HitInfo.InRow && e.HitInfo.RowHandle != GridControl.NewItemRowHandle)
            {
                if (view == gridViewUpperLimits)
                {
                    e.Menu = menuUpperLimits;
                    itemRemoveUpperLimits.Tag = e.HitInfo.RowHandle;
                }
                else if (view == gridViewLowerLimits)
                {
                    e.Menu = menuLowerLimits;
                    itemRemoveLowerLimits.Tag = e.HitInfo.RowHandle;
                }
            }
        }

        /// <summary>
        /// Reacts only to a left-button release over a column header while the cursor is the
        /// default arrow, and only when the focused row is a valid data row (not invalid, not the
        /// new item row, not a group row).
        /// </summary>
        protected void View_MouseUp(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null || e.Button != MouseButtons.Left || Cursor.Current != Cursors.Default)
            {
                return;
            }

            GridHitInfo hitInfo = view.CalcHitInfo(new Point(e.X, e.Y));

            if (hitInfo.InColumn)
            {
                GridColumn column = hitInfo.Column;
                int focusedRow = view.FocusedRowHandle;

                if (focusedRow == GridControl.InvalidRowHandle || view.IsNewItemRow(focusedRow) || view.IsGroupRow(focusedRow))
                {
                    return;
                }
                HandleHeaderClicking(view, column, focusedRow);
            }
        }

        /// <summary>
        /// Copies the cell value of refRow in the clicked column into every row after it. With 4
        /// rows and focus on row 1, rows 2 and 3 receive row 1's value and row 0 is left alone. The
        /// copy does nothing if the row is not a ZoneSettings or the value is null. Loop indexes
        /// are used as row handles.
        /// </summary>
        protected void HandleHeaderClicking(GridView view, GridColumn column, int refRow)
        {
            ZoneSettings refZone = view.GetRow(refRow) as ZoneSettings;

            if (refZone == null)
            {
                return;
            }

            object value = view.GetRowCellValue(refRow, column);
            if (value == null)
            {
                return;
            }

            // An exception ends the loop silently, and rows already set keep their new value.
            try
            {
                for (int i = refRow + 1; i < view.DataRowCount; ++i)
                {
                    view.SetRowCellValue(i, column, value);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces the target's upper and lower zone lists with the contents of the grids' lists;
        /// a side whose DataSource is not a BindingList&lt;ZoneSettings&gt; is left unchanged.
        /// </summary>
        public void SaveProperties(CurveSettings curveSettings)
        {
            BindingList<ZoneSettings> UpperZoneList = this.gridControlUpperLimits.DataSource as BindingList<ZoneSettings>;
            if (UpperZoneList != null)
            {
                curveSettings.UpperZones.Clear();
                curveSettings.UpperZones.AddRange(UpperZoneList);
            }
            BindingList<ZoneSettings> LowerZoneList = this.gridControlLowerLimits.DataSource as BindingList<ZoneSettings>;
            if (LowerZoneList != null)
            {
                curveSettings.LowerZones.Clear();
                curveSettings.LowerZones.AddRange(LowerZoneList);
            }
        }

        /// <summary>
        /// Replaces both grid data sources, so any edits held in the previous lists are no longer
        /// shown.
        /// </summary>
        public void LoadProperties(CurveSettings curveSettings)
        {
            this.gridControlUpperLimits.DataSource = new BindingList<ZoneSettings>(curveSettings.UpperZones);
            this.gridControlLowerLimits.DataSource = new BindingList<ZoneSettings>(curveSettings.LowerZones);
        }

        /// <summary>
        /// DialogResult must be OK before Close, otherwise OnClosing reverts the edits.
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Leaves DialogResult unchanged, so OnClosing reverts the zones; closing from the title
        /// bar takes the same path.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Every close that does not carry DialogResult.OK, whether from Cancel, the title bar or
        /// code, restores the snapshot.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            if (this.DialogResult != DialogResult.OK)
            {
                RestoreOldCurveSettings();
            }
        }

        /// <summary>
        /// Binds the grids to the snapshot's zones and then saves those grid lists into the live
        /// settings, so the caller's object ends up holding the zones it had on entry.
        /// </summary>
        private void RestoreOldCurveSettings()
        {
            LoadProperties(this.oldCurveSettings);
            SaveProperties(this.newCurveSettings);
        }

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes components, which also holds the editors added by
            // AddRepostoryItemsToComponents.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Designer layout: two group boxes, each holding a grid with five columns bound to
        /// DynSettings, Color, LineStyleForVisualization, LineThickness and LineColor. Sorting,
        /// filtering, grouping, column moving, hints and the column menus are turned off,
        /// multi-select is on, and the new item row sits at the bottom. repositoryItemSpinEdit1 is
        /// registered only with the upper grid and is not assigned to any column here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLimits));
            this.gbUpperLimits = new System.Windows.Forms.GroupBox();
            this.gridControlUpperLimits = new DevExpress.XtraGrid.GridControl();
            this.gridViewUpperLimits = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colValueUpper = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colColorValueUpper = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLineStyleUpper = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLineTicknessUpper = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLineColorUpper = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemLineStyle = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gbLowerLimits = new System.Windows.Forms.GroupBox();
            this.gridControlLowerLimits = new DevExpress.XtraGrid.GridControl();
            this.gridViewLowerLimits = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colValueLower = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colColorValueLower = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLineStyleLower = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLineTicknessLower = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLineColorLower = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.gbUpperLimits.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlUpperLimits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewUpperLimits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLineStyle)).BeginInit();
            this.gbLowerLimits.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlLowerLimits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewLowerLimits)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbUpperLimits
            // 
            this.gbUpperLimits.Controls.Add(this.gridControlUpperLimits);
            resources.ApplyResources(this.gbUpperLimits, "gbUpperLimits");
            this.gbUpperLimits.Name = "gbUpperLimits";
            this.gbUpperLimits.TabStop = false;
            // 
            // gridControlUpperLimits
            // 
            resources.ApplyResources(this.gridControlUpperLimits, "gridControlUpperLimits");
            this.gridControlUpperLimits.MainView = this.gridViewUpperLimits;
            this.gridControlUpperLimits.Name = "gridControlUpperLimits";
            this.gridControlUpperLimits.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEdit1,
            this.repositoryItemLineStyle});
            this.gridControlUpperLimits.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewUpperLimits});
            // 
            // gridViewUpperLimits
            // 
            this.gridViewUpperLimits.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colValueUpper,
            this.colColorValueUpper,
            this.colLineStyleUpper,
            this.colLineTicknessUpper,
            this.colLineColorUpper});
            this.gridViewUpperLimits.GridControl = this.gridControlUpperLimits;
            this.gridViewUpperLimits.Name = "gridViewUpperLimits";
            this.gridViewUpperLimits.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewUpperLimits.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewUpperLimits.OptionsCustomization.AllowFilter = false;
            this.gridViewUpperLimits.OptionsCustomization.AllowGroup = false;
            this.gridViewUpperLimits.OptionsCustomization.AllowSort = false;
            this.gridViewUpperLimits.OptionsDetail.AllowZoomDetail = false;
            this.gridViewUpperLimits.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewUpperLimits.OptionsDetail.ShowDetailTabs = false;
            this.gridViewUpperLimits.OptionsDetail.SmartDetailExpand = false;
            this.gridViewUpperLimits.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridViewUpperLimits.OptionsFilter.AllowFilterEditor = false;
            this.gridViewUpperLimits.OptionsFilter.AllowMRUFilterList = false;
            this.gridViewUpperLimits.OptionsHint.ShowCellHints = false;
            this.gridViewUpperLimits.OptionsHint.ShowColumnHeaderHints = false;
            this.gridViewUpperLimits.OptionsMenu.EnableColumnMenu = false;
            this.gridViewUpperLimits.OptionsMenu.EnableFooterMenu = false;
            this.gridViewUpperLimits.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewUpperLimits.OptionsSelection.MultiSelect = true;
            this.gridViewUpperLimits.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridViewUpperLimits.OptionsView.ShowGroupPanel = false;
            // 
            // colValueUpper
            // 
            resources.ApplyResources(this.colValueUpper, "colValueUpper");
            this.colValueUpper.FieldName = "DynSettings";
            this.colValueUpper.Name = "colValueUpper";
            this.colValueUpper.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            // 
            // colColorValueUpper
            // 
            resources.ApplyResources(this.colColorValueUpper, "colColorValueUpper");
            this.colColorValueUpper.FieldName = "Color";
            this.colColorValueUpper.Name = "colColorValueUpper";
            // 
            // colLineStyleUpper
            // 
            resources.ApplyResources(this.colLineStyleUpper, "colLineStyleUpper");
            this.colLineStyleUpper.FieldName = "LineStyleForVisualization";
            this.colLineStyleUpper.Name = "colLineStyleUpper";
            // 
            // colLineTicknessUpper
            // 
            resources.ApplyResources(this.colLineTicknessUpper, "colLineTicknessUpper");
            this.colLineTicknessUpper.FieldName = "LineThickness";
            this.colLineTicknessUpper.Name = "colLineTicknessUpper";
            // 
            // colLineColorUpper
            // 
            resources.ApplyResources(this.colLineColorUpper, "colLineColorUpper");
            this.colLineColorUpper.FieldName = "LineColor";
            this.colLineColorUpper.Name = "colLineColorUpper";
            // 
            // repositoryItemSpinEdit1
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit1.IsFloatValue = false;
            this.repositoryItemSpinEdit1.Mask.EditMask = resources.GetString("repositoryItemSpinEdit1.Mask.EditMask");
            this.repositoryItemSpinEdit1.MaxValue = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.repositoryItemSpinEdit1.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // repositoryItemLineStyle
            // 
            resources.ApplyResources(this.repositoryItemLineStyle, "repositoryItemLineStyle");
            this.repositoryItemLineStyle.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemLineStyle.Buttons"))))});
            this.repositoryItemLineStyle.Name = "repositoryItemLineStyle";
            // 
            // gbLowerLimits
            // 
            this.gbLowerLimits.Controls.Add(this.gridControlLowerLimits);
            resources.ApplyResources(this.gbLowerLimits, "gbLowerLimits");
            this.gbLowerLimits.Name = "gbLowerLimits";
            this.gbLowerLimits.TabStop = false;
            // 
            // gridControlLowerLimits
            // 
            resources.ApplyResources(this.gridControlLowerLimits, "gridControlLowerLimits");
            this.gridControlLowerLimits.MainView = this.gridViewLowerLimits;
            this.gridControlLowerLimits.Name = "gridControlLowerLimits";
            this.gridControlLowerLimits.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewLowerLimits});
            // 
            // gridViewLowerLimits
            // 
            this.gridViewLowerLimits.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colValueLower,
            this.colColorValueLower,
            this.colLineStyleLower,
            this.colLineTicknessLower,
            this.colLineColorLower});
            this.gridViewLowerLimits.GridControl = this.gridControlLowerLimits;
            this.gridViewLowerLimits.Name = "gridViewLowerLimits";
            this.gridViewLowerLimits.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewLowerLimits.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewLowerLimits.OptionsCustomization.AllowFilter = false;
            this.gridViewLowerLimits.OptionsCustomization.AllowGroup = false;
            this.gridViewLowerLimits.OptionsCustomization.AllowSort = false;
            this.gridViewLowerLimits.OptionsDetail.AllowZoomDetail = false;
            this.gridViewLowerLimits.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewLowerLimits.OptionsDetail.ShowDetailTabs = false;
            this.gridViewLowerLimits.OptionsDetail.SmartDetailExpand = false;
            this.gridViewLowerLimits.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridViewLowerLimits.OptionsFilter.AllowFilterEditor = false;
            this.gridViewLowerLimits.OptionsFilter.AllowMRUFilterList = false;
            this.gridViewLowerLimits.OptionsHint.ShowCellHints = false;
            this.gridViewLowerLimits.OptionsHint.ShowColumnHeaderHints = false;
            this.gridViewLowerLimits.OptionsMenu.EnableColumnMenu = false;
            this.gridViewLowerLimits.OptionsMenu.EnableFooterMenu = false;
            this.gridViewLowerLimits.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewLowerLimits.OptionsSelection.MultiSelect = true;
            this.gridViewLowerLimits.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridViewLowerLimits.OptionsView.ShowGroupPanel = false;
            // 
            // colValueLower
            // 
            resources.ApplyResources(this.colValueLower, "colValueLower");
            this.colValueLower.FieldName = "DynSettings";
            this.colValueLower.Name = "colValueLower";
            this.colValueLower.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            // 
            // colColorValueLower
            // 
            resources.ApplyResources(this.colColorValueLower, "colColorValueLower");
            this.colColorValueLower.FieldName = "Color";
            this.colColorValueLower.Name = "colColorValueLower";
            // 
            // colLineStyleLower
            // 
            resources.ApplyResources(this.colLineStyleLower, "colLineStyleLower");
            this.colLineStyleLower.FieldName = "LineStyleForVisualization";
            this.colLineStyleLower.Name = "colLineStyleLower";
            // 
            // colLineTicknessLower
            // 
            resources.ApplyResources(this.colLineTicknessLower, "colLineTicknessLower");
            this.colLineTicknessLower.FieldName = "LineThickness";
            this.colLineTicknessLower.Name = "colLineTicknessLower";
            // 
            // colLineColorLower
            // 
            resources.ApplyResources(this.colLineColorLower, "colLineColorLower");
            this.colLineColorLower.FieldName = "LineColor";
            this.colLineColorLower.Name = "colLineColorLower";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btOK);
            this.panel1.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btOK
            // 
            resources.ApplyResources(this.btOK, "btOK");
            this.btOK.Name = "btOK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.gbLowerLimits);
            this.panel2.Controls.Add(this.gbUpperLimits);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // FormLimits
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "FormLimits";
            this.gbUpperLimits.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlUpperLimits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewUpperLimits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLineStyle)).EndInit();
            this.gbLowerLimits.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlLowerLimits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewLowerLimits)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Holds the designer components and, after construction, the editors created in code; it
        /// may be null until AddRepostoryItemsToComponents creates it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbUpperLimits;
        private DevExpress.XtraGrid.GridControl gridControlUpperLimits;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewUpperLimits;
        private DevExpress.XtraGrid.Columns.GridColumn colValueUpper;
        private DevExpress.XtraGrid.Columns.GridColumn colColorValueUpper;
        private System.Windows.Forms.GroupBox gbLowerLimits;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btnCancel;
        private DevExpress.XtraGrid.GridControl gridControlLowerLimits;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewLowerLimits;
        private DevExpress.XtraGrid.Columns.GridColumn colValueLower;
        private DevExpress.XtraGrid.Columns.GridColumn colColorValueLower;
        private System.Windows.Forms.Panel panel2;
        private DevExpress.XtraGrid.Columns.GridColumn colLineStyleUpper;
        private DevExpress.XtraGrid.Columns.GridColumn colLineTicknessUpper;
        private DevExpress.XtraGrid.Columns.GridColumn colLineColorUpper;
        private DevExpress.XtraGrid.Columns.GridColumn colLineStyleLower;
        private DevExpress.XtraGrid.Columns.GridColumn colLineTicknessLower;
        private DevExpress.XtraGrid.Columns.GridColumn colLineColorLower;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        /// <summary>
        /// Its items and TextEditStyle are set in the constructor, not by the designer.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemLineStyle;
    }
}
