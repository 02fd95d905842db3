using System.Collections.Generic;
using qualelia.IoConfiguration;
using qualelia.Utility.Controls.Grid;

// The column layout under the names the Dig512 grid (GridDrawParams) and its older subclasses use.
public partial class iomcm
{
    /// <summary>Set by ResetSortOrder: the next layout of a view drops its sorting (the signals' own order).</summary>
    internal bool SortReset;

    public void SetColumns(iocbbi[] columns) => this.ioma(columns);

    /// <summary>Sets the columns (the name the grids of qualelia.Controls use).</summary>
    public void AddBandsAndColumns(iocbbi[] columns) => this.ioma(columns);

    /// <summary>Adds columns after the ones set.</summary>
    public void AddRange(ioGridColumn[] added)
    {
        List<iocbbi> all = new List<iocbbi>(this.Columns);
        foreach (ioGridColumn column in added)
            all.Add(new iocbbi(column.FieldName, column.Caption, column.EditType, column.WidthShare));
        this.ioma(all.ToArray());
    }

    public void ResetSortOrder() => this.SortReset = true;
}

// The change of a cell under the name the older Dig512 grid uses for the value before the edit.
public partial class iomcd
{
    public object OldValue
    {
        get { return this.iomg; }
        set { this.iomg = value; }
    }
}
