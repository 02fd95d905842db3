// OPCDiagnoseProviderProxy.cs imports qualelia.Utility.ImportValidation, whose types are not in the
// tree; an internal marker keeps the namespace present so the directive compiles.
namespace qualelia.Utility.ImportValidation { internal static class NamespaceMarker { } }
