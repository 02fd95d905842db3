// Namespace ArchiverMLCtrl.cs imports (using qualelia.Fileformats;) that holds no type the tree
// declares; an internal marker keeps the namespace present so the directive compiles.
namespace qualelia.Fileformats { internal static class NamespaceMarker { } }
