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
    /// Node control of a configuration item that stands as a folder in the explorer. Its settings
    /// panel is the subclass's own, unless a panel type is given: then one shared instance of that
    /// type (cached under the type's name) is shown.
    /// </summary>
    public class FolderNodeControl : ModulePropertyControl
    {
        protected Type m_controlType;

        public FolderNodeControl(IoExplorerTreeView tree, IoNode data, Type controlType)
            : base(tree, data)
        {
            m_controlType = controlType;
        }

        public override Control GetPropertyControl()
        {
            if (m_controlType == null)
                return base.GetPropertyControl();
            Control ctrl = SharedObjects.Cache[m_controlType.Name] as Control;
            if (ctrl == null)
            {
                ctrl = (Control)Activator.CreateInstance(m_controlType);
                SharedObjects.Cache[m_controlType.Name] = ctrl;
            }
            return ctrl;
        }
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

    /// <summary>
    /// Presenter of a link to a module that is reached over the network (no rack slot): it shows
    /// the link's module. Subclasses pick the settings panel; the base shows one shared instance of
    /// the given sub-module control type, or none.
    /// </summary>
    public class CloudPresenter : IOPresenter
    {
        protected CfgModule m_theModule;
        protected Type m_subModuleType;

        public CloudPresenter(TreeView tv, CfgLink cl, Type subModuleType)
            : base(tv, cl)
        {
            m_theModule = cl != null ? cl.Module as CfgModule : null;
            m_subModuleType = subModuleType;
        }

        public override object ModuleInfo
        {
            get { return m_theModule; }
        }

        public override Control GetControl()
        {
            if (m_subModuleType == null)
                return base.GetControl();
            Control ctrl = _controls[m_subModuleType.Name] as Control;
            if (ctrl == null)
            {
                ctrl = (Control)Activator.CreateInstance(m_subModuleType);
                _controls[m_subModuleType.Name] = ctrl;
            }
            return ctrl;
        }
    }
}
