using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.IoConfiguration;

/// <summary>
/// Signal grid of a module page (what iomjl.ionf builds): the analog (iombv(module, true, ...)) or
/// binary signals of a module in a grid view (iomb). Columns come from the layout the page gives
/// (LayoutNeeded → iomjl.iomaz), else from the browsable properties of the row type (iomc(Type),
/// or per row the ioma handler). Edits are reported through iomh, status columns are asked for with
/// iomf, a right click offers the iomj menu, iomk replaces cell texts and iomm may lock a cell.
/// </summary>
public partial class z : UserControl
{
    /// <summary>Type whose columns a row (signal) shows; null leaves the grid's row type.</summary>
    public delegate Type aa(object item);

    /// <summary>A cell is about to be edited; setting e.ioma keeps it read only.</summary>
    public delegate void af(GridView view, iombz e);

    protected GridControl grid;
    readonly GridView view;
    iocalv module;
    bool analog = true;
    bool showAll;
    iocahb mode = iocahb.Input;
    Type rowType = typeof(iocbao);
    readonly iomcm layout = new iomcm();
    bool loading;

    public z()
    {
        this.grid = new GridControl();
        this.view = new GridView();
        this.grid.Dock = DockStyle.Fill;
        this.grid.Name = "grid";
        this.grid.MainView = this.view;
        this.view.Name = "gridView";
        this.view.OptionsView.ShowGroupPanel = false;
        this.view.OptionsBehavior.AutoPopulateColumns = false;
        this.view.CellValueChanged += this.OnCellValueChanged;
        this.view.ShowingEditor += this.OnShowingEditor;
        this.view.CustomDrawCell += (s, e) => this.iomi?.Invoke(s, e);
        this.view.CustomColumnDisplayText += this.OnCustomColumnDisplayText;
        this.view.MouseUp += this.OnViewMouseUp;
        this.view.CustomUnboundColumnData += (s, e) =>
        {
            if (e.Column.FieldName == "RowType" && e.Row != null)
                e.Value = this.RowTypeOf(e.Row).Name;
        };
        this.Controls.Add(this.grid);
        this.Name = "SignalGrid";
    }

    /// <summary>The grid view of the signals.</summary>
    public GridView iomb { get { return this.view; } }

    /// <summary>The column layout asked from the module page (iomjl.iomaz) each time the columns are built.</summary>
    internal Action<iomcm, iocahb, bool> LayoutNeeded;

    /// <summary>
    /// Whether the grid shows analog signals (read as a bool); handlers added with += tell which
    /// row type a signal shows (e.g. the terminal type of a signal).
    /// </summary>
    public SignalKind ioma { get; set; } = new SignalKind { Analog = true };

    /// <summary>A cell of a signal was changed by the user.</summary>
    public event iomcc iomh;

    /// <summary>A signal's property was changed by the user (the signal, the property and its new value).</summary>
    public event GridPropertyValueChangedEventHandler PropertyValueChanged;

    /// <summary>The cell change event (iomh) under the name the TCP/IP pages use.</summary>
    public event iomcc CellsValueChanged
    {
        add { this.iomh += value; }
        remove { this.iomh -= value; }
    }

    /// <summary>The status columns are built: handlers add the fields they want shown.</summary>
    public event EventHandler<iomcl> iomf;

    /// <summary>The Active cell of a signal was switched (subscribe with +=; iomg() rebuilds the columns).</summary>
    public GridEvent iomg { get; set; } = new GridEvent();

    /// <summary>Custom drawing of a cell.</summary>
    public event RowCellCustomDrawEventHandler iomi;

    /// <summary>A right click on the grid: handlers fill the menu shown.</summary>
    public event EventHandler<qualelia.Controls.GridContextMenuEventArgs> iomj;

    /// <summary>Asks for the text of a cell.</summary>
    public event EventHandler<iomck> iomk;

    /// <summary>A cell is about to be edited.</summary>
    public event af iomm;

