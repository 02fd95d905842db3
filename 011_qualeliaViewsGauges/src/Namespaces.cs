// NumIndsControl imports qualelia.Data without using a type of it; the marker lets the directive resolve.
namespace qualelia.Data { internal static class NamespaceMarker { } }
