using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Presenter of a module that stands in the tree as a sub client of its interface (e.g. a subscriber): it shows
    /// the module, and keeps the role the presenter was built for.
    /// </summary>
    public class SubClientPresenter : IOPresenter
    {
        protected CfgModule m_theModule;
        protected SubModuleType m_subModuleType;

        public SubClientPresenter(TreeView tv, CfgModule module, SubModuleType subModuleType)
            : base(tv, module)
        {
            m_theModule = module;
            m_subModuleType = subModuleType;
        }

        public override object ModuleInfo
        {
            get { return m_theModule; }
        }
    }
}
