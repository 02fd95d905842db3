// Namespaces the client's files import (using DataViewItems; in WagoInfoProvider.cs) that hold no
// type the tree declares; an internal marker keeps the namespace present so the directive compiles.
namespace DataViewItems { internal static class NamespaceMarker { } }
