/*
 * Shows, for each curve item, its value at the interactive marker's tick in a read-only DevExpress
 * grid, and can redraw that grid onto a print surface. UpdateRows rebuilds the bound rows list
 * from the item list and chooses whether the X or the Phase column is visible. UpdateValues then
 * refreshes Y, and phase in PQU view, from the AcManager and repaints the affected cells. Cell
 * text comes from CustomColumnDisplayText, which maps each column's Tag to a row property and
 * formats numbers. Print calls that same handler, so printed text matches the screen.
 */
using DevExpress.XtraGrid.Views.Base;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using qualelia;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Columns;

namespace FlexibleDiagram
{
  class MarkerGrid : UserControl
  {
    /// <summary>
    /// Entry point to the AbManager, AcManager, MarkerManager, view and resources this control
    /// reads; it is set only in the constructor.
    /// </summary>
    private Manager manager;

    /// <summary>
    /// Bound as the grid's data source in the constructor; the same list is only cleared and
    /// refilled, so the binding stays valid, and RefreshDataSource has to run after each refill.
    /// </summary>
    private List<MarkerGridRow> rows;

    private System.ComponentModel.IContainer components;
    protected RepositoryItemTextEdit repositoryItemTextEdit1;
    private GridColumn colName;
    private GridColumn colX1;
    private GridColumn colY1;
    private GridView gridView;
    private GridControl grid;
    private ToolTip toolTip;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
    private DevExpress.XtraGrid.Columns.GridColumn colCurve;
    private GridColumn colPhase;

    public MarkerGrid(Manager manager)
    {
      this.manager = manager;

      rows = new List<MarkerGridRow>();
      InitializeComponent();

      // Must follow InitializeComponent, which creates the columns; the display handler and
      // InvalidateColumn find columns by these tags, not by name.
      colCurve.Tag = MarkerGridColType.Curve;
      colName.Tag = MarkerGridColType.XLabel;
      colX1.Tag = MarkerGridColType.X;
      colY1.Tag = MarkerGridColType.Y;
      colPhase.Tag = MarkerGridColType.Phase;

      grid.DataSource = rows;
    }

    public void UpdateColors()
    {
      // Forces a relayout and repaint so gridView_RowStyle runs again and picks up current item
      // colours from AcManager.
      gridView.LayoutChanged();
    }

    public void UpdateRows(List<IItem> allItems)
    {
      // Rows are rebuilt from scratch, so earlier values are lost: Y reads 0 and Phase NaN until
      // UpdateValues runs.
      rows.Clear();

      // ItemIndex is i, the position in allItems counting non-curve items too; for items [cursor,
      // curveA, curveB] the rows get ItemIndex 1 and 2, the index later passed to AcManager.
      for (int i = 0; i < allItems.Count; i++)
      {
        ItemCurve ic = allItems[i] as ItemCurve;
        if (ic == null)
          continue;

        int tickIndex = manager.MarkerManager.MarkerTickIndex;
        DoubleTick tick = GetDoubleTick(tickIndex);

        // A curve is skipped when no interactive tick exists at the marker index.
        if (tick == null) continue;

        MarkerGridRow row = new MarkerGridRow(i, tick, ic.LegendName, manager.View.Host);
        rows.Add(row);
      }

      // In PQU view Phase replaces X; UpdateValues makes the same choice when picking which column
      // to repaint.
      colX1.Visible = !manager.View.PQUView;
      colPhase.Visible = manager.View.PQUView;

      grid.RefreshDataSource();
    }

    private DoubleTick GetDoubleTick(int markerTickIndex)
    {
      DoubleTick tick = manager.AbManager.GetInteractiveDoubleTick(markerTickIndex);
      return tick;
    }

    /// <summary>
    /// Leaves every row unchanged when the marker's base value is NaN or no tick exists at the
    /// index. Otherwise each row's Y is read from AcManager at that base value, the new tick is
    /// stored so XLabel and X follow the marker, and phase is read only in PQU view.
    /// </summary>
    public void UpdateValues()
    {
      bool isPQU = manager.View.PQUView;

      int tickIndex = manager.MarkerManager.MarkerTickIndex;
      double baseValue = manager.AbManager.GetInteractiveTickBaseValue(tickIndex);

      if (Double.IsNaN(baseValue))
        return;

      DoubleTick tick = manager.AbManager.GetInteractiveDoubleTick(tickIndex);

      if (tick == null)
        return;

      foreach (MarkerGridRow row in rows)
      {
        row.Y = manager.AcManager.GetFrontValue(row.ItemIndex, baseValue);
        row.Tick = tick;

        if (isPQU)
          row.Phase = manager.AcManager.GetFrontPhaseValue(row.ItemIndex, baseValue);
      }

      // Only cells are repainted, not the data source; XLabel is always repainted because the new
      // tick changes it.
      InvalidateColumn(MarkerGridColType.XLabel);
      InvalidateColumn(MarkerGridColType.Y);
      if (isPQU)
        InvalidateColumn(MarkerGridColType.Phase);
      else
        InvalidateColumn(MarkerGridColType.X);
    }