    /// <summary>The grid's signals take part in the page's live value requests (false: another tab shows them).</summary>
    public bool iomc { get; set; } = true;

    /// <summary>Rows are grouped by their row type (iomc(Type) / ioma).</summary>
    public bool vt
    {
        get { return this.grouped; }
        set { this.grouped = value; this.ioml(); }
    }
    bool grouped;

    /// <summary>Row types come from the ioma handler even for rows of the grid's own row type.</summary>
    public bool vu { get; set; }

    /// <summary>The module whose signals are shown.</summary>
    public iocalv Module { get { return this.module; } }

    /// <summary>Sets the row type whose properties make the columns.</summary>
    internal void SetRowType(Type type)
    {
        this.rowType = type ?? typeof(iocbao);
        this.ioml();
    }

    /// <summary>
    /// Shows the signals of a module: analog (iocj) or binary (iocl) ones of the given direction,
    /// inactive ones too when showAll is set.
    /// </summary>
    public void iombv(iocalv module, bool analog, bool showAll, iocahb mode = iocahb.Input)
    {
        this.module = module;
        this.analog = analog;
        this.ioma.Analog = analog;
        this.showAll = showAll;
        this.mode = mode;
        this.ioml();
        this.iombw();
    }

    /// <summary>Reads the signals of the module again.</summary>
    public void iombw()
    {
        this.loading = true;
        try
        {
            List<object> rows = new List<object>();
            if (this.module != null)
            {
                if (this.analog)
                    rows.AddRange(this.module.iocj(this.mode, this.showAll));
                else
                    rows.AddRange(this.module.iocl(this.mode, this.showAll));
            }
            this.grid.DataSource = rows;
            this.view.RefreshData();
        }
        finally
        {
            this.loading = false;
        }
        this.TableUpdated?.Invoke();
    }

    /// <summary>Shows the current values again (after values of the signals changed elsewhere).</summary>
    public void iomby()
    {
        this.view.RefreshData();
        this.view.LayoutChanged();
    }

    /// <summary>Empties the grid (before it is filled with another set of signals).</summary>
    public void iomcd()
    {
        this.module = null;
        this.grid.DataSource = null;
        this.view.RefreshData();
    }

    /// <summary>Row filter, e.g. "[IsStatusSignal] = false"; empty shows all rows.</summary>
    public void iome(string filter)
    {
        this.view.ActiveFilterString = filter ?? "";
    }

