// Old name of this library's namespace, imported by 019 (SpectrumManager.cs) and 032
// (LorderelTreeNode.InterfaceGroupNode.cs) without using a type from it: an internal marker keeps it present.
namespace qualeliaManagedFFT { internal static class NamespaceMarker { } }
