// Namespaces the interface group node (qualelia/Controls/LorderelTreeNode.InterfaceGroupNode.cs) imports and that hold nothing it uses.
namespace designWindow { internal static class NamespaceMarker { } }
namespace qualeliaAddressBook { internal static class NamespaceMarker { } }
namespace qualeliaExpressions { internal static class NamespaceMarker { } }
namespace qualeliaCCInterfaces { internal static class NamespaceMarker { } }
