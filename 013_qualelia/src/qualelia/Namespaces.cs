// Namespaces the monitor's I/O manager proxy imports (using directives) whose types are not in the
// tree; an internal marker keeps each namespace present so the directives compile.
namespace qualelia.Diagnostics { internal static class NamespaceMarker { } }
namespace qualelia.ImsgFormats { internal static class NamespaceMarker { } }
namespace qualelia.Exceptions { internal static class NamespaceMarker { } }
