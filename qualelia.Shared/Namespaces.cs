// Namespaces that files import (010, 032, 033) without using a type from them; the types those files
// miss are declared elsewhere or belong to the importing part. An internal marker keeps each namespace present.
namespace qualelia.Shared.Gui.Helpers { internal static class NamespaceMarker { } }
namespace qualelia.Shared.Gui.Data { internal static class NamespaceMarker { } }
namespace qualelia.Shared.Library { internal static class NamespaceMarker { } }
