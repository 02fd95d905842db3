/*
 * Shows one row of time statistics (min, max, average, crest, RMS) per curve in a grid bound to a
 * BindingList. UpdateDataSource keeps that list in step with the caller's curves by removing rows,
 * updating rows in place and appending new ones. Each row's text takes its curve's colour from the
 * time manager. A right-click opens a menu built from the time manager's state, and drag-and-drop
 * events are forwarded to the time manager. Printing goes through GridPrinter, and
 * GetRequiredHeight measures the full content height so the caller can size the control.
 */
namespace qualelia.View.FFT
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Scrolling;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;
    using cytaRio.Shared.Inspectra;
    using qualelia.View.FFT.Properties;
    using qualelia.View.Utility;
    using Keys = System.Windows.Forms.Keys;
    using Size = System.Drawing.Size;

    public class TimeTableControl : CustomPrintUserControlChild
    {
        #region Public Constructors

        /// <summary>
        /// This constructor leaves timeManager null and wires no grid events.
        /// </summary>
        public TimeTableControl()
        {
            InitializeComponent();
        }

        public TimeTableControl(TimeManager timeManager, TimeTableControlWrapper wrapper)
            : base(wrapper)
        {
            this.timeManager = timeManager;
            InitializeComponent();

            this.gridControl1.BindingContextChanged += gridControl1_BindingContextChanged;
            // Right-click handling and row colouring both read timeManager, so they are wired only
            // in this constructor.
            this.gridView1.MouseUp += gridview1_MouseUp;

            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.RowCellStyle += gridview1_RowCellStyle;
        }

        #endregion Public Constructors

        #region Public Properties

        public Color BackGroundColor
        {
            set
            {
                // Color.Empty leaves the current background of the empty area unchanged.
                if (value != Color.Empty)
                {
                    gridView1.Appearance.Empty.BackColor = value;
                }
            }
        }

        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        /// Synchronises the grid with the given rows without replacing the bound list, so existing
        /// row objects stay in place. For example, with rows for curves A and B, curveIds {B, C},
        /// and new values for B and C, row A is removed, B's fields are copied from the new value,
        /// and C's object is appended.
        /// </summary>
        public void UpdateDataSource(List<TimeValuesForTable> inspectraTimeValues, List<Guid> curveIds)
        {
            //datasource = empty
            BindingList<TimeValuesForTable> bindingList = gridControl1.DataSource as BindingList<TimeValuesForTable>;

            // If the data source is missing or of another type, a new empty list replaces it.
            if (bindingList == null)
            {
                BindingList<TimeValuesForTable> l = new BindingList<TimeValuesForTable>();
                gridControl1.DataSource = l;
                bindingList = gridControl1.DataSource as BindingList<TimeValuesForTable>;
            }

            //delete all values not in list of specgets
            for (int i = bindingList.Count - 1; i >= 0; i--)
            {
                // Walks backwards, so removing an item does not shift the items still to be
                // checked.
                TimeValuesForTable value = bindingList[i];
                if (!curveIds.Contains(value.CurveGuid))
                {
                    bindingList.Remove(value);
                }
            }

            //insert new values or update
            for (int i = 0; i < inspectraTimeValues.Count; i++)
            {
                bool newSpecGet = false;
                // An incoming value whose guid matches a row already in the list is copied into
                // that row; otherwise the incoming object itself is added. Removal above checks
                // only curveIds, so incoming values are added even if their guid is not in
                // curveIds.
                TimeValuesForTable newValue = inspectraTimeValues[i];
                foreach (TimeValuesForTable value in bindingList)
                {
                    if (value.CurveGuid.Equals(newValue.CurveGuid))
                    {
                        Copy(newValue, value);
                        newSpecGet = true;
                        break;
                    }
                }

                if (!newSpecGet)
                {
                    bindingList.Add(newValue);
                }
            }

            // Makes the grid re-read the list and repaint, then lays out the control again.
            gridView1.RefreshData();
            gridView1.Invalidate();

            gridControl1.PerformLayout();
        }

        public void ClearTable()
        {
            if (gridControl1.DataSource != null)
            {
                BindingList<TimeValuesForTable> tvt
                    = gridControl1.DataSource as BindingList<TimeValuesForTable>;
                // Refreshes only when rows were actually removed.
                if (tvt != null && tvt.Count > 0)
                {
                    tvt.Clear();

                    gridView1.RefreshData();
                    gridView1.Invalidate();
                }
            }
        }

        public void ClearTable(Guid curveId)
        {
            bool bClear = false;
            if (gridControl1.DataSource != null)
            {
                BindingList<TimeValuesForTable> tvt
                    = gridControl1.DataSource as BindingList<TimeValuesForTable>;
                // Walks backwards so RemoveAt does not skip entries, which removes every row
                // carrying this curve's guid.
                for(int i=tvt.Count-1; i >= 0; i--)
                {
                    if (tvt[i].CurveGuid == curveId)
                    {
                        tvt.RemoveAt(i);
                        bClear = true;
                    }
                }
            }

            // Repaints only if at least one row was removed.
            if (bClear)
            {
                gridView1.RefreshData();
                gridView1.Invalidate();
            }
        }

        /// <summary>
        /// Measures the height needed to show all rows at once, plus the horizontal scrollbar when
        /// it is shown.
        /// </summary>
        public int GetRequiredHeight()
        {
            GridViewInfo viewInfo = gridView1.GetViewInfo() as GridViewInfo;
            // Clears the cached layout so the measurement reflects the current rows.
            viewInfo.Clear();

            //scrollbar not always visible!! since Eventseries prop Clear() is not executed; the table itself can be really high -> scrollbars appear
            ScrollInfo scrollInfo = typeof(GridView).GetField("scrollInfo", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gridView1) as ScrollInfo;

            int h;
            // An unbounded rectangle lets CalcRealViewHeight return the full content height; with
            // no data source a fixed 10 is used.
            if (gridControl1.DataSource != null)
                h = viewInfo.CalcRealViewHeight(new Rectangle(0, 0, int.MaxValue, int.MaxValue), true);
            else
                h = 10;

            // Adds room for the horizontal scrollbar when the scroll state read above reports it
            // as visible.
            if (scrollInfo.HScrollVisible)
                h += scrollInfo.HScrollRect.Height;

            // Drops the layout computed for the oversized rectangle.
            viewInfo.Clear();

            return h;
        }

        #endregion Public Methods and Operators

        #region Protected Methods

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            // Each drag event is forwarded to the time manager after the base handling; the drop
            // handler passes null as its second argument.
            timeManager.OnDragDropFromLegend(drgevent, null);
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            timeManager.OnDragEnterFromLegend(drgevent);
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            timeManager.OnDragLeaveFromLegend();
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            timeManager.OnDragOverFromLegend(drgevent);
        }

        public Size PixelSize
        {
            get { return this.ClientSize; }
        }

        protected override void PrintTo(Graphics printGfx, Rectangle printRect)
        {
            base.PrintTo(printGfx, printRect);

            // After the base output, GridPrinter draws the grid into the same print rectangle with
            // help from the time manager.
            GridPrinter gp = new GridPrinter(gridView1, this);

            gp.PrintHelp(printGfx, printRect, timeManager);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // These checks cover the parameterless constructor, where timeManager stays null.
            if (timeManager != null && timeManager.View != null)
            {
                timeManager.View.TryToSelectOneGraph();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Protected Methods

        #region Private Fields

        /// <summary>
        /// Created on the first right-click and then reused, with its items rebuilt each time.
        /// </summary>
        private ContextMenuStrip menu;

        /// <summary>
        /// Supplies the curves, colours, menu state and click handlers; stays null when the
        /// parameterless constructor is used.
        /// </summary>
        private TimeManager timeManager;

        #endregion Private Fields

        #region Designer Fields

        private IContainer components;

        protected DevExpress.XtraGrid.GridControl gridControl1;

        protected GridView gridView1;

        private GridColumn inspectraModuleCol;

        private GridColumn minCol;

        private GridColumn maxCol;

        private GridColumn averageCol;

        private GridColumn crestCol;

        private GridColumn rmsCol;

        #endregion Designer Fields

        #region Private Methods

        private void gridControl1_BindingContextChanged(object sender, EventArgs e)
        {
        }

        private void gridview1_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            if (gridView1.DataSource == null)
                return;

            int rowHandle = e.RowHandle;

            // Row handles are positions in the view, so each is mapped to an index in the bound
            // list before the list is read; out-of-range results are rejected below.
            int row = gridView1.GetDataSourceRowIndex(rowHandle);


            if (row < 0 || row >= (gridView1.DataSource as BindingList<TimeValuesForTable>).Count)
            {
                return;
            }

            var rowValue = (gridView1.DataSource as BindingList<TimeValuesForTable>)[row];

            if (rowValue == null)
            {
                return;
            }

            // Rows whose curve is no longer known keep the default colour; otherwise the curve's
            // ColorIndex selects an entry from the colour pool.
            SlaveCurve sc = timeManager.AcManager.GetCurveWithId(rowValue.CurveGuid);
            if (sc != null)
            {
                int i = sc.ColorIndex;
                e.Appearance.ForeColor = timeManager.ResourceSettings.colorPool[i];
            }
        }

        /// <summary>
        ///     Delegate event for the mouse up event on the table. Will respond whit the correct context menu near the mouse
        ///     position only if it is a right click
        /// </summary> 
        protected void gridview1_MouseUp(object sender, MouseEventArgs e)
        {
            // Only right clicks open the menu; items are rebuilt on every click so their checked
            // states reflect the current time manager.
            if (e.Button == MouseButtons.Right)
            {
                //make menu that is overrule the original menu
                if (menu == null)
                    menu = new ContextMenuStrip();

                menu.Items.Clear();

                menu.Cursor = Cursors.Arrow;

                ToolStripMenuItem item = null;

                if (timeManager.HasTableManagers)
                {
                    item = new ToolStripMenuItem(Resources.VisualizeGraph, null, VisualizeGraphClick)
                    {
                        Checked = timeManager.GraphVisible
                    };
                    menu.Items.Add(item);

                    // The table toggle is offered only while the graph is visible.
                    if (timeManager.GraphVisible)
                    {
                        item = new ToolStripMenuItem(Resources.VisualizeTable, null, VisualizeTableClick)
                        {
                            Checked = timeManager.TableVisible
                        };
                        menu.Items.Add(item);
                    }

                    menu.Items.Add(new ToolStripSeparator());

                    timeManager.AddOnShowPropertiesFromTableToContextMenu(menu, Guid.Empty);
                }

                // This separator is added only after the table-manager items, keeping them apart
                // from the height items.
                if(item != null)
                menu.Items.Add(new ToolStripSeparator());

                // Shown as checked whenever a forced height above zero is set.
                item = new ToolStripMenuItem(Resources.FixedSlaveHeight, null, timeManager.FixedSlaveHeightClick)
                {
                    Checked = timeManager.ForcedHeight > 0
                };
                menu.Items.Add(item);

                item = new ToolStripMenuItem(Resources.SpaceSlavesEqually, null,
                    timeManager.SpaceSlavesEquallyClick);
                menu.Items.Add(item);

                // Shows the menu at the click position, converted to screen coordinates.
                menu.Show(PointToScreen(e.Location));
            }
        }

        /// <summary>
        /// Both visualise handlers forward to the chart's handler with a null sender and null
        /// arguments.
        /// </summary>
        private void VisualizeTableClick(object sender, EventArgs e)
        {
            timeManager.Chart.VisualizeTableClick(null, null);
        }

        private void VisualizeGraphClick(object sender, EventArgs e)
        {
            timeManager.Chart.VisualizeGraphClick(null, null);
        }

        /// <summary>
        /// Copies every field, CurveGuid included. A field added to TimeValuesForTable must also be
        /// added here, or updated rows keep stale values.
        /// </summary>
        private void Copy(TimeValuesForTable from, TimeValuesForTable to)
        {
            to.Average = from.Average;
            to.AverageActive = from.AverageActive;
            to.Crest = from.Crest;
            to.CrestActive = from.CrestActive;
            to.CurveGuid = from.CurveGuid;
            to.Description = from.Description;
            to.Max = from.Max;
            to.MaxActive = from.MaxActive;
            to.Min = from.Min;
            to.MinActive = from.MinActive;
            to.RMS = from.RMS;
            to.RMSActive = from.RMSActive;
        }

        /// <summary>
        /// Sets gridView1 to a GridView2 and binds the columns by FieldName to the formatted string
        /// properties of TimeValuesForTable. Automatic column creation is off, so only these six
        /// columns appear. Editing, sorting, filtering, grouping and column moving are disabled,
        /// and the horizontal scrollbar is set to never show.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TimeTableControl));
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new GridView2();
            this.inspectraModuleCol = new GridColumn();
            this.minCol = new GridColumn();
            this.maxCol = new GridColumn();
            this.averageCol = new GridColumn();
            this.crestCol = new GridColumn();
            this.rmsCol = new GridColumn();
            ((ISupportInitialize)(this.gridControl1)).BeginInit();
            ((ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.EmbeddedNavigator.Name = "";
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Appearance.Row.BackColor = Color.Gainsboro;
            this.gridView1.Appearance.Row.Options.UseBackColor = true;
            this.gridView1.Appearance.Row.Options.UseTextOptions = true;
            this.gridView1.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridView1.Columns.AddRange(new GridColumn[] {
            this.inspectraModuleCol,
            this.minCol,
            this.maxCol,
            this.averageCol,
            this.crestCol,
            this.rmsCol});
            this.gridView1.FocusRectStyle = DrawFocusRectStyle.CellFocus;
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.gridView1.IndicatorWidth = 24;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView1.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridView1.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gridView1.OptionsCustomization.AllowColumnMoving = false;
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsCustomization.AllowSort = false;
            this.gridView1.OptionsDetail.AllowZoomDetail = false;
            this.gridView1.OptionsDetail.EnableMasterViewMode = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsMenu.EnableFooterMenu = false;
            this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView1.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridView1.OptionsNavigation.UseTabKey = false;
            this.gridView1.OptionsPrint.AutoWidth = false;
            this.gridView1.OptionsPrint.ExpandAllGroups = false;
            this.gridView1.OptionsPrint.PrintFooter = false;
            this.gridView1.OptionsPrint.PrintGroupFooter = false;
            this.gridView1.OptionsPrint.PrintHeader = false;
            this.gridView1.OptionsPrint.PrintHorzLines = false;
            this.gridView1.OptionsPrint.PrintVertLines = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView1.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridView1.OptionsView.ShowDetailButtons = false;
            this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.ScrollStyle = ScrollStyleFlags.LiveVertScroll;
            this.gridView1.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            // 
            // inspectraModuleCol
            // 
            resources.ApplyResources(this.inspectraModuleCol, "inspectraModuleCol");
            this.inspectraModuleCol.FieldName = "DescriptionProperty";
            this.inspectraModuleCol.Name = "inspectraModuleCol";
            // 
            // minCol
            // 
            resources.ApplyResources(this.minCol, "minCol");
            this.minCol.FieldName = "MinProperty";
            this.minCol.Name = "minCol";
            // 
            // maxCol
            // 
            resources.ApplyResources(this.maxCol, "maxCol");
            this.maxCol.FieldName = "MaxProperty";
            this.maxCol.Name = "maxCol";
            // 
            // averageCol
            // 
            resources.ApplyResources(this.averageCol, "averageCol");
            this.averageCol.FieldName = "AverageProperty";
            this.averageCol.Name = "averageCol";
            // 
            // crestCol
            // 
            resources.ApplyResources(this.crestCol, "crestCol");
            this.crestCol.FieldName = "CrestProperty";
            this.crestCol.Name = "crestCol";
            // 
            // rmsCol
            // 
            resources.ApplyResources(this.rmsCol, "rmsCol");
            this.rmsCol.FieldName = "RMSProperty";
            this.rmsCol.Name = "rmsCol";
            // 
            // TimeTableControl
            // 
            this.Controls.Add(this.gridControl1);
            resources.ApplyResources(this, "$this");
            ((ISupportInitialize)(this.gridControl1)).EndInit();
            ((ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Private Methods
    }
}
