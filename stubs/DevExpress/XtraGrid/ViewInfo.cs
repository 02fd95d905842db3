// Stand-in for the DevExpress XtraGrid view info and hit info: own code written from the callers in this tree.
// The grid control fills them from what it shows (rows, cells and header rectangles on screen).
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Drawing;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo
    {
        public GridHitInfo() { }
        internal GridHitInfo(GridView view, Point pt) { View = view; HitPoint = pt; }
        public GridView View { get; internal set; }
        public Point HitPoint { get; internal set; }
        public GridHitTest HitTest { get; internal set; }
        public int RowHandle { get; internal set; } = GridControl.InvalidRowHandle;
        public GridColumn Column { get; internal set; }
        public DevExpress.XtraGrid.Views.BandedGrid.GridBand Band { get; internal set; }
        public GridRowInfo RowInfo => View?.GetViewInfo().GetGridRowInfo(RowHandle);
        public bool IsValid => View != null;
        public bool InRow => HitTest == GridHitTest.Row || HitTest == GridHitTest.RowCell || HitTest == GridHitTest.RowIndicator || HitTest == GridHitTest.RowGroupButton || HitTest == GridHitTest.RowPreview;
        public bool InRowCell => HitTest == GridHitTest.RowCell;
        public bool InGroupRow => InRow && View != null && View.IsGroupRow(RowHandle);
        public bool InColumn => HitTest == GridHitTest.Column || HitTest == GridHitTest.ColumnEdge || HitTest == GridHitTest.ColumnButton || HitTest == GridHitTest.ColumnFilterButton;
        public bool InColumnPanel => InColumn || HitTest == GridHitTest.ColumnPanel;
        public bool InBandPanel => HitTest == GridHitTest.Band;
        public override string ToString() => HitTest + " " + RowHandle;
    }

    public class GridViewRects
    {
        public Rectangle Bounds { get; internal set; }
        public Rectangle Client { get; internal set; }
        public Rectangle ColumnPanel { get; internal set; }
        public Rectangle Rows { get; internal set; }
        public Rectangle EmptyRows { get; internal set; }
        public Rectangle BandPanel { get; internal set; }
        public int IndicatorWidth { get; internal set; }
        public int ColumnTotalWidth { get; internal set; }
        public int ColumnPanelWidth { get; internal set; }
    }

    public class GridViewInfo : DevExpress.XtraGrid.Views.Base.ViewInfo.BaseViewInfo
    {
        public GridViewInfo(GridView view) : base(view) { }
        public new GridView View => (GridView)base.View;
        public GridViewRects ViewRects { get; } = new GridViewRects();
        public GridRowInfoCollection RowsInfo { get; } = new GridRowInfoCollection();
        public GridColumnsInfo ColumnsInfo { get; } = new GridColumnsInfo();
        public override Rectangle Bounds => ViewRects.Bounds;
        public AppearanceObject PaintAppearance => View.Appearance.Row;
        /// <summary>
        /// IsReady is fixed at true here, so callers never wait for a layout pass; in DevExpress it
        /// stays false until the view info has been calculated.
        /// </summary>
        public bool IsReady => true;

        public GridCellInfo GetGridCellInfo(int rowHandle, GridColumn column) => GetGridRowInfo(rowHandle)?.Cells.Find(c => c.Column == column);
        public GridCellInfo GetGridCellInfo(GridHitInfo hi) => GetGridCellInfo(hi.RowHandle, hi.Column);
        public GridRowInfo GetGridRowInfo(int rowHandle) => RowsInfo.Find(r => r.RowHandle == rowHandle);
        public int CalcRealViewHeight(Rectangle viewRect) => CalcRealViewHeight(viewRect, false);
        public int CalcRealViewHeight(Rectangle viewRect, bool allRows)
        {
            int rows = 0;
            if (allRows && View.GridControl != null) rows = View.RowCount * View.RowHeightOf(0);
            else foreach (GridRowInfo r in RowsInfo) rows += r.Bounds.Height;
            return ViewRects.ColumnPanel.Height + rows + 2;
        }
        public void Clear() { RowsInfo.Clear(); ColumnsInfo.Clear(); }
    }

    public class GridRowInfoCollection : List<GridRowInfo> { }

    public class GridColumnsInfo : List<GridColumnInfoArgs>
    {
        public GridColumnInfoArgs this[GridColumn column] => Find(c => c.Column == column);
    }

    public class GridRowInfo : StyleObjectInfoArgs
    {
        public GridRowInfo(GridView view, int rowHandle, Rectangle bounds) : base(null, bounds, new AppearanceObject(view.Appearance.Row)) { View = view; RowHandle = rowHandle; }
        public GridView View { get; }
        public int RowHandle { get; }
        public int VisibleIndex { get; internal set; }
        public int Level => View.GetRowLevel(RowHandle);
        public Rectangle DataBounds => new Rectangle(Bounds.Left + IndicatorRect.Width, Bounds.Top, Math.Max(Bounds.Width - IndicatorRect.Width, 0), Bounds.Height);
        public Rectangle IndicatorRect { get; internal set; }
        public Rectangle IndentRect => new Rectangle(DataBounds.Left, Bounds.Top, Level * 16, Bounds.Height);
        public List<GridCellInfo> Cells { get; } = new List<GridCellInfo>();
        public bool IsGroupRow => View.IsGroupRow(RowHandle);
    }

    public class GridDataRowInfo : GridRowInfo
    {
        public GridDataRowInfo(GridView view, int rowHandle, Rectangle bounds) : base(view, rowHandle, bounds) { }
    }

    public class GridGroupRowInfo : GridRowInfo
    {
        public GridGroupRowInfo(GridView view, int rowHandle, Rectangle bounds, string groupText) : base(view, rowHandle, bounds) { GroupText = groupText; }
        public string GroupText { get; set; }
        public object EditValue => View.GetGroupRowValue(RowHandle);
        public GridColumn Column => View.GroupedColumns.Count > Level ? View.GroupedColumns[Level] : null;
        public Rectangle ButtonBounds => new Rectangle(IndentRect.Right + 2, Bounds.Top + (Bounds.Height - 9) / 2, 9, 9);
        public new Rectangle DataBounds => Rectangle.FromLTRB(ButtonBounds.Right + 4, Bounds.Top, Bounds.Right, Bounds.Bottom);
    }

    public class GridCellInfo
    {
        public GridCellInfo(GridView view, int rowHandle, GridColumn column, Rectangle bounds, object cellValue, string displayText)
        { View = view; RowHandle = rowHandle; Column = column; Bounds = bounds; CellValue = cellValue; DisplayText = displayText; }
        public GridView View { get; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public Rectangle Bounds { get; }
        public object CellValue { get; }
        public string DisplayText { get; }
        public GridRowInfo RowInfo { get; internal set; }
        public AppearanceObject Appearance => Column?.AppearanceCell;
        public GridViewInfo ViewInfo => View.GetViewInfo();
    }

    public class GridColumnInfoArgs : StyleObjectInfoArgs
    {
        public GridColumnInfoArgs(GridColumn column, Rectangle bounds) : base(null, bounds, column?.AppearanceHeader ?? new AppearanceObject()) { Column = column; Type = column == null ? GridColumnInfoType.Indicator : GridColumnInfoType.Column; }
        public GridColumn Column { get; }
        public GridColumnInfoType Type { get; internal set; }
        public string Caption => Column?.GetCaption() ?? "";
    }

    // Arguments of a row indicator cell: the handler sets the text shown and may change the image (the focus arrow is 0).
    public class IndicatorObjectInfoArgs : StyleObjectInfoArgs
    {
        public IndicatorObjectInfoArgs(Rectangle bounds, AppearanceObject appearance) : base(null, bounds, new AppearanceObject(appearance)) { }
        public string DisplayText { get; set; } = "";
        public int ImageIndex { get; set; } = -1;
        public System.Windows.Forms.ImageList Images { get; set; }
        public int RowHandle { get; internal set; }
    }
}
