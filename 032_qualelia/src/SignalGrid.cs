using System;
using System.Collections.Generic;
using DevExpress.XtraGrid.Columns;
using qualelia.IoConfiguration;

/// <summary>
/// A cell about to be edited in a module's signal grid (handed to iono): the row (iomb) and column
/// (iomc) of the cell; a handler sets ioma to keep the cell read only.
/// </summary>
public class iombz : EventArgs
{
    public iombz(int rowHandle, GridColumn column)
    {
        iomb = rowHandle;
        iomc = column;
    }

    /// <summary>True keeps the cell from being edited.</summary>
    public bool ioma { get; set; }

    public int iomb { get; }

    public GridColumn iomc { get; }
}

/// <summary>
/// Layout of a module's signal grid: its columns (ioma sets them, in order) and the help topic of
/// the grid (wt; module controls append their mode to it).
/// </summary>
public partial class iomcm
{
    private readonly List<iocbbi> columns = new List<iocbbi>();

    /// <summary>Help topic shown for the grid.</summary>
    public string wt = "";

    /// <summary>Protocol version of the device whose configuration file the layout was read from (the generic UDP page sets 2).</summary>
    public int m_protocolVersion;

    /// <summary>Replaces the columns by the given ones.</summary>
    public void ioma(iocbbi[] definitions)
    {
        columns.Clear();
        if (definitions != null)
            columns.AddRange(definitions);
    }

    /// <summary>The columns, for the grid that builds them.</summary>
    public IList<iocbbi> Columns { get { return columns.AsReadOnly(); } }
}
