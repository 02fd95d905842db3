using System;
using System.Collections.Generic;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using qualelia.Client;
using qualelia.Client.IOManager;

// The signal grid (PdaSignalGridControl) filled with the items of a table: the page gives the columns
// (ItemModified, e.Parent.AddColumns) and the rows (RequestData); an edited cell is told as BeforeItemAction.
public partial class z
{
    /// <summary>The rows of a table as the grid shows them.</summary>
    public class ItemCollection : List<object>
    {
        public ItemCollection(IEnumerable<object> items) : base(items) { }
    }

    /// <summary>Gives the rows of a table (ioTable) for the grid.</summary>
    public delegate IoItemBrowserBase.DataItemProperty[] RequestDataHandler(z sender, IoArray ioTable, bool useLastTextAsContext, DataTypes forcedType, bool isParallel);

    public event RequestDataHandler RequestData;
    public event EventHandler<PdaSignalGridItemChangedEventArgs> ItemModified;
    public event EventHandler<PdaSignalGridItemActionEventArgs> BeforeItemAction;

    bool itemTableHooked;

    public GridControl GridControl => this.grid;

    /// <summary>Only the check box columns (switching an item on or off) can be edited.</summary>
    public bool ReadOnly { get; set; }

    /// <summary>Empties the grid: no rows, no columns.</summary>
    public void Clear()
    {
        this.module = null;
        this.grid.DataSource = null;
        this.view.Columns.Clear();
        this.view.RefreshData();
    }

    /// <summary>Shows the items of a table: the page's columns, then its rows (with the last text as context, in parallel).</summary>
    public void FillData(IoArray table, bool useLastTextAsContext, bool isParallel)
    {
        if (!this.itemTableHooked)
        {
            this.itemTableHooked = true;
            this.view.CellValueChanged += (s, e) => this.BeforeItemAction?.Invoke(this, new PdaSignalGridItemActionEventArgs(e.Column.FieldName, this.view.GetRow(e.RowHandle)));
        }
        this.view.BeginUpdate();
        try
        {
            this.view.Columns.Clear();
            this.ItemModified?.Invoke(this, new PdaSignalGridItemChangedEventArgs(this));
        }
        finally
        {
            this.view.EndUpdate();
        }
        IoItemBrowserBase.DataItemProperty[] rows = this.RequestData?.Invoke(this, table, useLastTextAsContext, DataTypes.Default, isParallel) ?? new IoItemBrowserBase.DataItemProperty[0];
        this.grid.DataSource = new ItemCollection(rows);
        this.view.RefreshData();
    }

    /// <summary>Adds the page's columns: visible where they have a width, editable unless the grid is read only, the group field grouped.</summary>
    public void AddColumns(qualelia.Client.IOManager.DataGridViewColumn[] columns)
    {
        int index = this.view.Columns.Count;
        foreach (qualelia.Client.IOManager.DataGridViewColumn c in columns)
        {
            this.AddColumn(c.FieldName, global::iomf.ioma(c.Caption), c.Editable && (!this.ReadOnly || c.EditType == qualelia.IoConfiguration.GridEditType.CheckBox), index++, c.EditType);
            GridColumn column = this.view.Columns[c.FieldName];
            column.Visible = c.ColumnWidth > 0 || c.IsGroupField;
            if (c.IsGroupField)
            {
                column.GroupIndex = 0;
                this.view.OptionsView.ShowGroupPanel = false;
            }
        }
    }
}
