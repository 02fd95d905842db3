// Stand-in for DevExpress namespaces that callers import without using a type from them:
// an internal marker class keeps each namespace present in the assembly.
namespace DevExpress.Skins { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Skins { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Paint { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Serializing { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Localization { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Gesture { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Controls { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Drawing.Helpers { internal static class NamespaceMarker { } }
namespace DevExpress.Data.Utils { internal static class NamespaceMarker { } }
namespace DevExpress.XtraTreeList { internal static class NamespaceMarker { } }
namespace DevExpress.XtraTab { internal static class NamespaceMarker { } }
namespace DevExpress.XtraTab.ViewInfo { internal static class NamespaceMarker { } }
