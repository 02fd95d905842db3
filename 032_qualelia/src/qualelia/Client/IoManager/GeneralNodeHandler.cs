/*
 * Handles the general node: it caches an iomjj page under "GeneralControl", names 664.htm as its
 * help page and reports state from the item's ioccx. Its context menu can offer an add-interface
 * submenu built from the interface types the iocagx item allows. Pci and Ethernet_OPC_UA bring two
 * extra entries each, and all entries are sorted by text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using System.Linq;

namespace qualelia.Client.IoManager
{
	internal class GeneralNodeHandler : ConfigNodeHandler
	{
		private class MenuItemTextComparer : IComparer<ToolStripMenuItem>
		{
			#region IComparer<ToolStripMenuItem> Members

			public int Compare(ToolStripMenuItem x, ToolStripMenuItem y)
			{
				return x.Text.CompareTo(y.Text);
			}

			#endregion
		}

		public GeneralNodeHandler(iomie main, iocagx c): base(main, c)
		{

		}
		
		/// <summary>
		/// Update configuration context menu
		/// </summary>
		public override void UpdateContextMenu(ContextMenuStrip ctxMenu)
		{
			// The submenu appears only while Shift alone is held or iomjp.ape.iomd is set;
			// otherwise the menu is left as it is.
			if (
				(Control.ModifierKeys != Keys.Shift)
				&& !iomjp.ape.iomd
			)
			{
				return;
			}

			PcInterfaceType[] allowedInterfaces = ((iocagx)_item).iocah();
			if (allowedInterfaces == null || allowedInterfaces.Length == 0)
			{
				return;
			}

			iomkz items = iomjp.apt;
			ToolStripMenuItem menuItem = new ToolStripMenuItem( iomf.ioma( "addInterface" ) );
			List <ToolStripMenuItem> items2 = new List<ToolStripMenuItem>();

			for (int i = 0; i < allowedInterfaces.Length; ++i)
			{
				PcInterfaceType type = allowedInterfaces[i];
				items2.Add(items.iomag[(int)type]);
				if (type == PcInterfaceType.Pci)
				{
					items2.Add(items.iomah);
					items2.Add(items.iomai);
				}
				else if (type == PcInterfaceType.Ethernet_OPC_UA)
				{
					items2.Add(items.iomaj);
					items2.Add(items.iombm);
				}
				else if (type == PcInterfaceType.Ethernet_MQTT)
				{
					// For MQTT, if the standard COM MODBUS entry is already listed, the last entry
					// is dropped again, and that entry is the MQTT item added just above.
					if (items2.Contains(items.iomag[(int)PcInterfaceType.COM_Standard_MODBUS]))
						items2.RemoveAt(items2.Count - 1);
				}
			}

			if (items2.Count > 0)
			{
				items2.Sort(new MenuItemTextComparer());
				menuItem.DropDownItems.AddRange(items2.ToArray());
				ctxMenu.Items.Add(menuItem);
			}
		}
        
		public override Control GetControl()
		{
			Control ctrl = ( _main.iomt["GeneralControl"] as Control );
			if (ctrl == null)
			{
				ctrl = new iomjj();
				_main.iomt["GeneralControl"] = ctrl;
			}
			return ctrl;
		}

		public override string GetHelpFile()
		{
			return ("664.htm");
		}

		public override iomx GetState()
		{
			iocg gen = (_item as iocagx).ioccx;
			// Reports iomx.ioma only when iocae is set, ioca(144) returns true and iocy is not
			// negative; every other case gives iomx.iomc.
			if ( gen.iocae && gen.ioca(144) && gen.iocy >= 0 )
				return iomx.ioma;
			return iomx.iomc;
		}
	}
}
