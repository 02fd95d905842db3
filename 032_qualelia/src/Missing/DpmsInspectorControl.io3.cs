using System.Collections;

// The DP inspector as the tree's node handlers (iomls) see it: its panel cache is the iomie control cache.
partial class DpmsInspectorControl
{
    /// <summary>The panels made for the tree's nodes, by key (the same table as Panels).</summary>
    public Hashtable iomt
    {
        get { return panels; }
    }
}
