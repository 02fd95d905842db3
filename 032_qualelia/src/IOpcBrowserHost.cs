using qualelia.Client.IoManager;

/// <summary>The page an OPC browser adds the items picked in it to (as signals of the page's module).</summary>
internal interface IOpcBrowserHost
{
    void AddOPCItems(OPCItem[] items, DataTypeMode mode, bool useDescription);
}
