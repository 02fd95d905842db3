/*
 * Shows one read-only grid row per available phasor, with an arrow, the input name, the amplitude
 * with its unit, the phase in degrees and the frequency. The rows live in a single list bound once
 * to the DevExpress grid. UpdateDatasource keeps that list in step with
 * GridManager.GetAvailablePhasors, and UpdateValues repaints one row when its values change. The
 * CustomDrawCell and RowCellStyle handlers produce the cell text through GetDisplayText, draw the
 * arrow through PaintArrowInCell and color the text. GetRequiredTableHeight feeds the layout code,
 * drag events go on to the GridManager, and printing goes through GridPrinter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using qualelia.View.Utility;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using cytaRio.Shared.PQU;
using cytaRio.View.Lib;
using DevExpress.XtraEditors.Repository;
using cytaRio.Shared;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.Reflection;
using DevExpress.XtraGrid.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraGrid.Scrolling;

namespace PhasorDiagram
{
	internal class PhasorTable : CustomPrintUserControlChild, ITable
	{
		/// <summary>
		/// Gives access to the GridManager for the phasor list, drag handling, drawing resources
		/// and printing.
		/// </summary>
		private TableManager tableManager;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit2;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn colInput;
        private DevExpress.XtraGrid.Columns.GridColumn colEff;
        private DevExpress.XtraGrid.Columns.GridColumn colPhase;
        private DevExpress.XtraGrid.Columns.GridColumn colFreq;
        private DevExpress.XtraGrid.Columns.GridColumn colArrow;

		public PhasorTable(TableManager tableManager)
		{
			InitializeComponent();

            this.AllowDrop = true;
	        this.gridControl.Dock = DockStyle.Fill;
            this.tableManager = tableManager;
            // The list is bound once here; later updates change this same instance so the binding
            // stays valid.
            datasource = new List<Phasor>();
		    gridControl.DataSource = datasource;
            
            InitHandlers();
		}

        private void InitHandlers()
        {
            this.gridView.CustomDrawCell += gridView_CustomDrawCell;
            this.gridView.RowCellStyle += gridView_RowCellStyle;
        }

        /// <summary>
        /// Adds phasors missing from the list and removes those no longer available, both judged by
        /// Contains. For example, available {B, A} and list {A, C} become {A, C, B}, then {A, B},
        /// then are sorted by displayed input name. The loop runs backwards so RemoveAt does not
        /// skip the next item.
        /// </summary>
        public void UpdateDatasource()
        {
            bool change = false;
            List<Phasor> phasors = this.tableManager.GridManager.GetAvailablePhasors();
            foreach (var val in phasors)
            {
                if (!this.datasource.Contains(val))
                {
                    this.datasource.Add(val);
                    change = true;
                }
            }
            for (int i = datasource.Count-1; i >= 0; i--)
            {
                if (!phasors.Contains(datasource[i]))
                {
                    change = true;
                    datasource.RemoveAt(i);
                }
            }
            datasource.Sort(delegate(Phasor x, Phasor y)
            {
                return EnumUtilityShared.GetStringByEnum(x.Input).CompareTo(EnumUtilityShared.GetStringByEnum(y.Input));
            });
            // A full refresh is done only when membership changed; the repaint below always
            // happens.
            if (change)
            {
                this.gridControl.RefreshDataSource();
            }
            gridControl.Invalidate();
        }

        /// <summary>
        /// Linear search that returns the first row with this input, or -1 if there is none.
        /// </summary>
        private int GetDatasourceIndex(PQUInput input)
        {
            for (int i = 0; i < datasource.Count; i++)
            {
                if (datasource[i].Input == input) return i;
            }
            return -1;
        }

        /// <summary>
        /// Only repaints the row, because cell text is computed at draw time from the Phasor object
        /// itself.
        /// </summary>
        public void UpdateValues(PQUInput input)
        {
            int index = GetDatasourceIndex(input);
            if (index < 0) return;
            int rowhandle = gridView.GetRowHandle(index);
            if (gridView.IsValidRowHandle(rowhandle))
            {
                gridView.InvalidateRow(rowhandle);
            }
        }

        void gridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            // Every column's text is replaced, and the arrow column is additionally painted by
            // hand.
            Phasor phasor = gridView.GetRow(e.RowHandle) as Phasor;
            if (phasor == null) return;
            e.DisplayText = GetDisplayText(gridView, e.RowHandle, e.Column);
            
            if (e.Column == colArrow)
            {
                PaintArrowInCell(this.tableManager.GridManager.Manager, phasor, phasor.Input, e.Graphics, e.Bounds);
            }
        }

        /// <summary>
        /// Draws a horizontal arrow centered vertically in the cell. The margin is pad = max(3,
        /// (width - 60) / 2): a 100 px cell gives pad 20 and a 60 px arrow, while a 40 px cell
        /// gives -10, clamped to 3, and a 34 px arrow. The clip and smoothing mode are saved first
        /// and restored afterwards, because the Graphics belongs to the caller.
        /// </summary>
        public static void PaintArrowInCell(Manager manager, IArrowStyle element, PQUInput input, Graphics gfx, Rectangle bounds)
        {
            ResourceManager resManager = manager.ResourceManager;
            int height = bounds.Height;
            int half = height / 2;
            int padding = 60;
            int pad = Math.Max(3, (bounds.Width - padding) / 2);
            Point from = new Point(bounds.X + pad, bounds.Y + half);
            Point to = new Point(bounds.Right - pad, bounds.Y + half);
            RectangleF oldclip = gfx.ClipBounds;
            gfx.SetClip(bounds);
            System.Drawing.Drawing2D.SmoothingMode oldMode = gfx.SmoothingMode;
            gfx.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            bool plrHost = manager.GridManager.Manager.View.PLRHost;
            // The settings for the Phasors graph group are built here, and only the pen width is
            // changed after that.
            GraphGroupDisplaySettings ggds = new GraphGroupDisplaySettings(GraphGroup.Phasors, plrHost);

            ggds.PenWidth = 3;
            GraphWithCircle.DrawArrow(gfx, resManager, ggds, from, to, 
                element.GetArrowColor(input), element.ArrowFill, element.LineDashStyle);
            gfx.SmoothingMode = oldMode;
            gfx.SetClip(oldclip);
        }

        /// <summary>
        /// Picks the column by its Name string, so these names must match those set in
        /// InitializeComponent. The arrow column and any other column get an empty string, as does
        /// a row that is not a Phasor.
        /// </summary>
        public static string GetDisplayText(GridView gridView, int rowHandle, GridColumn col)
        {
            string displaytext = string.Empty;
            Phasor phasor = gridView.GetRow(rowHandle) as Phasor;
            if (phasor == null) return displaytext;

            if (col.Name == "colInput")
            {
                displaytext = EnumUtilityShared.GetStringByEnum(phasor.Input);
            }
            else if (col.Name == "colEff")
            {
                displaytext = ToStringForTable(phasor.CurrentAmplitude);
                string unit = phasor.Unit;
                if (!string.IsNullOrEmpty(unit)) displaytext += " " + unit;
            }
            else if (col.Name == "colPhase")
            {
                // Radians to degrees, with negative values moved up by one turn: -π/2 gives -90
                // and then 270.
                double phaseDegrees = phasor.CurrentPhase / Math.PI * 180.0;
                if (phaseDegrees < 0) phaseDegrees += 360;
                displaytext = ToStringForTable(phaseDegrees);
            }
            else if (col.Name == "colFreq")
            {
                // Uses the same fixed-point precision as ToStringForTable.
                if (Double.IsNaN(phasor.CurrentFrequency)) displaytext = string.Empty;
                else displaytext = phasor.CurrentFrequency.ToString("f" + TableFloatPrecision.ToString());
            }
            
            return displaytext;
        }

        void gridView_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            // Maps the row handle back to a list index, with a bounds check, so a stale handle is
            // ignored.
            var item = gridView.GetDataSourceRowIndex(e.RowHandle);
            if (item < 0 || item >= this.datasource.Count) return;
            
            e.Appearance.ForeColor = this.datasource[item].Color;
        }

        List<Phasor> datasource;

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            // The grid manager handles the drop first; base is called afterwards so DragDrop
            // subscribers are still raised.
            tableManager.GridManager.OnDragDrop(drgevent);
            base.OnDragDrop(drgevent);
        }
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            tableManager.GridManager.OnDragEnter(drgevent);
            base.OnDragEnter(drgevent);
        }

        /// <summary>
        /// Returns the pixel height needed to show every row without a vertical scroll bar. The
        /// height is computed against an unbounded rectangle, and the horizontal scroll bar's
        /// height is added when the bar is shown. Whether the bar is shown is read from GridView's
        /// non-public scrollInfo field by reflection. The view info is cleared afterwards so the
        /// grid computes it again for normal painting.
        /// </summary>
        public int GetRequiredTableHeight()
        {
            GridViewInfo vi = gridView.GetViewInfo() as GridViewInfo;
            FieldInfo fieldInfo = typeof(GridView).GetField("scrollInfo", BindingFlags.NonPublic | BindingFlags.Instance);
            ScrollInfo si = fieldInfo.GetValue(gridView) as ScrollInfo;
            
            int requiredheight = gridControl.DataSource != null ? vi.CalcRealViewHeight(new Rectangle(0, 0, int.MaxValue, int.MaxValue), true) : 10;

            if (si.HScrollVisible)
            {
                requiredheight += si.HScrollRect.Height;
            }

            vi.Clear();
            return requiredheight;
        }

        /// <summary>
        /// Shared by every table: with 3, the value 1.23456 is shown as "1.235".
        /// </summary>
        public static int TableFloatPrecision = 3;
 
        public static string ToStringForTable(double val)
        {
            // NaN values show as an empty cell, not as "NaN".
            if (Double.IsNaN(val)) return string.Empty;
            return val.ToString("f" + TableFloatPrecision.ToString());
        }

        protected override void PrintTo(Graphics printGfx, Rectangle printRect)
        {
            // The base control is printed first, then the grid contents are drawn into the same
            // rectangle.
            base.PrintTo(printGfx, printRect);
            GridPrinter printer = new GridPrinter(gridView, this);
            printer.PrintHelp(printGfx, printRect, tableManager.GridManager.Manager);
        }
	
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The column Name values are what GetDisplayText switches on, and the FieldName values
        /// bind to Phasor properties. Sorting, grouping, filtering and column moving are turned
        /// off, so rows keep the order UpdateDatasource gives them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhasorTable));
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colArrow = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInput = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEff = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPhase = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFreq = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemColorEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            this.repositoryItemColorEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl.EmbeddedNavigator
            // 
            this.gridControl.EmbeddedNavigator.Name = "";
            resources.ApplyResources(this.gridControl, "gridControl");
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1,
            this.repositoryItemSpinEdit1,
            this.repositoryItemColorEdit1,
            this.repositoryItemColorEdit2,
            this.repositoryItemTextEdit1});
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.BestFitMaxRowCount = 2;
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colArrow,
            this.colInput,
            this.colEff,
            this.colPhase,
            this.colFreq});
            this.gridView.DetailHeight = 250;
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView.OptionsCustomization.AllowColumnMoving = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridView.OptionsFilter.AllowFilterEditor = false;
            this.gridView.OptionsFilter.AllowMRUFilterList = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this.gridView.OptionsView.ShowGroupPanel = false;
            // 
            // colArrow
            // 
            this.colArrow.Name = "colArrow";
            this.colArrow.OptionsColumn.AllowEdit = false;
            this.colArrow.OptionsColumn.AllowMove = false;
            this.colArrow.OptionsColumn.AllowSize = false;
            this.colArrow.OptionsColumn.FixedWidth = true;
            this.colArrow.OptionsColumn.ReadOnly = true;
            resources.ApplyResources(this.colArrow, "colArrow");
            // 
            // colInput
            // 
            resources.ApplyResources(this.colInput, "colInput");
            this.colInput.FieldName = "Input";
            this.colInput.Name = "colInput";
            this.colInput.OptionsColumn.AllowEdit = false;
            this.colInput.OptionsColumn.AllowMove = false;
            this.colInput.OptionsColumn.ReadOnly = true;
            // 
            // colEff
            // 
            resources.ApplyResources(this.colEff, "colEff");
            this.colEff.FieldName = "CurrentAmplitude";
            this.colEff.Name = "colEff";
            this.colEff.OptionsColumn.AllowEdit = false;
            this.colEff.OptionsColumn.AllowMove = false;
            this.colEff.OptionsColumn.ReadOnly = true;
            // 
            // colPhase
            // 
            resources.ApplyResources(this.colPhase, "colPhase");
            this.colPhase.FieldName = "CurrentPhase";
            this.colPhase.Name = "colPhase";
            this.colPhase.OptionsColumn.AllowEdit = false;
            this.colPhase.OptionsColumn.AllowMove = false;
            this.colPhase.OptionsColumn.ReadOnly = true;
            // 
            // colFreq
            // 
            resources.ApplyResources(this.colFreq, "colFreq");
            this.colFreq.FieldName = "CurrentFrequency";
            this.colFreq.Name = "colFreq";
            this.colFreq.OptionsColumn.AllowEdit = false;
            this.colFreq.OptionsColumn.AllowMove = false;
            this.colFreq.OptionsColumn.ReadOnly = true;
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            this.repositoryItemCheckEdit1.ReadOnly = true;
            // 
            // repositoryItemSpinEdit1
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit1.IsFloatValue = false;
            this.repositoryItemSpinEdit1.Mask.EditMask = resources.GetString("repositoryItemSpinEdit1.Mask.EditMask");
            this.repositoryItemSpinEdit1.MaxValue = new decimal(new int[] {
            4,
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
            // repositoryItemColorEdit1
            // 
            resources.ApplyResources(this.repositoryItemColorEdit1, "repositoryItemColorEdit1");
            this.repositoryItemColorEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemColorEdit1.Name = "repositoryItemColorEdit1";
            // 
            // repositoryItemColorEdit2
            // 
            resources.ApplyResources(this.repositoryItemColorEdit2, "repositoryItemColorEdit2");
            this.repositoryItemColorEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemColorEdit2.Name = "repositoryItemColorEdit2";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl);
            this.Name = "PhasorTable";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
        }
	}
}	
