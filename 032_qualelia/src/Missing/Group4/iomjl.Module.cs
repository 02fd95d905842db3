using qualelia.IoConfiguration;

// The module page shows its module again after one of the module's settings changed (a renamed
// request, another connection or linked module): the property grid and the read-only state follow.
public partial class iomjl
{
    /// <summary>Shows the module (after a change of its settings) in the property grid again.</summary>
    protected void iomh(iocalv module)
    {
        this.iomcz = module;
        this.iomcx.SelectedObject = module;
        this.iomcx.Refresh();
        this.ionk();
    }

    /// <summary>A sub-page's shown signals changed (another tab): the diagnose requests are registered again.</summary>
    public void SetDiagAvailable()
    {
        this.ioml();
    }
}
