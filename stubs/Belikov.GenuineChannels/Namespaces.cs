// Stand-in for namespaces of Belikov.GenuineChannels that the callers import but take nothing from:
// a namespace exists only when it holds a type, so each holds one empty internal class.
namespace Belikov.GenuineChannels.Logbook { internal static class NamespaceHolder { } }
namespace Belikov.GenuineChannels.Logging { internal static class NamespaceHolder { } }
namespace Belikov.GenuineChannels.Parameters { internal static class NamespaceHolder { } }
namespace Belikov.GenuineChannels.Messaging { internal static class NamespaceHolder { } }
namespace Belikov.GenuineChannels.Messaging.SoapMessage { internal static class NamespaceHolder { } }
namespace Belikov.GenuineChannels.GenuineExceptions { internal static class NamespaceHolder { } }
// 033's Admin/ArchiverLevelFilesCtrl.cs imports "GenuineChannels.Security" without the "Belikov." root.
namespace GenuineChannels.Security { internal static class NamespaceHolder { } }
