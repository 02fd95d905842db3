using System.Windows.Forms;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;

// The names the generic UDP and Padu16M module pages (GenUdpModuleControl, Padu16MModuleControl)
// give the module page's parts: the tab control with its general, analog and digital pages, the
// property grid, the module picture, the signal grids, the module shown and its request id;
// RequestDiagnostics() registers the page's requests again, UpdateView and RefreshView show the
// signals' values anew.
public partial class iomjl
{
    protected Crownwood.DotNetMagic.Controls.TabControl TabControl => this.iomcv;
    protected Crownwood.DotNetMagic.Controls.TabPage ModControlTab => this.iomcw;
    protected Crownwood.DotNetMagic.Controls.TabPage AnalogTab => this.iomdb;
    protected Crownwood.DotNetMagic.Controls.TabPage DigitalTab => this.iomdc;
    protected PropertyGrid PropGrid => this.iomcx;
    protected PictureBox pictureBox1 => this.iomcy;
    protected z AnalogGrid => this.iomdd;
    protected z DigitalGrid => this.iomde;
    protected iocalv m_moduleInterface => this.iomcz;

    protected int diagnoseRequestId
    {
        get { return this.iomdh; }
        set { this.iomdh = value; }
    }

    protected void RequestDiagnostics()
    {
        this.ioml();
    }

    protected void UpdateView()
    {
        this.iomm(false);
    }

    /// <summary>Shows the values of the module's signals and settings again.</summary>
    protected void RefreshView()
    {
        this.iomm(false);
    }

    /// <summary>The configuration file of a link's signals was fetched (from the client, the server or the device); the page may adjust it.</summary>
    protected virtual void io_ConfigFileRetrieversEvent(iomcm config, ConfigFileLocation configLocation, bool nochache)
    {
    }
}
