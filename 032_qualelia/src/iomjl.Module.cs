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

// The names the X-Pact module page (iomtq) gives the page's parts: the module (m_config), the tab
// control (xmcTab), the analog and digital pages and their grids.
public partial class iomjl
{
    protected iocalv m_config => this.iomcz;

    protected Crownwood.DotNetMagic.Controls.TabControl xmcTab => this.iomcv;

    protected Crownwood.DotNetMagic.Controls.TabPage m_TabAnalog => this.iomdb;

    protected Crownwood.DotNetMagic.Controls.TabPage m_TabDigital => this.iomdc;

    protected z m_dgAnalog => this.iomdd;

    protected z m_dgDigital => this.iomde;
}
