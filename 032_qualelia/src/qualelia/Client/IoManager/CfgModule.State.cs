using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A module of the presenters' tree has the module type it was made as (the presenters pick its page and menu by it).
    /// Whether it may be changed: a read-only module (a configuration opened without write rights) and a protected one
    /// (under the configuration's write protection) offer no module entries in their menu.
    /// </summary>
    public partial class CfgModule
    {
        readonly ModuleType m_moduleType;

        public CfgModule()
        {
        }

        public CfgModule(ModuleType moduleType)
        {
            m_moduleType = moduleType;
        }

        public override ModuleType ModuleType => m_moduleType;

        public bool IsReadOnly { get; set; }

        public bool Protected { get; set; }

        public bool IsProtected()
        {
            return Protected;
        }
    }
}
