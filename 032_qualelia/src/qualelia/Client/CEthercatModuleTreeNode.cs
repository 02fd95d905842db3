using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>
    /// The tree node of a module of a fibre-optic interface as its pages read it: the module (ioModule), the
    /// physical address of its first link (phys) and the interface that link is assigned to (ParentInterface).
    /// </summary>
    internal class CEthercatModuleTreeNode
    {
        public CEthercatModuleTreeNode(iocalv module)
        {
            ioModule = module;
        }

        public iocalv ioModule { get; }

        public PhysId phys => ioModule.Links[0].phys;

        public iocarg ParentInterface => ioModule.Links[0].ParentInterface;
    }
}
