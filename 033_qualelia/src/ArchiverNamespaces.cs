// Namespaces the archiver and data-store controls import (using directives) whose types are not in the tree;
// an internal marker keeps each namespace present so the directives compile.
namespace qualelia.Exceptions { internal static class NamespaceMarker { } }
namespace qualelia.Remoting { internal static class NamespaceMarker { } }
namespace qualeliaUser { internal static class NamespaceMarker { } }
namespace qualelia.Client.Diag { internal static class NamespaceMarker { } }
namespace qualelia.Client.DevExp { internal static class NamespaceMarker { } }
namespace qualelia.Server.Metadata { internal static class NamespaceMarker { } }
namespace qualelia.View.Controls { internal static class NamespaceMarker { } }
namespace qualelia.Dm.Common { internal static class NamespaceMarker { } }
namespace qualelia.Server.XmlRpc.Impl { internal static class NamespaceMarker { } }
namespace qualelia.Drawing { internal static class NamespaceMarker { } }
namespace qualelia.Data.Awareness { internal static class NamespaceMarker { } }
namespace qualeliaHd.View.Utility { internal static class NamespaceMarker { } }
