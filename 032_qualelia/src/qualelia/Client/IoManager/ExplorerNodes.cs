using System;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>The tree of the I/O explorer; its nodes carry the node controls of the configuration items.</summary>
    public class IoExplorerTreeView : TreeView
    {
    }

    /// <summary>
    /// A node whose modules are found by browsing the network behind it (a bus or a server group):
    /// Browse looks up a module's address, SetNetworkAdapter/RemoveNetworkAdapter bind a module to
    /// the node's adapter or release it.
    /// </summary>
    public interface IIsModuleBrowseable
    {
        bool Browse(IoNode config, ref string IP);
        ModuleType[] GetPossibleModuleTypes();
        bool SetNetworkAdapter(IoNode config);
        bool RemoveNetworkAdapter(IoNode config);
    }

    /// <summary>
    /// Module control of an I/O module: its panel is the subclass's own (CreateDerivedControl),
    /// unless a panel type is given: then one shared instance of that type (cached under the type's
    /// name) is shown.
    /// </summary>
    public class ControlIoModule : ModuleControlBase
    {
        protected Type m_controlType;

        public ControlIoModule(ModuleBase module, IocBase lorderelObject, Type controlType)
            : base(module, lorderelObject)
        {
            m_controlType = controlType;
        }

        public override Control CreateDerivedControl()
        {
            if (m_controlType == null)
                return base.CreateDerivedControl();
            Control control = ModuleControlCache.Controls[m_controlType.Name] as Control;
            if (control == null)
            {
                control = (Control)Activator.CreateInstance(m_controlType);
                ModuleControlCache.Controls[m_controlType.Name] = control;
            }
            return control;
        }
    }
}
