using JallaNex.Driver;
using qualelia;
using qualelia.IoConfiguration;

/// <summary>
/// The L2B link page (JallaNex/FormAddDialog/L2BInterfaceLinkControl.cs) as a page of the main window's panel: it is
/// synchronized with the link of its node (iomid.iomax: SynchronizeUI; the link's address is the id the page reads the
/// card's link memory with), reads the link and sets its requests (iomih.ionl: Initialize) and shows the answers
/// (iomih.iomac: SetRequests). The page edits nothing, so iomay stores nothing.
/// </summary>
internal class L2BLinkPage : JallaNex.FormAddDialog.L2BInterfaceLinkControl, iomid, iomih
{
    /// <summary>A link of the configuration as the page's driver link: its master's id is the link's address.</summary>
    private sealed class Link : ILinkIOMan, ILinkMaster
    {
        public Link(iocarf point)
        {
            LinkId = point.ioca;
        }

        public PhysId LinkId { get; }
    }

    void iomid.iomax(object data, object context)
    {
        if (data is iocarf point)
            SynchronizeUI(new Link(point), null);
    }

    void iomid.iomay()
    {
    }

    void iomih.ionl(IDiagnoseProvider provider) => Initialize(provider);

    void iomih.iomac(string name, int id, object[] results) => SetRequests(name, id, results);
}
