using qualelia;
using qualelia.Client;
using qualelia.IoConfiguration;

/// <summary>
/// The GCOM link page (qualelia/Client/GcomInterfaceLinkControl.cs) as a page of the main window's panel: it is
/// handed the link of its node (iomid.iomax: OnNodeSelected) as a GCOM link whose card is read by the link's address,
/// whose link number is the link's, and whose settings are those of the GCOM interface's link of that number (the
/// interface page shows link i's settings as "Link i+1"), in a document whose descriptors are that interface; it
/// reads the link and sets its requests (iomih.ionl: UpdateGui) and shows the answers (iomih.iomac: OnAsyncResult).
/// The page edits nothing, so iomay stores nothing.
/// </summary>
internal class GcomLinkPage : GcomInterfaceLinkControl, iomid, iomih
{
    private readonly ExplorerForm explorer = new ExplorerForm();

    void iomid.iomax(object data, object context)
    {
        iocarf point = data as iocarf;
        if (point == null)
            return;
        explorer.Document = new Doc { CurrentConfig = { IOSlaveInfos = { Descriptors = point.iocax as iocaaa } } };
        OnNodeSelected(new CGcomLink { Hardware = { Id = (int)point.ioca, LinkNr = point.ioca.LinkNr }, Device = point.ioca.LinkNr }, explorer);
    }

    void iomid.iomay()
    {
    }

    void iomih.ionl(IDiagnoseProvider provider) => UpdateGui(provider);

    void iomih.iomac(string name, int id, object[] results) => OnAsyncResult(name, id, results);

    protected override void Dispose(bool disposing)
    {
        if (disposing)
            explorer.Dispose();
        base.Dispose(disposing);
    }
}
