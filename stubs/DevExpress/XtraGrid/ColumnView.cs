// Stand-in for the DevExpress XtraGrid BaseView/ColumnView: own code written from the callers in this tree.
// A view reads the rows of its grid's DataSource, filters, sorts and groups them, and keeps the focused row and the selection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        /// <summary>The view was laid out again (LayoutChanged).</summary>
        public event EventHandler Layout;
        public virtual object GetRow(int rowHandle) => null;
        public virtual DevExpress.XtraEditors.BaseEdit ActiveEditor => null;
        public virtual void ShowEditor() { }
        public virtual void HideEditor() { }
        public virtual void CloseEditor() { }
        GridControl gridControl;
        int updateCount;

        public string Name { get; set; } = "";
        public object Tag { get; set; }
        public string ViewCaption { get; set; } = "";
        public BaseView ParentView { get; internal set; }
        public int SourceRowHandle { get; internal set; } = GridControl.InvalidRowHandle;
        public bool IsDetailView => ParentView != null;
        public bool IsFocusedView => GridControl != null && GridControl.FocusedView == this;
        public virtual bool IsDefaultState => !IsEditing;
        public virtual bool IsEditing => false;
        public virtual object DataSource => GridControl?.DataSource;

        public virtual GridControl GridControl
        {
            get => gridControl;
            set
            {
                if (gridControl == value) return;
                gridControl = value;
                if (value != null && !value.ViewCollection.Contains(this)) value.ViewCollection.Add(this);
                OnGridControlChanged();
            }
        }

        protected virtual void OnGridControlChanged() { }

        // A view's controller serves the grid that shows the view.
        public DevExpress.Utils.ToolTipController ToolTipController
        {
            get => toolTipController;
            set { if (toolTipController == value) return; toolTipController?.RemoveClientControl(gridControl); toolTipController = value; value?.AddClientControl(gridControl); }
        }
        DevExpress.Utils.ToolTipController toolTipController;

        public bool IsUpdateLocked => updateCount > 0;
        public virtual void BeginUpdate() => updateCount++;
        public virtual void EndUpdate() { if (updateCount > 0 && --updateCount == 0) LayoutChanged(); }
        public void CancelUpdate() { if (updateCount > 0) updateCount--; }
        public virtual void BeginDataUpdate() => BeginUpdate();
        public virtual void EndDataUpdate() { EndUpdate(); RefreshData(); }
        public virtual void BeginInit() { }
        public virtual void EndInit() { }

        public virtual void LayoutChanged() { if (IsUpdateLocked) return; GridControl?.ViewLayoutChanged(this); this.Layout?.Invoke(this, EventArgs.Empty); }
        public virtual void Invalidate() { if (!IsUpdateLocked) GridControl?.Invalidate(); }
        public virtual void Refresh() { LayoutChanged(); GridControl?.Refresh(); }
        public virtual void RefreshData() { }
        public virtual void Focus() => GridControl?.Focus();
        /// <summary>
        /// This stub copies nothing, while DevExpress puts the text of the selected rows on the
        /// clipboard.
        /// </summary>
        public virtual void CopyToClipboard() { }
        public virtual void PopulateColumns() { }
        /// <summary>
        /// This stub copies only Name and ignores copyEvents. DevExpress copies the view's
        /// settings, and also its event handlers when copyEvents is true.
        /// </summary>
        public virtual void Assign(BaseView v, bool copyEvents) { Name = v.Name; }
    }

    public abstract partial class ColumnView : BaseView
    {
        static readonly object focusedRowChanged = new object();
        readonly GridColumnCollection columns;
        readonly List<object> source = new List<object>();
        readonly List<int> rows = new List<int>();          // row handle -> index into source
        readonly List<int> selected = new List<int>();      // selected source indexes
        readonly Dictionary<(GridColumn, object), object> unboundValues = new Dictionary<(GridColumn, object), object>();
        PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);
        IList list;
        int focusedRowHandle = GridControl.InvalidRowHandle;
        GridColumn focusedColumn;
        string activeFilterString = "";
        bool dataDirty = true;

        protected ColumnView()
        {
            columns = CreateColumnCollection();
            SortInfo = new GridColumnSortInfoCollection(this);
            Appearance = new ViewAppearances();
            OptionsFilter = new ColumnViewOptionsFilter();
        }

        public GridColumnCollection Columns => columns;
        public GridColumnSortInfoCollection SortInfo { get; }
        public ViewAppearances Appearance { get; }
        public ViewAppearances PaintAppearance => Appearance;
        public ColumnViewOptionsFilter OptionsFilter { get; }
        public StyleFormatConditionCollection FormatConditions { get; } = new StyleFormatConditionCollection();
        public string NewItemRowText { get; set; } = "";

        internal protected virtual GridColumn CreateColumn() => new GridColumn();
        internal virtual GridColumnCollection CreateColumnCollection() => new GridColumnCollection(this);
        internal int NextVisibleIndex() { int n = 0; foreach (GridColumn c in columns) if (c.Visible && c.VisibleIndex >= 0) n++; return n; }

        // ---- data ----

        public override object DataSource => ParentView == null ? GridControl?.DataSource : detailSource;
        internal object detailSource;

        internal PropertyDescriptor FindProperty(string name) => name == null ? null : properties.Find(name, false);

        void BindList()
        {
            object ds = DataSource;
            string member = ParentView == null ? GridControl?.DataMember ?? "" : "";
            IList l = null;
            if (ds != null)
            {
                object o = ListBindingHelper.GetList(ds, member);
                l = o as IList;
                if (l == null && o is IEnumerable e) { var copy = new ArrayList(); foreach (object x in e) copy.Add(x); l = copy; }
            }
            if (list is IBindingList oldB) oldB.ListChanged -= OnListChanged;
            list = l;
            if (list is IBindingList newB) newB.ListChanged += OnListChanged;
            // a list that gives no enumerator is only read through its indexer: its first item has the properties
            properties = l == null ? new PropertyDescriptorCollection(null) : l.GetEnumerator() != null ? ListBindingHelper.GetListItemProperties(l)
                : l.Count > 0 && l[0] != null ? TypeDescriptor.GetProperties(l[0]) : new PropertyDescriptorCollection(null);
            if (columns.Count == 0 && l != null && AutoPopulateColumns) PopulateColumns();
        }

        internal virtual bool AutoPopulateColumns => true;

        internal void BindDataSource()
        {
            BindList();
            dataDirty = true;
            RefreshData();
        }

        void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged) { RefreshRowByListIndex(e.NewIndex); return; }
            RefreshData();
        }

        void RefreshRowByListIndex(int index)
        {
            if (index >= 0 && index < source.Count && list != null && index < list.Count && source[index] == list[index]) { RefreshRow(GetRowHandle(index)); return; }
            RefreshData();
        }

        public override void PopulateColumns()
        {
            if (list == null) BindList();
            BeginUpdate();
            columns.Clear();
            foreach (PropertyDescriptor pd in properties)
            {
                if (!pd.IsBrowsable) continue;
                GridColumn c = CreateColumn();
                c.FieldName = pd.Name;
                c.Caption = pd.DisplayName;
                c.Name = "col" + pd.Name;
                columns.Add(c);
                c.Visible = true;
            }
            EndUpdate();
        }

        public void PopulateColumns(object dataSource)
        {
            object old = detailSource; detailSource = dataSource;
            IList l = ListBindingHelper.GetList(dataSource, "") as IList;
            properties = l != null ? ListBindingHelper.GetListItemProperties(l) : properties;
            list = l ?? list;
            PopulateColumns();
        }

        internal void DataChanged() { dataDirty = true; if (!IsUpdateLocked) RefreshData(); }

        // A list changed with its events off shows its new rows when the view is laid out again; the focused row handle stays.
        public override void LayoutChanged()
        {
            if (!IsUpdateLocked && list != null && (list.Count != source.Count || Enumerable.Range(0, list.Count).Any(i => !Equals(list[i], source[i]))))
            {
                ReadRows();
                if (!IsValidRowHandle(focusedRowHandle)) SetFocusedRow(Math.Min(focusedRowHandle, rows.Count - 1), true);
            }
            base.LayoutChanged();
        }

        public override void RefreshData()
        {
            if (IsUpdateLocked) { dataDirty = true; return; }
            object focusedRow = GetRow(focusedRowHandle);
            if (list == null || (GridControl != null && DataSource != null && !ReferenceEquals(ListBindingHelper.GetList(DataSource, ParentView == null ? GridControl.DataMember ?? "" : ""), list))) BindList();
            ReadRows();
            dataDirty = false;
            int h = focusedRow == null ? -1 : GetRowHandle(source.IndexOf(focusedRow));
            if (h == GridControl.InvalidRowHandle || h < 0 && focusedRowHandle >= 0) h = Math.Min(Math.Max(focusedRowHandle, 0), rows.Count - 1);
            if (rows.Count == 0) h = GridControl.InvalidRowHandle;
            SetFocusedRow(h, true);
            GridControl?.ViewDataChanged(this);
        }

        // Filters and sorts the source rows into row handles; then groups them.
        void BuildRows()
        {
            // the filter events still see the old handles, so the new list is swapped in afterwards
            var visible = new List<int>();
            for (int i = 0; i < source.Count; i++) if (RowVisible(i)) visible.Add(i);
            rows.Clear();
            rows.AddRange(visible);
            var sort = new List<GridColumn>();
            foreach (GridColumn c in GroupedColumnsInternal()) sort.Add(c);
            foreach (GridColumn c in SortedColumns) if (!sort.Contains(c)) sort.Add(c);
            if (sort.Count > 0)
            {
                var order = new Dictionary<int, int>();
                for (int i = 0; i < rows.Count; i++) order[rows[i]] = i;
                rows.Sort((a, b) =>
                {
                    foreach (GridColumn c in sort)
                    {
                        int r = CompareRows(c, a, b);
                        if (r != 0) return c.SortOrder == ColumnSortOrder.Descending ? -r : r;
                    }
                    return order[a].CompareTo(order[b]);
                });
            }
            BuildGroups();
        }

        int CompareRows(GridColumn c, int a, int b)
        {
            object v1 = GetListSourceRowCellValue(a, c), v2 = GetListSourceRowCellValue(b, c);
            if (c.SortMode == ColumnSortMode.Custom)
            {
                var e = new CustomColumnSortEventArgs(c, v1, v2, c.SortOrder, a, b);
                OnCustomColumnSort(e);
                if (e.Handled) return c.SortOrder == ColumnSortOrder.Descending ? -e.Result : e.Result;
            }
            if (c.SortMode == ColumnSortMode.DisplayText)
                return string.Compare(GetDisplayText(c, v1, a), GetDisplayText(c, v2, b), StringComparison.CurrentCulture);
            return CompareValues(v1, v2);
        }

        internal static int CompareValues(object v1, object v2)
        {
            if (v1 == DBNull.Value) v1 = null;
            if (v2 == DBNull.Value) v2 = null;
            if (v1 == null || v2 == null) return v1 == null ? (v2 == null ? 0 : -1) : 1;
            if (v1 is IComparable c1 && v1.GetType() == v2.GetType()) return c1.CompareTo(v2);
            try { if (v1 is IConvertible && v2 is IConvertible && !(v1 is string) && !(v2 is string)) return Convert.ToDouble(v1).CompareTo(Convert.ToDouble(v2)); }
            catch (Exception) { }
            return string.Compare(v1.ToString(), v2.ToString(), StringComparison.CurrentCulture);
        }

        bool RowVisible(int sourceIndex)
        {
            bool visible = true;
            foreach (GridColumn c in columns)
            {
                if (c.FilterInfo?.Value == null) continue;
                object v = GetListSourceRowCellValue(sourceIndex, c);
                object shown = c.FilterMode == ColumnFilterMode.DisplayText ? GetDisplayText(c, v, sourceIndex) : v;
                if (!c.FilterInfo.Matches(shown, c.FieldName, f => columns[f] == null ? null : GetListSourceRowCellValue(sourceIndex, columns[f]))) { visible = false; break; }
            }
            if (visible && activeFilterString.Length > 0 && source[sourceIndex] is DataRowView drv)
                visible = RowMatchesFilter(drv);
            else if (visible && activeFilterString.Length > 0 && source[sourceIndex] != null)
                visible = ObjectMatchesFilter(source[sourceIndex]);
            var e = new RowFilterEventArgs(sourceIndex, visible);
            OnCustomRowFilter(e);
            return e.Handled ? e.Visible : visible;
        }

        // Tests a row against ActiveFilterString with the table's own expression evaluator.
        bool RowMatchesFilter(DataRowView drv)
        {
            try { return Array.IndexOf(drv.Row.Table.Select(activeFilterString), drv.Row) >= 0; }
            catch (Exception) { return true; }
        }

        // Tests an object row: the properties the filter names ([Name]) go into a one-row table that is tested the same way
        // (a filter naming a property the row lacks leaves the row shown).
        bool ObjectMatchesFilter(object row)
        {
            try
            {
                var table = new DataTable();
                var values = new List<object>();
                foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(activeFilterString, @"\[([^\]]+)\]"))
                {
                    string name = m.Groups[1].Value;
                    if (table.Columns.Contains(name)) continue;
                    PropertyDescriptor p = TypeDescriptor.GetProperties(row)[name];
                    if (p == null) return true;
                    table.Columns.Add(name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
                    values.Add(p.GetValue(row) ?? DBNull.Value);
                }
                table.Rows.Add(values.ToArray());
                return table.Select(activeFilterString).Length > 0;
            }
            catch (Exception) { return true; }
        }

        /// <summary>
        /// In this stub the string is evaluated with DataTable expression syntax by
        /// RowMatchesFilter and ObjectMatchesFilter, and a string that fails to evaluate leaves
        /// every row shown. DevExpress parses its own criteria language instead.
        /// </summary>
        public string ActiveFilterString
        {
            get => activeFilterString;
            set { activeFilterString = value ?? ""; DataChanged(); }
        }

        public void ClearColumnsFilter() { foreach (GridColumn c in columns) c.filterInfo = new ColumnFilterInfo(); activeFilterString = ""; DataChanged(); OnColumnFilterChanged(EventArgs.Empty); }

        internal int GroupCountSetting;

        public List<GridColumn> SortedColumnsList()
        {
            var l = new List<GridColumn>();
            foreach (GridColumn c in columns) if (c.SortOrder != ColumnSortOrder.None) l.Add(c);
            l.Sort((a, b) => a.SortIndex.CompareTo(b.SortIndex));
            return l;
        }

        public ReadOnlyGridColumnCollection SortedColumns => new ReadOnlyGridColumnCollection(SortedColumnsList());
        public virtual void BeginSort() => BeginUpdate();
        public virtual void EndSort() { EndUpdate(); RefreshData(); }

        internal virtual IEnumerable<GridColumn> GroupedColumnsInternal() { yield break; }
        internal virtual void BuildGroups() { }
        internal int SourceRowCount => source.Count;
        internal List<int> DataRows => rows;

        public int DataRowCount => rows.Count;
        public virtual int RowCount => rows.Count;

        public bool IsDataRow(int rowHandle) => rowHandle >= 0 && rowHandle < rows.Count;
        public virtual bool IsValidRowHandle(int rowHandle) => IsDataRow(rowHandle) || IsNewItemRow(rowHandle);
        public virtual bool IsNewItemRow(int rowHandle) => rowHandle == GridControl.NewItemRowHandle;
        public bool IsFilterRow(int rowHandle) => rowHandle == GridControl.AutoFilterRowHandle;

        public int GetDataSourceRowIndex(int rowHandle) => IsDataRow(rowHandle) ? rows[rowHandle] : GridControl.InvalidRowHandle;
        public int GetRowHandle(int dataSourceIndex) { int i = dataSourceIndex < 0 ? -1 : rows.IndexOf(dataSourceIndex); return i < 0 ? GridControl.InvalidRowHandle : i; }

        public override object GetRow(int rowHandle) => IsDataRow(rowHandle) ? source[rows[rowHandle]] : IsNewItemRow(rowHandle) ? newRow : null;
        public object GetFocusedRow() => GetRow(focusedRowHandle);
        public object GetListSourceRow(int listSourceRowIndex) => listSourceRowIndex >= 0 && listSourceRowIndex < source.Count ? source[listSourceRowIndex] : null;
        public ViewDataController DataController => dataController ?? (dataController = new ViewDataController(this));
        ViewDataController dataController;

        public object GetRowCellValue(int rowHandle, string fieldName) => GetRowCellValue(rowHandle, columns.ColumnByFieldName(fieldName) ?? new GridColumn { FieldName = fieldName });
        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            if (column == null) return null;
            if (IsDataRow(rowHandle)) return GetListSourceRowCellValue(rows[rowHandle], column);
            if (IsNewItemRow(rowHandle) && newRow != null) return GetObjectValue(newRow, -1, column);
            if (IsGroupRowInternal(rowHandle)) return GetGroupRowValueInternal(rowHandle, column);
            return null;
        }

        public object GetListSourceRowCellValue(int listSourceRowIndex, string fieldName) => GetListSourceRowCellValue(listSourceRowIndex, columns.ColumnByFieldName(fieldName) ?? new GridColumn { FieldName = fieldName });
        public object GetListSourceRowCellValue(int listSourceRowIndex, GridColumn column)
        {
            if (listSourceRowIndex < 0 || listSourceRowIndex >= source.Count) return null;
            return GetObjectValue(source[listSourceRowIndex], listSourceRowIndex, column);
        }

        object GetObjectValue(object row, int listIndex, GridColumn column)
        {
            PropertyDescriptor pd = column.UnboundType == UnboundColumnType.Bound ? FindProperty(column.FieldName) : null;
            if (pd != null) return pd.GetValue(row);
            unboundValues.TryGetValue((column, row), out object value);
            var e = new CustomColumnDataEventArgs(column, listIndex, row, value, true);
            OnCustomUnboundColumnData(e);
            return e.Value;
        }

        public object GetFocusedRowCellValue(string fieldName) => GetRowCellValue(focusedRowHandle, fieldName);
        public object GetFocusedRowCellValue(GridColumn column) => GetRowCellValue(focusedRowHandle, column);
        public object FocusedValue => GetRowCellValue(focusedRowHandle, focusedColumn);

        public void SetRowCellValue(int rowHandle, string fieldName, object value) => SetRowCellValue(rowHandle, columns.ColumnByFieldName(fieldName), value);
        public void SetFocusedRowCellValue(string fieldName, object value) => SetRowCellValue(focusedRowHandle, fieldName, value);
        public void SetFocusedRowCellValue(GridColumn column, object value) => SetRowCellValue(focusedRowHandle, column, value);

        public virtual void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            object row = GetRow(rowHandle);
            if (row == null || column == null) return;
            if (rowHandle == focusedRowHandle) focusedRowModified = true;
            var changing = new CellValueChangedEventArgs(rowHandle, column, value);
            OnCellValueChanging(changing);
            PropertyDescriptor pd = column.UnboundType == UnboundColumnType.Bound ? FindProperty(column.FieldName) : null;
            if (pd != null)
            {
                if (pd.IsReadOnly) return;
                pd.SetValue(row, ConvertTo(value, pd.PropertyType));
            }
            else
            {
                var e = new CustomColumnDataEventArgs(column, IsDataRow(rowHandle) ? rows[rowHandle] : -1, row, value, false);
                unboundValues[(column, row)] = value;
                OnCustomUnboundColumnData(e);
            }
            OnCellValueChanged(new CellValueChangedEventArgs(rowHandle, column, value));
            RefreshRow(rowHandle);
        }

        static object ConvertTo(object value, Type type)
        {
            if (value == null || value == DBNull.Value) return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            if (t.IsInstanceOfType(value)) return value;
            if (t.IsEnum) return value is string s ? Enum.Parse(t, s) : Enum.ToObject(t, value);
            try { return Convert.ChangeType(value, t); } catch (Exception) { return TypeDescriptor.GetConverter(t).ConvertFrom(value); }
        }

        // The text shown in a cell: the column's format, then CustomColumnDisplayText.
        public string GetRowCellDisplayText(int rowHandle, string fieldName) => GetRowCellDisplayText(rowHandle, columns.ColumnByFieldName(fieldName));
        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            if (column == null) return "";
            return GetDisplayText(column, GetRowCellValue(rowHandle, column), IsDataRow(rowHandle) ? rows[rowHandle] : -1, rowHandle);
        }
        public string GetFocusedRowCellDisplayText(GridColumn column) => GetRowCellDisplayText(focusedRowHandle, column);
        public string GetFocusedRowCellDisplayText(string fieldName) => GetRowCellDisplayText(focusedRowHandle, fieldName);

        internal string GetDisplayText(GridColumn column, object value, int listSourceIndex, int rowHandle = GridControl.InvalidRowHandle, bool groupRow = false)
        {
            string text = column.ColumnEdit != null ? column.ColumnEdit.GetDisplayText(column.DisplayFormat, value) : column.DisplayFormat.GetDisplayText(value);
            var e = new CustomColumnDisplayTextEventArgs(column, value, text, listSourceIndex, groupRow ? rowHandle : GridControl.InvalidRowHandle, groupRow);
            OnCustomColumnDisplayText(e);
            return e.DisplayText ?? "";
        }

        // ---- new row ----

        object newRow;

        /// <summary>
        /// This stub commits the new row to the list at once: an IEditableObject gets EndEdit right
        /// after it is added, and a DataRowView gets it after InitNewRow. DevExpress keeps a new
        /// row pending until it is posted, for example by UpdateCurrentRow or by leaving the row.
        /// </summary>
        public virtual void AddNewRow()
        {
            if (list == null) BindList();
            if (list == null) return;
            object row;
            if (list is IBindingList bl && bl.AllowNew) { row = bl.AddNew(); }
            else
            {
                Type t = ListBindingHelper.GetListItemType(list);
                row = t != null && t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : null;
                if (row == null || list.IsFixedSize || list.IsReadOnly) return;
                list.Add(row);
            }
            if (row is IEditableObject eo && list is DataView == false) eo.EndEdit();
            RefreshData();
            int h = GetRowHandle(IndexOfSource(row));
            FocusedRowHandle = h;
            RaiseInitNewRow(h);
            if (row is DataRowView drv) { drv.EndEdit(); RefreshData(); FocusedRowHandle = GetRowHandle(IndexOfSource(drv)); }
        }

        internal virtual void RaiseInitNewRow(int rowHandle) { }

        int IndexOfSource(object row)
        {
            for (int i = 0; i < source.Count; i++) if (ReferenceEquals(source[i], row) || (source[i] is DataRowView a && row is DataRowView b && a.Row == b.Row)) return i;
            return -1;
        }

        public virtual void DeleteRow(int rowHandle)
        {
            if (!IsDataRow(rowHandle) || list == null) return;
            object row = GetRow(rowHandle);
            if (row is DataRowView drv) drv.Delete();
            else if (!list.IsFixedSize && !list.IsReadOnly) list.Remove(row);
            else return;
            RefreshData();
        }

        public void DeleteSelectedRows()
        {
            var objs = new List<object>();
            foreach (int h in GetSelectedRows()) if (IsDataRow(h)) objs.Add(GetRow(h));
            BeginDataUpdate();
            foreach (object o in objs) { int h = GetRowHandle(IndexOfSource(o)); DeleteRow(h); RefreshDataInternal(); }
            EndDataUpdate();
        }

        void RefreshDataInternal() { source.Clear(); ReadList(); rows.Clear(); for (int i = 0; i < source.Count; i++) rows.Add(i); }

        // the rows of the list, read as the grid reads an IList: through its indexer and Count
        void ReadList() { if (list != null) for (int i = 0; i < list.Count; i++) source.Add(list[i]); }

        // The source rows read from the list again, and their row handles built anew.
        void ReadRows()
        {
            source.Clear();
            ReadList();
            selected.RemoveAll(i => i >= source.Count);
            BuildRows();
        }

        // ---- focus ----

        public virtual int FocusedRowHandle
        {
            get => focusedRowHandle;
            set
            {
                if (value != focusedRowHandle && IsValidRowHandle(focusedRowHandle)) { var e = new RowAllowEventArgs(focusedRowHandle, true); OnBeforeLeaveRow(e); if (!e.Allow) return; }
                if (IsEditing) CloseEditor();
                if (value != focusedRowHandle && focusedRowModified && !ValidateFocusedRow()) return;
                SetFocusedRow(value, false);
            }
        }

        void SetFocusedRow(int value, bool quiet)
        {
            if (!IsValidRowHandle(value) && !IsGroupRowInternal(value)) value = GridControl.InvalidRowHandle;
            if (value == focusedRowHandle) return;
            int prev = focusedRowHandle;
            focusedRowHandle = value;
            if (!IsMultiSelect) { selected.Clear(); if (IsDataRow(value)) selected.Add(rows[value]); }
            GridControl?.ViewFocusChanged(this);
            OnFocusedRowChanged(new FocusedRowChangedEventArgs(prev, value));
        }

        public virtual GridColumn FocusedColumn
        {
            get => focusedColumn;
            set
            {
                if (focusedColumn == value) return;
                if (IsEditing) CloseEditor();
                GridColumn prev = focusedColumn;
                focusedColumn = value;
                GridControl?.ViewFocusChanged(this);
                OnFocusedColumnChanged(new FocusedColumnChangedEventArgs(prev, value));
            }
        }

        public int TopRowIndex { get => GridControl?.TopRowOf(this) ?? 0; set => GridControl?.SetTopRow(this, value); }
        public void MakeRowVisible(int rowHandle) => MakeRowVisible(rowHandle, false);
        /// <summary>
        /// This stub ignores the invalidate argument and only asks the GridControl to scroll.
        /// DevExpress also redraws the view when invalidate is true.
        /// </summary>
        public void MakeRowVisible(int rowHandle, bool invalidate) => GridControl?.MakeRowVisible(this, rowHandle);

        public void MoveFirst() => FocusedRowHandle = GetVisibleRowHandle(0);
        public void MoveLast() => FocusedRowHandle = GetVisibleRowHandle(RowCount - 1);
        public void MoveNext() { int i = GetVisibleIndex(focusedRowHandle); if (i + 1 < RowCount) FocusedRowHandle = GetVisibleRowHandle(i + 1); }
        public void MovePrev() { int i = GetVisibleIndex(focusedRowHandle); if (i > 0) FocusedRowHandle = GetVisibleRowHandle(i - 1); }

        public virtual int GetVisibleIndex(int rowHandle) => IsDataRow(rowHandle) ? rowHandle : -1;
        public virtual int GetVisibleRowHandle(int visibleIndex) => visibleIndex >= 0 && visibleIndex < rows.Count ? visibleIndex : GridControl.InvalidRowHandle;
        public int GetNextVisibleRow(int visibleIndex) => visibleIndex + 1 < RowCount ? visibleIndex + 1 : GridControl.InvalidRowHandle;

        // ---- selection ----

        internal virtual bool IsMultiSelect => false;

        public int SelectedRowsCount => GetSelectedRows().Length;

        public int[] GetSelectedRows()
        {
            var l = new List<int>();
            foreach (int s in selected) { int h = GetRowHandle(s); if (h != GridControl.InvalidRowHandle) l.Add(h); }
            if (!IsMultiSelect && l.Count == 0 && IsDataRow(focusedRowHandle)) l.Add(focusedRowHandle);
            if (IsGroupRowInternal(focusedRowHandle) && IsMultiSelect == false) l.Add(focusedRowHandle);
            l.Sort();
            return l.ToArray();
        }

        public bool IsRowSelected(int rowHandle) => IsDataRow(rowHandle) ? selected.Contains(rows[rowHandle]) || (!IsMultiSelect && rowHandle == focusedRowHandle) : rowHandle == focusedRowHandle && IsGroupRowInternal(rowHandle);

        public void SelectRow(int rowHandle)
        {
            if (!IsDataRow(rowHandle) || selected.Contains(rows[rowHandle])) return;
            if (!IsMultiSelect) selected.Clear();
            selected.Add(rows[rowHandle]);
            SelectionDone(rowHandle, CollectionChangeAction.Add);
        }

        public void UnselectRow(int rowHandle)
        {
            if (IsDataRow(rowHandle) && selected.Remove(rows[rowHandle])) SelectionDone(rowHandle, CollectionChangeAction.Remove);
        }

        public void SelectRows(int startRowHandle, int endRowHandle)
        {
            int a = GetVisibleIndex(startRowHandle), b = GetVisibleIndex(endRowHandle);
            if (a > b) { int t = a; a = b; b = t; }
            for (int i = Math.Max(a, 0); i <= b; i++) { int h = GetVisibleRowHandle(i); if (IsDataRow(h) && !selected.Contains(rows[h])) selected.Add(rows[h]); }
            SelectionDone(GridControl.InvalidRowHandle, CollectionChangeAction.Refresh);
        }

        public void SelectRange(int startRowHandle, int endRowHandle) => SelectRows(startRowHandle, endRowHandle);
        public void SelectAll() { selected.Clear(); selected.AddRange(rows); SelectionDone(GridControl.InvalidRowHandle, CollectionChangeAction.Refresh); }
        public void ClearSelection() { if (selected.Count == 0) return; selected.Clear(); SelectionDone(GridControl.InvalidRowHandle, CollectionChangeAction.Refresh); }

        internal void SetSelection(IEnumerable<int> rowHandles)
        {
            selected.Clear();
            foreach (int h in rowHandles) if (IsDataRow(h)) selected.Add(rows[h]);
            OnSelectionChanged(new SelectionChangedEventArgs(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle));
        }

        void SelectionDone(int rowHandle, CollectionChangeAction action)
        {
            GridControl?.ViewSelectionChanged(this);
            OnSelectionChanged(new SelectionChangedEventArgs(action, rowHandle));
        }

        // ---- editing ----

        public override BaseEdit ActiveEditor => GridControl?.ActiveEditorOf(this);
        public override bool IsEditing => ActiveEditor != null;
        public object EditingValue { get => ActiveEditor?.EditValue; set { if (ActiveEditor != null) ActiveEditor.EditValue = value; } }

        public override void ShowEditor() => GridControl?.ShowEditor(this);
        public override void HideEditor() => GridControl?.HideEditor(this, false);
        public override void CloseEditor() => GridControl?.HideEditor(this, true);
        /// <summary>
        /// This stub always returns true, while DevExpress returns false when the editor's value is
        /// not accepted.
        /// </summary>
        public bool PostEditor() { GridControl?.PostEditor(this); return true; }
        public bool UpdateCurrentRow()
        {
            CloseEditor();
            if (GetRow(focusedRowHandle) is IEditableObject eo) eo.EndEdit();
            return ValidateFocusedRow();
        }

        // An edited row is validated when it is left; an invalid one keeps the focus and, unless a
        // handler of InvalidRowException says otherwise, shows its error text.
        bool focusedRowModified;
        bool ValidateFocusedRow()
        {
            var e = new ValidateRowEventArgs(focusedRowHandle, GetRow(focusedRowHandle));
            OnValidateRow(e);
            if (e.Valid) { focusedRowModified = false; return true; }
            var ie = new InvalidRowExceptionEventArgs(e.RowHandle, e.Row, e.ErrorText);
            OnInvalidRowException(ie);
            // This stub shows the error in an OK-only box and keeps the focus on the row.
            // DevExpress asks whether to correct the value and, on No, discards the row's changes.
            if (ie.ExceptionMode == DevExpress.XtraEditors.Controls.ExceptionMode.DisplayError || ie.ExceptionMode == DevExpress.XtraEditors.Controls.ExceptionMode.Default)
                MessageBox.Show(GridControl, string.IsNullOrEmpty(ie.ErrorText) ? "Invalid row" : ie.ErrorText, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
        public void CancelUpdateCurrentRow() { HideEditor(); if (GetRow(focusedRowHandle) is IEditableObject eo) eo.CancelEdit(); RefreshRow(focusedRowHandle); }

        readonly Dictionary<GridColumn, string> columnErrors = new Dictionary<GridColumn, string>();
        public void SetColumnError(GridColumn column, string errorText) { if (column == null) return; if (string.IsNullOrEmpty(errorText)) columnErrors.Remove(column); else columnErrors[column] = errorText; }
        public string GetColumnError(GridColumn column) => column != null && columnErrors.TryGetValue(column, out string s) ? s : "";

        // ---- drawing ----

        public void RefreshRow(int rowHandle) => GridControl?.InvalidateViewRow(this, rowHandle);
        public void InvalidateRow(int rowHandle) => RefreshRow(rowHandle);
        /// <summary>
        /// This stub redraws the whole row, while DevExpress invalidates only the given cell.
        /// </summary>
        public void InvalidateRowCell(int rowHandle, GridColumn column) => RefreshRow(rowHandle);
        public void InvalidateRows() => Invalidate();
        /// <summary>
        /// This stub redraws the whole grid, while DevExpress invalidates only that column's
        /// header.
        /// </summary>
        public void InvalidateColumnHeader(GridColumn column) => Invalidate();

        public GridColumn GetVisibleColumn(int visibleIndex)
        {
            var l = columns.VisibleColumns();
            return visibleIndex >= 0 && visibleIndex < l.Count ? l[visibleIndex] : null;
        }

        public ReadOnlyGridColumnCollection VisibleColumns => new ReadOnlyGridColumnCollection(columns.VisibleColumns());

        internal virtual bool IsGroupRowInternal(int rowHandle) => false;
        internal virtual object GetGroupRowValueInternal(int rowHandle, GridColumn column) => null;
    }

    // The view's rows as the data layer sees them: list source indexes and row handles.
    public class ViewDataController
    {
        readonly ColumnView view;
        internal ViewDataController(ColumnView view) { this.view = view; }
        public object GetListSourceRow(int listSourceRowIndex) => view.GetListSourceRow(listSourceRowIndex);
        public object GetRow(int rowHandle) => view.GetRow(rowHandle);
    }

    public class ReadOnlyGridColumnCollection : IEnumerable<GridColumn>, IEnumerable
    {
        readonly List<GridColumn> items;
        internal ReadOnlyGridColumnCollection(List<GridColumn> items) { this.items = items; }
        public int Count => items.Count;
        public GridColumn this[int index] => items[index];
        public bool Contains(GridColumn column) => items.Contains(column);
        public int IndexOf(GridColumn column) => items.IndexOf(column);
        public IEnumerator<GridColumn> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public class ColumnViewOptionsFilter
    {
        public bool AllowColumnMRUFilterList { get; set; } = true;
        public bool AllowFilterEditor { get; set; } = true;
        public bool AllowFilterIncrementalSearch { get; set; } = true;
        public bool AllowMRUFilterList { get; set; } = true;
        public bool AllowMultiSelectInCheckedFilterPopup { get; set; } = true;
        public int ColumnFilterPopupMaxRecordsCount { get; set; }
        public int ColumnFilterPopupRowCount { get; set; } = 20;
        public bool ShowAllTableValuesInCheckedFilterPopup { get; set; } = true;
    }
}
