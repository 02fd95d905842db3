using DevExpress.XtraEditors.Repository;

// The symbol cell editors of the symbol module pages: each page's Symbol cells (an OPC UA client's tag,
// DisplayName) get the editor whose button opens the page's symbol browser for the row.
public partial class iomjl
{
    /// <summary>
    /// The grid's columns were built anew with its signals: the Symbol column of a symbol module page's grid
    /// gets the page's symbol cell editor, which finds the page three parents above the grid. A grid that shows
    /// the generic signal columns shows those of its signals' class first, the Symbol among them.
    /// </summary>
    void AttachSymbolEditor(z grid)
    {
        RepositoryItem editor = this is iomann ? new qualelia.Client.IoManager.iomano { iomb = grid }.ioma
            : this is qualelia.Module.Vdaq.PVIXplorerModuleControl ? new qualelia.Module.Vdaq.PVISymbolGridEditor { _control = grid }.Editor
            : this is iomtz ? new iomua { iomb = grid }.ioma
            : this is qualelia.iomafi ? new qualelia.iomafj { iomb = grid }.ioma
            : this is MmsModuleControl ? new MmsSymbolGridEditor { grid = grid }.Editor
            : this is qualelia.Plugins.FM458RequestModuleControl ? new qualelia.Plugins.FM458SymbolGridEditor { GridContainer = grid }.ButtonEdit
            : this is qualelia.Client.IoManager.PcLinkSymbolModuleControl ? (RepositoryItem)new qualelia.HD.PlugIn.iomvj { iomb = grid }.ioma
            : this is qualelia.Client.CodesysAnalyzerModuleControl ? new qualelia.Client.IOPropertyGridGridEditor { m_dialogParent = grid }.RepositoryItemSymbolSelectionButtonEdit
            : null;
        string column = this is iomann ? "DisplayName" : "Symbol";
        if (editor == null)
            return;
        if (grid.iomb.Columns[column] == null && grid.iomb.DataRowCount > 0)
            grid.iomc(grid.iomb.GetRow(0).GetType());
        if (grid.iomb.Columns[column] != null)
            grid.iomb.Columns[column].ColumnEdit = editor;
    }
}
