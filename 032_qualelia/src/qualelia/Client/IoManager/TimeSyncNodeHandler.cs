/*
 * Supplies the time sync page from one cytaRio.TimeSyncControl, created on the first request and
 * cached in _main.iomt under "TimeSyncControl".
 */
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
	internal class TimeSyncNodeHandler : ConfigNodeHandler
	{
		public TimeSyncNodeHandler(iomie main, iocagx c)
			: base(main, c)
		{ }

		public override Control GetControl()
		{
			Control ctrl = (_main.iomt["TimeSyncControl"] as Control);
			if (ctrl == null)
			{
				ctrl = new cytaRio.TimeSyncControl();
				_main.iomt["TimeSyncControl"] = ctrl;
			}
			return ctrl;
		}
	}
}
