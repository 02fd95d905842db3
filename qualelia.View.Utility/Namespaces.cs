// Namespaces of this library that the parts import (using directives) without using a type of them
// yet; each holds one internal marker class so the using directives resolve.
namespace qualelia.View.Utility.Browsing { internal static class NamespaceMarker { } }
namespace qualelia.View.Utility.ClampMeter { internal static class NamespaceMarker { } }
namespace qualelia.View.Utility.ExtensionMethods { internal static class NamespaceMarker { } }
namespace qualelia.View.Utility.HelpClasses { internal static class NamespaceMarker { } }
namespace qualelia.View.Utility.Overlay { internal static class NamespaceMarker { } }
namespace qualelia.View.Utility.UI { internal static class NamespaceMarker { } }
namespace qualelia.View.Utility.VisualStyle { internal static class NamespaceMarker { } }
namespace qualelia.View.Utility.SettingSupport.Efficiency { internal static class NamespaceMarker { } }
namespace qualelia.View.Utility.UserStrings.UI.GridEdit.Formatters { internal static class NamespaceMarker { } }
// Imported by 038 (YAxis.cs) as the alias SUV, which no code there uses.
namespace qualelia.View.Utility.SerializeUtilities { internal static class NamespaceMarker { } }
