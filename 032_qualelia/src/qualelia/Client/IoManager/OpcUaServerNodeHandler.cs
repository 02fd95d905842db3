/*
 * Supplies the OPC UA server page: one iomanr is created the first time and stored in _main.iomt
 * under "OpcUAServerConfigControl", so each later request returns that same control.
 */
using qualelia.IoConfiguration;
using System.Windows.Forms;

namespace qualelia.Client.IoManager
{
    internal class OpcUaServerNodeHandler : ConfigNodeHandler
    {
        public OpcUaServerNodeHandler(iomie main, iocagx c) : base(main, c)
        {
            
        }

        public override Control GetControl()
        {
            Control ctrl = (_main.iomt["OpcUAServerConfigControl"] as Control);
            if (ctrl == null)
            {
                ctrl = new iomanr();
                _main.iomt["OpcUAServerConfigControl"] = ctrl;
            }
            return ctrl;
        }
    }
}
