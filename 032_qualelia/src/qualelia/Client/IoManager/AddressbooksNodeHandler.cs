/*
 * Supplies the address book page for this node: one AddressbooksControl is created on the first
 * request and kept in _main.iomt under "AddressbooksControl", so later calls reuse it.
 */
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
	internal class AddressbooksNodeHandler : ConfigNodeHandler
	{
		public AddressbooksNodeHandler(iomie main, iocagx c)
			: base(main, c)
		{ }

		public override Control GetControl()
		{
			Control ctrl = (_main.iomt["AddressbooksControl"] as Control);
			if (ctrl == null)
			{
				ctrl = new qualelia.Client.AddressbooksControl();
				_main.iomt["AddressbooksControl"] = ctrl;
			}
			return ctrl;
		}
	}
}
