// ReplaceForm names ExpressionInfo by its old namespace.
global using qualeliaExpressions = cytaRio.Shared;

// The library's resources under the name its renamed namespaces reach them by
// (Properties.Resources inside cytaRio.Shared.Gui.*, cytaRio.Shared.Gui.Properties.Resources).
namespace cytaRio.Shared.Gui.Properties { internal class Resources : cytaRio.QuadaRo.Properties.Resources { } }

// Namespaces the kit's files import (using directives) without using a type of them from this
// library; each holds one internal marker class so the using directives resolve.
namespace qualelia.Controls { internal static class NamespaceMarker { } }
namespace qualelia.Dialogs { internal static class NamespaceMarker { } }
namespace qualelia.Viewer.Controls { internal static class NamespaceMarker { } }
namespace qualelia.Plugins.Protection { internal static class NamespaceMarker { } }
namespace qualelia.Data { internal static class NamespaceMarker { } }
namespace cytaRio.Shared.Theming { internal static class NamespaceMarker { } }
namespace qualeliaUtilities.Collections { internal static class NamespaceMarker { } }
namespace cytaRio.Shared.Gui.Inspectra.BandMarkersWizards { internal static class NamespaceMarker { } }
namespace cytaRio.Shared.GuiTools { internal static class NamespaceMarker { } }
namespace cytaRio.Shared.Gui.CombiProtection { internal static class NamespaceMarker { } }
namespace cytaRio.Shared.Gui.Controls.LevelConfiguration { internal static class NamespaceMarker { } }
namespace cytaRio.Shared.Gui.Controls.Tree.SignalTreeItems { internal static class NamespaceMarker { } }
namespace cytaRio.Shared.Gui.Filters.PropertyGrid { internal static class NamespaceMarker { } }
namespace cytaRio.Shared.Gui.Generic { internal static class NamespaceMarker { } }
