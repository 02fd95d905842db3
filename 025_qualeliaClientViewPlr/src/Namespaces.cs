// Namespaces the plug-in's files import (using directives) without using a type of them; the types
// they use are declared elsewhere. An internal marker keeps each namespace present.
namespace qualelia.Processing { internal static class NamespaceMarker { } }
namespace qualelia.Processing.Reader.Events { internal static class NamespaceMarker { } }
namespace qualelia.Processing.XStudio.Common.Channel { internal static class NamespaceMarker { } }
namespace qualelia.Data.ChannelDataReader { internal static class NamespaceMarker { } }
namespace qualelia.Data.Interfaces { internal static class NamespaceMarker { } }
namespace qualelia.Client.Common.Application { internal static class NamespaceMarker { } }
