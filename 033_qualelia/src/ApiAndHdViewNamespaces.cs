// Namespaces the client's files import (using API; using hdClient; using qualeliaHdView;) that hold no
// type the tree declares; an internal marker keeps each namespace present so the directives compile.
namespace API { internal static class NamespaceMarker { } }
namespace hdClient { internal static class NamespaceMarker { } }
namespace qualeliaHdView { internal static class NamespaceMarker { } }
