using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>
    /// The tree node of one link of a fibre-optic module as the link page reads it: the node of its module
    /// (ModuleNode) and the link's number within the module (ModuleIndex), which indexes its status byte and entry.
    /// </summary>
    internal class Fox32LinkTreeNode
    {
        public Fox32LinkTreeNode(iocals link)
        {
            ModuleNode = new CEthercatModuleTreeNode(link.ioca);
            ModuleIndex = link.iocb;
        }

        public CEthercatModuleTreeNode ModuleNode { get; }

        public int ModuleIndex { get; }
    }
}
