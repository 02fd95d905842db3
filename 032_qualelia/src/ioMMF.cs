/*
 * Shows a link's owner object instead of the link itself. The constructor captures link.iocax into
 * iomd, iomx returns it, and iopc picks the editor from iomd's interface type. Only FobF and FobD
 * have editors here, each cached in avj.iomt under its own key, and other types get a new empty
 * Control.
 */
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using qualelia.IoConfiguration;
using DevExpress.XtraVerticalGrid;

internal class iommf : iomme
{
    /// <summary>
    /// Set once in the constructor, so it keeps the owner the link had at construction even if
    /// link.iocax later returns another object.
    /// </summary>
    protected iocarg iomd;

    public iommf(iomie manager, iocarf link) : base(manager, link)
    {
        this.iomd = link.iocax;
    }

    public override object iomx
    {
        get
        {
            return this.iomd;
        }
    }

    public override Control iopc()
    {
        PcInterfaceType interfaceType = this.iomd.iokf;
        switch (interfaceType)
        {
            case PcInterfaceType.FobF:
                Control pciControl = avj.iomt["FobFPciControl"] as Control;
                if (pciControl == null)
                {
                    pciControl = new iomiy();
                    avj.iomt["FobFPciControl"] = pciControl;
                }
                return pciControl;
            case PcInterfaceType.FobD:
                Control outputControl = avj.iomt["FobDOutputInterfaceLinkControl"] as Control;
                if (outputControl == null)
                {
                    outputControl = new iomaif();
                    avj.iomt["FobDOutputInterfaceLinkControl"] = outputControl;
                }
                return outputControl;
            default:
                return new Control();
        }
    }
}
