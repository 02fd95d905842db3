// Namespaces that files of 032 import without using a type of them; a marker keeps each using valid.
namespace qualelia.Plugins.ioManager.Properties { internal static class NamespaceMarker { } }
namespace qualelia.HelpSystem { internal static class NamespaceMarker { } }
