/*
 * Supplies the multi-station page: a single MultiStationControl is created on first use and kept
 * in _main.iomt under "MultiStationControl" for reuse.
 */
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
	internal class MultiStationNodeHandler : ConfigNodeHandler
	{
		public MultiStationNodeHandler(iomie main, iocagx c)
			: base(main, c)
		{ }

		public override Control GetControl()
		{
			Control ctrl = (_main.iomt["MultiStationControl"] as Control);
			if (ctrl == null)
			{
				ctrl = new qualelia.Controls.MultiStationControl();
				_main.iomt["MultiStationControl"] = ctrl;
			}
			return ctrl;
		}
	}
}
