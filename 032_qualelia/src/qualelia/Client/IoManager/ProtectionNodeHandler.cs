/*
 * Supplies the protection page by reusing one ProtectionConfigurationControl, made on the first
 * request and stored in _main.iomt under its class name as key.
 */
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
	internal class ProtectionNodeHandler : ConfigNodeHandler
	{
		public ProtectionNodeHandler(iomie main, iocagx c)
			: base(main, c)
		{ }

		public override Control GetControl()
		{
			Control ctrl = (_main.iomt["ProtectionConfigurationControl"] as Control);
			if (ctrl == null)
			{
				ctrl = new ProtectionConfigurationControl();
				_main.iomt["ProtectionConfigurationControl"] = ctrl;
			}
			return ctrl;
		}
	}
}
