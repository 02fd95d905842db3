// Namespaces the plug-in's files name in using directives but whose classes are not among its sources.
namespace qualelia.ClientServer.Common { internal static class NamespaceMarker { } }
