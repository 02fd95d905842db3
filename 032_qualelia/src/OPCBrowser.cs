using qualelia;
using qualelia.Client.IoManager;

/// <summary>
/// The OPC browser (iomkc) under the names the OPC module page uses: it adds the items picked to
/// the page (AddOPCItems), which reads them; AddMode is the data type mode of the items added,
/// ShowIgnored shows the add mode (else one item is picked: Filter is its tag).
/// </summary>
internal class OPCBrowser : iomkc
{
    public OPCBrowser(IOPCServerProxy server, IOpcBrowserHost host, string serverName)
        : base(server, new Page(host), serverName)
    {
    }

    public DataTypeMode AddMode
    {
        get { return TypeMode; }
        set { TypeMode = value; }
    }

    public bool ShowIgnored
    {
        get { return IsCapture; }
        set { IsCapture = value; }
    }

    public string Filter
    {
        get { return ItemName; }
        set { ItemName = value; }
    }

    /// <summary>The page as the browser calls it: the items are read, not written.</summary>
    class Page : iomkh
    {
        readonly IOpcBrowserHost host;

        public Page(IOpcBrowserHost host)
        {
            this.host = host;
        }

        public void ioma(OPCItem[] items, DataTypeMode mode, bool useDescription) => host.AddOPCItems(items, mode, useDescription);

        public bool iomb => false;
    }
}
