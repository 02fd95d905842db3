// LogixSubModuleControl.cs and PQUSpectrumSubModuleControl.cs import qualeliaDBCloudLib, which no file of the tree fills.
namespace qualeliaDBCloudLib
{
    internal static class NamespaceMarker
    {
    }
}