    /// <summary>Builds the columns again: layout of the page, else the row type's properties, then the status fields.</summary>
    public void ioml()
    {
        this.layout.ioma(null);
        this.layout.wt = this.rowType.Name;
        this.LayoutNeeded?.Invoke(this.layout, this.mode, this.analog);
        this.view.BeginUpdate();
        try
        {
            this.view.Columns.Clear();
            int index = 0;
            if (this.layout.Columns.Count > 0)
            {
                foreach (iocbbi definition in this.layout.Columns)
                    this.AddColumn(definition.ioca, global::iomf.ioma(definition.iocb), definition.iocc != GridEditType.ReadOnly, index++, definition.iocc);
            }
            else
            {
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(this.rowType))
                {
                    if (!property.IsBrowsable)
                        continue;
                    this.AddColumn(property.Name, property.DisplayName, !property.IsReadOnly, index++);
                }
            }
            iomcl status = new iomcl();
            this.iomf?.Invoke(this, status);
            foreach (string field in status.ioma.Fields)
                if (this.view.Columns.ColumnByFieldName(field) == null)
                    this.AddColumn(field, global::iomf.ioma(field), false, index++);
            if (this.grouped)
            {
                GridColumn type = this.view.Columns.AddField("RowType");
                type.UnboundType = DevExpress.Data.UnboundColumnType.String;
                type.GroupIndex = 0;
            }
        }
        finally
        {
            this.view.EndUpdate();
        }
    }

    void AddColumn(string field, string caption, bool editable, int index, GridEditType? kind = null)
    {
        GridColumn column = this.view.Columns.AddField(field);
        column.Caption = caption;
        column.OptionsColumn.AllowEdit = editable;
        DevExpress.XtraEditors.Repository.RepositoryItem editor;
        if (kind.HasValue && editors.TryGetValue(kind.Value, out editor))
            column.ColumnEdit = editor;
        column.Visible = true;
        column.VisibleIndex = index;
    }

    /// <summary>
    /// Shows one value of the module in a column for every row (e.g. DefaultValue: the value the
    /// module sets on timeout, which lives on the module, not on the signals).
    /// </summary>
    public void iomt(string fieldName, object value)
    {
        this.moduleValues[fieldName] = value;
        this.view.LayoutChanged();
    }

    readonly Dictionary<string, object> moduleValues = new Dictionary<string, object>();

    /// <summary>Row type of a signal row: the ioma handler's answer, else the grid's row type.</summary>
    internal Type RowTypeOf(object row)
    {
        Type type = this.ioma.RowType(row);
        return type ?? this.rowType;
    }

    void OnCellValueChanged(object sender, CellValueChangedEventArgs e)
    {
        if (this.loading)
            return;
        object row = this.view.GetRow(e.RowHandle);
        this.iomh?.Invoke(this, new iomcd(row as iocbao, e.Column.FieldName, e.Value, false, e.RowHandle, row));
        this.PropertyValueChanged?.Invoke(this, new iomcd(row as iocbao, e.Column.FieldName, e.Value, false, e.RowHandle, row));
        if (e.Column.FieldName == "Active")
            this.iomg.Raise(this, EventArgs.Empty);
    }

    /// <summary>Reports a change of a signal cell (iomh), e.g. one a derived grid worked out itself.</summary>
    protected void RaiseChanged(iomcd change)
    {
        this.iomh?.Invoke(this, change);
        if (change.iomb == "Active")
            this.iomg.Raise(this, EventArgs.Empty);
    }

    void OnShowingEditor(object sender, CancelEventArgs e)
    {
        if (this.iomm == null || this.view.FocusedColumn == null)
            return;
        iombz args = new iombz(this.view.FocusedRowHandle, this.view.FocusedColumn);
        this.iomm(this.view, args);
        if (args.ioma)
            e.Cancel = true;
    }

    void OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
    {
        object moduleValue;
        if (this.moduleValues.TryGetValue(e.Column.FieldName, out moduleValue))
            e.DisplayText = Convert.ToString(moduleValue);
        if (this.iomk == null)
            return;
        iomck args = new iomck(e.Column, e.ListSourceRowIndex, e.DisplayText);
        this.iomk(this.view, args);
        e.DisplayText = args.ioma;
    }

    void OnViewMouseUp(object sender, MouseEventArgs e)
    {
        if (e.Button != MouseButtons.Right || this.iomj == null)
            return;
        GridHitInfo hit = this.view.CalcHitInfo(e.Location);
        ContextMenuStrip menu = new ContextMenuStrip();
        this.iomj(this, new qualelia.Controls.GridContextMenuEventArgs(menu, hit));
        if (menu.Items.Count > 0)
            menu.Show(this.grid, e.Location);
    }

    /// <summary>Shows the live values again (the status page was brought to the front).</summary>
    public void iombx()
    {
        this.view.RefreshData();
        this.Invalidate(true);
    }

    /// <summary>Focuses the row of a signal.</summary>
    public void iombn(iocbao signal)
    {
        for (int handle = 0; handle < this.view.DataRowCount; handle++)
        {
            if (this.view.GetRow(handle) == signal)
            {
                this.view.FocusedRowHandle = handle;
                return;
            }
        }
    }

    /// <summary>Copies the rows (only the selected ones if asked) as tab separated text of the visible columns.</summary>
    public void Copy(bool onlySelected)
    {
        List<int> handles = new List<int>();
        if (onlySelected)
            handles.AddRange(this.view.GetSelectedRows());
        else
            for (int handle = 0; handle < this.view.DataRowCount; handle++)
                handles.Add(handle);
        System.Text.StringBuilder text = new System.Text.StringBuilder();
        foreach (int handle in handles)
        {
            List<string> cells = new List<string>();
            foreach (GridColumn column in this.view.VisibleColumns)
                cells.Add(Convert.ToString(this.view.GetRowCellValue(handle, column)));
            text.AppendLine(string.Join("\t", cells));
        }
        if (text.Length > 0)
            Clipboard.SetText(text.ToString());
    }

    /// <summary>Pastes tab separated text into the editable visible cells, from the focused row on.</summary>
    public void Paste()
    {
        if (!Clipboard.ContainsText())
            return;
        string[] lines = Clipboard.GetText().Replace("\r", "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        int handle = Math.Max(0, this.view.FocusedRowHandle);
        List<GridColumn> columns = new List<GridColumn>();
        foreach (GridColumn column in this.view.VisibleColumns)
            columns.Add(column);
        foreach (string line in lines)
        {
            if (handle >= this.view.DataRowCount)
                break;
            string[] cells = line.Split('\t');
            for (int i = 0; i < cells.Length && i < columns.Count; i++)
                if (columns[i].OptionsColumn.AllowEdit)
                    this.view.SetRowCellValue(handle, columns[i], cells[i]);
            handle++;
        }
    }

    /// <summary>Editors of the grid cells by edit kind, shared by all signal grids (built once at start).</summary>
    static readonly Dictionary<GridEditType, DevExpress.XtraEditors.Repository.RepositoryItem> editors =
        new Dictionary<GridEditType, DevExpress.XtraEditors.Repository.RepositoryItem>();

    /// <summary>Builds the shared cell editors (the main form calls it once at start).</summary>
    public static void iomar()
    {
        if (editors.Count > 0)
            return;
        foreach (GridEditType kind in new[] { GridEditType.Bool, GridEditType.CheckBox, GridEditType.checkbox, GridEditType.CheckEdit })
            editors[kind] = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
        foreach (GridEditType kind in new[] { GridEditType.TextEdit, GridEditType.Text })
            editors[kind] = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
    }

    /// <summary>Row types of the rows and whether the grid shows analog signals.</summary>
    public class SignalKind
    {
        aa handlers;

        internal bool Analog;

        public static implicit operator bool(SignalKind kind)
        {
            return kind.Analog;
        }

        public static SignalKind operator +(SignalKind kind, aa handler)
        {
            kind.handlers += handler;
            return kind;
        }

        public static SignalKind operator -(SignalKind kind, aa handler)
        {
            kind.handlers -= handler;
            return kind;
        }

        internal Type RowType(object row)
        {
            return this.handlers?.Invoke(row);
        }
    }

    /// <summary>
    /// An event the callers both subscribe to (grid.iomg += handler) and call as a method
    /// (grid.iomg(), see zMethods): the obfuscated class has both under one name.
    /// </summary>
    public class GridEvent
    {
        EventHandler handlers;

        public static GridEvent operator +(GridEvent e, EventHandler handler)
        {
            e.handlers += handler;
            return e;
        }

        public static GridEvent operator -(GridEvent e, EventHandler handler)
        {
            e.handlers -= handler;
            return e;
        }

        internal void Raise(object sender, EventArgs args)
        {
            this.handlers?.Invoke(sender, args);
        }
    }
}

/// <summary>Calls of z whose names the obfuscated class also uses for a property (iomc, iomg).</summary>
public static class zMethods
{
    /// <summary>Sets the row type whose properties make the columns.</summary>
    public static void iomc(this z grid, Type rowType)
    {
        grid.SetRowType(rowType);
    }

    /// <summary>Builds the columns again (e.g. when a module setting changes the layout name).</summary>
    public static void iomg(this z grid)
    {
        grid.ioml();
        grid.iombw();
    }
}
