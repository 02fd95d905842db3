/*
 * Shows the IEC 61850 server page, with one instance cached under "Iec61850ServerConfigControl",
 * and derives the node state from the ioccx counts kept for Ethernet_61850_Server.
 */
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    internal class Iec61850ServerNodeHandler : ConfigNodeHandler
    {
        public Iec61850ServerNodeHandler(iomie main, iocagx c)
            : base(main, c)
        {
            
        }

        public override Control GetControl()
        {
            Control ctrl = (_main.iomt["Iec61850ServerConfigControl"] as Control);
            if (ctrl == null)
            {
                ctrl = new Iec61850ServerConfigControl();
                _main.iomt["Iec61850ServerConfigControl"] = ctrl;
            }
            return ctrl;
        }

        public override iomx GetState()
        {
            iocagx iec = _item as iocagx;
            if (iec == null) return base.GetState();
            // If the iocab entry is positive, the state is iomx.ioma when iocac is zero or less,
            // and iomd otherwise. If it is not positive, the state is iomc. An item that is not an
            // iocagx falls back to the base state.
            if (iec.ioccx.iocab[(int)PcInterfaceType.Ethernet_61850_Server] > 0)
            {
                if (iec.ioccx.iocac[(int)PcInterfaceType.Ethernet_61850_Server] <= 0)
                    return iomx.ioma;
                return iomx.iomd;
            }
            return iomx.iomc;
        }
    }
}
