// Stand-in for the DevExpress XtraGrid columns (GridColumn, its collection, sort info and options): own code written from the callers in this tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn : Component
    {
        string fieldName = "", caption;
        /// <summary>
        /// In this stub a new column starts with Visible true, though its VisibleIndex reads -1
        /// until a view numbers it; in DevExpress a new GridColumn is hidden, with Visible false
        /// and VisibleIndex -1, until it is shown.
        /// </summary>
        bool visible = true;
        int width = 75, groupIndex = -1, sortIndex = -1;
        ColumnSortOrder sortOrder = ColumnSortOrder.None;
        internal ColumnView view;
        internal int visibleIndex = -1;

        public GridColumn()
        {
            AppearanceCell = new AppearanceObject();
            AppearanceHeader = new AppearanceObject();
            DisplayFormat = new FormatInfo();
            OptionsColumn = new OptionsColumn();
            OptionsFilter = new OptionsColumnFilter();
            filterInfo = new ColumnFilterInfo();
        }

        public string Name { get; set; } = "";
        public object Tag { get; set; }
        public string ToolTip { get; set; }
        public AppearanceObject AppearanceCell { get; }
        public AppearanceObject AppearanceHeader { get; }
        public FormatInfo DisplayFormat { get; }
        public FormatInfo GroupFormat { get; } = new FormatInfo();
        public OptionsColumn OptionsColumn { get; }
        public OptionsColumnFilter OptionsFilter { get; }
        internal ColumnFilterInfo filterInfo;
        public ColumnFilterInfo FilterInfo
        {
            get => filterInfo;
            set { filterInfo = value ?? new ColumnFilterInfo(); if (view != null) { view.DataChanged(); view.OnColumnFilterChanged(EventArgs.Empty); } }
        }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public bool ReadOnly => OptionsColumn.ReadOnly;
        public int VisibleWidth => Visible ? (view?.GridControl?.DisplayedWidth(this) ?? Width) : 0;
        public int GetBestWidth() => view?.GridControl?.MeasureColumn(this) ?? Width;
        public int ImageIndex { get; set; } = -1;

        // The editor the cells use: the column's own, or a text (check for booleans) editor.
        public RepositoryItem RealColumnEdit => ColumnEdit ?? (defaultEdit ?? (defaultEdit = DevExpress.XtraGrid.Repository.DefaultRepository.For(ColumnType)));
        RepositoryItem defaultEdit;
        public ColumnFilterMode FilterMode { get; set; }
        public ColumnSortMode SortMode { get; set; }
        public UnboundColumnType UnboundType { get; set; }
        public int MinWidth { get; set; } = 20;
        public int MaxWidth { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public ColumnView View => view;
        public int AbsoluteIndex => view == null ? -1 : view.Columns.IndexOf(this);

        public string FieldName { get => fieldName; set { fieldName = value ?? ""; Changed(); } }
        public string Caption { get => caption ?? fieldName; set { caption = value; Changed(); } }
        public string GetCaption() => Caption;
        public int Width { get => width; set { width = Math.Max(value, 1); Changed(); } }

        // The data type of the column: the bound property's type, or the unbound type.
        public Type ColumnType
        {
            get
            {
                switch (UnboundType)
                {
                    case UnboundColumnType.Integer: return typeof(int);
                    case UnboundColumnType.Decimal: return typeof(decimal);
                    case UnboundColumnType.DateTime: return typeof(DateTime);
                    case UnboundColumnType.String: return typeof(string);
                    case UnboundColumnType.Boolean: return typeof(bool);
                    case UnboundColumnType.Object: return typeof(object);
                }
                PropertyDescriptor pd = view?.FindProperty(fieldName);
                return pd == null ? typeof(object) : pd.PropertyType;
            }
        }

        public bool Visible
        {
            get => visible;
            set
            {
                if (visible == value) return;
                visible = value;
                if (view != null)
                {
                    if (value && visibleIndex < 0) visibleIndex = view.NextVisibleIndex();
                    view.Columns.Renumber();
                }
                Changed();
            }
        }

        public int VisibleIndex
        {
            get => visible ? visibleIndex : -1;
            set
            {
                visible = value >= 0;
                visibleIndex = value;
                view?.Columns.Renumber(this);
                Changed();
            }
        }

        public int GroupIndex
        {
            get => groupIndex;
            set { if (groupIndex == value) return; groupIndex = value; if (value >= 0 && sortOrder == ColumnSortOrder.None) sortOrder = ColumnSortOrder.Ascending; view?.DataChanged(); }
        }

        public int SortIndex
        {
            get => sortOrder == ColumnSortOrder.None ? -1 : sortIndex;
            set { sortIndex = value; if (value < 0) sortOrder = ColumnSortOrder.None; else if (sortOrder == ColumnSortOrder.None) sortOrder = ColumnSortOrder.Ascending; view?.DataChanged(); }
        }

        public ColumnSortOrder SortOrder
        {
            get => sortOrder;
            set
            {
                if (sortOrder == value) return;
                sortOrder = value;
                if (value != ColumnSortOrder.None && sortIndex < 0 && view != null)
                {
                    int n = 0;
                    foreach (GridColumn c in view.Columns) if (c != this && c.SortOrder != ColumnSortOrder.None) n++;
                    sortIndex = n;
                }
                view?.DataChanged();
            }
        }

        public void BestFit()
        {
            if (view?.GridControl == null) return;
            int w = view.GridControl.MeasureColumn(this);
            if (w > 0) Width = w;
        }

        public override string ToString() => Caption;

        void Changed() => view?.LayoutChanged();
    }

    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public DefaultBoolean AllowGroup { get; set; }
        public bool AllowIncrementalSearch { get; set; } = true;
        public DefaultBoolean AllowMerge { get; set; }
        public bool AllowMove { get; set; } = true;
        public bool AllowShowHide { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public DefaultBoolean AllowSort { get; set; }
        public bool FixedWidth { get; set; }
        public DefaultBoolean ImmediateUpdateRowPosition { get; set; }
        public bool ReadOnly { get; set; }
        public bool ShowCaption { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool TabStop { get; set; } = true;
    }

    public class OptionsColumnFilter
    {
        public bool AllowAutoFilter { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public DefaultBoolean AllowFilterModeChanging { get; set; }
        public AutoFilterCondition AutoFilterCondition { get; set; }
        public bool ImmediateUpdateAutoFilter { get; set; } = true;
    }

    // The filter a user set on one column; Value is what the row's value must equal.
    public enum ColumnFilterType { None, Value, Custom, AutoFilter }

    // The filter set on one column: rows that meet FilterCriteria stay, or without criteria rows whose value is Like Value.
    public class ColumnFilterInfo
    {
        public ColumnFilterInfo() { }
        public ColumnFilterInfo(object value) { Value = value; Type = ColumnFilterType.Value; }
        public ColumnFilterInfo(string filterString) { FilterString = filterString; Type = ColumnFilterType.Custom; }
        public ColumnFilterInfo(ColumnFilterType type, object value, CriteriaOperator filterCriteria, string displayText) { Type = type; Value = value; FilterCriteria = filterCriteria; DisplayText = displayText ?? ""; }
        public ColumnFilterType Type { get; }
        public object Value { get; }
        public CriteriaOperator FilterCriteria { get; }
        public string FilterString { get; } = "";
        public string DisplayText { get; } = "";

        // v is the row's value of the column; property gives the row's other fields by name.
        internal bool Matches(object v, string fieldName, Func<string, object> property)
            => FilterCriteria == null ? FunctionOperator.Like(v, Value) : Convert.ToBoolean(FilterCriteria.Evaluate(f => f == fieldName ? v : property(f)));
    }

    public class GridColumnCollection : CollectionBase, IEnumerable<GridColumn>
    {
        readonly ColumnView view;
        public GridColumnCollection(ColumnView view) { this.view = view; }

        public GridColumn this[int index] => (GridColumn)List[index];
        public GridColumn this[string fieldName] => ColumnByFieldName(fieldName);
        public ColumnView View => view;

        public virtual GridColumn Add() { var c = view.CreateColumn(); Add(c); return c; }
        public void Add(GridColumn column) { if (!List.Contains(column)) List.Add(column); }
        /// <summary>
        /// AddField makes the new column visible here, unlike DevExpress, where AddField adds a
        /// hidden column and only AddVisible shows it, so in this stub AddField and the
        /// one-argument AddVisible do the same.
        /// </summary>
        public GridColumn AddField(string fieldName) { var c = view.CreateColumn(); c.FieldName = fieldName; c.Visible = true; Add(c); return c; }
        public GridColumn AddVisible(string fieldName) => AddField(fieldName);
        public GridColumn AddVisible(string fieldName, string caption) { var c = AddField(fieldName); c.Caption = caption; return c; }
        public void AddRange(GridColumn[] columns) { foreach (var c in columns) Add(c); }
        public void Insert(int index, GridColumn column) => List.Insert(index, column);
        public void Remove(GridColumn column) => List.Remove(column);
        public bool Contains(GridColumn column) => List.Contains(column);
        public int IndexOf(GridColumn column) => List.IndexOf(column);

        public GridColumn ColumnByFieldName(string fieldName)
        {
            foreach (GridColumn c in List) if (c.FieldName == fieldName) return c;
            return null;
        }

        public GridColumn ColumnByName(string name)
        {
            foreach (GridColumn c in List) if (c.Name == name) return c;
            return null;
        }

        IEnumerator<GridColumn> IEnumerable<GridColumn>.GetEnumerator() { foreach (GridColumn c in List) yield return c; }

        protected override void OnInsertComplete(int index, object value) { var c = (GridColumn)value; c.view = view; if (c.Visible && c.VisibleIndex < 0) c.VisibleIndex = view.NextVisibleIndex(); view.LayoutChanged(); view.DataChanged(); }
        protected override void OnRemoveComplete(int index, object value) { ((GridColumn)value).view = null; Renumber(); view.LayoutChanged(); view.DataChanged(); }
        protected override void OnClearComplete() { view.DataChanged(); }

        // Visible columns in display order.
        internal List<GridColumn> VisibleColumns()
        {
            var list = new List<GridColumn>();
            foreach (GridColumn c in List) if (c.Visible && c.VisibleIndex >= 0) list.Add(c);
            list.Sort((a, b) => a.VisibleIndex != b.VisibleIndex ? a.VisibleIndex.CompareTo(b.VisibleIndex) : IndexOf(a).CompareTo(IndexOf(b)));
            return list;
        }

        // Gives the visible columns the indexes 0..n-1; the moved column keeps its place.
        internal void Renumber(GridColumn moved = null)
        {
            var list = VisibleColumns();
            if (moved != null && list.Remove(moved)) list.Insert(Math.Min(moved.VisibleIndex, list.Count), moved);
            for (int i = 0; i < list.Count; i++) SetIndex(list[i], i);
        }

        static void SetIndex(GridColumn c, int i) { c.visibleIndex = i; }
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; }
    }

    public class GridColumnSortInfoCollection : IEnumerable<GridColumnSortInfo>
    {
        readonly ColumnView view;
        internal GridColumnSortInfoCollection(ColumnView view) { this.view = view; }

        List<GridColumnSortInfo> Current()
        {
            var list = new List<GridColumnSortInfo>();
            foreach (GridColumn c in view.SortedColumns) list.Add(new GridColumnSortInfo(c, c.SortOrder));
            return list;
        }

        public int Count => Current().Count;
        public int GroupCount => new List<GridColumn>(view.GroupedColumnsInternal()).Count;
        public GridColumnSortInfo this[int index] => Current()[index];
        public GridColumnSortInfo this[GridColumn column] => Current().Find(s => s.Column == column);

        public void Clear()
        {
            view.BeginDataUpdate();
            foreach (GridColumn c in view.Columns) { c.GroupIndex = -1; c.SortOrder = ColumnSortOrder.None; }
            view.EndDataUpdate();
        }

        public void Add(GridColumnSortInfo info)
        {
            info.Column.SortOrder = info.SortOrder;
            info.Column.SortIndex = Count - 1;
            if (info.Column.SortIndex < view.GroupCountSetting) info.Column.GroupIndex = info.Column.SortIndex;
        }
        public void AddRange(GridColumnSortInfo[] sortInfos) { view.BeginDataUpdate(); foreach (var s in sortInfos) Add(s); view.EndDataUpdate(); }
        public void Add(GridColumn column, ColumnSortOrder order) => Add(new GridColumnSortInfo(column, order));

        public void ClearAndAddRange(GridColumnSortInfo[] sortInfos) => ClearAndAddRange(sortInfos, 0);
        public void ClearAndAddRange(GridColumnSortInfo[] sortInfos, int groupCount)
        {
            view.BeginDataUpdate();
            Clear();
            view.GroupCountSetting = groupCount;
            for (int i = 0; i < sortInfos.Length; i++)
            {
                GridColumn c = sortInfos[i].Column;
                c.SortOrder = sortInfos[i].SortOrder;
                c.SortIndex = i;
                if (i < groupCount) c.GroupIndex = i;
            }
            view.EndDataUpdate();
        }

        public IEnumerator<GridColumnSortInfo> GetEnumerator() => Current().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
