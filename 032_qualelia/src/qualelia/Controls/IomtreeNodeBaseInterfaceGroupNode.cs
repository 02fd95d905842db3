namespace qualelia.Controls
{
    /// <summary>The base of the tree's interface group nodes: a node whose item is a PC interface of the configuration.</summary>
    public class IomtreeNodeBaseInterfaceGroupNode : IomtreeNodeBase
    {
        public IomtreeNodeBaseInterfaceGroupNode(IomtreeNodeBase parent, IocArgInterfaceGroup interfaceGroup)
            : base(parent, interfaceGroup)
        {
        }
    }
}
