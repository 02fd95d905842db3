using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

// The tables of the TwinCAT Xplorer module page show the symbol each signal reads (its source) in the column "Symbol",
// where the page's paste of picked symbols looks for free rows and writes the symbols; the cell's button opens the
// symbol dialog on the module's connection for that row (TwinCATSymbolGridEditor).
partial class TwinCATXplorerModuleControl : qualelia.Client.IoManager.ITwinCATSymbolGridContainerControl
{
    protected override void OnCreationMode(bool creationmode)
    {
        base.OnCreationMode(creationmode);
        foreach (z table in new[] { this.symbolTable, this.iec61131Table })
        {
            if (table.GridView.Columns["Symbol"] != null)
                continue;
            GridColumn column = table.GridView.Columns.AddField("Symbol");
            column.Caption = iomf.ioma("Symbol");
            column.UnboundType = DevExpress.Data.UnboundColumnType.String;
            column.Visible = true;
            column.VisibleIndex = 1;
            column.ColumnEdit = new qualelia.Client.IoManager.TwinCATSymbolGridEditor { m_owner = table }.Editor;
            table.GridView.CustomUnboundColumnData -= this.OnSymbolData;
            table.GridView.CustomUnboundColumnData += this.OnSymbolData;
        }
    }

    qualelia.Client.IoManager.TwinCATSymbolSelectionForm symbolDialog;

    /// <summary>The symbol dialog (made once) on the address book of the module's connection.</summary>
    public qualelia.Client.IoManager.TwinCATSymbolSelectionForm ShowSymbolSelectionForm()
    {
        if (this.symbolDialog == null || this.symbolDialog.IsDisposed)
            this.symbolDialog = new qualelia.Client.IoManager.TwinCATSymbolSelectionForm(this);
        this.connControl.PauseUpdating();
        this.symbolDialog.SetConfig(this.getConfig());
        return this.symbolDialog;
    }

    void OnSymbolData(object sender, CustomColumnDataEventArgs e)
    {
        if (e.Column.FieldName != "Symbol" || !(e.Row is iocbao signal))
            return;
        if (e.IsGetData)
            e.Value = signal.Source ?? "";
        else
            signal.Source = e.Value as string;
    }
}
