using System;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Presenter of a link to a module that is reached over the network (no rack slot): it shows
    /// the link's module. Subclasses pick the settings panel; the base shows one shared instance of
    /// the given sub-module control type, or none.
    /// </summary>
    public partial class CloudPresenter : IOPresenter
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
