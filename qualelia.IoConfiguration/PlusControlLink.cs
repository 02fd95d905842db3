using qualelia.IoConfiguration;

// A connection point under the names the FOB PlusControl link page (a readable page of the I/O manager) uses:
// it is the page's tree item (TypedIoTreeItem) and its own configuration data (SPConnectorControlIoConfigData).
public partial class iocarf
{
    /// <summary>The point's address (ioca).</summary>
    public PhysId PhysId { get { return ioca; } }

    /// <summary>The configuration data the page edits: the point itself.</summary>
    public object ConfigData { get { return this; } }

    /// <summary>The group the link's signals go to: the target the link is assigned to (iocaj).</summary>
    public string BaseGroup
    {
        get { return iocaj; }
        set { iocaj = value; }
    }

    /// <summary>A test showed the link works: the point is marked valid again, without error text.</summary>
    public void ClearError()
    {
        iocb = true;
        iocm = "";
    }
}
