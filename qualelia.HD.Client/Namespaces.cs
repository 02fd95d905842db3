// Namespaces the callers import without using a type of them (yet): each gets one internal
// marker class so that its using directive compiles.
namespace qualelia.HD.Common.Files { internal static class NamespaceMarker { } }
namespace qualelia.HD.Common.Formulas { internal static class NamespaceMarker { } }
namespace qualelia.HD.Common.Json { internal static class NamespaceMarker { } }
namespace qualelia.HD.Client.ViewUtilities { internal static class NamespaceMarker { } }
namespace qualelia.HD.Client.VectorData { internal static class NamespaceMarker { } }
namespace qualelia.HD.Client.ChannelData { internal static class NamespaceMarker { } }
namespace qualelia.HD.Client.Data { internal static class NamespaceMarker { } }
namespace qualelia.HD.Client.Data.Vector { internal static class NamespaceMarker { } }
namespace qualelia.HD.Client.User { internal static class NamespaceMarker { } }
namespace qualelia.HD.FileMap.Indexer { internal static class NamespaceMarker { } }
