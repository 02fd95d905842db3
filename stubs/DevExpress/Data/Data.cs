// Stand-in for DevExpress.Data: the enumerations and event types the tree uses (own code, written from the callers).
using System;
using System.ComponentModel;

namespace DevExpress.Data
{
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
    public enum ColumnSortOrder { None, Ascending, Descending }
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
    public enum CustomSummaryProcess { Start, Calculate, Finalize }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(CollectionChangeAction action, int controllerRow)
        {
            Action = action;
            ControllerRow = controllerRow;
        }
        public CollectionChangeAction Action { get; }
        public int ControllerRow { get; }
    }
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}

namespace DevExpress.Data
{
    /// <summary>One step of a custom summary: Start, then Calculate for each row, then Finalize.</summary>
    public class CustomSummaryEventArgs : EventArgs
    {
        public CustomSummaryEventArgs(int rowHandle, object row, object fieldValue, CustomSummaryProcess summaryProcess, object item, int groupRowHandle, int groupLevel)
        {
            RowHandle = rowHandle; Row = row; FieldValue = fieldValue; SummaryProcess = summaryProcess;
            Item = item; GroupRowHandle = groupRowHandle; GroupLevel = groupLevel;
        }
        public int RowHandle { get; set; }
        public object Row { get; set; }
        public object FieldValue { get; set; }
        public CustomSummaryProcess SummaryProcess { get; set; }
        public object Item { get; set; }
        public int GroupRowHandle { get; set; }
        public int GroupLevel { get; set; }
        /// <summary>
        /// This stub lacks TotalValueReady, IsTotalSummary and IsGroupSummary, which DevExpress
        /// custom summary arguments also carry.
        /// </summary>
        public object TotalValue { get; set; }
    }
    public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);
}
