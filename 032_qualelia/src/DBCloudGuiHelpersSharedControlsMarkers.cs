// LogixSubModuleControl.cs and PQUSpectrumSubModuleControl.cs import qualeliaDBCloudLib, which no file of the tree fills.
namespace qualeliaDBCloudLib
{
    internal static class NamespaceMarker
    {
    }
}

// Controls/ComPortLinkControl.cs imports qualelia.Client.IoManager.GuiHelpers, which no file of the tree fills.
namespace qualelia.Client.IoManager.GuiHelpers
{
    internal static class NamespaceMarker
    {
    }
}

// iomaoa.cs imports qualeliaShared.Controls, which no file of the tree fills.
namespace qualeliaShared.Controls
{
    internal static class NamespaceMarker
    {
    }
}
