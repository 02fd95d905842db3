using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
	internal class OpcServerNodeHandler : ConfigNodeHandler
	{
		public OpcServerNodeHandler(iomie main, iocagx c)
			: base(main, c)
		{ }

		/// <summary>
		/// Created on first request, then shared through _main.iomt under its key.
		/// </summary>
		public override Control GetControl()
		{
			Control ctrl = (_main.iomt["OPCServerControl"] as Control);
			if (ctrl == null)
			{
				ctrl = new qualelia.OPCServerControl();
				_main.iomt["OPCServerControl"] = ctrl;
			}
			return ctrl;
		}

	}
}
