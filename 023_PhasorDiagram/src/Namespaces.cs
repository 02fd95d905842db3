// Namespaces the plug-in's files import (using directives) without using a type of them; the types
// they use are declared elsewhere. An internal marker keeps each namespace present.
namespace QualeliaAnalyzer { internal static class NamespaceMarker { } }
namespace qualeliaShared { internal static class NamespaceMarker { } }
namespace qualeliaViewInterfaces { internal static class NamespaceMarker { } }
namespace qualelia.Processing { internal static class NamespaceMarker { } }
namespace qualelia.Client.Common { internal static class NamespaceMarker { } }
namespace qualelia.Data.Exceptions { internal static class NamespaceMarker { } }
namespace qualelia.Data.PropTree.Schema { internal static class NamespaceMarker { } }
namespace qualelia.View.Public.Grids.PhasorDiagram { internal static class NamespaceMarker { } }
namespace qualelia.qualeliaFilesLiteDX.DataTypes { internal static class NamespaceMarker { } }
namespace cytaRio.View.Lib { internal static class NamespaceMarker { } }
