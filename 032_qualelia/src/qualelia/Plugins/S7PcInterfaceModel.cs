namespace qualelia.Plugins
{
    /// <summary>A page of an S7 PC interface in the main window's page cache that shows the S7 symbols: it reads them again after the address books were refreshed.</summary>
    internal interface S7PcInterfaceModel
    {
        void RefreshSymbolFile();
    }
}
