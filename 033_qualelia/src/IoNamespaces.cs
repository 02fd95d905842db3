// Namespaces ClientInstanceControl.HdServerAndDocking/.MenusAndToolbars import whose types are not in the tree yet (032 holds qualelia.IO
// files that do not build); an internal marker keeps each namespace present so the directives compile.
namespace qualelia.IO { internal static class NamespaceMarker { } }
namespace IoConfig { internal static class NamespaceMarker { } }
namespace qualelia.qualeliaShared { internal static class NamespaceMarker { } }
namespace qualelia.IO.Stream { internal static class NamespaceMarker { } }
