/*
 * Supplies the OPC server page from a single instance cached in _main.iomt under
 * "OPCServerControl". Its data object is the OPCServer part of the iocagx item, not the item
 * itself.
 */
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
	internal class OpcServerNodeHandler : ConfigNodeHandler
	{
		public OpcServerNodeHandler(iomie main, iocagx c)
			: base(main, c)
		{ }

		/// <summary>The page edits the OPC server's settings of the configuration.</summary>
		public override object GetDataObject()
		{
			return ((iocagx)_item).OPCServer;
		}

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
