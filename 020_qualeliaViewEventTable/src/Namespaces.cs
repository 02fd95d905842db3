// EventTableSettings and FormExpression import these namespaces without using a type of them; the markers let the directives resolve.
namespace hdCommon { internal static class NamespaceMarker { } }
namespace qualelia.Data { internal static class NamespaceMarker { } }
namespace qualelia.View.EventTable.Dialogs { internal static class NamespaceMarker { } }
