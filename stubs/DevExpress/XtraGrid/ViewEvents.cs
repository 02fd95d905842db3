// Stand-in for the DevExpress XtraGrid view events: own code written from the callers in this tree.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract partial class ColumnView
    {
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        internal protected virtual void OnFocusedRowChanged(FocusedRowChangedEventArgs e) => FocusedRowChanged?.Invoke(this, e);
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        internal protected virtual void OnFocusedColumnChanged(FocusedColumnChangedEventArgs e) => FocusedColumnChanged?.Invoke(this, e);
        public event CellValueChangedEventHandler CellValueChanged;
        internal protected virtual void OnCellValueChanged(CellValueChangedEventArgs e) => CellValueChanged?.Invoke(this, e);
        public event CellValueChangedEventHandler CellValueChanging;
        internal protected virtual void OnCellValueChanging(CellValueChangedEventArgs e) => CellValueChanging?.Invoke(this, e);
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        internal protected virtual void OnCustomColumnDisplayText(CustomColumnDisplayTextEventArgs e) => CustomColumnDisplayText?.Invoke(this, e);
        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        internal protected virtual void OnCustomUnboundColumnData(CustomColumnDataEventArgs e) => CustomUnboundColumnData?.Invoke(this, e);
        public event CustomColumnSortEventHandler CustomColumnSort;
        internal protected virtual void OnCustomColumnSort(CustomColumnSortEventArgs e) => CustomColumnSort?.Invoke(this, e);
        public event RowFilterEventHandler CustomRowFilter;
        internal protected virtual void OnCustomRowFilter(RowFilterEventArgs e) => CustomRowFilter?.Invoke(this, e);
        public event ValidateRowEventHandler ValidateRow;
        internal protected virtual void OnValidateRow(ValidateRowEventArgs e) => ValidateRow?.Invoke(this, e);
        public event InvalidRowExceptionEventHandler InvalidRowException;
        internal protected virtual void OnInvalidRowException(InvalidRowExceptionEventArgs e) => InvalidRowException?.Invoke(this, e);
        public event SelectionChangedEventHandler SelectionChanged;
        internal protected virtual void OnSelectionChanged(SelectionChangedEventArgs e) => SelectionChanged?.Invoke(this, e);
        public event CancelEventHandler ShowingEditor;
        internal protected virtual void OnShowingEditor(CancelEventArgs e) => ShowingEditor?.Invoke(this, e);
        public event EventHandler ShownEditor;
        internal protected virtual void OnShownEditor(EventArgs e) => ShownEditor?.Invoke(this, e);
        public event EventHandler HiddenEditor;
        internal protected virtual void OnHiddenEditor(EventArgs e) => HiddenEditor?.Invoke(this, e);
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        internal protected virtual void OnValidatingEditor(BaseContainerValidateEditorEventArgs e) => ValidatingEditor?.Invoke(this, e);
        public event InvalidValueExceptionEventHandler InvalidValueException;
        internal protected virtual void OnInvalidValueException(InvalidValueExceptionEventArgs e) => InvalidValueException?.Invoke(this, e);
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        internal protected virtual void OnCustomDrawCell(RowCellCustomDrawEventArgs e) => CustomDrawCell?.Invoke(this, e);
        public event DragObjectDropEventHandler DragObjectDrop;
        internal protected virtual void OnDragObjectDrop(DragObjectDropEventArgs e) => DragObjectDrop?.Invoke(this, e);
        /// <summary>
        /// DragObjectStart has no raising method in this stub, so nothing here fires it, unlike
        /// DevExpress, whose grid view raises it when the user starts dragging an object such as a
        /// column header.
        /// </summary>
        public event DragObjectStartEventHandler DragObjectStart;
        public event EventHandler StartSorting;
        internal protected virtual void OnStartSorting(EventArgs e) => StartSorting?.Invoke(this, e);
        public event EventHandler EndSorting;
        internal protected virtual void OnEndSorting(EventArgs e) => EndSorting?.Invoke(this, e);
        public event ColumnEventHandler ColumnWidthChanged;
        internal protected virtual void OnColumnWidthChanged(ColumnEventArgs e) => ColumnWidthChanged?.Invoke(this, e);
        public event EventHandler DataSourceChanged;
        internal protected virtual void OnDataSourceChanged(EventArgs e) => DataSourceChanged?.Invoke(this, e);
        public event EventHandler Click;
        internal protected virtual void OnClick(EventArgs e) => Click?.Invoke(this, e);
        public event EventHandler DoubleClick;
        internal protected virtual void OnDoubleClick(EventArgs e) => DoubleClick?.Invoke(this, e);
        public event MouseEventHandler MouseDown;
        internal protected virtual void OnMouseDown(MouseEventArgs e) => MouseDown?.Invoke(this, e);
        public event MouseEventHandler MouseUp;
        internal protected virtual void OnMouseUp(MouseEventArgs e) => MouseUp?.Invoke(this, e);
        public event MouseEventHandler MouseMove;
        internal protected virtual void OnMouseMove(MouseEventArgs e) => MouseMove?.Invoke(this, e);
        public event KeyEventHandler KeyDown;
        internal protected virtual void OnKeyDown(KeyEventArgs e) => KeyDown?.Invoke(this, e);
        public event KeyEventHandler KeyUp;
        internal protected virtual void OnKeyUp(KeyEventArgs e) => KeyUp?.Invoke(this, e);
        public event KeyPressEventHandler KeyPress;
        internal protected virtual void OnKeyPress(KeyPressEventArgs e) => KeyPress?.Invoke(this, e);
        public event EventHandler GotFocus;
        internal protected virtual void OnGotFocus(EventArgs e) => GotFocus?.Invoke(this, e);
        public event EventHandler LostFocus;
        internal protected virtual void OnLostFocus(EventArgs e) => LostFocus?.Invoke(this, e);

        protected void CopyEvents(ColumnView src)
        {
            FocusedRowChanged = src.FocusedRowChanged;
            FocusedColumnChanged = src.FocusedColumnChanged;
            CellValueChanged = src.CellValueChanged;
            CellValueChanging = src.CellValueChanging;
            CustomColumnDisplayText = src.CustomColumnDisplayText;
            CustomUnboundColumnData = src.CustomUnboundColumnData;
            CustomColumnSort = src.CustomColumnSort;
            CustomRowFilter = src.CustomRowFilter;
            ValidateRow = src.ValidateRow;
            InvalidRowException = src.InvalidRowException;
            SelectionChanged = src.SelectionChanged;
            ShowingEditor = src.ShowingEditor;
            ShownEditor = src.ShownEditor;
            HiddenEditor = src.HiddenEditor;
            ValidatingEditor = src.ValidatingEditor;
            InvalidValueException = src.InvalidValueException;
            CustomDrawCell = src.CustomDrawCell;
            DragObjectDrop = src.DragObjectDrop;
            DragObjectStart = src.DragObjectStart;
            StartSorting = src.StartSorting;
            EndSorting = src.EndSorting;
            ColumnWidthChanged = src.ColumnWidthChanged;
            DataSourceChanged = src.DataSourceChanged;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        public event RowIndicatorCustomDrawEventHandler CustomDrawRowIndicator;
        internal protected virtual void OnCustomDrawRowIndicator(RowIndicatorCustomDrawEventArgs e) => CustomDrawRowIndicator?.Invoke(this, e);
        public event RowObjectCustomDrawEventHandler CustomDrawGroupRow;
        internal protected virtual void OnCustomDrawGroupRow(RowObjectCustomDrawEventArgs e) => CustomDrawGroupRow?.Invoke(this, e);
        public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;
        internal protected virtual void OnCustomDrawColumnHeader(ColumnHeaderCustomDrawEventArgs e) => CustomDrawColumnHeader?.Invoke(this, e);
        public event RowStyleEventHandler RowStyle;
        internal protected virtual void OnRowStyle(RowStyleEventArgs e) => RowStyle?.Invoke(this, e);
        public event RowCellStyleEventHandler RowCellStyle;
        internal protected virtual void OnRowCellStyle(RowCellStyleEventArgs e) => RowCellStyle?.Invoke(this, e);
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        internal protected virtual void OnPopupMenuShowing(PopupMenuShowingEventArgs e) => PopupMenuShowing?.Invoke(this, e);
        public event InitNewRowEventHandler InitNewRow;
        internal protected virtual void OnInitNewRow(InitNewRowEventArgs e) => InitNewRow?.Invoke(this, e);
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        internal protected virtual void OnCustomRowCellEdit(CustomRowCellEditEventArgs e) => CustomRowCellEdit?.Invoke(this, e);
        public event CustomRowCellEditEventHandler CustomRowCellEditForEditing;
        internal protected virtual void OnCustomRowCellEditForEditing(CustomRowCellEditEventArgs e) => CustomRowCellEditForEditing?.Invoke(this, e);
        public event RowHeightEventHandler CalcRowHeight;
        internal protected virtual void OnCalcRowHeight(RowHeightEventArgs e) => CalcRowHeight?.Invoke(this, e);
        public event RowEventHandler GroupRowExpanded;
        internal protected virtual void OnGroupRowExpanded(RowEventArgs e) => GroupRowExpanded?.Invoke(this, e);
        public event RowEventHandler GroupRowCollapsed;
        internal protected virtual void OnGroupRowCollapsed(RowEventArgs e) => GroupRowCollapsed?.Invoke(this, e);
        public event RowAllowEventHandler GroupRowExpanding;
        internal protected virtual void OnGroupRowExpanding(RowAllowEventArgs e) => GroupRowExpanding?.Invoke(this, e);
        public event RowAllowEventHandler GroupRowCollapsing;
        internal protected virtual void OnGroupRowCollapsing(RowAllowEventArgs e) => GroupRowCollapsing?.Invoke(this, e);
        public event MasterRowEmptyEventHandler MasterRowEmpty;
        internal protected virtual void OnMasterRowEmpty(MasterRowEmptyEventArgs e) => MasterRowEmpty?.Invoke(this, e);
        public event MasterRowGetChildListEventHandler MasterRowGetChildList;
        internal protected virtual void OnMasterRowGetChildList(MasterRowGetChildListEventArgs e) => MasterRowGetChildList?.Invoke(this, e);
        public event MasterRowGetLevelDefaultViewEventHandler MasterRowGetLevelDefaultView;
        internal protected virtual void OnMasterRowGetLevelDefaultView(MasterRowGetLevelDefaultViewEventArgs e) => MasterRowGetLevelDefaultView?.Invoke(this, e);
        public event MasterRowGetRelationCountEventHandler MasterRowGetRelationCount;
        internal protected virtual void OnMasterRowGetRelationCount(MasterRowGetRelationCountEventArgs e) => MasterRowGetRelationCount?.Invoke(this, e);
        public event MasterRowGetRelationNameEventHandler MasterRowGetRelationName;
        internal protected virtual void OnMasterRowGetRelationName(MasterRowGetRelationNameEventArgs e) => MasterRowGetRelationName?.Invoke(this, e);

        new void CopyEvents(GridView src)
        {
            base.CopyEvents(src);
            CustomDrawRowIndicator = src.CustomDrawRowIndicator;
            CustomDrawGroupRow = src.CustomDrawGroupRow;
            CustomDrawColumnHeader = src.CustomDrawColumnHeader;
            RowStyle = src.RowStyle;
            RowCellStyle = src.RowCellStyle;
            PopupMenuShowing = src.PopupMenuShowing;
            InitNewRow = src.InitNewRow;
            CustomRowCellEdit = src.CustomRowCellEdit;
            CustomRowCellEditForEditing = src.CustomRowCellEditForEditing;
            CalcRowHeight = src.CalcRowHeight;
            GroupRowExpanded = src.GroupRowExpanded;
            GroupRowCollapsed = src.GroupRowCollapsed;
            GroupRowExpanding = src.GroupRowExpanding;
            GroupRowCollapsing = src.GroupRowCollapsing;
            MasterRowEmpty = src.MasterRowEmpty;
            MasterRowGetChildList = src.MasterRowGetChildList;
            MasterRowGetLevelDefaultView = src.MasterRowGetLevelDefaultView;
            MasterRowGetRelationCount = src.MasterRowGetRelationCount;
            MasterRowGetRelationName = src.MasterRowGetRelationName;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract partial class ColumnView
    {
        public event EventHandler ColumnFilterChanged;
        internal protected virtual void OnColumnFilterChanged(EventArgs e) => ColumnFilterChanged?.Invoke(this, e);
        public event RowAllowEventHandler BeforeLeaveRow;
        internal protected virtual void OnBeforeLeaveRow(RowAllowEventArgs e) => BeforeLeaveRow?.Invoke(this, e);
        public event EventHandler MouseLeave;
        internal protected virtual void OnMouseLeave(EventArgs e) => MouseLeave?.Invoke(this, e);
        public event CustomDrawEventHandler CustomDrawEmptyForeground;
        internal protected virtual void OnCustomDrawEmptyForeground(CustomDrawEventArgs e) => CustomDrawEmptyForeground?.Invoke(this, e);
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        public event EventHandler EndGrouping;
        internal protected virtual void OnEndGrouping(EventArgs e) => EndGrouping?.Invoke(this, e);
        public event CustomSummaryEventHandler CustomSummaryCalculate;
        internal protected virtual void OnCustomSummaryCalculate(CustomSummaryEventArgs e) => CustomSummaryCalculate?.Invoke(this, e);
    }
}
