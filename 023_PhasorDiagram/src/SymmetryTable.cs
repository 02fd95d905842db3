/*
 * Shows one read-only grid row per symmetry function, with amplitude, phase and ratio for U1 to
 * U3. UpdateDatasource builds the rows from the table manager's GridManager. After that,
 * UpdateValues only invalidates a row. The custom-draw handler then rebuilds each cell's text from
 * the row's current properties through GetDisplayText, and the cell style handler colours cells
 * through GetColor. Drag events go to GridManager, GetRequiredTableHeight measures the content,
 * and printing is handed to GridPrinter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.View.Utility;
using cytaRio.Shared.PQU;

namespace PhasorDiagram {
	internal partial class SymmetryTable : CustomPrintUserControlChild, ITable {
		/// <summary>
		/// Number of decimals used by ToStringForTable through the format "f" plus this value. With
		/// 3, 1.23456 gives "1.235". It is static, so a change affects every table.
		/// </summary>
		public static int TableFloatPrecision = 3;

		public SymmetryTable(TableManager tableManager) {
			InitializeComponent();

			AllowDrop = true;

			this.gridControl.Dock = DockStyle.Fill;

			this.tableManager = tableManager;
			this.datasource = new List<SymmRow>();
			// The grid is bound to the same list that UpdateDatasource fills later.
			this.gridControl.DataSource = datasource;

			// Every new SymmetryTable overwrites this shared static, so the latest instance
			// decides the arrow colour for all rows.
			SymmRow.ForeColor = this.gridView.Appearance.Row.ForeColor;

			InitHandlers();
		}

		private void InitHandlers() {
			this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(gridView_CustomDrawCell);
			this.gridView.RowCellStyle += new RowCellStyleEventHandler(gridView_RowCellStyle);
		}

		private TableManager tableManager;
		private List<SymmRow> datasource;

		#region datasource
		public void UpdateDatasource() {
			// Rows are built only while the list is empty, so later calls do nothing and the row
			// set stays fixed.
			if (this.datasource.Count == 0) {
				// clear out grid to avoid exceptions
				this.gridControl.DataSource = null;

				var input = GraphPowerManager.GetInput(this.tableManager.GridManager.ActiveGraphType);
				
				var symmetryFunctions = SymmetryVector.GetSymmetryFunctions();
				foreach (var symmetryFunction in symmetryFunctions) {
					SymmetryVector.ConvertFunctionToSymmetryValue(symmetryFunction);
					var row = this.CreateSymmRow(symmetryFunction);
					// A function with a missing vector gets no row, so the list can hold fewer
					// rows than there are functions.
					if (row != null) {
						this.datasource.Add(row);
					}
				}

				// Rebinding after the list is filled lets the grid pick up the new rows.
				this.gridControl.DataSource = this.datasource;
			}
		}

		private SymmRow CreateSymmRow(PQUAnalogSignalFunction symmetryFunction) {
			var u1 = this.tableManager.GridManager.GetSymmetryVector(PQUInput.U1, symmetryFunction);
			var u2 = this.tableManager.GridManager.GetSymmetryVector(PQUInput.U2, symmetryFunction);
			var u3 = this.tableManager.GridManager.GetSymmetryVector(PQUInput.U3, symmetryFunction);

			SingleValue ratioValue = null;
			// Only UactiveRatio and UreactiveRatio get a ratio source, the positive and negative
			// symmetry ratio. Every other function keeps null, which leaves the ratio cell blank.
			if (symmetryFunction == PQUAnalogSignalFunction.UactiveRatio) {
				ratioValue = this.tableManager.GridManager.GetSingleValue(PQUInput.PhasorDiagram, PQUAnalogSignalFunction.SymmetryRatioPositive);
			} else if (symmetryFunction == PQUAnalogSignalFunction.UreactiveRatio) {
				ratioValue = this.tableManager.GridManager.GetSingleValue(PQUInput.PhasorDiagram, PQUAnalogSignalFunction.SymmetryRatioNegative);
			}

			// All three vectors are required, while the ratio value may be null.
			if (u1 == null || u2 == null || u3 == null)
				return null;

			return new SymmRow(u1, u2, u3, ratioValue);
		}

		public void UpdateValues(PQUAnalogSignalFunction function) {
			var index = GetDatasourceIndex(function);
			// -1 means no row has this function, so nothing is redrawn. Redrawing a row makes
			// CustomDrawCell read fresh values.
			if (index < 0) return;

			var row = this.gridView.GetRowHandle(index);
			if (this.gridView.IsValidRowHandle(row)) {
				this.gridView.InvalidateRow(row);
			}
		}

		private int GetDatasourceIndex(PQUAnalogSignalFunction function) {
			for (int i = 0; i < this.datasource.Count; i++) {
				// If several rows share a function, the first one wins.
				if (this.datasource[i].Function == function) {
					return i;
				}
			}
			return -1;
		}
		#endregion

		#region paint
		private void gridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e) {
			var row = this.gridView.GetRow(e.RowHandle) as SymmRow;
			if (row == null)
				return;

			// Text is computed on every paint, so invalidating a row is enough to show new values.
			e.DisplayText = GetDisplayText(this.gridView, e.RowHandle, e.Column);

			if (e.Column == colArrow) {
				// Passing qU makes GetArrowColor return SymmRow.ForeColor.
				PhasorTable.PaintArrowInCell(this.tableManager.GridManager.Manager, row, PQUInput.qU, e.Graphics, e.Bounds);
			}
		}

		public string GetDisplayText(GridView gridView, int rowHandle, DevExpress.XtraGrid.Columns.GridColumn col) {
			string text = string.Empty;
			var row = gridView.GetRow(rowHandle) as SymmRow;
			if (row == null)
				return text;

			// Columns are matched by their Name string, so renaming a designer column leaves its
			// cells empty.
			if (col.Name == "colFunction") {
				text = cytaRio.Shared.EnumUtilityShared.GetStringByEnum(row.SymmetryValue);
			} else if (col.Name == "colEffU1") {
				text = ToStringForTable(row.CurrentAmplitudeU1);
				string unit = row.U1.Unit;
				if (!string.IsNullOrEmpty(unit))
					text = text + " " + unit;
			} else if (col.Name == "colEffU2") {
				text = ToStringForTable(row.CurrentAmplitudeU2);
				string unit = row.U2.Unit;
				if (!string.IsNullOrEmpty(unit))
					text = text + " " + unit;
			} else if (col.Name == "colEffU3") {
				text = ToStringForTable(row.CurrentAmplitudeU3);
				string unit = row.U3.Unit;
				if (!string.IsNullOrEmpty(unit))
					text = text + " " + unit;
			} else if (col.Name == "colPhaseU1") {
				// Converts the phase from radians to degrees and moves negative angles into 0 to
				// 360. For example, -π/2 gives -90, which becomes 270.
				double val = (row.CurrentPhaseU1 / Math.PI) * 180.0;
				if (val < 0)
					val += 360;
				text = ToStringForTable(val);
			} else if (col.Name == "colPhaseU2") {
				double val = (row.CurrentPhaseU2 / Math.PI) * 180.0;
				if (val < 0)
					val += 360;
				text = ToStringForTable(val);
			} else if (col.Name == "colPhaseU3") {
				double val = (row.CurrentPhaseU3 / Math.PI) * 180.0;
				if (val < 0)
					val += 360;
				text = ToStringForTable(val);
			} else if (col.Name == "colRatios") {
				text = ToStringForTable(row.CurrentSymmetryRatio);
			}
			return text;
		}

		public Color GetColor(DevExpress.XtraGrid.Columns.GridColumn col, int rowHandle) {
			var index = this.gridView.GetDataSourceRowIndex(rowHandle);
			// The row handle is mapped to a list index. A handle outside the list gets
			// Color.Empty, which keeps the default colour.
			if ((index < 0) || (index >= this.datasource.Count))
				return Color.Empty;

			if ((col == colEffU1) || (col == colPhaseU1)) {
				return this.datasource[index].U1.Color;
			} else if ((col == colEffU2) || (col == colPhaseU2)) {
				return this.datasource[index].U2.Color;
			} else if ((col == colEffU3) || (col == colPhaseU3)) {
				return this.datasource[index].U3.Color;
			}

			return Color.Empty;
		}

		private void gridView_RowCellStyle(object sender, RowCellStyleEventArgs e) {
			var color = GetColor(e.Column, e.RowHandle);
			// Only amplitude and phase cells get their vector's colour. Other columns keep the
			// grid's appearance.
			if (!color.IsEmpty) {
				e.Appearance.ForeColor = color;
			}
		}
		#endregion

		#region dragdrop
		protected override void OnDragDrop(DragEventArgs drgevent) {
			// GridManager handles the drop before the base control raises its event.
			this.tableManager.GridManager.OnDragDrop(drgevent);
			base.OnDragDrop(drgevent);
		}

		protected override void OnDragEnter(DragEventArgs drgevent) {
			this.tableManager.GridManager.OnDragEnter(drgevent);
			base.OnDragEnter(drgevent);
		}
		#endregion

		#region Content Size
		public int GetRequiredTableHeight() {
			var viewType = this.gridView.GetType();
			var viewInfo = this.gridView.GetViewInfo() as GridViewInfo;

			// Reads the grid's non-public "scrollInfo" field through reflection, so this depends
			// on the grid library's internal field name.
			var field = typeof(GridView).GetField("scrollInfo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			var scrollInfo = field.GetValue(this.gridView) as DevExpress.XtraGrid.Scrolling.ScrollInfo;

			// Measuring inside an unbounded rectangle gives the full content height. When no data
			// source is bound, a fixed height of 10 is used instead.
			int height = (this.gridControl.DataSource != null) ? viewInfo.CalcRealViewHeight(new Rectangle(0, 0, int.MaxValue, int.MaxValue), true) : 10;
			if (scrollInfo.HScrollVisible) {
				// add width of horizontal scroll bar if it's visible
				height += scrollInfo.HScrollRect.Height;
			}
			viewInfo.Clear();

			return height;
		}

		#endregion

		#region static stuff
		public static string ToStringForTable(double val) {
			// A missing value, such as a row without a ratio, is shown as empty text.
			if (double.IsNaN(val))
				return string.Empty;

			return val.ToString("f" + TableFloatPrecision);
		}
		#endregion

		#region print
		protected override void PrintTo(Graphics printGfx, Rectangle printRect) {
			base.PrintTo(printGfx, printRect);

			// GridPrinter draws this grid into the print rectangle after the base class has
			// printed.
			GridPrinter gridPrinter = new GridPrinter(this.gridView, this);
			gridPrinter.PrintHelp(printGfx, printRect, this.tableManager.GridManager.Manager);
		}
		#endregion

	}
}
