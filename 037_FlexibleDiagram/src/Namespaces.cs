// Namespaces the plug-in's files import (using directives) without using a type of them; the types
// they use are declared elsewhere. An internal marker keeps each namespace present.
namespace qualeliaShared { internal static class NamespaceMarker { } }
namespace qualeliaShared.SymbolFramework { internal static class NamespaceMarker { } }
namespace qualeliaShared.SymbolFramework.Extension { internal static class NamespaceMarker { } }
namespace qualeliaViewUtilities { internal static class NamespaceMarker { } }
namespace qualelia.ViewInterfaces { internal static class NamespaceMarker { } }
namespace qualelia.View.UI { internal static class NamespaceMarker { } }
namespace qualelia.View.Overlay.Utility { internal static class NamespaceMarker { } }
namespace qualelia.Runtime { internal static class NamespaceMarker { } }
namespace qualelia.Model { internal static class NamespaceMarker { } }
namespace qualelia.Language { internal static class NamespaceMarker { } }
namespace qualelia.Dependencies { internal static class NamespaceMarker { } }
namespace qualelia.Data.Interfaces { internal static class NamespaceMarker { } }
namespace qualelia.Client.Computations { internal static class NamespaceMarker { } }
namespace qualelia.Client.Manager { internal static class NamespaceMarker { } }
namespace qualelia.Processing { internal static class NamespaceMarker { } }
namespace qualelia.Charting { internal static class NamespaceMarker { } }
namespace qualelia.Calendar { internal static class NamespaceMarker { } }
namespace LogExtensions { internal static class NamespaceMarker { } }
namespace AnalysisLib { internal static class NamespaceMarker { } }
namespace FlexibleDiagram.Items.Text { internal static class NamespaceMarker { } }
namespace FlexibleDiagram.Controls { internal static class NamespaceMarker { } }
