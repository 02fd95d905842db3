/*
 * Supplies the SNMP page: the first call creates an iomace and stores it in _main.iomt under
 * "SnmpConfigControl", and later calls return that cached instance.
 */
using qualelia.IoConfiguration;
using System.Windows.Forms;

namespace qualelia.Client.IoManager
{
    internal class SnmpNodeHandler : ConfigNodeHandler
    {
        public SnmpNodeHandler(iomie main, iocagx c) : base(main, c)
        {
            
        }

        public override Control GetControl()
        {
            Control ctrl = (_main.iomt["SnmpConfigControl"] as Control);
            if(ctrl == null)
            {
                ctrl = new iomace();
                _main.iomt["SnmpConfigControl"] = ctrl;
            }
            return ctrl;
        }
    }
}
