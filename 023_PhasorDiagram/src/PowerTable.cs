/*
 * Lists the power vectors of the active power graph in a grid, one row per vector with arrow,
 * function name, amplitude with unit and angle. UpdateDatasource rebuilds the bound list only when
 * the set of vectors changed and otherwise just repaints; UpdateValues repaints one row. Cell
 * texts for screen and print come from GetDisplayText, the arrow column is painted by PhasorTable,
 * and each row's text takes its vector's colour. Drops go to the grid manager.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Scrolling;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using cytaRio.Shared;
using cytaRio.Shared.PQU;
using qualelia.View.Utility;

namespace PhasorDiagram
{
    /// <summary>
    /// Table under the power diagram: one row per available power vector of the active power graph
    /// (the same vectors PowerGraph draws), with arrow, power value, amplitude and angle.
    /// </summary>
    internal class PowerTable : CustomPrintUserControlChild, ITable
    {
        private readonly TableManager tableManager;
        /// <summary>
        /// Bound to the grid as its data source; its order is the row order, as sorting in the grid
        /// is turned off.
        /// </summary>
        private readonly List<PowerVector> datasource = new List<PowerVector>();

        private DevExpress.XtraGrid.GridControl gridControl;
        private GridView gridView;
        private GridColumn colArrow;
        private GridColumn colFunction;
        private GridColumn colEff;
        private GridColumn colPhase;

        public PowerTable(TableManager tableManager)
        {
            InitializeComponent();
            this.AllowDrop = true;
            this.gridControl.Dock = DockStyle.Fill;
            this.tableManager = tableManager;
            gridControl.DataSource = datasource;
            this.gridView.CustomDrawCell += gridView_CustomDrawCell;
            this.gridView.RowCellStyle += gridView_RowCellStyle;
        }

        /// <summary>
        /// Takes over the power vectors of the active graph's input; rows keep the order of the
        /// power functions.
        /// </summary>
        public void UpdateDatasource()
        {
            GridManager gm = tableManager.GridManager;
            List<PowerVector> vectors = gm.GetAvailablePowerVectors(GraphPowerManager.GetInput(gm.ActiveGraphType));
            // Count and membership decide: the same vectors in another order count as no change,
            // while any vector missing from the list forces a rebuild.
            bool change = vectors.Count != datasource.Count || !vectors.TrueForAll(datasource.Contains);
            if (change)
            {
                datasource.Clear();
                datasource.AddRange(vectors);
                // Sorted by the numeric value of the power function so the rows keep a fixed
                // order.
                datasource.Sort((x, y) => ((int)x.Function).CompareTo((int)y.Function));
                gridControl.RefreshDataSource();
            }
            // Repaints in every case so the current amplitudes and phases of unchanged rows are
            // drawn again.
            gridControl.Invalidate();
        }

        /// <summary>Repaints the row of that power function; a function without a row is ignored.</summary>
        public void UpdateValues(PQUAnalogSignalFunction function)
        {
            int index = datasource.FindIndex(v => v.Function == function);
            if (index < 0) return;
            // Turns the list index into the grid's row handle so only that row is repainted.
            int rowhandle = gridView.GetRowHandle(index);
            if (gridView.IsValidRowHandle(rowhandle))
                gridView.InvalidateRow(rowhandle);
        }

        void gridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            PowerVector vector = gridView.GetRow(e.RowHandle) as PowerVector;
            if (vector == null) return;
            // The grid's own text is replaced by GetDisplayText, the same method the printer uses.
            e.DisplayText = GetDisplayText(gridView, e.RowHandle, e.Column);
            if (e.Column == colArrow)
                PhasorTable.PaintArrowInCell(tableManager.GridManager.Manager, vector, vector.Input, e.Graphics, e.Bounds);
        }

        void gridView_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            // Maps the row back to its list index; a handle with no list entry, or an empty vector
            // colour, keeps the default colour.
            int item = gridView.GetDataSourceRowIndex(e.RowHandle);
            if (item < 0 || item >= datasource.Count) return;
            Color c = datasource[item].Color;
            if (!c.IsEmpty) e.Appearance.ForeColor = c;
        }

        /// <summary>
        /// Texts by column Name (the printer passes its own view): the power value, the amplitude
        /// with unit and the angle in degrees 0..360. A row that is no power vector gives "".
        /// </summary>
        public string GetDisplayText(GridView gridView, int rowHandle, GridColumn col)
        {
            PowerVector vector = gridView.GetRow(rowHandle) as PowerVector;
            if (vector == null) return string.Empty;

            if (col.Name == "colFunction")
                return EnumUtilityShared.GetStringByEnum(vector.Function);
            if (col.Name == "colEff")
            {
                string text = PhasorTable.ToStringForTable(vector.CurrentAmplitude);
                string unit = vector.Unit;
                // The unit is added only to non-empty text: text 1.5 with unit kW gives "1.5 kW".
                return string.IsNullOrEmpty(unit) || text.Length == 0 ? text : text + " " + unit;
            }
            if (col.Name == "colPhase")
            {
                // Radians to degrees moved into 0..360: a phase of -π/2 gives -90, shown as 270.
                double degrees = vector.CurrentPhase / Math.PI * 180.0;
                if (degrees < 0) degrees += 360;
                return PhasorTable.ToStringForTable(degrees);
            }
            return string.Empty;
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            tableManager.GridManager.OnDragDrop(drgevent);
            base.OnDragDrop(drgevent);
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            tableManager.GridManager.OnDragEnter(drgevent);
            base.OnDragEnter(drgevent);
        }

        /// <summary>The full content height (plus the horizontal scroll bar), measured as PhasorTable does.</summary>
        public int GetRequiredTableHeight()
        {
            GridViewInfo vi = gridView.GetViewInfo() as GridViewInfo;
            // The horizontal scroll bar state is read from the grid view's non-public scrollInfo
            // field by reflection.
            FieldInfo fieldInfo = typeof(GridView).GetField("scrollInfo", BindingFlags.NonPublic | BindingFlags.Instance);
            ScrollInfo si = fieldInfo.GetValue(gridView) as ScrollInfo;
            // An unbounded rectangle lets the view report the height of all rows at once; without
            // a data source the height is a fixed 10.
            int height = gridControl.DataSource != null ? vi.CalcRealViewHeight(new Rectangle(0, 0, int.MaxValue, int.MaxValue), true) : 10;
            if (si.HScrollVisible) height += si.HScrollRect.Height;
            // Clears the view info used for the measurement once the height is read.
            vi.Clear();
            return height;
        }

        protected override void PrintTo(Graphics printGfx, Rectangle printRect)
        {
            base.PrintTo(printGfx, printRect);
            // Runs the base printing first, then the grid printer draws the table into the same
            // rectangle.
            new GridPrinter(gridView, this).PrintHelp(printGfx, printRect, tableManager.GridManager.Manager);
        }

        /// <summary>
        /// Only the four columns created here are shown, as column auto-population is off; their
        /// Name values are what GetDisplayText matches.
        /// </summary>
        private void InitializeComponent()
        {
            gridControl = new DevExpress.XtraGrid.GridControl();
            gridView = new GridView();
            colArrow = new GridColumn { Name = "colArrow", Caption = " ", Width = 70 };
            colFunction = new GridColumn { Name = "colFunction", Caption = Properties.Resources.Power, FieldName = "Function" };
            colEff = new GridColumn { Name = "colEff", Caption = "Value", FieldName = "CurrentAmplitude" };
            colPhase = new GridColumn { Name = "colPhase", Caption = "Phase [°]", FieldName = "CurrentPhase" };
            foreach (GridColumn c in new[] { colArrow, colFunction, colEff, colPhase })
            {
                c.OptionsColumn.AllowEdit = false;
                c.OptionsColumn.AllowMove = false;
                c.OptionsColumn.ReadOnly = true;
            }
            colArrow.OptionsColumn.FixedWidth = true;

            gridControl.MainView = gridView;
            gridControl.Name = "gridControl";
            gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView });
            gridView.Columns.AddRange(new[] { colArrow, colFunction, colEff, colPhase });
            for (int i = 0; i < gridView.Columns.Count; i++) gridView.Columns[i].VisibleIndex = i;
            gridView.GridControl = gridControl;
            gridView.Name = "gridView";
            gridView.OptionsBehavior.AutoPopulateColumns = false;
            gridView.OptionsCustomization.AllowFilter = false;
            gridView.OptionsCustomization.AllowGroup = false;
            gridView.OptionsCustomization.AllowSort = false;
            gridView.OptionsMenu.EnableColumnMenu = false;
            gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            gridView.OptionsView.ShowGroupPanel = false;

            Controls.Add(gridControl);
            Name = "PowerTable";
        }
    }
}
