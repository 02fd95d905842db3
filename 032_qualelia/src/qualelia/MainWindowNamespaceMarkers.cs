// Namespaces that the main window's pieces (iomjp.cs, iomjp.*.cs) import without using a type of them
// (the types they do use are found in other namespaces); a marker keeps each using valid.
namespace qualelia.Client.IOManager { internal static class NamespaceMarker { } }
namespace qualelia.Controls.IoConfiguration { internal static class NamespaceMarker { } }