    /// <summary>
    /// Takes the first column whose Tag equals colType and returns quietly if none matches. It then
    /// walks visible rows from TopRowIndex with GetNextVisibleRow until int.MinValue, turns each
    /// visible index into a row handle, and invalidates just that one cell.
    /// </summary>
    private void InvalidateColumn(MarkerGridColType colType)
    {
      GridColumn col = null;
      foreach (GridColumn c in gridView.Columns)
      {
        if ((c.Tag is MarkerGridColType) && ((MarkerGridColType)c.Tag == colType))
        {
          col = c;
          break;
        }
      }
      if (col == null)
        return;

      int iRowHandle = gridView.TopRowIndex;
      while (iRowHandle != int.MinValue)
      {
        gridView.InvalidateRowCell(gridView.GetVisibleRowHandle(iRowHandle), col);
        iRowHandle = gridView.GetNextVisibleRow(iRowHandle);
      }
    }

    /// <summary>
    /// Decimal places for every number the grid shows or prints; because it is static, a change
    /// applies to all MarkerGrid instances.
    /// </summary>
    public static int TableFloatPrecision = 6;

    private void gridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
    {
      // Row indexes past the end of the list keep their default text.
      if (e.ListSourceRowIndex >= rows.Count)
        return;

      // A Tag that is not a MarkerGridColType, or any other exception, leaves the default text in
      // place.
      try
      {
        switch ((MarkerGridColType)e.Column.Tag)
        {
          case MarkerGridColType.Curve:
            e.DisplayText = rows[e.ListSourceRowIndex].CurveName;
            break;
          case MarkerGridColType.XLabel:
            e.DisplayText = rows[e.ListSourceRowIndex].XLabel;
            break;
          case MarkerGridColType.X:
            e.DisplayText = ToStringForTable(rows[e.ListSourceRowIndex].X);
            break;
          case MarkerGridColType.Y:
            e.DisplayText = ToStringForTable(rows[e.ListSourceRowIndex].Y);
            break;
          case MarkerGridColType.Phase:
            // Phase is stored in radians and shown in degrees: Math.PI / 2 gives 90, shown as
            // 90.000000 at precision 6; NaN gives a blank cell.
            e.DisplayText = ToStringForTable((rows[e.ListSourceRowIndex].Phase / Math.PI * 180));
            break;
        }
      }
      catch (Exception)
      {
      }
    }

    public static string ToStringForTable(double val)
    {
      return ToStringForTable(val, TableFloatPrecision);
    }

    /// <summary>
    /// NaN yields an empty string; other values use fixed-point format, e.g. precision 6 builds
    /// "f6" and 1.5 becomes 1.500000, with the current culture's decimal separator.
    /// </summary>
    public static string ToStringForTable(double val, double floatPrecision)
    {
      if (Double.IsNaN(val))
        return String.Empty;

      return val.ToString("f" + floatPrecision.ToString());
    }

    /// <summary>
    /// Marks the check editor modified and closes it, so a toggled value is committed straight away
    /// rather than when focus leaves the cell.
    /// </summary>
    private void repositoryItemCheckEdit1_EditValueChanged(object sender, EventArgs e)
    {
      DevExpress.XtraEditors.CheckEdit editor = sender as DevExpress.XtraEditors.CheckEdit;
      if (editor == null)
        return;

      editor.IsModified = true;
      gridView.CloseEditor();
    }

    private void gridView_RowStyle(object sender, RowStyleEventArgs e)
    {
      MarkerGridRow gridRow = gridView.GetRow(e.RowHandle) as MarkerGridRow;
      if (gridRow == null)
        return;

      // Selected rows use the same light grey as the designer's FocusedRow colour and other rows
      // are white; text takes the item's own colour from AcManager via ItemIndex.
      if ((e.State & DevExpress.XtraGrid.Views.Base.GridRowCellState.Selected) == DevExpress.XtraGrid.Views.Base.GridRowCellState.Selected)
        e.Appearance.BackColor = Color.FromArgb(225, 225, 225);
      else
        e.Appearance.BackColor = Color.White;

      e.Appearance.ForeColor = manager.AcManager.GetColorOfItem(gridRow.ItemIndex);
    }

    /// <summary>
    /// Client area size in pixels, the same rectangle Print scales from.
    /// </summary>
    public Size PixelSize
    {
      get { return ClientSize; }
    }

