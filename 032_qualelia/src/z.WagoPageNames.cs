using System;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;

// The signal grid under the names the Wago page (WagoModuleControl) uses; its twin iomtg uses the short names.
public partial class z
{
    /// <summary>The grid view of the signals.</summary>
    public GridView Grid => this.iomb;

    /// <summary>Handlers added with += tell which row type a signal shows.</summary>
    public SignalKind ResolveRowType
    {
        get { return this.ioma; }
        set { this.ioma = value; }
    }

    /// <summary>The module whose signals are shown.</summary>
    public iocalv LinkedModule => this.Module;

    public void RegisterRowType(Type rowType) => this.SetRowType(rowType);

    /// <summary>Empties the grid (before it is filled again, e.g. after the network type changed).</summary>
    public void ResetGrid() => this.iomcd();

    /// <summary>Shows the module's analog or digital signals, inactive ones too.</summary>
    public void AddMappings(iocalv module, bool analog, bool ethernetMode, ModuleType type) => this.iombv(module, analog, true, analog ? iocahb.All : iocahb.Digital);

    /// <summary>Groups the rows by the terminal they belong to (their GroupRow).</summary>
    public void UpdateGroups()
    {
        DevExpress.XtraGrid.Columns.GridColumn column = this.iomb.Columns.ColumnByFieldName("GroupRow") ?? this.iomb.Columns.AddField("GroupRow");
        column.GroupIndex = 0;
    }
}
