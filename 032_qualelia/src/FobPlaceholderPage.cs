using qualelia;
using qualelia.IoConfiguration;

/// <summary>
/// The FOB link placeholder page (jallaNex/DummyModuleControl.cs), which the node of an empty slot (a module of type
/// None, ioMMG.cs iopc) opens, as a page of the main window's panel: it is handed its node's link (iomid.iomax) as the
/// FOB link copy it shows, one link at the link's address with the eight analog and eight digital channels the page
/// has fields for (ViewSelected); it asks for the link's values, mode and protocol (iomih.ionl: GetData) and shows the
/// answers (iomih.iomac: CommandReply). The page edits nothing, so iomay stores nothing.
/// </summary>
internal class FobPlaceholderPage : jallaNex.DummyModuleControl, iomid, iomih
{
    void iomid.iomax(object data, object context)
    {
        FOBLinkCopy copy = null;
        if (data is iocals link)
        {
            FOBLink fobLink = new FOBLink { id = link.iocj, channels = new FOBLinkChannelCopy[8], digitals = new DigitalFOBChannel[8] };
            for (int i = 0; i < 8; i++)
            {
                fobLink.channels[i] = new FOBLinkChannelCopy();
                fobLink.digitals[i] = new DigitalFOBChannel();
            }
            copy = new FOBLinkCopy { Links = new[] { fobLink } };
        }
        ViewSelected(copy, null);
    }

    void iomid.iomay()
    {
    }

    void iomih.ionl(IDiagnoseProvider provider) => GetData(provider);

    void iomih.iomac(string name, int id, object[] results) => CommandReply(name, id, results);
}
