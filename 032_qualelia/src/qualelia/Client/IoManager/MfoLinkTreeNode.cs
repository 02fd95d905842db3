/*
 * Tree node for an MFO link. It reads the signal information from the link module's address map
 * and builds a context menu from the module types the node data offers, followed by the shared
 * entries. It shows one cached MfoLinkControl as its detail view.
 */
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
	internal class MfoLinkTreeNode : IoManagerTreeNode
	{
		public MfoLinkTreeNode(IoManagerView manager, MfoLinkData data) : base(manager, data)
		{
		}

		#region ISignalNamingInfoProvider Members

        /// <summary>
        /// Returns null when the node data is not MfoLinkData; otherwise the module's address map
        /// must be an MfoLinkAddressMap, because the direct cast throws for any other type.
        /// </summary>
        public override object SignalInfo
        {
            get
            {
                MfoLinkData data = NodeData as MfoLinkData;
                if (data != null)
                    return ((MfoLinkAddressMap)data.Module.AddressMap).SignalInfo;
                return null;
            }
        }

		#endregion

        public override void FillContextMenu(ContextMenuStrip menu)
        {
            // Module type entries appear only when the node data implements IModuleTypeProvider;
            // the shared and link-info items are added in every case.
            IModuleTypeProvider provider = NodeData as IModuleTypeProvider;
            if (provider != null)
            {
                ModuleType[] types = provider.GetAvailableModuleTypes();
                AddModuleTypeItems(types, menu, true);
            }

            menu.Items.Add(IoManagerForm.Menus.SharedMenuItem);
            // The check mark is set from the settings each time the menu is built, so the shared
            // menu item shows the current value.
            IoManagerForm.Menus.ShowLinkInfoMenuItem.Checked = IoManagerForm.Instance.Settings.ShowLinkInfo;
            menu.Items.Add(IoManagerForm.Menus.ShowLinkInfoMenuItem);
        }

        public override Control GetDetailControl()
        {
            // The control is created once and stored in ioManager.DetailControls under this key,
            // so later calls, from other nodes of this type too, reuse the same instance.
            Control control = ioManager.DetailControls["MFOLinkControl"] as Control;
            if (control == null)
            {
                control = new MfoLinkControl();
                ioManager.DetailControls["MFOLinkControl"] = control;
            }
            return control;
        }
    }
}
