// Stand-in for DevExpress.XtraVerticalGrid rows and events: a row shows one field of every record; own code written from the callers.
using System;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid.Rows
{
    public enum FixedStyle { None, Top, Bottom }

    public class RowProperties
    {
        internal BaseRow Row;
        string caption;
        public string FieldName { get; set; } = "";
        /// <summary>The header text; the field name when no caption is set.</summary>
        public string Caption { get => string.IsNullOrEmpty(caption) ? FieldName : caption; set { caption = value; Row?.Grid?.Invalidate(); } }
        public FormatInfo Format { get; } = new FormatInfo();
    }

    public class BaseRow
    {
        public BaseRow() { Properties = new RowProperties { Row = this }; }
        public string Name { get; set; } = "";
        public RowProperties Properties { get; }
        public virtual int RowPropertiesCount => 1;
        /// <summary>Top rows stay above the others.</summary>
        public FixedStyle InternalFixed { get; set; }
        internal Control Grid { get; set; }
        public override string ToString() => Properties.Caption;
    }

    public class EditorRow : BaseRow
    {
        public EditorRow() { }
        public EditorRow(string fieldName) { Properties.FieldName = fieldName; }
    }

    public class VGridRows : Collection<BaseRow>
    {
        readonly Control owner;
        internal VGridRows(Control owner) { this.owner = owner; }
        public void AddRange(BaseRow[] rows) { foreach (var r in rows) Add(r); }
        public BaseRow this[string fieldName] { get { foreach (var r in this) if (r.Properties.FieldName == fieldName) return r; return null; } }
        protected override void InsertItem(int index, BaseRow item) { item.Grid = owner; base.InsertItem(index, item); owner.Invalidate(); }
        protected override void RemoveItem(int index) { this[index].Grid = null; base.RemoveItem(index); owner.Invalidate(); }
        protected override void ClearItems() { foreach (var r in this) r.Grid = null; base.ClearItems(); owner.Invalidate(); }
    }
}

namespace DevExpress.XtraVerticalGrid.Events
{
    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(BaseRow row) { Row = row; }
        public BaseRow Row { get; }
    }

    public class CellValueChangedEventArgs : RowEventArgs
    {
        public CellValueChangedEventArgs(BaseRow row, int recordIndex, int cellIndex, object value) : base(row)
        { RecordIndex = recordIndex; CellIndex = cellIndex; Value = value; }
        public int RecordIndex { get; }
        public int CellIndex { get; }
        public object Value { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class GetCustomRowCellStyleEventArgs : EventArgs
    {
        public GetCustomRowCellStyleEventArgs(BaseRow row, int recordIndex, int cellIndex, AppearanceObject appearance)
        { Row = row; RecordIndex = recordIndex; CellIndex = cellIndex; Appearance = appearance; }
        public BaseRow Row { get; }
        public int RecordIndex { get; }
        public int CellIndex { get; }
        public AppearanceObject Appearance { get; set; }
    }
    public delegate void GetCustomRowCellStyleEventHandler(object sender, GetCustomRowCellStyleEventArgs e);
}
