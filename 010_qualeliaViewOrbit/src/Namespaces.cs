// AxisValueSettings names UserStrings.UI.UserString from inside qualelia.View.Orbit.
global using UserStrings = qualelia.View.Utility.UserStrings;
// ItemCursorSettings names ProfileBaseType without importing cytaRio.Shared.
global using ProfileBaseType = cytaRio.Shared.ProfileBaseType;

// Namespaces the plug-in's files import (using directives) without using a type of them; an internal
// marker keeps each namespace present.
namespace qualelia.View.Basic { internal static class NamespaceMarker { } }
namespace qualelia.View.Data { internal static class NamespaceMarker { } }
namespace qualelia.Data.Definitions { internal static class NamespaceMarker { } }
namespace qualelia.Plugins.View { internal static class NamespaceMarker { } }
namespace cytaRio.Shared.Gui.Resources { internal static class NamespaceMarker { } }
namespace cytaRioOrbitDLL { internal static class NamespaceMarker { } }