    /// <summary>
    /// Redraws the grid's current on-screen layout into printRect: GridViewInfo supplies the
    /// header, column and row rectangles, and printLayout scales them from ClientRectangle to the
    /// printer area. An empty or negative print area draws nothing.
    /// </summary>
    public void Print(Graphics printGfx, Rectangle printRect)
    {
      if (printRect.Width <= 0 || printRect.Height <= 0)
        return;

      // the print layout helps with transforming screen coordinates to the required printer coordinates
      qualelia.View.Utility.ProportionalPrintLayout printLayout
          = new qualelia.View.Utility.ProportionalPrintLayout(this.ClientRectangle, printRect);

      // colors
      // via ensure visibility we make sure that the chart's background color differs from the background
      // of the print margins
      Color bgColor = qualelia.View.Utility.PrintHelper.EnsureVisibility(SystemColors.Control, manager.Res.backColor);
      // the text color defaults to black, or to another color which contrasts highly with the background
      Color textColor = qualelia.View.Utility.PrintHelper.EnsureVisibility(Color.Black, bgColor);
      Brush bgBrush = new SolidBrush(bgColor);
      Brush textBrush = new SolidBrush(textColor);

      Pen gridPen = new Pen(manager.Res.gridColor, 1.0f);

      StringFormat sfLeft = new StringFormat();
      sfLeft.Alignment = StringAlignment.Near;
      sfLeft.LineAlignment = StringAlignment.Center;

      StringFormat sfCenter = new StringFormat();
      sfCenter.Alignment = StringAlignment.Center;
      sfCenter.LineAlignment = StringAlignment.Center;

      // get the view info from gridview. 
      GridViewInfo vi = ((GridView)gridView).GetViewInfo() as GridViewInfo;
      System.Drawing.Rectangle header = vi.ViewRects.ColumnPanel;
      System.Drawing.Rectangle headerr = printLayout.GetRectangle(header);
      // Scaled height of the header plus the row area; used as the height of every column outline
      // and of the outer frame.
      int yBottom = printLayout.GetHeight(header.Height + vi.ViewRects.Rows.Height, true);
      printGfx.FillRectangle(bgBrush, headerr);
      List<Rectangle> columnRects = new List<Rectangle>();
      for (int i = 0; i < vi.ColumnsInfo.Count; i++)
      {
        GridColumnInfoArgs col = vi.ColumnsInfo[i];
        Rectangle columnRect = printLayout.GetRectangle(col.Bounds);
        if (!String.IsNullOrEmpty(col.Caption))
        {
          printGfx.DrawString(col.Caption, col.Appearance.Font, textBrush, columnRect, i == 1 ? sfLeft : sfCenter);
        }
        columnRects.Add(columnRect);
      }

      // The first column's strip only gets the background fill down to yBottom; the row loop below
      // starts at index 1, so no cell text is drawn there.
      printGfx.FillRectangle(bgBrush, new Rectangle(headerr.X, headerr.Y, columnRects[0].Width, yBottom));

      Font font = gridView.Appearance.Row.Font;
      // Only rows present in the view info's RowsInfo are printed.
      foreach (GridRowInfo info in vi.RowsInfo)
      {
        Rectangle rect = printLayout.GetRectangle(info.Bounds);
        Rectangle columnRect = new Rectangle(0, rect.Top, 0, rect.Height);
        for (int i = 1; i < columnRects.Count; i++)
        {
          // Builds the same event args the grid raises and runs the display handler on them; rows
          // past the list end keep the default text and are drawn in black.
          var e = new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs(info.RowHandle,
            vi.ColumnsInfo[i].Column, null);
          gridView_CustomColumnDisplayText(gridView, e);

          columnRect.X = columnRects[i].X;
          columnRect.Width = columnRects[i].Width;
          Brush bru = Brushes.Black;
          if (e.ListSourceRowIndex < rows.Count)
          {
            Color col = manager.AcManager.GetColorOfItem(rows[e.ListSourceRowIndex].ItemIndex);
            bru = manager.ResManager.ManagedBrush(col, false);
          }

          printGfx.DrawString(e.DisplayText, font, bru, columnRect, i == 1 ? sfLeft : sfCenter);
        }
        printGfx.DrawRectangle(gridPen, rect);
      }
      // Column outlines are drawn after the row boxes, at full header-plus-rows height.
      for (int i = 0; i < columnRects.Count; i++)
      {
        Rectangle rect = columnRects[i];
        rect.Height = yBottom;
        printGfx.DrawRectangle(gridPen, rect);
      }

      Rectangle bottomRect = headerr;
      bottomRect.Height = yBottom;
      printGfx.DrawRectangle(gridPen, bottomRect);

      gridPen.Dispose();
      bgBrush.Dispose();
      textBrush.Dispose();

    }

