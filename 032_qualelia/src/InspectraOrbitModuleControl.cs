using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// Page of an Inspectra orbit module (ModuleBase's InspectraORBModuleControl shows it): the module
/// page with the "configure profiles" link, which opens the orbit profile editor on the profiles of
/// the module's configuration.
/// </summary>
internal class InspectraOrbitModuleControl : iomaqj
{
    protected override void iouc(object sender, LinkLabelLinkClickedEventArgs e)
    {
        this.ioma(iomaqh.ioma, this.iomcz?.iocc?.iocdh);
    }
}
