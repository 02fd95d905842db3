// Sub-namespaces of the I/O configuration that 032's files import (using directives) without using a type
// of them; an internal marker keeps each namespace present.
namespace qualelia.IoConfiguration.Channeldata { internal static class NamespaceMarker { } }
namespace qualelia.IoConfiguration.Communication { internal static class NamespaceMarker { } }
namespace qualelia.IoConfiguration.Diagnostic { internal static class NamespaceMarker { } }
namespace qualelia.IoConfiguration.Driver.UI { internal static class NamespaceMarker { } }
namespace qualelia.IoConfiguration.DriverObjects.Pda { internal static class NamespaceMarker { } }
namespace qualelia.IoConfiguration.Exceptions { internal static class NamespaceMarker { } }
namespace qualelia.IoConfiguration.Expressions.UI { internal static class NamespaceMarker { } }
namespace qualelia.IoConfiguration.ModuleDescriptions { internal static class NamespaceMarker { } }
namespace qualelia.IoConfiguration.Modules { internal static class NamespaceMarker { } }
namespace qualelia.IoConfiguration.OpcUa { internal static class NamespaceMarker { } }
namespace qualelia.IoConfiguration.ToolStripItems { internal static class NamespaceMarker { } }
namespace qualelia.IoConfiguration.VirtualSignalSpace { internal static class NamespaceMarker { } }
