// Stand-in for smaller DevExpress XtraGrid types (view appearances, format conditions, menus, view registrators, tool-tip and scroll info): own code written from the callers in this tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    // Colours a cell (or its whole row) when the column's value meets the condition.
    public class StyleFormatCondition
    {
        public StyleFormatCondition() { }
        public StyleFormatCondition(FormatConditionEnum condition, GridColumn column, object tag, object value1) { Condition = condition; Column = column; Tag = tag; Value1 = value1; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool ApplyToRow { get; set; }
        public GridColumn Column { get; set; }
        public FormatConditionEnum Condition { get; set; }
        public object Value1 { get; set; }
        public object Value2 { get; set; }
        public object Tag { get; set; }
        public bool Enabled { get; set; } = true;

        internal bool Matches(object v)
        {
            int c1 = ColumnView.CompareValues(v, Convert(v, Value1)), c2 = ColumnView.CompareValues(v, Convert(v, Value2));
            switch (Condition)
            {
                case FormatConditionEnum.Equal: return c1 == 0;
                case FormatConditionEnum.NotEqual: return c1 != 0;
                case FormatConditionEnum.Greater: return c1 > 0;
                case FormatConditionEnum.GreaterOrEqual: return c1 >= 0;
                case FormatConditionEnum.Less: return c1 < 0;
                case FormatConditionEnum.LessOrEqual: return c1 <= 0;
                case FormatConditionEnum.Between: return c1 >= 0 && c2 <= 0;
                case FormatConditionEnum.NotBetween: return c1 < 0 || c2 > 0;
            }
            // Any condition not handled above never matches in this stub,
            // FormatConditionEnum.Expression included, whereas DevExpress evaluates the
            // condition's Expression property for that value.
            return false;
        }

        static object Convert(object like, object value)
        {
            if (like == null || value == null || like.GetType() == value.GetType() || !(like is IConvertible)) return value;
            try { return System.Convert.ChangeType(value, like.GetType()); } catch (Exception) { return value; }
        }
    }

    public class StyleFormatConditionCollection : CollectionBase
    {
        public StyleFormatCondition this[int index] => (StyleFormatCondition)List[index];
        public int Add(StyleFormatCondition condition) => List.Add(condition);
        public void AddRange(StyleFormatCondition[] conditions) { foreach (var c in conditions) List.Add(c); }
        public void Remove(StyleFormatCondition condition) => List.Remove(condition);
    }

    public class GridToolTipInfo : ToolTipControlInfo
    {
        public GridToolTipInfo(BaseView view, object obj) : base(obj, "") { View = view; }
        public GridToolTipInfo(BaseView view, object obj, string text) : base(obj, text) { View = view; }
        public BaseView View { get; }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class CellToolTipInfo
    {
        public CellToolTipInfo(int rowHandle, GridColumn column, object cellObject) { RowHandle = rowHandle; Column = column; CellObject = cellObject; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellObject { get; }
        public override bool Equals(object obj) => obj is CellToolTipInfo o && o.RowHandle == RowHandle && o.Column == Column && Equals(o.CellObject, CellObject);
        public override int GetHashCode() => RowHandle ^ (Column?.GetHashCode() ?? 0);
    }

    public class ColumnViewOptionsView
    {
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
    }

    // The appearances of a view's elements, by the names the callers set.
    public class ViewAppearances
    {
        public AppearanceObject Row { get; } = new AppearanceObject("Row");
        public AppearanceObject FocusedRow { get; } = new AppearanceObject("FocusedRow");
        public AppearanceObject FocusedCell { get; } = new AppearanceObject("FocusedCell");
        public AppearanceObject SelectedRow { get; } = new AppearanceObject("SelectedRow");
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject("HideSelectionRow");
        public AppearanceObject OddRow { get; } = new AppearanceObject("OddRow");
        public AppearanceObject EvenRow { get; } = new AppearanceObject("EvenRow");
        public AppearanceObject Empty { get; } = new AppearanceObject("Empty");
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject("HeaderPanel");
        public AppearanceObject HeaderPanelBackground { get; } = new AppearanceObject("HeaderPanelBackground");
        public AppearanceObject BandPanel { get; } = new AppearanceObject("BandPanel");
        public AppearanceObject GroupRow { get; } = new AppearanceObject("GroupRow");
        public AppearanceObject GroupButton { get; } = new AppearanceObject("GroupButton");
        public AppearanceObject GroupFooter { get; } = new AppearanceObject("GroupFooter");
        public AppearanceObject GroupPanel { get; } = new AppearanceObject("GroupPanel");
        public AppearanceObject FooterPanel { get; } = new AppearanceObject("FooterPanel");
        public AppearanceObject ColumnFilterButton { get; } = new AppearanceObject("ColumnFilterButton");
        public AppearanceObject RowHeaderPanel { get; } = new AppearanceObject("RowHeaderPanel");
        public AppearanceObject HorzLine { get; } = new AppearanceObject("HorzLine");
        public AppearanceObject VertLine { get; } = new AppearanceObject("VertLine");
        public AppearanceObject ViewCaption { get; } = new AppearanceObject("ViewCaption");
    }
}

namespace DevExpress.XtraGrid.Menu
{
    public class GridViewMenu : DXPopupMenu, IDisposable
    {
        public GridViewMenu(GridView view) { View = view; }
        public GridView View { get; }
        public void Dispose() => Items.Clear();
    }
}

namespace DevExpress.XtraGrid.Registrator
{
    // Creates a kind of view by its name (GridControl.CreateView).
    public abstract class BaseViewInfoRegistrator
    {
        public abstract string ViewName { get; }
        public abstract BaseView CreateView(GridControl grid);
    }

    public class GridInfoRegistrator : BaseViewInfoRegistrator
    {
        public override string ViewName => "GridView";
        public override BaseView CreateView(GridControl grid) => new GridView(grid);
    }

    public class BandedGridInfoRegistrator : GridInfoRegistrator
    {
        public override string ViewName => "BandedGridView";
        public override BaseView CreateView(GridControl grid) => new BandedGridView(grid);
    }

    public class AdvBandedGridInfoRegistrator : BandedGridInfoRegistrator
    {
        public override string ViewName => "AdvBandedGridView";
        public override BaseView CreateView(GridControl grid) => new AdvBandedGridView(grid);
    }

    public class InfoCollection : CollectionBase
    {
        public BaseViewInfoRegistrator this[int index] => (BaseViewInfoRegistrator)List[index];
        public BaseViewInfoRegistrator this[string viewName] { get { foreach (BaseViewInfoRegistrator r in List) if (r.ViewName == viewName) return r; return null; } }
        public void Add(BaseViewInfoRegistrator registrator)
        {
            BaseViewInfoRegistrator old = this[registrator.ViewName];
            if (old != null) List.Remove(old);
            List.Add(registrator);
        }
    }
}

namespace DevExpress.XtraGrid.Scrolling
{
    // Whether the grid shows its scroll bars, and where.
    public class ScrollInfo
    {
        readonly GridView view;
        internal ScrollInfo(GridView view) { this.view = view; }
        public bool HScrollVisible => view.GridControl?.HScrollBar.Visible ?? false;
        public Rectangle HScrollRect => view.GridControl == null ? Rectangle.Empty : view.GridControl.HScrollBar.Bounds;
    }
}

namespace DevExpress.XtraGrid.Blending
{
    // Alpha blending of the grid's row appearances; the stand-in keeps the settings and draws rows opaque.
    public class XtraGridBlending : Component
    {
        public GridControl GridControl { get; set; }
        public bool Enabled { get; set; } = true;
        public AlphaStyles AlphaStyles { get; } = new AlphaStyles();
    }

    public class AlphaStyles
    {
        readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public void AddReplace(string name, int alpha) => values[name] = alpha;
        public int this[string name] => values.TryGetValue(name, out int v) ? v : 255;
        public void Clear() => values.Clear();
    }
}

namespace DevExpress.XtraGrid
{
    public class GridSummaryItem
    {
        public GridSummaryItem() { }
        public GridSummaryItem(DevExpress.Data.SummaryItemType summaryType, string fieldName, string displayFormat) { SummaryType = summaryType; FieldName = fieldName; DisplayFormat = displayFormat; }
        public DevExpress.Data.SummaryItemType SummaryType { get; set; }
        public string FieldName { get; set; } = "";
        public string DisplayFormat { get; set; } = "";
        public object Tag { get; set; }
    }

    public class GridGroupSummaryItem : GridSummaryItem
    {
        public GridGroupSummaryItem() { }
        public GridGroupSummaryItem(DevExpress.Data.SummaryItemType summaryType, string fieldName, GridColumn showInGroupColumnFooter, string displayFormat) : base(summaryType, fieldName, displayFormat) { ShowInGroupColumnFooter = showInGroupColumnFooter; }
        public GridColumn ShowInGroupColumnFooter { get; set; }
    }

    public class GridGroupSummaryItemCollection : CollectionBase
    {
        public GridGroupSummaryItem this[int index] => (GridGroupSummaryItem)List[index];
        public GridGroupSummaryItem Add(DevExpress.Data.SummaryItemType summaryType, string fieldName, GridColumn showInGroupColumnFooter, string displayFormat)
        {
            var item = new GridGroupSummaryItem(summaryType, fieldName, showInGroupColumnFooter, displayFormat);
            List.Add(item);
            return item;
        }
        public GridGroupSummaryItem Add(DevExpress.Data.SummaryItemType summaryType, string fieldName) => Add(summaryType, fieldName, null, "");
        public void Add(GridGroupSummaryItem item) => List.Add(item);
        public void Remove(GridSummaryItem item) => List.Remove(item);
    }

    // Orders the groups of GroupColumn by the value of a group summary.
    public class GroupSummarySortInfo
    {
        public GroupSummarySortInfo(GridSummaryItem summaryItem, GridColumn groupColumn, DevExpress.Data.ColumnSortOrder sortOrder) { SummaryItem = summaryItem; GroupColumn = groupColumn; SortOrder = sortOrder; }
        public GridSummaryItem SummaryItem { get; }
        public GridColumn GroupColumn { get; }
        public DevExpress.Data.ColumnSortOrder SortOrder { get; }
    }

    public class GroupSummarySortInfoCollection : CollectionBase
    {
        readonly ColumnView view;
        internal GroupSummarySortInfoCollection(ColumnView view) { this.view = view; }
        public GroupSummarySortInfo this[int index] => (GroupSummarySortInfo)List[index];
        public GroupSummarySortInfo Add(GridSummaryItem summaryItem, DevExpress.Data.ColumnSortOrder sortOrder, GridColumn groupColumn)
        {
            var info = new GroupSummarySortInfo(summaryItem, groupColumn, sortOrder);
            List.Add(info);
            view.DataChanged();
            return info;
        }
        public void ClearAndAddRange(GroupSummarySortInfo[] infos)
        {
            InnerList.Clear();
            InnerList.AddRange(infos);
            view.DataChanged();
        }
        internal GroupSummarySortInfo For(GridColumn groupColumn) { foreach (GroupSummarySortInfo i in List) if (i.GroupColumn == groupColumn) return i; return null; }
        protected override void OnClearComplete() => view.DataChanged();
    }
}
