// Namespaces that plug-in files (019, 032, 037, 038) import without using a type from them: the types
// those files miss are declared in other namespaces or belong to the importing part. An internal marker
// keeps each namespace present so the using directives compile.
namespace qualelia.Client.View.Dialogs { internal static class NamespaceMarker { } }
namespace qualelia.Client.View.Features { internal static class NamespaceMarker { } }
namespace qualelia.Client.View.FFT { internal static class NamespaceMarker { } }
namespace qualelia.Client.View.MetaData.Parsers { internal static class NamespaceMarker { } }
namespace qualelia.Client.Data.DynX.Functions { internal static class NamespaceMarker { } }
namespace qualelia.Client.ViewUtil { internal static class NamespaceMarker { } }
// Not qualelia.Client.View.Data (imported by 025's ControlSerializer.cs and PlrUndoEngine.cs): with it present,
// 025's "Data.IChannelIdParser" inside qualelia.Client.View.Plr would no longer reach qualelia.Client.Data.
