// Stand-in for DevExpress.XtraVerticalGrid: a vertical grid (fields as rows, records as columns) and a property grid; own code written from the callers.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid
{
    public enum PropertySort { NoSort, Alphabetical, Categorized }

    public class VGridOptionsBehavior
    {
        internal Action Changed;
        bool editable = true;
        PropertySort propertySort = PropertySort.Categorized;
        public bool Editable { get => editable; set { editable = value; Changed?.Invoke(); } }
        public PropertySort PropertySort { get => propertySort; set { propertySort = value; Changed?.Invoke(); } }
    }
    public class VGridOptionsSelectionAndFocus { public bool EnableAppearanceFocusedRow { get; set; } = true; }
    public class VGridOptionsView { public bool ShowFocusedFrame { get; set; } = true; }

    public class VGridAppearanceCollection
    {
        public AppearanceObject RowHeaderPanel { get; } = new AppearanceObject("RowHeaderPanel");
        public AppearanceObject RecordValue { get; } = new AppearanceObject("RecordValue");
        public AppearanceObject FocusedRecord { get; } = new AppearanceObject("FocusedRecord");
        public AppearanceObject HorzLine { get; } = new AppearanceObject("HorzLine");
        public AppearanceObject VertLine { get; } = new AppearanceObject("VertLine");
        public AppearanceObject Empty { get; } = new AppearanceObject("Empty");
    }

    public class VGridViewInfo
    {
        readonly VGridControl grid;
        internal VGridViewInfo(VGridControl grid) { this.grid = grid; }
        /// <summary>The grid's appearances filled up with the defaults it paints with.</summary>
        public VGridAppearanceCollection PaintAppearance
        {
            get
            {
                var p = new VGridAppearanceCollection();
                var a = grid.Appearance;
                AppearanceHelper.Combine(p.RowHeaderPanel, new[] { a.RowHeaderPanel }, new AppearanceDefault(SystemColors.ControlText, SystemColors.Control, SystemColors.ControlDark));
                AppearanceHelper.Combine(p.RecordValue, new[] { a.RecordValue }, new AppearanceDefault(SystemColors.WindowText, SystemColors.Window));
                AppearanceHelper.Combine(p.FocusedRecord, new[] { a.FocusedRecord }, new AppearanceDefault(SystemColors.HighlightText, SystemColors.Highlight));
                AppearanceHelper.Combine(p.HorzLine, new[] { a.HorzLine }, new AppearanceDefault(SystemColors.ControlText, SystemColors.ControlDark));
                AppearanceHelper.Combine(p.VertLine, new[] { a.VertLine }, new AppearanceDefault(SystemColors.ControlText, SystemColors.ControlDark));
                AppearanceHelper.Combine(p.Empty, new[] { a.Empty }, new AppearanceDefault(SystemColors.ControlText, SystemColors.Window));
                return p;
            }
        }
    }

    /// <summary>Shows the fields of the records of its DataSource as rows, one record per column.</summary>
    public class VGridControl : Control, ISupportInitialize
    {
        object dataSource;
        IList records = new object[0];
        int rowHeaderWidth = 100, recordWidth = 100, focusedRecord;
        readonly HScrollBar scroll = new HScrollBar { Dock = DockStyle.Bottom, Visible = false };

        public VGridControl()
        {
            Rows = new VGridRows(this);
            ViewInfo = new VGridViewInfo(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            scroll.ValueChanged += (s, e) => Invalidate();
            Controls.Add(scroll);
        }

        public VGridRows Rows { get; }
        public VGridOptionsBehavior OptionsBehavior { get; } = new VGridOptionsBehavior();
        public VGridOptionsSelectionAndFocus OptionsSelectionAndFocus { get; } = new VGridOptionsSelectionAndFocus();
        public VGridOptionsView OptionsView { get; } = new VGridOptionsView();
        public VGridAppearanceCollection Appearance { get; } = new VGridAppearanceCollection();
        public VGridViewInfo ViewInfo { get; }
        public event GetCustomRowCellStyleEventHandler RecordCellStyle;

        public int RowHeaderWidth { get => rowHeaderWidth; set { rowHeaderWidth = Math.Max(0, value); UpdateScroll(); } }
        public int RecordWidth { get => recordWidth; set { recordWidth = Math.Max(1, value); UpdateScroll(); } }

        public object DataSource
        {
            get => dataSource;
            set
            {
                if (dataSource is IBindingList oldList) oldList.ListChanged -= OnListChanged;
                dataSource = value;
                if (dataSource is IBindingList newList) newList.ListChanged += OnListChanged;
                RefreshDataSource();
            }
        }
        void OnListChanged(object sender, ListChangedEventArgs e) => RefreshDataSource();

        /// <summary>Reads the records again from the data source and repaints.</summary>
        public void RefreshDataSource()
        {
            object src = dataSource is IListSource ls ? ls.GetList() : dataSource;
            records = src as IList;
            if (records == null)
            {
                var list = new ArrayList();
                if (src is IEnumerable en) foreach (var o in en) list.Add(o);
                records = list;
            }
            if (focusedRecord >= records.Count) focusedRecord = Math.Max(0, records.Count - 1);
            UpdateScroll();
            Invalidate();
        }

        object GetCellValue(BaseRow row, int recordIndex)
        {
            if (row == null || recordIndex < 0 || recordIndex >= records.Count) return null;
            var rec = records[recordIndex];
            if (rec == null || string.IsNullOrEmpty(row.Properties.FieldName)) return null;
            return TypeDescriptor.GetProperties(rec)[row.Properties.FieldName]?.GetValue(rec);
        }

        void UpdateScroll()
        {
            int visible = Math.Max(1, (ClientSize.Width - rowHeaderWidth) / recordWidth);
            scroll.Visible = records.Count > visible;
            scroll.Maximum = Math.Max(0, records.Count - 1);
            scroll.LargeChange = visible;
            Invalidate();
        }
        protected override void OnResize(EventArgs e) { base.OnResize(e); UpdateScroll(); }

        int RowHeight => Font.Height + 6;

        /// <summary>
        /// Fixed rows only change the drawing order here. There is no vertical scrolling, so rows
        /// below the client area are cut off, whereas DevExpress scrolls rows and keeps Top rows in
        /// place while doing so.
        /// </summary>
        System.Collections.Generic.List<BaseRow> OrderedRows()
        {
            var list = new System.Collections.Generic.List<BaseRow>();
            foreach (var f in new[] { FixedStyle.Top, FixedStyle.None, FixedStyle.Bottom })
                foreach (var r in Rows) if (r.InternalFixed == f) list.Add(r);
            return list;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var pa = ViewInfo.PaintAppearance;
            using (var cache = new GraphicsCache(e))
            {
                pa.Empty.FillRectangle(cache, ClientRectangle);
                var line = cache.GetPen(pa.HorzLine.BackColor);
                int first = scroll.Visible ? scroll.Value : 0;
                int y = 0;
                foreach (var row in OrderedRows())
                {
                    int h = RowHeight;
                    var header = new Rectangle(0, y, rowHeaderWidth, h);
                    pa.RowHeaderPanel.FillRectangle(cache, header);
                    pa.RowHeaderPanel.DrawString(cache, row.Properties.Caption, Rectangle.Inflate(header, -3, 0), pa.RowHeaderPanel.GetStringFormat(TextOptions.DefaultOptionsNoWrap));
                    int x = rowHeaderWidth;
                    for (int i = first; i < records.Count && x < ClientSize.Width; i++, x += recordWidth)
                    {
                        var cell = new Rectangle(x, y, recordWidth, h);
                        bool focused = i == focusedRecord && OptionsSelectionAndFocus.EnableAppearanceFocusedRow && Focused;
                        var app = new AppearanceObject(focused ? pa.FocusedRecord : pa.RecordValue);
                        var args = new GetCustomRowCellStyleEventArgs(row, i, 0, app);
                        RecordCellStyle?.Invoke(this, args);
                        app = args.Appearance ?? app;
                        app.FillRectangle(cache, cell);
                        string text = row.Properties.Format.GetDisplayText(GetCellValue(row, i));
                        app.DrawString(cache, text, Rectangle.Inflate(cell, -3, 0), app.GetStringFormat(TextOptions.DefaultOptionsNoWrap));
                        cache.Graphics.DrawLine(cache.GetPen(pa.VertLine.BackColor), cell.Left, cell.Top, cell.Left, cell.Bottom);
                        if (focused && OptionsView.ShowFocusedFrame) ControlPaint.DrawFocusRectangle(cache.Graphics, Rectangle.Inflate(cell, -1, -1));
                    }
                    y += h;
                    cache.Graphics.DrawLine(line, 0, y - 1, ClientSize.Width, y - 1);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (e.X >= rowHeaderWidth)
            {
                int i = (e.X - rowHeaderWidth) / recordWidth + (scroll.Visible ? scroll.Value : 0);
                if (i < records.Count && i != focusedRecord) { focusedRecord = i; Invalidate(); }
            }
        }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

        public void BeginInit() { SuspendLayout(); }
        public void EndInit() { ResumeLayout(); RefreshDataSource(); }
    }

    /// <summary>Edits the properties of SelectedObject, one row per property (the Windows Forms property grid).</summary>
    public class PropertyGridControl : PropertyGrid, ISupportInitialize
    {
        public PropertyGridControl()
        {
            OptionsBehavior.Changed = ApplyOptions;
            ToolbarVisible = false;
            ApplyOptions();
        }

        public VGridOptionsBehavior OptionsBehavior { get; } = new VGridOptionsBehavior();
        public event CellValueChangedEventHandler CellValueChanged;

        void ApplyOptions()
        {
            switch (OptionsBehavior.PropertySort)
            {
                case XtraVerticalGrid.PropertySort.NoSort: PropertySort = System.Windows.Forms.PropertySort.NoSort; break;
                case XtraVerticalGrid.PropertySort.Alphabetical: PropertySort = System.Windows.Forms.PropertySort.Alphabetical; break;
                default: PropertySort = System.Windows.Forms.PropertySort.CategorizedAlphabetical; break;
            }
        }

        /// <summary>Builds the rows again from the properties of SelectedObject.</summary>
        public void RetrieveFields() => Refresh();

        /// <summary>A row for a property of SelectedObject, or null when there is none.</summary>
        public BaseRow GetRowByFieldName(string fieldName)
        {
            var obj = SelectedObject;
            var pd = obj == null ? null : TypeDescriptor.GetProperties(obj)[fieldName];
            if (pd == null) return null;
            var row = new EditorRow(fieldName);
            row.Properties.Caption = pd.DisplayName;
            return row;
        }

        /// <summary>The value of the property being edited.</summary>
        public object EditingValue => SelectedGridItem?.Value;

        /// <summary>
        /// recordIndex is ignored, and a missing, read-only or null-selected property is skipped
        /// with no error.
        /// </summary>
        public void SetCellValue(BaseRow row, int recordIndex, object value)
        {
            var obj = SelectedObject;
            var pd = obj == null || row == null ? null : TypeDescriptor.GetProperties(obj)[row.Properties.FieldName];
            if (pd == null || pd.IsReadOnly) return;
            pd.SetValue(obj, value);
            Refresh();
        }

        protected override void OnPropertyValueChanged(PropertyValueChangedEventArgs e)
        {
            base.OnPropertyValueChanged(e);
            var pd = e.ChangedItem?.PropertyDescriptor;
            // Each event carries a newly made row rather than one the grid keeps, and RecordIndex
            // and CellIndex are always 0.
            var row = new EditorRow(pd?.Name ?? e.ChangedItem?.Label ?? "");
            row.Properties.Caption = e.ChangedItem?.Label;
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(row, 0, 0, e.ChangedItem?.Value));
        }

        /// <summary>
        /// Both calls are empty in this stub, so nothing is deferred between them, unlike
        /// DevExpress, which holds back updates until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Shows the name and description of the row selected in a property grid.</summary>
    public class PropertyDescriptionControl : Control
    {
        PropertyGridControl grid;
        public PropertyDescriptionControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = SystemColors.Control;
        }

        public PropertyGridControl PropertyGrid
        {
            get => grid;
            set
            {
                if (grid != null) grid.SelectedGridItemChanged -= OnItemChanged;
                grid = value;
                if (grid != null)
                {
                    grid.HelpVisible = false;
                    grid.SelectedGridItemChanged += OnItemChanged;
                }
                Invalidate();
            }
        }
        void OnItemChanged(object sender, SelectedGridItemChangedEventArgs e) => Invalidate();

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var item = grid?.SelectedGridItem;
            if (item == null) return;
            var r = Rectangle.Inflate(ClientRectangle, -4, -4);
            using (var bold = new Font(Font, FontStyle.Bold))
            {
                string title = item.Label ?? "";
                int h = TextRenderer.MeasureText(e.Graphics, title, bold, r.Size, TextFormatFlags.WordBreak).Height;
                TextRenderer.DrawText(e.Graphics, title, bold, r, ForeColor, TextFormatFlags.WordBreak);
                r.Y += h + 2;
                r.Height -= h + 2;
                string desc = item.PropertyDescriptor?.Description ?? "";
                TextRenderer.DrawText(e.Graphics, desc, Font, r, ForeColor, TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
            }
        }
    }
}
