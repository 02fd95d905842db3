// AvCManager and AxisValue import these namespaces without using a type of them; the markers let the directives resolve.
namespace activGraphEng { internal static class NamespaceMarker { } }
namespace qualelia.Data { internal static class NamespaceMarker { } }
namespace qualelia.Lib { internal static class NamespaceMarker { } }
namespace qualelia.View.Resources { internal static class NamespaceMarker { } }
