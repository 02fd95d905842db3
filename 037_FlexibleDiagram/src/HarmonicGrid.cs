/*
 * Shows a table of harmonic values for curve items: one row per enabled harmonic, a THD row, and
 * up to six value columns, each item taking a magnitude column and a phase-angle column. The
 * narrow strip left of the embedded grid is a drag handle. Mouse down there starts a drag, mouse
 * moves only record the pointer, and a 200 ms timer turns the latest point into a new width ratio
 * for the manager until mouse up. UpdateRowsAndColumns must run before UpdateValues, because it
 * builds the rows and writes each value column's Tag (item index × 1000, plus 1 for phase).
 * UpdateValues, the display-text handler, cell painting and Print all decode that Tag. Grid focus
 * and the main marker follow each other, with a flag that stops the change from echoing back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using cytaRio.Shared.PQU;
using qualelia.View.Utility;

namespace FlexibleDiagram
{
    class HarmonicGrid : UserControl
    {
        /// <summary>
        /// Value columns after colHarmonic; loops run colIndex from 1 up to this value inclusive,
        /// so it must not exceed the six designer columns col1..col6.
        /// </summary>
        public static int MaxNrValueColumns = 6;
        public static int DragMargin = 8;

        /// <summary>
        /// The rows list is bound before the events are wired. The timer is put in components,
        /// creating the container if the designer code left it null, so Dispose releases the timer
        /// with everything else.
        /// </summary>
        public HarmonicGrid(Manager manager)
        {
            this.manager = manager;
            rows = new List<HarmonicGridRow>();
            InitializeComponent();

            // rows is a plain List, which sends no change notifications, so the grid only sees a
            // rebuilt list after RefreshDataSource.
            grid.DataSource = rows;

            gridView.CustomDrawCell += gridView_CustomDrawCell;
            gridView.FocusedRowChanged += gridView_FocusedRowChanged;

            dragTimer = new Timer();
            dragTimer.Interval = 200; // 5 x per seconde
            dragTimer.Tick += dragTimer_Tick;
            if (components == null)
                components = new Container();
            components.Add(dragTimer);
        }

        private Manager manager;
        private List<HarmonicGridRow> rows;

        /// <summary>
        /// True from a mouse-down inside the drag region until the next mouse-up.
        /// </summary>
        bool bDraggingTableWidth;
        Timer dragTimer;
        /// <summary>
        /// Pointer X at the start of the drag; UpdateTableWhileDragging adds it back, so the width
        /// changes by how far the pointer moved, not by its absolute position.
        /// </summary>
        int draggingTableDelta;
        public bool DraggingTableWidth { get { return bDraggingTableWidth; } }
        /// <summary>
        /// Mouse moves only store lastPoint, so the layout is recomputed at most at the timer rate
        /// rather than on every move event.
        /// </summary>
        private void dragTimer_Tick(object sender, EventArgs e)
        {
            if (bDraggingTableWidth)
            {
                UpdateTableWhileDragging(lastPoint);
            }
        }

        #region mouse
        /// <summary>
        /// Latest pointer position during a drag, written by OnMouseMove and read by the timer.
        /// </summary>
        Point lastPoint;
        /// <summary>
        /// Does nothing while the view is locked. Otherwise it starts a drag only inside the drag
        /// region, applies it once at once, then leaves further updates to the timer.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (manager.View.Locked)
                return;

            if (InDragRegion(e.Location))
            {
                bDraggingTableWidth = true;
                draggingTableDelta = e.Location.X;
                Cursor.Current = Cursors.VSplit;
                lastPoint = e.Location;
                UpdateTableWhileDragging(e.Location);
                dragTimer.Start();
            }
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            OnMouseMove(e.Location);
        }
        /// <summary>
        /// Takes a point in this control's coordinates. When not dragging it only shows the split
        /// cursor over the drag region; while dragging it only records the point for the next tick.
        /// </summary>
        public void OnMouseMove(Point p)
        {
            if (manager.View.Locked) return;

            if (!bDraggingTableWidth)
            {
                if (InDragRegion(p))
                {
                    Cursor.Current = Cursors.VSplit;
                    return;
                }
            }
            else
            {
                lastPoint = p;
            }
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            OnMouseUp(e.Location);
        }
        /// <summary>
        /// The timer is stopped even when no drag was active, so a stray mouse-up leaves it
        /// stopped.
        /// </summary>
        public void OnMouseUp(Point p)
        {
            if (bDraggingTableWidth)
            {
                UpdateTableWhileDragging(p);
                Cursor.Current = Cursors.Default;
                bDraggingTableWidth = false;
                lastPoint = new Point(-1, -1);
                UpdateTableWhileDragging(p);
            }
            dragTimer.Stop();
        }

        /// <summary>
        /// Example: Width 600, drag started at X 10, pointer now at X −40 gives 600 + 40 + 10 =
        /// 650, so moving left widens the table. The result is clamped to the settings' ratios of
        /// manager.View.Width. With ratios 0.5 and 0.2 and a view 1000 wide, 650 becomes 500 and
        /// 0.5 is sent to UpdateHarmonicRatio.
        /// </summary>
        void UpdateTableWhileDragging(Point p)
        {
            int x = p.X;
            int newTableWidth = this.Width - p.X + draggingTableDelta;
            // check within limits
            int maxDataWidth = (int)(GeneralSettings.MaximumHarmonicTableRatio * manager.View.Width);
            int minWidth = (int)(GeneralSettings.MinimumHarmonicTableRatio * manager.View.Width);
            // When either limit is not positive, as with a View.Width of 0, nothing is sent; this
            // also keeps the division below from dividing by zero.
            if (maxDataWidth > 0 && minWidth > 0)
            {
                if (newTableWidth > maxDataWidth)
                    newTableWidth = maxDataWidth;
                else if (newTableWidth < minWidth)
                    newTableWidth = minWidth;

                double ratio = (double)newTableWidth / manager.View.Width;

                manager.UpdateHarmonicRatio(ratio);
            }            
        }
        private bool InDragRegion(Point point)
        {
            return GetDragRegion().Contains(point);
        }
        /// <summary>
        /// The region spans the full height and is as wide as the control minus the grid; with the
        /// designer sizes 626 and 613 that is 13 pixels from the left edge.
        /// </summary>
        private Rectangle GetDragRegion()
        {
            return new Rectangle(0, 0, Width - grid.Width, Height);
        }
        #endregion

        /// <summary>
        /// Raised by FocusTick while it moves focus from code, so the FocusedRowChanged handler
        /// does not move the marker back in response.
        /// </summary>
        private bool bStopFocusedRowChanged;
        /// <summary>
        /// A focus change made by the user moves the main marker to the row's harmonic; the THD row
        /// passes its −1 as well.
        /// </summary>
        private void gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (bStopFocusedRowChanged)
                return;

            HarmonicGridRow row = gridView.GetRow(e.FocusedRowHandle) as HarmonicGridRow;
            if (row == null)
                return;

            int harmonic = row.Harmonic;
            manager.MarkerManager.MoveMainMarkerToHarmonic((int)harmonic);
        }
        /// <summary>
        /// Looks the tick up by index in the axis's current tick list; indices outside that list
        /// are ignored.
        /// </summary>
        public void FocusTick(int markerTickIndex)
        {
            DoubleTickList ticks = manager.AbManager.TickAxis.GetCurrentTickList();
            if (markerTickIndex >= 0 && markerTickIndex < ticks.ticks.Count)
            {
                FocusTick(ticks.ticks[markerTickIndex]);
            }
        }
        /// <summary>
        /// Finds rows whose Tick compares equal with == and focuses them; the list index is turned
        /// into a grid row handle first. It returns at once if called while a suppressed focus
        /// change is running.
        /// </summary>
        public void FocusTick(DoubleTick tick)
        {
            if (bStopFocusedRowChanged)
                return;

            for (int i = 0; i < rows.Count; i++)
            {
                if (rows[i].Tick == tick)
                {
                    int rowHandle = gridView.GetRowHandle(i);
                    bStopFocusedRowChanged = true;
                    gridView.FocusedRowHandle = rowHandle;
                    bStopFocusedRowChanged = false;
                }
            }
        }
        /// <summary>
        /// Forces a layout pass so CustomDrawCell runs again and reads the items' current colors.
        /// </summary>
        public void UpdateColors()
        {
            gridView.LayoutChanged();
        }
        /// <summary>
        /// Rebuilds everything from scratch. It clears the rows, hides every value column, then
        /// scans the items. Each item that is a PQU curve with harmonics turned on adds the THD row
        /// once, adds one row per enabled harmonic not already present, and claims two value
        /// columns. Rows are sorted by harmonic at the end, so THD at −1 comes first.
        /// </summary>
        public void UpdateRowsAndColumns(List<IItem> allItems)
        {
            rows.Clear();

            for (int i = 1; i < gridView.Columns.Count; i++)
            {
                gridView.Columns[i].Visible = false;
            }
            bool includePhaseAngles = manager.General.ShowPhaseAngles;

            int visibleIndex = 1;
            // Scanning stops once six value columns are claimed. With four harmonic items, only
            // the first three add rows or columns.
            for (int itemIndex = 0; itemIndex < allItems.Count && visibleIndex < (MaxNrValueColumns + 1); ++ itemIndex)
            {
                ItemCurve curveItem = allItems[itemIndex] as ItemCurve;
                if (curveItem != null && curveItem.IsPQU && curveItem.Settings.PQUSettings.Harmonics)
                {
                    // add harmonic 'THD' row, if not yet exists.
                    HarmonicGridRow thdRow = rows.Find(delegate(HarmonicGridRow x) { return (x.Harmonic == -1); });
                    if (thdRow == null)
                    {
                        // The THD row uses −1, which sorts first and is what UpdateValues and the
                        // display-text handler test for.
                        thdRow = new HarmonicGridRow(new DoubleTick(-1, -1, "THDLabel") { Harmonic = -1 });
                        rows.Add(thdRow);
                    }

                    // enabled harmonics:
                    List<int> harmonics = new List<int>();
                    for (int c = 0; c < curveItem.Settings.CurveEntries.Length; ++c)
                    {
                        CurveEntryPQU curveEntry = curveItem.Settings.CurveEntries[c] as CurveEntryPQU;
                        if (curveEntry != null && curveEntry.Enabled)
                            harmonics.Add(curveEntry.Harmonic);
                    }
                    bool absolute = curveItem.Settings.PQUSettings.HarmonicType == PQUHarmonicType.Absolute;
                    foreach (int harmonic in harmonics)
                    {
                        // A harmonic with no tick on the current axis gets no row.
                        DoubleTick tick = GetDoubleTickWithHarmonic(harmonic);
                        if (tick == null)
                            continue;

                        HarmonicGridRow row = rows.Find(delegate(HarmonicGridRow x) { return x.Harmonic == harmonic; });
                        if (row == null)
                        {
                            row = new HarmonicGridRow(tick);
                            rows.Add(row);
                        }
                    }
                    

                    string unit = curveItem.GetHarmonicUnit();
                    gridView.Columns[visibleIndex].Caption = absolute
                        ? Properties.Resources.Abs
                        : Properties.Resources.RelativeAbbreviation;
                    if (!String.IsNullOrEmpty(unit))
                    {
                        gridView.Columns[visibleIndex].Caption += " (" + unit + ")";
                    }
                    gridView.Columns[visibleIndex].Visible = true;
                    // Example: item index 2 gives Tag 2000 for magnitude and 2001 for phase; /1000
                    // recovers the item and %1000 tells phase (1) from magnitude (0).
                    gridView.Columns[visibleIndex].Tag = 1000 * itemIndex;
                    visibleIndex++;


                    gridView.Columns[visibleIndex].Caption = Properties.Resources.PhaseAngle;
                    // The phase column is claimed and tagged even when phase angles are off, so
                    // each item always owns a fixed pair; hidden columns are skipped by
                    // UpdateValues.
                    gridView.Columns[visibleIndex].Visible = includePhaseAngles;
                    gridView.Columns[visibleIndex].Tag = 1000 * itemIndex + 1;
                    visibleIndex++;
                }
            }

            // sort harmonic list
            rows.Sort(delegate(HarmonicGridRow x, HarmonicGridRow y) { return x.Harmonic.CompareTo(y.Harmonic); });

            // Renumbers visible columns in collection order so hidden ones leave no gaps. With
            // phase hidden: colHarmonic 0, col1 1, col3 2.
            int i2 = 0;
            for (int i = 0; i < gridView.Columns.Count; ++i)
            {
                if (gridView.Columns[i].Visible)
                {
                    gridView.Columns[i].VisibleIndex = i2;
                    ++i2;
                }
            }

            grid.RefreshDataSource();
        }
        /// <summary>
        /// Returns the first tick in the current list with that harmonic, or null when there is
        /// none.
        /// </summary>
        private DoubleTick GetDoubleTickWithHarmonic(int harmonic)
        {
            return manager.AbManager.TickAxis.GetCurrentTickList().ticks.Find(
                delegate(DoubleTick x) { return x.Harmonic == harmonic; });
        }
        /// <summary>
        /// For each visible value column, stores a value in slot colIndex − 1 of the row, the same
        /// slot the display-text handler reads back. Harmonic rows read the item's value at the
        /// tick's relative position, with phase turned from radians to degrees (π/2 gives 90). The
        /// THD row gets the item's THD in magnitude columns and NaN in phase columns.
        /// </summary>
        public void UpdateValues()
        {
            foreach (HarmonicGridRow row in rows)
            {
                if (row.Harmonic >= 0)
                {
                    double pos = row.Tick.RelativePosition;
                    for (int colIndex = 1; colIndex < (MaxNrValueColumns + 1); ++ colIndex)
                    {
                        if (gridView.Columns[colIndex].Visible)
                        {
                            int rowValue = colIndex - 1;
                            int item = (int)gridView.Columns[colIndex].Tag / 1000;
                            double value;
                            if ((int)gridView.Columns[colIndex].Tag % 1000 == 1) // phase angle
                            {
                                value = manager.AcManager.GetFrontPhaseValue(item, (double)pos) * 180 / Math.PI;
                            }
                            else
                            {
                                value = manager.AcManager.GetFrontValue(item, (double)pos);
                            }
                            row.SetValue(rowValue, value);
                            InvalidateColumn(gridView.Columns[colIndex]);
                        }
                    }
                }
                else
                {
                    // THD
                    for (int colIndex = 1; colIndex < (MaxNrValueColumns + 1); ++colIndex)
                    {
                        if (gridView.Columns[colIndex].Visible)
                        {
                            int rowValue = colIndex - 1;
                            int item = (int)gridView.Columns[colIndex].Tag / 1000;
                            if ((int)gridView.Columns[colIndex].Tag % 1000 == 1) // phase angle
                            {
                                // NaN is shown as empty text by the display-text handler.
                                row.SetValue(rowValue, double.NaN);
                            }
                            else
                            {
                                double value = manager.AcManager.GetFrontTHDValue(item);
                                row.SetValue(rowValue, value);
                                InvalidateColumn(gridView.Columns[colIndex]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks visible row indices from the top visible row until GetNextVisibleRow returns
        /// int.MinValue, repainting this column's cell in each row.
        /// </summary>
        void InvalidateColumn(GridColumn column)
        {
            int handle = gridView.TopRowIndex;
            while (handle != int.MinValue)
            {
                gridView.InvalidateRowCell(gridView.GetVisibleRowHandle(handle), column);
                handle = gridView.GetNextVisibleRow(handle);
            }
        }

        /// <summary>
        /// Builds cell text from the row objects. colHarmonic shows the number or the THD label. A
        /// value column reads the row slot at its column position minus one: THD values get
        /// THDFloatPrecision digits and " %", NaN becomes empty text. Any exception leaves the
        /// default text. Print calls this handler directly.
        /// </summary>
        private void gridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Indices outside rows leave the text unchanged.
            if (e.ListSourceRowIndex < 0 || e.ListSourceRowIndex >= rows.Count)
                return;

            try
            {
                int harmonic = rows[e.ListSourceRowIndex].Harmonic;
                if (e.Column == colHarmonic)
                {
                    if (harmonic >= 0)
                        e.DisplayText = harmonic.ToString();
                    else
                        e.DisplayText = Properties.Resources.THD;
                }
                else
                {
                    double value = rows[e.ListSourceRowIndex].GetValue(gridView.Columns.IndexOf(e.Column) - 1);
                    if (!double.IsNaN(value))
                    {
                        if (harmonic >= 0)
                            e.DisplayText = MarkerGrid.ToStringForTable(value);
                        else
                            e.DisplayText = MarkerGrid.ToStringForTable(value, THDFloatPrecision) + " %";

                    }
                    else
                    {
                        e.DisplayText = String.Empty;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Digits passed to ToStringForTable for THD values only; harmonic rows use its default.
        /// </summary>
        public static int THDFloatPrecision = 3;

        /// <summary>
        /// Sets IsModified and closes the active editor right after a check-box change, rather than
        /// waiting for focus to leave the cell.
        /// </summary>
        private void repositoryItemCheckEdit1_EditValueChanged(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.CheckEdit edit = sender as DevExpress.XtraEditors.CheckEdit;
            if (edit == null)
                return;
            edit.IsModified = true;
            gridView.CloseEditor();
        }

        /// <summary>
        /// Colors each value cell with the color of the item encoded in its column's Tag;
        /// colHarmonic keeps its normal color.
        /// </summary>
        void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column == colHarmonic)
                return;

            int item = (int) e.Column.Tag / 1000;
            e.Appearance.ForeColor = manager.AcManager.GetColorOfItem(item);
        }

        public Size PixelSize
        {
            get { return ClientSize; }
        }
        /// <summary>
        /// Redraws the grid as laid out on screen, scaled from ClientRectangle into printRect:
        /// background, header captions, the text of each row the view currently lays out, then the
        /// borders. Only rows present in RowsInfo are printed. An empty target rectangle prints
        /// nothing.
        /// </summary>
        public void Print(Graphics printGfx, Rectangle printRect)
        {
            if (printRect.Width <= 0 || printRect.Height <= 0)
                return;

            ProportionalPrintLayout proportional = new ProportionalPrintLayout(ClientRectangle, printRect);
            Color backColor =
                PrintHelper.EnsureVisibility(SystemColors.Control, manager.Res.backColor);
            Color foreColor = PrintHelper.EnsureVisibility(Color.Black, backColor);
            Brush backBrush = new SolidBrush(backColor);
            Brush textBrush = new SolidBrush(foreColor);
            Pen gridPen = new Pen(manager.Res.gridColor, 1.0f);
            
            StringFormat horzCenVertNear = new StringFormat();
            horzCenVertNear.Alignment = StringAlignment.Near;
            horzCenVertNear.LineAlignment = StringAlignment.Center;
            StringFormat horzCenVertCen = new StringFormat();
            horzCenVertCen.Alignment = StringAlignment.Center;
            horzCenVertCen.LineAlignment = StringAlignment.Center;

            GridViewInfo viewInfo = gridView.GetViewInfo() as GridViewInfo;
            Rectangle columnPanel = viewInfo.ViewRects.ColumnPanel;
            Rectangle columnPanelPrint = proportional.GetRectangle(columnPanel);
            // Header height plus the row area, so the column lines drawn later run the full table
            // height.
            int columnPanelPrintHeight = proportional.GetHeight(columnPanel.Height + viewInfo.ViewRects.Rows.Height, true);
            printGfx.FillRectangle(backBrush, columnPanelPrint);

            List<Rectangle> headerCells = new List<Rectangle>();
            for (int i = 0; i < viewInfo.ColumnsInfo.Count; i++)
            {
                GridColumnInfoArgs columnInfo = viewInfo.ColumnsInfo[i];
                Rectangle bounds = proportional.GetRectangle(columnInfo.Bounds);
                if (!String.IsNullOrEmpty(columnInfo.Caption))
                {
                    printGfx.DrawString(columnInfo.Caption, columnInfo.Appearance.Font, textBrush, bounds,
                        (i == 1) ? horzCenVertNear : horzCenVertCen);
                }
                headerCells.Add(bounds);
            }

            // Blanks column 0, the row indicator, over the full table height before the rows are drawn.
            printGfx.FillRectangle(backBrush,
                new Rectangle(columnPanelPrint.X, columnPanelPrint.Y, headerCells[0].Width, columnPanelPrintHeight));

            Font printRowFont = gridView.Appearance.Row.Font;
            foreach (GridRowInfo rowInfo in viewInfo.RowsInfo)
            {
                Rectangle bounds = proportional.GetRectangle(rowInfo.Bounds);

                Rectangle valueBounds = new Rectangle(0, bounds.Top, 0, bounds.Height);
                // Column 0 is the row indicator and is skipped; column 1 holds the harmonic number.
                for (int i = 1; i < headerCells.Count; i++)
                {
                    var args = new CustomColumnDisplayTextEventArgs(rowInfo.RowHandle, viewInfo.ColumnsInfo[i].Column, null);
                    gridView_CustomColumnDisplayText(gridView, args);
                    valueBounds.X = headerCells[i].X;
                    valueBounds.Width = headerCells[i].Width;
                    // Columns without a Tag, such as colHarmonic, stay black. Only the pen and the
                    // two brushes created in this method are disposed at the end; this brush and
                    // the one from ManagedBrush are not.
                    Brush rowBrush = Brushes.Black;
                    if (viewInfo.ColumnsInfo[i].Column.Tag != null)
                    {
                        int item = (int) viewInfo.ColumnsInfo[i].Column.Tag / 1000;
                        if (args.ListSourceRowIndex < rows.Count)
                        {
                            Color color = manager.AcManager.GetColorOfItem(item);
                            rowBrush = manager.ResManager.ManagedBrush(color, false);
                        }
                    }
                    printGfx.DrawString(args.DisplayText, printRowFont, rowBrush, valueBounds,
                        (i == 1) ? horzCenVertNear : horzCenVertCen);
                }
                printGfx.DrawRectangle(gridPen, bounds);
            }

            // Borders are drawn after the text. Each header cell is stretched to the full table
            // height so its outline forms the column lines.
            for (int i = 0; i < headerCells.Count; i++)
            {
                Rectangle rect = headerCells[i];
                rect.Height = columnPanelPrintHeight;
                printGfx.DrawRectangle(gridPen, rect);
            }
            Rectangle columnPanelRect = columnPanelPrint;
            columnPanelRect.Height = columnPanelPrintHeight;
            printGfx.DrawRectangle(gridPen, columnPanelRect);

            gridPen.Dispose();
            backBrush.Dispose();
            textBrush.Dispose();
        }

        private void gridView_MouseMove(object sender, MouseEventArgs e)
        {
        }

        #region Form-created things
        /// <summary>
        /// Also disposes the drag timer, which the constructor added to components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        protected DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn colHarmonic;
        private DevExpress.XtraGrid.Columns.GridColumn col1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn col2;
        private DevExpress.XtraGrid.Columns.GridColumn col3;
        private DevExpress.XtraGrid.Columns.GridColumn col4;
        private DevExpress.XtraGrid.Columns.GridColumn col5;
        private DevExpress.XtraGrid.Columns.GridColumn col6;

        /// <summary>
        /// Sets up the grid with colHarmonic plus six read-only, centered value columns, with
        /// sorting, filtering, column moving and menus turned off. The value captions are
        /// placeholders that UpdateRowsAndColumns overwrites for each column it claims. It also
        /// wires the display-text handler and the check-box handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colHarmonic = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.col1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.col2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.col3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.col4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.col5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.col6 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grid.Location = new System.Drawing.Point(10, 3);
            this.grid.MainView = this.gridView;
            this.grid.Name = "grid";
            this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemCheckEdit1});
            this.grid.Size = new System.Drawing.Size(613, 242);
            this.grid.TabIndex = 3;
            this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.gridView.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colHarmonic,
            this.col1,
            this.col2,
            this.col3,
            this.col4,
            this.col5,
            this.col6});
            this.gridView.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.gridView_CustomColumnDisplayText);
            this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView.GridControl = this.grid;
            this.gridView.GroupFormat = "{0}: {1}";
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gridView.OptionsCustomization.AllowColumnMoving = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseMove);
            // 
            // colHarmonic
            // 
            this.colHarmonic.AppearanceCell.Options.UseTextOptions = true;
            this.colHarmonic.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colHarmonic.AppearanceHeader.Options.UseTextOptions = true;
            this.colHarmonic.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colHarmonic.Caption = "H";
            this.colHarmonic.ColumnEdit = this.repositoryItemTextEdit1;
            this.colHarmonic.Name = "colHarmonic";
            this.colHarmonic.OptionsColumn.AllowEdit = false;
            this.colHarmonic.OptionsColumn.FixedWidth = true;
            this.colHarmonic.OptionsColumn.ReadOnly = true;
            this.colHarmonic.ToolTip = null;
            this.colHarmonic.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colHarmonic.Visible = true;
            this.colHarmonic.VisibleIndex = 0;
            this.colHarmonic.Width = 35;
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            this.repositoryItemTextEdit1.ReadOnly = true;
            // 
            // col1
            // 
            this.col1.AppearanceCell.Options.UseTextOptions = true;
            this.col1.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.col1.AppearanceHeader.Options.UseTextOptions = true;
            this.col1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.col1.Caption = "Dummy name 1";
            this.col1.Name = "col1";
            this.col1.OptionsColumn.AllowEdit = false;
            this.col1.OptionsColumn.ReadOnly = true;
            this.col1.Visible = true;
            this.col1.VisibleIndex = 1;
            this.col1.Width = 20;
            // 
            // col2
            // 
            this.col2.AppearanceCell.Options.UseTextOptions = true;
            this.col2.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.col2.AppearanceHeader.Options.UseTextOptions = true;
            this.col2.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.col2.Caption = "Dummy name 2";
            this.col2.Name = "col2";
            this.col2.OptionsColumn.AllowEdit = false;
            this.col2.OptionsColumn.ReadOnly = true;
            this.col2.Visible = true;
            this.col2.VisibleIndex = 2;
            this.col2.Width = 20;
            // 
            // col3
            // 
            this.col3.AppearanceCell.Options.UseTextOptions = true;
            this.col3.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.col3.AppearanceHeader.Options.UseTextOptions = true;
            this.col3.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.col3.Caption = "Dummy name 3";
            this.col3.Name = "col3";
            this.col3.OptionsColumn.AllowEdit = false;
            this.col3.OptionsColumn.ReadOnly = true;
            this.col3.Visible = true;
            this.col3.VisibleIndex = 3;
            this.col3.Width = 20;
            // 
            // col4
            // 
            this.col4.AppearanceCell.Options.UseTextOptions = true;
            this.col4.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.col4.AppearanceHeader.Options.UseTextOptions = true;
            this.col4.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.col4.Caption = "Dummy name 4";
            this.col4.Name = "col4";
            this.col4.OptionsColumn.AllowEdit = false;
            this.col4.OptionsColumn.ReadOnly = true;
            this.col4.Visible = true;
            this.col4.VisibleIndex = 4;
            this.col4.Width = 20;
            // 
            // col5
            // 
            this.col5.AppearanceCell.Options.UseTextOptions = true;
            this.col5.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.col5.AppearanceHeader.Options.UseTextOptions = true;
            this.col5.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.col5.Caption = "Dummy name 5";
            this.col5.Name = "col5";
            this.col5.OptionsColumn.AllowEdit = false;
            this.col5.OptionsColumn.ReadOnly = true;
            this.col5.Visible = true;
            this.col5.VisibleIndex = 5;
            this.col5.Width = 20;
            // 
            // col6
            // 
            this.col6.AppearanceCell.Options.UseTextOptions = true;
            this.col6.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.col6.AppearanceHeader.Options.UseTextOptions = true;
            this.col6.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.col6.Caption = "Dummy name 5";
            this.col6.Name = "col6";
            this.col6.OptionsColumn.AllowEdit = false;
            this.col6.OptionsColumn.ReadOnly = true;
            this.col6.Visible = true;
            this.col6.VisibleIndex = 6;
            this.col6.Width = 20;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            this.repositoryItemCheckEdit1.EditValueChanged += new System.EventHandler(this.repositoryItemCheckEdit1_EditValueChanged);
            // 
            // HarmonicGrid
            // 
            this.Controls.Add(this.grid);
            this.Name = "HarmonicGrid";
            this.Size = new System.Drawing.Size(626, 248);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
