// Stand-in for the DevExpress XtraGrid GridView: own code written from the callers in this tree.
// Adds grouping (group rows have negative handles -1, -2, ...), master-detail views, options and hit testing to ColumnView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView : ColumnView
    {
        class Group
        {
            public int Handle, Level, Parent = GridControl.InvalidRowHandle;
            public GridColumn Column;
            public object Value;
            public bool Expanded;
            public (int, int)? Rows;
            public readonly List<int> Children = new List<int>();
        }

        readonly List<Group> groups = new List<Group>();
        readonly List<int> display = new List<int>();
        readonly Dictionary<object, bool> expandedState = new Dictionary<object, bool>();
        readonly Dictionary<int, BaseView> detailViews = new Dictionary<int, BaseView>();
        readonly HashSet<int> expandedMasters = new HashSet<int>();

        readonly DevExpress.XtraGrid.Scrolling.ScrollInfo scrollInfo;   // read by name through reflection by callers

        public GridView() { scrollInfo = new DevExpress.XtraGrid.Scrolling.ScrollInfo(this); }
        public GridView(GridControl ownerGrid) : this() { GridControl = ownerGrid; }

        protected virtual string ViewName => "GridView";
        protected virtual bool CanShowHint => OptionsHint.ShowCellHints;

        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();
        public GridOptionsHint OptionsHint { get; } = new GridOptionsHint();
        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();
        public GridOptionsFind OptionsFind { get; } = new GridOptionsFind();
        public new GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();
        public GridGroupSummaryItemCollection GroupSummary { get; } = new GridGroupSummaryItemCollection();
        public GroupSummarySortInfoCollection GroupSummarySortInfo => groupSummarySortInfo ?? (groupSummarySortInfo = new GroupSummarySortInfoCollection(this));
        GroupSummarySortInfoCollection groupSummarySortInfo;
        public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        public object Images { get; set; }
        public int BestFitMaxRowCount { get; set; } = -1;
        public bool SynchronizeClones { get; set; } = true;
        /// <summary>
        /// A zoomed detail is never reported in this stub, which always gives false; DevExpress
        /// gives true while a detail view is zoomed to fill the grid.
        /// </summary>
        public bool IsZoomedView => false;
        public bool IsSizingState => GridControl?.IsSizing ?? false;
        /// <summary>
        /// Column and row dragging is never reported in this stub, which always gives false;
        /// DevExpress gives true while a drag is in progress in the view.
        /// </summary>
        public bool IsDraggingState => false;
        public bool IsEditorFocused => ActiveEditor != null && ActiveEditor.ContainsFocus;
        public bool IsLastRow => FocusedRowHandle >= 0 && GetVisibleIndex(FocusedRowHandle) == RowCount - 1;
        public bool Editable => OptionsBehavior.Editable && !OptionsBehavior.ReadOnly;
        public Rectangle ViewRect => viewRect;
        Rectangle viewRect;
        protected virtual void SetViewRect(Rectangle newValue) => viewRect = newValue;
        internal void SetViewRectInternal(Rectangle r) { if (r != viewRect) SetViewRect(r); }
        public int ViewRowHandleToDataSourceIndex(int rowHandle) => GetDataSourceRowIndex(rowHandle);
        public void FocusInvalidRow() => FocusedRowHandle = GridControl.InvalidRowHandle;
        public bool ValidateEditor()
        {
            if (ActiveEditor == null) return true;
            var e = new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs(ActiveEditor.EditValue);
            OnValidatingEditor(e);
            return e.Valid;
        }
        /// <summary>
        /// With no GridControl attached, this stub gives back the column's current width without
        /// measuring anything, while DevExpress computes the width from the header and cell
        /// content.
        /// </summary>
        public int CalcColumnBestWidth(GridColumn column) => GridControl?.MeasureColumn(column) ?? column.Width;

        // Whether a row is on screen.
        public RowVisibleState IsRowVisible(int rowHandle) => GridControl?.RowVisibility(this, rowHandle) ?? RowVisibleState.Hidden;

        public int FindRow(object row)
        {
            for (int h = 0; h < DataRowCount; h++) if (Equals(GetRow(h), row)) return h;
            return GridControl.InvalidRowHandle;
        }

        int indicatorWidth = -1, rowHeight = -1, columnPanelRowHeight = -1;
        public int IndicatorWidth { get => indicatorWidth; set { indicatorWidth = value; LayoutChanged(); } }
        public int RowHeight { get => rowHeight; set { rowHeight = value; LayoutChanged(); } }
        public int ColumnPanelRowHeight { get => columnPanelRowHeight; set { columnPanelRowHeight = value; LayoutChanged(); } }
        public int GroupRowHeight { get; set; } = -1;
        public int DetailHeight { get; set; } = 350;
        public int PreviewLineCount { get; set; } = -1;
        public string PreviewFieldName { get; set; } = "";
        public string GroupFormat { get; set; } = "{0}: [#image]{1} {2}";
        public string ChildGridLevelName { get; set; } = "";
        public string GroupPanelText { get; set; } = "";
        public string VertScrollTipFieldName { get; set; } = "";
        public int LevelIndent { get; set; } = -1;
        public DrawFocusRectStyle FocusRectStyle { get; set; } = DrawFocusRectStyle.CellFocus;
        public ScrollStyleFlags ScrollStyle { get; set; } = ScrollStyleFlags.LiveVertScroll | ScrollStyleFlags.LiveHorzScroll;
        public ScrollVisibility HorzScrollVisibility { get; set; } = ScrollVisibility.Auto;
        public ScrollVisibility VertScrollVisibility { get; set; } = ScrollVisibility.Auto;

        internal override bool IsMultiSelect => OptionsSelection.MultiSelect;

        // ---- grouping ----

        // Setting it groups by the first n sorted columns; a designer sets it before it adds the SortInfo.
        public int GroupCount
        {
            get { int n = 0; foreach (GridColumn c in Columns) if (c.GroupIndex >= 0) n++; return n; }
            set
            {
                GroupCountSetting = value;
                List<GridColumn> sorted = SortedColumnsList();
                BeginDataUpdate();
                for (int i = 0; i < sorted.Count; i++) sorted[i].GroupIndex = i < value ? i : -1;
                EndDataUpdate();
            }
        }
        public ReadOnlyGridColumnCollection GroupedColumns => new ReadOnlyGridColumnCollection(new List<GridColumn>(GroupedColumnsInternal()));

        internal override IEnumerable<GridColumn> GroupedColumnsInternal()
        {
            var l = new List<GridColumn>();
            foreach (GridColumn c in Columns) if (c.GroupIndex >= 0) l.Add(c);
            l.Sort((a, b) => a.GroupIndex.CompareTo(b.GroupIndex));
            return l;
        }

        internal override void BuildGroups()
        {
            foreach (Group g in groups) expandedState[GroupKey(g)] = g.Expanded;
            groups.Clear();
            var grouped = new List<GridColumn>(GroupedColumnsInternal());
            if (grouped.Count > 0) Number(BuildLevel(grouped, 0, 0, DataRows.Count), GridControl.InvalidRowHandle, null);
            BuildDisplay();
            if (grouped.Count > 0) OnEndGrouping(EventArgs.Empty);
        }

        string GroupKey(Group g)
        {
            string key = g.Column.FieldName + "=" + g.Value;
            for (int p = g.Parent; p != GridControl.InvalidRowHandle; p = groups[-p - 1].Parent) key = groups[-p - 1].Column.FieldName + "=" + groups[-p - 1].Value + "/" + key;
            return key;
        }

        // A group before it gets its handle: its rows are DataRows[From..To).
        class Pending
        {
            public GridColumn Column; public object Value, Summary; public int Level, From, To;
            public List<Pending> Sub;
        }

        List<Pending> BuildLevel(List<GridColumn> grouped, int level, int from, int to)
        {
            GridColumn c = grouped[level];
            var list = new List<Pending>();
            int i = from;
            while (i < to)
            {
                object v = GetListSourceRowCellValue(DataRows[i], c);
                int j = i + 1;
                while (j < to && CompareValues(GetListSourceRowCellValue(DataRows[j], c), v) == 0) j++;
                var p = new Pending { Column = c, Value = v, Level = level, From = i, To = j };
                if (level + 1 < grouped.Count) p.Sub = BuildLevel(grouped, level + 1, i, j);
                list.Add(p);
                i = j;
            }
            // Groups of a column named in GroupSummarySortInfo are ordered by their summary value.
            GroupSummarySortInfo s = GroupSummarySortInfo.For(c);
            if (s != null)
            {
                foreach (Pending p in list) p.Summary = Summary(s.SummaryItem, p);
                list.Sort((a, b) => (s.SortOrder == ColumnSortOrder.Descending ? -1 : 1) * CompareValues(a.Summary, b.Summary));
            }
            return list;
        }

        object Summary(GridSummaryItem item, Pending p)
        {
            GridColumn c = Columns.ColumnByFieldName(item.FieldName);
            object result = null;
            int n = 0;
            double sum = 0;
            var e = new CustomSummaryEventArgs(GridControl.InvalidRowHandle, null, null, CustomSummaryProcess.Start, item, GridControl.InvalidRowHandle, p.Level);
            if (item.SummaryType == SummaryItemType.Custom) OnCustomSummaryCalculate(e);
            for (int k = p.From; k < p.To; k++)
            {
                object v = c == null ? null : GetListSourceRowCellValue(DataRows[k], c);
                switch (item.SummaryType)
                {
                    case SummaryItemType.Min: if (v != null && (result == null || CompareValues(v, result) < 0)) result = v; break;
                    case SummaryItemType.Max: if (v != null && (result == null || CompareValues(v, result) > 0)) result = v; break;
                    case SummaryItemType.Count: n++; break;
                    case SummaryItemType.Sum: case SummaryItemType.Average: if (v is IConvertible && !(v is string)) { sum += Convert.ToDouble(v); n++; } break;
                    case SummaryItemType.Custom:
                        e.RowHandle = k; e.Row = GetRow(k); e.FieldValue = v; e.SummaryProcess = CustomSummaryProcess.Calculate;
                        OnCustomSummaryCalculate(e);
                        break;
                }
            }
            switch (item.SummaryType)
            {
                case SummaryItemType.Count: return n;
                case SummaryItemType.Sum: return sum;
                case SummaryItemType.Average: return n == 0 ? (object)null : sum / n;
                case SummaryItemType.Custom: e.SummaryProcess = CustomSummaryProcess.Finalize; OnCustomSummaryCalculate(e); return e.TotalValue;
            }
            return result;
        }

        // Gives the groups their handles -1, -2, ... in display order and orders the data rows to match.
        void Number(List<Pending> list, int parent, Group parentGroup)
        {
            var order = parentGroup == null ? new List<int>() : null;
            foreach (Pending p in list)
            {
                var g = new Group { Handle = -groups.Count - 1, Level = p.Level, Column = p.Column, Value = p.Value, Parent = parent };
                groups.Add(g);
                g.Expanded = expandedState.TryGetValue(GroupKey(g), out bool ex) ? ex : OptionsBehavior.AutoExpandAllGroups;
                parentGroup?.Children.Add(g.Handle);
                if (p.Sub != null) Number(p.Sub, g.Handle, g);
                else g.Rows = (p.From, p.To);
            }
            if (parentGroup != null) return;
            // Rows of the leaf groups, in group order, become the row handles 0..n-1.
            var rows = new List<int>();
            foreach (Group g in groups) if (g.Rows.HasValue) { int first = rows.Count; for (int k = g.Rows.Value.Item1; k < g.Rows.Value.Item2; k++) rows.Add(DataRows[k]); g.Rows = (first, rows.Count); }
            DataRows.Clear();
            DataRows.AddRange(rows);
            foreach (Group g in groups) if (g.Rows.HasValue) for (int k = g.Rows.Value.Item1; k < g.Rows.Value.Item2; k++) g.Children.Add(k);
        }

        void BuildDisplay()
        {
            display.Clear();
            if (groups.Count == 0) { for (int i = 0; i < DataRows.Count; i++) display.Add(i); }
            else foreach (Group g in groups) if (g.Level == 0) AddDisplay(g);
            if (OptionsView.NewItemRowPosition == NewItemRowPosition.Bottom) display.Add(GridControl.NewItemRowHandle);
            else if (OptionsView.NewItemRowPosition == NewItemRowPosition.Top) display.Insert(0, GridControl.NewItemRowHandle);
        }

        void AddDisplay(Group g)
        {
            display.Add(g.Handle);
            if (!g.Expanded) return;
            foreach (int h in g.Children) { if (h < 0) AddDisplay(groups[-h - 1]); else display.Add(h); }
        }

        Group GroupOf(int rowHandle) => rowHandle < 0 && rowHandle > GridControl.NewItemRowHandle && -rowHandle - 1 < groups.Count ? groups[-rowHandle - 1] : null;

        public override int RowCount => display.Count - (OptionsView.NewItemRowPosition == NewItemRowPosition.None ? 0 : 1);
        internal int DisplayCount => display.Count;
        public override int GetVisibleIndex(int rowHandle) => display.IndexOf(rowHandle);
        public override int GetVisibleRowHandle(int visibleIndex) => visibleIndex >= 0 && visibleIndex < display.Count ? display[visibleIndex] : GridControl.InvalidRowHandle;
        public override bool IsValidRowHandle(int rowHandle) => base.IsValidRowHandle(rowHandle) || GroupOf(rowHandle) != null;
        public override bool IsNewItemRow(int rowHandle) => rowHandle == GridControl.NewItemRowHandle && OptionsView.NewItemRowPosition != NewItemRowPosition.None;
        internal override bool IsGroupRowInternal(int rowHandle) => GroupOf(rowHandle) != null;
        internal override object GetGroupRowValueInternal(int rowHandle, GridColumn column) => GroupOf(rowHandle)?.Column == column ? GroupOf(rowHandle).Value : null;

        public bool IsGroupRow(int rowHandle) => GroupOf(rowHandle) != null;
        public object GetGroupRowValue(int rowHandle) => GroupOf(rowHandle)?.Value;
        public object GetGroupRowValue(int rowHandle, GridColumn column) => GetGroupRowValueInternal(rowHandle, column);
        public int GetRowLevel(int rowHandle) { Group g = GroupOf(rowHandle); if (g != null) return g.Level; g = GroupOf(ParentOf(rowHandle)); return g == null ? 0 : g.Level + 1; }
        public int GetChildRowCount(int rowHandle) => GroupOf(rowHandle)?.Children.Count ?? 0;
        public int GetChildRowHandle(int rowHandle, int childIndex) { Group g = GroupOf(rowHandle); return g != null && childIndex >= 0 && childIndex < g.Children.Count ? g.Children[childIndex] : GridControl.InvalidRowHandle; }
        public int GetParentRowHandle(int rowHandle) => ParentOf(rowHandle);
        public int GetDataRowHandleByGroupRowHandle(int groupRowHandle) { int h = groupRowHandle; while (GroupOf(h) != null && GroupOf(h).Children.Count > 0) h = GroupOf(h).Children[0]; return h; }

        int ParentOf(int rowHandle)
        {
            Group g = GroupOf(rowHandle);
            if (g != null) return g.Parent;
            foreach (Group x in groups) if (x.Level == GroupCount - 1 && x.Children.Contains(rowHandle)) return x.Handle;
            return GridControl.InvalidRowHandle;
        }

        public string GetGroupRowDisplayText(int rowHandle)
        {
            Group g = GroupOf(rowHandle);
            if (g == null) return "";
            int first = GetDataRowHandleByGroupRowHandle(rowHandle);
            // GroupFormat is not applied in this stub, and group summaries are never added: the
            // text is always the column caption, a colon and the group value. DevExpress builds
            // the group row text from GroupFormat, which includes the summary part.
            return g.Column.GetCaption() + ": " + GetDisplayText(g.Column, g.Value, GetDataSourceRowIndex(first), rowHandle, true);
        }

        public bool GetRowExpanded(int rowHandle) => GroupOf(rowHandle)?.Expanded ?? GetMasterRowExpanded(rowHandle);
        public void SetRowExpanded(int rowHandle, bool expanded) => SetRowExpanded(rowHandle, expanded, false);
        public void SetRowExpanded(int rowHandle, bool expanded, bool recursive)
        {
            Group g = GroupOf(rowHandle);
            if (g == null) return;
            if (g.Expanded != expanded)
            {
                var e = new RowAllowEventArgs(rowHandle, true);
                if (expanded) OnGroupRowExpanding(e); else OnGroupRowCollapsing(e);
                if (!e.Allow) return;
                g.Expanded = expanded;
                if (expanded) OnGroupRowExpanded(new RowEventArgs(rowHandle)); else OnGroupRowCollapsed(new RowEventArgs(rowHandle));
            }
            if (recursive) foreach (int h in g.Children) if (h < 0) SetRowExpanded(h, expanded, true);
            BuildDisplay();
            GridControl?.ViewDataChanged(this);
        }

        /// <summary>Focusing a data row makes it visible: the collapsed groups above it are expanded.</summary>
        public override int FocusedRowHandle
        {
            get => base.FocusedRowHandle;
            set
            {
                Group g = value >= 0 ? groups.Find(x => x.Children.Contains(value)) : null;
                for (; g != null; g = GroupOf(g.Parent))
                    if (!g.Expanded) SetRowExpanded(g.Handle, true);
                base.FocusedRowHandle = value;
            }
        }

        public void ExpandGroupRow(int rowHandle) => SetRowExpanded(rowHandle, true);
        public void CollapseGroupRow(int rowHandle) => SetRowExpanded(rowHandle, false);
        public void ExpandAllGroups() { foreach (Group g in groups) g.Expanded = true; BuildDisplay(); GridControl?.ViewDataChanged(this); }
        public void CollapseAllGroups() { foreach (Group g in groups) g.Expanded = false; BuildDisplay(); GridControl?.ViewDataChanged(this); }

        // ---- master-detail ----

        public BaseView GetDetailView(int rowHandle, int relationIndex) => detailViews.TryGetValue(GetDataSourceRowIndex(rowHandle) * 16 + relationIndex, out BaseView v) ? v : null;
        public bool GetMasterRowExpanded(int rowHandle) => expandedMasters.Contains(GetDataSourceRowIndex(rowHandle));
        public void ExpandMasterRow(int rowHandle) => SetMasterRowExpanded(rowHandle, true);
        public void ExpandMasterRow(int rowHandle, int relationIndex) => SetMasterRowExpanded(rowHandle, relationIndex, true);
        public void CollapseMasterRow(int rowHandle) => SetMasterRowExpanded(rowHandle, false);
        public void CollapseAllDetails() { foreach (int s in new List<int>(expandedMasters)) SetMasterRowExpanded(GetRowHandle(s), false); }
        public void SetMasterRowExpanded(int rowHandle, bool expand) => SetMasterRowExpanded(rowHandle, 0, expand);

        // Expanding a master row builds its detail view from the level's template and the child list the events give.
        public void SetMasterRowExpanded(int rowHandle, int relationIndex, bool expand)
        {
            int src = GetDataSourceRowIndex(rowHandle);
            if (src < 0) return;
            int key = src * 16 + relationIndex;
            if (!expand)
            {
                if (detailViews.TryGetValue(key, out BaseView old)) { detailViews.Remove(key); GridControl?.HideDetail(old); old.Dispose(); }
                expandedMasters.Remove(src);
                return;
            }
            var empty = new MasterRowEmptyEventArgs(rowHandle, relationIndex, false);
            OnMasterRowEmpty(empty);
            if (empty.IsEmpty && !OptionsDetail.AllowExpandEmptyDetails) return;
            if (OptionsDetail.AllowOnlyOneMasterRowExpanded) CollapseAllDetails();
            var name = new MasterRowGetRelationNameEventArgs(rowHandle, relationIndex, GridControl?.LevelTree.Nodes.Count > relationIndex ? GridControl.LevelTree.Nodes[relationIndex].RelationName : "");
            OnMasterRowGetRelationName(name);
            GridLevelNode node = GridControl?.LevelTree.FindNode(name.RelationName);
            var def = new MasterRowGetLevelDefaultViewEventArgs(rowHandle, relationIndex, node?.LevelTemplate);
            OnMasterRowGetLevelDefaultView(def);
            var child = new MasterRowGetChildListEventArgs(rowHandle, relationIndex);
            OnMasterRowGetChildList(child);
            // The detail is always created as a GridView in this stub, even when the level
            // template is another ColumnView type, whose settings are then copied into it.
            // DevExpress creates the detail as a clone of the template's own view type.
            var view = new GridView();
            if (def.DefaultView is ColumnView template) view.Assign(template, true);
            view.ParentView = this;
            view.SourceRowHandle = rowHandle;
            view.detailSource = child.ChildList;
            view.GridControl = GridControl;
            view.BindDataSource();
            detailViews[key] = view;
            expandedMasters.Add(src);
            GridControl?.ShowDetail(view);
        }

        // Copies columns, options and event handlers of a level template.
        public override void Assign(BaseView v, bool copyEvents)
        {
            base.Assign(v, copyEvents);
            if (!(v is GridView src)) return;
            BeginUpdate();
            foreach (GridColumn c in src.Columns)
            {
                GridColumn n = CreateColumn();
                n.FieldName = c.FieldName; n.Caption = c.Caption; n.Name = c.Name; n.Width = c.Width; n.UnboundType = c.UnboundType;
                n.ColumnEdit = c.ColumnEdit; n.Tag = c.Tag; n.DisplayFormat.Assign(c.DisplayFormat);
                n.OptionsColumn.AllowEdit = c.OptionsColumn.AllowEdit; n.OptionsColumn.ReadOnly = c.OptionsColumn.ReadOnly;
                Columns.Add(n);
                n.VisibleIndex = c.VisibleIndex;
            }
            OptionsBehavior.Editable = src.OptionsBehavior.Editable;
            OptionsSelection.MultiSelect = src.OptionsSelection.MultiSelect;
            OptionsView.ShowGroupPanel = src.OptionsView.ShowGroupPanel;
            OptionsView.ShowIndicator = src.OptionsView.ShowIndicator;
            OptionsView.ShowColumnHeaders = src.OptionsView.ShowColumnHeaders;
            if (copyEvents) CopyEvents(src);
            EndUpdate();
        }

        internal override void RaiseInitNewRow(int rowHandle) => OnInitNewRow(new InitNewRowEventArgs(rowHandle));

        internal override bool AutoPopulateColumns => Columns.Count == 0 && OptionsBehavior.AutoPopulateColumns;

        // ---- hit testing and view info ----

        public GridHitInfo CalcHitInfo(Point pt) => GridControl == null ? new GridHitInfo(this, pt) : GridControl.CalcHitInfo(this, pt);
        public GridHitInfo CalcHitInfo(int x, int y) => CalcHitInfo(new Point(x, y));
        public GridViewInfo GetViewInfo() => GridControl == null ? new GridViewInfo(this) : GridControl.BuildViewInfo(this);
        public void BestFitColumns() { foreach (GridColumn c in Columns) if (c.Visible) c.BestFit(); }
        /// <summary>
        /// The applyAutoWidth argument is ignored in this stub, so both overloads behave the same;
        /// in DevExpress the argument controls whether auto column width is taken into account when
        /// fitting.
        /// </summary>
        public void BestFitColumns(bool applyAutoWidth) => BestFitColumns();
        internal int RowHeightOf(int rowHandle) => GridControl?.RowHeightOf(this) ?? 20;

        public GridCell[] GetSelectedCells()
        {
            var l = new List<GridCell>();
            foreach (int h in GetSelectedRows())
                if (OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect && GridControl != null) foreach (GridColumn c in GridControl.SelectedColumnsOf(this, h)) l.Add(new GridCell(h, c));
                else foreach (GridColumn c in VisibleColumns) l.Add(new GridCell(h, c));
            return l.ToArray();
        }

        public void SelectCell(int rowHandle, GridColumn column) { SelectRow(rowHandle); GridControl?.SelectCell(this, rowHandle, column); }

        public override void CopyToClipboard()
        {
            var sb = new System.Text.StringBuilder();
            foreach (int h in GetSelectedRows())
            {
                var cells = new List<string>();
                foreach (GridColumn c in VisibleColumns) cells.Add(GetRowCellDisplayText(h, c));
                sb.AppendLine(string.Join("\t", cells));
            }
            if (sb.Length > 0) System.Windows.Forms.Clipboard.SetText(sb.ToString());
        }

        internal DevExpress.XtraEditors.Repository.RepositoryItem EditorFor(int rowHandle, GridColumn column)
        {
            if (column == null) return null;
            var e = new CustomRowCellEditEventArgs(rowHandle, column, column.ColumnEdit);
            OnCustomRowCellEdit(e);
            return e.RepositoryItem;
        }

        internal DevExpress.XtraEditors.Repository.RepositoryItem EditorForEdit(int rowHandle, GridColumn column)
        {
            DevExpress.XtraEditors.Repository.RepositoryItem item = EditorFor(rowHandle, column);
            var e = new CustomRowCellEditEventArgs(rowHandle, column, item);
            OnCustomRowCellEditForEditing(e);
            return e.RepositoryItem;
        }

        internal bool CanEditColumn(GridColumn column) =>
            column != null && OptionsBehavior.Editable && !OptionsBehavior.ReadOnly && column.OptionsColumn.AllowEdit && !column.OptionsColumn.ReadOnly;
        internal bool CanEdit(int rowHandle, GridColumn column) => CanEditColumn(column) && (IsDataRow(rowHandle) || IsNewItemRow(rowHandle));

        internal bool CanShowEditor()
        {
            var e = new CancelEventArgs();
            OnShowingEditor(e);
            return !e.Cancel;
        }
    }

    public class GridCell
    {
        public GridCell(int rowHandle, GridColumn column) { RowHandle = rowHandle; Column = column; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
    }

    public class GridOptionsView : ColumnViewOptionsView
    {
        public bool AutoCalcPreviewLineCount { get; set; }
        public bool ColumnAutoWidth { get; set; } = true;
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public GroupFooterShowMode GroupFooterShowMode { get; set; } = GroupFooterShowMode.VisibleIfExpanded;
        public NewItemRowPosition NewItemRowPosition { get; set; }
        public bool RowAutoHeight { get; set; }
        public bool ShowAutoFilterRow { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public bool ShowColumnHeaders { get; set; } = true;
        public bool ShowDetailButtons { get; set; } = true;
        public bool ShowGroupExpandCollapseButtons { get; set; } = true;
        public bool ShowGroupPanel { get; set; } = true;
        public DefaultBoolean ShowHorizontalLines { get; set; }
        public DefaultBoolean ShowVerticalLines { get; set; }
        public bool ShowIndicator { get; set; } = true;
        public bool ShowPreview { get; set; }
        public DefaultBoolean ShowPreviewRowLines { get; set; }
        public bool ShowFocusedFrame { get; set; } = true;
        public bool ShowDetailTabs { get; set; } = true;
    }

    public class GridOptionsBehavior
    {
        public DefaultBoolean AllowAddRows { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; }
        public DefaultBoolean AllowGroupExpandAnimation { get; set; }
        public bool AllowIncrementalSearch { get; set; }
        public bool AutoExpandAllGroups { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
        public bool AutoSelectAllInEditor { get; set; } = true;
        public bool AutoUpdateTotalSummary { get; set; } = true;
        public bool Editable { get; set; } = true;
        public DevExpress.Utils.EditorShowMode EditorShowMode { get; set; }
        public bool KeepFocusedRowOnUpdate { get; set; } = true;
        public bool KeepGroupExpandedOnSorting { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool SmartVertScrollBar { get; set; } = true;
        public bool ImmediateUpdateRowPosition { get; set; } = true;
    }

    public class GridOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool EnableAppearanceHideSelection { get; set; } = true;
        public bool MultiSelect { get; set; }
        public GridMultiSelectMode MultiSelectMode { get; set; }
        public DefaultBoolean ShowCheckBoxSelectorInGroupRow { get; set; }
        public bool UseIndicatorForSelection { get; set; } = true;
    }

    public class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowColumnResizing { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
        public bool AllowRowSizing { get; set; }
        public bool AllowSort { get; set; } = true;
        public bool AllowBandMoving { get; set; } = true;
        public bool AllowChangeBandParent { get; set; }
        public bool AllowChangeColumnParent { get; set; }
        public bool ShowBandsInCustomizationForm { get; set; } = true;
    }

    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
        public DefaultBoolean ShowAddNewSummaryItem { get; set; }
        public bool ShowAutoFilterRowItem { get; set; } = true;
        public bool ShowDateTimeGroupIntervalItems { get; set; } = true;
        public bool ShowGroupSortSummaryItems { get; set; } = true;
        public bool ShowSplitItem { get; set; }
    }

    public class GridOptionsDetail
    {
        public bool AllowExpandEmptyDetails { get; set; }
        public bool AllowOnlyOneMasterRowExpanded { get; set; }
        public bool AllowZoomDetail { get; set; } = true;
        public bool EnableMasterViewMode { get; set; } = true;
        public bool ShowDetailTabs { get; set; } = true;
        public bool SmartDetailExpand { get; set; } = true;
        public DetailExpandButtonMode SmartDetailExpandButtonMode { get; set; }
        public bool SmartDetailHeight { get; set; }
    }

    public class GridOptionsPrint
    {
        public bool AutoWidth { get; set; } = true;
        public bool EnableAppearanceOddRow { get; set; }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool ExpandAllDetails { get; set; }
        public bool ExpandAllGroups { get; set; } = true;
        public bool PrintDetails { get; set; }
        public bool PrintFooter { get; set; } = true;
        public bool PrintGroupFooter { get; set; } = true;
        public bool PrintHeader { get; set; } = true;
        public bool PrintHorzLines { get; set; } = true;
        public bool PrintVertLines { get; set; } = true;
    }

    public class GridOptionsHint
    {
        public bool ShowBandHeaderHints { get; set; } = true;
        public bool ShowCellHints { get; set; } = true;
        public bool ShowColumnHeaderHints { get; set; } = true;
        public bool ShowFooterHints { get; set; } = true;
    }

    public class GridOptionsNavigation
    {
        public bool AutoFocusNewRow { get; set; }
        public bool AutoMoveRowFocus { get; set; } = true;
        public bool EnterMoveNextColumn { get; set; }
        public bool UseTabKey { get; set; } = true;
    }

    public class GridOptionsFind
    {
        public bool AllowFindPanel { get; set; } = true;
    }

    public class GridOptionsFilter : ColumnViewOptionsFilter
    {
    }
}
