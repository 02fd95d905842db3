// Namespaces the client's files import (using directives) whose types are not in the tree; an internal
// marker keeps each namespace present so the directives compile.
namespace qualelia.Client.View.Display.Charts { internal static class NamespaceMarker { } }
namespace qualelia.Client.View.Tabs { internal static class NamespaceMarker { } }
namespace qualelia.Client.View.UI { internal static class NamespaceMarker { } }
namespace qualelia.Data.cytaRio.Client.Interfaces { internal static class NamespaceMarker { } }
namespace qualelia.Client.Commanding { internal static class NamespaceMarker { } }
namespace qualelia.Dlg.Wago { internal static class NamespaceMarker { } }
namespace qualelia.Client.DataTreeView { internal static class NamespaceMarker { } }
