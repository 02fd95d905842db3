using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// Node of a link (connection point) of an L2B, GCOM or PCMCIA interface: it opens the link page the link node
/// iomme names for the interface (ioMME.cs iopc), cached under the same key, as a page of the window's panel
/// (L2BLinkPage, GcomLinkPage); the PCMCIA page (iomkn.cs) reads the card by its board id, so it is handed the
/// card of the link, whose address is that id (PcmciaInterfaceControl.iomid.cs).
/// </summary>
internal class iomLinkPageNode : iomme
{
    public iomLinkPageNode(iomie manager, iocarf link) : base(manager, link)
    {
    }

    public override object iopa()
    {
        iocarf link = (iocarf)this.iomb;
        return link.iocax.iokf == PcInterfaceType.Pcmcia ? link.iocax : base.iopa();
    }

    public override Control iopc()
    {
        switch (((iocarf)this.iomb).iocax.iokf)
        {
            case PcInterfaceType.L2B: return Page<L2BLinkPage>("L2BInterfaceLinkControl");
            case PcInterfaceType.Gcom: return Page<GcomLinkPage>("GcomInterfaceLinkControl");
            default: return base.iopc();
        }
    }

    private Control Page<T>(string key) where T : Control, new()
    {
        Control control = avj.iomt[key] as Control;
        if (control == null)
        {
            control = new T();
            avj.iomt[key] = control;
        }
        return control;
    }
}