    private void gridView_MouseMove(object sender, MouseEventArgs e)
    {
    }




    #region Designer
    /// <summary>
    /// The designer container owns the tooltip, so disposing it releases that too.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }


    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.grid = new DevExpress.XtraGrid.GridControl();
      this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.colX1 = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colPhase = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colY1 = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colCurve = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
      this.SuspendLayout();
      // 
      // grid
      // 
      this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.grid.Location = new System.Drawing.Point(0, 0);
      this.grid.MainView = this.gridView;
      this.grid.Name = "grid";
      this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemCheckEdit1});
      this.grid.Size = new System.Drawing.Size(626, 248);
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
            this.colName,
            this.colX1,
            this.colPhase,
            this.colY1,
            this.colCurve});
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
      ((DevExpress.XtraGrid.Views.Base.ColumnViewOptionsView)(this.gridView.OptionsView)).ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
      this.gridView.OptionsView.ShowGroupPanel = false;
      this.gridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.gridView_RowStyle);
      this.gridView.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.gridView_CustomColumnDisplayText);
      this.gridView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseMove);
      // 
      // colName
      // 
      this.colName.Caption = "Tick label";
      this.colName.ColumnEdit = this.repositoryItemTextEdit1;
      this.colName.Name = "colName";
      this.colName.OptionsColumn.AllowEdit = false;
      this.colName.OptionsColumn.ReadOnly = true;
      this.colName.ToolTip = null;
      this.colName.UnboundType = DevExpress.Data.UnboundColumnType.String;
      this.colName.Visible = true;
      this.colName.VisibleIndex = 1;
      this.colName.Width = 147;
      // 
      // repositoryItemTextEdit1
      // 
      this.repositoryItemTextEdit1.AutoHeight = false;
      this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
      this.repositoryItemTextEdit1.ReadOnly = true;
      // 
      // colX1
      // 
      this.colX1.AppearanceCell.Options.UseTextOptions = true;
      this.colX1.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.colX1.AppearanceHeader.Options.UseTextOptions = true;
      this.colX1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.colX1.Caption = "X";
      this.colX1.Name = "colX1";
      this.colX1.OptionsColumn.AllowEdit = false;
      this.colX1.OptionsColumn.ReadOnly = true;
      this.colX1.Visible = true;
      this.colX1.VisibleIndex = 2;
      this.colX1.Width = 98;
      // 
      // colPhase
      // 
      this.colPhase.AppearanceCell.Options.UseTextOptions = true;
      this.colPhase.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.colPhase.AppearanceHeader.Options.UseTextOptions = true;
      this.colPhase.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.colPhase.Caption = "Phase (°)";
      this.colPhase.Name = "colPhase";
      this.colPhase.OptionsColumn.AllowEdit = false;
      this.colPhase.OptionsColumn.ReadOnly = true;
      this.colPhase.Visible = true;
      this.colPhase.VisibleIndex = 3;
      this.colPhase.Width = 97;
      // 
      // colY1
      // 
      this.colY1.AppearanceCell.Options.UseTextOptions = true;
      this.colY1.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.colY1.AppearanceHeader.Options.UseTextOptions = true;
      this.colY1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.colY1.Caption = "Y";
      this.colY1.Name = "colY1";
      this.colY1.OptionsColumn.AllowEdit = false;
      this.colY1.OptionsColumn.ReadOnly = true;
      this.colY1.Visible = true;
      this.colY1.VisibleIndex = 4;
      this.colY1.Width = 101;
      // 
      // colCurve
      // 
      this.colCurve.Caption = "Curve";
      this.colCurve.Name = "colCurve";
      this.colCurve.OptionsColumn.AllowEdit = false;
      this.colCurve.OptionsColumn.ReadOnly = true;
      this.colCurve.Visible = true;
      this.colCurve.VisibleIndex = 0;
      this.colCurve.Width = 159;
      // 
      // repositoryItemCheckEdit1
      // 
      this.repositoryItemCheckEdit1.AutoHeight = false;
      this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
      this.repositoryItemCheckEdit1.EditValueChanged += new System.EventHandler(this.repositoryItemCheckEdit1_EditValueChanged);
      // 
      // toolTip
      // 
      this.toolTip.AutoPopDelay = 0;
      this.toolTip.InitialDelay = 0;
      this.toolTip.ReshowDelay = 100;
      this.toolTip.UseAnimation = false;
      this.toolTip.UseFading = false;
      // 
      // MarkerGrid
      // 
      this.Controls.Add(this.grid);
      this.Name = "MarkerGrid";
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
