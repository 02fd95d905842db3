namespace qualelia.Client.IoManager
{
    /// <summary>A page whose signal grids have TwinCAT symbol cells: it shows the symbol dialog on its module's connection.</summary>
    internal interface ITwinCATSymbolGridContainerControl
    {
        TwinCATSymbolSelectionForm ShowSymbolSelectionForm();
    }
}
