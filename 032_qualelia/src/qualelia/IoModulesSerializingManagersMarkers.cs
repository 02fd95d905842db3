// Namespaces that files of 032 import and that hold nothing of their own here (their types are elsewhere).
namespace qualelia.IoModules { internal static class NamespaceMarker { } }
namespace qualelia.Data.Serializing { internal static class NamespaceMarker { } }
namespace qualelia.Managers { internal static class NamespaceMarker { } }
