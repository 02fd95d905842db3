/*
 * Handles a node whose item is an iocayh and shows one iomlc page, created once and cached in
 * _main.iomt under "RemoteConfigControl".
 */
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
	internal class RemoteConfigNodeHandler : ConfigNodeHandler
	{
		public RemoteConfigNodeHandler(iomie main, iocayh c)
			: base(main, c)
		{ }

		public override Control GetControl()
		{
			Control ctrl = (_main.iomt["RemoteConfigControl"] as Control);
			if (ctrl == null)
			{
				ctrl = new iomlc();
				_main.iomt["RemoteConfigControl"] = ctrl;
			}
			return ctrl;
		}

	}
}
