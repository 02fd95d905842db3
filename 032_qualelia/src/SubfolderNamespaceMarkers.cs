// Namespaces that files of the smaller 032 folders import without using a type of them (the types they
// do use are found in other namespaces); a marker keeps each using valid.
namespace IOManager.Forms { internal static class NamespaceMarker { } }
namespace IOManager.Modules.Ctc { internal static class NamespaceMarker { } }
namespace IOManager.Controls { internal static class NamespaceMarker { } }
namespace qualelia.Management.IoManager.View { internal static class NamespaceMarker { } }
namespace qualelia.Common { internal static class NamespaceMarker { } }
namespace qualelia.IoManager.Properties { internal static class NamespaceMarker { } }
namespace qualelia.LocalizedStrings { internal static class NamespaceMarker { } }
namespace qualelia.Controls.Grid.EditItems { internal static class NamespaceMarker { } }
namespace qualelia.Controls.Grid { internal static class NamespaceMarker { } }
namespace qualelia.RackTools { internal static class NamespaceMarker { } }
namespace qualelia.Remoting { internal static class NamespaceMarker { } }
namespace qualelia.NewData { internal static class NamespaceMarker { } }
namespace cytaRio.Gui { internal static class NamespaceMarker { } }
namespace View.qualeliaGraphManager { internal static class NamespaceMarker { } }
namespace qualelia.Processing.XPactUco { internal static class NamespaceMarker { } }
namespace qualelia.Proc.MD { internal static class NamespaceMarker { } }
namespace qualelia.IO.DB { internal static class NamespaceMarker { } }
namespace qualeliaRemoteIoLib { internal static class NamespaceMarker { } }
