using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;

// The signal grid's events for pages whose rows are entries the module makes and checks (the Inspectra
// debug module page, InspectraDebugModuleControl): EditEntryChanged tells the module an entry was edited,
// HasReferencedCell asks the module for the entry of a new row.
public partial class z
{
    /// <summary>An entry (row) of the module was edited.</summary>
    public delegate void EditEntryChangedHandler(iocalv module, iocbao entry);

    /// <summary>Asks the module for the entry of a new row (column-bound cells only; null: none).</summary>
    public delegate void HasReferencedCellHandler(iocalv module, bool columnBound, out object entry);

    EditEntryChangedHandler editEntryChanged;
    HasReferencedCellHandler hasReferencedCell;

    /// <summary>A cell of an entry was edited: the module and the entry, after the cell change (iomh).</summary>
    public event EditEntryChangedHandler EditEntryChanged
    {
        add
        {
            if (this.editEntryChanged == null)
                this.iomh += this.OnEntryCellChanged;
            this.editEntryChanged += value;
        }
        remove
        {
            this.editEntryChanged -= value;
            if (this.editEntryChanged == null)
                this.iomh -= this.OnEntryCellChanged;
        }
    }

    /// <summary>A new row is made (AddNewRow): the handler gives its entry, which is added to the module's first link.</summary>
    public event HasReferencedCellHandler HasReferencedCell
    {
        add
        {
            if (this.hasReferencedCell == null)
                this.view.InitNewRow += this.OnInitNewEntryRow;
            this.hasReferencedCell += value;
        }
        remove
        {
            this.hasReferencedCell -= value;
            if (this.hasReferencedCell == null)
                this.view.InitNewRow -= this.OnInitNewEntryRow;
        }
    }

    void OnEntryCellChanged(object sender, iomcd e)
    {
        iocbao entry = e.ioma;
        if (entry != null)
            this.editEntryChanged?.Invoke(this.module, entry);
    }

    void OnInitNewEntryRow(object sender, InitNewRowEventArgs e)
    {
        if (this.module == null || this.module.Links.Length == 0 || this.hasReferencedCell == null)
            return;
        object value;
        this.hasReferencedCell(this.module, true, out value);
        iocals link = this.module.Links[0];
        if (value is iocbap analog && this.analog)
        {
            List<iocbap> signals = new List<iocbap>(link.iocag);
            signals.Add(analog);
            link.iocag = signals.ToArray();
        }
        this.iombw();
    }
}
